/*
 * Provides create, read, update and delete operations on EnterpriseImportSettings rows keyed by
 * the integer EIS_ID. It uses Dapper over OleDb with a connection string read once at
 * construction. SQL for inserts and updates is built by SQLFactory from the model, while reads and
 * deletes are inline strings with the ID appended. Insert fetches the generated key and writes it
 * onto the model, and update re-reads the row so callers get the stored state back.
 */
using DAL.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;

using Dapper;

namespace DAL.Services
{
    public class EnterpriseImportSettings
    {
        private string _ConnectionString;
        public EnterpriseImportSettings()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString();
        }

        public IEnumerable<EnterpriseImportSettingsModel> GetAllEnterpriseImportSettings()
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {

                Connection.Open();
                string sqlString = "select * from EnterpriseImportSettings";
                return Connection.Query<EnterpriseImportSettingsModel>(sqlString);
            }
        }
        public EnterpriseImportSettingsModel GetEnterpriseImportSettings(int SettingID)
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {

                Connection.Open();
                // The int is appended as digits, and an ID with no matching row gives null through
                // FirstOrDefault.
                string sqlString = "select top 1 * from EnterpriseImportSettings where EIS_ID = " + SettingID;
                return Connection.Query<EnterpriseImportSettingsModel>(sqlString).FirstOrDefault();
            }
        }
        public EnterpriseImportSettingsModel DeleteEnterpriseImportSettings(int EIS_ID)
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {

                Connection.Open();
                string sqlString = "Delete * from EnterpriseImportSettings where EIS_ID = " + EIS_ID + "; ";
                return Connection.Query<EnterpriseImportSettingsModel>(sqlString).FirstOrDefault();
            }
        }
        public EnterpriseImportSettingsModel DeleteAllEnterpriseImportSettings()
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {

                Connection.Open();
                string sqlString = "Delete * from EnterpriseImportSettings; ";
                return Connection.Query<EnterpriseImportSettingsModel>(sqlString).FirstOrDefault();
            }
        }
        public EnterpriseImportSettingsModel UpdateEnterpriseImportSettings(EnterpriseImportSettingsModel Model, int EIS_ID)
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {

                Connection.Open();
                string sqlString = SQLFactory.BuildSQLUpdateQuery<EnterpriseImportSettingsModel>(Model, "EnterpriseImportSettings", EIS_ID.ToString());
                Connection.Execute(sqlString);
                // Re-reads through GetEnterpriseImportSettings, which opens a second connection
                // while this one is still open. It returns null if no row has that ID.
                return GetEnterpriseImportSettings(EIS_ID);
            }


        }
        public EnterpriseImportSettingsModel InsertEnterpriseImportSettings(EnterpriseImportSettingsModel Model)
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {

                Connection.Open();
                // Unlike the DefaultModel insert, this call names EIS_ID as the third argument,
                // which is the key column filled in below.
                string sqlString = SQLFactory.BuildSQLInsertQuery<EnterpriseImportSettingsModel>(Model, "EnterpriseImportSettings", "EIS_ID");
                // @@Identity returns the last autonumber generated on the current connection, so
                // it has to run on this same open connection right after the insert.
                string sqlString2 = "Select @@Identity";
                Connection.Execute(sqlString);
                object newid = Connection.ExecuteScalar(sqlString2);
                // Convert.ToInt32 turns the scalar, e.g. a boxed 42, into the int key. The model
                // returned is the same instance that was passed in.
                Model.EIS_ID = Convert.ToInt32(newid);
                return Model;
            }


        }
    }
}
