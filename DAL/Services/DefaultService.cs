/*
 * Reads and replaces the contents of the [Default] table with Dapper over OleDb. Each method opens
 * its own connection from the string fetched once in the constructor. InsertDefault calls
 * DeleteDefault first, so the table is emptied before each new row is added, and GetDefault reads
 * back a single row.
 */
using DAL.Models;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using Dapper;

namespace DAL.Services
{
    public class DefaultService
    {
        private string _ConnectionString;
        public DefaultService()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString();
        }

        public IEnumerable<DefaultModel> GetAllDefaults()
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {

                Connection.Open();
                // The brackets quote the name Default, which is a reserved word in SQL.
                string sqlString = "select * from [Default]";
                // Dapper's default buffered Query reads every row before the using block closes
                // the connection.
                return Connection.Query<DefaultModel>(sqlString);
            }
        }
        public DefaultModel GetDefault()
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {

                Connection.Open();
                // With no ORDER BY, TOP 1 picks whichever row comes first, and FirstOrDefault
                // gives null when the table is empty.
                string sqlString = "select top 1 * from [Default]";
                return Connection.Query<DefaultModel>(sqlString).FirstOrDefault();
            }
        }
        public DefaultModel DeleteDefault()
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {

                Connection.Open();
                string sqlString = "Delete * from [Default];";
                return Connection.Query<DefaultModel>(sqlString).FirstOrDefault();
            }
        }
        public void InsertDefault(DefaultModel Model)
        {
            // Empties the table on a separate connection before this insert opens its own, so
            // earlier rows are gone before the new one is written.
            DeleteDefault();
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {

                Connection.Open();
                string sqlString = SQLFactory.BuildSQLInsertQuery<DefaultModel>(Model, "[Default]", "");
                Connection.Execute(sqlString);
            }
        }

    }
}
