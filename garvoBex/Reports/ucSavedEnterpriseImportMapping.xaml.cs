/*
 * Edits saved enterprise import mappings. A picker lists the stored settings behind a placeholder
 * entry, text editors hold each mapped field, and five lookup dropdowns hold parsing choices.
 * Every step works on the shared _Setting field: LoadSavedSettings and LoadDropdows read its id
 * and parsing fields to restore selections, LoadData replaces it with the stored copy and fills
 * the editors, and SaveData copies the editors back and persists it. LoadDropdows reads its
 * parsing fields from _Setting, so it shows a loaded record's choices only when it runs after
 * LoadData.
 */
using BLL.Service;
using BLL.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace garvoBex.Reports
{
    /// <summary>
    /// Interaction logic for ucSavedEnterpriseImportMapping.xaml
    /// </summary>
    public partial class ucSavedEnterpriseImportMapping : UserControl
    {
        /// <summary>
        /// Service used here to list, fetch, save and delete settings.
        /// </summary>
        EnterpriseImportSettingViewService _EnterpriseImportSettingViewService = new EnterpriseImportSettingViewService();
        /// <summary>
        /// The setting being edited. Its EIS_ID decides which record LoadData fetches and which
        /// picker entry is selected. LoadData and the create and clear handlers replace the whole
        /// object.
        /// </summary>
        EnterpriseImportSettingsViewModel _Setting = new EnterpriseImportSettingsViewModel();

        public ucSavedEnterpriseImportMapping()
        {
            InitializeComponent();
            // The constructor does not call LoadData, so the editors are not filled from any
            // stored record until a button handler loads one.
            LoadSavedSettings();
            LoadDropdows();
        }

        private void LoadSavedSettings()
        {
            var data = _EnterpriseImportSettingViewService.GetAllSettings();

            // Placeholder entry with EIS_ID 0, kept at index 0 so that index 0 means nothing
            // chosen.
            var setting = new EnterpriseImportSettingsViewModel();
            setting.EIS_ID = 0;
            setting.EISName = "Make Selction...";
            data.Insert(0, setting);

            drpSettings.ItemsSource = data;
            drpSettings.DisplayMember = "EISName";
            drpSettings.ValueMember = "EIS_ID";
            drpSettings.SelectedIndex = 0;

            // if the id was selected, show it.
            int index = data.FindIndex(x => x.EIS_ID == _Setting.EIS_ID);
            // FindIndex returns -1 when no entry has the id, and 0 when the id is 0 and matches
            // the placeholder. Only a real entry at index 1 or later moves the selection. For
            // example, if the service returns ids 5 then 9 and _Setting.EIS_ID is 9, the list is
            // placeholder, 5, 9 and index 2 is selected.
            if (index > 0)
            {
                drpSettings.SelectedIndex = index;
            }
        }

        private void LoadDropdows()
        {
            // owner
            var ownerFirstData = LookupViewService.GetLookup(30, true);
            // Each dropdown follows the same pattern: bind a lookup list, default to its first
            // entry, then restore the saved choice by comparing each LookupID, as text, with the
            // id string stored in _Setting. A stored "" matches nothing, and a match at index 0 is
            // ignored. This mirrors SaveData, which writes "" whenever the first entry is chosen.
            drpOwnerFirst.ItemsSource = ownerFirstData;
            drpOwnerFirst.DisplayMember = "LookupFieldName";
            drpOwnerFirst.ValueMember = "LookupID";
            drpOwnerFirst.SelectedIndex = 0;
            // if the id was selected, show it.
            int ownerFirstindex = ownerFirstData.FindIndex(x => x.LookupID.ToString() == _Setting.OwnersFirstNameParsing);
            if (ownerFirstindex > 0)
            {
                drpOwnerFirst.SelectedIndex = ownerFirstindex;
            }

            // The last-name list is built from copies of the first-name lookup items instead of a
            // second lookup call, so both dropdowns carry the same ids. Copying keeps the
            // first-name items' display text unchanged when one copy is relabelled.
            var ownerLastData = new List<LookupViewModel>();
            foreach (var item in ownerFirstData)
            {
                var lastitem = new LookupViewModel();
                lastitem.LookupID = item.LookupID;
                lastitem.LookupFieldName = item.LookupFieldName;
                // Only the item with LookupID 429 gets different display text. Its id is
                // unchanged, so a saved OwnersLastNameParsing still matches it.
                if (item.LookupID == 429)
                {
                    lastitem.LookupFieldName = "Doe";
                }

                ownerLastData.Add(lastitem);
            }
            btnOwnerLast.ItemsSource = ownerLastData;
            btnOwnerLast.DisplayMember = "LookupFieldName";
            btnOwnerLast.ValueMember = "LookupID";
            btnOwnerLast.SelectedIndex = 0;
            // if the id was selected, show it.
            int ownerLastindex = ownerLastData.FindIndex(x => x.LookupID.ToString() == _Setting.OwnersLastNameParsing);
            if (ownerLastindex > 0)
            {
                btnOwnerLast.SelectedIndex = ownerLastindex;
            }
            
            // address1
            var address1Data = LookupViewService.GetLookup(31, true);
            drpAddress.ItemsSource = address1Data;
            drpAddress.DisplayMember = "LookupFieldName";
            drpAddress.ValueMember = "LookupID";
            drpAddress.SelectedIndex = 0;
            // if the id was selected, show it.
            int address1index = address1Data.FindIndex(x => x.LookupID.ToString() == _Setting.AddressLine1Parsing);
            if (address1index > 0)
            {
                drpAddress.SelectedIndex = address1index;
            }

            // address2
            var address2Data = LookupViewService.GetLookup(32, true);
            drpAddress2.ItemsSource = address2Data;
            drpAddress2.DisplayMember = "LookupFieldName";
            drpAddress2.ValueMember = "LookupID";
            drpAddress2.SelectedIndex = 0;
            // if the id was selected, show it.
            int address2index = address2Data.FindIndex(x => x.LookupID.ToString() == _Setting.AddressLine2Parsing);
            if (address2index > 0)
            {
                drpAddress2.SelectedIndex = address2index;
            }

            // suffix
            var suffixData = LookupViewService.GetLookup(33, true);
            drpSuffix.ItemsSource = suffixData;
            drpSuffix.DisplayMember = "LookupFieldName";
            drpSuffix.ValueMember = "LookupID";
            drpSuffix.SelectedIndex = 0;
            // if the id was selected, show it.
            int suffixindex = suffixData.FindIndex(x => x.LookupID.ToString() == _Setting.StreetSuffixParsing);
            if (suffixindex > 0)
            {
                drpSuffix.SelectedIndex = suffixindex;
            }

        }

        public void LoadData()
        {
            // Fetches the stored record by the current EIS_ID and replaces _Setting with it, so
            // the parsing fields and every other property now come from the fetched copy.
            _Setting = _EnterpriseImportSettingViewService.GetSetting(_Setting.EIS_ID);

            txtEnterName.EditValue = _Setting.EISName;
            txtAddress.EditValue = _Setting.AddressLine1;
            txtAddress2.EditValue = _Setting.AddressLine2;
            txtUnit.EditValue = _Setting.ApartmentUnit;
            txtBfe.EditValue = _Setting.BFE;
            txtCity.EditValue = _Setting.City;
            txtCounty.EditValue = _Setting.County;
            txtFirmDate.EditValue = _Setting.DateOfFirmPanel;
            txtDatum.EditValue = _Setting.Datum;
            txtFirstFloor.EditValue = _Setting.FFE;
            txtLat.EditValue = _Setting.Latitude;
            txtLong.EditValue = _Setting.Longitude;
            txtLot.EditValue = _Setting.LotNum;
            txtId.EditValue = _Setting.NFIPID;
            txtCommunity.EditValue = _Setting.NFIPName;
            txtOwner.EditValue = _Setting.OwnersFirstName;
            txtOwnerLast.EditValue = _Setting.OwnersLastName;
            txtParcelNum.EditValue = _Setting.ParcelNum;
            txtPhone.EditValue = _Setting.PhoneNumber;
            txtFloodway.EditValue = _Setting.RegFloodway;
            txtState.EditValue = _Setting.State;
            txtSuffix.EditValue = _Setting.StreetSuffix;
            txtResidential.EditValue = _Setting.StructureType;
            txtSubdivision.EditValue = _Setting.Subdivision;
            txtSqFt.EditValue = _Setting.TotalSqFt;
            txtYear.EditValue = _Setting.YrOfCon;
            txtZip.EditValue = _Setting.zip;
            txtPrefix.Text = _Setting.PostGeoDir;
            txtFirmpan.Text = _Setting.FirmPanel;
            txtZone.Text = _Setting.FirmZone;
        }

        public void SaveData()
        {
            // Copies each editor's text into the existing _Setting, keeping its EIS_ID, so saving
            // a loaded record carries its id to SaveSetting.
            _Setting.EISName = txtEnterName.Text;
            _Setting.AddressLine1 = txtAddress.Text;
            _Setting.AddressLine2 = txtAddress2.Text;
            _Setting.ApartmentUnit = txtUnit.Text;
            _Setting.BFE = txtBfe.Text;
            _Setting.City = txtCity.Text;
            _Setting.County = txtCounty.Text;
            _Setting.DateOfFirmPanel = txtFirmDate.Text;
            _Setting.Datum = txtDatum.Text;
            _Setting.FirmPanel = txtFirmpan.Text;
            _Setting.FirmZone = txtZone.Text;
            _Setting.Latitude = txtLat.Text;
            _Setting.Longitude = txtLong.Text;
            _Setting.LotNum = txtLot.Text;
            _Setting.NFIPID = txtId.Text;
            _Setting.NFIPName = txtCommunity.Text;
            _Setting.OwnersFirstName = txtOwner.Text;
            _Setting.OwnersLastName = txtOwnerLast.Text;
            _Setting.ParcelNum = txtParcelNum.Text;
            _Setting.PhoneNumber = txtPhone.Text;
            _Setting.RegFloodway = txtFloodway.Text;
            _Setting.State = txtState.Text;
            _Setting.StreetSuffix = txtSuffix.Text;
            _Setting.StructureType = txtResidential.Text;
            _Setting.Subdivision = txtSubdivision.Text;
            _Setting.TotalSqFt = txtSqFt.Text;
            _Setting.YrOfCon = txtYear.Text;
            _Setting.zip = txtZip.Text;
            _Setting.PostGeoDir = txtPrefix.Text;
            _Setting.FFE = txtFirstFloor.Text;

            //dropdowns
            // owner first
            if (drpOwnerFirst.SelectedIndex > 0)
            {
                // Index 0 is treated as no parsing choice and stored as "". Any later entry is
                // stored as its LookupID text, e.g. an item with LookupID 12 becomes "12", which
                // LoadDropdows later compares against each LookupID.ToString().
                var selectedItem = (BLL.ViewModel.LookupViewModel)drpOwnerFirst.SelectedItem;
                _Setting.OwnersFirstNameParsing = selectedItem.LookupID.ToString();
            }
            else
            {
                _Setting.OwnersFirstNameParsing = "";
            }
            // owner last
            if (btnOwnerLast.SelectedIndex > 0)
            {
                var selectedItem = (BLL.ViewModel.LookupViewModel)btnOwnerLast.SelectedItem;
                _Setting.OwnersLastNameParsing = selectedItem.LookupID.ToString();
            }
            else
            {
                _Setting.OwnersLastNameParsing = "";
            }
            // address1
            if (drpAddress.SelectedIndex > 0)
            {
                var selectedItem = (BLL.ViewModel.LookupViewModel)drpAddress.SelectedItem;
                _Setting.AddressLine1Parsing = selectedItem.LookupID.ToString();
            }
            else
            {
                _Setting.AddressLine1Parsing = "";
            }
            // address2
            if (drpAddress2.SelectedIndex > 0)
            {
                var selectedItem = (BLL.ViewModel.LookupViewModel)drpAddress2.SelectedItem;
                _Setting.AddressLine2Parsing = selectedItem.LookupID.ToString();
            }
            else
            {
                _Setting.AddressLine2Parsing = "";
            }
            // suffix
            if (drpSuffix.SelectedIndex > 0)
            {
                var selectedItem = (BLL.ViewModel.LookupViewModel)drpSuffix.SelectedItem;
                _Setting.StreetSuffixParsing = selectedItem.LookupID.ToString();
            }
            else
            {
                _Setting.StreetSuffixParsing = "";
            }
            
            // Only the returned EIS_ID is copied back. A newly created setting thus takes its
            // assigned id, and the LoadSavedSettings call that follows in the save handler can
            // select it in the picker.
            var savedSetting =_EnterpriseImportSettingViewService.SaveSetting(_Setting);
            _Setting.EIS_ID = savedSetting.EIS_ID;
        }

        private void btnCreateNew_Click(object sender, RoutedEventArgs e)
        {
            // A new setting needs a name; without one the user is prompted and nothing is reset.
            if (String.IsNullOrEmpty(txtEnterNew.Text))
            {
                MessageBox.Show("Please Enter a Name for this new setting.", "Enterprise Settings", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                txtEnterNew.Focus();
                return;
            }

            // Starts from a fresh model. LoadData runs before LoadDropdows so the dropdowns
            // restore parsing choices from the record LoadData returns, not from the blank model.
            _Setting = new EnterpriseImportSettingsViewModel();
            LoadSavedSettings();
            LoadData();
            LoadDropdows();

            // The name is put into the name editor after LoadData, which would otherwise overwrite
            // it with the fetched record's name. Nothing is persisted here; SaveData does that
            // when Save is clicked.
            txtEnterName.Text = txtEnterNew.Text;
            txtEnterNew.Text = "";
            drpSettings.SelectedIndex = 0;
        }

        private void btnEditSaved_Click(object sender, RoutedEventArgs e)
        {
            // Only the EIS_ID of the chosen entry is taken; the reload that follows fetches the
            // full record through LoadData.
            var selectedItem = (BLL.ViewModel.EnterpriseImportSettingsViewModel)drpSettings.SelectedItemValue;
            _Setting.EIS_ID = selectedItem.EIS_ID;

            // LoadSavedSettings re-selects the chosen entry, LoadData fetches the record, and
            // LoadDropdows then restores that record's parsing choices.
            LoadSavedSettings();
            LoadData();
            LoadDropdows();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            txtEnterNew.Text = "";
            drpSettings.SelectedIndex = 0;
            _Setting = new EnterpriseImportSettingsViewModel();
            LoadSavedSettings();
            // Here LoadDropdows runs before LoadData, so the dropdowns are set from the fresh
            // model's parsing fields, not from the record LoadData fetches.
            LoadDropdows();
            LoadData();

        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // On success the picker and dropdowns are rebuilt, so a renamed or new setting
                // appears and stays selected. LoadData is not called, so the editors keep what the
                // user typed. Any exception from saving or reloading skips the remaining steps and
                // shows the error message.
                SaveData();
                LoadSavedSettings();
                LoadDropdows();
                MessageBox.Show("Data was saved successfully", "Enterprise Settings", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error while trying to save. Error: " + ex.Message, "Enterprise Settings", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to delete this setting?", "Enterprise Settings", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                try
                {
                    // Deletes the record held in _Setting. _Setting is not reset afterwards, so
                    // the reload steps run with the deleted record's id. If that id is no longer
                    // listed, the picker falls back to the placeholder.
                    _EnterpriseImportSettingViewService.DeleteSetting(_Setting);
                    LoadSavedSettings();
                    LoadData();
                    LoadDropdows();
                    MessageBox.Show("The setting was deleted!", "Enterprise Settings", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                catch (Exception ex)
                {
                    // Any failure in the delete or in the reload steps after it lands here, so the
                    // message may appear even when the delete itself went through.
                    MessageBox.Show("There was an error while trying to delete. Error: " + ex.Message, "Enterprise Settings", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

    }





}
