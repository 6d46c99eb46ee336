/*
 * Shows the current database name in a text box and saves any edit through the database tools
 * service. After saving it refreshes the name shown by the owning main window and closes.
 */
using BLL.Service;
using BLL.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace garvoBex.DatabaseTools
{
    /// <summary>
    /// Interaction logic for UpdateDatabaseName.xaml
    /// </summary>
    public partial class UpdateDatabaseName : Window
    {
        public DatabaseToolsService _DataToolsService = new DatabaseToolsService();
        public UpdateDatabaseName()
        {
            InitializeComponent();
            LoadData();
        }

        public void LoadData()
        {
            DatabaseInfoViewModel model = _DataToolsService.GetDatabaseInfo();
            textBoxDatabaseName.Text = model.DataBaseName;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void buttonUpdate_Click(object sender, RoutedEventArgs e)
        {
            _DataToolsService.SaveDataBaseName(textBoxDatabaseName.Text);
            MainWindow M = (MainWindow)Window.GetWindow(this.Owner);
            // Refreshes the main window's display so it shows the new name.
            M.LoadDatabaseName();
            MessageBox.Show("Database name was updated.", "Update Database", MessageBoxButton.OK, MessageBoxImage.Information);
            this.Close();
        }
    }
}
