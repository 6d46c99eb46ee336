/*
 * Shows an assessment report in a window by fetching data on a background worker and binding it to
 * an embedded local RDLC report viewer. The constructor stores the report type, assessment id and
 * structure type. Page_Loaded wires the handlers and starts the worker. worker_DoWork runs
 * GetReport, which picks a service query and report definition from those values, and
 * SetReportViewer moves onto the UI thread to attach the first table. A completion without error
 * refreshes the viewer and sets the loaded flag, which stops ReportViewer_Load from starting the
 * worker again.
 */
using System;
using System.Data;
using System.Windows;
using System.ComponentModel;
using Microsoft.Reporting.WinForms;

using BLL.Service;

namespace garvoBex.Assessment
{
    public partial class IndividualReport : Window
    {
        /// <summary>
        /// Shared by Page_Loaded and ReportViewer_Load; both call RunWorkerAsync only when IsBusy
        /// is false, so at most one fetch runs at a time.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();

        /// <summary>
        /// Set only after a fetch completes without error; ReportViewer_Load checks it so a
        /// finished report is not fetched again.
        /// </summary>
        private bool _isReportViewerLoaded;
        /// <summary>
        /// Only "summary" and "detail" are handled in GetReport; any other value yields no report
        /// and no message.
        /// </summary>
        private string _type;
        private string _assessmentId;
        /// <summary>
        /// "1" selects the residential queries and "2" the non-residential ones; any other value
        /// does nothing in GetReport.
        /// </summary>
        private string _structureType;
        private string _messageTryAgain = "Please try again.";
        private string _messageLoading = "Loading report data...";
        private string _messageNoRecords = "No records were found";

        public IndividualReport(string type, string assessmentId, string structureType)
        {
            InitializeComponent();
            _type = type;
            _assessmentId = assessmentId;
            _structureType = structureType;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Handlers are attached before the worker starts so the completion and viewer load
            // events are not missed.
            this._reportViewer.Load += ReportViewer_Load;

            this.worker.WorkerSupportsCancellation = true;
            this.worker.DoWork += this.worker_DoWork;
            this.worker.RunWorkerCompleted += this.worker_RunWorkerCompleted;

            // Clears data sources and report path from any earlier load, since SetReportViewer
            // appends a data source rather than replacing it.
            this._reportViewer.Reset();

            if (this.worker.IsBusy)
            {
                // Only flags cancellation; worker_DoWork never reads CancellationPending, so the
                // running fetch still completes.
                this.worker.CancelAsync();
                MessageBox.Show(this._messageTryAgain, this._messageLoading,
                                MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                this.worker.RunWorkerAsync();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.GetReport();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Report Error", MessageBoxButton.OK, MessageBoxImage.Information);
                // Rethrowing puts the exception in RunWorkerCompleted's e.Error, which makes that
                // handler skip the refresh.
                throw;
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On error the loaded flag stays false, so a later viewer Load event starts another
            // fetch.
            if (e.Error != null)
            {
                return;
            }
            this._reportViewer.RefreshReport();
            _isReportViewerLoaded = true;
        }

        private void GetReport()
        {
            ReportsService reportService = new ReportsService();

            // For example, type "detail" with structure type "2" calls GetDetailNonResReport and
            // binds it as "dsNonResidentialDetailed_dtNonResidentialDetail" to
            // rptNonResidentialDetailReport.rdlc.
            switch (this._type)
            {
                case "summary":
                    if (this._structureType == "1")
                    {
                        var reportData = reportService.GetSummaryResIndividualReport(_assessmentId);
                        // Only the first table is checked; with zero rows the user is told and the
                        // viewer is left without a data source.
                        if (reportData.Tables[0].Rows.Count == 0)
                        {
                            MessageBox.Show(this._messageTryAgain, this._messageNoRecords,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            // The data source name has to match the dataset name defined in the
                            // RDLC file, or the report cannot bind its data.
                            this.SetReportViewer(reportData, "dsResidentialSummary_dtSummaryInfo",
                                             "Reports/rptResidentialSummaryReport.rdlc");

                        }
                    }
                    else if (this._structureType == "2")
                    {
                        var reportData = reportService.GetSummaryNonResIndividualReport(_assessmentId);
                        if (reportData.Tables[0].Rows.Count == 0)
                        {
                            MessageBox.Show(this._messageTryAgain, this._messageNoRecords,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            this.SetReportViewer(reportData, "dsNonResidentialSummary_dtSummaryInfo",
                                                 @"Reports/rptNonResidentialSummary.rdlc");
                        }
                    }
                break;
                case "detail":
                    if (this._structureType == "1")
                    {
                        var reportData = reportService.GetDetailResReport(_assessmentId);
                        if (reportData.Tables[0].Rows.Count == 0)
                        {
                            MessageBox.Show(this._messageTryAgain, this._messageNoRecords,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            this.SetReportViewer(reportData, "dsResidentialDetailed_dtResidentialDetail",
                                            "Reports/rptResidentialDetailReport.rdlc");
                        }
                    }
                    else if (this._structureType == "2")
                    {
                        var reportData = reportService.GetDetailNonResReport(_assessmentId);
                        if (reportData.Tables[0].Rows.Count == 0)
                        {
                            MessageBox.Show(this._messageTryAgain, this._messageNoRecords,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            this.SetReportViewer(reportData, "dsNonResidentialDetailed_dtNonResidentialDetail",
                                                 "Reports/rptNonResidentialDetailReport.rdlc");
                        }
                    }
                break;
            }
        }

        /// <summary>
        /// Attached in Page_Loaded; restarts the fetch only while no load has succeeded and the
        /// worker is idle.
        /// </summary>
        private void ReportViewer_Load(object sender, EventArgs e)
        {
            if (!this._isReportViewerLoaded)
            {
                if (this.worker.IsBusy)
                {
                    this.worker.CancelAsync();
                    MessageBox.Show(this._messageTryAgain, this._messageLoading,
                                    MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    this.worker.RunWorkerAsync();
                }
            }
        }

        private void SetReportViewer(DataSet dataSet, string name, string reportPath)
        {
            // Called from the worker thread, so the call is re-run synchronously on the UI thread,
            // and the return keeps the body from also running on the worker thread.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => SetReportViewer(dataSet, name, reportPath));
                return;
            }
            var reportDataSource = new ReportDataSource();

            dataSet.BeginInit();
            reportDataSource.Name = name;
            // Only the first table of the returned set is bound to the report.
            reportDataSource.Value = dataSet.Tables[0];
            this._reportViewer.LocalReport.DataSources.Add(reportDataSource);
            this._reportViewer.LocalReport.ReportPath = reportPath;
            // Lets the report definition show images referenced outside the report itself.
            this._reportViewer.LocalReport.EnableExternalImages = true;
            dataSet.EndInit();
        }

    }
}
