/*
 * Lets the user set property search filters, runs the search on a background worker and shows the
 * returned cards in a grid with a record count. The constructor fills every dropdown, then
 * restores the last criteria from a static field shared by all instances, then starts a search
 * only if such criteria exist. A filter click copies the control values into the criteria, shows
 * the busy indicator and starts the worker. DoWork fetches and formats the cards without touching
 * controls, and the completed handler adds photo paths and binds the grid. A card button opens a
 * modal detail window for the matching card.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BLL.Service;
using BLL.ViewModel;

namespace garvoBex.ViewSearch
{
    /// <summary>
    /// Interaction logic for ucViewSearch.xaml
    /// </summary>
    public partial class ucViewSearch : UserControl
    {
        private BackgroundWorker worker = new BackgroundWorker();
        private CustomFieldViewService _CustomFieldViewService;
        /// <summary>
        /// Static, so the criteria outlive this control and are restored by the next instance; it
        /// stays null until the first search or clear, so the first instance skips restoring and
        /// the initial search.
        /// </summary>
        private static SearchCriteriaViewModel _SearchCriteria;
        public SearchViewService _SearchViewService;
        /// <summary>
        /// Replaced by each worker run and read afterwards by Search and Button_Click.
        /// </summary>
        private List<PropertyCardViewModel> _Cards;

        public ucViewSearch()
        {
            InitializeComponent();
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            _Cards = new List<PropertyCardViewModel>();
            _CustomFieldViewService = new CustomFieldViewService();
            _SearchViewService = new SearchViewService();
            // The list loaders must run before LoadSearchCriteria and LoadData: they select saved
            // values in the dropdowns, and LoadData reads the controls back into the criteria, so
            // controls left at their defaults would overwrite the saved values.
            LoadCustomFields();
            LoadMinMax();
            LoadSortList();
            LoadSelectFieldList();
            LoadStructureTypeList();
            LoadSearchCriteria();
            LoadData();
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so it only fills _Cards and edits the card objects;
            // binding to controls waits for RunWorkerCompleted.
            _Cards = _SearchViewService.PropertyCardSearch(_SearchCriteria);
            foreach (BLL.ViewModel.PropertyCardViewModel card in _Cards)
            {
                // A case-insensitive "incomplete" anywhere in the message blanks the percentage;
                // otherwise a sign is appended, so "40" becomes "40%".
                if (!card.DamageMessage.ToLower().Contains("incomplete"))
                {
                    card.PercentDamaged = card.PercentDamaged + "%";
                }
                else
                {
                    card.PercentDamaged = "";
                }
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On failure the grid is not rebound and keeps its previous items; the busy indicator
            // still has to be cleared before returning.
            if (e.Error != null)
            {
                BusyIndicator.IsBusy = false;
                MessageBox.Show("There was an error while trying to search. Error: " + e.Error.Message, "View/Search", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Runs after the worker finishes, so _Cards is fully populated before the grid is
            // bound.
            Search();
            BusyIndicator.IsBusy = false;
        }

        public void LoadData()
        {
            //set busy indicator
// ReSharper disable once PossibleNullReferenceException
            if (_SearchCriteria != null)
            {
                // Reads the restored control values back into the criteria before searching.
                SaveSearchCriteria();
                BusyIndicator.IsBusy = true;
                worker.RunWorkerAsync();
            }
        }

        private void Search()
        {
            foreach (PropertyCardViewModel card in _Cards)
            {
                // Prefixes the configured photo path to real file names only; null names and the
                // placeholder image name are left as they are.
                if ((card.MainFileName != null) && (card.MainFileName.Contains("ImageNotAvailable") == false))
                {
                    card.MainFileName = UtilityViewService.GetPhotoPath() + card.MainFileName;
                }
            }
            grdProperty.ItemsSource = _Cards;
            // With 12 cards the label reads "(Total Number of Records: 12)".
            labelRecordCount.Content = "(Total Number of Records: " + _Cards.Count + ")";
        }

        private void LoadSearchCriteria()
        {
            if (_SearchCriteria != null)
            {
                datePickerFrom.Text = _SearchCriteria.FromDate;
                datePickerTo.Text = _SearchCriteria.ToDate;
                // If SortOrder is neither "ASC" nor "DESC", both radios are left unchecked.
                RadioAsc.IsChecked = (_SearchCriteria.SortOrder == "ASC") && (_SearchCriteria.SortOrder != null);
                RadioDesc.IsChecked = (_SearchCriteria.SortOrder == "DESC") && (_SearchCriteria.SortOrder != null);
                TextBoxSearchFor.Text = _SearchCriteria.SearchFor;
                cbProperties.IsChecked = _SearchCriteria.ProprtiesOnly;
            }
        }

        private void SaveSearchCriteria()
        {
            if (_SearchCriteria == null)
            {
                _SearchCriteria = new SearchCriteriaViewModel();
            }
            // Empty dropdowns are saved as "0", while dates and the min/max damage fall back to ""
            // instead.
            _SearchCriteria.StructureType = comboBoxStructureType.EditValue == null ? "0" : comboBoxStructureType.EditValue.ToString();
            _SearchCriteria.CustomField = DropDownCustomField.EditValue == null ? "0" : DropDownCustomField.EditValue.ToString();
            _SearchCriteria.SortValue = DropDownSortByValue.EditValue == null ? "0" : DropDownSortByValue.EditValue.ToString();
            // Dates are stored as culture-dependent short date strings of the picker's DateTime,
            // not as the raw picker text.
            _SearchCriteria.FromDate = datePickerFrom.Text == "" ? "" : datePickerFrom.DateTime.Date.ToShortDateString();
            _SearchCriteria.ToDate = datePickerTo.Text == "" ? "" : datePickerTo.DateTime.Date.ToShortDateString();
            _SearchCriteria.SelectField = DropDownSelectField.EditValue == null ? "0" : DropDownSelectField.EditValue.ToString();
            // Any state other than Asc checked, including both radios cleared by
            // ClearSearchCriteria, is saved as "DESC".
            _SearchCriteria.SortOrder = RadioAsc.IsChecked == true ? "ASC" : "DESC";
            _SearchCriteria.SearchFor = TextBoxSearchFor.Text;
            _SearchCriteria.ProprtiesOnly = cbProperties.IsChecked == true;
            _SearchCriteria.MinDamage = DropDownMin.EditValue == null ? "" : DropDownMin.EditValue.ToString();
            _SearchCriteria.MaxDamage = DropDownMax.EditValue == null ? "" : DropDownMax.EditValue.ToString();
        }

        private void ClearSearchCriteria()
        {
            // Index 0 is the placeholder or first lookup item, matching what the loaders select by
            // default.
            comboBoxStructureType.SelectedIndex = 0;
            DropDownCustomField.SelectedIndex = 0;
            DropDownSortByValue.SelectedIndex = 0;
            datePickerFrom.Text = "";
            datePickerTo.Text = "";
            DropDownSelectField.SelectedIndex = 0;
            RadioAsc.IsChecked = false;
            RadioDesc.IsChecked = false;
            TextBoxSearchFor.Text = "";
            cbProperties.IsChecked = false;
            // Min and max use -1 (no selection), their initial state from LoadMinMax.
            DropDownMin.SelectedIndex = -1;
            DropDownMax.SelectedIndex = -1;
            // Only the shared criteria are reset; no search runs, so the grid keeps its results
            // until Filter is clicked.
            _SearchCriteria = new SearchCriteriaViewModel();
        }

        private void LoadCustomFields()
        {
            List<CustomFieldViewModel> listCustomFields = _CustomFieldViewService.GetCustomFields();
            CustomFieldViewModel CustomField = new CustomFieldViewModel();
            CustomField.CustomFieldID = Guid.Empty;
            CustomField.CustomField = "Make Selection...";
            // A "Make Selection..." entry with Guid.Empty is put first so the default selection is
            // this placeholder.
            listCustomFields.Insert(0, CustomField);
            DropDownCustomField.ItemsSource = listCustomFields;
            DropDownCustomField.DisplayMember = "CustomField";
            DropDownCustomField.ValueMember = "CustomFieldID";
            DropDownCustomField.SelectedIndex = 0;
            if (_SearchCriteria != null)
            {
                // ReSharper disable once PossibleNullReferenceException
                int CustomFieldData = listCustomFields.FindIndex(x => x.CustomFieldID.ToString() == _SearchCriteria.CustomField);
                DropDownCustomField.SelectedIndex = CustomFieldData;
            }
        }

        private void LoadMinMax()
        {
            // Min and Max are bound to the same list instance.
            List<LookupViewModel> MinMaxLis = LookupViewService.GetNumberedList(0, 100, 5);
            DropDownMin.ItemsSource = MinMaxLis;
            DropDownMin.DisplayMember = "LookupFieldName";
            DropDownMin.ValueMember = "LookupID";
            DropDownMin.SelectedIndex = -1;
            if (_SearchCriteria != null)
            {
                // ReSharper disable once PossibleNullReferenceException
                int Min = MinMaxLis.FindIndex(x => x.LookupID.ToString() == _SearchCriteria.MinDamage);
                DropDownMin.SelectedIndex = Min;
            }
            DropDownMax.ItemsSource = MinMaxLis;
            DropDownMax.DisplayMember = "LookupFieldName";
            DropDownMax.ValueMember = "LookupID";
            DropDownMax.SelectedIndex = -1;
            if (_SearchCriteria != null)
            {
                // ReSharper disable once PossibleNullReferenceException
                int Max = MinMaxLis.FindIndex(x => x.LookupID.ToString() == _SearchCriteria.MaxDamage);
                DropDownMax.SelectedIndex = Max;
            }
        }

        private void LoadSortList()
        {
            List<LookupViewModel> sortList = BLL.Service.LookupViewService.GetLookup((int)LookupViewModel.Lkp.SearchSort, true);
            DropDownSortByValue.ItemsSource = sortList;
            DropDownSortByValue.DisplayMember = "LookupFieldName";
            DropDownSortByValue.ValueMember = "LookupID";
            DropDownSortByValue.SelectedIndex = 0;
            if (_SearchCriteria != null)
            {
                // ReSharper disable once PossibleNullReferenceException
                int SortBy = sortList.FindIndex(x => x.LookupID.ToString() == _SearchCriteria.SortValue);
                DropDownSortByValue.SelectedIndex = SortBy;
            }
        }

        private void LoadSelectFieldList()
        {
            // Sorted by zOrder, so the default index 0 is the item with the lowest zOrder.
            List<LookupViewModel> selectFieldList = BLL.Service.LookupViewService.GetLookup((int)LookupViewModel.Lkp.SearchSelect, false).OrderBy(x => x.zOrder).ToList();
            DropDownSelectField.ItemsSource = selectFieldList;
            DropDownSelectField.DisplayMember = "LookupFieldName";
            DropDownSelectField.ValueMember = "LookupID";
            DropDownSelectField.SelectedIndex = 0;
            if (_SearchCriteria != null)
            {
                // ReSharper disable once PossibleNullReferenceException
                int SelectField = selectFieldList.FindIndex(x => x.LookupID.ToString() == _SearchCriteria.SelectField);
                DropDownSelectField.SelectedIndex = SelectField;
            }
        }

        private void LoadStructureTypeList()
        {
            List<LookupViewModel> structureTypeList = BLL.Service.LookupViewService.GetSearchStructureTypeList();
            comboBoxStructureType.ItemsSource = structureTypeList;
            comboBoxStructureType.DisplayMember = "LookupFieldName";
            comboBoxStructureType.ValueMember = "LookupID";
            comboBoxStructureType.SelectedIndex = 0;
            if (_SearchCriteria != null)
            {
                // ReSharper disable once PossibleNullReferenceException
                int StructureType = structureTypeList.FindIndex(x => x.LookupID.ToString() == _SearchCriteria.StructureType);
                comboBoxStructureType.SelectedIndex = StructureType;
            }
        }

        public void showDetail()
        {
            MessageBox.Show("test");
        }

        private void BtnFilter_Click(object sender, RoutedEventArgs e)
        {
            // Clicks while a search is running are ignored, since RunWorkerAsync throws on a busy
            // BackgroundWorker.
            if (!worker.IsBusy)
            {
                SaveSearchCriteria();
                BusyIndicator.IsBusy = true;
                worker.RunWorkerAsync();
            }
        }
        

        private void BtnClear_Click(object sender, RoutedEventArgs e)
        {
            // Resets controls and criteria but does not search again.
            ClearSearchCriteria();
        }

        private void grdProperty_SelectionChanged(object sender, DevExpress.Xpf.Grid.GridSelectionChangedEventArgs e)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            // The button Tag holds two comma-separated ids; the first must parse as a Guid or the
            // constructor below throws.
            var ids = btn.Tag.ToString().Split(',');

            PropertyCardViewModel card = new PropertyCardViewModel();
            // When the first id is Guid.Empty the card is found by the second id, trimmed of
            // spaces around the comma; otherwise by the first id as InspectionID.
            if (new Guid(ids[0]) == Guid.Empty)
            {
// ReSharper disable once PossibleNullReferenceException
                card = _Cards.FirstOrDefault(x => x.PropertyID.ToString() == ids[1].Trim());
            }
            else
            {
                // ReSharper disable once PossibleNullReferenceException
                card = _Cards.FirstOrDefault(x => x.InspectionID.ToString() == ids[0]);
            }
            // The detail window is owned by the host main window, and ShowDialog blocks here until
            // it is closed.
            var mainWindow = (MainWindow)Window.GetWindow(this);

            DetailView detailView = new DetailView {Owner = mainWindow};
            detailView.LoadData(card);
            detailView.ShowDialog();
        }

        private void RadioAsc_Checked(object sender, RoutedEventArgs e)
        {

        }
    }
}
