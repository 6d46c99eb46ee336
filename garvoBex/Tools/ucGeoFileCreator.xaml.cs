using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BLL.Service;
using BLL.ViewModel;
using Microsoft.Win32;

namespace garvoBex.Tools
{
    /// <summary>
    /// Interaction logic for ucGeoFileCreator.xaml: writes the checked assessments with their coordinates to a CSV file.
    /// </summary>
    public partial class ucGeoFileCreator : UserControl
    {
        private List<GeoFileViewModel> _GeoData = new List<GeoFileViewModel>();

        public ucGeoFileCreator()
        {
            InitializeComponent();
        }

        public void LoadData()
        {
            _GeoData = new UtilityViewService().GetGeoData();
            gridGeoData.ItemsSource = _GeoData;
        }

        private void CheckAll(bool selected)
        {
            _GeoData.ForEach(x => x.Selected = selected);
            // Clearing ItemsSource first makes the grid rebind, so the new Selected values show
            // even if the rows raise no change notification.
            gridGeoData.ItemsSource = null;
            gridGeoData.ItemsSource = _GeoData;
        }

        private void buttonCheckAll_Click(object sender, RoutedEventArgs e)
        {
            CheckAll(true);
        }

        private void buttonUncheckAll_Click(object sender, RoutedEventArgs e)
        {
            CheckAll(false);
        }

        /// <summary>
        /// Quotes a field only when it holds a comma, quote or line break, and doubles inner
        /// quotes: He said "hi" becomes "He said ""hi""". Invariant culture writes 12.5 rather than
        /// 12,5, so decimals never split a field. Null becomes an empty field.
        /// </summary>
        private static string Csv(object value)
        {
            string text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
            return text.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        private void buttonCreate_Click(object sender, RoutedEventArgs e)
        {
            List<GeoFileViewModel> rows = _GeoData.Where(x => x.Selected).ToList();
            if (rows.Count == 0)
            {
                MessageBox.Show("Please check the assessments to write to the file.", "Geo File Creator", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            var dialog = new SaveFileDialog { DefaultExt = ".csv", Filter = "CSV file (*.csv)|*.csv", FileName = "GeoFile.csv" };
            if (dialog.ShowDialog() != true) return;
            try
            {
                // The header order must match the order of the values below.
                var lines = new List<string> { "Latitude,Longitude,Address,OwnersName,City,County,ZipCode,StructureType,DateofInspection,PercentDamage,InspectorName,NFIPCommunityName,NFIPCID,FIRMPanelNumber,ParcelNumber,LotNumber,PropertyID,AssessmentID" };
                // A missing inspection date is written as an empty field; any other date as
                // yyyy-MM-dd.
                lines.AddRange(rows.Select(x => string.Join(",", new object[]
                {
                    x.Latitude, x.Longitude, x.Address, x.OwnersName, x.City, x.County, x.ZipCode, x.StructureType,
                    x.DateofInspection == null ? "" : x.DateofInspection.Value.ToString("yyyy-MM-dd"), x.PercentDamage, x.InspectorName,
                    x.NFIPCommunityName, x.NFIPCID, x.FIRMPanelNumber, x.ParcelNumber, x.LotNumber, x.PropertyID, x.AssessmentID
                }.Select(Csv))));
                // WriteAllLines writes UTF-8 without a byte order mark and replaces any existing
                // file.
                File.WriteAllLines(dialog.FileName, lines);
                MessageBox.Show("The geo file was saved here: " + dialog.FileName, "Geo File Creator", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error while trying to save. Error: " + ex.Message, "Geo File Creator", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
