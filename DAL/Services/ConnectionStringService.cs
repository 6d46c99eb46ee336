using System;
using System.Data.OleDb;
using DAL.Models;

namespace DAL.Services
{
    /// <summary>
    /// Holds one connection string for the whole process.
    /// </summary>
    public static class ConnectionStringService
    {
        private static string _ConnectionString;

        /// <summary>
        /// The database the program works on: the one the user mapped (Tools > Reset Database Location), else the default.
        /// Read once, and again after the mapping is saved (see <see cref="Reset"/>).
        /// </summary>
        public static string GetConnectionString()
        {
            return _ConnectionString ?? (_ConnectionString = ReadConnectionString());
        }

        /// <summary>Forgets the database read before, so the next service works on the mapping saved since.</summary>
        public static void Reset()
        {
            _ConnectionString = null;
        }

        private static string ReadConnectionString()
        {
            string connectionString = GetDefaultConnectionString();
            // The mapping is kept in the DatabaseInfo table of the default database, so that
            // database is always opened first, even when a mapped one is used.
            DatabaseInfoModel local = DataBaseInfoService.GetDatabaseInfo(connectionString);
            if (local != null && !string.IsNullOrEmpty(local.ServerConnectionString))
            {
                OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder(connectionString);
                // Only the data source is swapped. The provider and other options stay those of
                // the default string.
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
            // The trailing separator is trimmed so that a separator after |DataDirectory| in the
            // setting is not doubled.
            string dataDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            return Properties.Settings.Default.DefaultConnectionString.Replace("|DataDirectory|", dataDirectory);
        }
    }
}
