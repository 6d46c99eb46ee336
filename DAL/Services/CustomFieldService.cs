/*
 * Lists, inserts and updates custom field definitions in the CustomField table, each call on its
 * own OleDb connection from the connection string taken at construction. The list comes back
 * ordered by zOrder and is materialized with ToList. An insert gives a model without a
 * CustomFieldID a new Guid before SQLFactory builds the statement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using Dapper;
using DAL.Models;

namespace DAL.Services
{
    public class CustomFieldService
    {
        private string _ConnectionString;

        public CustomFieldService()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString();
        }

        public List<CustomFieldModel> GetAllCustomField()
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {
                Connection.Open();
                string sqlString = "select * from CustomField order by zOrder";
                return Connection.Query<CustomFieldModel>(sqlString).ToList();
            }
        }

        public void InsertCustomField(CustomFieldModel Model)
        {
            if (Model.CustomFieldID == Guid.Empty)
            {
                Model.CustomFieldID = Guid.NewGuid();
            }
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {
                Connection.Open();
                string sqlString = SQLFactory.BuildSQLInsertQuery(Model, "CustomField");
                Connection.Execute(sqlString);
            }
        }

        /// <summary>
        /// SQLFactory picks the row from the CustomFieldID text passed in here, not from
        /// Model.CustomFieldID.
        /// </summary>
        public void UpdateCustomField(CustomFieldModel Model, string CustomFieldID)
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {
                Connection.Open();
                string sqlString = SQLFactory.BuildSQLUpdateQuery(Model, "CustomField", CustomFieldID);
                Connection.Execute(sqlString);
            }
        }
    }
}
