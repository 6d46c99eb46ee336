using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraPrinting;
using Microsoft.Win32;

namespace garvoBex.ImportExport {
    /// <summary>
    /// Interaction logic for ucExcelExport.xaml
    /// </summary>
    public partial class ucExcelExport : UserControl {

        private BLL.Service.AssessmentService _AssessmentService;

        public ucExcelExport() {
            InitializeComponent();

            _AssessmentService = new BLL.Service.AssessmentService();

            LoadData();
        }

        public void LoadData() {
            BusyIndicator.IsBusy = true;
            DataTable tbl = new DataTable();
            // The query runs on a pool thread. The continuation is marshalled back to the UI
            // context because it touches gGrid and BusyIndicator.
            Task.Factory.StartNew(() => {
                tbl = _AssessmentService.GetAllAssessments();
                // This adds at least 100 × 10 ms, about one second, before the continuation runs.
                for (int i = 0; i < 100; i++) {
                    System.Threading.Thread.Sleep(10);
                }
            }).ContinueWith((task) => {
                if (task.IsFaulted) {
                    MessageBox.Show("There was an error while trying to load the data. Error: " + task.Exception.InnerException.Message
                            , "Excel Export", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                // This runs even after a fault, so the grid is bound to the empty table created
                // above and the busy flag is always cleared.
                gGrid.ItemsSource = tbl;
                BusyIndicator.IsBusy = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void buttonExport_Click(object sender, RoutedEventArgs e) {
            try {
                SaveFileDialog saveFileDialog = new SaveFileDialog();

                saveFileDialog.DefaultExt = "xlsx";
                saveFileDialog.AddExtension = true;
                saveFileDialog.Title = "Excel Export";
                saveFileDialog.Filter = "Excel 2010 or newer|*.xlsx";

                if (saveFileDialog.ShowDialog() == true) {
                    BusyIndicator.IsBusy = true;
                    Task.Factory.StartNew(() => {
                        //simulates an aggressive process
                        for (int i = 0; i < 100; i++) {
                            System.Threading.Thread.Sleep(10);
                        }

                    }).ContinueWith((task) => {
                        try {
                            // Text mode writes cells as text instead of typed Excel values.
                            XlsxExportOptions xlsxExportOptions = new XlsxExportOptions() { TextExportMode = TextExportMode.Text };
                            (gGrid.View as DevExpress.Xpf.Grid.TableView).ExportToXlsx(saveFileDialog.FileName, xlsxExportOptions);
                            MessageBox.Show("The data has been saved here: '" + saveFileDialog.FileName + "'"
                               , "Excel Export", MessageBoxButton.OK, MessageBoxImage.Information);
                        } catch (Exception ex) {
                            MessageBox.Show("There was an error while trying to create this export. Error: " + ex.Message
                                    , "Excel Export", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        BusyIndicator.IsBusy = false;
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            } catch (Exception ex) {
                // This catch only sees failures from the dialog or from starting the task. Export
                // errors are handled inside the continuation.
                BusyIndicator.IsBusy = false;
                MessageBox.Show("There was an error while trying to create this export. Error: " + ex.Message
                        , "Excel Export", MessageBoxButton.OK, MessageBoxImage.Information);

            }

        }
    }


}
