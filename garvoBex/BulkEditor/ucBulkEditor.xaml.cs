/*
 * Loads editable bulk records and their lookup lists on a background task, then binds them to a
 * grid where edited rows are saved one at a time. The constructor builds a BulkDataViewModel off
 * the UI thread and, back on the UI thread, sets it as the DataContext and shows the record count.
 * Cell validators check the edited value against the row and against lookup data; the depreciation
 * validator also fills in the row's DepreciationValue cell. The export button writes the grid's
 * current view to an .xlsx file.
 */
using BLL.Service;
using BLL.Util;
using BLL.ViewModel;
using DAL.Models;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace garvoBex.BulkEditor
{
    /// <summary>
    /// Interaction logic for ucBulkEditor.xaml
    /// </summary>
    public partial class ucBulkEditor : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Null until the background load finishes; it is assigned on the worker thread and only
        /// read in the continuation.
        /// </summary>
        private BulkDataViewModel _Model;
        private BulkEditorViewService _BulkEditorViewService = new BulkEditorViewService();
        public ucBulkEditor()
        {
            this.InitializeComponent();
            // The busy indicator stays on until the continuation clears it, whether the load
            // succeeds or fails.
            this.BusyIndicator.IsBusy = true;
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                _Model = new BulkDataViewModel();
            }).ContinueWith((System.Threading.Tasks.Task task) =>
            {
                // A constructor exception surfaces as an AggregateException, so the message shown
                // comes from its first inner exception. The DataContext is then never set and the
                // grid stays empty.
                if (task.IsFaulted)
                {
                    this.BusyIndicator.IsBusy = false;
                    MessageBox.Show("There was an error while trying to load the data. Error: " + task.Exception.InnerException.Message, "Bulk Editor", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // Runs on the UI thread because the continuation uses the captured synchronization
                // context. Binding happens only after every list in the model has been loaded.
                this.DataContext = this._Model;
                this.labelTotalRecords.Content = "Total Records Displayed: " + _Model.DataList.Count;
                this.BusyIndicator.IsBusy = false;
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Fires after the grid commits an edited row, and that single row is sent to the service
        /// to be saved.
        /// </summary>
        private void TableView_RowUpdated(object sender, DevExpress.Xpf.Grid.RowEventArgs e)
        {
            BulkEditorModel model = new BulkEditorModel();
            model = (BulkEditorModel)e.Row;
            _BulkEditorViewService.SaveBulkData(model);
        }

        private void gridControl1_FilterChanged(object sender, RoutedEventArgs e)
        {
            // VisibleRowCount reflects the active filter, so the label shows filtered rows rather
            // than the full DataList count shown after loading.
            this.labelTotalRecords.Content = "Total Records Displayed: " + gridControl1.VisibleRowCount;
        }

        private void GridColumn_Validate(object sender, GridCellValidationEventArgs e)
        {
            // Convert.ToString turns null into an empty string, so a blank cell passes this check.
            var value = Convert.ToString(e.Value);
            // Any minus sign anywhere in the text fails, for example "-5".
            if (value.Contains("-"))
            {
                e.IsValid = false;
                e.ErrorContent = "Value cannot be a negative value.";
            }
        }

        private void AssessmentDate_Validate(object sender, GridCellValidationEventArgs e)
        {
            // An empty date is accepted without further checks.
            if (e.Value == null) return;
            var value = e.Value.ToString();
            DateTime assessmentDate = Convert.ToDateTime(value);
            // Only the date parts are compared, so a time later today still passes.
            if (assessmentDate.Date > DateTime.Now.Date) {
                e.IsValid = false;
                e.ErrorContent = "Assessment Date must be on or before today.";
            }
            // If both checks fail, this message replaces the future-date message.
            if (((BulkEditorModel)(e.Row)).DateDamageOccurred != null) {
                DateTime damage = Convert.ToDateTime(((BulkEditorModel)(e.Row)).DateDamageOccurred);
                assessmentDate = Convert.ToDateTime(value);
                if (damage.Date > assessmentDate.Date)
                {
                    e.IsValid = false;
                    e.ErrorContent = "Assessment Date must be on or after Date of Damage (" + Convert.ToDateTime(((BulkEditorModel)(e.Row)).DateDamageOccurred).Date.ToShortDateString() +")";
                }
            }
        }

        private void CommID_Validate(object sender, GridCellValidationEventArgs e)
        {
            var value = Convert.ToString(e.Value);
            // Null also fails here because Convert.ToString(null) gives "".
            if (value == "0" || value == "")
            {
                e.IsValid = false;
                e.ErrorContent = "ID cannot be null.";
            }
        }

        private void colDepreciationDetermination_Validate(object sender, GridCellValidationEventArgs e)
        {
            // Missing story, use or structure IDs become 0 before the depreciation lookup.
            int StoryID = (((BulkEditorModel)(e.Row)).StoryTypeID) ?? 0;
            int StructureUseID = (((BulkEditorModel)(e.Row)).StructureUseID) ?? 0;
            int StructureTypeID = (((BulkEditorModel)(e.Row)).StructureTypeID) ?? 0;            
            var fieldNames=  gridControl1.Columns.Where(c=>c.FieldName == "DepreciationValue").FirstOrDefault();
            // Picks the entry whose LookupID matches the selected value; if none matches, an empty
            // LookupViewModel is used instead.
            var depriciationValue = LookupViewService.GetAllDepreciationValues(StoryID, StructureUseID, StructureTypeID).Where(x => x.LookupID == Convert.ToInt32(e.Value)).FirstOrDefault()??new LookupViewModel();
            // The lookup value is scaled by 100 and formatted with at least three integer digits
            // and one decimal, for example 0.25 becomes "025.0".
            string total = string.Format("{0:000.0}", Convert.ToDecimal(depriciationValue.LookupValue1) * 100);
            // Writes the derived percentage into the DepreciationValue column of the row being
            // validated.
            gridControl1.SetCellValue(e.RowHandle, fieldNames, total);
            Console.Write("");
        }

        private void gridSearchCriteria_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.DefaultExt = "xlsx";
                saveFileDialog.AddExtension = true;
                saveFileDialog.Title = "Bulk Editor Export";
                saveFileDialog.Filter = "Excel 2010 | *.xlsx";
                // Nothing happens if the user cancels the dialog.
                if (saveFileDialog.ShowDialog() == true)
                {
                    this.BusyIndicator.IsBusy = true;
                    // The background task only waits about ten seconds (100 passes of 100 ms)
                    // while the busy indicator is shown; the export itself runs in the
                    // continuation.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        for (int i = 0; i < 100; i++)
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                    }).ContinueWith((System.Threading.Tasks.Task task) =>
                    {
                        // TextExportMode.Text writes cell values as text rather than as typed
                        // values.
                        DevExpress.XtraPrinting.XlsxExportOptions options = new DevExpress.XtraPrinting.XlsxExportOptions();
                        options.TextExportMode = DevExpress.XtraPrinting.TextExportMode.Text;
                        (gridControl1.View as TableView).ExportToXlsx(saveFileDialog.FileName, options);
                        this.BusyIndicator.IsBusy = false;
                        MessageBox.Show("The data has been saved here: '" + saveFileDialog.FileName + "'", "Bulk Editor", MessageBoxButton.OK, MessageBoxImage.Information);
                    }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith((System.Threading.Tasks.Task task) =>
                    {
                        // Chained to the export continuation with OnlyOnFaulted, so it runs only
                        // when the export step throws.
                        this.BusyIndicator.IsBusy = false;
                        MessageBox.Show("There was an error while trying to create this export. Error: " + task.Exception.InnerException.Message, "Bulk Editor", MessageBoxButton.OK, MessageBoxImage.Information);
                    }, System.Threading.CancellationToken.None, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
            catch (Exception ex) {
                MessageBox.Show("There was an error while trying to create this export. Error: " + ex.Message, "Bulk Editor", MessageBoxButton.OK, MessageBoxImage.Information);
            }

        }

        /// <summary>
        /// Checks that the selected county belongs to the row's state. Both lists are fetched again
        /// on every validation.
        /// </summary>
        private void GridColumn_Validate_1(object sender, GridCellValidationEventArgs e)
        {
            BulkEditorModel rows = (BulkEditorModel)e.Row;
            List<CountyViewModel> Counties = LookupViewService.GetAllCounties(0);
            List<StateViewModel> States = LookupViewService.GetAllStates();
            var column = (DevExpress.Xpf.Grid.GridColumn)sender;
            // The check is skipped until the row already has both a state and a county.
            if (rows.StateID != null && rows.CountyID != null)
            {
                CountyViewModel county = Counties.Where(x => x.CountyID == (int?)e.Value).FirstOrDefault();
                StateViewModel state = States.Where(x => x.StateID == rows.StateID).FirstOrDefault();
                // An unknown county ID leaves county null and the value is accepted.
                if (county != null && rows.StateID != county.StateID) {
                    e.IsValid = false;
                    e.ErrorContent = "County must be in " + state.State + ".";
                }
            }

        }
    }

    /// <summary>
    /// Holds the grid's rows and every drop-down list the grid binds to.
    /// </summary>
    public class BulkDataViewModel
    {
        public ObservableCollection<BulkEditorModel> DataList { get; set; }
        public ObservableCollection<LookupViewModel> StreetSuffixList { get; set; }
        public ObservableCollection<StateViewModel> StateList { get; set; }
        public ObservableCollection<CountyViewModel> CountyList { get; set; }
        public ObservableCollection<LookupViewModel> StoryTypeList { get; set; }
        public ObservableCollection<LookupViewModel> StructureUseList { get; set; }
        public ObservableCollection<LookupViewModel> DepreciationList { get; set; }

        private BulkEditorViewService _BulkEditorViewService = new BulkEditorViewService();

        /// <summary>
        /// Every load runs synchronously in the constructor, which is why the control creates this
        /// object on a background task.
        /// </summary>
        public BulkDataViewModel()
        {
            LoadData();
            LoadStreeSuffix();
            LoadDepreciation();
            LoadStateList();
            LoadCountyList();
            LoadStory();
            LoadStructureUse();
        }



        private void LoadStreeSuffix()
        {
            List<LookupViewModel> Model = LookupViewService.GetLookup((int)LookupType.Suffix, true);
            StreetSuffixList = new ObservableCollection<LookupViewModel>(Model);
        }

        private void LoadStory()
        {
            List<LookupViewModel> Model = LookupViewService.GetLookup(14, true);
            StoryTypeList = new ObservableCollection<LookupViewModel>(Model);
        }

        private void LoadStructureUse()
        {
            List<LookupViewModel> Model = LookupViewService.GetLookup(15, true);
            StructureUseList = new ObservableCollection<LookupViewModel>(Model);
        }

        private void LoadDepreciation()
        {
            List<LookupViewModel> Model = LookupViewService.GetLookup(24, true);
            DepreciationList = new ObservableCollection<LookupViewModel>(Model);
        }

        private void LoadStateList()
        {
            List<StateViewModel> Model = LookupViewService.GetAllStates();
            StateList = new ObservableCollection<StateViewModel>(Model);
        }

        private void LoadCountyList()
        {
            List<CountyViewModel> Model = LookupViewService.GetAllCountiesWithStates(0);
            CountyList = new ObservableCollection<CountyViewModel>(Model);
        }

        private void LoadData() {
            List<BulkEditorModel> Model = _BulkEditorViewService.GetBulkData();
            // The list is wrapped once, so rows added to DataList later are seen by the grid, but
            // a replaced list is not.
            DataList = new ObservableCollection<BulkEditorModel>(Model);
        }


    }
}
