// Stand-in for the OLE DB provider's OleDbDataReader: reads SQLite rows and hands on the types that Jet would, by the
// column types that the database declares (GUID, DATETIME, YESNO, DECIMAL, DOUBLE, INTEGER, TEXT).
using System.Collections;
using System.Data.Common;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly SqliteCommand _command;
        private readonly SqliteDataReader _reader;

        internal OleDbDataReader(SqliteCommand command, SqliteDataReader reader)
        {
            _command = command;
            _reader = reader;
        }

        public override int Depth => 0;
        public override int FieldCount => _reader.FieldCount;
        public override bool HasRows => _reader.HasRows;
        public override bool IsClosed => _reader.IsClosed;
        public override int RecordsAffected => _reader.RecordsAffected;
        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));

        public override bool Read() { return _reader.Read(); }
        public override bool NextResult() { return _reader.NextResult(); }
        public override string GetName(int ordinal) { return _reader.GetName(ordinal); }
        public override int GetOrdinal(string name) { return _reader.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return _reader.GetDataTypeName(ordinal); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override DataTable GetSchemaTable() { return _reader.GetSchemaTable(); }

        /// <summary>
        /// Closing here also disposes the command that produced the reader, whereas the real
        /// OleDbDataReader leaves its command for the caller to dispose.
        /// </summary>
        public override void Close()
        {
            _reader.Close();
            _command.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        public override Type GetFieldType(int ordinal)
        {
            string type = (_reader.GetDataTypeName(ordinal) ?? "").ToUpperInvariant();
            if (type.Contains("GUID")) return typeof(Guid);
            if (type.Contains("DATE")) return typeof(DateTime);
            if (type.Contains("YESNO")) return typeof(bool);
            if (type.Contains("DECIMAL")) return typeof(decimal);
            if (type.Contains("DOUBLE")) return typeof(double);
            if (type.Contains("INT")) return typeof(int);
            if (type.Contains("TEXT")) return typeof(string);
            return _reader.GetFieldType(ordinal);
        }

        /// <summary>
        /// Unlike the OLE DB provider, which hands on the typed values that Jet stores, this stub
        /// converts each SQLite value to the type GetFieldType picks. A value that does not parse,
        /// such as a date string that no format matches or a malformed GUID string, comes back as
        /// DBNull instead of as data.
        /// </summary>
        public override object GetValue(int ordinal)
        {
            if (_reader.IsDBNull(ordinal)) return DBNull.Value;
            object value = _reader.GetValue(ordinal);
            Type type = GetFieldType(ordinal);
            try
            {
                if (type == typeof(Guid)) return value is byte[] ? new Guid((byte[])value) : Guid.Parse(value.ToString());
                if (type == typeof(DateTime))
                {
                    DateTime date;
                    if (DateTime.TryParseExact(value.ToString(), JetSql.DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                        || DateTime.TryParse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                        || DateTime.TryParse(value.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
                    {
                        return date;
                    }
                    return DBNull.Value;
                }
                if (type == typeof(bool))
                {
                    bool flag;
                    if (value is string && bool.TryParse((string)value, out flag)) return flag;
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
                }
                if (type == typeof(decimal)) return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                if (type == typeof(double)) return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (type == typeof(int)) return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                if (type == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return DBNull.Value;
            }
            return value;
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++) values[i] = GetValue(i);
            return count;
        }

        /// <summary>
        /// Because this check goes through GetValue, a stored value that fails to convert also
        /// counts as null here, while the real reader reports only values that are actually null.
        /// </summary>
        public override bool IsDBNull(int ordinal) { return GetValue(ordinal) is DBNull; }
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
        public override Guid GetGuid(int ordinal) { return (Guid)GetValue(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal)); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return _reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return _reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
    }

    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }
    }
}
