/*
 * Shows one report in an embedded viewer, with a filter panel for it. The mode string passed in
 * decides which service query and which .rdlc template are used. Filter values live in a static
 * criteria object, so they carry over to every later instance. On startup the dropdowns are
 * filled, then the saved values are put back, and the report runs at once if saved criteria exist
 * or the mode is "detail". A BackgroundWorker runs the query off the UI thread. Results are handed
 * back to the UI thread for binding, and the viewer is refreshed when the worker completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using garvoBex;
using BLL.Util;
using BLL.ViewModel;
using BLL.Service;
using System.Windows;
using DevExpress.Xpf.Editors;
using System.Windows.Controls;

namespace garvoBex.Reports
{
    public partial class ucReports : UserControl
    {
        /// <summary>
        /// Static, so all ucReports instances share one set of filters. It stays null until
        /// SaveSearchCriteria first creates it, and that null state is how the constructor knows
        /// there is nothing to restore.
        /// </summary>
        private static ReportsSearchCriteriaViewModel _ReportsSearchCriteria;
        /// <summary>
        /// One worker per control, used by both the filter button and LoadData. RunWorkerAsync
        /// throws if it is already busy, which is why every start checks IsBusy first.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Set only by a filter click. After that, ReportViewer_Load starts a new run each time the
        /// viewer raises Load.
        /// </summary>
        private bool _loadReportViewer;
        /// <summary>
        /// Report mode: "community", "damage", "summary" or "detail". Any other value matches no
        /// branch in GetReport, so nothing is bound.
        /// </summary>
        private string _type;
        /// <summary>
        /// Used only by the "detail" branch, together with _structureType; the filter panel does
        /// not affect that report.
        /// </summary>
        private string _assessmentId;
        private string _structureType;
        private string _messageTryAgain = "Please try again.";
        private string _messageLoading = "Loading report data...";
        private string _messageNoRecords = "No records were found";
        private string _messageUpdateFilter = "Please update your filter selections and try again.";

        public ucReports(string type, string assessmentId, string structureType)
        {
            InitializeComponent();
            _reportViewer.Load += ReportViewer_Load;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            _type = type;
            _assessmentId = assessmentId;
            _structureType = structureType;

            // The order matters: the dropdowns must have their item sources before the saved
            // values are selected. LoadData runs last because it saves the control values back
            // into the shared criteria before starting the worker.
            LoadSelectFieldList();
            LoadStructureTypeList();
            LoadMinMax();
            LoadSearchCriteria();
            LoadData();

            // The note matches GetReport: "summary" draws nothing unless the structure type is "1"
            // or "2". That is also why LoadStructureTypeList drops the first entry in that mode.
            if (type == "community" || type == "damage")
            {
                textNote.Text = "Note: The reports are based on the filters below. If no structure type is selected, the tool will display all.";
            }
            else if (type == "summary")
            {
                textNote.Text = "Note: For Summary Reports to be displayed you must select a \"Structure Type\"";
            }
        }

        #region Event Handlers
        private void buttonFilter_Click(object sender, EventArgs e)
        {
            // Saves the filters before the run starts, because the worker reads only the static
            // criteria and never the controls.
            _loadReportViewer = true;
            SaveSearchCriteria();
            // Clears the previous report so the new run binds to an empty viewer.
            _reportViewer.Reset();

            if (worker.IsBusy)
            {
                // CancelAsync only requests cancellation, and DoWork never checks for it. So the
                // current run goes on, this click is dropped, and the user is asked to try again.
                worker.CancelAsync();
                MessageBox.Show(_messageTryAgain, _messageLoading, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            BusyIndicator.IsBusy = true;
            worker.RunWorkerAsync();
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            ClearSearchCriteria();
        }

        /// <summary>
        /// Runs on a pool thread. Anything that touches the viewer must go through SetReportViewer,
        /// which hands the work to the UI thread.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_ReportsSearchCriteria == null)
            {
                _ReportsSearchCriteria = new ReportsSearchCriteriaViewModel();
            }
            try
            {
                GetReport(_ReportsSearchCriteria);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Report Error", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // Rethrowing lets the BackgroundWorker pass the exception to RunWorkerCompleted in
                // e.Error. The completed handler does not read it and refreshes anyway.
                throw;
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This also runs after an early return for no records, so the viewer is refreshed with
            // whatever it holds at that point.
            _reportViewer.RefreshReport();
            BusyIndicator.IsBusy = false;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Starts a report on construction only when an earlier instance left saved criteria, or in
        /// "detail" mode, which needs no filters. Otherwise the user must press the filter button.
        /// </summary>
        public void LoadData()
        {
            if (_ReportsSearchCriteria != null || _type == "detail")
            {
                SaveSearchCriteria();
                if (worker.IsBusy)
                {
                    worker.CancelAsync();
                    MessageBox.Show(_messageTryAgain, _messageLoading, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                BusyIndicator.IsBusy = true;
                worker.RunWorkerAsync();
            }
        }

        private void LoadSelectFieldList()
        {
            // Entries are sorted by zOrder, so index 0, the default, is the lowest zOrder.
            List<LookupViewModel> lookupViewModelList = BLL.Service.LookupViewService.GetLookup((int)LookupType.SelectField, false).OrderBy(x => x.zOrder).ToList<LookupViewModel>();
            dropDownSelectField.ItemsSource = lookupViewModelList;
            dropDownSelectField.DisplayMember = "LookupFieldName";
            dropDownSelectField.ValueMember = "LookupID";
            dropDownSelectField.SelectedIndex = 0;
            if (_ReportsSearchCriteria != null)
            {
                // The saved value is the LookupID as a string. If no entry matches, FindIndex
                // gives -1 and the dropdown is left with no selection.
                int ind = lookupViewModelList.FindIndex(x => x.LookupID.ToString() == _ReportsSearchCriteria.SelectField);
                dropDownSelectField.SelectedIndex = ind;
            }
        }

        private void LoadStructureTypeList()
        {
            List<LookupViewModel> lookupViewModelList = BLL.Service.LookupViewService.GetSearchStructureTypeList();
            if (_type == "summary")
            {
                // Removes the first entry in "summary" mode so the user cannot choose it. Index 0
                // then falls on the next entry. This throws if the service returns an empty list.
                lookupViewModelList.RemoveAt(0);
            }
            dropDownStructureType.ItemsSource = lookupViewModelList;
            dropDownStructureType.DisplayMember = "LookupFieldName";
            dropDownStructureType.ValueMember = "LookupID";
            dropDownStructureType.SelectedIndex = 0;
            if (_ReportsSearchCriteria != null)
            {
                int ind = lookupViewModelList.FindIndex(x => x.LookupID.ToString() == _ReportsSearchCriteria.StructureType);
                dropDownStructureType.SelectedIndex = ind;
            }
        }

        private void LoadMinMax()
        {
            // The same list instance backs both the Min and Max dropdowns. SelectedIndex -1 means
            // no bound by default, which SaveSearchCriteria stores as "".
            List<LookupViewModel> lookupViewModelList = BLL.Service.LookupViewService.GetNumberedList(0, 100, 5);
            dropDownMin.ItemsSource = lookupViewModelList;
            dropDownMin.DisplayMember = "LookupFieldName";
            dropDownMin.ValueMember = "LookupID";
            dropDownMin.SelectedIndex = -1;
            if (_ReportsSearchCriteria != null)
            {
                int ind = lookupViewModelList.FindIndex(x => x.LookupID.ToString() == _ReportsSearchCriteria.MinDamage);
                dropDownMin.SelectedIndex = ind;
            }

            dropDownMax.ItemsSource = lookupViewModelList;
            dropDownMax.DisplayMember = "LookupFieldName";
            dropDownMax.ValueMember = "LookupID";
            dropDownMax.SelectedIndex = -1;
            if (_ReportsSearchCriteria != null)
            {
                int ind = lookupViewModelList.FindIndex(x => x.LookupID.ToString() == _ReportsSearchCriteria.MaxDamage);
                dropDownMax.SelectedIndex = ind;
            }
        }

        private void LoadSearchCriteria()
        {
            if (_ReportsSearchCriteria != null)
            {
                // Copies the saved values back into the controls. The dropdowns are restored
                // separately by their own Load methods.
                datePickerInspection.Text = _ReportsSearchCriteria.InspectionDate;
                checkUseDate.IsChecked = _ReportsSearchCriteria.UseInspectionDate;
                textBoxSearchFor.Text = _ReportsSearchCriteria.SearchFor;
                checkNoPhotos.IsChecked = _ReportsSearchCriteria.NoPhotos;
            }
        }

        private void SaveSearchCriteria()
        {
            if (_ReportsSearchCriteria == null)
            {
                _ReportsSearchCriteria = new ReportsSearchCriteriaViewModel();
            }

            // Each control value becomes a string. An unselected structure type or select field
            // becomes "0", and an unselected min or max becomes "". For example, a structure type
            // with LookupID 2 is stored as "2", which is the value GetReport matches for the
            // non-residential summary.
            _ReportsSearchCriteria.StructureType = dropDownStructureType.EditValue == null ? "0" : dropDownStructureType.EditValue.ToString();
            // Keeps only the date part and formats it as a short date in the current culture. An
            // empty picker stores "".
            _ReportsSearchCriteria.InspectionDate = datePickerInspection.Text == "" ? "" : datePickerInspection.DateTime.Date.ToShortDateString();
            _ReportsSearchCriteria.SelectField = dropDownSelectField.EditValue == null ? "0" :  dropDownSelectField.EditValue.ToString();
            _ReportsSearchCriteria.SearchFor = textBoxSearchFor.Text;
            // IsChecked is a nullable bool, so only an explicit true counts; null and false both
            // store false.
            _ReportsSearchCriteria.UseInspectionDate = checkUseDate.IsChecked == true ? true : false;
            _ReportsSearchCriteria.NoPhotos = checkNoPhotos.IsChecked == true ? true : false;
            _ReportsSearchCriteria.MinDamage = dropDownMin.EditValue == null ? "" : dropDownMin.EditValue.ToString();
            _ReportsSearchCriteria.MaxDamage = dropDownMax.EditValue == null ? "" : dropDownMax.EditValue.ToString();
        }

        private void ClearSearchCriteria()
        {
            // Resets only the controls. The shared criteria keep their old values until the next
            // save.
            dropDownStructureType.SelectedIndex = 0;
            datePickerInspection.Text = "";
            dropDownSelectField.SelectedIndex = 0;
            checkUseDate.IsChecked = false;
            checkNoPhotos.IsChecked = false;
            textBoxSearchFor.Text = "";
            dropDownMin.SelectedIndex = -1;
            dropDownMax.SelectedIndex = -1;
            _reportViewer.Reset();
        }

        // For each report, set the datasource and .rdlc
        private void GetReport(ReportsSearchCriteriaViewModel criteria)
        {
            ReportsService rs = new ReportsService();
            DataSet dsetList = new DataSet();
            
            // Each branch checks the first table of the returned DataSet. If it is empty, the
            // branch shows a message and returns without binding; otherwise it picks a template
            // and binds that table.
            switch (_type)
            {
                case "community":
                    {
                        dsetList = rs.GetCommunityReports(criteria);
                        if (dsetList.Tables[0].Rows.Count == 0)
                        {
                            MessageBox.Show(_messageUpdateFilter, _messageNoRecords, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                        
                        // NoPhotos changes only the .rdlc template; the query and the data source
                        // name stay the same.
                        if (criteria.NoPhotos)
                        {
                            SetReportViewer(dsetList, "dsCommunityRes_CommunityReportDT", "Reports/rptCommunityResNoPhotos.rdlc");
                        }
                        else
                        {
                            SetReportViewer(dsetList, "dsCommunityRes_CommunityReportDT", "Reports/rptCommunityRes.rdlc");
                        }
                        break;
                    }
                case "damage":
                    {
                        dsetList = rs.GetPercentDamagedReports(criteria);
                        if (dsetList.Tables[0].Rows.Count == 0)
                        {
                            MessageBox.Show(_messageUpdateFilter, _messageNoRecords, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                        if (criteria.NoPhotos)
                        {
                            // The damage report binds its data under the same data source name as
                            // the community report, so its templates must declare that name.
                            SetReportViewer(dsetList, "dsCommunityRes_CommunityReportDT", "Reports/rptPercentDamagedNoPhotos.rdlc");
                        }
                        else
                        {
                            SetReportViewer(dsetList, "dsCommunityRes_CommunityReportDT", "Reports/rptPercentDamaged.rdlc");
                        }
                        break;
                    }
                case "summary":
                    {
                        // The structure type comes from the saved criteria. Any value other than
                        // "1" or "2", including the "0" saved for no selection, binds nothing.
                        if (criteria.StructureType == "1")
                        {
                            dsetList = rs.GetSummaryResReports(criteria);
                            if (dsetList.Tables[0].Rows.Count == 0)
                            {
                                MessageBox.Show(_messageUpdateFilter, _messageNoRecords, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                return;
                            }
                            if (criteria.NoPhotos)
                            {
                                SetReportViewer(dsetList, "dsResidentialSummary_dtSummaryInfo", "Reports/rptResidentialSummaryReportNoPhotos.rdlc");
                            }
                            else
                            {
                                SetReportViewer(dsetList, "dsResidentialSummary_dtSummaryInfo", "Reports/rptResidentialSummaryReport.rdlc");
                            }
                        }
                        else if (criteria.StructureType == "2")
                        {
                            dsetList = rs.GetSummaryNonResReports(criteria);
                            if (dsetList.Tables[0].Rows.Count == 0)
                            {
                                MessageBox.Show(_messageUpdateFilter, _messageNoRecords, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                return;
                            }
                            if (criteria.NoPhotos)
                            {
                                SetReportViewer(dsetList, "dsNonResidentialSummary_dtSummaryInfo", "Reports/rptNonResidentialSummaryNoPhotos.rdlc");
                            }
                            else
                            {
                                SetReportViewer(dsetList, "dsNonResidentialSummary_dtSummaryInfo", "Reports/rptNonResidentialSummary.rdlc");
                            }
                        }
                        break;
                    }
                case "detail":
                    {
                        // Detail mode ignores the filter criteria and uses the assessment id and
                        // structure type given to the constructor.
                        if (_structureType == "1")
                        {
                            dsetList = rs.GetDetailResReport(_assessmentId);
                            
                            if (dsetList.Tables[0].Rows.Count == 0)
                            {
                                // Unlike the other branches, which ask the user to change the
                                // filters, this shows the try-again text, since detail mode has no
                                // filters.
                                MessageBox.Show(_messageTryAgain, _messageNoRecords, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                return;
                            }

                            SetReportViewer(dsetList,"dsResidentialDetailed_dtResidentialDetail", "Reports/rptResidentialDetailReport.rdlc");
                        }
                        else if(_structureType == "2")
                        {
                            dsetList = rs.GetDetailNonResReport(_assessmentId);

                            if (dsetList.Tables[0].Rows.Count == 0)
                            {
                                MessageBox.Show(_messageTryAgain, _messageNoRecords, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                return;
                            }
                            SetReportViewer(dsetList, "dsNonResidentialDetailed_dtNonResidentialDetail", "Reports/rptNonResidentialDetailReport.rdlc");
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Runs only after a filter click has set the flag. It starts the worker with the criteria
        /// already saved and does not turn the busy indicator on.
        /// </summary>
        private void ReportViewer_Load(object sender, EventArgs e)
        {
            if (_loadReportViewer)
            {
                if (worker.IsBusy)
                {
                    worker.CancelAsync();
                    MessageBox.Show(_messageTryAgain, _messageLoading, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                worker.RunWorkerAsync();
            }
        }

        private void SetReportViewer(DataSet dataSet, string name, string reportPath)
        {
            // GetReport calls this from the worker thread. Dispatcher.Invoke re-enters this method
            // on the UI thread and waits for it to finish, then this call returns.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => SetReportViewer(dataSet, name, reportPath));
                return;
            }
            // The ReportDataSource name must match the dataset name declared in the .rdlc, or the
            // report cannot find its data.
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource = new Microsoft.Reporting.WinForms.ReportDataSource();
            dataSet.BeginInit();
            reportDataSource.Name = name;
            reportDataSource.Value = dataSet.Tables[0];
            // Data sources are added, not replaced, which relies on the Reset done before a
            // filtered run.
            _reportViewer.LocalReport.DataSources.Add(reportDataSource);
            _reportViewer.LocalReport.ReportPath = reportPath;
            // Allows the templates to load images from outside the report itself.
            _reportViewer.LocalReport.EnableExternalImages = true;
            dataSet.EndInit();
        }

        #endregion

        
    }
}
