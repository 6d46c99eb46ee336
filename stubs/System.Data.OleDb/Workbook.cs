// Stand-in for the Access engine's Excel driver (part of the System.Data.OleDb stand-in): a workbook that a connection names
// as its Data Source is read whole (ExcelDataReader); each sheet is a table named "Sheet$", its first row the column names.
using System.Data.Common;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("3f0a62c4-9d1e-4b57-8c2a-6e5b1d07a9f3");
    }

    internal static class Workbook
    {
        public static bool IsWorkbook(string path)
        {
            return Path.GetExtension(path).StartsWith(".xls", StringComparison.OrdinalIgnoreCase);
        }

        public static DataSet Read(string path)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var sheets = new DataSet();
            using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    DataTable table = sheets.Tables.Add(reader.Name + "$");
                    while (reader.Read())
                    {
                        if (table.Columns.Count == 0)
                        {
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                string name = Convert.ToString(reader.GetValue(i));
                                table.Columns.Add(name == "" ? "F" + (i + 1) : name, typeof(object));
                            }
                            continue;
                        }
                        DataRow row = table.NewRow();
                        for (int i = 0; i < table.Columns.Count && i < reader.FieldCount; i++) row[i] = reader.GetValue(i) ?? DBNull.Value;
                        table.Rows.Add(row);
                    }
                } while (reader.NextResult());
            }
            return sheets;
        }

        /// <summary>The sheets, as the engine lists the tables of a workbook.</summary>
        public static DataTable Tables(DataSet sheets)
        {
            var tables = new DataTable("Tables");
            tables.Columns.Add("TABLE_NAME", typeof(string));
            tables.Columns.Add("TABLE_TYPE", typeof(string));
            foreach (DataTable sheet in sheets.Tables) tables.Rows.Add(sheet.TableName, "TABLE");
            return tables;
        }

        /// <summary>The rows of the sheet that "SELECT * FROM [Sheet$]" names.</summary>
        public static DbDataReader Select(DataSet sheets, string sql)
        {
            Match name = Regex.Match(sql, @"\bFROM\s+\[?([^\]]+?)\]?\s*;?\s*$", RegexOptions.IgnoreCase);
            DataTable sheet = name.Success ? sheets.Tables[name.Groups[1].Value] : null;
            if (sheet == null) throw new OleDbException("The Microsoft Access database engine could not find the object '" + name.Groups[1].Value + "'.");
            return sheet.CreateDataReader();
        }
    }
}
