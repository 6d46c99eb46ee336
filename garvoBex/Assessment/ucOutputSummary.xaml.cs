/*
 * Shows the output summary tab of an assessment: radio buttons for two lookup lists, editors for
 * appraisal and estimate inputs, and read-only results. LoadData copies the saved inspection into
 * the controls, and SaveData reads them back and sends the assessment to AssessmentService.
 * Results are not computed here. RunCalcs pushes the current inputs into the calculation model of
 * the ucAssessment that is the first child of the main window's MainDock, has it recalculate, and
 * copies the formatted results back into labels and text boxes. Editor changes and radio clicks
 * both rerun RunCalcs, so the displayed results follow each edit.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using BLL.Service;
using BLL.ViewModel;
using garvoBex.Help;

namespace garvoBex.Assessment
{   /// <summary>
    /// Interaction logic for ucOutputSummary.xaml
    /// </summary>
    
    public partial class ucOutputSummary : UserControl
    {
        /// <summary>
        /// Callers fill _Assessment's Inspection and Structure before calling LoadData; the
        /// constructor only gives it empty ones so the handlers that run first do not hit null.
        /// </summary>
        public AssessmentService _AssessmentService = new AssessmentService();
        public AssessmentViewModel _Assessment = new AssessmentViewModel();
        /// <summary>
        /// These three fields are static, so every instance of this control shares them; the print
        /// handlers read the assessment ID and structure type stored here.
        /// </summary>
        private static Guid _AssessmentID;

        private static string _StructureType;
        private static Guid _PropertyID;
        

        public ucOutputSummary()
        {
            InitializeComponent();

           _Assessment.Inspection = new InspectionViewModel();
           _Assessment.Structure = new StructureViewModel();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Recalculates as soon as the tab appears, so results show even before LoadData runs.
            RunCalcs();
        }

        public void LoadData()
        {
            // Keeps the ID aside because SaveData writes it back onto the inspection before
            // saving.
            _AssessmentID = _Assessment.Inspection.AssessmentID;

            _PropertyID = _Assessment.Structure.PropertyID;

            // The radio lists are rebuilt before the editors are filled, so their checked state
            // reflects the loaded inspection's IDs.
            LoadBuildingValue();


            LoadRepairCosts();

            tProfMarketAppraisal.EditValue = _Assessment.Inspection.MarketAppraisal.ToString();
            tTaxAssess.EditValue = _Assessment.Inspection.TaxAssessedValue.ToString();
            tFactorAdj.EditValue = _Assessment.Inspection.FactorAdjustment.ToString();
            tContractorEst.EditValue = _Assessment.Inspection.ContractorEstimate.ToString();
            tCommunityEst.EditValue = _Assessment.Inspection.CommunityEstimate.ToString();
           
            tPercentExisting.EditValue = _Assessment.Inspection.ExistingImprovementPercent.ToString();

            // Runs last, once every input editor holds the loaded values, so the results match the
            // saved inputs.
            RunCalcs();
        }

        /// <summary>
        /// Builds one radio button per entry of lookup list 25, checking the one whose LookupID
        /// matches the inspection's ValueOfBuildingID; buttons in the same panel are mutually
        /// exclusive in WPF.
        /// </summary>
        public void LoadBuildingValue()
        {
            var value = LookupViewService.GetLookup(25, false);

            // Clearing first keeps repeated loads from adding a second set of buttons.
            panelBuildingValue.Children.Clear();
            int i = 0;
            foreach (LookupViewModel item in value)
            {
                RadioButton r = new RadioButton();
                // Thickness is a struct, so the copy is changed and then assigned back; this gives
                // a 2-unit margin on every side.
                Thickness margin = r.Margin;
                margin.Left = 2;
                margin.Right = 2;
                margin.Top = 2;
                margin.Bottom = 2;
                r.Margin = margin;
                r.Content = item.LookupFieldName;
                // SaveData and the click handler read the LookupID back from Tag.
                r.Tag = item.LookupID;
                r.Click += ComputedDamages_Click;
                r.IsChecked = _Assessment.Inspection.ValueOfBuildingID == item.LookupID;

                panelBuildingValue.Children.Add(r);
                i++;
            }
        }

        /// <summary>
        /// Same pattern as LoadBuildingValue, for lookup list 26 and the inspection's
        /// CostOfRepairsID.
        /// </summary>
        public void LoadRepairCosts()
        {
            var value = LookupViewService.GetLookup(26, false);

            panelRepairCost.Children.Clear();
            int i = 0;
            foreach (LookupViewModel item in value)
            {
                RadioButton r = new RadioButton();
                Thickness margin = r.Margin;
                margin.Left = 2;
                margin.Right = 2;
                margin.Top = 2;
                margin.Bottom = 2;
                r.Margin = margin;
                r.Content = item.LookupFieldName;
                r.Tag = item.LookupID;
                r.Click += RepairCosts_Click;
                r.IsChecked = _Assessment.Inspection.CostOfRepairsID == item.LookupID;
                panelRepairCost.Children.Add(r);
                i++;
            }
        }

        /// <summary>
        /// Reads the controls back into the inspection and saves it. It relies on RunCalcs having
        /// run, since the percent, message and computed values are taken from the displayed
        /// results.
        /// </summary>
        public void SaveData()
        {
            _Assessment.Inspection.AssessmentID = _AssessmentID;

            // A blank editor saves as null rather than zero.
            _Assessment.Inspection.MarketAppraisal = (string.IsNullOrEmpty(tProfMarketAppraisal.Text)) ? new decimal?() : Convert.ToDecimal(tProfMarketAppraisal.EditValue);

            _Assessment.Inspection.TaxAssessedValue = (string.IsNullOrEmpty(tTaxAssess.Text)) ? new decimal?() : Convert.ToDecimal(tTaxAssess.EditValue);

            _Assessment.Inspection.FactorAdjustment = (string.IsNullOrEmpty(tFactorAdj.Text)) ? new decimal?() : Convert.ToDecimal(tFactorAdj.EditValue);

            _Assessment.Inspection.ContractorEstimate = (string.IsNullOrEmpty(tContractorEst.Text)) ? new decimal?() : Convert.ToDecimal(tContractorEst.EditValue);

            _Assessment.Inspection.CommunityEstimate = (string.IsNullOrEmpty(tCommunityEst.Text)) ? new decimal?() : Convert.ToDecimal(tCommunityEst.EditValue);

            _Assessment.Inspection.ExistingImprovementPercent = (string.IsNullOrEmpty(tPercentExisting.Text)) ? new decimal?() : Convert.ToDecimal(tPercentExisting.EditValue);

            // RunCalcs writes this box with the currency format, for example "$1,234.50", so it is
            // parsed with NumberStyles.Currency.
            _Assessment.Inspection.ComputedActualCashValue = (string.IsNullOrEmpty(tComputedActual.Text)) ? new decimal?() : decimal.Parse(tComputedActual.Text, System.Globalization.NumberStyles.Currency);

            // The label reads like "45.7 %", so the saved value is 45.7, in percent units, not the
            // fraction 0.457.
            _Assessment.Inspection.PercentDamage = PercentToDecimal(labelPercentDamaged.Text);
            _Assessment.Inspection.DamageMessage = labelFinalAssessment.Text;



            // The "%" suffix that RunCalcs appends is stripped before converting; what is left is
            // again in percent units.
            _Assessment.Inspection.RepairReconstructPercent = (string.IsNullOrEmpty(tRepairReconstruct.Text.Replace("%", "").Trim())) ? new decimal?() : Convert.ToDecimal(tRepairReconstruct.Text.Replace("%", "").Trim());


            //*************** Value of Building
            _Assessment.Inspection.ValueOfBuildingID = null;
            // The ID is reset to null first, so no checked button means null; if several were
            // checked, the last one in panel order wins.
            foreach (RadioButton item in panelBuildingValue.Children)
            {
                if (item.IsChecked == true)
                {
                    _Assessment.Inspection.ValueOfBuildingID = Convert.ToInt16(item.Tag);
                }
            }

            //*************** Repair Costs
            _Assessment.Inspection.CostOfRepairsID = null;
            foreach (RadioButton item in panelRepairCost.Children)
            {
                if (item.IsChecked == true)
                {
                    _Assessment.Inspection.CostOfRepairsID = Convert.ToInt16(item.Tag);
                }
            }

            _AssessmentService.SaveOutputSummaryTab(_Assessment);
        }


        #region Calculations
        /// <summary>
        /// Does nothing unless MainDock has a child, and that first child must be a ucAssessment or
        /// the cast throws. Blank editors count as 0 here, whereas SaveData stores them as null.
        /// </summary>
        public void RunCalcs()
        {
            // Multiplier that turns the model's fractions into percents, for example 0.4567 × 100
            // shown as "45.7 %".
            int val = 100;
            var win = (MainWindow)Application.Current.MainWindow;
            
            if (win.MainDock.Children.Count > 0)
            {
                var asmt = (ucAssessment)win.MainDock.Children[0];
                asmt._CalcModel.ValueOfBuildingID = _Assessment.Inspection.ValueOfBuildingID;
                asmt._CalcModel.CostOfRepairsID = _Assessment.Inspection.CostOfRepairsID;
                asmt._CalcModel.ProMarketAppraisal = (string.IsNullOrEmpty(tProfMarketAppraisal.Text)) ? 0 : Convert.ToDecimal(tProfMarketAppraisal.EditValue);
                asmt._CalcModel.TaxAssessedValue = (string.IsNullOrEmpty(tTaxAssess.Text)) ? 0 : Convert.ToDecimal(tTaxAssess.EditValue);
                asmt._CalcModel.FactorAdjustment = (string.IsNullOrEmpty(tFactorAdj.Text)) ? 0 : Convert.ToDecimal(tFactorAdj.EditValue);
                asmt._CalcModel.ContractorEstimate = (string.IsNullOrEmpty(tContractorEst.Text)) ? 0 : Convert.ToDecimal(tContractorEst.EditValue);
                asmt._CalcModel.CommunityEstimate = (string.IsNullOrEmpty(tCommunityEst.Text)) ? 0 : Convert.ToDecimal(tCommunityEst.EditValue);
                asmt._CalcModel.PercentOfExistingImprovements = (string.IsNullOrEmpty(tPercentExisting.Text)) ? 0 : Convert.ToDecimal(tPercentExisting.EditValue);
                asmt.RunCalculations();
                // Stored for the print handlers, which pass it to the report.
                _StructureType = _Assessment.Structure.StructureTypeID.ToString();

                var structureCalculations = (ucAssessment)win.MainDock.Children[0];

                labelPercentDamaged.Text = string.Format("{0:0.0}", structureCalculations._CalcModel.PercentDamaged * val) + " %";


                labelFinalAssessment.Text = structureCalculations._CalcModel.FinalAssessment;
                  // The "c" format uses the current culture's currency symbol and separators.
                  labelAdjustedTaxValue.Content = string.Format("{0:c}", structureCalculations._CalcModel.AdjTaxAssessedValue);

                tReplacement.Text = string.Format("{0:c}", structureCalculations._CalcModel.TotalReplacementCost);

                tComputed.Text = string.Format("{0:c}", structureCalculations._CalcModel.ElementTotalEstimatedDamage);

                // This value is shown as it stands, without the × 100 used for the other two
                // percentages.
                tDepreciation.Text = string.Format("{0:0.0}", structureCalculations._CalcModel.DepreciationPercentage) + " %";

                tComputedActual.Text = string.Format("{0:c}", structureCalculations._CalcModel.ComputedActualCashValue);

                tRepairReconstruct.Text = string.Format("{0:0.0}", structureCalculations._CalcModel.RepairReconPercentage * val) + " %";
            }
        }

        #endregion


        #region Events and Methods

        private void ComputedDamages_Click(object sender, RoutedEventArgs e)
        {
            var selectedButton = (RadioButton)sender;
            // Stores the choice on the inspection right away, so the recalculation sees it without
            // a save.
            _Assessment.Inspection.ValueOfBuildingID = Convert.ToInt32(selectedButton.Tag.ToString());
            RunCalcs();
        }

        private void RepairCosts_Click(object sender, RoutedEventArgs e)
        {
            var selectedButton = (RadioButton)sender;
            _Assessment.Inspection.CostOfRepairsID = Convert.ToInt32(selectedButton.Tag.ToString());
            RunCalcs();
        }

        /// <summary>
        /// Each edit to an input editor recalculates, so the results stay in step with typing.
        /// </summary>
        private void textbox_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            RunCalcs();
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            var win = (MainWindow)Application.Current.MainWindow;
            // Opens the user manual at the section identifier "67", modal over the main window.
            var help = new DisplayUserManual("67");
            help.Owner = win;
            help.ShowDialog();
        }

        private void printSummary_Click(object sender, EventArgs e)
        {
            var win = (MainWindow)Window.GetWindow(this);
            // Uses the shared static assessment ID and structure type; _StructureType stays null
            // until RunCalcs has reached a ucAssessment.
            var indReport = new IndividualReport("summary", _AssessmentID.ToString(), _StructureType);
            indReport.Owner = win;
            indReport.ShowDialog();
        }

        private void printDetailed_Click(object sender, EventArgs e)
        {
            var win = (MainWindow)Window.GetWindow(this);
            var indReport = new IndividualReport("detail", _AssessmentID.ToString(), _StructureType);
            indReport.Owner = win;
            indReport.ShowDialog();
        }

        #endregion

        #region Formatting for Percent

        /// <summary>
        /// Turns a percent string back into a number: null gives 0, "%" and surrounding spaces are
        /// removed, an empty remainder gives 0, and anything else goes through Convert.ToDecimal,
        /// which throws on text that is not a number. For example, "12.5 %" gives 12.5.
        /// </summary>
        public decimal PercentToDecimal(object value)
        {
            decimal val = 0;
            if (value == null) return val;
            value = value.ToString().Replace("%", "").Trim();
            if (!string.IsNullOrEmpty(value.ToString()))
            {
                val = Convert.ToDecimal(value.ToString().Replace("%", "").Trim());
            }
            return val;
        }

        #endregion
    }
}
