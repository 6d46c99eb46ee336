/*
 * A WPF user control for viewing, editing and saving one property record. LoadData settles the
 * record first: it fetches the record by ID, or for a new record it may apply the stored default
 * values. It then fills each lookup combo box, with a "Make Selection..." entry of ID 0 at index
 * 0, copies the record into the text boxes and shows up to three custom fields. Save may
 * spell-check, then flag missing or out-of-range fields, then build a record from the controls and
 * save it. It keeps the returned ID in _PropertyID and saves the custom field values against that
 * ID. _Property is the state the loaders read, and _PropertyID tells a new record from an existing
 * one.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Reflection;
using DevExpress.XtraSpellChecker;
using Microsoft.VisualBasic;
using System.IO;

namespace garvoBex.Property
{
    /// <summary>
    /// Interaction logic for ucProperty.xaml
    /// </summary>
    public partial class ucProperty : UserControl
    {
        #region variables
        /// <summary>
        /// Record the loaders read to pick combo selections and fill text boxes. LoadData replaces
        /// it with the fetched record, and LoadDefaults changes it in place; Save never writes back
        /// to it, because it builds its own record from the controls.
        /// </summary>
        private BLL.ViewModel.PropertyViewModel _Property = new BLL.ViewModel.PropertyViewModel();

        BLL.Service.PropertyService _PropertyService = new BLL.Service.PropertyService();
        BLL.Service.DefaultValueService _DefaultValueService = new BLL.Service.DefaultValueService();
        BLL.Service.DataValidationViewService _DataValidationViewService = new BLL.Service.DataValidationViewService();
        BLL.Service.UserDefaultViewService _UserDefaultViewService = new BLL.Service.UserDefaultViewService();

        /// <summary>
        /// Null or empty means a new record. Save sets it to the ID the service returns, so later
        /// saves fetch and update that record, and custom field results are stored under it.
        /// </summary>
        private string _PropertyID;
        private BLL.ViewModel.UserDefaultViewModel _UserDefaultViewModel;

        /// <summary>
        /// Built once in the constructor. Save uses it when AutoSpellCheck is on, and the
        /// spell-check button uses it on demand.
        /// </summary>
        DevExpress.Xpf.SpellChecker.SpellChecker checker;
        #endregion

        public ucProperty()
        {
            InitializeComponent();
            LoadSpellChecker();
        }

        /// <summary>
        /// Loads the en_US OpenOffice-format dictionary and affix files, which are embedded as
        /// manifest resources. Both the dictionary and the checker get the en-US culture.
        /// ParentContainer = this makes CheckContainer scan this control's editors, and AsYouType
        /// marks words while typing.
        /// </summary>
        private void LoadSpellChecker()
        {
            checker = new DevExpress.Xpf.SpellChecker.SpellChecker();

            InitializeComponent();

            Stream dicStream;
            Stream affStream;

            // Resource names are the assembly's default namespace plus the folder path and file
            // name, so moving or renaming the files changes them. GetManifestResourceStream
            // returns null for a name it cannot find, which is why the disposals below use ?.
            dicStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("garvoBex.Dictionaries.en_US.en_US.dic");
            affStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("garvoBex.Dictionaries.en_US.en_US.aff");

            SpellCheckerOpenOfficeDictionary myDictionary = new SpellCheckerOpenOfficeDictionary();
            myDictionary.LoadFromStream(dicStream, affStream, null);
            // The streams are disposed only after LoadFromStream has read them.
            dicStream?.Dispose();
            affStream?.Dispose();

            System.Globalization.CultureInfo cul = new System.Globalization.CultureInfo("en-US");
            myDictionary.Culture = cul;

            checker.Dictionaries.Add(myDictionary);
            checker.Culture = cul;
            checker.SpellCheckMode = SpellCheckMode.AsYouType;
            checker.SpellingFormType = SpellingFormType.Modal;
            checker.ParentContainer = this;
        }

        /// <summary>
        /// The order matters: the record is fetched or defaulted before the lookup loaders run,
        /// because each loader selects the entry that matches a field of _Property. Passing
        /// loadData=false keeps the in-memory _Property instead of fetching it again; the
        /// load-defaults button relies on this. A malformed ID string makes new Guid throw a
        /// FormatException.
        /// </summary>
        public void LoadData(string PropertyID, bool loadData = true)
        {
            _UserDefaultViewModel = _UserDefaultViewService.GetUserDefaults();

            _PropertyID = PropertyID;

            if (!String.IsNullOrEmpty(_PropertyID))
            {
                if (loadData)
                {
                    _Property = _PropertyService.GetProperty(new Guid(_PropertyID));
                }
            }
            else
            {
                // Defaults are applied only to a new record, and only when the DefaultValues
                // setting is on.
                if ((Properties.Settings.Default.DefaultValues))
                {
                    // load default values
                    LoadDefaults();
                }
            }

            LoadFirmZone();
            LoadFloodway();
            LoadStates();
            LoadStructurType();
            LoadFirmSuffix();
            LoadStreetSuffix();

            // Clears warning images left by an earlier ErrorCheck, so a freshly loaded record
            // starts without markers.
            HideErrorIcons();
            LoadPropertyData();

            // Runs after _PropertyID is assigned, because it loads stored results only for a
            // record that has an ID.
            GetCustomFieldResults();
        }

        /// <summary>
        /// Copies the default values into _Property only; the controls keep their old values until
        /// LoadPropertyData and the combo loaders run again. Empty default strings give null or "".
        /// Non-numeric year or BFE text makes Convert throw a FormatException, which reaches the
        /// caller.
        /// </summary>
        public void LoadDefaults()
        {
            BLL.ViewModel.DefaultViewModel data = _DefaultValueService.GetDefaultValues();
            
            _Property.City = data.City;
            // Hyphens are stripped, so "12345-6789" is stored as "123456789"; Save strips them the
            // same way.
            _Property.ZipCode = String.IsNullOrEmpty(data.Zip)?"":data.Zip.Replace("-","");
            _Property.YearOfConstruction = !String.IsNullOrEmpty(data.YearOfConstruction)? Convert.ToInt32(data.YearOfConstruction):(Nullable<int>)null;
            _Property.NFIPCommunityName = data.NFIPCommunityName;
            _Property.NFIPCID = String.IsNullOrEmpty(data.NFIPCommunityID) ? "" : data.NFIPCommunityID;
            _Property.BFE = !String.IsNullOrEmpty(data.BFE)? Convert.ToDecimal(data.BFE):(Nullable<decimal>)null;
            _Property.FIRMPanelNumber = data.FirmPanelNumber;
            _Property.StateID = data.State;
            _Property.CountyID = data.County;
            _Property.FIRMZone = data.FirmZone;
            _Property.PanelSuffix = data.Suffix;
            _Property.RegulatoryFloodway = data.RegulatoryFloodway;
            _Property.CommunityInformation = data.CommunityUse;

            // The panel date is overwritten only when a default date exists; otherwise the
            // record's current date stays.
            if(data.DateOfFirmPanel!=null){
                _Property.FIRMPanelDate = Convert.ToDateTime(data.DateOfFirmPanel);
            }
        }

        /// <summary>
        /// Fills the text boxes and the date editor from _Property. The combo boxes are set by the
        /// Load* lookup methods instead. A null nullable number becomes "" through ToString, so
        /// empty boxes stand for missing values.
        /// </summary>
        public void LoadPropertyData()
        {
            textBoxOwnerFirstName.Text = _Property.OwnerFirstName;
            textBoxOwnerLastName.Text = _Property.OwnerLastName;
            textBoxStreetNumber.Text = _Property.StreetNumber;
            textBoxStreetName.Text = _Property.StreetName;
            textBoxCity.Text = _Property.City;
            textBoxZip.Text = _Property.ZipCode;
            textBoxParcelNumber.Text = _Property.ParcelNumber;
            textBoxLotNumber.Text = _Property.LotNumber;
            textBoxYearOfConstruction.Text = _Property.YearOfConstruction.ToString();
            textBoxLatitude.Text = _Property.Latitude.ToString();
            textBoxLongitude.Text = _Property.Longitude.ToString();
            textBoxCommunityName.Text = _Property.NFIPCommunityName;
            textBoxCommunityID.Text = String.IsNullOrEmpty(_Property.NFIPCID) ? "" : _Property.NFIPCID; ;
            textBoxFIRMPanelNumber.Text = _Property.FIRMPanelNumber;
            textBoxBaseFloodElevation.Text = _Property.BFE.ToString();
            if (_Property.FIRMPanelDate.HasValue)
            {
                this.comboBoxDateOfFirmPanel.DateTime = Convert.ToDateTime(_Property.FIRMPanelDate);
            }
            else
            {
                // A null EditValue is what ErrorCheck and Save treat as "no date".
                this.comboBoxDateOfFirmPanel.EditValue = null;
            }
        }

        /// <summary>
        /// Every lookup loader follows this pattern. It fetches the list, inserts a placeholder
        /// with ID 0 at index 0, binds the list and selects the placeholder, then looks for the
        /// record's value. Example: [A(5), B(7)] becomes [placeholder(0), A(5), B(7)], and FIRMZone
        /// 7 gives index 2. A value that is not found (-1) or matches the placeholder (0) fails the
        /// index &gt; 0 test, so the placeholder stays selected.
        /// </summary>
        private void LoadFirmZone()
        {
            var olist = _PropertyService.GetLookupByType((int)BLL.Util.LookupType.FirmPanelZone);

            BLL.ViewModel.LookupViewModel newitem = new BLL.ViewModel.LookupViewModel();
            newitem.LookupID = 0;
            newitem.LookupFieldName = "Make Selection...";
            olist.Insert(0, newitem);

            comboBoxFIRMZone.ItemsSource = olist;
            comboBoxFIRMZone.DisplayMember = "LookupFieldName";
            comboBoxFIRMZone.ValueMember = "LookupID";
            comboBoxFIRMZone.SelectedIndex = 0;

            // ErrorCheck and Save read SelectedIndex 0 as "nothing chosen", so the placeholder
            // must stay at index 0.
            int index = olist.FindIndex(x => x.LookupID == _Property.FIRMZone);

            if (index > 0)
            {
                comboBoxFIRMZone.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Same placeholder pattern as the FIRM zone loader, matched on the record's
        /// RegulatoryFloodway ID.
        /// </summary>
        private void LoadFloodway()
        {
            var olist = _PropertyService.GetLookupByType((int)BLL.Util.LookupType.Floodway);

            BLL.ViewModel.LookupViewModel newitem = new BLL.ViewModel.LookupViewModel();
            newitem.LookupID = 0;
            newitem.LookupFieldName = "Make Selection...";
            olist.Insert(0, newitem);

            comboBoxRegulatoryFloodway.ItemsSource = olist;
            comboBoxRegulatoryFloodway.DisplayMember = "LookupFieldName";
            comboBoxRegulatoryFloodway.ValueMember = "LookupID";
            comboBoxRegulatoryFloodway.SelectedIndex = 0;

            int index = olist.FindIndex(x => x.LookupID == _Property.RegulatoryFloodway);

            if (index > 0)
            {
                comboBoxRegulatoryFloodway.SelectedIndex = index;
            }
        }

        /// <summary>
        /// The list is sorted by display text before the placeholder is inserted, so the
        /// placeholder stays first and is not sorted in among the entries.
        /// </summary>
        private void LoadStreetSuffix()
        {
            var olist = _PropertyService.GetLookupByType((int)BLL.Util.LookupType.Suffix).OrderBy(x => x.LookupFieldName).ToList();

            BLL.ViewModel.LookupViewModel newitem = new BLL.ViewModel.LookupViewModel();
            newitem.LookupID = 0;
            newitem.LookupFieldName = "Make Selection...";
            olist.Insert(0, newitem);

            comboBoxStreetSuffix.ItemsSource = olist;
            comboBoxStreetSuffix.DisplayMember = "LookupFieldName";
            comboBoxStreetSuffix.ValueMember = "LookupID";
            comboBoxStreetSuffix.SelectedIndex = 0;

            int index = olist.FindIndex(x => x.LookupID == _Property.StreetSuffixID);

            if (index > 0)
            {
                comboBoxStreetSuffix.SelectedIndex = index;
            }
        }

        /// <summary>
        /// The first entry returned by the service is removed and replaced by the local
        /// placeholder, so index 0 holds ID 0 as in the other combos. An empty list from the
        /// service makes RemoveAt(0) throw an ArgumentOutOfRangeException.
        /// </summary>
        private void LoadStructurType()
        {
            var olist = BLL.Service.LookupViewService.GetSearchStructureTypeList();
            olist.RemoveAt(0);

            BLL.ViewModel.LookupViewModel newitem = new BLL.ViewModel.LookupViewModel();
            newitem.LookupID = 0;
            newitem.LookupFieldName = "Make Selection...";
            olist.Insert(0, newitem);

            comboBoxStructureType.ItemsSource = olist;
            comboBoxStructureType.DisplayMember = "LookupFieldName";
            comboBoxStructureType.ValueMember = "LookupID";
            comboBoxStructureType.SelectedIndex = 0;

            int index = olist.FindIndex(x => x.LookupID == _Property.StructureTypeID);

            if (index > 0)
            {
                comboBoxStructureType.SelectedIndex = index;
            }
        }

        /// <summary>
        /// The suffix is matched by display text rather than by ID, because the record stores
        /// PanelSuffix as text and Save writes LookupFieldName back.
        /// </summary>
        private void LoadFirmSuffix()
        {
            var olist = BLL.Service.LookupViewService.GetAlphabetList();

            BLL.ViewModel.LookupViewModel newitem = new BLL.ViewModel.LookupViewModel();
            newitem.LookupID = 0;
            newitem.LookupFieldName = "Make Selection...";
            olist.Insert(0, newitem);

            comboBoxFIRMSuffix.ItemsSource = olist;
            comboBoxFIRMSuffix.DisplayMember = "LookupFieldName";
            comboBoxFIRMSuffix.ValueMember = "LookupID";
            comboBoxFIRMSuffix.SelectedIndex = 0;

            int index = olist.FindIndex(x => x.LookupFieldName.ToString() == _Property.PanelSuffix);

            if (index > 0)
            {
                comboBoxFIRMSuffix.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Same placeholder pattern, using StateViewModel. The county list is filled here only when
        /// the record's state is found. A null StateID matches no entry, so the county combo is not
        /// loaded.
        /// </summary>
        private void LoadStates()
        {
            var olist = BLL.Service.LookupViewService.GetAllStates();

            BLL.ViewModel.StateViewModel newitem = new BLL.ViewModel.StateViewModel();
            newitem.StateID = 0;
            newitem.State = "Make Selection...";
            olist.Insert(0, newitem);

            comboBoxState.ItemsSource = olist;
            comboBoxState.DisplayMember = "State";
            comboBoxState.ValueMember = "StateID";
            comboBoxState.SelectedIndex = 0;

            int index = olist.FindIndex(x => x.StateID == _Property.StateID);

            if (index > 0)
            {
                comboBoxState.SelectedIndex = index;
                LoadCounty(Convert.ToInt32(_Property.StateID));
            }
        }

        /// <summary>
        /// Clears the old binding and items before binding again. All counties are fetched (the
        /// argument is 0) and filtered to the given state in memory. The placeholder reads "Select
        /// a State First" when the filter leaves nothing; for StateId 0 that holds unless some
        /// county has state 0. A county ID from another state is not in the filtered list, so after
        /// the user changes state the placeholder stays selected.
        /// </summary>
        private void LoadCounty(int StateId)
        {
            comboBoxCounty.ItemsSource = null;
            comboBoxCounty.Items.Clear();

            var ocounties = BLL.Service.LookupViewService.GetAllCounties(0).Where(x => x.StateID == StateId).ToList();

            BLL.ViewModel.CountyViewModel newitem = new BLL.ViewModel.CountyViewModel();
            newitem.CountyID = 0;

            if (ocounties.Count == 0)
            {
                newitem.County = "Select a State First";
            }
            else
            {
                newitem.County = "Make Selection...";
            }

            ocounties.Insert(0, newitem);

            comboBoxCounty.ItemsSource = ocounties;
            comboBoxCounty.DisplayMember = "County";
            comboBoxCounty.ValueMember = "CountyID";
            comboBoxCounty.SelectedIndex = 0;

            int index = ocounties.FindIndex(x => x.CountyID == _Property.CountyID);

            if (index > 0)
            {
                comboBoxCounty.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Validation comes before saving, but only a missing structure type stops the save. Any
        /// other flagged field only brings up a reminder, and saving goes on. Every exception,
        /// including the structure-type one thrown on purpose, lands in the catch and is shown as a
        /// save error. That includes an exception raised after SaveProperty has already stored the
        /// record.
        /// </summary>
        public void Save()
        {
            // Runs the spell check over the whole container first, when AutoSpellCheck is on.
            if ((Properties.Settings.Default.AutoSpellCheck))
            {
                checker.CheckContainer();
            }

            try
            {
                if (ErrorCheck())
                {
                    if (comboBoxStructureType.SelectedIndex < 1)
                    {
                        // Structure Type is required to for all other validations, alert if missing
                        throw new Exception("This property was not saved. Please select a 'Structure Type' and try saving again.");
                    }

                    // The caption comes from the labelPropertyDetails text. The pushpins are the
                    // warning images that ErrorCheck has just shown.
                    MessageBox.Show("It is suggested that you complete all information that is marked with a pushpin." + Environment.NewLine + Environment.NewLine,
                    this.labelPropertyDetails.Content.ToString(), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }

                // A new record starts empty. An existing record is fetched again, so fields this
                // form does not edit keep their stored values.
                BLL.ViewModel.PropertyViewModel op = new BLL.ViewModel.PropertyViewModel();

                if (!String.IsNullOrEmpty(_PropertyID))
                {
                    op = _PropertyService.GetProperty(new Guid(_PropertyID));
                }

                op.OwnerFirstName = textBoxOwnerFirstName.Text;
                op.OwnerLastName = textBoxOwnerLastName.Text;
                op.StreetNumber = textBoxStreetNumber.Text;
                op.StreetName = textBoxStreetName.Text;
                // Combo values of 0 or less, which means the placeholder, are saved as null. The
                // state, county and structure type lines below follow the same rule.
                op.StreetSuffixID = Convert.ToInt32(comboBoxStreetSuffix.EditValue) <= 0 ? (int?)null : Convert.ToInt32(comboBoxStreetSuffix.EditValue);
                op.City = textBoxCity.Text;
                // Empty text gives "", and otherwise the edit value is saved with hyphens removed,
                // matching LoadDefaults.
                op.ZipCode = String.IsNullOrEmpty(textBoxZip.Text) ? "" : textBoxZip.EditValue.ToString().Replace("-", "");
                op.StateID = Convert.ToInt32(comboBoxState.EditValue) <= 0 ? (int?)null : Convert.ToInt32(comboBoxState.EditValue);
                op.CountyID = Convert.ToInt32(comboBoxCounty.EditValue) <= 0 ? (int?)null : Convert.ToInt32(comboBoxCounty.EditValue);
                op.ParcelNumber = textBoxParcelNumber.Text;
                op.LotNumber = textBoxLotNumber.Text;
                // Non-numeric text makes Convert throw here, which the catch reports as a save
                // error. The latitude, longitude and BFE lines below do the same.
                op.YearOfConstruction = !String.IsNullOrEmpty(textBoxYearOfConstruction.Text) ? Convert.ToInt32(textBoxYearOfConstruction.Text) : (int?)null;
                op.Latitude = !String.IsNullOrEmpty(textBoxLatitude.Text) ? Convert.ToDecimal(textBoxLatitude.Text) : (decimal?)null;
                op.Longitude = !String.IsNullOrEmpty(textBoxLongitude.Text) ? Convert.ToDecimal(textBoxLongitude.Text) : (decimal?)null;
                op.StructureTypeID = Convert.ToInt32(comboBoxStructureType.EditValue) <= 0 ? (int?)null : Convert.ToInt32(comboBoxStructureType.EditValue);
                op.NFIPCID = String.IsNullOrEmpty(textBoxCommunityID.Text)?"":textBoxCommunityID.Text;
                op.NFIPCommunityName = textBoxCommunityName.Text;
                op.FIRMPanelNumber = textBoxFIRMPanelNumber.Text;

                // With no zone chosen, FIRMZone is not assigned, so an existing record keeps its
                // stored zone.
                if (comboBoxFIRMZone.SelectedIndex > 0)
                {
                    op.FIRMZone = Convert.ToInt32(comboBoxFIRMZone.EditValue);
                }

                op.FIRMPanelDate = this.comboBoxDateOfFirmPanel.EditValue == null ? (DateTime?)null : this.comboBoxDateOfFirmPanel.DateTime;
                // Stores the suffix's display text, not its ID, which is what LoadFirmSuffix
                // matches on.
                op.PanelSuffix = comboBoxFIRMSuffix.SelectedIndex > 0 ? ((BLL.ViewModel.LookupViewModel)comboBoxFIRMSuffix.SelectedItem).LookupFieldName : "";
                op.BFE = !String.IsNullOrEmpty(textBoxBaseFloodElevation.Text) ? Convert.ToDecimal(textBoxBaseFloodElevation.Text) : (decimal?)null;
                op.RegulatoryFloodway = comboBoxRegulatoryFloodway.SelectedIndex <= 0 ? (int?)null : Convert.ToInt32(comboBoxRegulatoryFloodway.EditValue);
                op.Active = true;

                var so = _PropertyService.SaveProperty(op);
                // Must be set before SaveCustomFields, because it builds the owner Guid from
                // _PropertyID. For a new record this also switches later saves into update mode.
                _PropertyID = so.PropertyID.ToString();
                SaveCustomFields();

                // The cast expects the hosting window to be a MainWindow; any other window throws
                // an InvalidCastException, which the catch reports.
                MainWindow _main = (MainWindow)Window.GetWindow(this);
                _main.LoadCounts();

                MessageBox.Show("Property was saved successfully.", "Save Property", MessageBoxButton.OK, MessageBoxImage.Asterisk);

            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error while trying to save. Error: " + ex.Message, "Save Property", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Counties reload only when a real state is chosen. Choosing the placeholder leaves the
        /// current county list in place.
        /// </summary>
        private void comboBoxState_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxState.SelectedIndex > 0)
            {
                BLL.ViewModel.StateViewModel _state = (BLL.ViewModel.StateViewModel)comboBoxState.SelectedItem;
                LoadCounty(_state.StateID);
            }
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Only direct visual children of gridMain are checked, so images nested inside other
        /// panels are skipped. The exact type name is compared with "image" in lower case, so
        /// subclasses of Image are left alone. Every direct Image child is hidden, not only the
        /// warning markers.
        /// </summary>
        private void HideErrorIcons()
        {
            for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(gridMain); i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(gridMain, i);
                if (v.GetType().Name.ToLower() == "image")
                {
                    ((Image)v).Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Returns true when at least one check fails, so true means errors were found. Every check
        /// runs rather than stopping at the first failure, so all problem fields are marked at
        /// once. It hides old markers first, so only the current failures show.
        /// </summary>
        public bool ErrorCheck()
        {
            bool ErrorFlag = false;

            HideErrorIcons();

            if (comboBoxStructureType.SelectedIndex < 1)
            {
                imageOwnerStructureType.Visibility = System.Windows.Visibility.Visible;

                ErrorFlag = true;
            }

            if (String.IsNullOrEmpty(textBoxOwnerFirstName.Text))
            {
                imageOwnerFirstName.Visibility = System.Windows.Visibility.Visible;
                ErrorFlag = true;
            }

            if (String.IsNullOrEmpty(textBoxOwnerLastName.Text))
            {
                imageOwnerLastName.Visibility = System.Windows.Visibility.Visible;
                ErrorFlag = true;
            }

            if (String.IsNullOrEmpty(textBoxStreetNumber.Text))
            {
                imageStreetNumber.Visibility = System.Windows.Visibility.Visible;
                ErrorFlag = true;
            }

            if (String.IsNullOrEmpty(textBoxStreetName.Text))
            {
                imageStreetName.Visibility = System.Windows.Visibility.Visible;
                ErrorFlag = true;
            }
            if (comboBoxStreetSuffix.SelectedIndex < 1)
            {
                imageStreetSuffix.Visibility = System.Windows.Visibility.Visible;
                ErrorFlag = true;
            }

            if (String.IsNullOrEmpty(textBoxCity.Text))
            {
                imageCity.Visibility = System.Windows.Visibility.Visible;
                ErrorFlag = true;
            }

            if (comboBoxState.SelectedIndex < 1)
            {
                imageState.Visibility = System.Windows.Visibility.Visible;
                ErrorFlag = true;
            }

            if (comboBoxCounty.SelectedIndex < 1)
            {
                imageCounty.Visibility = System.Windows.Visibility.Visible;
                ErrorFlag = true;
            }

            if (String.IsNullOrEmpty(textBoxZip.Text))
            {
                imageZip.Visibility = System.Windows.Visibility.Visible;
                ErrorFlag = true;
            }

            if (String.IsNullOrEmpty(textBoxYearOfConstruction.Text))
            {
                imageOwnerYearOfConstruction.Visibility = System.Windows.Visibility.Visible;
                ErrorFlag = true;
            }
            else
            {
                // The year must be later than 1600: 1600 is flagged and 1601 passes. Non-numeric
                // text throws here; inside Save the catch reports it.
                if (Convert.ToInt32(textBoxYearOfConstruction.Text) <= 1600)
                {
                    imageOwnerYearOfConstruction.Visibility = System.Windows.Visibility.Visible;
                    ErrorFlag = true;
                }
            }

            // The tooltip is reset here for the empty case, because the out-of-state check below
            // can leave a different message on the same image.
            if (String.IsNullOrEmpty(textBoxLatitude.Text))
            {
                imageOwnerLatitude.Visibility = System.Windows.Visibility.Visible;
                imageOwnerLatitude.ToolTip = "Please enter the Latitude for the Property";
                ErrorFlag = true;
            }

            if (String.IsNullOrEmpty(textBoxLongitude.Text))
            {
                imageOwnerLongitude.Visibility = System.Windows.Visibility.Visible;
                imageOwnerLongitude.ToolTip = "Please enter the Longitude for the Property";
                ErrorFlag = true;
            }

            if (String.IsNullOrEmpty(textBoxCommunityID.Text))
            {
                imageCommunityID.Visibility = System.Windows.Visibility.Visible;
                ErrorFlag = true;
            }

            if (comboBoxFIRMZone.SelectedIndex < 1)
            {
                imageFIRMZone.Visibility = System.Windows.Visibility.Visible;
                ErrorFlag = true;
            }

            if (comboBoxDateOfFirmPanel.EditValue == null)
            {
                imageDateOfFirmPanel.Visibility = System.Windows.Visibility.Visible;
                ErrorFlag = true;
            }

            if (comboBoxFIRMSuffix.SelectedIndex < 1)
            {
                imageFIRMSuffix.Visibility = System.Windows.Visibility.Visible;
                ErrorFlag = true;
            }

            if (String.IsNullOrEmpty(textBoxBaseFloodElevation.Text))
            {
                imageBaseFloodElevation.Visibility = System.Windows.Visibility.Visible;
                ErrorFlag = true;
            }
            else
            {
                // BFE must be above -10: -10 is flagged and -9.5 passes.
                if (Convert.ToDecimal(textBoxBaseFloodElevation.EditValue) <= -10)
                {
                    imageBaseFloodElevation.Visibility = System.Windows.Visibility.Visible;
                    ErrorFlag = true;
                }
            }

            if (comboBoxRegulatoryFloodway.SelectedIndex < 1)
            {
                imageRegulatoryFloodway.Visibility = System.Windows.Visibility.Visible;
                ErrorFlag = true;
            }

            // Checking coordinates against the state runs only when the LatLong setting is on and
            // a real state is chosen. A true result from checkLatitude or checkLongitude counts as
            // a failure and replaces the tooltip.
            if ((Properties.Settings.Default.LatLong))
            {
                BLL.ViewModel.StateViewModel sState = (BLL.ViewModel.StateViewModel)comboBoxState.SelectedItem;
                if (sState.StateID > 0)
                {
                    if (!String.IsNullOrEmpty(textBoxLatitude.Text))
                    {
                        if (_DataValidationViewService.checkLatitude(Convert.ToDouble(textBoxLatitude.EditValue), sState.StateID))
                        {
                            imageOwnerLatitude.Visibility = System.Windows.Visibility.Visible;
                            imageOwnerLatitude.ToolTip = "Latitude was not within the selected State.";
                            ErrorFlag = true;
                        }
                    }

                    if (!String.IsNullOrEmpty(textBoxLongitude.Text))
                    {
                        if (_DataValidationViewService.checkLongitude(Convert.ToDouble(textBoxLongitude.EditValue), sState.StateID))
                        {
                            imageOwnerLongitude.Visibility = System.Windows.Visibility.Visible;
                            imageOwnerLongitude.ToolTip = "Longitude was not within the selected State.";
                            ErrorFlag = true;
                        }
                    }
                }
            }

            return ErrorFlag;
        }

        /// <summary>
        /// Refreshes only the label text of custom slots 1 to 3 from the current definitions.
        /// Visibility and entered values are not changed, and definitions with any other zOrder are
        /// ignored.
        /// </summary>
        public void ReloadCustomFieldLabels()
        {
            var ocustomfields = _PropertyService.GetCustomFields();

            foreach (var _item in ocustomfields)
            {
                switch (_item.zOrder)
                {
                    case 1:
                        this.labelCustomField1.Content = _item.CustomField;
                        break;

                    case 2:
                        this.labelCustomField2.Content = _item.CustomField;
                        break;

                    case 3:
                        this.labelCustomField3.Content = _item.CustomField;
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Definitions are always fetched, but stored results only for a saved record; a new record
        /// shows empty boxes. Each definition with zOrder 1 to 3 makes its label and box visible.
        /// Its ID goes into the matching hidden label, and SaveCustomFields reads it back from
        /// there. No slot is hidden here.
        /// </summary>
        public void GetCustomFieldResults()
        {
            var ocustomfields = _PropertyService.GetCustomFields();
            var oresults = new List<BLL.ViewModel.CustomFieldResultsViewModel>();

            if (!String.IsNullOrEmpty(_PropertyID))
            {
                oresults = _PropertyService.GetCustomFieldResults(_PropertyID);
            }

            foreach (var _item in ocustomfields)
            {

                switch (_item.zOrder)
                {
                    case 1:
                        this.labelCustomField1.Visibility = System.Windows.Visibility.Visible;
                        this.textBoxCustomField1.Visibility = System.Windows.Visibility.Visible;

                        this.hiddenCustomField1.Content = _item.CustomFieldID;
                        this.labelCustomField1.Content = _item.CustomField;
                        // Takes the first result with the same zOrder, or "" when there is none;
                        // the two slots below work the same way.
                        this.textBoxCustomField1.Text = oresults.Where(x => x.zOrder == _item.zOrder).Select(x => x.Result).FirstOrDefault() ?? "";
                        break;

                    case 2:
                        this.labelCustomField2.Visibility = System.Windows.Visibility.Visible;
                        this.textBoxCustomField2.Visibility = System.Windows.Visibility.Visible;

                        this.hiddenCustomField2.Content = _item.CustomFieldID;
                        this.labelCustomField2.Content = _item.CustomField;
                        this.textBoxCustomField2.Text = oresults.Where(x => x.zOrder == _item.zOrder).Select(x => x.Result).FirstOrDefault() ?? "";
                        break;

                    case 3:
                        this.labelCustomField3.Visibility = System.Windows.Visibility.Visible;
                        this.textBoxCustomField3.Visibility = System.Windows.Visibility.Visible;

                        this.hiddenCustomField3.Content = _item.CustomFieldID;
                        this.labelCustomField3.Content = _item.CustomField;
                        this.textBoxCustomField3.Text = oresults.Where(x => x.zOrder == _item.zOrder).Select(x => x.Result).FirstOrDefault() ?? "";
                        break;

                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// A slot counts as defined when its label is visible, which GetCustomFieldResults sets.
        /// Each visible slot gives one result, with its definition ID parsed from the hidden label,
        /// the owner from _PropertyID, type "property" and a fixed zOrder. _PropertyID must hold a
        /// Guid string, or new Guid throws. The service is called only when at least one slot is
        /// visible.
        /// </summary>
        public void SaveCustomFields()
        {
            var ocustomfieldresults = new List<BLL.ViewModel.CustomFieldResultsViewModel>();

            if (this.labelCustomField1.Visibility == System.Windows.Visibility.Visible)
            {
                var _item = new BLL.ViewModel.CustomFieldResultsViewModel();
                _item.CustomFieldID = new Guid(this.hiddenCustomField1.Content.ToString());
                _item.ObjectIdentifier = new Guid(_PropertyID);
                _item.Result = this.textBoxCustomField1.Text;
                _item.ResultType = "property";
                _item.zOrder = 1;

                ocustomfieldresults.Add(_item);
            }

            if (this.labelCustomField2.Visibility == System.Windows.Visibility.Visible)
            {
                var _item = new BLL.ViewModel.CustomFieldResultsViewModel();
                _item.CustomFieldID = new Guid(this.hiddenCustomField2.Content.ToString());
                _item.ObjectIdentifier = new Guid(_PropertyID);
                _item.Result = this.textBoxCustomField2.Text;
                _item.ResultType = "property";
                _item.zOrder = 2;

                ocustomfieldresults.Add(_item);
            }

            if (this.labelCustomField3.Visibility == System.Windows.Visibility.Visible)
            {
                var _item = new BLL.ViewModel.CustomFieldResultsViewModel();
                _item.CustomFieldID = new Guid(this.hiddenCustomField3.Content.ToString());
                _item.ObjectIdentifier = new Guid(_PropertyID);
                _item.Result = this.textBoxCustomField3.Text;
                _item.ResultType = "property";
                _item.zOrder = 3;

                ocustomfieldresults.Add(_item);
            }

            if (ocustomfieldresults.Count > 0)
            {
                _PropertyService.SaveCustomFields(ocustomfieldresults, new Guid(_PropertyID));
            }
        }

        /// <summary>
        /// Unlike comboBoxState_SelectionChanged, this handler also reloads when the placeholder is
        /// chosen. It then calls LoadCounty(0), which filters the counties by state 0.
        /// </summary>
        private void comboBoxState_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            BLL.ViewModel.StateViewModel _state = (BLL.ViewModel.StateViewModel)comboBoxState.SelectedItem;
            LoadCounty(_state.StateID);
        }

        /// <summary>
        /// LoadDefaults changes _Property, then LoadData(_PropertyID, false) rebuilds every control
        /// from it without fetching again. Unsaved edits in the boxes are replaced, both for fields
        /// with defaults and for fields without them. For a new record with DefaultValues on,
        /// LoadData calls LoadDefaults a second time, which writes the same values again.
        /// </summary>
        private void buttonLoadDefaults_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to load the default values? Doing so will overwrite existing values.",
                "Default Values", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                try
                {
                    LoadDefaults();

                    LoadData(_PropertyID, false);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("There was an error while trying to load. Error: " + ex.Message, "Default Values", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }


        private void buttonCheckSpelling_Click(object sender, RoutedEventArgs e)
        {
            // Runs a full check on demand, whatever the AutoSpellCheck setting.
            checker.CheckContainer();
        }

        /// <summary>
        /// Forces any numeric longitude to be negative: 98.5 becomes -98.5, -98.5 stays -98.5, and
        /// 0 stays 0. Running it again on the result gives the same value, so the reassignment
        /// settles. Non-numeric text is left as typed.
        /// </summary>
        private void textBoxLongitude_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (Information.IsNumeric(textBoxLongitude.EditValue))
            {
                textBoxLongitude.EditValue = Math.Abs(Convert.ToDecimal(textBoxLongitude.EditValue)) * -1;
            }
        }
    }
}
