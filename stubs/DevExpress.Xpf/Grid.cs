// Stand-in for the DevExpress WPF grid (DevExpress.Xpf.Grid): GridControl shows its rows in a WPF DataGrid and keeps
// the members the program uses: columns by FieldName, row handles (the visible index), cell values, a detail grid per
// master row (DataControlDetailDescriptor), cell templates whose data context has Value and RowData.Row, column
// validation, RowUpdated and CellValueChanging, and ExportToXlsx, which writes a real workbook (ClosedXML).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using ClosedXML.Excel;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.XtraPrinting;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]

namespace DevExpress.Xpf.Grid
{
    public enum AutoGenerateColumnsMode { None, AddNew }

    public enum MultiSelectMode { None, Row }

    public class GridColumn : FrameworkContentElement
    {
        public string FieldName { get; set; }
        public object Header { get; set; }
        public bool AllowEditing { get; set; } = true;
        public bool ReadOnly { get; set; }
        public double Width { get; set; } = double.NaN;
        public object EditSettings { get; set; }
        public DataTemplate CellTemplate { get; set; }

        public event GridCellValidationEventHandler Validate;

        internal void RaiseValidate(GridCellValidationEventArgs args)
        {
            Validate?.Invoke(this, args);
        }
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
    }

    public delegate void GridCellValidationEventHandler(object sender, GridCellValidationEventArgs e);

    public class GridCellValidationEventArgs : RoutedEventArgs
    {
        public GridCellValidationEventArgs(object value, object row, int rowHandle)
        {
            Value = value;
            Row = row;
            RowHandle = rowHandle;
        }

        public object Value { get; }
        public object Row { get; }
        public int RowHandle { get; }
        public bool IsValid { get; set; } = true;
        public object ErrorContent { get; set; }
    }

    public delegate void RowEventHandler(object sender, RowEventArgs e);

    public class RowEventArgs : RoutedEventArgs
    {
        public RowEventArgs(object row)
        {
            Row = row;
        }

        public object Row { get; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CellValueChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void ShowingEditorEventHandler(object sender, ShowingEditorEventArgs e);

