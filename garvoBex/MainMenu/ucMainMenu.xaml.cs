/*
 * Handles the tile clicks of the main menu control. Most tiles look up the window that hosts the
 * control, cast it to MainWindow and ask it to load a view by a lowercase key with three empty
 * string arguments. The assessment, report and import/export tiles instead open a modal window
 * owned by that MainWindow, and the web reference tile opens a public site through the shell.
 * Every handler that casts assumes the control sits inside a MainWindow.
 */
using DevExpress.Xpf.LayoutControl;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace garvoBex.MainMenu
{
    /// <summary>
    /// Interaction logic for ucMainMenu.xaml
    /// </summary>
    public partial class ucMainMenu : UserControl
    {
        public ucMainMenu()
        {
            InitializeComponent();
        }

        private void tileViewSearch_Click(object sender, EventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Window.GetWindow(this);
            // The key selects which view MainWindow loads, and the three empty strings leave its
            // extra arguments unset; DetailView, by contrast, passes a record id as the second
            // argument.
            mainWindow.LoadControl("viewsearch", "", "", "");
        }

        private void tileUserManual_Click(object sender, EventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Window.GetWindow(this);
            mainWindow.LoadHelp();
        }

        private void tileWebReference_Click(object sender, EventArgs e)
        {
            // Process.Start with a URL relies on shell execution to open it in the default browser
            // rather than starting a program by that name.
            Process.Start("https://www.fema.gov/");
        }

        private void tileBulkEditor_GiveFeedback(object sender, EventArgs e)
        {

        }

        #region add assessment

        private void tileAddAssessment_Click(object sender, EventArgs e)
        {
            Assessment.PropertySelect propertySelect = new Assessment.PropertySelect();
            // Structure type 1 here and 2 in tileAddNonRes_Click is the only difference between
            // the two assessment tiles; DetailView and ucPropertyCard likewise treat 1 as one
            // placeholder image and any other value as the other.
            propertySelect._StructureTypeID = 1;
            propertySelect.Owner = (MainWindow)Window.GetWindow(this);
            // Data is loaded before ShowDialog, which blocks this handler until the dialog closes;
            // setting Owner first keeps the dialog above the main window.
            propertySelect.LoadData();
            propertySelect.ShowDialog();
        }

        #endregion add assessment

        #region add property

        private void tileAddProperty_Click(object sender, EventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Window.GetWindow(this);
            mainWindow.LoadControl("property", "", "", "");
        }

        #endregion

        #region add assessment

        private void tileAddNonRes_Click(object sender, EventArgs e)
        {
            Assessment.PropertySelect propertySelect = new Assessment.PropertySelect();
            propertySelect._StructureTypeID = 2;
            propertySelect.Owner = (MainWindow)Window.GetWindow(this);
            propertySelect.LoadData();
            propertySelect.ShowDialog();
        }

        #endregion add assessment

        private void tileReports_Click(object sender, EventArgs e)
        {
            Reports.ReportSelect w = new Reports.ReportSelect();
            w.Owner = (MainWindow)Window.GetWindow(this);
            w.ShowDialog();
        }

        private void tileImportExport_Click(object sender, EventArgs e)
        {
            ImportExport.ImportExportMenu w = new ImportExport.ImportExportMenu();
            w.Owner = (MainWindow)Window.GetWindow(this);
            w.ShowDialog();
        }

        private void Tile_Click(object sender, EventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Window.GetWindow(this);
            // Despite its generic handler name, this tile loads the view under the key
            // savedenterpriseimportmapping.
            mainWindow.LoadControl("savedenterpriseimportmapping", "", "", "");
        }

        private void tileDefaultData_Click(object sender, EventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Window.GetWindow(this);
            mainWindow.LoadControl("defaultvalues", "", "", "");
        }

        private void tileGeoFile_Click(object sender, EventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Window.GetWindow(this);
            mainWindow.LoadControl("geofile", "", "", "");
        }

        private void tileBulkEditor_Click(object sender, EventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Window.GetWindow(this);
            mainWindow.LoadControl("bulkeditor", "", "", "");
        }
    }
}
