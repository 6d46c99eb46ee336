/*
 * Carries one assessment's inputs and computed results through RunCalulations, which fills the
 * computed fields in place. The nested classes hold the building characteristics that select
 * element rows, the cost adjustment lines and the per-element damage breakdown.
 */
using System.Collections.Generic;

namespace CalculationEngine.Models
{
    public class DataInputOutputModel
    {
        public string PropertyID { get; set; }
        public string AssessmentID { get; set; }
        /// <summary>
        /// 1 selects the residential element table; any other value selects the commercial one.
        /// </summary>
        public int StructureTypeID { get; set; }

        public decimal? BaseCostPerSqFt { get; set; }
        public decimal? SquareFeet { get; set; }
        public decimal? GeographicAdjustment { get; set; }
        public int? DepreciationRating { get; set; }
        /// <summary>
        /// A whole-number percent: 25 reduces replacement cost by a quarter.
        /// </summary>
        public decimal? DepreciationPercentage { get; set; }

        /// <summary>
        /// Calculations reads 390, 391 and 392 here to choose the PercentDamaged denominator, and
        /// 393, 394 and 395 in CostOfRepairsID to choose the numerator; other values leave that
        /// side at 0.
        /// </summary>
        public int? ValueOfBuildingID { get; set; }
        public int? CostOfRepairsID { get; set; }
        public decimal? ProMarketAppraisal { get; set; }
        public decimal? TaxAssessedValue { get; set; }
        public decimal? FactorAdjustment { get; set; }
        public decimal? ContractorEstimate { get; set; }
        public decimal? CommunityEstimate { get; set; }
        public decimal? PercentOfExistingImprovements { get; set; }


        /// <summary>
        /// GetElementList dereferences both, whatever StructureTypeID holds, and treats an ID of 0
        /// in either as 1.
        /// </summary>
        public ResidentialData ResidentialData { get; set; }
        public CommercialData CommercialData { get; set; }

        public decimal? Cost { get; set; }
        public decimal? TotalAdjustments { get; set; }
        public decimal? TotalReplacementCost { get; set; }
        public decimal? ReplacementCostPerSqFt { get; set; }
        public decimal? ComputedActualCashValue { get; set; }
        public decimal? ComputedDamages { get; set; }
        /// <summary>
        /// The ratio of repair cost to building value, capped at 1. It is null when the value is
        /// missing or not positive, and 0 when DamageUndeterminedMessage is set.
        /// </summary>
        public decimal? PercentDamaged { get; set; }
        public decimal? AdjTaxAssessedValue { get; set; }
        /// <summary>
        /// A plain ratio of ComputedDamages to ComputedActualCashValue, not scaled by 100.
        /// </summary>
        public decimal? RepairReconPercentage { get; set; }

        public string FinalAssessment { get; set; }
        /// <summary>
        /// When non-empty, it replaces FinalAssessment and sets PercentDamaged to 0.
        /// </summary>
        public string DamageUndeterminedMessage { get; set; }

        public decimal? ElementTotalEstimatedDamage { get; set; }

        public List<CostAdjustment> CostAdjustments { get; set; }
        public List<AdditionalAdjustment> AdditionalAdjustments { get; set; }
        /// <summary>
        /// When empty, Calculations seeds it from the element lookup; otherwise existing rows are
        /// refreshed by name.
        /// </summary>
        public List<ElementPercentage> ElementPercentages { get; set; }
    }

    public class ResidentialData
    {
        public int ResidenceID { get; set; }
        public int FoundationID { get; set; }
        public int SuperstructureID { get; set; }
        public int RoofCoveringID { get; set; }
        public int ExteriorFinishID { get; set; }
        public int HvacID { get; set; }
        public int StoryID { get; set; }
    }

    public class CommercialData
    {
        public int StructureUseID { get; set; }
        public int SprinklerID { get; set; }
        public int ConveyanceID { get; set; }
        public int StoryID { get; set; }
    }

    public class CostAdjustment
    {
        public int CostAdjustmentLookupID { get; set; }
        public decimal? Quantity { get; set; }
        public decimal? UnitCost { get; set; }
        public decimal? TotalCost { get; set; }
    }

    public class AdditionalAdjustment
    {
        public int zOrder { get; set; }
        public string AdjustmentName { get; set; }
        public decimal? Quantity { get; set; }
        public decimal? UnitCost { get; set; }
        public decimal? TotalCost { get; set; }
    }

    public class ElementPercentage
    {
        public int? CalcID { get; set; }
        /// <summary>
        /// A whole-number percent of this element that is damaged; it is 0 on seeded rows and is
        /// read, not changed, on existing rows.
        /// </summary>
        public decimal? PercentDamaged { get; set; }
        public string ElementName { get; set; }
        /// <summary>
        /// A whole-number percent of total replacement cost, refreshed from the matching lookup
        /// row.
        /// </summary>
        public decimal? Percentage { get; set; }
        public decimal? ItemCost { get; set; }
        public decimal? DamagedValue { get; set; }
        public string PropertyID { get; set; }
    }
}
