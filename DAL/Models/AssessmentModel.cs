/*
 * Holds one assessment record, keyed by a Guid and tied to a property through PropertyID, with
 * damage, flood, depreciation, cost and valuation figures. Data annotations mark the key and give
 * display names to the first group of fields. The later fields have no DisplayName, so readers of
 * that attribute fall back to the property name. Nearly every figure is nullable, so null means
 * "not entered" rather than zero.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Models
{
    public class AssessmentModel
    {

        /// <summary>
        /// This is the entity key, and it stays Guid.Empty until assigned.
        /// </summary>
        [Key]
        [DisplayName("AssessmentID")]
        public Guid AssessmentID { get; set; }

        [DisplayName("CauseofDamageID")]
        public int? CauseofDamageID { get; set; }

        /// <summary>
        /// This is the only display name here that differs from its property name; it adds spaces.
        /// </summary>
        [DisplayName("Date of Inspection")]
        public DateTime? DateofInspection { get; set; }

        [DisplayName("DateDamageOccurred")]
        public DateTime? DateDamageOccurred { get; set; }

        [DisplayName("DepreciationRatingID")]
        public int? DepreciationRatingID { get; set; }

        [DisplayName("DepreciationValue")]
        public decimal? DepreciationValue { get; set; }

        [DisplayName("DepthOfFlood")]
        public decimal? DepthOfFlood { get; set; }

        [DisplayName("DepthOfFloodAboveFFE")]
        public decimal? DepthOfFloodAboveFFE { get; set; }

        [DisplayName("DurationOfFlood")]
        public decimal? DurationOfFlood { get; set; }

        [DisplayName("DurationOfFloodUnitsID")]
        public int? DurationOfFloodUnitsID { get; set; }

        [DisplayName("GeographicAdjustment")]
        public decimal? GeographicAdjustment { get; set; }

        [DisplayName("InspectorName")]
        public string InspectorName { get; set; }

        [DisplayName("InspectorPhoneNumber")]
        public string InspectorPhoneNumber { get; set; }

        /// <summary>
        /// This flag is not nullable, so an unset value reads as false and cannot record "unknown"
        /// the way the nullable fields can.
        /// </summary>
        [DisplayName("PhysicalDamage")]
        public bool PhysicalDamage { get; set; }

        /// <summary>
        /// This has the same type as PropertyModel's key. It is not nullable, so an assessment with
        /// no property set holds Guid.Empty.
        /// </summary>
        [DisplayName("PropertyID")]
        public Guid PropertyID { get; set; }


        /// <summary>
        /// Like PhysicalDamage, this defaults to false when not set.
        /// </summary>
        public bool Active { get; set; }

        public decimal? PercentDamage { get; set; }

        public int? UndeterminedDamageTypeID { get; set; }

        public decimal? BaseCost { get; set; }

        /// <summary>
        /// This is stored as free text, separate from CostDataDate.
        /// </summary>
        public string CostData { get; set; }

        public DateTime? CostDataDate { get; set; }

        public decimal? MarketAppraisal { get; set; }

        public decimal? TaxAssessedValue { get; set; }

        public decimal? FactorAdjustment { get; set; }

        public decimal? ContractorEstimate { get; set; }

        public decimal? CommunityEstimate { get; set; }

        public decimal? ExistingImprovementPercent { get; set; }

        public int? ValueOfBuildingID { get; set; }

        public int? CostOfRepairsID { get; set; }

        public string CauseOfDamageDescription { get; set; }

        public string DepreciationExplanation { get; set; }

        public decimal? ReplacementCost { get; set; }

        public decimal? ComputedDamages { get; set; }

        public decimal? ComputedActualCashValue { get; set; }

        public decimal? RepairReconstructPercent { get; set; }

        public string DamageMessage { get; set; }

        public decimal? TotalReplacementCost { get; set; }

        public decimal? TotalEstimatedDamages { get; set; }

        public decimal? ReplacementCostSqFt { get; set; }

        public decimal? TotalAdjustments { get; set; }

        /// <summary>
        /// This is nullable here but a plain DateTime on LastFiveAssesmentsModel, so copying a null
        /// across needs a default.
        /// </summary>
        public DateTime? LastUpdate { get; set; }


    }
}
