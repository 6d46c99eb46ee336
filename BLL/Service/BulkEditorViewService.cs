/*
 * Moves rows between the bulk editor grid and the database in both directions. GetBulkData loads
 * the rows from GetAllBulkData, fills display-only text from the structure type and lookup IDs,
 * turns longitude into its absolute value, and attaches one damage percentage per building
 * element. Those percentages come from a single element-percentage fetch. SaveBulkData splits an
 * edited row into a property record, an assessment record and one element-percentage update per
 * element, and writes them in that order. Both directions key element values on the same fixed
 * element name strings, so adding or renaming an element means editing both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL.Models;

namespace BLL.Service
{
    public class BulkEditorViewService
    {
        /// <summary>
        /// These data-access helpers are created once per instance and shared by the read and save
        /// paths; the utility service used for the row query is instead created on each call.
        /// </summary>
        public DAL.Services.BulkEditorService _BulkEditorService = new DAL.Services.BulkEditorService();
        public DAL.Services.ElementPercentageService _ElementPercentageService = new DAL.Services.ElementPercentageService();

        // get bulk data from db
        public List<BulkEditorModel> GetBulkData()
        {
            // ToList materializes the rows, so the values set in the loop below stay on the
            // objects that are returned.
            List<BulkEditorModel> list = new DAL.Services.UtilityService().GetAllBulkData().ToList();

            // This is fetched once for all rows; each element lookup below filters this same set
            // by assessment ID and element name.
            IEnumerable<ElementPercentageModel> elements = _ElementPercentageService.GetAllElementPercentages();

            foreach (var item in list)
            {
                // A structure type ID of 1 shows as Residential; any other value shows as
                // Non-Residential.
                if (item.StructureTypeID == 1)
                {
                    item.StructureType = "Residential";
                }
                else
                {
                    item.StructureType = "Non-Residential";
                }
                // Lookup text is fetched only for IDs above zero; zero or a missing ID gives an
                // empty string, so GetSingleLookup is not called for them.
                item.ValueDetermination = item.ValueOfBuildingID > 0 ? LookupViewService.GetSingleLookup(Convert.ToInt32(item.ValueOfBuildingID)).LookupFieldName : "";
                item.CostDetermination = item.CostOfRepairsID > 0 ? LookupViewService.GetSingleLookup(Convert.ToInt32(item.CostOfRepairsID)).LookupFieldName : "";
                // Longitude is shown as a positive number, e.g. a stored -81.25 displays as 81.25,
                // and SaveBulkData negates it again, so the grid edits longitude without its sign;
                // null stays null.
                item.Longitude = item.Longitude == null ? item.Longitude : Math.Abs(Convert.ToDecimal(item.Longitude));

                // These element name strings must match the ones passed to UpdateElementPercentage
                // in SaveBulkData; matching ignores case.
                item.Appliances = GetElementPercentageDamageValue(item.AssessmentID, "appliances", elements);
                item.CabinetsAndCountertops = GetElementPercentageDamageValue(item.AssessmentID, "cabinets and countertops", elements);
                item.DoorsAndWindows = GetElementPercentageDamageValue(item.AssessmentID, "doors and windows", elements);
                item.Electrical = GetElementPercentageDamageValue(item.AssessmentID, "electrical", elements);
                item.ExteriorFinish = GetElementPercentageDamageValue(item.AssessmentID, "exterior finish", elements);
                item.FloorFinish = GetElementPercentageDamageValue(item.AssessmentID, "floor finish", elements);
                item.Foundation = GetElementPercentageDamageValue(item.AssessmentID, "foundation", elements);
                item.HVAC = GetElementPercentageDamageValue(item.AssessmentID, "hvac", elements);
                item.InteriorFinish = GetElementPercentageDamageValue(item.AssessmentID, "interior finish", elements);
                item.Interiors = GetElementPercentageDamageValue(item.AssessmentID, "interiors", elements);
                item.Plumbing = GetElementPercentageDamageValue(item.AssessmentID, "plumbing", elements);
                item.RoofCovering = GetElementPercentageDamageValue(item.AssessmentID, "roof covering", elements);
                item.SkirtingFormsPiers = GetElementPercentageDamageValue(item.AssessmentID, "skirting / forms piers", elements);
                item.Superstructure = GetElementPercentageDamageValue(item.AssessmentID, "superstructure", elements);
            }
            return list;

        }

        /// <summary>
        /// Returns the UserDamage of the first element row whose assessment ID matches and whose
        /// name equals element ignoring case, or null when none matches, so an element with no row
        /// stays blank instead of reading as 0.
        /// </summary>
        private decimal? GetElementPercentageDamageValue(Guid AssessmentID, string element, IEnumerable<ElementPercentageModel> elements)
        {
            decimal? value = null;

            ElementPercentageModel v = elements.Where(x => x.AssessmentID == AssessmentID && x.ElementName.ToLower() == element.ToLower()).FirstOrDefault();

            if (v != null)
            {
                value = Convert.ToDecimal(v.UserDamage);
            }

            return value;
        }

        /// <summary>
        /// Splits one grid row into the property update, the assessment update and the element
        /// damage updates, in that order, each keyed by the row's own PropertyID or AssessmentID.
        /// </summary>
        public void SaveBulkData(BulkEditorModel model)
        {
            // save property data
            BulkEditorPropertyModel structureModel = new BulkEditorPropertyModel();
            structureModel.PropertyID = model.PropertyID;
            // Every dollar sign is stripped before parsing, e.g. "$125.50" becomes 125.50; null or
            // empty gives 0, and other non-numeric text makes Convert.ToDecimal throw a
            // FormatException before anything is written.
            structureModel.BaseCostPerSqFt = string.IsNullOrEmpty(model.BaseCostPerSqFt) ? 0 : Convert.ToDecimal(model.BaseCostPerSqFt.Replace("$",""));
            structureModel.BFE = model.BFE;
            structureModel.City = model.City;
            structureModel.CountyID = model.CountyID;
            structureModel.FIRMPanelNumber = model.FIRMPanelNumber;
            structureModel.FIRMZone = model.FIRMZone;
            structureModel.FIRMPanelDate = model.FIRMPanelDate;
            structureModel.FirstFloorElevation = model.FirstFloorElevation;
            structureModel.Latitude = model.Latitude;
            // Longitude is stored negative whatever sign was typed: 81.25 and -81.25 both save as
            // -81.25, which undoes the Math.Abs applied in GetBulkData.
            structureModel.Longitude = model.Longitude == null ? model.Longitude : -Math.Abs(Convert.ToDecimal(model.Longitude));

            structureModel.LotNumber = model.LotNumber;
            structureModel.NFIPCID = model.NFIPCID;
            structureModel.NFIPCommunityName = model.NFIPCommunityName;
            structureModel.OwnerFirstName = model.OwnerFirstName;
            structureModel.OwnerLastName = model.OwnerLastName;
            structureModel.ParcelNumber = model.ParcelNumber;
            structureModel.StateID = model.StateID;
            structureModel.StreetName = model.StreetName;
            structureModel.StreetNumber = model.StreetNumber;
            structureModel.StreetSuffixID = model.StreetSuffixID;
            structureModel.Subdivision = model.Subdivision;
            structureModel.YearOfConstruction = model.YearOfConstruction;
            structureModel.ZipCode = model.ZipCode;
            structureModel.Datum = model.Datum;

            // The property is written before the assessment and the elements, so if a later write
            // throws, this update has already been issued.
            _BulkEditorService.UpdateProperty(structureModel, structureModel.PropertyID);

            // save assessment data
            BulkEditorAssessmentModel inspectionModel = new BulkEditorAssessmentModel();
            inspectionModel.AssessmentID = model.AssessmentID;
            inspectionModel.DateofInspection = model.DateofInspection;
            inspectionModel.InspectorName = model.InspectorName;
            inspectionModel.InspectorPhoneNumber = model.InspectorPhoneNumber;
            inspectionModel.DepreciationRatingID = model.DepreciationRatingID;
            inspectionModel.DepreciationValue = model.DepreciationValue;
            inspectionModel.ValueOfBuildingID = model.ValueOfBuildingID;
            inspectionModel.CostOfRepairsID = model.CostOfRepairsID;
            inspectionModel.DepreciationExplanation = model.DepreciationExplanation;
            inspectionModel.TotalEstimatedDamages = model.TotalEstimatedDamages;
            inspectionModel.PercentDamage = model.PercentDamage;
            inspectionModel.MarketAppraisal = model.MarketAppraisal;
            inspectionModel.TaxAssessedValue = model.TaxAssessedValue;
            inspectionModel.FactorAdjustment = model.FactorAdjustment;
            inspectionModel.ContractorEstimate = model.ContractorEstimate;
            inspectionModel.CommunityEstimate = model.CommunityEstimate;
            inspectionModel.RepairReconstructPercent = model.RepairReconstructPercent;
            inspectionModel.ComputedActualCashValue = model.ComputedActualCashValue;
            _BulkEditorService.UpdateAssessment(inspectionModel, inspectionModel.AssessmentID);

            // element damage
            UpdateElementPercentage(model.AssessmentID, "appliances", model.Appliances);
            UpdateElementPercentage(model.AssessmentID, "cabinets and countertops", model.CabinetsAndCountertops);
            UpdateElementPercentage(model.AssessmentID, "doors and windows", model.DoorsAndWindows);
            UpdateElementPercentage(model.AssessmentID, "electrical", model.Electrical);
            UpdateElementPercentage(model.AssessmentID, "exterior finish", model.ExteriorFinish);
            UpdateElementPercentage(model.AssessmentID, "floor finish", model.FloorFinish);
            UpdateElementPercentage(model.AssessmentID, "foundation", model.Foundation);
            UpdateElementPercentage(model.AssessmentID, "hvac", model.HVAC);
            UpdateElementPercentage(model.AssessmentID, "interior finish", model.InteriorFinish);
            UpdateElementPercentage(model.AssessmentID, "interiors", model.Interiors);
            UpdateElementPercentage(model.AssessmentID, "plumbing", model.Plumbing);
            UpdateElementPercentage(model.AssessmentID, "roof covering", model.RoofCovering);
            UpdateElementPercentage(model.AssessmentID, "skirting / forms piers", model.SkirtingFormsPiers);
            UpdateElementPercentage(model.AssessmentID, "superstructure", model.Superstructure);

        }

        /// <summary>
        /// A null damage value reaches Convert.ToDecimal as a null object and becomes 0, so
        /// clearing a cell saves 0 instead of removing the element row; the GUID is sent as its
        /// string form.
        /// </summary>
        public void UpdateElementPercentage(Guid AssessmentID, string ElementName, decimal? UserDamage)
        {
            _ElementPercentageService.UpdateElementPercentage(AssessmentID.ToString(), ElementName, Convert.ToDecimal(UserDamage));
        }

    }
}
