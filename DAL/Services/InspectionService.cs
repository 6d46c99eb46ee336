/*
 * Reads and writes assessments in the Assessment table, on a fresh OleDb connection per call from
 * the connection string taken at construction. Deleting one assessment only clears its Active
 * flag, and GetAllInspections lists active rows only, while GetInspection returns a row whatever
 * its flag. DeleteAllInspection, by contrast, removes every row. Update and delete return the row
 * as read back afterwards, and AddInspection always assigns a new AssessmentID, overwriting any
 * the model had.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using Dapper;
using DAL.Models;

namespace DAL.Services
{
    public class InspectionService
    {
        private string _ConnectionString;

        public InspectionService()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString();
        }

        public IEnumerable<AssessmentModel> GetAllInspections()
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                string sql = "select * from Assessment Where Active = true";
                return cnn.Query<AssessmentModel>(sql);
            }
        }

        public AssessmentModel GetInspection(Guid AssessmentID)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                // The Guid's dashed form inside braces is the Guid literal of Access SQL. The
                // result is null when no row matches.
                string sql = "select * from Assessment Where AssessmentID = {" + AssessmentID + "}";
                return cnn.Query<AssessmentModel>(sql).FirstOrDefault();
            }
        }

        public AssessmentModel UpdateInspection(AssessmentModel Model, Guid AssessmentID)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                string sql = SQLFactory.BuildSQLUpdateQuery(Model, "Assessment", AssessmentID.ToString());
                cnn.Execute(sql);
                // GetInspection opens a second connection while this one is still open, and
                // returns the row as it stands after the update.
                return GetInspection(AssessmentID);
            }
        }

        public AssessmentModel AddInspection(AssessmentModel Model)
        {
            Model.AssessmentID = Guid.NewGuid();
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                string sql = SQLFactory.BuildSQLInsertQuery(Model, "Assessment");
                cnn.Execute(sql);
                return Model;
            }
        }

        public AssessmentModel DeleteInspection(Guid AssessmentID)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                // The row stays in the table, so the GetInspection that follows still finds it and
                // returns it with Active set to false.
                string sql = "UPDATE Assessment SET Assessment.Active = False WHERE (((Assessment.AssessmentID)={" + AssessmentID + "}));";
                cnn.Execute(sql);
                return GetInspection(AssessmentID);
            }
        }

        public void DeleteAllInspection()
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                string sql = "Delete * from Assessment;";
                cnn.Execute(sql);
            }
        }
    }
}
