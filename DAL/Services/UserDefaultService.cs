/*
 * Reads the user defaults record and switches three of its flags, each method using its own OleDb
 * connection from the stored connection string. Reads take the first row the query returns, while
 * each update targets the row whose UserDefaultID is 1.
 */
using System.Linq;
using System.Data.OleDb;
using Dapper;
using DAL.Models;

namespace DAL.Services
{
    public class UserDefaultService
    {
        private string _ConnectionString;
        public UserDefaultService()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString();
        }

        public UserDefaultModel GetUserDefaults()
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                string sql = "select Top 1 * from UserDefault";
                // With no ordering, TOP 1 takes whichever row the database returns first, or null
                // when the table is empty.
                return cnn.Query<UserDefaultModel>(sql).FirstOrDefault();
            }
        }

        public void ActivateSpellCheck(bool Active)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {

                cnn.Open();
                // bool.ToString gives True or False, which Access SQL accepts as boolean literals.
                string sql = "UPDATE UserDefault SET UserDefault.AutoSpellCheck = "+Active.ToString()+" WHERE(((UserDefault.UserDefaultID) = 1));";


                cnn.Execute(sql);


            }
        }
        public void ActivateLatLong(bool Active)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {

                cnn.Open();
                // Same pattern as AutoSpellCheck, applied to the LatLong flag on row 1.
                string sql = "UPDATE UserDefault SET UserDefault.LatLong = " + Active.ToString() + " WHERE(((UserDefault.UserDefaultID) = 1));";


                cnn.Execute(sql);


            }
        }

        public void ActivatUseDefaults(bool Active)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {

                cnn.Open();
                // Same pattern again, applied to the UseDefaults flag on row 1.
                string sql = "UPDATE UserDefault SET UserDefault.UseDefaults = " + Active.ToString() + " WHERE(((UserDefault.UserDefaultID) = 1));";


                cnn.Execute(sql);


            }
        }
    }
}
