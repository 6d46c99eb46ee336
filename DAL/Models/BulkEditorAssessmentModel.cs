/*
 * Carries the assessment columns that the bulk editor handles, keyed by AssessmentID. These cover
 * inspection details, depreciation, valuation sources and damage totals. Every property except the
 * key is nullable or a string, so a row can leave any of these fields unset.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DAL.Models
{
    public class BulkEditorAssessmentModel
    {
        /// <summary>
        /// [Key] marks AssessmentID as the entity key for data-annotation-aware tooling.
        /// </summary>
        [Key]
        public System.Guid AssessmentID { get; set; }
        public Nullable<System.DateTime> DateofInspection { get; set; }
        public string InspectorName { get; set; }
        public string InspectorPhoneNumber { get; set; }
        /// <summary>
        /// The ...ID fields hold integer codes, and the companion fields such as DepreciationValue
        /// hold amounts.
        /// </summary>
        public Nullable<int> DepreciationRatingID { get; set; }
        public Nullable<decimal> DepreciationValue { get; set; }
        public Nullable<int> ValueOfBuildingID { get; set; }
        public Nullable<int> CostOfRepairsID { get; set; }
        public string DepreciationExplanation { get; set; }
        public Nullable<decimal> TotalEstimatedDamages { get; set; }
        public Nullable<decimal> PercentDamage { get; set; }
        public Nullable<decimal> MarketAppraisal { get; set; }
        public Nullable<decimal> TaxAssessedValue { get; set; }
        public Nullable<decimal> FactorAdjustment { get; set; }
        public Nullable<decimal> ContractorEstimate { get; set; }
        public Nullable<decimal> CommunityEstimate { get; set; }
        public Nullable<decimal> RepairReconstructPercent { get; set; }
        public Nullable<decimal> ComputedActualCashValue { get; set; }
    }
}
