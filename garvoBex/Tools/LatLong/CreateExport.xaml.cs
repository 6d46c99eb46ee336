using System;
using System.Windows;
using BLL.Service;
using DevExpress.XtraPrinting;
using Microsoft.Win32;

namespace garvoBex.Tools.LatLong
{
    /// <summary>
    /// Interaction logic for CreateExport.xaml: the properties in the columns that Import reads back
    /// (PropertyID, Address, Latitude, Longitude).
    /// </summary>
    public partial class CreateExport : Window
    {
        public CreateExport()
        {
            InitializeComponent();
            // The list is loaded once, when the window is built.
            gridProperties.ItemsSource = new PropertyService().GetAllProperties();
        }

        private void buttonExport_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new SaveFileDialog { DefaultExt = ".xlsx", Filter = "Excel Workbook (*.xlsx)|*.xlsx", FileName = "LatitudeLongitude.xlsx" };
            if (dialog.ShowDialog() != true) return;
            try
            {
                // Import checks the headers by name and reads values by position (0 id, 2
                // latitude, 3 longitude), so the grid's columns must keep that order and those
                // captions.
                tableView.ExportToXlsx(dialog.FileName, new XlsxExportOptions());
                MessageBox.Show("The file was saved here: " + dialog.FileName, "Export Latitude/Longitude", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error while trying to export. Error: " + ex.Message, "Export Latitude/Longitude", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
