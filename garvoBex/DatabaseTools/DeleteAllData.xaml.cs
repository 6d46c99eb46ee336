/*
 * Deletes chosen categories of stored data through the database tools service, then refreshes the
 * owning main window. The files in the photo folder are also removed when all SDE data or
 * everything is selected. The Everything check box drives the other four through its checked and
 * unchecked handlers. The delete button treats Everything as a separate path that calls DeleteAll
 * once and returns early. Otherwise each ticked box runs its own delete on its own, so any
 * combination is allowed.
 */
using BLL.Service;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace garvoBex.DatabaseTools
{
    /// <summary>
    /// Interaction logic for DeleteAllData.xaml
    /// </summary>
    public partial class DeleteAllData : Window
    {
        /// <summary>
        /// One service instance serves every delete for the life of this window.
        /// </summary>
        DatabaseToolsService _DeleteDataService = new DatabaseToolsService();

        public DeleteAllData()
        {
            InitializeComponent();
        }
        
        private void buttonClear_Click(object sender, RoutedEventArgs e)
        {
            // SetCurrentValue changes the checked state without replacing any binding or style
            // value on the property.
            checkBoxAll.SetCurrentValue(ToggleButton.IsCheckedProperty, false);
            checkBoxDefault.SetCurrentValue(ToggleButton.IsCheckedProperty, false);
            checkBoxEnterprise.SetCurrentValue(ToggleButton.IsCheckedProperty, false);
            checkBoxNotes.SetCurrentValue(ToggleButton.IsCheckedProperty, false);
            checkBoxEverything.SetCurrentValue(ToggleButton.IsCheckedProperty, false);
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            // Assumes the owner is the MainWindow, and the cast fails otherwise. It is read before
            // this window closes so the refresh calls below still have a target.
            MainWindow main = (MainWindow)Window.GetWindow(this.Owner);
            if (MessageBox.Show("You have selected to delete your records from the database. Once deleted you can not undo. Do you wish to delete records?", "Database Delete", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                if(checkBoxEverything.IsChecked == true)
                {
                    _DeleteDataService.DeleteAll();
                    DeleteAllFiles();
                    this.Close();
                    main.LoadCounts();
                    main.LoadLastFive();
                    MessageBox.Show("All data has been deleted successfully.", "Database Delete", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // Photo files are removed alongside the SDE data.
                if(checkBoxAll.IsChecked == true)
                {
                    _DeleteDataService.DeleteAllSDEData();
                    DeleteAllFiles();
                }

                if (checkBoxDefault.IsChecked == true)
                {
                    _DeleteDataService.DeleteAllDelfaultValues();
                }

                if (checkBoxEnterprise.IsChecked == true)
                {
                    _DeleteDataService.DeleteAllEnterpriseSetting();
                }

                if (checkBoxNotes.IsChecked == true)
                {
                    _DeleteDataService.DeleteAllNotes();
                }


                // Refreshes the main window after the deletes so its counts and last-five list
                // reflect the remaining data.
                main.LoadCounts();
                main.LoadLastFive();
                main.LoadControl("");
                this.Close();

                MessageBox.Show("Selected data has been deleted successfully.", "Database Delete", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        private void DeleteAllFiles()
        {
            DirectoryInfo photoDir = new DirectoryInfo(UtilityViewService.GetPhotoPath());

            // Each file's attributes are reset to Normal first so that read-only files can be
            // deleted. A file that still fails is skipped, and the loop moves on.
            foreach (FileInfo photoFile in photoDir.GetFiles())
            {
                try
                {
                    File.SetAttributes(photoFile.FullName, FileAttributes.Normal);
                    photoFile.Delete();
                }
                catch (Exception) { }
            }
        }

        private void buttonCaancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Ticking Everything ticks all four category boxes, so the shown selection matches what
        /// will be deleted.
        /// </summary>
        private void checkBoxEverything_Checked(object sender, RoutedEventArgs e)
        {
            checkBoxAll.SetCurrentValue(ToggleButton.IsCheckedProperty, true);
            checkBoxDefault.SetCurrentValue(ToggleButton.IsCheckedProperty, true);
            checkBoxEnterprise.SetCurrentValue(ToggleButton.IsCheckedProperty, true);
            checkBoxNotes.SetCurrentValue(ToggleButton.IsCheckedProperty, true);
        }

        /// <summary>
        /// Unticking it clears the four boxes again, including any that were ticked by hand before.
        /// </summary>
        private void checkBoxEverything_Unchecked(object sender, RoutedEventArgs e)
        {
            checkBoxAll.SetCurrentValue(ToggleButton.IsCheckedProperty, false);
            checkBoxDefault.SetCurrentValue(ToggleButton.IsCheckedProperty, false);
            checkBoxEnterprise.SetCurrentValue(ToggleButton.IsCheckedProperty, false);
            checkBoxNotes.SetCurrentValue(ToggleButton.IsCheckedProperty, false);
        }
    }
}
