/*
 * Loads the first worksheet of a chosen Excel workbook through the ACE OLE DB provider, checks
 * that it has a property column plus Latitude and Longitude columns, and shows it in ExportGrid.
 * On import, the selected grid rows are passed one by one to LatLonViewService.UpdateLatLong on a
 * BackgroundWorker, with a busy indicator shown meanwhile. The worker writes count and failures,
 * and the completion handler reads them to build the summary message and close the window. A sheet
 * must be mapped before importing, since the import button refuses an empty grid.
 */
extern alias AccessEngine;
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using AccessEngine::System.Data.OleDb;
using System.ComponentModel;
using System.Threading;
using BLL.Service;

namespace garvoBex.Tools.LatLong
{
    /// <summary>
    /// Interaction logic for Import.xaml
    /// </summary>
    public partial class Import : Window
    {
        DataTable importDataTable = new DataTable();
        /// <summary>
        /// Captured from the grid on the UI thread before the worker starts, so DoWork reads this
        /// list rather than the control.
        /// </summary>
        private IList selectedItems;
        private int count;
        private string failures;
        private LatLonViewService _LatLonViewService = new LatLonViewService();

        private readonly BackgroundWorker worker = new BackgroundWorker();

        public Import()
        {
            InitializeComponent();

            //worker setup
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Reset on each run so the summary reflects only this batch.
            count = 0;
            failures = "";
            foreach (DataRowView item in selectedItems)
            {
                try
                {
                    // Columns are read by position: index 0 must parse as a Guid, and indexes 2
                    // and 3 are taken as latitude and longitude whatever their names. A bad id or
                    // a non-numeric value throws and is caught below.
                    _LatLonViewService.UpdateLatLong(new Guid(item[0].ToString()),Convert.ToDecimal(item[2]),Convert.ToDecimal(item[3]));
                    count++;
                }
                catch (Exception ex)
                {
                    // A failing row is recorded as its id text plus the error message, one per
                    // line, and the loop goes on with the next row.
                    failures += item[0] + ": " + ex.Message + Environment.NewLine;
                }
            }

            // Holds the worker for about 8 seconds (100 × 80 ms) before the completion handler
            // runs.
            for (var i = 0; i < 100; i++)
            {
                Thread.Sleep(80);
            }

        }
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread, so the busy indicator and message box can be touched here.
            BusyIndicator.IsBusy = false;
            MessageBox.Show(count + " Properties were successfully updated." + (failures == "" ? "" : Environment.NewLine + "Not updated:" + Environment.NewLine + failures), Title, MessageBoxButton.OK,MessageBoxImage.Information);
            Close();
        }

        private void fileUpload(string OriginalFileLocation, string OriginalFileName)
        {
            FileInfo file = new FileInfo(OriginalFileLocation);
            var uploadedFileExtension = file.Extension;

            OriginalFileName = file.Name;

            //Create Bind with the Excel

            DataSet ds = new DataSet();
            OleDbConnection connection = null;
            OleDbDataAdapter adapter = null;

            var connectionString = new OleDbConnectionStringBuilder { Provider = "Microsoft.ACE.OLEDB.12.0", DataSource = OriginalFileLocation };
            connectionString["Extended Properties"] = "Excel 12.0";
            connection = new OleDbConnection(connectionString.ConnectionString);

            using (connection)
            {
                //select Excel SheetName
                connection.Open();
                // Asks the provider for the workbook's tables; only the first row returned is
                // used, so extra sheets are ignored.
                var dt = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                var sheetName = dt.Rows[0].Field<string>("TABLE_NAME");
                adapter = new OleDbDataAdapter("select * from [" + sheetName + "]", connection);
                // Maps the adapter's default "Table" result to the name "TestTable".
                adapter.TableMappings.Add("Table", "TestTable");

                //fill the dataset with Excel Data.
                adapter.Fill(ds);
                connection.Close();
            }
            dynamic table = ds.Tables[0];
            // After validation passes, columns 0 and 1 are renamed to PropertyID and Address. This
            // relies on the sheet keeping the column order of the export.
            importDataTable = table;

            //now do a quick check.
            if (ValidateData(importDataTable))
            {
                //Rename Columns
                importDataTable.Columns[0].ColumnName = "PropertyID";
                importDataTable.Columns[1].ColumnName = "Address";

                //woo hoo success
                ExportGrid.ItemsSource = importDataTable;
            }
            else
            {
                MessageBox.Show("The spreadsheet you are using is not in the correct format." + Environment.NewLine + "Please use the same excel format in which the export was created", Title, MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
            }
        }

        private bool ValidateData(DataTable dataTable)
        {
            bool valid = false;
            var col1 = false;
            var col2 = false;
            var col3 = false;
            var col4 = false;

            foreach (DataColumn item in dataTable.Columns )
            {
                // Substring match, so names such as "PropertyID" or "Property Id" both count.
                // Latitude and Longitude must match exactly, including case.
                if (item.ColumnName.Contains("Property"))
                {
                    col2 = true;
                }
                else if (item.ColumnName == "Latitude")
                {
                    col3 = true;
                }
                else if (item.ColumnName == "Longitude")
                {
                    col4 = true;
                }
            }

            // Column order and extra columns are not checked, only that all three names are
            // present.
            if (col2 && col3 && col4)
            {
                valid = true;
            }

            return valid;
        }

        private void btnMapToExcel_Click(object sender, RoutedEventArgs e)
        {

            var dialog = new OpenFileDialog {DefaultExt = ".xls",Filter = "Excel Files|*.xls;*.xlsx;*.xlsm"};
            var response = dialog.ShowDialog();

            if (response == true)
            {
                //Get the path of specified file
                try
                {

                    FileInfo fileInfo = new FileInfo(dialog.FileName);

                    
                    // The substring test accepts .xls, .xlsx and .xlsm, matching the dialog
                    // filter.
                    if (!fileInfo.Extension.ToLower().Contains("xls"))
                    {
                        throw new Exception("The File you selected is not a valid Excel file. Please select another file and try again.");
                    }

                    fileUpload(fileInfo.FullName, fileInfo.Name);
                }
                catch (Exception exception)
                {
                    // Read, parse and validation errors from fileUpload all end up in this one
                    // message.
                    MessageBox.Show("There was an error while trying to create this export. Error: " + exception.Message, Title, MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                }
                
            }
            
        }

        private void btnImportData_Click(object sender, RoutedEventArgs e)
        {
            // Stays zero until a sheet has passed validation and been bound to the grid.
            if (ExportGrid.VisibleRowCount == 0)
            {
                MessageBox.Show("An Excel spreadsheet must be mapped before you can update.", Title, MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }


            //Get Selected Items.
            selectedItems = ExportGrid.SelectedItems;

            if (selectedItems.Count == 0)
            {
                MessageBox.Show("Please select one or more properties to update", Title, MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            BusyIndicator.IsBusy = true;

            worker.RunWorkerAsync();


        }
    }
}
