/*
 * Fetches the latitude/longitude validation record of one state, together with that state's name
 * and abbreviation, or null when the state has no record.
 */
using System.Linq;
using System.Data.OleDb;
using Dapper;
using DAL.Models;

namespace DAL.Services
{
    public class LatLongValidationService
    {
        private string _ConnectionString;

        public LatLongValidationService()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString();
        }

        public LatLongValidationModel GetValidation(int StateID)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                string sql = "SELECT TOP 1 LatLongValidation.*, State.State, State.StateAbb FROM LatLongValidation INNER JOIN State ON LatLongValidation.StateID = State.StateID ";
                // Because of the inner join, a validation row whose StateID has no match in State
                // is not returned.
                sql += "WHERE LatLongValidation.StateID = " + StateID;
                return cnn.Query<LatLongValidationModel>(sql).FirstOrDefault();
            }
        }
    }
}