    public class ShowingEditorEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }
    }

    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);

    public class GridSelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public class TableView : FrameworkContentElement
    {
        public bool AllowEditing { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
        internal GridControl Grid { get; set; }

        public event RowEventHandler RowUpdated;
        public event CellValueChangedEventHandler CellValueChanging;
        public event ShowingEditorEventHandler ShowingEditor;

        internal void RaiseRowUpdated(object row) { RowUpdated?.Invoke(this, new RowEventArgs(row)); }
        internal void RaiseCellValueChanging(CellValueChangedEventArgs args) { CellValueChanging?.Invoke(this, args); }
        internal bool RaiseShowingEditor()
        {
            var args = new ShowingEditorEventArgs();
            ShowingEditor?.Invoke(this, args);
            return !args.Cancel;
        }

        /// <summary>Writes the grid's columns and rows as they are shown to an Excel workbook.</summary>
        public void ExportToXlsx(string filePath, XlsxExportOptions options)
        {
            // Only TextExportMode is read from the options, and each column becomes a header cell
            // plus raw values. DevExpress's export also carries the grid's formatting, and in Text
            // mode it writes each cell's displayed text. This stub instead writes Convert.ToString
            // of the value in the current culture.
            GridControl grid = Grid;
            using (var book = new XLWorkbook())
            {
                var sheet = book.AddWorksheet("Sheet1");
                var columns = grid.Columns.ToList();
                for (int c = 0; c < columns.Count; c++) sheet.Cell(1, c + 1).Value = Convert.ToString(columns[c].Header ?? columns[c].FieldName);
                for (int r = 0; r < grid.VisibleRowCount; r++)
                {
                    for (int c = 0; c < columns.Count; c++)
                    {
                        object value = grid.GetCellValue(r, columns[c]);
                        if (value == null || value is DBNull) continue;
                        bool asText = (options != null && options.TextExportMode == TextExportMode.Text) || !(value is IConvertible) || value is string;
                        sheet.Cell(r + 2, c + 1).Value = asText ? Convert.ToString(value, CultureInfo.CurrentCulture) : XLCellValue.FromObject(value);
                    }
                }
                // written as the workbook the program names (.xlsx)
                using (var stream = System.IO.File.Create(filePath)) book.SaveAs(stream);
            }
        }
    }

    public abstract class DetailDescriptorBase : FrameworkContentElement
    {
    }

    [ContentProperty("DataControl")]
    public class DataControlDetailDescriptor : DetailDescriptorBase
    {
        public string ItemsSourcePath { get; set; }
        public GridControl DataControl { get; set; }
    }

    /// <summary>What a cell template sees as its data context.</summary>
    public class GridCellData
    {
        public object Value { get; set; }
        public GridRowData RowData { get; set; }
    }

    public class GridRowData
    {
        public object Row { get; set; }
    }

    public class GridControl : ContentControl
    {
        private readonly DataGrid _grid = new DataGrid();
        private readonly Dictionary<object, GridControl> _details = new Dictionary<object, GridControl>();
        private TableView _view;
        private bool _refreshAfterEdit;

        public GridControl()
        {
            Columns = new GridColumnCollection();
            Columns.CollectionChanged += (s, e) => BuildColumns();
            View = new TableView();
            _grid.AutoGenerateColumns = false;
            _grid.CanUserAddRows = false;
            _grid.CanUserDeleteRows = false;
            _grid.SelectionMode = DataGridSelectionMode.Single;
            _grid.SelectionChanged += (s, e) => { if (e.OriginalSource == _grid) SelectionChanged?.Invoke(this, new GridSelectionChangedEventArgs()); };
            _grid.BeginningEdit += (s, e) => e.Cancel = !View.RaiseShowingEditor();
            _grid.CellEditEnding += OnCellEditEnding;
            _grid.RowEditEnding += (s, e) =>
            {
                if (e.EditAction != DataGridEditAction.Commit) return;
                object row = e.Row.Item;
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (_refreshAfterEdit) _grid.Items.Refresh();
                    _refreshAfterEdit = false;
                    View.RaiseRowUpdated(row);
                }));
            };
            _grid.LoadingRowDetails += (s, e) => ((ContentControl)e.DetailsElement).Content = GetDetailForItem(e.Row.Item);
            _grid.UnloadingRowDetails += (s, e) => ((ContentControl)e.DetailsElement).Content = null;
            Content = _grid;
        }

        public GridColumnCollection Columns { get; }
        public DetailDescriptorBase DetailDescriptor { get; set; }
        public AutoGenerateColumnsMode AutoGenerateColumns { get; set; }

        public event RoutedEventHandler FilterChanged;
        public event GridSelectionChangedEventHandler SelectionChanged;

        public TableView View
        {
            get { return _view; }
            set
            {
                _view = value;
                _view.Grid = this;
                // The grid-wide read-only flag is taken from AllowEditing only when the view is
                // assigned. A later change to AllowEditing reaches only columns built after it,
                // whereas in DevExpress the change applies at once.
                _grid.IsReadOnly = !_view.AllowEditing;
            }
        }

        public MultiSelectMode SelectionMode
        {
            set { _grid.SelectionMode = value == MultiSelectMode.None ? DataGridSelectionMode.Single : DataGridSelectionMode.Extended; }
        }

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(object), typeof(GridControl),
            new PropertyMetadata(null, (d, e) => ((GridControl)d).OnItemsSourceChanged(e.OldValue, e.NewValue)));

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            var oldList = (oldValue as IListSource)?.GetList() as INotifyCollectionChanged;
            if (oldList != null) oldList.CollectionChanged -= OnSourceReset;
            var newList = (newValue as IListSource)?.GetList() as INotifyCollectionChanged;
            if (newList != null) newList.CollectionChanged += OnSourceReset;
            Bind();
        }

        public object SelectedItem
        {
            get { return _grid.SelectedItem; }
            set { _grid.SelectedItem = value; }
        }

        public IList SelectedItems => _grid.SelectedItems;
        public int VisibleRowCount => _grid.Items.Count;

        /// <summary>
        /// A row handle here is the same number as the visible index, counted over the DataGrid's
        /// items as they are currently sorted. DevExpress keeps row handles apart from visible
        /// indices and gives group rows negative handles.
        /// </summary>
        public int GetRowHandleByVisibleIndex(int visibleIndex) { return visibleIndex; }
        public object GetRow(int rowHandle) { return rowHandle >= 0 && rowHandle < _grid.Items.Count ? _grid.Items[rowHandle] : null; }

        public object GetCellValue(int rowHandle, GridColumn column)
        {
            object row = GetRow(rowHandle);
            PropertyDescriptor property = Property(row, column.FieldName);
            return row == null || property == null ? null : property.GetValue(row);
        }

        public void SetCellValue(int rowHandle, GridColumn column, object value)
        {
            object row = GetRow(rowHandle);
            PropertyDescriptor property = Property(row, column.FieldName);
            if (row == null || property == null) return;
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            property.SetValue(row, value == null || value is DBNull || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type, CultureInfo.CurrentCulture));
            // a row being edited shows the value once its edit is committed: the rows cannot be refreshed during an edit
            var view = (IEditableCollectionView)_grid.Items;
            if (view.IsEditingItem || view.IsAddingNew) _refreshAfterEdit = true;
            else _grid.Items.Refresh();
        }

        /// <summary>The detail grid of a master row: the descriptor's grid, with the row's child list.</summary>
        public object GetDetail(int rowHandle, DetailDescriptorBase descriptor = null)
        {
            // The descriptor argument is ignored here, and the detail always comes from
            // DetailDescriptor, only when that is a DataControlDetailDescriptor. DevExpress uses
            // the argument to pick among several details of a master row.
            object row = GetRow(rowHandle);
            return row == null ? null : GetDetailForItem(row);
        }

        public void ExpandMasterRow(int rowHandle, DetailDescriptorBase descriptor = null)
        {
            // This has an effect only while the row's container exists, so a row that a
            // virtualizing DataGrid has not generated stays as it is. Unlike DevExpress, which
            // expands any valid row handle, this stub already shows details for every row once a
            // DetailDescriptor is set (see Bind).
            var container = _grid.ItemContainerGenerator.ContainerFromIndex(rowHandle) as DataGridRow;
            if (container != null) container.DetailsVisibility = Visibility.Visible;
        }

        private GridControl GetDetailForItem(object item)
        {
            var descriptor = DetailDescriptor as DataControlDetailDescriptor;
            if (descriptor == null || descriptor.DataControl == null || item == null) return null;
            GridControl detail;
            if (!_details.TryGetValue(item, out detail))
            {
                GridControl template = descriptor.DataControl;
                detail = new GridControl { View = new TableView { AllowEditing = template.View.AllowEditing } };
                foreach (GridColumn column in template.Columns)
                {
                    detail.Columns.Add(new GridColumn { FieldName = column.FieldName, Header = column.Header, AllowEditing = column.AllowEditing, ReadOnly = column.ReadOnly, EditSettings = column.EditSettings, CellTemplate = column.CellTemplate });
                }
                detail.View.CellValueChanging += (s, e) => template.View.RaiseCellValueChanging(e);
                PropertyDescriptor property = Property(item, descriptor.ItemsSourcePath);
                detail.ItemsSource = property == null ? null : property.GetValue(item);
                _details[item] = detail;
            }
            return detail;
        }

        private void OnSourceReset(object sender, NotifyCollectionChangedEventArgs e)
        {
            Bind();
        }

        private IEnumerable Items()
        {
            object source = ItemsSource is IListSource ? ((IListSource)ItemsSource).GetList() : ItemsSource;
            return source as IEnumerable;
        }

        private void Bind()
        {
            _details.Clear();
            IEnumerable items = Items();
            if (AutoGenerateColumns != AutoGenerateColumnsMode.None && items != null)
            {
                foreach (PropertyDescriptor property in ItemProperties(items))
                {
                    if (!Columns.Any(c => c.FieldName == property.Name)) Columns.Add(new GridColumn { FieldName = property.Name, Header = property.Name });
                }
            }
            _grid.ItemsSource = items;
            BuildColumns();
            // Every row shows its detail as soon as a DetailDescriptor is set, whereas in
            // DevExpress master rows start collapsed until expanded.
            _grid.RowDetailsVisibilityMode = DetailDescriptor != null ? DataGridRowDetailsVisibilityMode.Visible : DataGridRowDetailsVisibilityMode.Collapsed;
            if (DetailDescriptor != null)
            {
                var factory = new FrameworkElementFactory(typeof(ContentControl));
                _grid.RowDetailsTemplate = new DataTemplate { VisualTree = factory };
            }
            // FilterChanged is raised on every rebind, including each change reported by the
            // source list, and not only when a filter changes as in DevExpress. This stub has no
            // filtering of its own.
            FilterChanged?.Invoke(this, new RoutedEventArgs());
        }

        private static PropertyDescriptorCollection ItemProperties(IEnumerable items)
        {
            if (items is ITypedList) return ((ITypedList)items).GetItemProperties(null);
            Type element = items.GetType().GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(i => i.GetGenericArguments()[0]).FirstOrDefault();
            if (element != null && element != typeof(object)) return TypeDescriptor.GetProperties(element);
            object first = items.Cast<object>().FirstOrDefault();
            return first == null ? PropertyDescriptorCollection.Empty : TypeDescriptor.GetProperties(first);
        }

        private PropertyDescriptor Property(object row, string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            IEnumerable items = Items();
            PropertyDescriptorCollection properties = items is ITypedList ? ((ITypedList)items).GetItemProperties(null)
                : row != null ? TypeDescriptor.GetProperties(row) : items == null ? null : ItemProperties(items);
            return properties == null ? null : properties.Find(name, true);
        }

        private void BuildColumns()
        {
            _grid.Columns.Clear();
            foreach (GridColumn column in Columns)
            {
                PropertyDescriptor property = Property(null, column.FieldName);
                var binding = property != null ? new Binding { Path = new PropertyPath("(0)", property) } : new Binding(column.FieldName ?? ".");
                bool readOnly = column.ReadOnly || !column.AllowEditing || !View.AllowEditing || (property != null && property.IsReadOnly);
                DataGridColumn gridColumn;
                if (column.CellTemplate != null || column.EditSettings is CheckEditSettings)
                {
                    gridColumn = new DataGridTemplateColumn { CellTemplate = CellTemplate(column, binding, readOnly) };
                }
                else
                {
                    binding.Mode = readOnly ? BindingMode.OneWay : BindingMode.TwoWay;
                    gridColumn = new DataGridTextColumn { Binding = binding };
                }
                gridColumn.Header = column.Header ?? column.FieldName;
                gridColumn.SortMemberPath = column.FieldName;
                gridColumn.IsReadOnly = readOnly;
                if (!double.IsNaN(column.Width)) gridColumn.Width = column.Width;
                _grid.Columns.Add(gridColumn);
            }
        }

        private DataTemplate CellTemplate(GridColumn column, Binding binding, bool readOnly)
        {
            FrameworkElementFactory factory;
            if (column.EditSettings is CheckEditSettings)
            {
                factory = new FrameworkElementFactory(typeof(CheckBox));
                binding.Mode = readOnly ? BindingMode.OneWay : BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                factory.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, binding);
                factory.SetValue(UIElement.IsEnabledProperty, !readOnly);
                factory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                factory.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new RoutedEventHandler((s, e) =>
                {
                    View.RaiseCellValueChanging(new CellValueChangedEventArgs());
                }));
            }
            else
            {
                factory = new FrameworkElementFactory(typeof(ContentControl));
                factory.SetBinding(ContentProperty, new Binding { Converter = new CellDataConverter(this, column) });
                factory.SetValue(ContentTemplateProperty, column.CellTemplate);
            }
            return new DataTemplate { VisualTree = factory };
        }

        private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction != DataGridEditAction.Commit) return;
            // Only cells edited in a TextBox reach the column's Validate event, so template and
            // check-box cells commit without it. DevExpress raises Validate for the value of any
            // cell editor.
            GridColumn column = Columns.ElementAtOrDefault(_grid.Columns.IndexOf(e.Column));
            var editor = e.EditingElement as TextBox;
            if (column == null || editor == null) return;
            PropertyDescriptor property = Property(e.Row.Item, column.FieldName);
            object value = editor.Text;
            bool converted = true;
            if (property != null)
            {
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                try
                {
                    value = editor.Text == "" ? null : Convert.ChangeType(editor.Text, type, CultureInfo.CurrentCulture);
                }
                catch (Exception)
                {
                    converted = false;
                }
            }
            var args = new GridCellValidationEventArgs(value, e.Row.Item, _grid.Items.IndexOf(e.Row.Item));
            // a text that is not a value of the column's type is invalid before any handler sees it
            if (converted) column.RaiseValidate(args);
            else
            {
                args.IsValid = false;
                args.ErrorContent = "The value is not valid.";
            }
            if (!args.IsValid)
            {
                e.Cancel = true;
                editor.ToolTip = args.ErrorContent;
                editor.BorderBrush = System.Windows.Media.Brushes.Red;
            }
        }

        private sealed class CellDataConverter : IValueConverter
        {
            private readonly GridControl _grid;
            private readonly GridColumn _column;

            public CellDataConverter(GridControl grid, GridColumn column)
            {
                _grid = grid;
                _column = column;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                PropertyDescriptor property = _grid.Property(value, _column.FieldName);
                return new GridCellData { Value = property == null ? null : property.GetValue(value), RowData = new GridRowData { Row = value } };
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}

namespace DevExpress.XtraPrinting
{
    public enum TextExportMode { Value, Text }

    public class XlsxExportOptions
    {
        public TextExportMode TextExportMode { get; set; }
    }
}
