using System;
using System.Data.OleDb;
using DAL.Models;

namespace DAL.Services
{
    public static class ConnectionStringService
    {
        /// <summary>
        /// The database the program works on: the one the user mapped (Tools > Reset Database Location), else the default.
        /// </summary>
        public static string GetConnectionString()
        {
            string connectionString = GetDefaultConnectionString();
            DatabaseInfoModel local = DataBaseInfoService.GetDatabaseInfo(connectionString);
            if (local != null && !string.IsNullOrEmpty(local.ServerConnectionString))
            {
                OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder(connectionString);
                builder.DataSource = local.ServerConnectionString;
                return builder.ConnectionString;
            }
            return connectionString;
        }

        /// <summary>
        /// The default database of the settings, with |DataDirectory| resolved to the program's folder.
        /// </summary>
        public static string GetDefaultConnectionString()
        {
            string dataDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            return Properties.Settings.Default.DefaultConnectionString.Replace("|DataDirectory|", dataDirectory);
        }
    }
}
