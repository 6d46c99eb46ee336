/*
 * Flattened row that holds property columns (site address, owner, flood map, structure attributes,
 * mailing contact) together with one assessment's columns (inspection, depreciation, valuation,
 * damage and per-element costs), so both travel in a single object. Unlike BulkEditorPropertyModel
 * and BulkEditorAssessmentModel, it declares no [Key], so neither PropertyID nor AssessmentID is
 * marked as its identity. Several fields differ in type from those narrower models, as noted
 * below, so copying values between them is not a direct assignment.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DAL.Models
{
    // Database Structure has been flattened...
    // Property, Assessment
    public class BulkEditorModel
    {
        /// <summary>
        /// PropertyID here, and AssessmentID further down, are non-nullable Guids, so an instance
        /// whose ids were never set holds Guid.Empty rather than null.
        /// </summary>
        public System.Guid PropertyID { get; set; }
        /// <summary>
        /// BaseCostPerSqFt is a string here but a nullable decimal in BulkEditorPropertyModel, so
        /// moving it either way needs a parse or a format step, and the parse fails on text that is
        /// not a number.
        /// </summary>
        public string BaseCostPerSqFt { get; set; }
        public Nullable<decimal> BFE { get; set; }
        public string City { get; set; }
        /// <summary>
        /// Conveyance, RegulatoryFloodway and SprinklerSystem are nullable ints rather than bools,
        /// so null, 0 and any other integer are distinct stored states.
        /// </summary>
        public Nullable<int> Conveyance { get; set; }
        public Nullable<int> CountyID { get; set; }
        public Nullable<int> ExteriorFinishTypeID { get; set; }
        public Nullable<System.DateTime> FIRMPanelDate { get; set; }
        public string FIRMPanelNumber { get; set; }
        public string FIRMZone { get; set; }
        public Nullable<decimal> FirstFloorElevation { get; set; }
        public Nullable<int> FoundationTypeID { get; set; }
        public Nullable<int> HVACTypeID { get; set; }
        /// <summary>
        /// ImportDate is the only non-nullable date in the class; if it is never assigned it holds
        /// DateTime.MinValue instead of null.
        /// </summary>
        public System.DateTime ImportDate { get; set; }
        public Nullable<decimal> Latitude { get; set; }
        public Nullable<decimal> Longitude { get; set; }
        public string LotNumber { get; set; }
        public string NFIPCID { get; set; }
        public string NFIPCommunityName { get; set; }
        public string OwnerFirstName { get; set; }
        public string OwnerLastName { get; set; }
        public string PanelSuffix { get; set; }
        public string ParcelNumber { get; set; }
        public Nullable<int> RegulatoryFloodway { get; set; }
        public Nullable<int> ResidenceTypeID { get; set; }
        public Nullable<int> RoofCoveringTypeID { get; set; }
        public Nullable<int> SprinklerSystem { get; set; }
        public Nullable<decimal> SquareFootage { get; set; }
        public Nullable<int> StateID { get; set; }
        public Nullable<int> StoryTypeID { get; set; }
        public string StreetName { get; set; }
        public string StreetNumber { get; set; }
        public Nullable<int> StreetSuffixID { get; set; }
        public string StructureInformation { get; set; }
        public Nullable<int> StructureQualityID { get; set; }
        public Nullable<int> StructureShapeID { get; set; }
        /// <summary>
        /// StructureType text sits beside the integer StructureTypeID as a separate property, and
        /// nothing in this class keeps the two in step.
        /// </summary>
        public string StructureType { get; set; }
        public Nullable<int> StructureTypeID { get; set; }
        public Nullable<int> StructureUseID { get; set; }
        public string Subdivision { get; set; }
        public Nullable<int> SuperStructureTypeID { get; set; }
        public string TeamName { get; set; }
        public Nullable<int> YearOfConstruction { get; set; }
        public string ZipCode { get; set; }
        /// <summary>
        /// Active is a plain bool and defaults to false when not set.
        /// </summary>
        public bool Active { get; set; }
        
        /// <summary>
        /// The Mailing fields repeat the owner name and address set for a second address, each with
        /// its own state, county and street suffix ids.
        /// </summary>
        public string MailingOwnerFirstName { get; set; }
        public string MailingOwnerLastName { get; set; }
        public string MailingStreetName { get; set; }
        public string MailingStreetNumber { get; set; }
        public Nullable<int> MailingStreetSuffixID { get; set; }
        public string MailingZipCode { get; set; }
        public string MailingCity { get; set; }
        public Nullable<int> MailingStateID { get; set; }
        public Nullable<int> MailingCountyID { get; set; }
        public string MailingPhoneNumber { get; set; }
        public string MailingCareOf { get; set; }
        public string PhoneNumber { get; set; }
        public string CellPhone { get; set; }
        public string Datum { get; set; }
        public string CommunityInformation { get; set; }

        // From Assessments
        public Guid AssessmentID { get; set; }
        public Nullable<int> CauseofDamageID { get; set; }
        public Nullable<System.DateTime> DateofInspection { get; set; }
        public Nullable<System.DateTime> DateDamageOccurred { get; set; }
        public Nullable<int> DepreciationRatingID { get; set; }
        public Nullable<decimal> DepreciationValue { get; set; }
        public Nullable<decimal> DepthOfFlood { get; set; }
        public Nullable<decimal> DepthOfFloodAboveFFE { get; set; }
        public Nullable<decimal> DurationOfFlood { get; set; }
        public Nullable<int> DurationOfFloodUnitsID { get; set; }
        public Nullable<decimal> GeographicAdjustment { get; set; }
        public string InspectorName { get; set; }
        public string InspectorPhoneNumber { get; set; }
        /// <summary>
        /// PhysicalDamage is a non-nullable Boolean, so an unset value reads as false and cannot be
        /// told apart from an explicit false.
        /// </summary>
        public Boolean PhysicalDamage { get; set; }
        public Nullable<decimal> PercentDamage { get; set; }
        public Nullable<int> UndeterminedDamageTypeID { get; set; }
        public Nullable<decimal> BaseCost { get; set; }
        /// <summary>
        /// CostData is free text and CostDataDate is a nullable date; DefaultModel keeps its own
        /// CostDataDate as a string.
        /// </summary>
        public string CostData { get; set; }
        public Nullable<System.DateTime> CostDataDate { get; set; }
        public Nullable<decimal> MarketAppraisal { get; set; }
        public Nullable<decimal> TaxAssessedValue { get; set; }
        public Nullable<decimal> FactorAdjustment { get; set; }
        public Nullable<decimal> ContractorEstimate { get; set; }
        public Nullable<decimal> CommunityEstimate { get; set; }
        public Nullable<decimal> ExistingImprovementPercent { get; set; }
        public Nullable<int> ValueOfBuildingID { get; set; }
        public Nullable<int> CostOfRepairsID { get; set; }
        public string ValueDetermination { get; set; }
        public string CostDetermination { get; set; }
        public string CauseOfDamageDescription { get; set; }
        public string DepreciationExplanation { get; set; }
        public Nullable<decimal> ReplacementCost { get; set; }
        public Nullable<decimal> ComputedDamages { get; set; }
        public Nullable<decimal> ComputedActualCashValue { get; set; }
        public Nullable<decimal> RepairReconstructPercent { get; set; }
        public string DamageMessage { get; set; }

        /// <summary>
        /// TotalReplacementCost and TotalEstimatedDamages are stored alongside the per-element
        /// costs from Appliances through Superstructure. This class does not compute either total
        /// from those costs, so the totals hold whatever value was assigned.
        /// </summary>
        public Nullable<decimal> TotalReplacementCost { get; set; }
        public Nullable<decimal> TotalEstimatedDamages { get; set; }
        public Nullable<decimal> Appliances { get; set; }
        public Nullable<decimal> CabinetsAndCountertops { get; set; }
        public Nullable<decimal> DoorsAndWindows { get; set; }
        public Nullable<decimal> Electrical { get; set; }
        public Nullable<decimal> ExteriorFinish { get; set; }
        public Nullable<decimal> FloorFinish { get; set; }
        public Nullable<decimal> Foundation { get; set; }
        public Nullable<decimal> HVAC { get; set; }
        public Nullable<decimal> InteriorFinish { get; set; }
        public Nullable<decimal> Interiors { get; set; }
        public Nullable<decimal> Plumbing { get; set; }
        public Nullable<decimal> RoofCovering { get; set; }
        public Nullable<decimal> SkirtingFormsPiers { get; set; }
        public Nullable<decimal> Superstructure { get; set; }
    }
}
