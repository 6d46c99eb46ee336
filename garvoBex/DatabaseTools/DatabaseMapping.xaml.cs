/*
 * Lets the user pick an .mdb file, checks that the service accepts it as a database, stores its
 * path and restarts the application. The browse button only fills the text box. The update button
 * does the checking, saving and restart in that order, and it stops at the first failed check with
 * an information message.
 */
using System;
using System.Windows;
using BLL.Service;
using Microsoft.Win32;

namespace garvoBex.DatabaseTools
{
    /// <summary>
    /// Interaction logic for DatabaseMapping.xaml
    /// </summary>
    public partial class DatabaseMapping : Window
    {
        public DatabaseMapping()
        {
            InitializeComponent();
        }
        
        private void buttonUpdate_Click(object sender, RoutedEventArgs e)
        {
            // An empty path stops here, before the service is called.
            if(string.IsNullOrEmpty(textBoxDatabase.Text))
            {
                MessageBox.Show("A location must be selected before you can proceed.", "Database Location", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            DatabaseToolsService databaseService = new DatabaseToolsService();

            if(!databaseService.IsDatabaseValid(textBoxDatabase.Text))
            {
                MessageBox.Show("The database you have chosen is not a valid SDE database. Please select a different database and try again.", "Database Location", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            databaseService.SaveServerLocation(textBoxDatabase.Text);
            MessageBox.Show("The database location has sucessfully been updated. The application will now restart.", "Database Location", MessageBoxButton.OK, MessageBoxImage.Information);
            this.Close();

            // Restart launches a new instance of the application, and the following Shutdown ends
            // the current one.
            System.Windows.Forms.Application.Restart();
            Application.Current.Shutdown();
        }

        private void buttonMapLocation_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.DefaultExt = ".mdb";
            openFileDialog.Filter = "Database Files (*.mdb)|*.mdb";

            Nullable<bool> result = openFileDialog.ShowDialog();

            // ShowDialog returns a nullable bool, and only true means a file was chosen, so
            // cancelling leaves the text box unchanged.
            if (result == true)
            {
                string filename = openFileDialog.FileName;
                textBoxDatabase.Text = filename;
            }
        }
    }
}
