/*
 * Gathers a database name and type from this window and hands them to the database tools service
 * as one view model, then closes.
 */
using BLL.Service;
using BLL.ViewModel;
using System.Windows;

namespace garvoBex.DatabaseTools
{
    /// <summary>
    /// Interaction logic for DatabaseConnection.xaml
    /// </summary>
    public partial class DatabaseConnection : Window
    {
        public DatabaseConnection()
        {
            InitializeComponent();
        }

        private void buttonUpdate_Click(object sender, RoutedEventArgs e)
        {
            DatabaseToolsService dbToolsService = new DatabaseToolsService();
            DatabaseInfoViewModel databaseInfo = new DatabaseInfoViewModel();

            // A new ID is generated on every click, so each update carries a different DataBaseID.
            databaseInfo.DataBaseID = System.Guid.NewGuid();
            databaseInfo.DataBaseName = textBoxDatabaseName.Text;
            databaseInfo.DataBaseType = comboBoxDatabaseType.Text;

            dbToolsService.UpdateDatabase(databaseInfo);

            this.Close();
        }

        private void buttonExit_Click(object sender, RoutedEventArgs e)
        {
            // Ends the whole application, not just this window.
            Application.Current.Shutdown();
        }
    }
}
