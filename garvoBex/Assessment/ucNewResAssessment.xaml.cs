/*
 * Fills the read-only summary fields of a residential assessment from its Inspection data. Stored
 * values are shown as they are, lookup IDs are turned into their display names, and dates use the
 * short date format.
 */
using BLL.Service;
using BLL.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace garvoBex.Assessment
{
    /// <summary>
    /// Interaction logic for ucNewResAssessment.xaml
    /// </summary>
    public partial class ucNewResAssessment : UserControl
    {
        

        public ucNewResAssessment()
        {
            InitializeComponent();
        }

        public void LoadData(AssessmentViewModel assessment)
        {
            this.txtPercent.EditValue = assessment.Inspection.PercentDamage;
            // The computed value is the tax assessed value scaled by the adjustment factor, for
            // example 100,000 times 1.5 gives 150,000.
            this.txtComputed.EditValue = assessment.Inspection.TaxAssessedValue * assessment.Inspection.FactorAdjustment;
            this.txtTaxAssessment.EditValue = assessment.Inspection.TaxAssessedValue;
            this.txtAppraisal.EditValue = assessment.Inspection.MarketAppraisal;
            // Each lookup ID is converted to int and resolved through LookupViewService, and the
            // field shows that entry's LookupFieldName.
            this.txtValueOfBuilding.EditValue = LookupViewService.GetSingleLookup(Convert.ToInt32(assessment.Inspection.ValueOfBuildingID)).LookupFieldName;
            this.txtComputed2.EditValue = assessment.Inspection.ComputedActualCashValue;
            this.txtContractor.EditValue = assessment.Inspection.ContractorEstimate;
            this.txtCommunity.EditValue = assessment.Inspection.CommunityEstimate;
            this.txtCostof.EditValue = LookupViewService.GetSingleLookup(Convert.ToInt32(assessment.Inspection.CostOfRepairsID)).LookupFieldName;
            // ToShortDateString follows the current culture, so the shown format varies by
            // machine.
            this.txtDateInspection.EditValue = Convert.ToDateTime(assessment.Inspection.DateofInspection).ToShortDateString();
            this.txtDamageDate.EditValue = Convert.ToDateTime(assessment.Inspection.DateDamageOccurred).ToShortDateString();
            this.txtCause.EditValue = LookupViewService.GetSingleLookup(Convert.ToInt32(assessment.Inspection.CauseofDamageID)).LookupFieldName;
            // Joins the duration number and its unit name with a space, so a duration of 3 whose
            // unit name is U shows as "3 U".
            this.txtDuration.EditValue = assessment.Inspection.DurationOfFlood + " " + LookupViewService.GetSingleLookup(Convert.ToInt32(assessment.Inspection.DurationOfFloodUnitsID)).LookupFieldName;
            this.txtFFE.EditValue = assessment.Inspection.DepthOfFloodAboveFFE;
            this.txtInspoctor.EditValue = assessment.Inspection.InspectorName;
            this.txtInspectorPhone.EditValue = assessment.Inspection.InspectorPhoneNumber;


        }
    }
}
