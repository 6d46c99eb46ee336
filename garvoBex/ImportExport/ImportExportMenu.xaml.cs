/*
 * Acts as a menu over the main window. Each import or export button asks the owning MainWindow to
 * load a named control and then closes, and the settings button opens the settings dialog. Every
 * handler assumes the owner is the MainWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace garvoBex.ImportExport
{
    /// <summary>
    /// Interaction logic for ImportExportMenu.xaml
    /// </summary>
    public partial class ImportExportMenu : Window
    {
        public ImportExportMenu()
        {
            InitializeComponent();
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            MainWindow main = (MainWindow)Window.GetWindow(this.Owner);
            main.LoadControl("importSDEdata");
            this.Close();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            MainWindow main = (MainWindow)Window.GetWindow(this.Owner);
            main.LoadControl("exportSDEdata");
            this.Close();
        }

        private void btnEnterprise_Click(object sender, EventArgs e)
        {
            MainWindow main = (MainWindow)Window.GetWindow(this.Owner);
            main.LoadControl("enterpriseimport");
            this.Close();
        }

        private void btnExcel_Click(object sender, EventArgs e)
        {
            MainWindow main = (MainWindow)Window.GetWindow(this.Owner);
            main.LoadControl("excelexport");
            this.Close();
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            MainWindow main = (MainWindow)Window.GetWindow(this.Owner);

            // The settings dialog is owned by the main window rather than by this menu, so it can
            // stay open after the menu closes. ShowDialog blocks until it is dismissed.
            UserSettings userSettings = new UserSettings();
            userSettings.Owner = main;
            this.Close();
            userSettings.ShowDialog();
            
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
