/*
 * Exports notes, enterprise import settings and default values to an indented JSON file, or loads
 * such a file and saves the chosen parts back through the three services. One model field is
 * shared by every step: it holds data read from the services after loading, or data read from a
 * file after one is selected. The check boxes decide which of the model's three parts export
 * writes or import saves. Selecting a file replaces the model, re-checks which boxes can be used
 * and swaps the Export button for Import, while Clear goes back to export mode with fresh service
 * data.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using BLL;
using BLL.Service;
using DevExpress.Xpf.Grid;


using BLL.ViewModel;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.IO;

namespace garvoBex.ImportExport
{
    /// <summary>
    /// Interaction logic for UserSettings.xaml
    /// </summary>
    public partial class UserSettings : Window
    {
        NotesViewService _NotesViewService = new NotesViewService();
        EnterpriseImportSettingViewService _EnterpriseImportSettingViewService = new EnterpriseImportSettingViewService();
        DefaultValueService _DefaultValueService = new DefaultValueService();
        /// <summary>
        /// Shared state. LoadData fills it from the services, GenerateExport rebuilds it,
        /// btnSelectFile_Click replaces it with the file's contents, and importData saves whatever
        /// it holds at that moment.
        /// </summary>
        UserSettingImportExportModel _Model = new UserSettingImportExportModel();

        public UserSettings()
        {
            InitializeComponent();
            LoadData();
        }

        private void LoadData()
        {
            _Model.Notes = new List<NotesViewModel>();
            // The empty list set on the line above is replaced at once. The service result may be
            // null, which CheckExistingData handles.
            _Model.Notes = _NotesViewService.GetAllNotes();
            _Model.EnterpriseSettings = new List<EnterpriseImportSettingsViewModel>();
            _Model.EnterpriseSettings = _EnterpriseImportSettingViewService.GetAllSettings();
            _Model.DefaultValues = new DefaultViewModel();
            _Model.DefaultValues = _DefaultValueService.GetDefaultValues();
            CheckExistingData();
        }

        /// <summary>
        /// Notes and enterprise boxes stay enabled only when their list is non-null and has at
        /// least one item; otherwise they are disabled and unchecked. For example, a file holding
        /// "Notes": [] disables the notes box. The default box only needs a non-null object, and
        /// its checked state is left alone when it is enabled.
        /// </summary>
        private void CheckExistingData()
        {
            checkBoxNotes.IsEnabled = true;
            checkBoxEnterprise.IsEnabled = true;
            if (_Model.Notes != null)
            {
                if (_Model.Notes.Count == 0)
                {
                    checkBoxNotes.IsEnabled = false;
                    checkBoxNotes.IsChecked = false;
                }
            }
            else
            {
                checkBoxNotes.IsEnabled = false;
                checkBoxNotes.IsChecked = false;
            }
            if (_Model.EnterpriseSettings != null)
            {
                if (_Model.EnterpriseSettings.Count == 0)
                {
                    checkBoxEnterprise.IsEnabled = false;
                    checkBoxEnterprise.IsChecked = false;
                }
            }
            else
            {
                checkBoxEnterprise.IsEnabled = false;
                checkBoxEnterprise.IsChecked = false;
            }
            if (_Model.DefaultValues != null)
            {
                checkBoxDefault.IsEnabled = true;
            }
            else
            {
                checkBoxDefault.IsEnabled = false;
                checkBoxDefault.IsChecked = false;
            }
        }

        private void GenerateExport(string path)
        {
            // A fresh model means unselected parts stay null and are written to the JSON as null.
            // Selected parts are fetched again from the services rather than taken from the data
            // loaded at startup.
            _Model = new UserSettingImportExportModel();
            if (checkBoxEnterprise.IsChecked == true)
            {
                _Model.EnterpriseSettings = new List<EnterpriseImportSettingsViewModel>();
                _Model.EnterpriseSettings = _EnterpriseImportSettingViewService.GetAllSettings();
            }
            if (checkBoxNotes.IsChecked == true)
            {
                _Model.Notes = new List<NotesViewModel>();
                _Model.Notes = _NotesViewService.GetAllNotes();
            }
            if (checkBoxDefault.IsChecked == true)
            {
                _Model.DefaultValues = new DefaultViewModel();
                _Model.DefaultValues = _DefaultValueService.GetDefaultValues();
            }
            string jsonData = JsonConvert.SerializeObject(_Model, Newtonsoft.Json.Formatting.Indented);
            // WriteAllText replaces any existing file at the chosen path.
            File.WriteAllText(path, jsonData);
        }

        /// <summary>
        /// Reads _Model, so it only has file data after btnSelectFile_Click. That method is also
        /// the one that makes the Import button visible. Boxes for parts missing from the file were
        /// already disabled and unchecked by CheckExistingData.
        /// </summary>
        private void importData()
        {
            if (checkBoxEnterprise.IsChecked == true)
            {
                foreach (var item in _Model.EnterpriseSettings)
                {
                    // The identifier carried in the file is cleared before each record is handed
                    // to the service.
                    item.EIS_ID = 0;
                    _EnterpriseImportSettingViewService.SaveSetting(item);
                }
            }
            if (checkBoxNotes.IsChecked == true)
            {
                foreach (var item in _Model.Notes)
                {
                    // Notes are keyed by Guid, so they are cleared to Guid.Empty rather than 0.
                    item.NoteID = Guid.Empty;
                    _NotesViewService.SaveNote(item);
                }
            }
            if (checkBoxDefault.IsChecked == true)
            {
                // Default values are one object, so they are saved in a single call instead of a
                // loop.
                _DefaultValueService.SaveDefaultValues(_Model.DefaultValues);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            checkBoxEnterprise.IsChecked = false;
            checkBoxNotes.IsChecked = false;
            checkBoxDefault.IsChecked = false;
            checkBoxAll.IsChecked = false;
            // Back to export mode: a loaded file is discarded because LoadData refills the model
            // from the services.
            btnExport.Visibility = Visibility.Visible;
            btnImport.Visibility = Visibility.Hidden;
            LoadData();
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The empty-selection case is thrown so that it reaches the same catch block and
                // message box as real export errors.
                if (!IsChecked())
                {
                    throw new Exception("Please make a selection before you try to export.");
                }

                var exportFile = new Microsoft.Win32.SaveFileDialog();
                exportFile.DefaultExt = "json";
                exportFile.AddExtension = true;
                exportFile.Title = "JSON Export";
                exportFile.Filter = "JSON | *.json";

                // ShowDialog returns a nullable bool. Cancelling the dialog leaves the window open
                // without exporting.
                if (exportFile.ShowDialog() == true)
                {
                    GenerateExport(exportFile.FileName);
                    MessageBox.Show("The data has been saved here: '" + exportFile.FileName + "'", this.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error while trying to create this export. Error: " + ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same guard as export. importData runs only when at least one part is selected,
                // and the window closes only after every selected part has been saved.
                if(!IsChecked())
                {
                    throw new Exception("Please make a selection before you try to import.");
                }
                importData();
                MessageBox.Show("The data has been successfully imported.", this.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error while trying to import this data. Error: " + ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

        }

        /// <summary>
        /// Checking "all" ticks only the enabled boxes, so parts found empty or missing stay
        /// unchecked. Any other state clears all three.
        /// </summary>
        private void checkBoxAll_Checked(object sender, RoutedEventArgs e)
        {
            if (checkBoxAll.IsChecked == true)
            {
                checkBoxEnterprise.IsChecked = checkBoxEnterprise.IsEnabled ? true : false;
                checkBoxNotes.IsChecked = checkBoxNotes.IsEnabled ? true : false;
                checkBoxDefault.IsChecked = checkBoxDefault.IsEnabled ? true : false;
            }
            else
            {
                checkBoxEnterprise.IsChecked = false;
                checkBoxNotes.IsChecked = false;
                checkBoxDefault.IsChecked = false;
            }
        }

        /// <summary>
        /// True when at least one of the three data boxes is checked. checkBoxAll is not counted on
        /// its own.
        /// </summary>
        private bool IsChecked()
        {
            if (checkBoxEnterprise.IsChecked == true || checkBoxNotes.IsChecked == true || checkBoxDefault.IsChecked == true)
            {
                return true;
            }
            return false;
        }

        private void btnSelectFile_Click(object sender, RoutedEventArgs e)
        {
            // This is the Windows Forms dialog, so its result is compared with DialogResult.OK
            // rather than a bool.
            System.Windows.Forms.FileDialog fDialog = new System.Windows.Forms.OpenFileDialog();
            fDialog.DefaultExt = ".json";
            fDialog.Filter = "JSON | *.json";
            if (fDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    _Model = new UserSettingImportExportModel();
                    using (StreamReader r = new StreamReader(fDialog.FileName))
                    {
                        string json = r.ReadToEnd();
                        // Deserialization replaces the model built two lines above. Parts absent
                        // from the file stay null.
                        _Model = JsonConvert.DeserializeObject<UserSettingImportExportModel>(json);
                    }
                    // The check is re-run against the file's contents, so only the parts present
                    // in the file can be selected for import.
                    CheckExistingData();
                    btnExport.Visibility = Visibility.Hidden;
                    btnImport.Visibility = Visibility.Visible;
                    MessageBox.Show("The file has been loaded successfully. Please select the item(s) to import, then click the 'Import' button.", this.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("There was an error while trying to load this data. Please make sure you selected the correct file and try again. Error: " + ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }



    }
}
