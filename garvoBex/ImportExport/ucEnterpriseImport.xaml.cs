/*
 * Runs a step-by-step import of property records from one worksheet of an Excel file into the
 * database. Get File stores the chosen path and enables Format. Format loads the named sheet into
 * an ExcelDataSource shown in the grid and enables Map Data. Map Data fills every column-selection
 * combo with the grid's column names and enables Import. Each combo pick copies a column name into
 * a matching disabled text box, and Import reads those boxes and the parsing combos into a
 * settings view model for the import service. Choosing a saved setting in comboMapImport fills the
 * same boxes and clears _manualMapping, which decides whether Import offers to save the mapping
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;
using System.Data;
using System.Linq.Expressions;
using Microsoft.Win32;
using BLL.Service;
using DAL;
using DevExpress.Xpf.Grid;
using DevExpress.DataAccess;
using DevExpress.DataAccess.Excel;

namespace garvoBex.ImportExport
{
    /// <summary>
    /// Interaction logic for ucEnterpriseImport.xaml
    /// </summary>
    public partial class ucEnterpriseImport : UserControl
    {
        #region Variables

        /// <summary>
        /// Full path of the chosen workbook. Only btnGetFile_Click sets it, and only after the
        /// extension check passes, so a rejected file leaves the previous path in place.
        /// </summary>
        private string _fileFullName;
        private EnterpriseImportSettingViewService _enterpriseImportSettingViewService = new EnterpriseImportSettingViewService();
        /// <summary>
        /// Replaced with a new instance on every Format, bound to the grid, passed to the import
        /// service by btnImport_Click, and set to null after a finished import.
        /// </summary>
        private ExcelDataSource _excelSource = new ExcelDataSource();
        private EnterpriseImportService _enterpriseImportService = new EnterpriseImportService();
        /// <summary>
        /// Starts true and stays true while the placeholder entry is selected in comboMapImport.
        /// settingChanged sets it false when a saved mapping is applied, which suppresses the
        /// save-mapping prompt after import.
        /// </summary>
        private Boolean _manualMapping = true;

        #endregion Variables

        #region Constructor

        public ucEnterpriseImport()
        {
            InitializeComponent();
            // Default worksheet name. btnFormat_Click refuses to load if the user blanks this box.
            this.txtSheetName.Text = "Sheet1";

            // The mapping text boxes are disabled, so their text comes only from comboBoxChanged
            // or settingChanged. btnImport_Click reads these boxes, not the combos, when it builds
            // the settings.
            this.txtFirstName.IsEnabled = false;
            this.txtLastName.IsEnabled = false;
            this.txtPhone.IsEnabled = false;
            this.txtStreetNum.IsEnabled = false;
            this.txtStreetName.IsEnabled = false;
            this.txtSuffix.IsEnabled = false;
            this.txtDirection.IsEnabled = false;
            this.txtApt.IsEnabled = false;
            this.txtCity.IsEnabled = false;
            this.txtState.IsEnabled = false;
            this.txtCounty.IsEnabled = false;
            this.txtZip.IsEnabled = false;
            this.txtNFIP.IsEnabled = false;
            this.txtNFIPName.IsEnabled = false;
            this.txtLat.IsEnabled = false;
            this.txtLong.IsEnabled = false;

            this.txtSub.IsEnabled = false;
            this.txtParcel.IsEnabled = false;
            this.txtLot.IsEnabled = false;
            this.txtDatum.IsEnabled = false;
            this.txtElevation.IsEnabled = false;

            this.txtRes1.IsEnabled = false;
            this.txtYear.IsEnabled = false;
            this.txtSqFt.IsEnabled = false;
            this.txtPanel.IsEnabled = false;
            this.txtZone.IsEnabled = false;
            this.txtPanelDate.IsEnabled = false;
            this.txtSuffix1.IsEnabled = false;
            this.txtBFE.IsEnabled = false;
            this.txtFloodway.IsEnabled = false;

            // Default cell values passed to the import service as the residential and
            // non-residential values.
            this.txtRes.Text = "Residential";
            this.txtNonRes.Text = "Non-Residential";

            // Saved mappings for the drop-down. A placeholder with EIS_ID 0 goes in at index 0,
            // and settingChanged treats index 0 as no saved mapping chosen.
            List<BLL.ViewModel.EnterpriseImportSettingsViewModel> dropDown = _enterpriseImportSettingViewService.GetAllSettings();
            BLL.ViewModel.EnterpriseImportSettingsViewModel noSelection = new BLL.ViewModel.EnterpriseImportSettingsViewModel();
            noSelection.EIS_ID = 0;
            noSelection.EISName = "Make Selection...";
            dropDown.Insert(0, noSelection);

            this.comboMapImport.ItemsSource = dropDown;
            this.comboMapImport.DisplayMember = "EISName";
            this.comboMapImport.ValueMember = "EIS_ID";
            this.comboMapImport.SelectedIndex = 0;
            // The handler is attached after SelectedIndex is set to 0, so the initial placeholder
            // selection does not run settingChanged during construction.
            this.comboMapImport.SelectedIndexChanged += settingChanged;

            List<BLL.ViewModel.LookupViewModel> ownerParsing = BLL.Service.LookupViewService.GetLookup(30, true);
            this.comboOwnerParsing.ItemsSource = ownerParsing;
            this.comboOwnerParsing.DisplayMember = "LookupFieldName";
            this.comboOwnerParsing.ValueMember = "LookupID";
            // Index 0 selects the first lookup entry as the default first-name parsing option. The
            // same holds for the other parsing combos below.
            this.comboOwnerParsing.SelectedIndex = 0;

            // The last-name parsing list is built from new copies of the owner lookups rather than
            // sharing them, so renaming a display entry does not change the first-name combo. The
            // copies keep the same LookupID, so both combos return the same kind of value.
            List<BLL.ViewModel.LookupViewModel> lastNameParsings = new List<BLL.ViewModel.LookupViewModel>();
            ownerParsing.ForEach((item) =>
            {
                BLL.ViewModel.LookupViewModel last = new BLL.ViewModel.LookupViewModel();
                last.LookupID = item.LookupID;
                last.LookupTypeID = item.LookupTypeID;
                // Only the display text changes: an entry shown as "John" in the first-name list
                // is shown as "Doe" here. Every other entry keeps its name.
                last.LookupFieldName = item.LookupFieldName == "John" ? "Doe" : item.LookupFieldName;
                last.LookupValue1 = item.LookupValue1;
                last.LookupValue2 = item.LookupValue2;
                last.OldID = item.OldID;
                lastNameParsings.Add(last);
            });
            this.comboLastParsing.ItemsSource = lastNameParsings;
            this.comboLastParsing.DisplayMember = "LookupFieldName";
            this.comboLastParsing.ValueMember = "LookupID";
            this.comboLastParsing.SelectedIndex = 0;

            List<BLL.ViewModel.LookupViewModel> streetNumberParsing = BLL.Service.LookupViewService.GetLookup(31, true);
            this.comboNumParsing.ItemsSource = streetNumberParsing;
            this.comboNumParsing.DisplayMember = "LookupFieldName";
            this.comboNumParsing.ValueMember = "LookupID";
            this.comboNumParsing.SelectedIndex = 0;

            List<BLL.ViewModel.LookupViewModel> streetNameParsing = BLL.Service.LookupViewService.GetLookup(32, true);
            this.comboStreetParsing.ItemsSource = streetNameParsing;
            this.comboStreetParsing.DisplayMember = "LookupFieldName";
            this.comboStreetParsing.ValueMember = "LookupID";
            this.comboStreetParsing.SelectedIndex = 0;

            List<BLL.ViewModel.LookupViewModel> streetSuffixParsing = BLL.Service.LookupViewService.GetLookup(33, true);
            this.comboSuffixParsing.ItemsSource = streetSuffixParsing;
            this.comboSuffixParsing.DisplayMember = "LookupFieldName";
            this.comboSuffixParsing.ValueMember = "LookupID";
            this.comboSuffixParsing.SelectedIndex = 0;


            // These three buttons are enabled in order by Get File, Format and Map Data. A user
            // therefore has to pick a file, load a sheet and fill the column lists before
            // importing.
            btnImport.IsEnabled = false;
            btnFormat.IsEnabled = false;
            MapData.IsEnabled = false;
        }

        #endregion Constructor

        #region Clicks

        /// <summary>
        /// Lets the user pick a workbook and stores its full path. Any exception, including the
        /// extension check below, ends in the catch block and is shown through message.
        /// </summary>
        private void btnGetFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();

                dlg.DefaultExt = ".xls";
                dlg.Filter = "Excel Files|*.xls;*.xlsx;*.xlsm";

                // ShowDialog returns a nullable bool, so comparing with true treats both Cancel
                // (false) and null as no selection.
                Nullable<bool> result = dlg.ShowDialog();

                if (true == result)
                {
                    FileInfo fileInfo = new FileInfo(dlg.FileName);
                    // This is a substring test on the lowercase extension. It accepts .xls, .xlsx
                    // and .xlsm from the filter, and it also passes "xls" in any other extension.
                    if (!fileInfo.Extension.ToLower().Contains("xls"))
                    {
                        throw new Exception("The File you selected is not a valid Excel file. Please select another file and try again.");
                    }

                    _fileFullName = fileInfo.FullName;
                    System.Windows.Forms.MessageBox.Show("Your excel file has been loaded.", "Enterprise Import");
                    // Format becomes available only after a file path has been stored.
                    btnFormat.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                message("There was an error while trying to get the file. Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Checks that a file and a sheet name are present, then loads the sheet into the grid.
        /// </summary>
        private void btnFormat_Click(object sender, RoutedEventArgs e)
        {
            if (String.IsNullOrWhiteSpace(_fileFullName))
            {
                message("Use the 'Get File' button above to select an Excel file first.");
                return;
            }

            if (String.IsNullOrWhiteSpace(this.txtSheetName.Text))
            {
                message("Please enter a sheet name from the selected Excel file.");
                return;
            }

            // headersOrNoHeaders catches and shows its own errors, so execution continues here and
            // Map Data is enabled even when the sheet failed to load.
            this.headersOrNoHeaders();
            MapData.IsEnabled = true;

        }

        /// <summary>
        /// Asks whether row one holds headers and binds a new ExcelDataSource for the named sheet
        /// to the grid. The two branches differ only in UseFirstRowAsHeader. With headers, the grid
        /// column names come from the first row's cells; without, that row is read as data.
        /// </summary>
        private void headersOrNoHeaders()
        {
            if (MessageBox.Show("Does this Excel sheet contain column headers?", "Enterprise Import", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                try
                {
                    // The grid is detached before the data source field is replaced, so it never
                    // stays bound to the previous source while the new one is being set up.
                    this.gridControl.ItemsSource = null;
                    _excelSource = new ExcelDataSource();
                    _excelSource.FileName = _fileFullName;

                    ExcelWorksheetSettings worksheetSettings = new ExcelWorksheetSettings(this.txtSheetName.Text.ToString());
                    _excelSource.SourceOptions = new ExcelSourceOptions(worksheetSettings);

                    _excelSource.SourceOptions.UseFirstRowAsHeader = true;
                    // With AddNew, columns are generated from the bound source's fields.
                    // MapData_Click later reads their FieldName values as the list of mappable
                    // columns.
                    this.gridControl.AutoGenerateColumns = AutoGenerateColumnsMode.AddNew;
                    this.gridControl.ItemsSource = _excelSource;
                    // Fill runs after binding and loads the rows from the file. A wrong sheet name
                    // or a locked or missing file fails here and goes to the catch.
                    _excelSource.Fill();
                }
                catch (Exception ex)
                {
                    message("There was an error. Error: " + ex.Message);
                }
            }
            else
            {
                try
                {
                    this.gridControl.ItemsSource = null;
                    _excelSource = new ExcelDataSource();
                    _excelSource.FileName = _fileFullName;

                    ExcelWorksheetSettings worksheetSettings = new ExcelWorksheetSettings(this.txtSheetName.Text.ToString());
                    _excelSource.SourceOptions = new ExcelSourceOptions(worksheetSettings);

                    _excelSource.SourceOptions.UseFirstRowAsHeader = false;
                    this.gridControl.AutoGenerateColumns = AutoGenerateColumnsMode.AddNew;
                    this.gridControl.ItemsSource = _excelSource;
                    _excelSource.Fill();

                }
                catch (Exception ex)
                {
                    message("There was an error. Error: " + ex.Message);
                }
            }

        }

        /// <summary>
        /// Offers every grid column as a choice in each of the 30 field-selection combos and hooks
        /// each combo to comboBoxChanged.
        /// </summary>
        private void MapData_Click(object sender, RoutedEventArgs e)
        {
            // The column names are read from the grid, not from the data source. They match
            // whatever columns the last Format generated.
            string[] columnName = gridControl.Columns.Select(c => c.FieldName).ToArray();

            // Each list is cleared before AddRange, so pressing Map Data again does not add the
            // column names a second time.
            comboSelectOwner.Items.Clear();
            comboSelectLast.Items.Clear();
            comboPhone.Items.Clear();
            comboSelectNum.Items.Clear();
            comboSelectStreet.Items.Clear();
            comboSelectSuffix.Items.Clear();
            comboDirection.Items.Clear();
            comboApt.Items.Clear();
            comboCity.Items.Clear();
            comboState.Items.Clear();
            comboCounty.Items.Clear();
            comboZip.Items.Clear();
            comboNFIP.Items.Clear();
            comboNFIPName.Items.Clear();
            comboLat.Items.Clear();
            comboLong.Items.Clear();

            comboSub.Items.Clear();
            comboParcel.Items.Clear();
            comboLot.Items.Clear();
            comboDatum.Items.Clear();
            comboElevation.Items.Clear();

            comboRes.Items.Clear();
            comboYear.Items.Clear();
            comboSqft.Items.Clear();
            comboPanel.Items.Clear();
            comboZone.Items.Clear();
            comboPanelDate.Items.Clear();
            comboSuffix1.Items.Clear();
            comboBFE.Items.Clear();
            comboFloodway.Items.Clear();


            // Every combo gets the same array of names, so any column can be mapped to any field,
            // and one column can be mapped to several fields.
            this.comboSelectOwner.Items.AddRange(columnName);
            this.comboSelectLast.Items.AddRange(columnName);
            this.comboPhone.Items.AddRange(columnName);
            this.comboSelectNum.Items.AddRange(columnName);
            this.comboSelectStreet.Items.AddRange(columnName);
            this.comboSelectSuffix.Items.AddRange(columnName);
            this.comboDirection.Items.AddRange(columnName);
            this.comboApt.Items.AddRange(columnName);
            this.comboCity.Items.AddRange(columnName);
            this.comboState.Items.AddRange(columnName);
            this.comboCounty.Items.AddRange(columnName);
            this.comboZip.Items.AddRange(columnName);
            this.comboNFIP.Items.AddRange(columnName);
            this.comboNFIPName.Items.AddRange(columnName);
            this.comboLat.Items.AddRange(columnName);
            this.comboLong.Items.AddRange(columnName);
            this.comboSub.Items.AddRange(columnName);
            this.comboParcel.Items.AddRange(columnName);
            this.comboLot.Items.AddRange(columnName);
            this.comboDatum.Items.AddRange(columnName);
            this.comboElevation.Items.AddRange(columnName);
            this.comboRes.Items.AddRange(columnName);
            this.comboYear.Items.AddRange(columnName);
            this.comboSqft.Items.AddRange(columnName);
            this.comboPanel.Items.AddRange(columnName);
            this.comboZone.Items.AddRange(columnName);
            this.comboPanelDate.Items.AddRange(columnName);
            this.comboSuffix1.Items.AddRange(columnName);
            this.comboBFE.Items.AddRange(columnName);
            this.comboFloodway.Items.AddRange(columnName);

            // comboBoxChanged routes by control Name, so one handler serves all these combos.
            this.comboSelectOwner.SelectedIndexChanged += comboBoxChanged;
            this.comboSelectLast.SelectedIndexChanged += comboBoxChanged;
            this.comboPhone.SelectedIndexChanged += comboBoxChanged;
            this.comboSelectNum.SelectedIndexChanged += comboBoxChanged;
            this.comboSelectStreet.SelectedIndexChanged += comboBoxChanged;
            this.comboSelectSuffix.SelectedIndexChanged += comboBoxChanged;
            this.comboDirection.SelectedIndexChanged += comboBoxChanged;
            this.comboApt.SelectedIndexChanged += comboBoxChanged;
            this.comboCity.SelectedIndexChanged += comboBoxChanged;
            this.comboState.SelectedIndexChanged += comboBoxChanged;
            this.comboCounty.SelectedIndexChanged += comboBoxChanged;
            this.comboZip.SelectedIndexChanged += comboBoxChanged;
            this.comboNFIP.SelectedIndexChanged += comboBoxChanged;
            this.comboNFIPName.SelectedIndexChanged += comboBoxChanged;
            this.comboLat.SelectedIndexChanged += comboBoxChanged;
            this.comboLong.SelectedIndexChanged += comboBoxChanged;
            this.comboSub.SelectedIndexChanged += comboBoxChanged;
            this.comboParcel.SelectedIndexChanged += comboBoxChanged;
            this.comboLot.SelectedIndexChanged += comboBoxChanged;
            this.comboDatum.SelectedIndexChanged += comboBoxChanged;
            this.comboElevation.SelectedIndexChanged += comboBoxChanged;
            this.comboRes.SelectedIndexChanged += comboBoxChanged;
            this.comboYear.SelectedIndexChanged += comboBoxChanged;
            this.comboSqft.SelectedIndexChanged += comboBoxChanged;
            this.comboPanel.SelectedIndexChanged += comboBoxChanged;
            this.comboZone.SelectedIndexChanged += comboBoxChanged;
            this.comboPanelDate.SelectedIndexChanged += comboBoxChanged;
            this.comboSuffix1.SelectedIndexChanged += comboBoxChanged;
            this.comboBFE.SelectedIndexChanged += comboBoxChanged;
            this.comboFloodway.SelectedIndexChanged += comboBoxChanged;

            // Import is enabled only after the column lists exist, because its minimum check
            // depends on text boxes that these combos fill.
            btnImport.IsEnabled = true;
            System.Windows.Forms.MessageBox.Show("Your imported columns have been populated in the Select Fields.", "Enterprise Import");
        }

        /// <summary>
        /// Builds an EnterpriseImportSettingsViewModel from the mapped column names and parsing
        /// choices, then runs the import with the current data source. After that it refreshes the
        /// main window's counts, may save the mapping, and returns to the main menu.
        /// </summary>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            // Street number, street name and street suffix must each have a mapped column. The
            // other fields may be empty and are passed through as they are.
            if (String.IsNullOrEmpty(this.txtStreetNum.Text) || String.IsNullOrEmpty(this.txtStreetName.Text) || String.IsNullOrEmpty(this.txtSuffix.Text))
            {
                System.Windows.Forms.MessageBox.Show("To import property records you must map a column to Street Number, Street Name and Street Suffix at a minimum.", "Enterprise Import");
                return;
            }

            try
            {
                BLL.ViewModel.EnterpriseImportSettingsViewModel settings = new BLL.ViewModel.EnterpriseImportSettingsViewModel();
                settings.OwnersFirstName = this.txtFirstName.Text;
                // The parsing combos store the selected LookupID value, which is saved as a string
                // here. settingChanged turns it back with Convert.ToInt32 when a saved setting is
                // loaded.
                settings.OwnersFirstNameParsing = this.comboOwnerParsing.EditValue.ToString();
                settings.OwnersLastName = this.txtLastName.Text;
                settings.OwnersLastNameParsing = this.comboLastParsing.EditValue.ToString();
                settings.PhoneNumber = this.txtPhone.Text;

                settings.AddressLine1 = this.txtStreetNum.Text;
                settings.AddressLine1Parsing = this.comboNumParsing.EditValue.ToString();
                settings.AddressLine2 = this.txtStreetName.Text;
                settings.AddressLine2Parsing = this.comboStreetParsing.EditValue.ToString();
                settings.StreetSuffix = this.txtSuffix.Text;
                settings.StreetSuffixParsing = this.comboSuffixParsing.EditValue.ToString();

                settings.PostGeoDir = this.txtDirection.Text;
                settings.ApartmentUnit = this.txtApt.Text;
                settings.City = this.txtCity.Text;
                settings.State = this.txtState.Text;
                settings.County = this.txtCounty.Text;
                settings.zip = this.txtZip.Text;

                settings.NFIPID = this.txtNFIP.Text;
                settings.NFIPName = this.txtNFIPName.Text;
                settings.Latitude = this.txtLat.Text;
                settings.Longitude = this.txtLong.Text;

                settings.Subdivision = this.txtSub.Text;
                settings.ParcelNum = this.txtParcel.Text;
                settings.LotNum = this.txtLot.Text;
                settings.Datum = this.txtDatum.Text;
                settings.FFE = this.txtElevation.Text;

                settings.StructureType = this.txtRes1.Text;
                settings.YrOfCon = this.txtYear.Text;
                settings.TotalSqFt = this.txtSqFt.Text;
                settings.FirmPanel = this.txtPanel.Text;
                settings.FirmZone = this.txtZone.Text;
                settings.DateOfFirmPanel = this.txtPanelDate.Text;
                settings.NFIPSuffix = this.txtSuffix1.Text;
                settings.BFE = this.txtBFE.Text;
                settings.RegFloodway = this.txtFloodway.Text;
                
                // The text in these two boxes is passed to the service as given. The constructor's
                // defaults apply unless the user edits them.
                string residentialValue = this.txtRes.Text;
                string nonResidentialValue = this.txtNonRes.Text;

                // The service receives the data source that Format filled and returns the record
                // count shown in the message below.
                int totalRecords = _enterpriseImportService.ImportDataUsingSettings(_excelSource, settings, residentialValue, nonResidentialValue);
                // After a finished import, the grid is detached, the source is dropped and Import
                // is disabled. Importing again requires running Format and Map Data, because
                // Format builds a fresh source.
                this.gridControl.ItemsSource = null;
                _excelSource = null;
                btnImport.IsEnabled = false;

                // The cast expects this control to be hosted in MainWindow. If it is not, the
                // exception is reported as an import failure, even though the service call above
                // has already run.
                MainWindow thisWindow = (MainWindow)Window.GetWindow(this);
                thisWindow.LoadCounts();

                MessageBox.Show("Mapped " + totalRecords.ToString() + " records of " + totalRecords.ToString() + " records. Wrote " + totalRecords.ToString() +
                    " records into the database.", "Enterprise Import");

                // The && stops the prompt from appearing when a saved setting was applied, because
                // _manualMapping is then false.
                if (_manualMapping && MessageBox.Show("You have manually selected the field column mappings for the file you imported. Do you wish to save these mappings as a new \"Enterprise Import Setting\"?", "Enterprise Import", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // The name uses the invariant general date/time pattern (month/day/year, then
                    // hour:minute), so each save gets a time-stamped label such as "Enterprise
                    // Import Setting (…)".
                    string name = DateTime.Now.ToString("g", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    settings.EISName = "Enterprise Import Setting (" + name + ")";
                    _enterpriseImportSettingViewService.SaveSetting(settings);
                    MessageBox.Show("The current field column mapping settings for the Enterprise Import were added.", "Enterprise Import");
                }

                // The main window's dock is replaced with a new main menu, which removes this
                // control from view.
                garvoBex.MainMenu.ucMainMenu menu = new garvoBex.MainMenu.ucMainMenu();
                thisWindow.MainDock.Children.Clear();
                thisWindow.MainDock.Children.Add(menu);
            }
            catch (Exception ex)
            {
                message("Enterprise Import Failed: " + ex.Message);
            }

        }
        #endregion Clicks

        #region Events

        /// <summary>
        /// Copies the column name picked in a field combo into that field's disabled text box. The
        /// switch keys are the XAML control names, so renaming a combo without updating its case
        /// here sends it to default, and its text box is no longer updated.
        /// </summary>
        private void comboBoxChanged(object sender, EventArgs e)
        {
            DevExpress.Xpf.Editors.ComboBoxEdit cbo = (DevExpress.Xpf.Editors.ComboBoxEdit)sender;
            // The "as" cast gives null when nothing is selected or the item is not a string, and
            // that null is written straight into the text box.
            string cboValue = cbo.SelectedItem as string;
            string cboName = ((FrameworkElement)cbo).Name;
            switch (cboName)
            {
                case "comboSelectOwner":
                    this.txtFirstName.Text = cboValue;
                    break;
                case "comboSelectLast":
                    this.txtLastName.Text = cboValue;
                    break;
                case "comboPhone":
                    this.txtPhone.Text = cboValue;
                    break;
                case "comboSelectNum":
                    this.txtStreetNum.Text = cboValue;
                    break;
                case "comboSelectStreet":
                    this.txtStreetName.Text = cboValue;
                    break;
                case "comboSelectSuffix":
                    this.txtSuffix.Text = cboValue;
                    break;
                case "comboDirection":
                    this.txtDirection.Text = cboValue;
                    break;
                case "comboApt":
                    this.txtApt.Text = cboValue;
                    break;
                case "comboCity":
                    this.txtCity.Text = cboValue;
                    break;
                case "comboState":
                    this.txtState.Text = cboValue;
                    break;
                case "comboCounty":
                    this.txtCounty.Text = cboValue;
                    break;
                case "comboZip":
                    this.txtZip.Text = cboValue;
                    break;
                case "comboNFIP":
                    this.txtNFIP.Text = cboValue;
                    break;
                case "comboNFIPName":
                    this.txtNFIPName.Text = cboValue;
                    break;
                case "comboLat":
                    this.txtLat.Text = cboValue;
                    break;
                case "comboLong":
                    this.txtLong.Text = cboValue;
                    break;

                case "comboSub":
                    this.txtSub.Text = cboValue;
                    break;
                case "comboParcel":
                    this.txtParcel.Text = cboValue;
                    break;
                case "comboLot":
                    this.txtLot.Text = cboValue;
                    break;
                case "comboDatum":
                    this.txtDatum.Text = cboValue;
                    break;
                case "comboElevation":
                    this.txtElevation.Text = cboValue;
                    break;

                case "comboRes":
                    this.txtRes1.Text = cboValue;
                    break;
                case "comboYear":
                    this.txtYear.Text = cboValue;
                    break;
                case "comboSqft":
                    this.txtSqFt.Text = cboValue;
                    break;
                case "comboPanel":
                    this.txtPanel.Text = cboValue;
                    break;
                case "comboZone":
                    this.txtZone.Text = cboValue;
                    break;
                case "comboPanelDate":
                    this.txtPanelDate.Text = cboValue;
                    break;
                case "comboSuffix1":
                    this.txtSuffix1.Text = cboValue;
                    break;
                case "comboBFE":
                    this.txtBFE.Text = cboValue;
                    break;
                case "comboFloodway":
                    this.txtFloodway.Text = cboValue;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Applies a saved mapping picked in comboMapImport. It fills every disabled text box with
        /// the stored column name, shows the same name in the matching selection combo, and sets
        /// the five parsing combos.
        /// </summary>
        private void settingChanged(object sender, EventArgs e)
        {
            DevExpress.Xpf.Editors.ComboBoxEdit cbo = (DevExpress.Xpf.Editors.ComboBoxEdit)sender;

            // Index 0 is the "Make Selection..." placeholder and -1 means no selection. Both
            // switch back to manual mode and leave the current field values unchanged.
            if (cbo.SelectedIndex < 1)
            {
                _manualMapping = true;
                return;
            }

            _manualMapping = false;

            // The drop-down's items are EnterpriseImportSettingsViewModel objects from the
            // constructor, so the cast is expected to return the chosen saved setting.
            BLL.ViewModel.EnterpriseImportSettingsViewModel settingViewModel = cbo.SelectedItem as BLL.ViewModel.EnterpriseImportSettingsViewModel;
            this.txtFirstName.Text = settingViewModel.OwnersFirstName;
            // Setting the combo's Text shows the stored column name even when Map Data has not yet
            // filled the list or the current sheet has no such column.
            this.comboSelectOwner.Text = settingViewModel.OwnersFirstName;
            // Convert.ToInt32 returns 0 for a null string and throws for non-numeric text, and
            // this handler does not catch it. Setting the parsing value first expects each stored
            // parsing string to be numeric, as btnImport_Click writes it.
            this.comboOwnerParsing.EditValue = Convert.ToInt32(settingViewModel.OwnersFirstNameParsing);

            this.txtLastName.Text = settingViewModel.OwnersLastName;
            this.comboSelectLast.Text = settingViewModel.OwnersLastName;
            this.comboLastParsing.EditValue = Convert.ToInt32(settingViewModel.OwnersLastNameParsing);

            this.txtPhone.Text = settingViewModel.PhoneNumber;
            this.comboPhone.Text = settingViewModel.PhoneNumber;

            // The same text-box-plus-combo pattern covers every field below. A saved setting
            // overwrites each field, including those it leaves empty, so fields mapped by hand
            // earlier are cleared when the setting holds nothing for them.
            this.txtStreetNum.Text = settingViewModel.AddressLine1;
            this.comboSelectNum.Text = settingViewModel.AddressLine1;
            this.comboNumParsing.EditValue = Convert.ToInt32(settingViewModel.AddressLine1Parsing);
            this.txtStreetName.Text = settingViewModel.AddressLine2;
            this.comboSelectStreet.Text = settingViewModel.AddressLine2;
            this.comboStreetParsing.EditValue = Convert.ToInt32(settingViewModel.AddressLine2Parsing);
            this.txtSuffix.Text = settingViewModel.StreetSuffix;
            this.comboSelectSuffix.Text = settingViewModel.StreetSuffix;
            this.comboSuffixParsing.EditValue = Convert.ToInt32(settingViewModel.StreetSuffixParsing);

            this.txtDirection.Text = settingViewModel.PostGeoDir;
            this.comboDirection.Text = settingViewModel.PostGeoDir;
            this.txtApt.Text = settingViewModel.ApartmentUnit;
            this.comboApt.Text = settingViewModel.ApartmentUnit;
            this.txtCity.Text = settingViewModel.City;
            this.comboCity.Text = settingViewModel.City;
            this.txtState.Text = settingViewModel.State;
            this.comboState.Text = settingViewModel.State;
            this.txtCounty.Text = settingViewModel.County;
            this.comboCounty.Text = settingViewModel.County;
            this.txtZip.Text = settingViewModel.zip;
            this.comboZip.Text = settingViewModel.zip;

            this.txtNFIP.Text = settingViewModel.NFIPID;
            this.comboNFIP.Text = settingViewModel.NFIPID;
            this.txtNFIPName.Text = settingViewModel.NFIPName;
            this.comboNFIPName.Text = settingViewModel.NFIPName;
            this.txtLat.Text = settingViewModel.Latitude;
            this.comboLat.Text = settingViewModel.Latitude;
            this.txtLong.Text = settingViewModel.Longitude;
            this.comboLong.Text = settingViewModel.Longitude;

            this.txtSub.Text = settingViewModel.Subdivision;
            this.comboSub.Text = settingViewModel.Subdivision;
            this.txtParcel.Text = settingViewModel.ParcelNum;
            this.comboParcel.Text = settingViewModel.ParcelNum;
            this.txtLot.Text = settingViewModel.LotNum;
            this.comboLot.Text = settingViewModel.LotNum;
            this.txtDatum.Text = settingViewModel.Datum;
            this.comboDatum.Text = settingViewModel.Datum;
            this.txtElevation.Text = settingViewModel.FFE;
            this.comboElevation.Text = settingViewModel.FFE;

            // StructureType fills the residential-type field (txtRes1). The residential and
            // non-residential value boxes are not part of the saved setting and keep their current
            // text.
            this.txtRes1.Text = settingViewModel.StructureType;
            this.comboRes.Text = settingViewModel.StructureType;
            this.txtYear.Text = settingViewModel.YrOfCon;
            this.comboYear.Text = settingViewModel.YrOfCon;
            this.txtSqFt.Text = settingViewModel.TotalSqFt;
            this.comboSqft.Text = settingViewModel.TotalSqFt;
            this.txtPanel.Text = settingViewModel.FirmPanel;
            this.comboPanel.Text = settingViewModel.FirmPanel;
            this.txtZone.Text = settingViewModel.FirmZone;
            this.comboZone.Text = settingViewModel.FirmZone;
            this.txtPanelDate.Text = settingViewModel.DateOfFirmPanel;
            this.comboPanelDate.Text = settingViewModel.DateOfFirmPanel;
            this.txtSuffix1.Text = settingViewModel.NFIPSuffix;
            this.comboSuffix1.Text = settingViewModel.NFIPSuffix;
            this.txtBFE.Text = settingViewModel.BFE;
            this.comboBFE.Text = settingViewModel.BFE;
            this.txtFloodway.Text = settingViewModel.RegFloodway;
            this.comboFloodway.Text = settingViewModel.RegFloodway;
        }

        #endregion Events

        /// <summary>
        /// Shows text in a WPF message box captioned "Enterprise Import". Load and import failures
        /// in this control are reported through it.
        /// </summary>
        private void message(string message)
        {
            MessageBox.Show(message, "Enterprise Import");
        }
    }
}
