/*
 * Drives the cost tab of an assessment. LoadData fills the editors from the shared _Assessment
 * view model. RunCalcs pushes editor values into the _CalcModel of the ucAssessment that is the
 * first child of the main window's MainDock, runs the calculation and writes the computed totals
 * back into currency labels. SaveData reads editors and labels back into _Assessment and can also
 * persist them through AssessmentService and ShapeViewService. Edits to text editors and changes
 * of the depreciation combo re-run RunCalcs, and validation icons are matched to fields by the
 * naming rule "image" + ControlName.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DAL;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;

using BLL.ViewModel;
using BLL.Service;
using CalculationEngine;

namespace garvoBex.Assessment
{
    /// <summary>
    /// Interaction logic for ucCost.xaml
    /// </summary>
    public partial class ucCost : UserControl
    {
        #region "Fields"
        /// <summary>
        /// Fetches cost adjustment rows when LoadCostAdjustments is asked to reload, and persists
        /// the whole tab in SaveData.
        /// </summary>
        public AssessmentService _AssessmentService = new AssessmentService();

        /// <summary>
        /// Static, so one value is shared by every ucCost instance. LoadData sets it and SaveData
        /// and LoadCostAdjustments read it, so it reflects whichever instance called LoadData last.
        /// </summary>
        private static Guid _AssessmentID;
        /// <summary>
        /// Static like _AssessmentID. LoadData sets it and LoadSquareFootage reads it to fetch the
        /// total square footage.
        /// </summary>
        private static Guid _PropertyID;

        //hold assessment fields
        public AssessmentViewModel _Assessment = new AssessmentViewModel();

        /// <summary>
        /// Reads the property's total square footage on load and writes it back in SaveData.
        /// </summary>
        private BLL.Services.ShapeViewService _ShapeViewService = new BLL.Services.ShapeViewService();

        /// <summary>
        /// Set to false at the end of LoadData and to true at the start of RunCalcs.
        /// </summary>
        public bool bLoad = true;// wait till you set the data before running calcs on load
        #endregion

        /// <summary>
        /// Inspection and Structure get empty view models so members read through them exist before
        /// a caller assigns real data and calls LoadData.
        /// </summary>
        public ucCost()
        {
            InitializeComponent();

            // Every icon starts hidden; ShowErrorIcons makes only the flagged ones visible.
            HideErrorIcons();

            _Assessment.Inspection = new InspectionViewModel();
            _Assessment.Structure = new StructureViewModel();

        }

        /// <summary>
        /// Looks only at direct children of the two grids and matches Image by its lower-cased
        /// runtime type name. In gridSquareFootage an image is hidden only if its name contains
        /// "image"; in gridCashValue every Image child is hidden.
        /// </summary>
        private void HideErrorIcons()
        {
            //first hide all the error icons
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(this.gridSquareFootage); i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(this.gridSquareFootage, i);

                if (v.GetType().Name.ToLower() == "image")
                {
                    Image img = (Image)v;

                    if (img.Name.ToLower().Contains("image"))
                    {
                        img.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }

            // No name filter here, unlike the first loop.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(this.gridCashValue); i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(this.gridCashValue, i);

                if (v.GetType().Name.ToLower() == "image")
                {
                    Image img = (Image)v;
                    img.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Hides all icons first so icons from an earlier validation pass don't linger. Then, for
        /// each rule whose TabName is "Cost", it looks up the Image named "image" + ControlName,
        /// first in gridSquareFootage and then in gridCashValue, and shows it with the rule's
        /// message as tooltip.
        /// </summary>
        public void ShowErrorIcons(List<ValidationRuleViewModel> validations)
        {
            HideErrorIcons();

            //now show the error icons as needed.
            foreach (var item in validations.Where(x => x.TabName == "Cost"))
            {
                // If neither grid holds a matching image, img is null and the next line throws.
                // The empty catch swallows this and any image-loading failure, so that rule is
                // skipped and the loop goes on.
                try
                {
                    Image img = (Image)gridSquareFootage.FindName("image" + item.ControlName);
                    if (img == null)
                        img = (Image)gridCashValue.FindName("image" + item.ControlName);

                    img.ToolTip = item.PinMessage;
                    img.Visibility = System.Windows.Visibility.Visible;

                    // Suggestion icon is the default, and the colour checks below replace it. Both
                    // use Contains, so a colour containing both "red" and "yellow" ends with the
                    // warning icon because that check runs last.
                    img.Source = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "/images/ErrorSuggestion_metro.ico"));

                    if (item.PinColor.ToLower().Contains("red"))
                    {
                        img.Source = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "/images/ErrorStop_metro.ico"));
                    }
                    if (item.PinColor.ToLower().Contains("yellow"))
                    {
                        img.Source = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "/images/ErrorWarning_metro.ico"));
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        #region "Load/Save"
        /// <summary>
        /// Needs _Assessment's Inspection, Structure, CostAdjustments and AdditionalAdjustments set
        /// beforehand, since both lists are enumerated directly. The IDs are cached first because
        /// LoadSquareFootage reads the static _PropertyID.
        /// </summary>
        public void LoadData()
        {
            _AssessmentID = this._Assessment.Inspection.AssessmentID;
            _PropertyID = this._Assessment.Structure.PropertyID;

            // Runs before textBoxDepreciation is assigned below, so the stored DepreciationValue
            // replaces whatever the lookup-based SetDepreciationValue wrote.
            LoadDepreciationRating();

            textBoxBaseCost.EditValue = _Assessment.Inspection.BaseCost.ToString();

            textBoxGeoAdjust.EditValue = _Assessment.Inspection.GeographicAdjustment.ToString();

            textBoxCostDataReference.EditValue = _Assessment.Inspection.CostData;
            datePickerCostData.EditValue = _Assessment.Inspection.CostDataDate.ToString();
            datePickerCostData.EditValue = _Assessment.Inspection.CostDataDate;

            // A null DepreciationValue gives an empty string from ToString, so the editor gets
            // null rather than an empty string.
            textBoxDepreciation.EditValue = string.IsNullOrEmpty(_Assessment.Inspection.DepreciationValue.ToString()) ? null : _Assessment.Inspection.DepreciationValue.ToString();

            textBoxDescription.EditValue = _Assessment.Inspection.DepreciationExplanation;

            // With the default argument the rows come from _Assessment.CostAdjustments as already
            // loaded, not from the service.
            LoadCostAdjustments();

            LoadAdditionalAdjustments();

            //for computing the SQ FT
            LoadSquareFootage();

            bLoad = false;// wait till you set the data before running calcs on load
        }

        /// <summary>
        /// Calculations run once the control is loaded, using the values LoadData placed in the
        /// editors.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            RunCalcs(false); // run calculation loaded in LoadData()
        }

        /// <summary>
        /// Uses the static _PropertyID, so LoadData must have run first.
        /// </summary>
        public void LoadSquareFootage()
        {
            textBoxTotalSqFt.EditValue = _ShapeViewService.getTotalSquareFootage(_PropertyID.ToString());
        }

        /// <summary>
        /// Clears the panel and builds one ucCostAdjustments row per item. When fromOtherControl is
        /// true, the list is first refetched from the service by residence type, structure type and
        /// assessment ID, replacing _Assessment.CostAdjustments.
        /// </summary>
        public void LoadCostAdjustments(bool fromOtherControl = false)
        {
            panelCostAdjustments.Children.Clear();

            //add all the cost adjustment rows first
            if (fromOtherControl)
            {
                _Assessment.CostAdjustments = new List<CostAdjustmentViewModel>();
                _Assessment.CostAdjustments = _AssessmentService.GetCostAdjustments( Convert.ToInt32( this._Assessment.Structure.ResidenceTypeID), Convert.ToInt32(this._Assessment.Structure.StructureTypeID), _AssessmentID.ToString());
            }

            // Each row takes two consecutive tab indexes starting at 5: row one gets 5 and 6, row
            // two gets 7 and 8, and so on.
            int tabIndex = 5; //initial tab index

            foreach (var item in this._Assessment.CostAdjustments)
            {
                ucCostAdjustments control = new ucCostAdjustments();

                control.labelAdjustment.Content = item.CostAdjustment;
                control.labelUnits.Content = item.CostAdjustmentUnit;
                control.textBoxQuantity.Text = item.Quantity.ToString();
                control.textBoxUnitsCost.Text = item.UnitCost.ToString();
                control.labelUnitsCost.Content = String.Format("{0:C}", item.TotalCost);
                // SaveData and RunCalcs read this lookup ID back, and RunCalcs uses it to match
                // computed totals to rows.
                control.hiddenLookupID.Content = item.CostAdjustmentLookupID; // Hidden field

                //tab control order
                control.textBoxQuantity.TabIndex = tabIndex;
                tabIndex += 1;
                control.textBoxUnitsCost.TabIndex = tabIndex;
                tabIndex += 1;
                //end of tab control order

                control.SetValue();
                panelCostAdjustments.Children.Add(control);

            }
        }


        /// <summary>
        /// Maps each item to controls by its zOrder suffix; zOrder 3 fills textBoxAdjustments3,
        /// textBoxAAQuantity3, textBoxAAUnitsCost3 and labelAAUnitsCost3. An item whose control is
        /// missing is skipped by the null checks. Slots with no item keep their current content,
        /// because nothing is cleared here.
        /// </summary>
        public void LoadAdditionalAdjustments()
        {
            foreach (AdditionalAdjustmentViewModel item in this._Assessment.AdditionalAdjustments)
            {
                object ctl;

                ctl = gridAdditionalAdjustments.FindName("textBoxAdjustments" + item.zOrder);
                if (ctl != null)
                {
                    ((DevExpress.Xpf.Editors.TextEdit)ctl).Text = item.AdjustmentName;
                }

                ctl = gridAdditionalAdjustments.FindName("textBoxAAQuantity" + item.zOrder);
                if (ctl != null)
                {
                    ((DevExpress.Xpf.Editors.TextEdit)ctl).EditValue = string.IsNullOrEmpty(item.Quantity.ToString()) ? "0" : item.Quantity.ToString();
                }

                ctl = gridAdditionalAdjustments.FindName("textBoxAAUnitsCost" + item.zOrder);
                if (ctl != null)
                {
                    ((DevExpress.Xpf.Editors.TextEdit)ctl).Text = string.IsNullOrEmpty(item.UnitCost.ToString()) ? "0" : item.UnitCost.ToString();
                }

                ctl = gridAdditionalAdjustments.FindName("labelAAUnitsCost" + item.zOrder);
                if (ctl != null)
                {
                    ((Label)ctl).Content = String.Format("{0:C}", item.TotalCost);
                }
                
            }
        }

        /// <summary>
        /// Clears each TextEdit that is a direct child of the grid, matched by lower-cased type
        /// name; labels such as labelAAUnitsCost keep their text.
        /// </summary>
        public void ResetAdditionalAdjustments()
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(this.gridAdditionalAdjustments); i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(this.gridAdditionalAdjustments, i);

                if (v.GetType().Name.ToLower() == "textedit")
                {
                    ((DevExpress.Xpf.Editors.TextEdit)v).EditValue = null;
                }
            }
        }

        /// <summary>
        /// Binds the combo to lookup items, showing LookupFieldName and using LookupID as the
        /// value. The stored rating is selected only when found at a position above 0. A rating at
        /// position 0, or one not found (-1), selects the first entry and skips
        /// SetDepreciationValue, leaving "0.00 %".
        /// </summary>
        public void LoadDepreciationRating()
        {
            List<LookupViewModel> list = LookupViewService.GetLookup(24, true); // depreciation rating - 24
            comboBoxDepreciation.ItemsSource = list;
            comboBoxDepreciation.DisplayMember = "LookupFieldName";
            comboBoxDepreciation.ValueMember = "LookupID";

            textBoxDepreciation.Text = "0.00 %";

            int index = list.FindIndex(x => x.LookupID == _Assessment.Inspection.DepreciationRatingID);

            if (index > 0)
            {
                comboBoxDepreciation.SelectedIndex = index;

                // SetDepreciationValue reads DepreciationRatingID from the view model, which here
                // equals the selected item's ID.
                SetDepreciationValue(false);
            }
            else
            {
                comboBoxDepreciation.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Copies editors and labels into _Assessment. With writeToDB false only the view model is
        /// refreshed. Label values are the currency strings RunCalcs wrote, so "$" is stripped
        /// before conversion.
        /// </summary>
        public void SaveData(bool writeToDB = true) // set default to write to DB
        {
            _Assessment.Inspection.AssessmentID = _AssessmentID;
            _Assessment.Inspection.BaseCost = String.IsNullOrEmpty(textBoxBaseCost.Text) ? (decimal?)null : Convert.ToDecimal(textBoxBaseCost.Text);

            _Assessment.Inspection.GeographicAdjustment = String.IsNullOrEmpty(textBoxGeoAdjust.Text) ? (decimal?)null : Convert.ToDecimal(textBoxGeoAdjust.Text);

            _Assessment.Inspection.CostData = textBoxCostDataReference.Text;
            _Assessment.Inspection.CostDataDate = datePickerCostData.EditValue == null ? (DateTime?)null : Convert.ToDateTime(datePickerCostData.EditValue);

            // Position 0 or no selection saves a null rating, matching LoadDepreciationRating,
            // which treats the first entry as unselected.
            _Assessment.Inspection.DepreciationRatingID = comboBoxDepreciation.SelectedIndex < 1 ? (int?)null : ((LookupViewModel)comboBoxDepreciation.SelectedItem).LookupID;
            // Strips the " %" suffix, so "12.5 %" becomes 12.5.
            _Assessment.Inspection.DepreciationValue = String.IsNullOrEmpty(textBoxDepreciation.Text) ? (decimal?)null : Convert.ToDecimal(textBoxDepreciation.Text.Replace(" %", ""));
            _Assessment.Inspection.DepreciationExplanation = textBoxDescription.Text;

            _Assessment.Inspection.TotalAdjustments = String.IsNullOrEmpty(labelTotalAdjustments.Content.ToString())
                        ? (decimal?)null : Convert.ToDecimal(labelTotalAdjustments.Content.ToString().Replace("$", ""));

            _Assessment.Inspection.ReplacementCostSqFt = String.IsNullOrEmpty(labelCostPerSqFt.Content.ToString())
                        ? (decimal?)null : Convert.ToDecimal(labelCostPerSqFt.Content.ToString().Replace("$", ""));

            // Both TotalReplacementCost and ReplacementCost take this label's value. An empty
            // label gives 0 here, not null.
            _Assessment.Inspection.TotalReplacementCost = String.IsNullOrEmpty(labelTotalReplacementCost.Content.ToString())
                        ? 0 : Convert.ToDecimal(labelTotalReplacementCost.Content.ToString().Replace("$", ""));

            _Assessment.Inspection.ReplacementCost = String.IsNullOrEmpty(labelTotalReplacementCost.Content.ToString())
                        ? 0 : Convert.ToDecimal(labelTotalReplacementCost.Content.ToString().Replace("$", ""));

            // Rebuilt from the panel rows, so rows added or removed on screen are what gets saved.
            // Each row's InspectionID is the assessment ID.
            _Assessment.CostAdjustments = new List<CostAdjustmentViewModel>(); //reset it
            foreach (ucCostAdjustments item in panelCostAdjustments.Children)
            {
                var ca = new CostAdjustmentViewModel();
                ca.CostAdjustment = item.labelAdjustment.Content.ToString();
                ca.CostAdjustmentLookupID = Convert.ToInt32(item.hiddenLookupID.Content);
                ca.InspectionID = _AssessmentID;
                ca.Quantity = String.IsNullOrEmpty(item.textBoxQuantity.Text) ? (decimal?)null : Convert.ToDecimal(item.textBoxQuantity.Text);
                
                ca.UnitCost = String.IsNullOrEmpty(item.textBoxUnitsCost.Text) ? (decimal?)null : Convert.ToDecimal(item.textBoxUnitsCost.Text);
                
                ca.Units = item.labelUnits.Content.ToString();
                // Removes "$" and "," first, so "$1,250.00" converts to 1250.00.
                ca.TotalCost = String.IsNullOrEmpty(item.labelUnitsCost.Content.ToString()) ? (decimal?)null : Convert.ToDecimal(item.labelUnitsCost.Content.ToString().Replace("$", "").Replace(",", ""));

                _Assessment.CostAdjustments.Add(ca);
            }

            _Assessment.AdditionalAdjustments = new List<AdditionalAdjustmentViewModel>();
            // Always produces seven slots numbered 1 to 7, even empty ones. Each slot's controls
            // are found by the number suffix.
            for (int i = 1; i <= 7; i++) // 7 additional adjustments
            {
                var aa = new AdditionalAdjustmentViewModel();
                aa.zOrder = i;
				aa.InspectionID = _AssessmentID;

                object ctl;

                ctl = gridAdditionalAdjustments.FindName("textBoxAdjustments" + i);
                if (ctl != null)
                {
                    aa.AdjustmentName = ((DevExpress.Xpf.Editors.TextEdit)ctl).Text;
                }

                ctl = gridAdditionalAdjustments.FindName("textBoxAAQuantity" + i);
                if (ctl != null)
                {
                    aa.Quantity = ((DevExpress.Xpf.Editors.TextEdit)ctl).EditValue == null ? (decimal?)null : Convert.ToDecimal(((DevExpress.Xpf.Editors.TextEdit)ctl).EditValue);
                }

                ctl = gridAdditionalAdjustments.FindName("textBoxAAUnitsCost" + i);
                if (ctl != null)
                {
                    aa.UnitCost = ((DevExpress.Xpf.Editors.TextEdit)ctl).EditValue == null ? (decimal?)null : Convert.ToDecimal(((DevExpress.Xpf.Editors.TextEdit)ctl).EditValue);
                }

                ctl = gridAdditionalAdjustments.FindName("labelAAUnitsCost" + i);
                if (ctl != null)
                {
                    aa.TotalCost = String.IsNullOrEmpty(((Label)ctl).Content.ToString()) ? (decimal?)null : Convert.ToDecimal(((Label)ctl).Content.ToString().Replace("$", "").Replace(",", ""));
                }

                _Assessment.AdditionalAdjustments.Add(aa);
            }

            // Writes square footage for the structure's PropertyID first, then saves the whole
            // view model through SaveCostTab.
            if (writeToDB)
            {
                _ShapeViewService.UpdateTotalSquareFootage(_Assessment.Structure.PropertyID.ToString(), Convert.ToDecimal(textBoxTotalSqFt.EditValue));
                _AssessmentService.SaveCostTab(_Assessment);
            }
        }

        /// <summary>
        /// calculations for cost tab
        /// </summary>
        public void RunCalcs(bool fromOtherControl = false) // need the parameter here with a default value of false because user added or removed cost adjustment control
        {
            bLoad = true;// wait till you set the data before running calcs on load
            // for misc cost calculation without reloading from db
            MainWindow mw = (MainWindow)Application.Current.MainWindow;
            // Assumes the main window's first MainDock child is a ucAssessment. With no children
            // nothing is computed, and the labels keep their previous values.
            if (mw.MainDock.Children.Count > 0)
            {


                // _CalcModel belongs to the host control. Each call overwrites all of its inputs
                // before computing.
                ucAssessment ucAssessmentControl = (ucAssessment)mw.MainDock.Children[0];
                // Basic info to compute
                ucAssessmentControl._CalcModel.BaseCostPerSqFt = String.IsNullOrEmpty(textBoxBaseCost.Text) ? 0 : Convert.ToDecimal(textBoxBaseCost.EditValue);
                ucAssessmentControl._CalcModel.SquareFeet = String.IsNullOrEmpty(textBoxTotalSqFt.Text) ? 0 : Convert.ToDecimal(textBoxTotalSqFt.EditValue);
                ucAssessmentControl._CalcModel.GeographicAdjustment = String.IsNullOrEmpty(textBoxGeoAdjust.Text) ? 0 : Convert.ToDecimal(textBoxGeoAdjust.EditValue);
                // Needs a selected combo item; LoadDepreciationRating always selects one after
                // binding.
                ucAssessmentControl._CalcModel.DepreciationRating = ((LookupViewModel)comboBoxDepreciation.SelectedItem).LookupID;

                ucAssessmentControl._CalcModel.DepreciationPercentage = String.IsNullOrEmpty(textBoxDepreciation.Text) ? 0 : Convert.ToDecimal(textBoxDepreciation.EditValue);


                // Rebuilt on each call from the panel rows. Empty quantity or unit cost becomes 0
                // instead of null.
                ucAssessmentControl._CalcModel.CostAdjustments = new List<CalculationEngine.Models.CostAdjustment>(); //reset it
                foreach (ucCostAdjustments item in panelCostAdjustments.Children)
                {
                    var ca = new CalculationEngine.Models.CostAdjustment();

                    ca.CostAdjustmentLookupID = Convert.ToInt32(item.hiddenLookupID.Content);

                    ca.Quantity = String.IsNullOrEmpty(item.textBoxQuantity.Text) ? 0 : Convert.ToDecimal(item.textBoxQuantity.Text);
                    ca.UnitCost = String.IsNullOrEmpty(item.textBoxUnitsCost.Text) ? 0 : Convert.ToDecimal(item.textBoxUnitsCost.Text);

                    ucAssessmentControl._CalcModel.CostAdjustments.Add(ca);
                }


                //Additional Adjustments
                ucAssessmentControl._CalcModel.AdditionalAdjustments = new List<CalculationEngine.Models.AdditionalAdjustment>();
                // hasValue depends only on whether a slot's controls exist, not on their content.
                // So when the controls are present, all seven slots are sent, and empty editors
                // give null Quantity and UnitCost.
                for (int i = 1; i <= 7; i++)
                {
                    bool hasValue = false;
                    var aa = new CalculationEngine.Models.AdditionalAdjustment();

                    object ctl;
                    aa.zOrder = i;

                    ctl = gridAdditionalAdjustments.FindName("textBoxAdjustments" + i);
                    if (ctl != null)
                    {
                        hasValue = true;
                    }

                    ctl = gridAdditionalAdjustments.FindName("textBoxAAQuantity" + i);
                    if (ctl != null)
                    {
                        aa.Quantity = ((DevExpress.Xpf.Editors.TextEdit)ctl).EditValue == null ? (decimal?)null : Convert.ToDecimal(((DevExpress.Xpf.Editors.TextEdit)ctl).EditValue);
                        hasValue = true;
                    }

                    ctl = gridAdditionalAdjustments.FindName("textBoxAAUnitsCost" + i);
                    if (ctl != null)
                    {
                        aa.UnitCost = ((DevExpress.Xpf.Editors.TextEdit)ctl).EditValue == null ? (decimal?)null : Convert.ToDecimal(((DevExpress.Xpf.Editors.TextEdit)ctl).EditValue);
                        hasValue = true;
                    }

                    if (hasValue)
                    {
                        ucAssessmentControl._CalcModel.AdditionalAdjustments.Add(aa);
                    }

                }//end of for loop

                // Fills the model's outputs. The labels then show them with the current culture's
                // currency format, which SaveData later parses back.
                ucAssessmentControl.RunCalculations();

                labelCost.Content = String.Format("{0:c}", ucAssessmentControl._CalcModel.Cost);
                labelTotalAdjustments.Content = String.Format("{0:c}", ucAssessmentControl._CalcModel.TotalAdjustments);
                labelTotalReplacementCost.Content = String.Format("{0:c}", ucAssessmentControl._CalcModel.TotalReplacementCost);
                labelCostPerSqFt.Content = String.Format("{0:c}", ucAssessmentControl._CalcModel.ReplacementCostPerSqFt);
                labelCashValue.Content = String.Format("{0:c}", ucAssessmentControl._CalcModel.ComputedActualCashValue);

                //COST ADJUSTMENTS
                foreach (ucCostAdjustments item in panelCostAdjustments.Children)
                {
                    // Matches each row to a computed adjustment by lookup ID. With no match, a new
                    // CostAdjustment supplies the default total. Rows sharing a lookup ID all show
                    // the first match's total.
                    var costAdjustment = ucAssessmentControl._CalcModel.CostAdjustments.Where(x => x.CostAdjustmentLookupID.ToString() == item.hiddenLookupID.Content.ToString()).FirstOrDefault() ?? new CalculationEngine.Models.CostAdjustment();
                    item.labelUnitsCost.Content = String.Format("{0:c}", costAdjustment.TotalCost);
                }

                //additional adjustments
                for (int i = 1; i <= 7; i++)
                {
                    // Same matching by zOrder for the seven fixed slots. A slot missing from the
                    // model shows the default total.
                    var aa = ucAssessmentControl._CalcModel.AdditionalAdjustments.Where(x => x.zOrder == i).FirstOrDefault() ?? new CalculationEngine.Models.AdditionalAdjustment();

                    object ctl = gridAdditionalAdjustments.FindName("labelAAUnitsCost" + i);
                    if (ctl != null)
                    {
                        ((Label)ctl).Content = String.Format("{0:C}", aa.TotalCost);
                    }
                }
                
            }
            
        }////////////// END OF RUN CALCS ///////////////




        #endregion

        #region "Events"
      
        /// <summary>
        /// Opens the square-footage calculator modally for the structure's property, owned by the
        /// window that hosts this control.
        /// </summary>
        private void btnSqFtCalc_Click(object sender, RoutedEventArgs e)
        {
            var owner = (MainWindow)Window.GetWindow(this);  // find the topmost window
            calculatorMain dlgSSQ = new calculatorMain(_Assessment.Structure.PropertyID.ToString()) {Owner = owner};
            dlgSSQ.ShowDialog();
             
           
        }

        /// <summary>
        /// Shared handler for the text editors. It strips " %", converts the value and stores its
        /// absolute value, so "-12.5 %" becomes 12.5. An empty value becomes 0, and non-numeric
        /// text makes Convert.ToDecimal throw. Every change then re-runs RunCalcs.
        /// </summary>
        private void textBox_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            DevExpress.Xpf.Editors.TextEdit item = (DevExpress.Xpf.Editors.TextEdit)sender;

            //since this user cannot have a negative, convert it first to postive
            decimal amount = 0;
            if (item.EditValue != null)
            {

                if (!string.IsNullOrEmpty((item.EditValue).ToString().Replace(" %", "")))
                {
                    amount = Convert.ToDecimal((item.EditValue).ToString().Replace(" %", ""));
                }

                item.EditValue = Math.Abs(amount);

            }

            RunCalcs(); // for misc cost calculation without reloading from db
        }

        /// <summary>
        /// With reset, only clears the editor. Otherwise it looks up a percentage by story type,
        /// structure use, structure type and rating, passing 0 for any null ID. A result of 0
        /// leaves the text empty; 15 shows as "15 %".
        /// </summary>
        public void SetDepreciationValue(bool reset = false)
        {

            if (reset)
            {
                textBoxDepreciation.EditValue = null;
                return;
            }

            int storyTypeID = this._Assessment.Structure.StoryTypeID ?? 0;
            int structureUseID = this._Assessment.Structure.StructureUseID ?? 0;
            int structureTypeID = this._Assessment.Structure.StructureTypeID ?? 0;
            int depreciationRatingID = this._Assessment.Inspection.DepreciationRatingID ?? 0;

            decimal val = LookupViewService.GetDepreciationValue(storyTypeID, structureUseID, structureTypeID, depreciationRatingID);

            if (val == 0)
            {
                textBoxDepreciation.Text = "";
            }
            else
            {
                textBoxDepreciation.Text = val + " %";
            }

        }

        /// <summary>
        /// No selection is treated as an item with LookupID 0, which clears the rating. The view
        /// model is updated before SetDepreciationValue because that method reads the rating from
        /// the view model.
        /// </summary>
        private void comboBoxDepreciation_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            LookupViewModel item = (LookupViewModel)comboBoxDepreciation.SelectedItem == null ? new LookupViewModel() : (LookupViewModel)comboBoxDepreciation.SelectedItem;

            this._Assessment.Inspection.DepreciationRatingID = item.LookupID == 0 ? (int?)null : item.LookupID;
            
            SetDepreciationValue(false);
            
            // For this rating the explanation box appears and the percentage becomes editable. The
            // prompt shows only while the host's tab control has index 2 selected.
            if (item.LookupID == 389) //Description
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                if (mw.MainDock.Children.Count > 0)
                {
                    var tabIndex = ((ucAssessment)mw.MainDock.Children[0]).tabControl.SelectedIndex;
                    if (tabIndex == 2)
                    {
                        MessageBox.Show("Please enter an explanation for the depreciation", "Depreciation", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }

                textBoxDescription.Visibility = System.Windows.Visibility.Visible;
                textBoxDepreciation.IsReadOnly = false;

                labelDescription.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Other ratings hide and clear the explanation and lock the percentage, which
                // SetDepreciationValue fills from the lookup.
                textBoxDescription.Visibility = System.Windows.Visibility.Hidden;
                textBoxDescription.Text = "";
                textBoxDepreciation.IsReadOnly = true;
                labelDescription.Visibility = System.Windows.Visibility.Collapsed;
            }
            

            RunCalcs(); // for misc cost calculation without reloading from db
        }

        #region "Help/Link Controls"
        /// <summary>
        /// Each help button opens the user manual modally at a topic string, owned by the main
        /// window.
        /// </summary>
        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            var owner = (MainWindow)Application.Current.MainWindow;
            
            Help.DisplayUserManual helpWindow = new Help.DisplayUserManual("62") {Owner = owner};
            helpWindow.ShowDialog();

        }

        /// <summary>
        /// Opens the same topic as btnHelp_Click.
        /// </summary>
        private void btnHelp1_Click(object sender, RoutedEventArgs e)
        {
            var owner = (MainWindow)Application.Current.MainWindow;

            Help.DisplayUserManual helpWindow = new Help.DisplayUserManual("62") { Owner = owner };
            helpWindow.ShowDialog();
        }

        /// <summary>
        /// Opens the same topic as btnHelp3_Click and btnHelp4_Click.
        /// </summary>
        private void btnHelp2_Click(object sender, RoutedEventArgs e)
        {
            var owner = (MainWindow)Application.Current.MainWindow;

            Help.DisplayUserManual helpWindow = new Help.DisplayUserManual("63") { Owner = owner };
            helpWindow.ShowDialog();
        }

        private void btnHelp3_Click(object sender, RoutedEventArgs e)
        {
            var owner = (MainWindow)Application.Current.MainWindow;

            Help.DisplayUserManual helpWindow = new Help.DisplayUserManual("63") { Owner = owner };
            helpWindow.ShowDialog();
        }

        private void btnHelp4_Click(object sender, RoutedEventArgs e)
        {
            var owner = (MainWindow)Application.Current.MainWindow;

            Help.DisplayUserManual helpWindow = new Help.DisplayUserManual("63") { Owner = owner };
            helpWindow.ShowDialog();
        }

        private void btnHelp5_Click(object sender, RoutedEventArgs e)
        {
            var owner = (MainWindow)Application.Current.MainWindow;

            Help.DisplayUserManual helpWindow = new Help.DisplayUserManual("64") { Owner = owner };
            helpWindow.ShowDialog();
        }
        #endregion

        #endregion

        /// <summary>
        /// Skips checks when the control is disabled, when the first combo entry is selected, or
        /// when the value is null or not numeric after removing "%". Otherwise a value must be
        /// above 0 and at most 100: 0 fails, 100 passes and 100.5 fails.
        /// </summary>
        private void textBoxDepreciation_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            if (!this.IsEnabled)
                return;

            //if depreciation is 0, skip the validation
            if (this.IsEnabled && comboBoxDepreciation.SelectedIndex == 0)
                return;
            
            if (e.Value == null)
                return;

            string depPercent = (e.Value).ToString().Replace("%", "").Trim();
            if (!VisualTools.Utilities.IsNumeric(depPercent))
                return;

            decimal decAmount = Convert.ToDecimal(depPercent);

            if (decAmount <= 0 || decAmount > 100)
            {
                e.ErrorContent = "This is not a valid depreciation percentage for a structure that has physical dmage. Please try again." + Environment.NewLine
                    + "(Note: 0% is used for those structures who have been marked as 'No Physical Damage' whose cause of damage w due to flooding.)";
                e.IsValid = false;
            }
        }

        private void textBoxBaseCost_GotFocus(object sender, RoutedEventArgs e)
        {
        }

    }
}
