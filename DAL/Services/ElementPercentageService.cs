/*
 * Manages ElementPercentage rows, each tied to an assessment by AssessmentID, through Dapper over
 * OleDb. Reads and deletes come in two forms: one covers the whole table and one is limited to a
 * single assessment. For that form the ID arrives as a string and is parsed into a GUID literal.
 * Inserts fill in a new ElementID when none is set, and updates change only UserDamage for one
 * element name within one assessment.
 */
using DAL.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Data.OleDb;

using Dapper;

namespace DAL.Services
{
    public class ElementPercentageService
    {


        #region Elements
        private string _ConnectionString;
        public ElementPercentageService()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString();

        }

        public IEnumerable<ElementPercentageModel> GetAllElementPercentages()
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {

                Connection.Open();
                string sqlString = "select * from ElementPercentage";
                return Connection.Query<ElementPercentageModel>(sqlString);
            }
        }

        public IEnumerable<ElementPercentageModel> GetAllElementPercentages(string inspectionID)
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {

                Connection.Open();
                // Guid.Parse throws FormatException for a malformed ID before any SQL runs. The
                // parsed value prints in dashed form and the braces make it a GUID literal, e.g.
                // {3f2504e0-4f89-11d3-9a0c-0305e82c3301}.
                string sqlString = "select * from ElementPercentage Where AssessmentID = {" + Guid.Parse(inspectionID) + "}";
                return Connection.Query<ElementPercentageModel>(sqlString);
            }
        }

        public void DeleteAllElementPercentages()
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {

                Connection.Open();
                string sqlString = "DELETE * from ElementPercentage;";
                Connection.Execute(sqlString);

            }
        }

        public void DeleteAllElementPercentages(string inspectionID)
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {

                Connection.Open();
                // Uses the same parse-and-brace pattern as the filtered read, so it removes only
                // the rows of that one assessment.
                string sqlString = "DELETE * from ElementPercentage Where AssessmentID = {" + Guid.Parse(inspectionID) + "}";
                Connection.Execute(sqlString);

            }
        }

        public void InsertElementPercentage(ElementPercentageModel Model)
        {
            // An empty ElementID counts as unset, so a fresh Guid is assigned. The model is
            // changed in place, and the caller sees the new ID after the call.
            if (Model.ElementID == Guid.Empty)
            {
                Model.ElementID = Guid.NewGuid();
            }
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {

                Connection.Open();
                string sqlString = SQLFactory.BuildSQLInsertQuery<ElementPercentageModel>(Model, "ElementPercentage", "");
                Connection.Execute(sqlString);


            }
        }

        public void UpdateElementPercentage(string AssessmentID,string ElementName, decimal UserDamage)
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {

                Connection.Open();
                // Invariant culture keeps the decimal point as '.', so 12.5 is written as 12.5
                // rather than 12,5 under a comma-decimal culture.
                string sqlString = "UPDATE ElementPercentage SET ElementPercentage.UserDamage = " + UserDamage.ToString(CultureInfo.InvariantCulture);
                sqlString += " WHERE (((ElementPercentage.AssessmentID)={" + Guid.Parse(AssessmentID) + "}) AND ((ElementPercentage.ElementName)=?));";
                // The single ? placeholder is filled by position from the ElementName property of
                // the anonymous object.
                Connection.Execute(sqlString, new { ElementName });


            }
        }
        #endregion


    }
}
