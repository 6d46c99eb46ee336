/*
 * A WPF user control for the address tab of an assessment: property location, owner address,
 * mailing address and up to three custom fields. LoadData copies values from the shared
 * _Assessment model into the editors. It fills the state, county and street-suffix combos, each
 * with a placeholder at index 0. SaveData copies the editor values back into the model and, unless
 * told not to, persists them through AssessmentService. The caller must set _Assessment's
 * Inspection and Structure before LoadData, because the IDs captured there are what SaveData
 * writes back. ShowErrorIcons marks fields with validation pins.
 */
using BLL.Util;
using BLL.ViewModel;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace garvoBex.Assessment
{
    /// <summary>
    /// Interaction logic for ucAddress.xaml
    /// </summary>
    public partial class ucAddress : UserControl
    {
        /// <summary>
        /// Persists the address tab and reads and writes the custom field definitions and results
        /// for this control.
        /// </summary>
        public BLL.Service.AssessmentService _AssessmentService = new BLL.Service.AssessmentService();
        /// <summary>
        /// Callers may replace this model or its parts before LoadData; SaveData writes the edited
        /// values back into whatever instance is here at that time.
        /// </summary>
        public AssessmentViewModel _Assessment = new AssessmentViewModel();
        /// <summary>
        /// Static, so every ucAddress instance shares them; the most recent LoadData on any
        /// instance decides which IDs the next SaveData restores into the model.
        /// </summary>
        private static Guid _AssessmentID, _PropertyID;
        

        public ucAddress()
        {
          
            InitializeComponent();
            // Starts with every error image hidden, so none shows until ShowErrorIcons is called
            // with validation results.
            HideErrorIcons();

            // Gives LoadData and SaveData non-null Inspection and Structure objects to read and
            // write even if the caller never assigns its own.
            _Assessment.Inspection = new BLL.ViewModel.InspectionViewModel();
            _Assessment.Structure = new BLL.ViewModel.StructureViewModel();

        }

        private void HideErrorIcons()
        {
            // Only direct children of gridMain are visited, and only elements whose runtime type
            // name is exactly Image, so images nested in inner panels stay as they are.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(gridMain); i++)
            {
                var Child = (Visual)System.Windows.Media.VisualTreeHelper.GetChild(gridMain, i);
                if (Child.GetType().Name.ToLower() == "image")
                {
                    Image img = (System.Windows.Controls.Image)Child;
                    img.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        public void ShowErrorIcons(List<ValidationRuleViewModel> validations)
        {
            // Clears pins from any earlier validation pass so only the current rules show.
            HideErrorIcons();
            foreach (var val in validations.Where(x => x.TabName == "Address"))
            {
                try
                {
                    // Each control's pin is an Image named "image" plus the rule's ControlName,
                    // e.g. ControlName "Zip" looks up "imageZip"; if no such element exists the
                    // cast result is null, the next line throws, and the catch below skips that
                    // rule.
                    Image img = (Image)gridMain.FindName("image" + val.ControlName);
                    img.ToolTip = val.PinMessage;
                    img.Visibility = System.Windows.Visibility.Visible;
                    // The suggestion icon is the default; the colour checks below may replace it.
                    img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "/images/ErrorSuggestion_metro.ico"));
                    if (val.PinColor.ToLower().Contains("red"))
                    {
                        img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "/images/ErrorStop_metro.ico"));
                    }
                    // Checked after red, so a PinColor containing both words ends with the warning
                    // icon; any other colour keeps the suggestion icon.
                    if (val.PinColor.ToLower().Contains("yellow"))
                    {
                        img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "/images/ErrorWarning_metro.ico"));
                    }
                }
                catch (Exception) { }

            }
        }

        public void LoadData()
        {
            // Captured into the static IDs so SaveData can put them back even if the model's IDs
            // change in between.
            _AssessmentID = _Assessment.Inspection.AssessmentID;
            _PropertyID = _Assessment.Structure.PropertyID;

            // States are loaded before the text fields; a saved state also loads its county list
            // here, so the county combo is filled before the user sees the tab.
            LoadStates();
            LoadStreetSuffix();

            /* CUSTOM FIELDS */
            GetCustomFieldResults();


            textBoxSubdivision.Text = _Assessment.Structure.Subdivision;
            textBoxParcelNumber.Text = _Assessment.Structure.ParcelNumber;
            textBoxLotNumber.Text = _Assessment.Structure.LotNumber;
            // FirstFloorElevation is nullable (SaveData assigns null to it), and a null nullable
            // value prints as an empty string, so the box is blank rather than showing zero; the
            // same holds for latitude and longitude.
            textBoxElevation.Text = _Assessment.Structure.FirstFloorElevation.ToString();
            textBoxDatum.Text = _Assessment.Structure.Datum;
            textBoxCommunityID.Text = string.IsNullOrEmpty(_Assessment.Structure.NFIPCID) ? "" : _Assessment.Structure.NFIPCID.ToString();
            textBoxCommunityName.Text = _Assessment.Structure.NFIPCommunityName;
            textBoxLatitude.Text = _Assessment.Structure.Latitude.ToString();
            textBoxLongitude.Text = _Assessment.Structure.Longitude.ToString();

            textBoxFirstName.EditValue = _Assessment.Structure.OwnerFirstName;
            textBoxLastName.Text = _Assessment.Structure.OwnerLastName;
            textBoxStreetNumber.Text = _Assessment.Structure.StreetNumber;
            textBoxStreetName.Text = _Assessment.Structure.StreetName;
            textBoxCity.Text = _Assessment.Structure.City;
            textBoxZip.Text = _Assessment.Structure.ZipCode;
            textBoxPhone.Text = _Assessment.Structure.PhoneNumber;
            textBoxCell.Text = _Assessment.Structure.CellPhone;


            textBoxMailingFirstName.Text = _Assessment.Structure.MailingOwnerFirstName;
            textBoxMailingLastName.Text = _Assessment.Structure.MailingOwnerLastName;
            textBoxMailingStreetNumber.Text = _Assessment.Structure.MailingStreetNumber;
            textBoxMailingStreetName.Text = _Assessment.Structure.MailingStreetName;
            textBoxMailingCity.Text = _Assessment.Structure.MailingCity;
            textBoxMailingZip.Text = _Assessment.Structure.MailingZipCode;
            textBoxMailingPhone.Text = _Assessment.Structure.MailingPhoneNumber;
            textBoxCareOf.Text = _Assessment.Structure.MailingCareOf;
        }

        private void LoadStreetSuffix()
        {
            // Suffixes are sorted by display name, then a placeholder with LookupID 0 is put in
            // front, so list positions from 1 up are real suffixes.
            List<LookupViewModel> DS = BLL.Service.LookupViewService.GetLookup((int)LookupType.Suffix, false).OrderBy(x => x.LookupFieldName).ToList();

            LookupViewModel LV = new LookupViewModel();
            LV.LookupID = 0;
            LV.LookupFieldName = "Make Selection...";
            DS.Insert(0, LV);

            comboBoxStreetSuffix.ItemsSource = DS;
            comboBoxStreetSuffix.DisplayMember = "LookupFieldName";
            comboBoxStreetSuffix.ValueMember = "LookupID";
            comboBoxStreetSuffix.SelectedIndex = 0;

            // FindIndex gives -1 when the saved ID is absent and 0 when it equals the
            // placeholder's 0; both leave the placeholder selected. E.g. for [Make Selection...,
            // Ave, St] and a saved ID matching St, index is 2.
            int index = DS.FindIndex(x => x.LookupID == _Assessment.Structure.StreetSuffixID);

            if (index > 0)
            {
                comboBoxStreetSuffix.SelectedIndex = index;
            }

            //Mailing Address
            comboBoxMailingStreetSuffix.ItemsSource = DS;
            // The mailing combo is bound to the same list instance as the main one, so equal
            // indexes mean equal suffixes, which the same-address checkbox relies on.
            comboBoxMailingStreetSuffix.DisplayMember = "LookupFieldName";
            comboBoxMailingStreetSuffix.ValueMember = "LookupID";
            comboBoxMailingStreetSuffix.SelectedIndex = 0;

            int index1 = DS.FindIndex(x => x.LookupID == _Assessment.Structure.MailingStreetSuffixID);
            if (index1 > 0)
            {
                comboBoxMailingStreetSuffix.SelectedIndex = index1;
            }
        }

        private void LoadStates()
        {
            // Same placeholder pattern as the suffix list, with StateID 0 at index 0; the one list
            // is shared by the main and mailing state combos.
            List<StateViewModel> DS = BLL.Service.LookupViewService.GetAllStates();
            StateViewModel LV = new StateViewModel();
            LV.StateID = 0;
            LV.State = "Make Selection...";
            DS.Insert(0, LV);

            textBoxState.ItemsSource = DS;
            textBoxState.DisplayMember = "State";
            textBoxState.ValueMember = "StateID";
            textBoxState.SelectedIndex = 0;

            int index2 = DS.FindIndex(x => x.StateID == _Assessment.Structure.StateID);

            if (index2 > 0)
            {
                // The county list is loaded only for a saved state found past the placeholder;
                // otherwise the county combo keeps whatever it had.
                textBoxState.SelectedIndex = index2;
                LoadCounty(Convert.ToInt32(_Assessment.Structure.StateID));
            }

            //Mailing Address
            comboBoxMailingState.ItemsSource = DS;
            comboBoxMailingState.DisplayMember = "State";
            comboBoxMailingState.ValueMember = "StateID";
            comboBoxMailingState.SelectedIndex = 0;

            int index3 = DS.FindIndex(x => x.StateID == _Assessment.Structure.MailingStateID);

            if (index3 > 0)
            {
                comboBoxMailingState.SelectedIndex = index3;
                LoadMailingCounty(Convert.ToInt32(_Assessment.Structure.MailingStateID));
            }
        }

        private void LoadCounty(int StateId)
        {
            // Unbinds the old list and empties the items before binding a fresh list for the new
            // state.
            comboBoxCounty.ItemsSource = null;
            comboBoxCounty.Items.Clear();

            // All counties are fetched and filtered in memory by StateID; StateId 0, from the
            // state placeholder, matches only counties whose StateID is 0.
            List<CountyViewModel> DS = BLL.Service.LookupViewService.GetAllCounties(0).Where(x => x.StateID == StateId).ToList();
            CountyViewModel LV = new CountyViewModel();
            LV.CountyID = 0;
            // The placeholder wording depends on the match count: no counties for the state gives
            // "Select a State First", otherwise "Make Selection...".
            if (DS.Count == 0)
            {
                LV.County = "Select a State First";
            }
            else
            {
                LV.County = "Make Selection...";
            }
            DS.Insert(0, LV);

            comboBoxCounty.ItemsSource = DS;
            comboBoxCounty.DisplayMember = "County";
            comboBoxCounty.ValueMember = "CountyID";
            comboBoxCounty.SelectedIndex = 0;

            // Preselects the saved county only if it belongs to the loaded state's list; a county
            // saved under another state leaves the placeholder selected.
            int index = DS.FindIndex(x => x.CountyID == _Assessment.Structure.CountyID);

            if (index > 0)
            {
                comboBoxCounty.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Same steps as LoadCounty, but fills the mailing county combo and preselects
        /// MailingCountyID.
        /// </summary>
        private void LoadMailingCounty(int StateId)
        {
            comboBoxMailingCounty.ItemsSource = null;
            comboBoxMailingCounty.Items.Clear();

            List<CountyViewModel> DS = BLL.Service.LookupViewService.GetAllCounties(0).Where(x => x.StateID == StateId).ToList();
            CountyViewModel LV = new CountyViewModel();
            LV.CountyID = 0;
            if (DS.Count == 0)
            {
                LV.County = "Select a State First";
            }
            else
            {
                LV.County = "Make Selection...";
            }
            DS.Insert(0, LV);

            comboBoxMailingCounty.ItemsSource = DS;
            comboBoxMailingCounty.DisplayMember = "County";
            comboBoxMailingCounty.ValueMember = "CountyID";
            comboBoxMailingCounty.SelectedIndex = 0;

            int index = DS.FindIndex(x => x.CountyID == _Assessment.Structure.MailingCountyID);

            if (index > 0)
            {
                comboBoxMailingCounty.SelectedIndex = index;
            }
        }

        /// <summary>
        /// With writeToDb false only the in-memory model is updated, so a caller can gather the
        /// tab's values without saving them.
        /// </summary>
        public void SaveData(bool writeToDb = true)
        {
            // Restores the IDs captured by the last LoadData before the field values are copied.
            _Assessment.Inspection.AssessmentID = _AssessmentID;
            _Assessment.Structure.PropertyID = _PropertyID;

            _Assessment.Structure.Subdivision = textBoxSubdivision.Text;
            _Assessment.Structure.ParcelNumber = textBoxParcelNumber.Text;
            _Assessment.Structure.LotNumber = textBoxLotNumber.Text;
            // An empty box stores null; any other text goes through Convert.ToDecimal with the
            // current culture, and text that is not a number throws FormatException out of
            // SaveData.
            _Assessment.Structure.FirstFloorElevation = !String.IsNullOrEmpty(textBoxElevation.Text) ? Convert.ToDecimal(textBoxElevation.Text) : (decimal?)null;
            _Assessment.Structure.Datum = textBoxDatum.Text;
            // Null and empty text are both stored as an empty string, never null.
            _Assessment.Structure.NFIPCID = string.IsNullOrEmpty(textBoxCommunityID.Text) ? "" : textBoxCommunityID.Text;
            _Assessment.Structure.NFIPCommunityName = textBoxCommunityName.Text;
            _Assessment.Structure.Latitude = !String.IsNullOrEmpty(textBoxLatitude.Text) ? Convert.ToDecimal(textBoxLatitude.Text) : (decimal?)null; ;
            _Assessment.Structure.Longitude = !String.IsNullOrEmpty(textBoxLongitude.Text) ? Convert.ToDecimal(textBoxLongitude.Text) : (decimal?)null;

            //Main Address
            _Assessment.Structure.OwnerFirstName = textBoxFirstName.Text;
            _Assessment.Structure.OwnerLastName = textBoxLastName.Text;
            _Assessment.Structure.StreetNumber = textBoxStreetNumber.Text;
            _Assessment.Structure.StreetName = textBoxStreetName.Text;
            _Assessment.Structure.City = textBoxCity.Text;
            // Hyphens are removed, so "12345-6789" is stored as "123456789"; a null Text is stored
            // as "".
            _Assessment.Structure.ZipCode = textBoxZip.Text == null ? "" : textBoxZip.Text.ToString().Replace("-", "");
            _Assessment.Structure.PhoneNumber = textBoxPhone.Text;
            _Assessment.Structure.CellPhone = textBoxCell.Text;

            // Index 0 is the placeholder, so it stores null; from index 1 up the ID is taken from
            // the selected item. The same rule applies to every combo below.
            if (comboBoxStreetSuffix.SelectedIndex >= 1)
            {
                _Assessment.Structure.StreetSuffixID = ((BLL.ViewModel.LookupViewModel)comboBoxStreetSuffix.SelectedItemValue).LookupID;
            }
            else
            {
                _Assessment.Structure.StreetSuffixID = null;
            }


            if (textBoxState.SelectedIndex >= 1)
            {
                _Assessment.Structure.StateID = ((BLL.ViewModel.StateViewModel)(textBoxState.SelectedItemValue)).StateID;
            }
            else
            {
                _Assessment.Structure.StateID = null;
            }


            if (comboBoxCounty.SelectedIndex >= 1)
            {
                _Assessment.Structure.CountyID = ((BLL.ViewModel.CountyViewModel)(comboBoxCounty.SelectedItemValue)).CountyID;
            }
            else
            {
                _Assessment.Structure.CountyID = null;
            }

            //Mailing Address
            _Assessment.Structure.MailingOwnerFirstName = textBoxMailingFirstName.Text;
            _Assessment.Structure.MailingOwnerLastName = textBoxMailingLastName.Text;
            _Assessment.Structure.MailingStreetNumber = textBoxMailingStreetNumber.Text;
            _Assessment.Structure.MailingStreetName = textBoxMailingStreetName.Text;
            _Assessment.Structure.MailingCity = textBoxMailingCity.Text;
            _Assessment.Structure.MailingZipCode = textBoxMailingZip.Text == null ? "" : textBoxMailingZip.Text.Replace("-", "");
            _Assessment.Structure.MailingPhoneNumber = textBoxMailingPhone.Text;
            _Assessment.Structure.MailingCareOf = textBoxCareOf.Text;

            if (comboBoxMailingStreetSuffix.SelectedIndex >= 1)
            {
                _Assessment.Structure.MailingStreetSuffixID = ((BLL.ViewModel.LookupViewModel)(comboBoxMailingStreetSuffix.SelectedItemValue)).LookupID;
            }
            else
            {
                _Assessment.Structure.MailingStreetSuffixID = null;
            }

            if (comboBoxMailingState.SelectedIndex >= 1)
            {
                _Assessment.Structure.MailingStateID = ((BLL.ViewModel.StateViewModel)(comboBoxMailingState.SelectedItemValue)).StateID;
            }
            else
            {
                _Assessment.Structure.MailingStateID = null;
            }


            if (comboBoxMailingCounty.SelectedIndex >= 1)
            {
                _Assessment.Structure.MailingCountyID = ((BLL.ViewModel.CountyViewModel)(comboBoxMailingCounty.SelectedItemValue)).CountyID;
            }
            else
            {
                _Assessment.Structure.MailingCountyID = null;
            }

            // The address tab is saved before the custom fields; both writes are skipped when
            // writeToDb is false.
            if (writeToDb)
            {
                _AssessmentService.SaveAddressTab(_Assessment);
                SaveCustomFields();
            }

        }

        private void textBoxState_SelectedIndexChanged_1(object sender, RoutedEventArgs e)
        {
            // Rebuilds the county list for the newly chosen state; choosing the placeholder passes
            // StateID 0.
            LoadCounty(Convert.ToInt32(((StateViewModel)textBoxState.SelectedItem).StateID));
        }

        private void comboBoxMailingState_SelectedIndexChanged_1(object sender, RoutedEventArgs e)
        {
            // Same as the main state handler, for the mailing state and mailing county.
            LoadMailingCounty(Convert.ToInt32(((StateViewModel)comboBoxMailingState.SelectedItem).StateID));
        }

        private void checkBoxSameAddress_Checked(object sender, RoutedEventArgs e)
        {
            // Copies only when the box becomes checked; unchecking leaves the mailing fields as
            // they are, and the care-of field is never copied.
            if (checkBoxSameAddress.IsChecked == true)
            {
                textBoxMailingFirstName.Text = textBoxFirstName.Text;
                textBoxMailingLastName.Text = textBoxLastName.Text;
                textBoxMailingStreetNumber.Text = textBoxStreetNumber.Text;
                textBoxMailingStreetName.Text = textBoxStreetName.Text;
                textBoxMailingCity.Text = textBoxCity.Text;
                textBoxMailingZip.Text = textBoxZip.Text;
                textBoxMailingPhone.Text = textBoxPhone.Text;
                // Copying indexes works for suffix and state because each pair of combos is bound
                // to the same list instance.
                comboBoxMailingStreetSuffix.SelectedIndex = comboBoxStreetSuffix.SelectedIndex;
                comboBoxMailingState.SelectedIndex = textBoxState.SelectedIndex;
                StateViewModel _State = (StateViewModel)textBoxState.SelectedItemValue;
                // Reloads the mailing county list for the copied state before its index is copied,
                // so both county lists come from the same state filter and the indexes line up;
                // with the placeholder state no reload happens.
                if (_State.StateID > 0)
                {
                    LoadMailingCounty(_State.StateID);
                }
                comboBoxMailingCounty.SelectedIndex = comboBoxCounty.SelectedIndex;

            }
        }

        /// <summary>
        /// Reads the custom field definitions and this assessment's saved results and fills three
        /// fixed slots by zOrder 1, 2 and 3; any other zOrder is ignored. A slot is shown only when
        /// a definition exists for it, and SaveCustomFields uses that visibility to decide which
        /// slots to save.
        /// </summary>
        public void GetCustomFieldResults()
        {
            List<CustomFieldViewModel> customFields = _AssessmentService.GetCustomFields();
            // Results are requested by the assessment ID as a string, then matched to slots by
            // zOrder rather than by field ID.
            List<CustomFieldResultsViewModel> _results = _AssessmentService.GetCustomFieldResults(_Assessment.Inspection.AssessmentID.ToString());

            foreach (var item in customFields)
            {
                if (item.zOrder == 1)
                {
                    labelCustomField1.Visibility = Visibility.Visible;
                    textBoxCustomField1.Visibility = Visibility.Visible;
                    // The field's ID is kept in a hidden label so SaveCustomFields can parse it
                    // back into a Guid.
                    hiddenCustomField1.Content = item.CustomFieldID;
                    labelCustomField1.Content = item.CustomField;
                    // A definition with an empty name gets a numbered default label.
                    if (string.IsNullOrEmpty(item.CustomField))
                    {
                        labelCustomField1.Content = "Custom Field 1";
                    }
                    // Takes the first result with the same zOrder, or an empty string when none is
                    // stored.
                    textBoxCustomField1.Text = _results.Where(x => x.zOrder == item.zOrder).Select(x => x.Result).FirstOrDefault() ?? "";
                }
                else if (item.zOrder == 2)
                {
                    labelCustomField2.Visibility = Visibility.Visible;
                    textBoxCustomField2.Visibility = Visibility.Visible;
                    hiddenCustomField2.Content = item.CustomFieldID;
                    labelCustomField2.Content = item.CustomField;
                    if (string.IsNullOrEmpty(item.CustomField))
                    {
                        labelCustomField2.Content = "Custom Field 2";
                    }
                    textBoxCustomField2.Text = _results.Where(x => x.zOrder == item.zOrder).Select(x => x.Result).FirstOrDefault() ?? "";
                }
                else if (item.zOrder == 3)
                {
                    labelCustomField3.Visibility = Visibility.Visible;
                    textBoxCustomField3.Visibility = Visibility.Visible;
                    hiddenCustomField3.Content = item.CustomFieldID;
                    labelCustomField3.Content = item.CustomField;
                    if (string.IsNullOrEmpty(item.CustomField))
                    {
                        labelCustomField3.Content = "Custom Field 3";
                    }
                    textBoxCustomField3.Text = _results.Where(x => x.zOrder == item.zOrder).Select(x => x.Result).FirstOrDefault() ?? "";
                }
            }
        }
        /// <summary>
        /// Builds one result per visible slot, tagged with this assessment's ID, ResultType
        /// "assessment" and the slot's zOrder, then saves them together. A slot whose label was
        /// never made visible is skipped.
        /// </summary>
        public void SaveCustomFields()
        {
            List<CustomFieldResultsViewModel> _customFieldResults = new List<CustomFieldResultsViewModel>();

            if (labelCustomField1.Visibility == Visibility.Visible)
            {
                // The Guid is parsed from the hidden label filled by GetCustomFieldResults, so
                // that method must have run for this slot first; a missing or non-Guid value
                // throws here.
                var _cfResults = new CustomFieldResultsViewModel()
                {
                    CustomFieldID = new Guid(hiddenCustomField1.Content.ToString()),
                    ObjectIdentifier = _Assessment.Inspection.AssessmentID,
                    Result = textBoxCustomField1.Text,
                    ResultType = "assessment",
                    zOrder = 1
                };
                _customFieldResults.Add(_cfResults);
            }
            if (labelCustomField2.Visibility == Visibility.Visible)
            {
                var _cfResults = new CustomFieldResultsViewModel()
                {
                    CustomFieldID = new Guid(hiddenCustomField2.Content.ToString()),
                    ObjectIdentifier = _Assessment.Inspection.AssessmentID,
                    Result = textBoxCustomField2.Text,
                    ResultType = "assessment",
                    zOrder = 2
                };
                _customFieldResults.Add(_cfResults);
            }
            if (labelCustomField3.Visibility == Visibility.Visible)
            {
                var _cfResults = new CustomFieldResultsViewModel()
                {
                    CustomFieldID = new Guid(hiddenCustomField3.Content.ToString()),
                    ObjectIdentifier = _Assessment.Inspection.AssessmentID,
                    Result = textBoxCustomField3.Text,
                    ResultType = "assessment",
                    zOrder = 3
                };
                _customFieldResults.Add(_cfResults);
            }

            // The service is called only when at least one slot was visible.
            if (_customFieldResults.Count > 0)
            {
                _AssessmentService.SaveCustomFields(_customFieldResults, _Assessment.Inspection.AssessmentID);
            }
        }

        private void textBoxCommunityID_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            // Copies the community ID into the structure damage tab of the ucAssessment held as
            // the main window's first MainDock child; if that child is some other type, the cast
            // throws.
            var mw = (MainWindow)System.Windows.Application.Current.MainWindow;
            if (mw.MainDock.Children.Count > 0)
                ((ucAssessment)mw.MainDock.Children[0]).ucStructureDamage.textBoxCommunityID.Text = textBoxCommunityID.Text;
        }

        private void textBoxLatitude_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Any numeric entry is made non-negative, e.g. -30.5 becomes 30.5; if setting
            // EditValue raises this handler again, the value is already non-negative and stays as
            // it is.
            if (Microsoft.VisualBasic.Information.IsNumeric(textBoxLatitude.EditValue))
            {
                textBoxLatitude.EditValue = Math.Abs(Convert.ToDecimal(textBoxLatitude.EditValue));
            }
        }

        private void textBoxLongitude_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Any numeric entry is made non-positive: 90.1 becomes -90.1, and -90.1 stays -90.1.
            if (Microsoft.VisualBasic.Information.IsNumeric(textBoxLongitude.EditValue))
            {
                textBoxLongitude.EditValue = Math.Abs(Convert.ToDecimal(textBoxLongitude.EditValue)) * -1;
            }
        }
    }
}
