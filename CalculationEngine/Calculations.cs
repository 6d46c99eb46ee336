/*
 * Computes a building's replacement cost, actual cash value, per-element damage and a
 * percent-damaged verdict, writing every result into the model it is given. Three lookup tables
 * are read from JSON files into static lists that all instances share, and the constructor
 * triggers that load. RunCalulations stores the model in an instance field and then runs private
 * steps in a fixed order, because each step reads fields that earlier steps wrote.
 */
using Newtonsoft.Json;
using CalculationEngine.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace CalculationEngine
{
    public class Calculations
    {
        /// <summary>
        /// Set by RunCalulations; every private step reads and writes the current model through
        /// this field.
        /// </summary>
        private DataInputOutputModel _DataInputOutputModel;
        /// <summary>
        /// Static, so it is filled once per process and shared by every instance; GetOldLookUpID
        /// uses it to turn an input ID into the OldID that the element tables are keyed by.
        /// </summary>
        private static List<Lookups> _Lookups;
        private static List<CommercialElementLookup> _CommercialElementLookup;
        private static List<ResedentialElementLookup> _ResedentialElementLookup;

        public Calculations()
        {
            LoadJSON();
        }

        /// <summary>
        /// Each list is read only while it is still null, so later constructions reuse the loaded
        /// data; paths are relative to the application base directory, and commercial and
        /// residential rows whose Element is the empty string are dropped.
        /// </summary>
        private void LoadJSON()
        {
            if(_Lookups == null)
            {
                using (StreamReader file = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + @"JSON/Lookup.json"))
                {
                    _Lookups = JsonConvert.DeserializeObject<List<Lookups>>(file.ReadToEnd());
                }
            }
            if (_CommercialElementLookup == null)
            {
                using (StreamReader file = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + @"JSON/Commercial.json"))
                {
                    List<CommercialElementLookup> commercial = JsonConvert.DeserializeObject<List<CommercialElementLookup>>(file.ReadToEnd());
                    _CommercialElementLookup = commercial.Where(x => x.Element != "").ToList();
                }
            }
            if (_ResedentialElementLookup == null)
            {
                using (StreamReader file = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + @"JSON/REsidential.json"))
                {
                    List<ResedentialElementLookup> residential = JsonConvert.DeserializeObject<List<ResedentialElementLookup>>(file.ReadToEnd());
                    _ResedentialElementLookup = residential.Where(x => x.Element != "").ToList();
                }
            }
        }
        /// <summary>
        /// RunElementPercentCalcs must follow TotalReplacementCost and come before
        /// RepairReconstructionPercentage and PercentDamaged, because it writes ComputedDamages;
        /// ComputedActualCashValue and AdjustedTaxAssessedValue must also come before
        /// PercentDamaged. The returned object is the same one passed in.
        /// </summary>
        public DataInputOutputModel RunCalulations(DataInputOutputModel data)
        {
            _DataInputOutputModel = data;
            CostCalculation();
            TotalAdjustmentsCalculations();
            TotalReplacementCost();
            ReplacementCostPerSquareFoot();
            RunElementPercentCalcs();
            ComputedActualCashValue();
            AdjustedTaxAssessedValue();
            RepairReconstructionPercentage();
            PercentDamaged();
            return data;
        }
        /// <summary>
        /// Uses nullable arithmetic: if any factor is null, Cost is null and that null carries into
        /// TotalReplacementCost. Example: 120 × 1500 × 1.1 = 198000.
        /// </summary>
        private void CostCalculation()
        {
            _DataInputOutputModel.Cost = _DataInputOutputModel.BaseCostPerSqFt * _DataInputOutputModel.SquareFeet * _DataInputOutputModel.GeographicAdjustment;
        }

        private void TotalAdjustmentsCalculations()
        {
            foreach (var adjustment in _DataInputOutputModel.CostAdjustments)
            {
                adjustment.TotalCost = adjustment.Quantity * adjustment.UnitCost;
            }

            _DataInputOutputModel.TotalAdjustments = _DataInputOutputModel.CostAdjustments.Select(x => x.Quantity * x.UnitCost).Sum();

            foreach (var adjustment in _DataInputOutputModel.AdditionalAdjustments)
            {
                adjustment.TotalCost = adjustment.Quantity * adjustment.UnitCost;
            }

            _DataInputOutputModel.TotalAdjustments = _DataInputOutputModel.TotalAdjustments + _DataInputOutputModel.AdditionalAdjustments.Select(x => x.Quantity * x.UnitCost).Sum();
        }

        /// <summary>
        /// Example: 198000 + 5000 = 203000; a null on either side makes this and every value
        /// derived from it null.
        /// </summary>
        private void TotalReplacementCost()
        {
            _DataInputOutputModel.TotalReplacementCost = _DataInputOutputModel.Cost + _DataInputOutputModel.TotalAdjustments;
        }

        /// <summary>
        /// Skipped when SquareFeet is zero, negative or null, so there is no division by zero and
        /// the previous value stays. Example: 203000 / 1500 ≈ 135.33.
        /// </summary>
        private void ReplacementCostPerSquareFoot()
        {
            if(_DataInputOutputModel.SquareFeet > 0)
            {
                _DataInputOutputModel.ReplacementCostPerSqFt = _DataInputOutputModel.TotalReplacementCost/ _DataInputOutputModel.SquareFeet;
            }
        }

        /// <summary>
        /// DepreciationPercentage is a whole-number percent: 25 gives 203000 × 0.75 = 152250.
        /// </summary>
        private void ComputedActualCashValue()
        {
            _DataInputOutputModel.ComputedActualCashValue = _DataInputOutputModel.TotalReplacementCost * (1 - _DataInputOutputModel.DepreciationPercentage / 100);
        }

        private void AdjustedTaxAssessedValue()
        {
            _DataInputOutputModel.AdjTaxAssessedValue = _DataInputOutputModel.TaxAssessedValue * _DataInputOutputModel.FactorAdjustment;
        }

        /// <summary>
        /// Stored as a ratio, not multiplied by 100: 30450 / 152250 = 0.2. Left unchanged when the
        /// cash value is null or not positive.
        /// </summary>
        private void RepairReconstructionPercentage()
        {
            if(_DataInputOutputModel.ComputedActualCashValue > 0)
            {
                _DataInputOutputModel.RepairReconPercentage = _DataInputOutputModel.ComputedDamages / _DataInputOutputModel.ComputedActualCashValue;
            }
        }

        /// <summary>
        /// The two selector IDs choose which figures form the ratio; a null ID or one outside the
        /// listed cases leaves that side at 0.
        /// </summary>
        private void PercentDamaged()
        {
            decimal? vod = 0;
            decimal? cod = 0;

            if (_DataInputOutputModel.ValueOfBuildingID != null)
            {
                switch (_DataInputOutputModel.ValueOfBuildingID)
                {
                    case 390:
                        vod = _DataInputOutputModel.ComputedActualCashValue;
                        break;
                    case 391:
                        vod = _DataInputOutputModel.ProMarketAppraisal;
                        break;
                    case 392:
                        vod = _DataInputOutputModel.AdjTaxAssessedValue;
                        break;
                }
            }

            if(_DataInputOutputModel.CostOfRepairsID != null)
            {
                switch (_DataInputOutputModel.CostOfRepairsID)
                {
                    case 393:
                        cod = _DataInputOutputModel.ComputedDamages;
                        break;
                    case 394:
                        cod = _DataInputOutputModel.ContractorEstimate;
                        break;
                    case 395:
                        cod = _DataInputOutputModel.CommunityEstimate;
                        break;
                }
            }

            
           
            // A zero or null denominator gives a null PercentDamaged. A null numerator with a
            // positive denominator also gives null.
            if (vod > 0)
            {
                _DataInputOutputModel.PercentDamaged = cod / vod;
            }
            else
            {
                _DataInputOutputModel.PercentDamaged = null;
            }
            


            // Default verdict, kept when PercentDamaged is null.
            _DataInputOutputModel.FinalAssessment = "Data Entry Incomplete";

            if (_DataInputOutputModel.PercentDamaged != null)
            {
                // Compares the uncapped ratio as a percent: 60000 / 120000 = 0.5, which is 50 and
                // so counts as substantially damaged.
                if (100 * _DataInputOutputModel.PercentDamaged >= 50)
                {
                    _DataInputOutputModel.FinalAssessment = "Substantially Damaged";
                }

                if (100 * _DataInputOutputModel.PercentDamaged < 50)
                {
                    _DataInputOutputModel.FinalAssessment = "Not Substantially Damaged";
                }
            }
            // The cap is applied after the verdict, so a ratio such as 1.4 is still judged
            // substantially damaged but is reported as 1.
            if (_DataInputOutputModel.PercentDamaged > 1)
            {
                _DataInputOutputModel.PercentDamaged = 1;
            }

            // A non-empty message overrides both the verdict and the percent, whatever was
            // computed above.
            if (!String.IsNullOrEmpty(_DataInputOutputModel.DamageUndeterminedMessage))
            {
                _DataInputOutputModel.FinalAssessment = _DataInputOutputModel.DamageUndeterminedMessage;
                _DataInputOutputModel.PercentDamaged = 0;
            }
        }

        /// <summary>
        /// When no element rows exist yet, the rows are seeded from the lookup with zero costs.
        /// Otherwise each existing row is matched by case-insensitive name, its Percentage is
        /// refreshed and its cost and damaged value are recomputed. ComputedDamages is then
        /// overwritten with the total.
        /// </summary>
        private void RunElementPercentCalcs()
        {
            List<ElementPercentage> newList = GetElementList();

            // ElementPercentages must be non-null; an empty list selects the seeding branch.
            if (_DataInputOutputModel.ElementPercentages.Count() == 0)
            {
                _DataInputOutputModel.ElementPercentages = new List<ElementPercentage>();

                foreach (ElementPercentage newElement in newList)
                {
                    ElementPercentage element = new ElementPercentage
                    {
                        ElementName = newElement.ElementName,
                        Percentage = newElement.Percentage,                       
                    };

                    element.ItemCost = 0;
                    element.DamagedValue = 0;
                    element.PercentDamaged = 0;

                    _DataInputOutputModel.ElementPercentages.Add(element);
                }

                _DataInputOutputModel.ElementTotalEstimatedDamage = 0;
            }
            else
            {
                foreach (ElementPercentage item in _DataInputOutputModel.ElementPercentages)
                {
                    // A row with no matching lookup name gets an empty name and a null Percentage;
                    // Convert.ToDecimal turns that null into 0, so its cost and damage become 0.
                    ElementPercentage lookupElement = newList.FirstOrDefault(x => x.ElementName.ToLower() == item.ElementName.ToLower()) ?? new ElementPercentage();
                    item.ElementName = lookupElement.ElementName ?? "";
                    item.Percentage = lookupElement.Percentage;
                    item.ItemCost = CalculateElementItemCost(Convert.ToDecimal(item.Percentage));
                    item.DamagedValue = CalculateElemenDamageValue(Convert.ToDecimal(item.ItemCost), Convert.ToDecimal(item.PercentDamaged));
                }
            }

            // Sum skips null DamagedValue entries and gives 0 for an empty list.
            _DataInputOutputModel.ElementTotalEstimatedDamage = _DataInputOutputModel.ElementPercentages.Select(x => x.DamagedValue).Sum();
            _DataInputOutputModel.ComputedDamages = _DataInputOutputModel.ElementTotalEstimatedDamage;
        }

        /// <summary>
        /// elementPercentage is a whole-number percent: 12.5 with a TotalReplacementCost of 203000
        /// gives 25375. A null replacement cost converts to 0, and an overflow is caught, leaving
        /// the result at 0.
        /// </summary>
        private decimal CalculateElementItemCost(decimal elementPercentage)
        {
            decimal result = 0;
            try
            {
                result = ((elementPercentage / 100) * Convert.ToDecimal(_DataInputOutputModel.TotalReplacementCost));
            }
            catch (Exception ex)
            {}

            return result;
        }

        /// <summary>
        /// percentDamage is a whole-number percent: 25375 × 40 / 100 = 10150. On overflow the
        /// result stays 0.
        /// </summary>
        private decimal CalculateElemenDamageValue(decimal itemCost, decimal percentDamage)
        {
            decimal result = 0;
            try
            {
                result = (itemCost * (percentDamage / 100));
            }
            catch (Exception ex)
            { }

            return result;
        }

        /// <summary>
        /// Each selection ID becomes 1 when the input is 0; otherwise GetOldLookUpID converts it.
        /// The method returns every element row whose IDs all match exactly, or an empty list when
        /// none do. StructureTypeID 1 uses the residential table and any other value the commercial
        /// one; both ResidentialData and CommercialData are read either way, so both must be
        /// non-null.
        /// </summary>
        public List<ElementPercentage> GetElementList()
        {
            int ResidenceID = _DataInputOutputModel.ResidentialData.ResidenceID == 0 ? 1 : GetOldLookUpID(_DataInputOutputModel.ResidentialData.ResidenceID, 11);
            int FoundationID = _DataInputOutputModel.ResidentialData.FoundationID == 0 ? 1 : GetOldLookUpID(_DataInputOutputModel.ResidentialData.FoundationID, 7);
            int SuperstructureID = _DataInputOutputModel.ResidentialData.SuperstructureID == 0 ? 1 : GetOldLookUpID(_DataInputOutputModel.ResidentialData.SuperstructureID, 16);
            int RoofCoveringID = _DataInputOutputModel.ResidentialData.RoofCoveringID == 0 ? 1 : GetOldLookUpID(_DataInputOutputModel.ResidentialData.RoofCoveringID, 12);
            int ExteriorFinishID = _DataInputOutputModel.ResidentialData.ExteriorFinishID == 0 ? 1 : GetOldLookUpID(_DataInputOutputModel.ResidentialData.ExteriorFinishID, 4);
            int HvacID = _DataInputOutputModel.ResidentialData.HvacID == 0 ? 1 : GetOldLookUpID(_DataInputOutputModel.ResidentialData.HvacID, 8);
            int StoryID = _DataInputOutputModel.ResidentialData.StoryID == 0 ? 1 : GetOldLookUpID(_DataInputOutputModel.ResidentialData.StoryID, 14);

            int NonResStoryID = _DataInputOutputModel.CommercialData.StoryID == 0 ? 1 : GetOldLookUpID(_DataInputOutputModel.CommercialData.StoryID, 14);
            int StructureUseID = _DataInputOutputModel.CommercialData.StructureUseID == 0 ? 1 : GetOldLookUpID(_DataInputOutputModel.CommercialData.StructureUseID, 15);
            int SprinklerID = _DataInputOutputModel.CommercialData.SprinklerID == 0 ? 1 : GetOldLookUpID(_DataInputOutputModel.CommercialData.SprinklerID, 13);
            int ConveyanceID = _DataInputOutputModel.CommercialData.ConveyanceID == 0 ? 1 : GetOldLookUpID(_DataInputOutputModel.CommercialData.ConveyanceID, 1);

            if (_DataInputOutputModel.StructureTypeID == 1)
            {
                return _ResedentialElementLookup.Where(e => e.ResidenceID == ResidenceID && e.FoundationID == FoundationID && e.SuperstructureID == SuperstructureID &&
                e.RoofCoveringID == RoofCoveringID && e.ExteriorFinishID == ExteriorFinishID && e.HvacID == HvacID && e.StoryID == StoryID).Select(e => new ElementPercentage()
                {
                    ElementName = e.Element,
                    Percentage = e.Percentage,
                }).ToList();                
            }
            else
            {
                return _CommercialElementLookup.Where(e => e.StoryID == NonResStoryID && e.StructureUseID == StructureUseID && e.SprinklerID == SprinklerID &&
                e.ConveyanceID == ConveyanceID).Select(e => new ElementPercentage()
                {
                    ElementName = e.Element,
                    Percentage = e.Percentage,
                }).ToList();
            }
        }

        /// <summary>
        /// Returns the OldID of the Lookups row with this type and ID. It returns 0 when id is 0,
        /// when nothing matches or when OldID is null, and such a 0 then matches only element rows
        /// whose ID field is 0.
        /// </summary>
        public int GetOldLookUpID(int id, int LoookupTypeID)
        {
            if(id == 0)
            {
                return 0;
            }

            var parentLookup = _Lookups.FirstOrDefault(x => x.LookupTypeID == LoookupTypeID && x.LookupID == id);

            return parentLookup?.OldID ?? 0;
        }
    }
}
