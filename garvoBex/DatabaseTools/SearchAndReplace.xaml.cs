/*
 * Replaces one value with another in a chosen data field through the search-and-replace view
 * service, after checking the inputs against the field's data type. The field list comes from the
 * AdminDataElement lookup, with a placeholder at the top. The selected lookup's two values are
 * passed to the service along with the search and replace text, and the service's record count is
 * reported back. Validation failures are raised as exceptions so that one catch block shows every
 * error message.
 */
using System;
using System.Windows;
using BLL.Service;
using BLL.ViewModel;
using garvoBex.VisualTools;
using BLL.Util;

namespace garvoBex.DatabaseTools
{
    /// <summary>
    /// Interaction logic for SearchAndReplace.xaml
    /// </summary>
    public partial class SearchAndReplace : Window
    {
        SearchAndReplaceViewService _SearchAndReplaceViewService = new SearchAndReplaceViewService();

        public SearchAndReplace()
        {
            InitializeComponent();
            LoadLookups();
        }

        private void LoadLookups()
        {
            // A placeholder with ID 0 is put first and selected, so the combo box starts on "Make
            // Selection..." rather than on a real field.
            var source = LookupViewService.GetLookup((int)LookupType.AdminDataElement);

            LookupViewModel ss = new LookupViewModel();
            ss.LookupID = 0;
            ss.LookupFieldName = "Make Selection...";
            source.Insert(0, ss);

            //-> Set the combobox source here
            bSelect.ItemsSource = source;
            bSelect.DisplayMember = "LookupFieldName";
            bSelect.ValueMember = "LookupID";
            bSelect.SelectedIndex = 0;
        }

        private void bCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void bSearchReplace_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both texts must be non-empty, but whitespace alone passes this check.
                if (string.IsNullOrEmpty(tSearch.Text))
                    throw new Exception("Please enter appropriate search values for Select Field, Search For or Replace With.");

                if (string.IsNullOrEmpty(tReplace.Text))
                    throw new Exception("Please enter appropriate search values for Select Field, Search For or Replace With.");

                LookupViewModel selectedLookup = (LookupViewModel)bSelect.SelectedItem;

                // OldID holds the field's data type code. When it is null or matches none of the
                // three cases, no format check is made.
                if (selectedLookup.OldID != null)
                {
                    switch (selectedLookup.OldID)
                    {
                        case (int)DataType.NumberInt:
                            if (!Utilities.IsNumeric(tSearch.Text))
                                throw new Exception("Please enter an integer value for the Select Field, Search For or Replace With.");
                            if (!Utilities.IsNumeric(tReplace.Text))
                                throw new Exception("Please enter an integer value for the Select Field, Search For or Replace With.");
                            break;
                        // Decimals use the Visual Basic IsNumeric test, while integers use the
                        // Utilities helper.
                        case (int)DataType.NumberDecimal:
                            if (!Microsoft.VisualBasic.Information.IsNumeric(tSearch.Text))
                                throw new Exception("Please enter an decimal value for the Select Field, Search For or Replace With.");
                            if (!Microsoft.VisualBasic.Information.IsNumeric(tReplace.Text))
                                throw new Exception("Please enter an decimal value for the Select Field, Search For or Replace With.");
                            break;
                        case (int)DataType.Date:
                            if (!Utilities.IsDate(tSearch.Text))
                                throw new Exception("Please enter an date value for the Select Field, Search For or Replace With.");
                            if (!Utilities.IsDate(tReplace.Text))
                                throw new Exception("Please enter an date value for the Select Field, Search For or Replace With.");
                            break;
                    }
                }

                // The returned count is the number of records updated, and it is shown in the
                // message below.
                int rec = _SearchAndReplaceViewService.SearchAndReplace(selectedLookup.LookupValue1, selectedLookup.LookupValue2, tSearch.Text, tReplace.Text);

                // The window closes before the result message, so a failure in the service leaves
                // it open with the error shown instead.
                this.Close();

                MessageBox.Show("Search and Replace completed successfully. " + rec + " records were updated.", "Search and Replace", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error while trying to replace. Error: " + ex.Message, "Search and Replace", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
