// Stand-in for the Jet/ACE OLE DB provider's OleDbConnection: the Access database named by "Data Source" is a SQLite
// file (Microsoft.Data.Sqlite does the work). Where it does not exist yet and a .sql script of the same name stands
// beside it, the database is made from that script. A workbook (.xls, .xlsx, .xlsm) as Data Source is read by Workbook.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : DbConnection
    {
        private static readonly object CreateLock = new object();
        private static readonly ConcurrentDictionary<string, IList<KeyValuePair<string, string>>> Columns =
            new ConcurrentDictionary<string, IList<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);
        private string _connectionString;
        internal SqliteConnection Inner { get; private set; }
        internal DataSet Sheets { get; private set; }

        public OleDbConnection(string connectionString)
        {
            _connectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        public override string Database => "";
        public override string DataSource => new OleDbConnectionStringBuilder(_connectionString).DataSource;
        public override string ServerVersion => "04.00.0000";
        public override ConnectionState State => Inner == null && Sheets == null ? ConnectionState.Closed : ConnectionState.Open;

        internal static string FilePath(string dataSource)
        {
            return Path.GetFullPath(dataSource.Replace('\\', '/'));
        }

        public override void Open()
        {
            // Opening a connection that is already open just returns in this stub, while the real
            // OleDbConnection throws InvalidOperationException.
            if (State == ConnectionState.Open) return;
            string path = FilePath(DataSource);
            if (Workbook.IsWorkbook(path))
            {
                Sheets = Workbook.Read(path);
                return;
            }
            if (!File.Exists(path)) CreateFromScript(path);
            var builder = new SqliteConnectionStringBuilder { DataSource = path, Mode = SqliteOpenMode.ReadWrite };
            var connection = new SqliteConnection(builder.ToString());
            connection.Open();
            Inner = connection;
        }

        private static void CreateFromScript(string path)
        {
            string script = Path.ChangeExtension(path, ".sql");
            if (!File.Exists(script)) throw new OleDbException("Could not find file '" + path + "'.");
            lock (CreateLock)
            {
                if (File.Exists(path)) return;
                string temp = path + ".new";
                File.Delete(temp);
                using (var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = temp, Pooling = false }.ToString()))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = File.ReadAllText(script);
                        command.ExecuteNonQuery();
                    }
                }
                File.Move(temp, path);
            }
        }

        public override void Close()
        {
            Sheets = null;
            if (Inner == null) return;
            Inner.Dispose();
            Inner = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        public new OleDbTransaction BeginTransaction()
        {
            return (OleDbTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // The isolation level is ignored in this stub and SQLite's default is used, while the
            // real provider asks for the level it is given.
            return new OleDbTransaction(this, Inner.BeginTransaction());
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OleDbCommand { Connection = this };
        }

        /// <summary>The tables of the workbook the connection reads (the one schema the program asks for).</summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            // Both arguments are ignored in this stub, and only the sheets of a workbook Data
            // Source are listed, while the real method returns the rowset the schema Guid names,
            // filtered by the restrictions.
            return Workbook.Tables(Sheets);
        }

        /// <summary>Name and declared type of each column of a table, as the database declares them.</summary>
        internal IList<KeyValuePair<string, string>> TableColumns(string table)
        {
            IList<KeyValuePair<string, string>> list;
            string key = Inner.DataSource + "|" + table;
            if (Columns.TryGetValue(key, out list)) return list;
            list = new List<KeyValuePair<string, string>>();
            using (var command = Inner.CreateCommand())
            {
                command.CommandText = "PRAGMA table_info(\"" + table.Replace("\"", "") + "\")";
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read()) list.Add(new KeyValuePair<string, string>(reader.GetString(1), reader.GetString(2)));
                }
            }
            if (list.Count > 0) Columns[key] = list;
            return list;
        }
    }

    /// <summary>A transaction of the database, which each command run in it names, as OLE DB asks.</summary>
    public sealed class OleDbTransaction : DbTransaction
    {
        private readonly OleDbConnection _connection;

        internal OleDbTransaction(OleDbConnection connection, SqliteTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        internal SqliteTransaction Inner { get; }
        protected override DbConnection DbConnection => _connection;
        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class OleDbException : DbException
    {
        public OleDbException(string message) : base(message) { }
    }
}
