/*
 * Keeps a list of recent assessments in the LastFiveAssessments table. An insert first deletes any
 * row with the same AssessmentID, so each assessment appears only once. A read joins to Assessment
 * to drop inactive assessments and returns the most recently updated rows.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using Dapper;
using DAL.Models;

namespace DAL.Services
{
    public class LastFiveAssesmentsService
    {
        private string _ConnectionString;

        public LastFiveAssesmentsService()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString();
        }

        public IEnumerable<LastFiveAssesmentsModel> GetAllLastFiveAssesmentss()
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                // Inserts never trim the table, so the limit of five comes only from TOP 5 here.
                // Access's TOP also keeps ties, so equal LastUpdate values can return more than
                // five rows.
                string sql = "SELECT TOP 5 LastFiveAssessments.* FROM LastFiveAssessments INNER JOIN Assessment ON LastFiveAssessments.AssessmentID = Assessment.AssessmentID ";
                sql += "WHERE Assessment.Active = true ORDER BY LastFiveAssessments.LastUpdate DESC";
                return cnn.Query<LastFiveAssesmentsModel>(sql);
            }
        }

        public void InsertLastFiveAssesments(LastFiveAssesmentsModel Model)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                cnn.Execute("DELETE * from LastFiveAssessments Where AssessmentID = {" + Model.AssessmentID + "}");
                string sql = SQLFactory.BuildSQLInsertQuery(Model, "LastFiveAssessments");
                cnn.Execute(sql);
            }
        }
    }
}
