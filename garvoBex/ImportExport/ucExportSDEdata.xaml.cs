/*
 * Provides a WPF screen where the user filters properties and their assessments in a master-detail
 * grid, ticks rows, and writes the chosen records to an Export.json file plus copied photos in a
 * new numbered folder. Control events copy the filter inputs into private fields. A single
 * BackgroundWorker then runs either LoadGrid or ExportData, chosen by _FunctionCallID, and the
 * completed handler updates the grid or reports the saved path. The worker body reads only these
 * fields and never touches controls. BuildFilteredExportList must run on the UI thread first,
 * because it turns the ticked rows into the ID strings that the filtered export reads.
 */
using BLL.Service;
using BLL.Util;
using BLL.ViewModel;
using DAL.Models;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace garvoBex.ImportExport
{
    /// <summary>
    /// Interaction logic for ucExportSDEdata.xaml
    /// </summary>
    public partial class ucExportSDEdata : UserControl
    {
        /// <summary>
        /// Only _ImportExportViewService is used in the shown code. It supplies the export data
        /// loaded in the constructor.
        /// </summary>
        private AssessmentService _AssessmentService = new AssessmentService();
        private ImportExportViewService _ImportExportViewService = new ImportExportViewService();

        /// <summary>
        /// One worker serves both loading and exporting. RunWorkerAsync throws if the worker is
        /// still busy, so a second click during a run fails.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Holds the full export set: properties, assessments and their related lists. The
        /// constructor loads it and every LoadGrid refreshes it, and ExportData filters it down
        /// when _UseFilter is true.
        /// </summary>
        private SDEExportModel _Exports;
        /// <summary>
        /// Selected property IDs joined by ", ", for example "5, 9". BuildFilteredExportList fills
        /// it and ExportData splits it again.
        /// </summary>
        private string _PropertyList;
        /// <summary>
        /// Selected assessment IDs in the same ", " joined form as _PropertyList.
        /// </summary>
        private string _AssessmentList;
        private string _DownloadPath;
        private Boolean _UseFilter;
        /// <summary>
        /// Tells worker_DoWork and the completed handler which job is running. 1 means load the
        /// grid; any other value (0 or 2 here) means export.
        /// </summary>
        private Int32 _FunctionCallID;
        /// <summary>
        /// The rows bound to the grid. LoadGrid replaces it with the filtered result.
        /// </summary>
        private List<ImportExportViewModel> _Data;
        /// <summary>
        /// The filter fields from here down are set by the control events and read by LoadGrid on
        /// the worker thread. A null or zero value in any of them means that filter is not applied.
        /// </summary>
        private Int32? _StructureTypeID;
        private String _SearchText;
        private String _SearchID;
        private Boolean _UseDate;
        private DateTime? _DateFrom;
        private DateTime? _DateTo;
        private Decimal? _Min;
        private Decimal? _Max;
        private int TotalPropertiesSelected;
        private int TotalAssessmentsSelected;


        /// <summary>
        /// Hooks up the worker and loads the export data and the lookup combos. The grid stays
        /// empty until a filter run fills _Data.
        /// </summary>
        public ucExportSDEdata()
        {
            InitializeComponent();
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;

            _Exports = _ImportExportViewService.GetExports();
            LoadMinMax();
            LoadSelectFieldList();
            LoadStructureTypeList();
        }

        #region background worker

        /// <summary>
        /// Runs on a thread-pool thread, so both branches work only through fields set beforehand
        /// on the UI thread. An exception thrown here reaches the completed handler as e.Error.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_FunctionCallID == 1)
            {
                LoadGrid();
            }
            else
            {
                ExportData(_DownloadPath, _UseFilter);
            }
            // Adds a short pause of about a hundred one-millisecond sleeps before the job counts
            // as finished.
            for (var i = 0; i < 100; i++)
                System.Threading.Thread.Sleep(1);
        }

        /// <summary>
        /// Runs on the UI thread because the worker was started from it, so it is the place where
        /// grid and labels are updated.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The busy indicator is cleared before the error check so it also stops when the job
            // failed.
            BusyIndicator.IsBusy = false;
            if (e.Error != null)
            {
                System.Windows.MessageBox.Show("There was an error while trying to " + (_FunctionCallID == 1 ? "load the data" : "create this export") + ". Error: " + e.Error.Message, "SDE Export", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (_FunctionCallID == 1)
            {
                // Rebinding replaces the grid's rows with the filtered list that LoadGrid left in
                // _Data.
                gridControl1.ItemsSource = _Data;
                Int32 rowCount;
                //Expand all the rows
                {
                    // The count is taken once before the loop, so it reflects the rows visible
                    // right after binding.
                    rowCount = gridControl1.VisibleRowCount;
                    for (var i = 0; i < rowCount; i++)
                    {
                        gridControl1.ExpandMasterRow(i, null);
                    }
                }
                // Sums the assessment lists of all loaded properties, skipping those with none.
                // For example, property lists of 2, 0 and 3 give 5.
                Int32 assessmentCount = 0;
                foreach (ImportExportViewModel property in _Data)
                {
                    if (property.ExportAssessments != null)
                        assessmentCount += property.ExportAssessments.Count();
                }

                labelTotalProperties.Content = _Data.Count();
                labelTotaAssessments.Content = assessmentCount;
            }
            else
            {
                MessageBox.Show("The data has been saved here: '" + _DownloadPath + "'", "SDE Export", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        #endregion background worker
        #region helper methods...
        /// <summary>
        /// Fills the Min and Max damage combos from the same numbered lookup list. Index 0 is
        /// selected, which the SelectedIndexChanged handlers treat as "no bound".
        /// </summary>
        private void LoadMinMax()
        {
            List<LookupViewModel> data = LookupViewService.GetNumberedList(0, 100, 5);
            comboMin.ItemsSource = data;
            comboMin.DisplayMember = "LookupFieldName";
            comboMin.ValueMember = "LookupID";
            comboMin.SelectedIndex = 0;
            comboMax.ItemsSource = data;
            comboMax.DisplayMember = "LookupFieldName";
            comboMax.ValueMember = "LookupID";
            comboMax.SelectedIndex = 0;
        }

        /// <summary>
        /// Field lookups are sorted by zOrder. The selected item's LookupID becomes _SearchID,
        /// which LoadGrid matches against the search cases.
        /// </summary>
        private void LoadSelectFieldList()
        {
            List<LookupViewModel> data =
                LookupViewService.GetLookup((int)LookupType.SelectField, false).OrderBy(x => x.zOrder).ToList();
            comboField.ItemsSource = data;
            comboField.DisplayMember = "LookupFieldName";
            comboField.ValueMember = "LookupID";
            comboField.SelectedIndex = 0;
        }

        /// <summary>
        /// The selected LookupID feeds _StructureTypeID. Only values above zero filter the grid.
        /// </summary>
        private void LoadStructureTypeList()
        {
            List<LookupViewModel> data = LookupViewService.GetSearchStructureTypeList();
            comboStructureType.ItemsSource = data;
            comboStructureType.DisplayMember = "LookupFieldName";
            comboStructureType.ValueMember = "LookupID";
            comboStructureType.SelectedIndex = 0;
        }

        /// <summary>
        /// Fetches fresh rows and export data on every call, then narrows the rows step by step.
        /// Each filter keeps only what passed the one before. A property is kept whole when any one
        /// of its assessments matches a date or damage filter, so its other assessments still show.
        /// </summary>
        private void LoadGrid()
        {
            ImportExportViewService importService = new ImportExportViewService();
            _Data = importService.GetExportViewV2();
            _Exports = importService.GetExports();

            List<ImportExportViewModel> filtered = _Data;
            // A null _StructureTypeID compares false here, so both null and zero skip this filter.
            if (_StructureTypeID > 0)
            {
                filtered = (filtered.Where(x => x.StructureTypeID == _StructureTypeID)).ToList();
            }

            //Search Criteria
            if (!string.IsNullOrEmpty(_SearchText) && !string.IsNullOrEmpty(_SearchID))
            {
                // The search is a case-insensitive substring match on the field picked by the
                // lookup ID. An ID not listed here applies no search filter. The ?? "" guards make
                // a missing value match only an empty search, which the outer check already
                // excludes.
                switch (_SearchID)
                {
                    case "143": //OWNER
                        filtered = (filtered.Where(x => x.OwnersName.ToLower().Contains(_SearchText.ToLower()))).ToList();
                        break;
                    case "144": //ADDRESS
                        filtered = (filtered.Where(x => x.Address.ToLower().Contains(_SearchText.ToLower()))).ToList();
                        break;
                    case "145": //CITY
                        filtered = (filtered.Where(x => (x.City ?? "").ToLower().Contains(_SearchText.ToLower()))).ToList();
                        break;
                    case "149": //MUNICIPAL ID
                        filtered = (filtered.Where(x => (x.CommunintyID ?? "").ToLower().Contains(_SearchText.ToLower()))).ToList();
                        break;
                    case "147": //ZIP
                        filtered = (filtered.Where(x => (x.Zip ?? "").ToLower().Contains(_SearchText.ToLower()))).ToList();
                        break;
                    case "148": //COUNTY
                        filtered = (filtered.Where(x => (x.County ?? "").ToLower().Contains(_SearchText.ToLower()))).ToList();
                        break;
                    case "146": //MUNICIPALITY
                        filtered = (filtered.Where(x => (x.CommunintyName ?? "").ToLower().Contains(_SearchText.ToLower()))).ToList();
                        break;
                    case "150": //FIRM PANEL
                        filtered = (filtered.Where(x => (x.FirmPanel ?? "").ToLower().Contains(_SearchText.ToLower()))).ToList();
                        break;
                    case "355": //INSPECTED BY
                        // Keeps a property when any of its assessments has a matching inspector
                        // name.
                        filtered = (filtered.Where(x => x.ExportAssessments != null && x.ExportAssessments.Any(y => (y.InspectorName ?? "").ToLower().Contains(_SearchText.ToLower())))).ToList();
                        break;
                    case "356": //PARCEL NUMBER
                        filtered = (filtered.Where(x => (x.ParcelNumber ?? "").ToLower().Contains(_SearchText.ToLower()))).ToList();
                        break;
                    case "357": //BLOCK and LOT
                        filtered = (filtered.Where(x => (x.LotNumber ?? "").ToLower().Contains(_SearchText.ToLower()))).ToList();
                        break;
                }
            }

            // Date bounds are inclusive. With both set, an inspection on the From date or the To
            // date still matches. Properties without an assessment list are dropped first so the
            // Any calls have a list to test.
            if (_UseDate == true)
            {
                if (_DateFrom != null && _DateTo != null)
                {
                    filtered = filtered.Where(x => x.ExportAssessments != null).ToList();
                    filtered = filtered.Where(x => x.ExportAssessments.Any(y => y != null && y.DateofInspection >= _DateFrom && y.DateofInspection <= _DateTo)).ToList();
                }
                if (_DateFrom != null && _DateTo == null)
                {
                    filtered = filtered.Where(x => x.ExportAssessments != null).ToList();
                    filtered = filtered.Where(x => x.ExportAssessments.Any(y => y.DateofInspection >= _DateFrom)).ToList();
                }
                if (_DateFrom == null && _DateTo != null)
                {
                    filtered = filtered.Where(x => x.ExportAssessments != null).ToList();
                    filtered = filtered.Where(x => x.ExportAssessments.Any(y => y != null && y.DateofInspection <= _DateTo)).ToList();
                }
            }
            // Damage bounds work like the date bounds and compare each assessment's PercentDamaged
            // with the Min and Max combo values. For example, Min 10 and Max 50 keep a property
            // with any assessment from 10 to 50 inclusive.
            if (_Min != null && _Max != null)
            {
                filtered = filtered.Where(x => x.ExportAssessments != null).ToList();
                filtered = filtered.Where(x => x.ExportAssessments.Any(y => y.PercentDamaged >= _Min && y.PercentDamaged <= _Max)).ToList();
            }
            if (_Min != null && _Max == null)
            {
                filtered = filtered.Where(x => x.ExportAssessments != null).ToList();
                filtered = filtered.Where(x => x.ExportAssessments.Any(y => y.PercentDamaged >= _Min)).ToList();
            }
            if (_Min == null && _Max != null)
            {
                filtered = filtered.Where(x => x.ExportAssessments != null).ToList();
                filtered = filtered.Where(x => x.ExportAssessments.Any(y => y.PercentDamaged <= _Max)).ToList();
            }

            _Data = filtered;
        }

        /// <summary>
        /// Resets both the controls and the fields behind them, so the next LoadGrid sees no
        /// criteria whether or not the control change events fire.
        /// </summary>
        private void ClearSearchCriteria()
        {
            comboStructureType.SelectedIndex = 0;
            datePickerFrom.Text = "";
            datePickerTo.Text = "";
            comboField.SelectedIndex = 0;
            tbSearchFor.Text = "";
            checkUseDate.IsChecked = false;
            comboMin.SelectedIndex = 0;
            comboMax.SelectedIndex = 0;
            _StructureTypeID = 0;
            _SearchText = "";
            // _SearchID is reread from the combo after reset, so it holds the first field's
            // LookupID instead of being blank. The empty _SearchText still keeps the search off.
            _SearchID = comboField.EditValue.ToString();
            _UseDate = false;
            _DateFrom = null;
            _DateTo = null;
            _Min = null;
            _Max = null;
        }

        /// <summary>
        /// Writes one Export.json under path and copies matching photo files into its photos
        /// subfolder. Both folders are created first if missing. When filtered is false the whole
        /// _Exports set is written unchanged.
        /// </summary>
        private void ExportData(string path, Boolean filtered)
        {
            string _FolderPath = path;
            string _FolderPathPhotos = _FolderPath + @"\photos";
            if (!Directory.Exists(_FolderPath))
                Directory.CreateDirectory(_FolderPath);
            if (!Directory.Exists(_FolderPathPhotos))
                Directory.CreateDirectory(_FolderPathPhotos);

            SDEExportModel exports = _Exports;
            List<PropertyModel> Properties = _Exports.Properties;
            List<AssessmentModel> Assessments = _Exports.Assessments;
            List<AttachmentModel> Attachments = _Exports.Attachments;
            List<CostAdjustmentResultModel> CostAdjustments = _Exports.CostAdjustments;
            List<AdditionalAdjustmentModel> AdditionalAdjustments = _Exports.AdditionalAdjustments;
            List<ElementPercentageModel> ElementPercentages = _Exports.ElementPercentages;
            List<CustomFieldResultModel> CustomFieldsResults = _Exports.CustomFieldsResults;
            List<ShapesExportModel> Shapes = _Exports.Shapes;
            if (filtered)
            {
                // Splitting on ", " reverses BuildFilteredExportList. "5, 9" gives "5" and "9",
                // and an empty list gives one empty entry. Matching compares each ID's ToString
                // with these strings.
                List<string> propertyIDs = (_PropertyList ?? "").Split(new[] { ", " }, StringSplitOptions.None).ToList();
                List<string> assessmentIDs = (_AssessmentList ?? "").Split(new[] { ", " }, StringSplitOptions.None).ToList();
                Properties = Properties.Where(x => propertyIDs.Contains(x.PropertyID.ToString())).ToList();
                Assessments = Assessments.Where(x => assessmentIDs.Contains(x.AssessmentID.ToString())).ToList();
                Attachments = Attachments.Where(x => assessmentIDs.Contains(x.AssessmentID.ToString())).ToList();
                CostAdjustments = CostAdjustments.Where(x => assessmentIDs.Contains(x.AssessmentID.ToString())).ToList();
                AdditionalAdjustments = AdditionalAdjustments.Where(x => assessmentIDs.Contains(x.AssessmentID.ToString())).ToList();
                ElementPercentages = ElementPercentages.Where(x => assessmentIDs.Contains(x.AssessmentID.ToString())).ToList();
                // Custom field results are gathered twice: once by matching ObjectIdentifier
                // against assessment IDs and once against property IDs. The second pass reads the
                // unfiltered _Exports list.
                CustomFieldsResults = CustomFieldsResults.Where(x => assessmentIDs.Contains(x.ObjectIdentifier.ToString())).ToList();
                CustomFieldsResults.AddRange(_Exports.CustomFieldsResults.Where(x => propertyIDs.Contains(x.ObjectIdentifier.ToString())).ToList());
                Shapes = Shapes.Where(x => propertyIDs.Contains(x.PropertyID.ToString())).ToList();
                // A new model is built so the filtered lists are written without replacing
                // _Exports, which a later unfiltered export still needs in full.
                exports = new SDEExportModel();
                exports.Properties = Properties;
                exports.Assessments = Assessments;
                exports.Attachments = Attachments;
                exports.CostAdjustments = CostAdjustments;
                exports.AdditionalAdjustments = AdditionalAdjustments;
                exports.ElementPercentages = ElementPercentages;
                exports.Shapes = Shapes;
                exports.CustomFieldsResults = CustomFieldsResults;
            }

            // The whole model, filtered or not, is serialised as indented JSON and overwrites any
            // Export.json already in the folder.
            string jsonData = JsonConvert.SerializeObject(exports, Formatting.Indented);
            System.IO.File.WriteAllText(_FolderPath + @"\Export.json", jsonData);

            // Photo paths are built by plain concatenation with no separator added here. Missing
            // source files are skipped, and existing copies in the photos folder are overwritten.
            string attachmentPath = UtilityViewService.GetPhotoPath();
            foreach (AttachmentModel attachment in Attachments)
            {
                if (System.IO.File.Exists(attachmentPath + attachment.FileName))
                    System.IO.File.Copy(attachmentPath + attachment.FileName, _FolderPathPhotos + @"\" + attachment.FileName, true);
            }
        }

        /// <summary>
        /// Reads the tick boxes on the UI thread before an export and leaves _PropertyList and
        /// _AssessmentList as ", " joined ID strings. It walks only visible rows, and for each row
        /// the detail grid returned by GetDetail.
        /// </summary>
        private void BuildFilteredExportList()
        {
            var propertyColumn = gridControl1.Columns.Where(c => c.FieldName == "SelectProperty").FirstOrDefault();
            var propertyIDColumn = gridControl1.Columns.Where(c => c.FieldName == "PropertyID").FirstOrDefault();

            _PropertyList = "";
            _AssessmentList = "";
            for (var i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                // A ticked box holds Boolean true, whose ToString is "True", so the lowercase
                // comparison matches it.
                if (gridControl1.GetCellValue(rowHandle, propertyColumn).ToString().ToLower() == "true")
                {
                    _PropertyList += gridControl1.GetCellValue(rowHandle, propertyIDColumn).ToString() + ", ";
                }
                var detailGrid = (GridControl)gridControl1.GetDetail(rowHandle, null);
                // If a detail grid lacks the column, a blank GridColumn stands in so the lookups
                // below run without a null column.
                var assessmentColumn = detailGrid.Columns.Where(c => c.FieldName == "SelectAssessment").FirstOrDefault() ?? new GridColumn();
                var assessmentColumn1 = detailGrid.Columns.Where(c => c.FieldName == "AssessmentID").FirstOrDefault() ?? new GridColumn();

                for (var j = 0; j < detailGrid.VisibleRowCount; j++)
                {
                    int row = detailGrid.GetRowHandleByVisibleIndex(j);
                    if ((detailGrid.GetCellValue(row, assessmentColumn) ?? "").ToString().ToLower() == "true")
                    {
                        try
                        {
                            _AssessmentList += detailGrid.GetCellValue(row, assessmentColumn1).ToString() + ", ";
                        }
                        catch (Exception e)
                        {
                            //there were no assessments to export
                        }
                    }
                }
            }

            // Drops the trailing ", " left by the loop, so "5, 9, " becomes "5, 9".
            if (!string.IsNullOrEmpty(_PropertyList))
                _PropertyList = _PropertyList.Substring(0, _PropertyList.Length - 2);

            if (!string.IsNullOrEmpty(_AssessmentList))
                _AssessmentList = _AssessmentList.Substring(0, _AssessmentList.Length - 2);
        }

        #region checked mulltiple rows in grid
        /// <summary>
        /// Sets every visible property box and every visible assessment box in the expanded detail
        /// grids to selectAll.
        /// </summary>
        private void CheckUncheck(Boolean selectAll)
        {
            var propertyColumn = gridControl1.Columns.Where(c => c.FieldName == "SelectProperty").FirstOrDefault();

            for (var i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                gridControl1.SetCellValue(rowHandle, propertyColumn, selectAll);
                var detailGrid = (GridControl)gridControl1.GetDetail(rowHandle, null);

                var assessmentColumn = detailGrid.Columns.Where(c => c.FieldName == "SelectAssessment").FirstOrDefault() ?? new GridColumn();

                for (var j = 0; j < detailGrid.VisibleRowCount; j++)
                {
                    int row = detailGrid.GetRowHandleByVisibleIndex(j);
                    detailGrid.SetCellValue(row, assessmentColumn, selectAll);
                }
            }
        }

        #endregion checked mulltiple rows in grid

        #endregion helper methods...

        #region button events
        /// <summary>
        /// Builds the selection, asks for a target folder and starts a filtered export. Any
        /// exception here, including the deliberate one below, is shown in a message box instead of
        /// propagating.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _FunctionCallID = 2;
                BuildFilteredExportList();
                // Only the property list is checked, so a selection with ticked assessments but no
                // ticked property stops here.
                if (string.IsNullOrEmpty(_PropertyList))
                {
                    throw new Exception("Please select a Property and/or an Assessment to export.");
                }
                System.Windows.Forms.FolderBrowserDialog FolderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
                System.Windows.Forms.DialogResult result = FolderBrowserDialog1.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // The export goes into a new SDE folder inside the chosen folder, never
                    // directly into it.
                    _DownloadPath = GetNewFolderName(FolderBrowserDialog1.SelectedPath);

                    BusyIndicator.IsBusy = true;
                    _UseFilter = true;
                    worker.RunWorkerAsync();
                }
                FolderBrowserDialog1.Dispose();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("There was an error while trying to create this export. Error: " + ex.Message, "SDE Export", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        private void btnCheckAll_Click(object sender, RoutedEventArgs e)
        {
            CheckUncheck(true);
            GridSelectedCount();
        }

        private void btnUncheckAll_Click(object sender, RoutedEventArgs e)
        {
            CheckUncheck(false);
            GridSelectedCount();
        }

        /// <summary>
        /// Starts a background grid load with the current filter fields. The grid and totals update
        /// when the worker completes.
        /// </summary>
        private void btnFilter_Click(object sender, RoutedEventArgs e)
        {
            BusyIndicator.IsBusy = true;
            _FunctionCallID = 1;
            _DownloadPath = "";
            _UseFilter = false;
            worker.RunWorkerAsync();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            ClearSearchCriteria();
            // The reload runs asynchronously, so the uncheck below runs against the rows already
            // on screen.
            btnFilter_Click(sender, e);
            btnUncheckAll_Click(sender, e);
        }

        /// <summary>
        /// Starts an export of the whole unfiltered _Exports set into a new SDE folder, ignoring
        /// the grid selection. _FunctionCallID 0 sends the worker down the export branch.
        /// </summary>
        private void btnExpCollapse_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                _FunctionCallID = 0;
                System.Windows.Forms.FolderBrowserDialog FolderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
                System.Windows.Forms.DialogResult result = FolderBrowserDialog1.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    _DownloadPath = GetNewFolderName(FolderBrowserDialog1.SelectedPath);
                    BusyIndicator.IsBusy = true;
                    _UseFilter = false;
                    worker.RunWorkerAsync();
                }
                FolderBrowserDialog1.Dispose();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("There was an error while trying to create this export. Error: " + ex.Message, "SDE Export", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        #endregion button events

        #region control events...
        private void comboStructureType_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Convert.ToInt32 turns a null EditValue into 0, which LoadGrid treats as no structure
            // filter.
            _StructureTypeID = Convert.ToInt32(comboStructureType.EditValue);
        }

        private void comboField_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            _SearchID = comboField.EditValue.ToString();
        }

        private void checkUseDate_Checked(object sender, RoutedEventArgs e)
        {
            // Convert.ToBoolean on a null IsChecked gives false. The date pickers are enabled only
            // while the box is ticked.
            _UseDate = Convert.ToBoolean(checkUseDate.IsChecked);
            if (checkUseDate.IsChecked == true)
            {
                datePickerFrom.IsEnabled = true;
                datePickerTo.IsEnabled = true;
            }
            else
            {
                datePickerFrom.IsEnabled = false;
                datePickerTo.IsEnabled = false;
            }
        }

        private void datePickerFrom_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Clearing a picker sets its bound to null, which turns that side of the date filter
            // off.
            _DateFrom = datePickerFrom.EditValue != null ? Convert.ToDateTime(datePickerFrom.EditValue) : (DateTime?)null;
        }

        private void datePickerTo_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            _DateTo = datePickerTo.EditValue != null ? Convert.ToDateTime(datePickerTo.EditValue) : (DateTime?)null;
        }

        private void tbSearchFor_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // A null EditValue leaves the previous _SearchText in place.
            if (tbSearchFor.EditValue != null)
            {
                _SearchText = tbSearchFor.EditValue.ToString();
            }
        }

        private void comboMin_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Index 0 and no selection (-1) both mean no lower bound. Other entries use their
            // LookupID as the percentage.
            _Min = comboMin.SelectedIndex <= 0 ? (Decimal?)null : Convert.ToDecimal(comboMin.EditValue);
        }

        private void comboMax_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Same rule as the Min combo: index 0 or -1 removes the upper bound.
            _Max = comboMax.SelectedIndex <= 0 ? (Decimal?)null : Convert.ToDecimal(comboMax.EditValue);
        }

        /// <summary>
        /// Marks the cell change as handled, moves focus to the filter button, then recounts the
        /// ticked rows.
        /// </summary>
        private void TableView_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            e.Handled = true;
            btnFilter.Focus();
            GridSelectedCount();
        }

        /// <summary>
        /// Counts ticked properties and assessments from the bound row objects of visible master
        /// rows and their detail grids, then shows both totals.
        /// </summary>
        public void GridSelectedCount()
        {
            TotalPropertiesSelected = 0;
            TotalAssessmentsSelected = 0;

            for (var i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                // The cast assumes master rows are ImportExportViewModel and detail rows are
                // ExportAssessment, the types LoadGrid binds.
                ImportExportViewModel row = (ImportExportViewModel)gridControl1.GetRow(rowHandle);
                if (row.SelectProperty)
                {
                    TotalPropertiesSelected++;
                }

                var detailGrid = (GridControl)gridControl1.GetDetail(rowHandle, null);
                for (var j = 0; j < detailGrid.VisibleRowCount; j++)
                {
                    int subrowHandle = detailGrid.GetRowHandleByVisibleIndex(j);
                    ExportAssessment subrow = (ExportAssessment)detailGrid.GetRow(subrowHandle);
                    if (subrow.SelectAssessment)
                    {
                        TotalAssessmentsSelected++;
                    }
                }
            }

            labelTotaAssessmentsSelected.Content = TotalAssessmentsSelected;
            labelTotalPropertiesSelected.Content = TotalPropertiesSelected;
        }

        /// <summary>
        /// Returns true when the folder holds no files and no subfolders.
        /// </summary>
        private Boolean isFolderEmpty(string path)
        {
            return !Directory.EnumerateFileSystemEntries(path).Any();
        }

        /// <summary>
        /// Picks a folder name under path that comes after existing SDE folders. With "SDE" and
        /// "SDE_2" present, "sde_2" gives the number 2, so the result is path\SDE_3. With no folder
        /// whose name contains "sde", the result is path\SDE.
        /// </summary>
        private string GetNewFolderName(string path)
        {
            string[] Folders = System.IO.Directory.GetDirectories(path);
            string _Folder = path + @"\SDE";
            int _ExistingFolder = 0;
            bool _SDEFolder = false;

            foreach (string Folder in Folders)
            {
                DirectoryInfo Subfolder = new DirectoryInfo(Folder);
                // Any subfolder whose name contains "sde" in any case counts, even without a
                // number. A lone "SDE" folder leaves the highest number at 0, so the result is
                // SDE_1.
                if (Subfolder.Name.ToLower().Contains("sde"))
                {
                    _SDEFolder = true;
                    string FolderNumber = Subfolder.Name.ToLower().Replace("sde_", "");
                    // Information.IsNumeric from the VisualBasic library decides whether the rest
                    // of the name is a number. Names that are not numbers only set the flag.
                    if (Information.IsNumeric(FolderNumber))
                    {
                        if (Convert.ToInt32(FolderNumber) > _ExistingFolder)
                        {
                            _ExistingFolder = Convert.ToInt32(FolderNumber);
                        }
                    }
                }
            }
            if (_SDEFolder)
            {
                _Folder = path + @"\SDE_" + (_ExistingFolder + 1);
            }
            return _Folder;
        }
        #endregion control events...

        #region temp button events
        /// <summary>
        /// Expands the visible master rows again after the grid's filter changes, because the
        /// select, count and export loops read each row's detail grid through GetDetail.
        /// </summary>
        private void gridControl1_FilterChanged(object sender, RoutedEventArgs e)
        {
            //Expand all the rows
            {
                var rowCount = gridControl1.VisibleRowCount;
                for (var i = 0; i < rowCount; i++)
                {
                    gridControl1.ExpandMasterRow(i, null);
                }
            }
        }
    }
    #endregion temp button events
}
