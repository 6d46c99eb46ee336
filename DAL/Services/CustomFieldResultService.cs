/*
 * Reads, inserts and deletes rows of the CustomField_Results table, either all of them or those of
 * one ObjectIdentifier. Each call opens its own OleDb connection on the connection string taken at
 * construction. ObjectIdentifier arrives as text and is parsed as a Guid before it is embedded in
 * braces, so malformed text throws FormatException before the database is touched.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Dapper;
using DAL.Models;

namespace DAL.Services
{
    public class CustomFieldResultService
    {
        private string _ConnectionString;

        public CustomFieldResultService()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString();
        }

        public IEnumerable<CustomFieldResultModel> GetAllCustomFieldResults()
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {
                Connection.Open();
                string sqlString = "select * from CustomField_Results";
                return Connection.Query<CustomFieldResultModel>(sqlString);
            }
        }

        public IEnumerable<CustomFieldResultModel> GetCustomFieldResultsByObjectIdentifier(string ObjectIdentifier)
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {
                Connection.Open();
                // Guid.Parse accepts the ID with or without braces or dashes. The parsed Guid's
                // ToString gives the plain dashed form, which the braces then wrap.
                string sqlString = "select * from CustomField_Results Where ObjectIdentifier = {" + Guid.Parse(ObjectIdentifier) + "}";
                return Connection.Query<CustomFieldResultModel>(sqlString);
            }
        }

        public void DeleteCustomFieldResultByObjectIdentifier(string ObjectIdentifier)
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {
                Connection.Open();
                // Removes every result row for this identifier, not just one.
                string sqlString = "DELETE * FROM CustomField_Results WHERE ObjectIdentifier = {" + Guid.Parse(ObjectIdentifier) + "}";
                Connection.Execute(sqlString);
            }
        }

        /// <summary>
        /// Unlike CustomFieldService, no key is generated here; the model's values are written as
        /// they stand.
        /// </summary>
        public void InsertCustomFieldResults(CustomFieldResultModel Model)
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {
                Connection.Open();
                string sqlString = SQLFactory.BuildSQLInsertQuery(Model, "CustomField_Results");
                Connection.Execute(sqlString);
            }
        }

        public void DeleteAllCustomFieldResults()
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {
                Connection.Open();
                string sqlString = "DELETE * FROM CustomField_Results;";
                Connection.Execute(sqlString);
            }
        }
    }
}
