/*
 * Edits one stored set of default values. LoadData reads the values through DefaultValueService,
 * falling back to an empty DefaultViewModel, and copies each field into its editor. It also fills
 * six lookup combo boxes, each headed by a placeholder item at index 0. SaveData reads the editors
 * back into the same _DefaultValues instance and hands it to the service. The bLoad flag stays
 * raised for the whole of LoadData, so the damage-cause handler does nothing while combos are
 * filled; changing the state reloads the county combo, and a DevExpress spell checker built from
 * embedded OpenOffice-format en-US dictionaries checks the editors on demand.
 */
using BLL.Service;
using BLL.Util;
using BLL.ViewModel;
using DevExpress.Xpf.SpellChecker;
using DevExpress.XtraSpellChecker;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using garvoBex.Properties;

namespace garvoBex.Tools.DefaultValues
{
    /// <summary>
    /// Interaction logic for CreateDefaultValues.xaml
    /// </summary>
    public partial class CreateDefaultValues : UserControl
    {
        /// <summary>
        /// Re-raised from the spell checker's AfterCheck with the checker's own sender and
        /// arguments, so a host can react after a spelling pass finishes.
        /// </summary>
        public event AfterCheckEventHandler AfterCheck;
        public StopCheckingReason Reason { get; }

        private BLL.Service.DefaultValueService _DefaultValueService = new BLL.Service.DefaultValueService();
        private UserDefaultViewService _UserDefaultViewService = new UserDefaultViewService();

        /// <summary>
        /// The single model shared by load and save: LoadData replaces it, the Load* helpers read
        /// it to preselect items, and SaveData overwrites its fields and sends it back to the
        /// service.
        /// </summary>
        private DefaultViewModel _DefaultValues;
        private UserDefaultViewModel _UserDefaultViewModel;
        private DevExpress.Xpf.SpellChecker.SpellChecker checker;

        public CreateDefaultValues()
        {
            this.InitializeComponent();
            // Builds the checker once per control; SaveData and the spell-check button both call
            // it, so it must exist before either can run.
            LoadSpellChecker();
        }
        private void LoadSpellChecker()
        {
            checker = new DevExpress.Xpf.SpellChecker.SpellChecker();
            this.InitializeComponent();
            // Both streams are looked up by manifest resource name, so the dictionary files must
            // be embedded under exactly these names; a name that is not found yields a null
            // stream.
            var ascii = Assembly.GetExecutingAssembly().GetManifestResourceStream("garvoBex.Dictionaries.en_US.en_US.dic");
            var affix = Assembly.GetExecutingAssembly().GetManifestResourceStream("garvoBex.Dictionaries.en_US.en_US.aff");
            var dictionary = new DevExpress.XtraSpellChecker.SpellCheckerOpenOfficeDictionary();
            dictionary.LoadFromStream(ascii, affix, null);
            // The streams are only read during LoadFromStream and are released straight after; the
            // null-conditional skips a resource that was not found.
            ascii?.Dispose();
            affix?.Dispose();

            CultureInfo culture = new CultureInfo("en-US");

            dictionary.Culture = culture;
            this.checker.Dictionaries.Add(dictionary);
            // Forwards every completed check to this control's AfterCheck; ?.Invoke does nothing
            // when nobody has subscribed.
            this.checker.AfterCheck += (sender, e) => this.AfterCheck?.Invoke(sender, e);
            // OnDemand means text is checked only when CheckContainer is called, from SaveData or
            // the spell-check button, not while the user types.
            checker.SpellCheckMode = DevExpress.XtraSpellChecker.SpellCheckMode.OnDemand;
            checker.SpellingFormType = DevExpress.XtraSpellChecker.SpellingFormType.Outlook;
            // Tells CheckContainer to check the editors inside this control.
            checker.ParentContainer = this;
        }
        #region Methods

