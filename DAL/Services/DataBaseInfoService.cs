/*
 * Reads and replaces the DatabaseInfo table, either in the currently mapped database or in the
 * default local one, and checks whether a database file holds the core tables. A write deletes
 * every row before inserting the new one, then calls ConnectionStringService.Reset so that
 * services created afterwards read the mapping again. The static GetDatabaseInfo accepts any
 * connection string, so ConnectionStringService can read the mapping before it has a connection
 * string of its own.
 */
using System;
using System.Linq;
using System.Data.OleDb;
using Dapper;
using DAL.Models;

namespace DAL.Services
{
    public class DataBaseInfoService
    {
        private string _ConnectionString;

        public DataBaseInfoService()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString();
        }

        public DatabaseInfoModel GetDatabaseInfo()
        {
            return GetDatabaseInfo(_ConnectionString);
        }

        public void InsertDatabaseInfo(DatabaseInfoModel Model)
        {
            InsertDatabaseInfo(Model, _ConnectionString);
        }

        public DatabaseInfoModel GetLocalDatabaseInfo()
        {
            return GetDatabaseInfo(ConnectionStringService.GetDefaultConnectionString());
        }

        public void InsertLocalDatabaseInfo(DatabaseInfoModel Model)
        {
            InsertDatabaseInfo(Model, ConnectionStringService.GetDefaultConnectionString());
        }

        public static DatabaseInfoModel GetDatabaseInfo(string connectionString)
        {
            using (OleDbConnection cnn = new OleDbConnection(connectionString))
            {
                cnn.Open();
                string sql = "select top 1 * from DatabaseInfo";
                // With no ORDER BY, which row top 1 returns is not fixed; an empty table yields
                // null.
                return cnn.Query<DatabaseInfoModel>(sql).FirstOrDefault();
            }
        }

        private static void InsertDatabaseInfo(DatabaseInfoModel Model, string connectionString)
        {
            if (Model.DataBaseID == Guid.Empty)
            {
                Model.DataBaseID = Guid.NewGuid();
            }
            using (OleDbConnection cnn = new OleDbConnection(connectionString))
            {
                cnn.Open();
                // Clearing the table first leaves the newly inserted row as its only row.
                cnn.Execute("Delete * from DatabaseInfo;");
                string sql = SQLFactory.BuildSQLInsertQuery(Model, "DatabaseInfo");
                cnn.Execute(sql);
            }
            ConnectionStringService.Reset();
        }

        public bool IsDatabaseValid(string path)
        {
            // Copies the provider and other settings of the default connection string and swaps
            // only DataSource. The file at path is therefore opened the same way the program opens
            // its own database.
            OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder(ConnectionStringService.GetDefaultConnectionString());
            builder.DataSource = path;
            try
            {
                using (OleDbConnection cnn = new OleDbConnection(builder.ConnectionString))
                {
                    cnn.Open();
                    cnn.Query("select top 1 * from Property");
                    cnn.Query("select top 1 * from Assessment");
                    cnn.Query("select top 1 * from Lookup");
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
