// Stand-in for DevExpress DataAccess's ExcelDataSource (DevExpress.DataAccess.Excel) and the list it yields
// (DevExpress.DataAccess.Native.Excel): reads the named worksheet of an .xls, .xlsx or .xlsm file through ExcelDataReader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using ExcelDataReader;
using DevExpress.DataAccess.Native.Excel;

namespace DevExpress.DataAccess.Excel
{
    public abstract class ExcelSettingsBase
    {
    }

    public class ExcelWorksheetSettings : ExcelSettingsBase
    {
        public ExcelWorksheetSettings(string worksheetName)
        {
            WorksheetName = worksheetName;
        }

        public string WorksheetName { get; set; }
    }

    public class ExcelSourceOptions
    {
        public ExcelSourceOptions(ExcelSettingsBase importSettings)
        {
            ImportSettings = importSettings;
        }

        public ExcelSettingsBase ImportSettings { get; set; }
        public bool UseFirstRowAsHeader { get; set; } = true;
    }

    public class ExcelDataSource : IListSource
    {
        private readonly DataView _view = new DataView();

        public string FileName { get; set; }
        public ExcelSourceOptions SourceOptions { get; set; }

        bool IListSource.ContainsListCollection => false;

        IList IListSource.GetList()
        {
            return _view;
        }

        /// <summary>Reads the worksheet: one column a sheet column (named by the first row, or Column1, Column2, ...), one row a sheet row.</summary>
        public void Fill()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            string sheet = (SourceOptions?.ImportSettings as ExcelWorksheetSettings)?.WorksheetName;
            bool header = SourceOptions == null || SourceOptions.UseFirstRowAsHeader;
            using (FileStream stream = File.Open(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                while (!string.IsNullOrEmpty(sheet) && !string.Equals(reader.Name, sheet, StringComparison.OrdinalIgnoreCase))
                {
                    if (!reader.NextResult()) throw new InvalidOperationException("The worksheet '" + sheet + "' was not found.");
                }
                var cells = new List<object[]>();
                while (reader.Read())
                {
                    var values = new object[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++) values[i] = reader.GetValue(i);
                    cells.Add(values);
                }
                int width = cells.Count == 0 ? 0 : cells.Max(r => r.Length);
                var columns = new List<ViewColumn>();
                for (int i = 0; i < width; i++)
                {
                    object name = header && cells.Count > 0 && i < cells[0].Length ? cells[0][i] : null;
                    columns.Add(new ViewColumn(name == null ? "Column" + (i + 1) : name.ToString(), i));
                }
                // Rows whose cells are all null or empty text are always dropped. DevExpress also
                // drops them by default, but its SkipEmptyRows option can turn this off, and this
                // stub has no such option.
                var rows = cells.Skip(header ? 1 : 0)
                    .Where(r => r.Any(v => v != null && v.ToString() != ""))
                    .Select(r => new ViewRow(r, columns)).ToList();
                _view.Load(columns, rows);
            }
        }
    }
}

namespace DevExpress.DataAccess.Native.Excel
{
    /// <summary>A sheet row; its properties are the sheet's columns.</summary>
    public class ViewRow : CustomTypeDescriptor
    {
        private readonly List<ViewColumn> _columns;

        internal ViewRow(object[] values, List<ViewColumn> columns)
        {
            Values = values;
            _columns = columns;
        }

        internal object[] Values { get; }

        public override PropertyDescriptorCollection GetProperties()
        {
            return new PropertyDescriptorCollection(_columns.Cast<PropertyDescriptor>().ToArray());
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }
    }

    public class ViewColumn : PropertyDescriptor
    {
        private readonly int _index;

        internal ViewColumn(string name, int index) : base(name, null)
        {
            _index = index;
        }

        public override Type ComponentType => typeof(ViewRow);
        public override bool IsReadOnly => true;
        /// <summary>
        /// Every column is typed object, and an empty cell gives DBNull. DevExpress instead gives
        /// each field a type detected from its values.
        /// </summary>
        public override Type PropertyType => typeof(object);

        public override object GetValue(object component)
        {
            object[] values = ((ViewRow)component).Values;
            return _index < values.Length && values[_index] != null ? values[_index] : DBNull.Value;
        }

        public override bool CanResetValue(object component) { return false; }
        public override void ResetValue(object component) { }
        public override void SetValue(object component, object value) { }
        public override bool ShouldSerializeValue(object component) { return false; }
    }

    public class DataView : IList, ITypedList, INotifyCollectionChanged
    {
        private List<ViewColumn> _columns = new List<ViewColumn>();
        private List<ViewRow> _rows = new List<ViewRow>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        internal void Load(List<ViewColumn> columns, List<ViewRow> rows)
        {
            _columns = columns;
            _rows = rows;
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public IEnumerable<ViewColumn> Columns => _columns;
        public int Count => _rows.Count;
        public object this[int index] { get { return _rows[index]; } set { throw new NotSupportedException(); } }
        public bool IsFixedSize => true;
        public bool IsReadOnly => true;
        public bool IsSynchronized => false;
        public object SyncRoot => _rows;

        public IEnumerator GetEnumerator() { return _rows.GetEnumerator(); }
        public bool Contains(object value) { return _rows.Contains(value as ViewRow); }
        public int IndexOf(object value) { return _rows.IndexOf(value as ViewRow); }
        public void CopyTo(Array array, int index) { ((ICollection)_rows).CopyTo(array, index); }
        public int Add(object value) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }
        public void Insert(int index, object value) { throw new NotSupportedException(); }
        public void Remove(object value) { throw new NotSupportedException(); }
        public void RemoveAt(int index) { throw new NotSupportedException(); }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return new PropertyDescriptorCollection(Columns.Cast<PropertyDescriptor>().ToArray());
        }

        public string GetListName(PropertyDescriptor[] listAccessors) { return ""; }
    }
}