        /// <summary>
        /// Loads the data.
        /// </summary>
        /// <param name="clearData">If set to <c>true</c>, the form is filled with empty default values.</param>
        public void LoadData(bool clearData = false)
        {
            // Raised before any combo is filled, so comboBoxDamageCause_SelectedIndexChanged
            // returns early while SelectedIndex is being set from code.
            bLoad = true;

            _UserDefaultViewModel = _UserDefaultViewService.GetUserDefaults();
            // A null result from the service becomes an empty model, so the field reads below and
            // the Load* helpers never dereference a null _DefaultValues.
            _DefaultValues = _DefaultValueService.GetDefaultValues() ?? new DefaultViewModel();

            if (clearData)
            {
                // Clearing only swaps in an empty model for display; nothing is saved or deleted
                // until SaveData or the delete button runs.
                this._DefaultValues = new DefaultViewModel();
            }

            // Load Form Values
            textBoxCity.EditValue = _DefaultValues.City;
            textBoxZip.EditValue = _DefaultValues.Zip;
            textYearOfConstruction.EditValue = _DefaultValues.YearOfConstruction;
            textDatum.EditValue = _DefaultValues.Datum;

            // Load Structural Values
            datePickerDamage.EditValue = _DefaultValues.DateDamagedOccurred;
            datePickerCostDataDate.EditValue = _DefaultValues.CostDataDate;
            textBoxGeoAdjust.EditValue = _DefaultValues.LocalMultiplier;
            textBoxInspectorName.EditValue = _DefaultValues.InspectedBy;
            textBoxInspectorPhone.EditValue = _DefaultValues.InspectedPhone;
            datePickerInspection.EditValue = _DefaultValues.DateOfInspection;
            textBoxCostDataReference.EditValue = _DefaultValues.CostDataRef;

            // Load Location Values
            textBoxCommunityName.EditValue = _DefaultValues.NFIPCommunityName;
            textBoxCommunityID.EditValue = _DefaultValues.NFIPCommunityID;
            textBoxFIRMpanelNumber.EditValue = _DefaultValues.FirmPanelNumber;
            datePickerFIRMpanel.EditValue = _DefaultValues.DateOfFirmPanel;
            textBoxCommunityInfo.EditValue = _DefaultValues.CommunityUse;
            textBoxBFE.EditValue = _DefaultValues.BFE;

            // Load Damage Values
            textDuration.EditValue = _DefaultValues.DurationOfFlood;
            textBoxBaseCost.EditValue = _DefaultValues.BaseCost;

            // Load Dropdowns

            // Damage Cause
            LoadCauseOfDamage();

            // FIRM Zone
            LoadFIRMZone();

            // Regulatory Flood
            LoadFloodway();

            // Suffix
            LoadFirmSuffix();

            // Duration Units
            LoadDurationUnits();

            //States
            LoadStates();

            // The flood rule is applied here because bLoad suppresses the change handler during
            // loading. Example: a cause whose text contains "Flood" in any case (via ToLower)
            // enables both duration editors. The placeholder "Make Selection..." contains no
            // "flood", so it disables them and resets the unit to its placeholder.
            if (comboBoxDamageCause.Text.ToLower().Contains("flood"))
            {
                textDuration.IsEnabled = true;
                comboBoxFloodDuration.IsEnabled = true;
            }
            else
            {
                // Blanks the duration so a non-flood cause does not carry a duration into
                // SaveData; index 0 of the unit combo is its placeholder.
                textDuration.EditValue = string.Empty;
                comboBoxFloodDuration.SelectedIndex = 0;
                textDuration.IsEnabled = false;
                comboBoxFloodDuration.IsEnabled = false;
            }

            //Turn Off Load Flag.
            bLoad = false;
        }

