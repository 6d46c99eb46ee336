/*
 * Edits the labels of three custom fields, stored as records ordered by zOrder 1 to 3. Loading
 * places each stored label into the matching text box. Saving sends all three back with fixed IDs,
 * then asks the main window's current view to reload its labels.
 */
using BLL.Service;
using BLL.ViewModel;
using DAL.Models;
using DAL.Services;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace garvoBex.CustomFields
{
    /// <summary>
    /// Interaction logic for ModifyCustomField.xaml
    /// </summary>
    public partial class ModifyCustomField : Window
    {
        CustomFieldService _CustomFieldService = new CustomFieldService();
        CustomFieldViewService _CustomFieldViewService = new CustomFieldViewService();
        public ModifyCustomField()
        {
            InitializeComponent();                     
            LoadData();
        }

        /// <summary>
        /// Records with a zOrder other than 1, 2 or 3 are ignored, and a missing record leaves its
        /// box empty.
        /// </summary>
        public void LoadData() {
            List<CustomFieldModel> Model = _CustomFieldService.GetAllCustomField();
            foreach (CustomFieldModel row in Model)
            {
                switch (row.zOrder)
                {
                    case 1:
                        textBoxCustom1.EditValue = row.CustomField;                        
                        break;
                    case 2:
                        textBoxCustom2.EditValue = row.CustomField;
                        break;
                    case 3:
                        textBoxCustom3.EditValue = row.CustomField;
                        break;
                }
            }
        }

        private void SaveData() {
            // Always builds exactly three entries, one per text box, each with its own fixed ID
            // and zOrder, so every save covers all three fields.
            List<CustomFieldViewModel> Model = new List<CustomFieldViewModel>();
            for (int i = 1; i <= 3; i++)
            {
                switch (i)
                {
                    case 1:
                        CustomFieldViewModel model1 = new CustomFieldViewModel();
                        model1.CustomFieldID = Guid.Parse("{1AF6E85E-1EBC-446A-88A5-20F4CE2850C1}");
                        model1.zOrder = 1;
                        model1.CustomField = textBoxCustom1.Text;
                        Model.Add(model1);
                        break;
                    case 2:
                        CustomFieldViewModel model2 = new CustomFieldViewModel();
                        model2.CustomFieldID = Guid.Parse("{29D73892-B61E-47D5-A2BD-DC440CF85630}");
                        model2.zOrder = 2;
                        model2.CustomField = textBoxCustom2.Text;
                        Model.Add(model2);
                        break;
                    case 3:
                        CustomFieldViewModel model3 = new CustomFieldViewModel();
                        model3.CustomFieldID = Guid.Parse("{4E063D9F-17BA-4BDD-B198-6EEC45246C88}");
                        model3.zOrder = 3;
                        model3.CustomField = textBoxCustom3.Text;
                        Model.Add(model3);
                        break;
                }
            }
            
            // All three entries go to the service in a single call.
            _CustomFieldViewService.SaveCustomFields(Model);
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveData();
                // The window closes before the main view is refreshed, so any later error is
                // reported after it has gone.
                this.Close();

                MainWindow M = (MainWindow)System.Windows.Window.GetWindow(this.Owner);
                // Only the first child of MainDock is checked; other view types get no label
                // refresh.
                switch (M.MainDock.Children[0].GetType().Name.ToLower()) {
                    case "ucproperty":
                        ((garvoBex.Property.ucProperty)M.MainDock.Children[0]).ReloadCustomFieldLabels();
                        break;
                    case "ucassessment":
                        ((garvoBex.Assessment.ucAssessment)M.MainDock.Children[0]).ReloadCustomFieldLabels();
                        break;
                }
                MessageBox.Show("Custom Fields were saved successfully", "Save Custom Fields", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex) {
                // If the save itself fails, the window stays open so the user can try again.
                MessageBox.Show("There was an error while trying to save. Error: " + ex.Message, "Save Custom Fields", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
