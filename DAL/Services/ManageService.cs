/*
 * Reads the first row of the Manage table on a fresh connection, or null if the table is empty.
 * With no ORDER BY, which row counts as first is not fixed.
 */
using System.Linq;
using System.Data.OleDb;
using Dapper;
using DAL.Models;

namespace DAL.Services
{
    public class ManageService
    {
        private string _ConnectionString;

        public ManageService()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString();
        }

        public ManageModel GetManage()
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                string sql = "select top 1 * from Manage";
                return cnn.Query<ManageModel>(sql).FirstOrDefault();
            }
        }
    }
}