        /// <summary>
        /// Loads the cause of damage.
        /// </summary>
        private void LoadCauseOfDamage()
        {
            // Each Load* helper follows the same steps: fetch the list, insert a placeholder with
            // ID 0 at index 0, bind it, select the placeholder, then select the saved item if it
            // is found.
            List<LookupViewModel> lookups = LookupViewService.GetLookup(3);
            LookupViewModel l = new LookupViewModel();
            l.LookupID = 0;
            l.LookupFieldName = "Make Selection...";
            lookups.Insert(0, l);
            comboBoxDamageCause.ItemsSource = lookups;
            comboBoxDamageCause.DisplayMember = "LookupFieldName";
            comboBoxDamageCause.ValueMember = "LookupID";
            comboBoxDamageCause.SelectedIndex = 0;


            // The saved cause is a string, so IDs are compared as text. FindIndex returns -1 when
            // nothing matches, and index > 0 also rules out the placeholder. For example, a stored
            // "0" matches the placeholder at index 0, and the placeholder simply stays selected.
            int index = lookups.FindIndex(x => x.LookupID.ToString() == _DefaultValues.CauseOfDamage);
            if (index > 0)
            {
                comboBoxDamageCause.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Loads the FIRM zone.
        /// </summary>
        private void LoadFIRMZone()
        {
            List<LookupViewModel> lookups = LookupViewService.GetLookup((int)LookupType.FirmPanelZone);
            LookupViewModel l = new LookupViewModel();
            l.LookupID = 0;
            l.LookupFieldName = "Make Selection...";
            lookups.Insert(0, l);
            comboBoxFIRMzone.ItemsSource = lookups;
            comboBoxFIRMzone.DisplayMember = "LookupFieldName";
            comboBoxFIRMzone.ValueMember = "LookupID";
            comboBoxFIRMzone.SelectedIndex = 0;

            // FirmZone is a nullable int; when unset, ToString gives an empty string and the
            // lookup search is skipped.
            if (!string.IsNullOrEmpty(_DefaultValues.FirmZone.ToString()))
            {
                int index = lookups.FindIndex(x => x.LookupID.ToString() == (_DefaultValues.FirmZone.ToString()));
                if (index > 0)
                {
                    comboBoxFIRMzone.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Loads the floodway.
        /// </summary>
        private void LoadFloodway()
        {
            List<LookupViewModel> lookups = LookupViewService.GetLookup((int)LookupType.Floodway);
            LookupViewModel l = new LookupViewModel();
            l.LookupID = 0;
            l.LookupFieldName = "Make Selection...";
            lookups.Insert(0, l);
            comboBoxRegFloodway.ItemsSource = lookups;
            comboBoxRegFloodway.DisplayMember = "LookupFieldName";
            comboBoxRegFloodway.ValueMember = "LookupID";
            comboBoxRegFloodway.SelectedIndex = 0;

            // RegulatoryFloodway is a nullable int as well; when unset, ToString gives "", which
            // matches no ID, so the placeholder stays selected.
            int index = lookups.FindIndex(x => x.LookupID.ToString() == _DefaultValues.RegulatoryFloodway.ToString());
            if (index > 0)
            {
                comboBoxRegFloodway.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Loads the firm suffix.
        /// </summary>
        private void LoadFirmSuffix()
        {
            List<LookupViewModel> lookups = LookupViewService.GetAlphabetList();
            LookupViewModel l = new LookupViewModel();
            l.LookupID = 0;
            l.LookupFieldName = "Make Selection...";
            lookups.Insert(0, l);
            comboBoxSuffix.ItemsSource = lookups;
            comboBoxSuffix.DisplayMember = "LookupFieldName";
            comboBoxSuffix.ValueMember = "LookupID";
            comboBoxSuffix.SelectedIndex = 0;

            // Suffix is matched by display text rather than by ID, because SaveData stores the
            // chosen item's LookupFieldName.
            int index = lookups.FindIndex(x => x.LookupFieldName.ToString() == (_DefaultValues.Suffix));
            if (index > 0)
            {
                comboBoxSuffix.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Loads the duration units.
        /// </summary>
        private void LoadDurationUnits()
        {
            List<LookupViewModel> lookups = LookupViewService.GetLookup(21);
            LookupViewModel l = new LookupViewModel();
            l.LookupID = 0;
            l.LookupFieldName = "Make Selection...";
            lookups.Insert(0, l);
            comboBoxFloodDuration.ItemsSource = lookups;
            comboBoxFloodDuration.DisplayMember = "LookupFieldName";
            comboBoxFloodDuration.ValueMember = "LookupID";
            comboBoxFloodDuration.SelectedIndex = 0;

            // SaveData stores an empty string when no unit is chosen. That value passes this null
            // check but matches no ID string, so the placeholder remains selected.
            if (_DefaultValues.DurationOfFloodUnit != null)
            {
                int index = lookups.FindIndex(x => x.LookupID.ToString() == _DefaultValues.DurationOfFloodUnit.ToString());
                if (index > 0)
                {
                    comboBoxFloodDuration.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Loads the states.
        /// </summary>
        private void LoadStates()
        {
            List<StateViewModel> lookups = LookupViewService.GetAllStates();
            StateViewModel l = new StateViewModel();
            l.StateID = 0;
            l.State = "Make Selection...";
            lookups.Insert(0, l);
            textBoxState.ItemsSource = lookups;
            textBoxState.DisplayMember = "State";
            textBoxState.ValueMember = "StateID";
            textBoxState.SelectedIndex = 0;

            // StateID is compared directly with the nullable State, so a null State matches
            // nothing. LoadCounty runs here only when a saved state is found among the real
            // entries.
            int index = lookups.FindIndex(x => x.StateID == _DefaultValues.State);
            if (index > 0)
            {
                textBoxState.SelectedIndex = index;

                //load the counties of the selected state.
                LoadCounty(Convert.ToInt32(_DefaultValues.State));
            }
        }

        /// <summary>
        /// Loads the county.
        /// </summary>
        /// <param name="StateId">The state identifier.</param>
        private void LoadCounty(int StateId)
        {
            // Detaches the previous county list before the new one is bound.
            comboBoxCounty.ItemsSource = null;
            comboBoxCounty.Items.Clear();

            // Loads every county and filters by state in memory. A state ID with no counties
            // leaves only the placeholder, labelled "Select a State First".
            List<CountyViewModel> lookups = LookupViewService.GetAllCounties().Where(x => x.StateID == StateId).ToList();
            CountyViewModel l = new CountyViewModel();
            l.CountyID = 0;

            if (lookups.Count == 0)
                l.County = "Select a State First";
            else
                l.County = "Make Selection...";

            lookups.Insert(0, l);
            comboBoxCounty.ItemsSource = lookups;
            comboBoxCounty.DisplayMember = "County";
            comboBoxCounty.ValueMember = "CountyID";
            comboBoxCounty.SelectedIndex = 0;

            // Preselects the saved county only if it is in the chosen state's list. After the
            // state changes, a county from another state is not found and the placeholder stays.
            int index = lookups.FindIndex(x => x.CountyID == _DefaultValues.County);
            if (index > 0)
            {
                comboBoxCounty.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Saves the data.
        /// </summary>
        public void SaveData()
        {
            try
            {
                // With AutoSpellCheck on, a spelling pass runs before the values are read back
                // from the editors.
                if (Settings.Default.AutoSpellCheck)
                {
                    checker.CheckContainer();
                }
                // Writes into the instance that LoadData set, so SaveData relies on LoadData
                // having run first.
                _DefaultValues.City = textBoxCity.Text;
                _DefaultValues.Zip = textBoxZip.Text;
                _DefaultValues.YearOfConstruction = textYearOfConstruction.Text;
                _DefaultValues.Datum = textDatum.Text;

                _DefaultValues.DateDamagedOccurred = datePickerDamage.Text;
                _DefaultValues.CostDataDate = datePickerCostDataDate.Text;
                _DefaultValues.LocalMultiplier = textBoxGeoAdjust.Text;
                _DefaultValues.InspectedBy = textBoxInspectorName.Text;
                _DefaultValues.InspectedPhone = textBoxInspectorPhone.Text;
                _DefaultValues.DateOfInspection = datePickerInspection.Text;
                _DefaultValues.CostDataRef = textBoxCostDataReference.Text;

                _DefaultValues.NFIPCommunityName = textBoxCommunityName.Text;
                _DefaultValues.NFIPCommunityID = textBoxCommunityID.Text;
                _DefaultValues.FirmPanelNumber = textBoxFIRMpanelNumber.Text;

                _DefaultValues.DateOfFirmPanel = datePickerFIRMpanel.Text;
                _DefaultValues.CommunityUse = textBoxCommunityInfo.Text;
                _DefaultValues.BFE = textBoxBFE.Text; ;

                _DefaultValues.DurationOfFlood = textDuration.Text;
                // An empty base cost becomes null. Other text goes through Convert.ToDecimal using
                // the current culture, and text it cannot parse throws a FormatException, which
                // the catch below reports.
                _DefaultValues.BaseCost = string.IsNullOrEmpty(textBoxBaseCost.Text) ? (decimal?)null : Convert.ToDecimal(textBoxBaseCost.Text);

                // Index 0 is the placeholder, so anything below 1 (the placeholder, or -1 for no
                // selection) stores a "nothing chosen" value. These values differ by field: cause
                // becomes null, unit becomes an empty string, suffix becomes "", and the ID fields
                // below become null. The Load* helpers match against exactly these forms.
                _DefaultValues.CauseOfDamage = comboBoxDamageCause.SelectedIndex < 1 ? null : (comboBoxDamageCause.SelectedItem as LookupViewModel).LookupID.ToString();
                _DefaultValues.DurationOfFloodUnit = comboBoxFloodDuration.SelectedIndex < 1 ? string.Empty : (comboBoxFloodDuration.SelectedItem as LookupViewModel).LookupID.ToString();
                _DefaultValues.Suffix = comboBoxSuffix.SelectedIndex < 1 ? "" : (comboBoxSuffix.SelectedItem as LookupViewModel).LookupFieldName;

                _DefaultValues.FirmZone = comboBoxFIRMzone.SelectedIndex >= 1 ? (int?)(comboBoxFIRMzone.SelectedItem as LookupViewModel).LookupID : null;
                _DefaultValues.RegulatoryFloodway = comboBoxRegFloodway.SelectedIndex >= 1 ? (int?)(comboBoxRegFloodway.SelectedItem as LookupViewModel).LookupID : null;

                _DefaultValues.State = textBoxState.SelectedIndex >= 1 ? (int?)(textBoxState.SelectedItem as StateViewModel).StateID : null;
                _DefaultValues.County = comboBoxCounty.SelectedIndex >= 1 ? (int?)(comboBoxCounty.SelectedItem as CountyViewModel).CountyID : null;

                // Reached only if every step above succeeded; any exception, from the spell check
                // through the service call, skips the success message and shows its own text
                // instead.
                _DefaultValueService.SaveDefaultValues(_DefaultValues);
                MessageBox.Show("Default Values were saved successfully.", "Default Values", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error while trying to save. Error: " + ex.Message, "Default Values", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Runs on every change of state selection, including a return to the placeholder, whose
        /// StateID of 0 is passed to LoadCounty.
        /// </summary>
        private void textBoxState_SelectedIndexChanged_1(object sender, RoutedEventArgs e)
        {
            //if a state is selected, load counties
            LoadCounty(Convert.ToInt32((this.textBoxState.SelectedItem as StateViewModel).StateID));

        }

        /// <summary>
        /// After deleting, LoadData reloads from the service; if the service then returns null, the
        /// empty-model fallback shows blank fields.
        /// </summary>
        private void buttonDelete_Click(object sender, RoutedEventArgs ex)
        {
            try
            {
                this._DefaultValueService.DeleteDefaultValues();
                LoadData();

                MessageBox.Show("Default Values were deleted successfully.", "Default Values", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex1)
            {
                MessageBox.Show("There was an error while trying to delete. Error: " + ex1.Message, "Default Values", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void buttonSave_Click(object sender, RoutedEventArgs ex)
        {
            SaveData();
        }

        /// <summary>
        /// Shows empty defaults without touching storage; the stored values come back on the next
        /// LoadData unless Save is pressed first.
        /// </summary>
        private void buttonClear_Click(object sender, RoutedEventArgs ex)
        {
            try
            {
                LoadData(true);
                MessageBox.Show("Default Values were cleared successfully.", "Default Values", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex1)
            {
                MessageBox.Show("There was an error while trying to clear. Error: " + ex1.Message, "Default Values", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs a spelling pass whatever the AutoSpellCheck setting is.
        /// </summary>
        private void buttonCheckSpelling_Click(object sender, RoutedEventArgs e)
        {
            checker.CheckContainer();
        }

        /// <summary>
        /// Applies the same flood rule as the end of LoadData, this time when the user picks a
        /// cause.
        /// </summary>
        private void comboBoxDamageCause_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // if we're loading, don't:
            if (bLoad) return;

            // Flood related stuff
            if (comboBoxDamageCause.Text.ToLower().Contains("flood"))
            {
                textDuration.IsEnabled = true;
                comboBoxFloodDuration.IsEnabled = true;
            }
            else
            {
                textDuration.EditValue = string.Empty;
                comboBoxFloodDuration.SelectedIndex = 0;
                textDuration.IsEnabled = false;
                comboBoxFloodDuration.IsEnabled = false;
            }
        }

        /// <summary>
        /// True only for the span of LoadData; read by comboBoxDamageCause_SelectedIndexChanged to
        /// ignore changes made from code.
        /// </summary>
        private bool bLoad;
        #endregion
    }
}
