/*
 * Connects the UI view models to the DAL services for flood damage assessments. It reads one
 * assessment (an inspection record plus the structure it belongs to) into an AssessmentViewModel,
 * writes each editing tab back, and flattens all assessments into one wide DataTable for export.
 * Reads load the inspection first and then the structure by the inspection's PropertyID. Each Save
 * method reloads the stored record, overwrites only the fields its tab owns and writes it back.
 * List data such as cost adjustments and element percentages is replaced by deleting the
 * assessment's stored rows and inserting the submitted list, and lookup IDs become display text
 * through the static LookupViewService.
 */
using BLL.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using DAL.Services;
using DAL.Models;
using System.Data;

namespace BLL.Service
{
    /// <summary>
    /// Holds one instance of each DAL service, all created in the constructor; they are the only
    /// state the methods share.
    /// </summary>
    public class AssessmentService
    {

        /// <summary>
        /// Holds a PropertyService; every structure read and update in this class goes through it,
        /// keyed by PropertyID.
        /// </summary>
        DAL.Services.PropertyService _structureService;
        InspectionService _inspectionService;
        AttachmentService _attachmentService;
        CustomFieldViewService _CustomFieldViewService;
        CostAdjustmentResultService _CostAdjustmentResultService;
        AdditionalAdjustmentService _AdditionalAdjustmentService;
        UtilityService _UtilityService;
        ElementPercentageService _ElementPercentageService;

        /// <summary>
        /// Each AssessmentService builds its own set of DAL service objects, so two instances never
        /// share them.
        /// </summary>
        public AssessmentService()
        {
            _structureService = new DAL.Services.PropertyService();
            _inspectionService = new InspectionService();
            _attachmentService = new AttachmentService();
            _CustomFieldViewService = new CustomFieldViewService();
            _CostAdjustmentResultService = new CostAdjustmentResultService();
            _AdditionalAdjustmentService = new AdditionalAdjustmentService();
            _UtilityService = new UtilityService();
            _ElementPercentageService = new ElementPercentageService();
        }

        /// <summary>
        /// Builds an export table with one row per assessment. It starts from the table
        /// UtilityService returns, swaps ID columns for readable names, blanks zero placeholders,
        /// and spreads each assessment's child records across numbered column groups. Child lists
        /// are loaded once up front and filtered per row by AssessmentID in memory, so the work
        /// grows with rows times child records.
        /// </summary>
        public DataTable GetAllAssessments()
        {
            // UtilityService supplies the rows with raw ID columns. Every column read below by
            // name must exist in this table, or the DataRow indexer throws ArgumentException.
            DataTable dtAssessments = _UtilityService.GetAllAssessments();


            // These three columns are dropped. The first two are added back below as text columns
            // that receive lookup names, while FIRMZone is not re-added. Re-adding also moves
            // those two columns to the end of the column order.
            dtAssessments.Columns.Remove("SprinklerSystem");
            dtAssessments.Columns.Remove("Conveyance");
            dtAssessments.Columns.Remove("FIRMZone");

            // Columns added without a type are string columns, so these hold display text rather
            // than the numeric IDs kept in the matching ...ID columns.
            dtAssessments.Columns.Add("StructureType");
            dtAssessments.Columns.Add("ResidenceType");
            dtAssessments.Columns.Add("StreetSuffix");
            dtAssessments.Columns.Add("MailingStreetSuffix");
            dtAssessments.Columns.Add("FoundationType");
            dtAssessments.Columns.Add("SuperStructureType");
            dtAssessments.Columns.Add("RoofCoveringType");
            dtAssessments.Columns.Add("ExteriorFinishType");
            dtAssessments.Columns.Add("HVACType");
            dtAssessments.Columns.Add("StoryType");
            dtAssessments.Columns.Add("StructureUse");
            dtAssessments.Columns.Add("SprinklerSystem");
            dtAssessments.Columns.Add("Conveyance");
            dtAssessments.Columns.Add("StructureQuality");
            dtAssessments.Columns.Add("CauseOfDamage");
            dtAssessments.Columns.Add("DurationOfFloodUnits");
            dtAssessments.Columns.Add("DepreciationRating");
            // Typed as decimal so the product computed per row keeps its numeric value and scale,
            // which the zero check further down depends on.
            dtAssessments.Columns.Add("TotalTaxValue", typeof(decimal));
            dtAssessments.Columns.Add("RegulatoryFloodwayName");
            dtAssessments.Columns.Add("ValueOfBuilding");
            dtAssessments.Columns.Add("CostOfRepair");
            // Four fixed attachment slots; an assessment with more attachments only shows its
            // first four, in the order the list yields them.
            dtAssessments.Columns.Add("AttachmentName1");
            dtAssessments.Columns.Add("AttachmentPath1");
            dtAssessments.Columns.Add("AttachmentDescription1");
            dtAssessments.Columns.Add("AttachmentName2");
            dtAssessments.Columns.Add("AttachmentPath2");
            dtAssessments.Columns.Add("AttachmentDescription2");
            dtAssessments.Columns.Add("AttachmentName3");
            dtAssessments.Columns.Add("AttachmentPath3");
            dtAssessments.Columns.Add("AttachmentDescription3");
            dtAssessments.Columns.Add("AttachmentName4");
            dtAssessments.Columns.Add("AttachmentPath4");
            dtAssessments.Columns.Add("AttachmentDescription4");

            // Seven numbered groups of cost adjustment columns, from CostAdjustmentName1 up to
            // CostAdjustmentItemCost7.
            for (int i = 1; i <= 7; i++)
            {
                dtAssessments.Columns.Add("CostAdjustmentName" + i);
                dtAssessments.Columns.Add("CostAdjustmentQuantity" + i);
                dtAssessments.Columns.Add("CostAdjustmentUnit" + i);
                dtAssessments.Columns.Add("CostAdjustmentUnitCost" + i);
                dtAssessments.Columns.Add("CostAdjustmentItemCost" + i);
            }

            // The literal 1 is part of the prefix, so i = 1 gives AdditionalCostAdjustmentsName11
            // and i = 5 gives AdditionalCostAdjustmentsName15. The filling loop below builds names
            // with the same prefix, so the two must change together.
            for (int i = 1; i <= 5; i++)
            {
                dtAssessments.Columns.Add("AdditionalCostAdjustmentsName1" + i);
                dtAssessments.Columns.Add("AdditionalCostAdjustmentsQuantity1" + i);
                dtAssessments.Columns.Add("AdditionalCostAdjustmentsUnitCost1" + i);
                dtAssessments.Columns.Add("AdditionalCostAdjustmentsItemCost1" + i);

            }

            // Twelve element percentage groups; only the item cost and item value columns are
            // decimal, the rest hold text.
            for (int i = 1; i <= 12; i++)
            {
                dtAssessments.Columns.Add("ElementPercentageName" + i);
                dtAssessments.Columns.Add("ElementPercentageDamaged" + i);
                dtAssessments.Columns.Add("ElementPercentagePercentage" + i);
                dtAssessments.Columns.Add("ElementPercentageItemCost" + i, typeof(decimal));
                dtAssessments.Columns.Add("ElementPercentageItemValue" + i, typeof(decimal));

            }

            // Filled from the matching inspection record, not from the base table.
            dtAssessments.Columns.Add("PropertyID");

            dtAssessments.Columns.Add("DamageUndeterminedYN");
            dtAssessments.Columns.Add("DamageUndeterminedDDL");


            // Each child list is fetched in full once, before the row loop, instead of once per
            // assessment.
            var attachments = _attachmentService.GetAllAttachments();
            var costAdjustments = _CostAdjustmentResultService.GetAllCostAdjustments();
            var additionalAdjustments = _AdditionalAdjustmentService.GetAllAdditionalAdjustments();
            var elementPercentages = _ElementPercentageService.GetAllElementPercentages();
            var inspections = _inspectionService.GetAllInspections();

            // Cells are assigned while iterating Rows; only values change and no rows are added or
            // removed, so the enumeration stays valid.
            foreach (DataRow row in dtAssessments.Rows)
            {
                //replace keys with names
                row["StructureType"] = (row["StructureTypeID"].ToString() == "1" ? "Residential" : "Non-Residential");
                // StructureType above only tests for "1": any other value, empty included, becomes
                // Non-Residential. For these lookups, a DBNull ID cell turns into an empty string
                // and yields an empty name, while non-numeric text would throw from
                // Convert.ToInt32 inside GetLookupName.
                row["StreetSuffix"] = this.GetLookupName(row["StreetSuffixID"].ToString());
                row["MailingStreetSuffix"] = this.GetLookupName(row["MailingStreetSuffixID"].ToString());
                row["ResidenceType"] = this.GetLookupName(row["ResidenceTypeID"].ToString());
                row["FoundationType"] = this.GetLookupName(row["FoundationTypeID"].ToString());
                row["SuperStructureType"] = this.GetLookupName(row["SuperStructureTypeID"].ToString());
                row["RoofCoveringType"] = this.GetLookupName(row["RoofCoveringTypeID"].ToString());
                row["ExteriorFinishType"] = this.GetLookupName(row["ExteriorFinishTypeID"].ToString());
                row["HVACType"] = this.GetLookupName(row["HVACTypeID"].ToString());
                row["StoryType"] = this.GetLookupName(row["StoryTypeID"].ToString());
                row["StructureUse"] = this.GetLookupName(row["StructureUseID"].ToString());
                row["StructureQuality"] = this.GetLookupName(row["StructureQualityID"].ToString());
                row["CauseOfDamage"] = this.GetLookupName(row["CauseOfDamageID"].ToString());
                row["DurationOfFloodUnits"] = this.GetLookupName(row["DurationOfFloodUnitsID"].ToString());
                row["DepreciationRating"] = this.GetLookupName(row["DepreciationRatingID"].ToString());
                // RegulatoryFloodway is read as a lookup ID although its column has no ID suffix;
                // the resulting name goes into RegulatoryFloodwayName.
                row["RegulatoryFloodwayName"] = this.GetLookupName(row["RegulatoryFloodway"].ToString());
                row["ValueOfBuilding"] = this.GetLookupName(row["ValueOfBuildingID"].ToString());
                row["CostOfRepair"] = this.GetLookupName(row["CostOfRepairsID"].ToString());

                // Empty or DBNull cells count as 0. Convert.ToDecimal on the string form uses the
                // current culture, so the text must parse under it.
                decimal taxAssessedValue = string.IsNullOrEmpty(row["TaxAssessedValue"].ToString()) ? 0 : Convert.ToDecimal(row["TaxAssessedValue"].ToString());
                decimal factor = string.IsNullOrEmpty(row["FactorAdjustment"].ToString()) ? 0 : Convert.ToDecimal(row["FactorAdjustment"].ToString());

                // The product of two decimals carries the sum of their scales. For example,
                // 100000.0000 × 1.25 gives 125000.000000, and 0.0000 × 0.00 prints as 0.000000. An
                // empty TaxAssessedValue becomes the literal 0 with scale 0, so with a factor of
                // 1.25 the product prints as 0.00.
                row["TotalTaxValue"] = taxAssessedValue * factor;

                if (!string.IsNullOrEmpty(row["SprinklerSystemID"].ToString()))
                {
                    Convert.ToDecimal(row["SprinklerSystemID"].ToString());
                }


                // The ID columns are looked up here to fill the re-added SprinklerSystem and
                // Conveyance text columns.
                row["SprinklerSystem"] = this.GetLookupName(row["SprinklerSystemID"].ToString());
                row["Conveyance"] = this.GetLookupName(row["ConveyanceID"].ToString());

                // Placeholder values are replaced with DBNull so the export shows empty cells.
                // Each test compares the string form exactly, so it depends on the stored scale: a
                // decimal 0.00 matches "0.00" but not "0" or "0.0000", which is why each column is
                // checked against its own zero text.
                row["DamageMessage"] = (row["DamageMessage"].ToString() == "Make Selection..." ? DBNull.Value : row["DamageMessage"]);
                row["DurationOfFlood"] = (row["DurationOfFlood"].ToString() == "0" ? DBNull.Value : row["DurationOfFlood"]);
                row["FirstFloorElevation"] = (row["FirstFloorElevation"].ToString() == "0.00" ? DBNull.Value : row["FirstFloorElevation"]);
                row["DepthOfFlood"] = (row["DepthOfFlood"].ToString() == "0" ? DBNull.Value : row["DepthOfFlood"]);
                row["DepthOfFloodAboveFFE"] = (row["DepthOfFloodAboveFFE"].ToString() == "0.0000" ? DBNull.Value : row["DepthOfFloodAboveFFE"]);
                row["BFE"] = (row["BFE"].ToString() == "0.00" ? DBNull.Value : row["BFE"]);
                row["TotalReplacementCost"] = (row["TotalReplacementCost"].ToString() == "0" ? DBNull.Value : row["TotalReplacementCost"]);
                row["ReplacementCost"] = (row["ReplacementCost"].ToString() == "0.0000" ? DBNull.Value : row["ReplacementCost"]);
                row["BaseCost"] = (row["BaseCost"].ToString() == "0" ? DBNull.Value : row["BaseCost"]);
                row["RepairReconstructPercent"] = (row["RepairReconstructPercent"].ToString() == "0" ? DBNull.Value : row["RepairReconstructPercent"]);
                row["TaxAssessedValue"] = (row["TaxAssessedValue"].ToString() == "0.0000" ? DBNull.Value : row["TaxAssessedValue"]);
                row["FactorAdjustment"] = (row["FactorAdjustment"].ToString() == "0.00" ? DBNull.Value : row["FactorAdjustment"]);
                // Reads the product stored above, so blanking TaxAssessedValue and
                // FactorAdjustment just before does not change it. Only a zero that prints as
                // 0.000000 is cleared; a zero such as 0.00 stays in the cell.
                row["TotalTaxValue"] = (row["TotalTaxValue"].ToString() == "0.000000" ? DBNull.Value : row["TotalTaxValue"]);
                row["ContractorEstimate"] = (row["ContractorEstimate"].ToString() == "0.0000" ? DBNull.Value : row["ContractorEstimate"]);
                row["CommunityEstimate"] = (row["CommunityEstimate"].ToString() == "0.0000" ? DBNull.Value : row["CommunityEstimate"]);
                row["ComputedActualCashValue"] = (row["ComputedActualCashValue"].ToString() == "0.0000" ? DBNull.Value : row["ComputedActualCashValue"]);

                // attachments
                var assessmentAttachments = attachments.Where(x => x.AssessmentID.ToString() == row["AssessmentID"].ToString()).ToList();
                // The slot counter is reused by the attachment, cost, additional and element loops
                // and reset to 1 before each. Slots without a matching record keep their empty
                // values.
                int i = 1;
                foreach (AttachmentModel assessmentAttachment in assessmentAttachments)
                {
                    // Stops after the fourth attachment, since writing to AttachmentName5 would
                    // throw because that column does not exist.
                    if (i > 4) break;

                    // The name and path columns both receive the FileName value.
                    row["AttachmentName" + i] = assessmentAttachment.FileName;
                    row["AttachmentPath" + i] = assessmentAttachment.FileName;
                    row["AttachmentDescription" + i] = assessmentAttachment.Description;
                    i++;
                }

                //cost adjustments

                var assessmentCostAdjustments = costAdjustments.Where(x => x.AssessmentID.ToString() == row["AssessmentID"].ToString()).ToList();
                i = 1;

                // Accumulates the item costs of both the cost adjustments and the additional
                // adjustments of this row before being written to ComputedDamages.
                decimal totalDamages = 0;
                foreach (CostAdjustmentResultModel assessmentCostAdjustment in assessmentCostAdjustments)
                {
                    // Records past the seventh are skipped entirely, including from totalDamages,
                    // because the break comes before the sum.
                    if (i > 7) break;

                    // The adjustment's display name comes from its lookup ID rather than from a
                    // stored name.
                    row["CostAdjustmentName" + i] = this.GetLookupName(assessmentCostAdjustment.CostAdjustmentLookupID.ToString());
                    row["CostAdjustmentQuantity" + i] = assessmentCostAdjustment.Quantity;
                    row["CostAdjustmentUnit" + i] = assessmentCostAdjustment.Units;
                    // A zero cost is written as null so the cell appears empty. Decimal equality
                    // ignores scale, so 0, 0.00 and 0.0000 all match.
                    row["CostAdjustmentUnitCost" + i] = (assessmentCostAdjustment.UnitCost == 0.00M ? (decimal?)null : assessmentCostAdjustment.UnitCost);
                    row["CostAdjustmentItemCost" + i] = (assessmentCostAdjustment.TotalCost == 0.00M ? (decimal?)null : assessmentCostAdjustment.TotalCost);
                    // A null TotalCost adds nothing. For example, item costs of 150.00, null and
                    // 75.50 give a running total of 225.50.
                    totalDamages = totalDamages + (assessmentCostAdjustment.TotalCost ?? 0.00M);

                    i++;
                }
                
                //additional adjustments

                var assessmentAdditionalAdjustments = additionalAdjustments.Where(x => x.AssessmentID.ToString() == row["AssessmentID"].ToString()).ToList();
                i = 1;
                foreach (AdditionalAdjustmentModel assessmentAdditionalAdjustment in assessmentAdditionalAdjustments)
                {
                    // Capped at five, matching the five additional column groups; later records do
                    // not reach totalDamages.
                    if (i > 5) break;

                    // Column names carry the 1 from the prefix, so slot 2 writes
                    // AdditionalCostAdjustmentsName12.
                    row["AdditionalCostAdjustmentsName1" + i] = assessmentAdditionalAdjustment.AdjustmentName;
                    row["AdditionalCostAdjustmentsQuantity1" + i] = (assessmentAdditionalAdjustment.Quantity == 0.00M ? (decimal?)null : assessmentAdditionalAdjustment.Quantity);
                    row["AdditionalCostAdjustmentsUnitCost1" + i] = (assessmentAdditionalAdjustment.UnitCost == 0.00M ? (decimal?)null : assessmentAdditionalAdjustment.UnitCost); ;
                    row["AdditionalCostAdjustmentsItemCost1" + i] = (assessmentAdditionalAdjustment.TotalCost == 0.00M ? (decimal?)null : assessmentAdditionalAdjustment.TotalCost);

                    // Replaces a null TotalCost with zero on the loaded model so the cast to
                    // decimal below cannot throw InvalidOperationException. The change only
                    // affects the in-memory list.
                    if (!assessmentAdditionalAdjustment.TotalCost.HasValue)
                    {
                        assessmentAdditionalAdjustment.TotalCost = 0.00M;
                    }

                    // For example, additional costs of 200 and 0 add 200 to the 225.50 from the
                    // cost adjustments, so ComputedDamages becomes 425.50.
                    totalDamages = totalDamages + (assessmentAdditionalAdjustment.TotalCost == 0.00M ? 0.00M : (decimal)assessmentAdditionalAdjustment.TotalCost);

                    i++;
                }

                // Overwrites whatever ComputedDamages the base table held with the total built
                // from the capped child lists.
                row["ComputedDamages"] = totalDamages;


                //element percentages

                var assessmentElementPercentages = elementPercentages.Where(x => x.AssessmentID.ToString() == row["AssessmentID"].ToString()).ToList();
                i = 1;
                foreach (ElementPercentageModel assessmentElementPercentage in assessmentElementPercentages)
                {
                    // Twelve slots, matching the element column groups.
                    if (i > 12) break;

                    row["ElementPercentageName" + i] = assessmentElementPercentage.ElementName;
                    // UserDamage and ElementPercentage follow the same zero-to-empty rule as the
                    // cost columns. The two decimal columns below do the opposite and store 0.00
                    // for a null source, so every filled slot holds a number there.
                    row["ElementPercentageDamaged" + i] = (assessmentElementPercentage.UserDamage == 0.00M ? (decimal?)null : assessmentElementPercentage.UserDamage);
                    row["ElementPercentagePercentage" + i] = (assessmentElementPercentage.ElementPercentage == 0.00M ? (decimal?)null : assessmentElementPercentage.ElementPercentage);

                    // ItemCost and DamageValues go through Convert.ToDecimal after the null check,
                    // so a missing value becomes 0.00 rather than an empty cell.
                    row["ElementPercentageItemCost" + i] = (assessmentElementPercentage.ItemCost == null ? 0.00M : Convert.ToDecimal(assessmentElementPercentage.ItemCost));
                    row["ElementPercentageItemValue" + i] = (assessmentElementPercentage.DamageValues == null ? 0.00M : Convert.ToDecimal(assessmentElementPercentage.DamageValues));

                    i++;
                }

                // Takes the first inspection whose AssessmentID matches this row; PropertyID and
                // both damage-undetermined columns come from it.
                var inspection = inspections.Where(x => x.AssessmentID.ToString() == row["AssessmentID"].ToString()).FirstOrDefault();
                row["PropertyID"] = inspection.PropertyID;

                row["AssessmentID"] = row["AssessmentID"].ToString();

                
                
                // Starts as an empty string, so rows whose UndeterminedDamageTypeID is 0 show a
                // blank instead of a lookup result.
                row["DamageUndeterminedDDL"] = "";

                // A type ID of 0 means no selection and is not looked up.
                if (inspection.UndeterminedDamageTypeID != 0) { 
                    row["DamageUndeterminedDDL"] = this.GetLookupName(inspection.UndeterminedDamageTypeID.ToString()); 
                }
                // Only a PhysicalDamage equal to false gives No; every other value gives Yes.
                row["DamageUndeterminedYN"] = (inspection.PhysicalDamage == false ? "No" : "Yes");
                
                
            }

            // Returns the same table object UtilityService produced, with the extra columns and
            // row edits applied in place.
            return dtAssessments;
        }

        /// <summary>
        /// Turns a numeric lookup ID in string form into its LookupFieldName. Empty input,
        /// including the text of DBNull, returns an empty string. Other input goes through
        /// Convert.ToInt32, which throws FormatException for non-numeric text such as a Guid, and
        /// GetSingleLookup then fetches the lookup row.
        /// </summary>
        public string GetLookupName(string lookupId)
        {
            if(string.IsNullOrEmpty(lookupId)) return "";
            var lvms = LookupViewService.GetSingleLookup(Convert.ToInt32(lookupId));
            return lvms.LookupFieldName;
        }


        /// <summary>
        /// Assembles the full editing model for one assessment. assessmentId must be Guid text,
        /// because new Guid throws FormatException otherwise. The inspection is loaded first since
        /// its PropertyID is the key for the structure; both view models are filled field by field,
        /// and then the attachment, cost adjustment, additional adjustment and element lists are
        /// built.
        /// </summary>
        public AssessmentViewModel GetAssessment(string assessmentId)
        {
            Guid AssessmentIDValue = new Guid(assessmentId);
            var inspection = _inspectionService.GetInspection(AssessmentIDValue);
            var structure = _structureService.GetStructure(inspection.PropertyID);
            var attachments = _attachmentService.GetAllAttachments(assessmentId);
            _ElementPercentageService.GetAllElementPercentages(assessmentId);

            var assessmentVM = new AssessmentViewModel();

            // Both nested view models are created here, so Structure and Inspection are non-null
            // on return.
            assessmentVM.Structure = new StructureViewModel();
            assessmentVM.Inspection = new InspectionViewModel();

            assessmentVM.Inspection.AssessmentID = inspection.AssessmentID;
            assessmentVM.Inspection.PropertyID = inspection.PropertyID;

            assessmentVM.Structure.PropertyID = inspection.PropertyID;
            assessmentVM.Structure.StructureTypeID = structure.StructureTypeID;
            assessmentVM.Structure.Subdivision = structure.Subdivision;
            assessmentVM.Structure.ParcelNumber = structure.ParcelNumber;
            assessmentVM.Structure.LotNumber = structure.LotNumber;
            assessmentVM.Structure.NFIPCommunityName = structure.NFIPCommunityName;
            assessmentVM.Structure.NFIPCID = structure.NFIPCID;
            assessmentVM.Structure.Latitude = structure.Latitude;
            assessmentVM.Structure.Longitude = structure.Longitude;
            assessmentVM.Structure.FirstFloorElevation = structure.FirstFloorElevation;
            assessmentVM.Structure.Datum = structure.Datum;
            assessmentVM.Structure.OwnerFirstName = structure.OwnerFirstName;
            assessmentVM.Structure.OwnerLastName = structure.OwnerLastName;
            assessmentVM.Structure.StreetNumber = structure.StreetNumber;
            assessmentVM.Structure.StreetName = structure.StreetName;
            assessmentVM.Structure.StreetSuffixID = structure.StreetSuffixID;
            assessmentVM.Structure.City = structure.City;
            assessmentVM.Structure.StateID = structure.StateID;
            assessmentVM.Structure.CountyID = structure.CountyID;
            assessmentVM.Structure.ZipCode = structure.ZipCode;
            assessmentVM.Structure.PhoneNumber = structure.PhoneNumber;
            assessmentVM.Structure.CellPhone = structure.CellPhone;
            assessmentVM.Structure.MailingOwnerFirstName = structure.MailingOwnerFirstName;
            assessmentVM.Structure.MailingOwnerLastName = structure.MailingOwnerLastName;
            assessmentVM.Structure.MailingStreetNumber = structure.MailingStreetNumber;
            assessmentVM.Structure.MailingStreetName = structure.MailingStreetName;
            assessmentVM.Structure.MailingStreetSuffixID = structure.MailingStreetSuffixID;
            assessmentVM.Structure.MailingCity = structure.MailingCity;
            assessmentVM.Structure.MailingStateID = structure.MailingStateID;
            assessmentVM.Structure.MailingCountyID = structure.MailingCountyID;
            assessmentVM.Structure.MailingZipCode = structure.MailingZipCode;
            assessmentVM.Structure.MailingPhoneNumber = structure.MailingPhoneNumber;
            assessmentVM.Structure.MailingCareOf = structure.MailingCareOf;

            assessmentVM.Inspection.DateofInspection = inspection.DateofInspection;
            assessmentVM.Inspection.InspectorName = inspection.InspectorName;
            assessmentVM.Inspection.PercentDamage = inspection.PercentDamage;

            assessmentVM.Structure.ResidenceTypeID = structure.ResidenceTypeID;
            assessmentVM.Structure.FoundationTypeID = structure.FoundationTypeID;
            assessmentVM.Structure.SuperStructureTypeID = structure.SuperStructureTypeID;
            assessmentVM.Structure.RoofCoveringTypeID = structure.RoofCoveringTypeID;
            assessmentVM.Structure.ExteriorFinishTypeID = structure.ExteriorFinishTypeID;
            assessmentVM.Structure.HVACTypeID = structure.HVACTypeID;
            assessmentVM.Structure.StructureUseID = structure.StructureUseID;
            assessmentVM.Structure.SprinklerSystem = structure.SprinklerSystem;
            assessmentVM.Structure.Conveyance = structure.Conveyance;
            assessmentVM.Structure.StoryTypeID = structure.StoryTypeID;
            assessmentVM.Structure.StoryTypeID = structure.StoryTypeID;
            assessmentVM.Structure.YearOfConstruction = structure.YearOfConstruction;
            assessmentVM.Structure.StructureQualityID = structure.StructureQualityID;
            assessmentVM.Structure.StructureInformation = structure.StructureInformation;

            assessmentVM.Inspection.InspectorPhoneNumber = inspection.InspectorPhoneNumber;
            assessmentVM.Inspection.DateDamageOccurred = inspection.DateDamageOccurred;
            assessmentVM.Inspection.CauseofDamageID = inspection.CauseofDamageID;
            assessmentVM.Inspection.CauseOfDamageDescription = inspection.CauseOfDamageDescription;
            assessmentVM.Inspection.PhysicalDamage = inspection.PhysicalDamage;
            assessmentVM.Inspection.DurationOfFlood = inspection.DurationOfFlood;
            assessmentVM.Inspection.DurationOfFloodUnitsID = inspection.DurationOfFloodUnitsID;
            assessmentVM.Inspection.DepthOfFlood = inspection.DepthOfFlood;
            assessmentVM.Inspection.DepthOfFloodAboveFFE = inspection.DepthOfFloodAboveFFE;
            assessmentVM.Inspection.UndeterminedDamageTypeID = inspection.UndeterminedDamageTypeID;

            assessmentVM.Structure.NFIPCID = structure.NFIPCID;
            assessmentVM.Structure.FIRMPanelNumber = structure.FIRMPanelNumber;
            assessmentVM.Structure.PanelSuffix = structure.PanelSuffix;
            assessmentVM.Structure.FIRMPanelDate = structure.FIRMPanelDate;
            assessmentVM.Structure.FIRMZone = structure.FIRMZone;
            assessmentVM.Structure.BFE = structure.BFE;
            assessmentVM.Structure.RegulatoryFloodway = structure.RegulatoryFloodway;
            assessmentVM.Structure.CommunityInformation = structure.CommunityInformation;

            assessmentVM.Inspection.BaseCost = inspection.BaseCost;
            assessmentVM.Inspection.GeographicAdjustment = inspection.GeographicAdjustment;
            assessmentVM.Inspection.CostData = inspection.CostData;
            assessmentVM.Inspection.CostDataDate = inspection.CostDataDate;
            assessmentVM.Inspection.DepreciationRatingID = inspection.DepreciationRatingID;
            assessmentVM.Inspection.DepreciationValue = inspection.DepreciationValue;
            assessmentVM.Inspection.DepreciationExplanation = inspection.DepreciationExplanation;


            // Each stored attachment becomes one view model; its AssessmentID is carried in the
            // view model's InspectionID.
            assessmentVM.Attachments = new List<AttachmentViewModel>();
            foreach (var attachment in attachments)
            {
                var attachmentVM = new AttachmentViewModel();
                attachmentVM.AttachmentID = attachment.AttachmentID;
                attachmentVM.InspectionID = attachment.AssessmentID;
                attachmentVM.AttachmentType = attachment.AttachmentType;
                attachmentVM.DefaultImage = attachment.DefaultImage;
                attachmentVM.Description = attachment.Description;
                attachmentVM.FileName = attachment.FileName;
                assessmentVM.Attachments.Add(attachmentVM);
            }

            // The structure's residence and structure types select which cost adjustment lookup
            // rows appear. The IDs pass through Convert.ToInt16 before widening to the int
            // parameters, so a numeric value outside the Int16 range throws OverflowException.
            assessmentVM.CostAdjustments = GetCostAdjustments(Convert.ToInt16(assessmentVM.Structure.ResidenceTypeID), Convert.ToInt16(assessmentVM.Structure.StructureTypeID), assessmentVM.Inspection.AssessmentID.ToString());

            // Loads the stored list again by the AssessmentID string; unlike cost adjustments, no
            // lookup merging is involved.
            assessmentVM.AdditionalAdjustments = GetAditionalAdjustments(assessmentVM.Inspection.AssessmentID.ToString());


            assessmentVM.ElementPercentages = GetElementPercentages(assessmentVM.Inspection.AssessmentID.ToString());



            // These totals are copied as stored; nothing in this method recomputes them from the
            // lists just loaded.
            assessmentVM.Inspection.TotalReplacementCost = inspection.TotalReplacementCost;
            assessmentVM.Inspection.TotalEstimatedDamages = inspection.TotalEstimatedDamages;

            assessmentVM.Inspection.MarketAppraisal = inspection.MarketAppraisal;
            assessmentVM.Inspection.TaxAssessedValue = inspection.TaxAssessedValue;
            assessmentVM.Inspection.FactorAdjustment = inspection.FactorAdjustment;
            assessmentVM.Inspection.ContractorEstimate = inspection.ContractorEstimate;
            assessmentVM.Inspection.CommunityEstimate = inspection.CommunityEstimate;
            assessmentVM.Inspection.ExistingImprovementPercent = inspection.ExistingImprovementPercent;
            assessmentVM.Inspection.ValueOfBuildingID = inspection.ValueOfBuildingID;    
            assessmentVM.Inspection.CostOfRepairsID = inspection.CostOfRepairsID;  


            return assessmentVM;

        }

        /// <summary>
        /// Returns the first attachment flagged DefaultImage for the assessment. When none is
        /// flagged, the fields come from a new AttachmentModel, so callers always get an object and
        /// must check its default field values to detect that nothing was found.
        /// </summary>
        public AttachmentViewModel GetDefaultAttachment(Guid assessmentID)
        {
            // ToString turns the Guid into the string key that the attachment service takes.
            var attachment = _attachmentService.GetAllAttachments(assessmentID.ToString()).Where(x => x.DefaultImage == true).FirstOrDefault();

            if (attachment == null) attachment = new AttachmentModel();

            var returnAttachment = new AttachmentViewModel();
            returnAttachment.AttachmentID = attachment.AttachmentID;
            returnAttachment.InspectionID = attachment.AssessmentID;
            returnAttachment.AttachmentType = attachment.AttachmentType;
            returnAttachment.DefaultImage = attachment.DefaultImage;
            returnAttachment.Description = attachment.Description;
            returnAttachment.FileName = attachment.FileName;


            return returnAttachment;

        }


        /// <summary>
        /// Lists every inspection of a property in summary form. All inspections are loaded and
        /// filtered in memory by PropertyID. Each result fills only Inspection and a subset of its
        /// fields, leaving Structure unassigned and no child lists loaded.
        /// </summary>
        public List<AssessmentViewModel> GetAdditionalAssessments(Guid PropertyID)
        {
            var assessments = _inspectionService.GetAllInspections().Where(x => x.PropertyID == PropertyID).ToList();
            

            var assessmentsVM = new List<AssessmentViewModel>();

            // The result keeps the order in which the inspection service returned the records.
            foreach (AssessmentModel assessment in assessments)
            {
                var assessmentVM = new AssessmentViewModel();

                assessmentVM.Inspection = new InspectionViewModel();
                assessmentVM.Inspection.AssessmentID = assessment.AssessmentID;
                assessmentVM.Inspection.PercentDamage = assessment.PercentDamage;
                assessmentVM.Inspection.FactorAdjustment = assessment.FactorAdjustment;
                assessmentVM.Inspection.TaxAssessedValue = assessment.TaxAssessedValue;
                assessmentVM.Inspection.MarketAppraisal = assessment.MarketAppraisal;

                assessmentVM.Inspection.ValueOfBuildingID = assessment.ValueOfBuildingID;
                assessmentVM.Inspection.CostOfRepairsID = assessment.CostOfRepairsID;
                assessmentVM.Inspection.ComputedActualCashValue = assessment.ComputedActualCashValue;
                assessmentVM.Inspection.ContractorEstimate = assessment.ContractorEstimate;
                assessmentVM.Inspection.CommunityEstimate = assessment.CommunityEstimate;

                assessmentVM.Inspection.DateDamageOccurred = assessment.DateDamageOccurred;
                assessmentVM.Inspection.CauseofDamageID = assessment.CauseofDamageID;
                assessmentVM.Inspection.DurationOfFlood = assessment.DurationOfFlood;
                assessmentVM.Inspection.DurationOfFloodUnitsID = assessment.DurationOfFloodUnitsID;
                assessmentVM.Inspection.DepthOfFloodAboveFFE = assessment.DepthOfFloodAboveFFE;
                assessmentVM.Inspection.InspectorName = assessment.InspectorName;
                assessmentVM.Inspection.InspectorPhoneNumber = assessment.InspectorPhoneNumber;
                assessmentVM.Inspection.DateofInspection = assessment.DateofInspection;

                assessmentsVM.Add(assessmentVM);
            }

            return assessmentsVM;
        }


        /// <summary>
        /// Builds the cost adjustment editing list from the lookup rows for the given residence and
        /// structure types, not from the stored results. Each lookup row yields one entry with its
        /// name, ID and LookupValue1 as the unit, and a stored result with the same lookup ID has
        /// its quantities and costs merged in. Stored results whose lookup ID is not in the list
        /// are left out, and lookups without a stored result come back with their value fields
        /// unset.
        /// </summary>
        public List<CostAdjustmentViewModel> GetCostAdjustments(int residenceTypeID, int structureTypeID, string inspectionID)
        {
            var lvms = LookupViewService.GetCostAdjustments(residenceTypeID, structureTypeID);
            var costAdjustments = _CostAdjustmentResultService.GetAllCostAdjustments(inspectionID);

            var returnCostAdjustments = new List<CostAdjustmentViewModel>();

            foreach (LookupViewModel lookupCostAdjustment in lvms)
            {
                var returnCostAdjustment = new CostAdjustmentViewModel();
                returnCostAdjustment.CostAdjustment = lookupCostAdjustment.LookupFieldName;
                returnCostAdjustment.CostAdjustmentLookupID = lookupCostAdjustment.LookupID;
                returnCostAdjustment.CostAdjustmentUnit = lookupCostAdjustment.LookupValue1;

                // FirstOrDefault means that when two stored results share a lookup ID, only the
                // first one is shown.
                var costAdjustment = costAdjustments.FirstOrDefault(x => x.CostAdjustmentLookupID == lookupCostAdjustment.LookupID);
                if (costAdjustment != null)
                {

                    returnCostAdjustment.Units = costAdjustment.Units;
                    returnCostAdjustment.Quantity = costAdjustment.Quantity;
                    returnCostAdjustment.UnitCost = costAdjustment.UnitCost;
                    returnCostAdjustment.TotalCost = costAdjustment.TotalCost;

                }
                returnCostAdjustments.Add(returnCostAdjustment);


            }

            return returnCostAdjustments;

        }

        /// <summary>
        /// Maps each stored element percentage for the assessment to a view model one for one,
        /// keeping the stored order and every field, including ElementID and CalcID.
        /// </summary>
        public List<ElementPercentageViewModel> GetElementPercentages(string inspectionID)
        {
            var elementPercentages = _ElementPercentageService.GetAllElementPercentages(inspectionID);

            var returnElementPercentages = new List<ElementPercentageViewModel>();

            foreach (var elementPercentage in elementPercentages)
            {
                var returnElementPercentage = new ElementPercentageViewModel();
                returnElementPercentage.AssessmentID = elementPercentage.AssessmentID;
                returnElementPercentage.CalcID = elementPercentage.CalcID;
                returnElementPercentage.DamageValues = elementPercentage.DamageValues;
                returnElementPercentage.ElementID = elementPercentage.ElementID;
                returnElementPercentage.ElementName = elementPercentage.ElementName;
                returnElementPercentage.ElementPercentage = elementPercentage.ElementPercentage;
                returnElementPercentage.ItemCost = elementPercentage.ItemCost;
                returnElementPercentage.UserDamage = elementPercentage.UserDamage;


                returnElementPercentages.Add(returnElementPercentage);


            }

            return returnElementPercentages;

        }



        /// <summary>
        /// Maps the stored additional adjustments one for one. zOrder is passed through unchanged
        /// and nothing is sorted here, and the model's AssessmentID becomes the view model's
        /// InspectionID.
        /// </summary>
        public List<AdditionalAdjustmentViewModel> GetAditionalAdjustments(string inspectionID)
        {
            var additionalAdjustments = _AdditionalAdjustmentService.GetAllAdditionalAdjustments(inspectionID);

            var returnAdditionalAdjustments = new List<AdditionalAdjustmentViewModel>();

            foreach (var additionalAdjustment in additionalAdjustments)
            {
                var returnAdditionalAdjustment = new AdditionalAdjustmentViewModel();
                returnAdditionalAdjustment.AdditionalAdjustmentID = additionalAdjustment.AdditionalAdjustmentID;
                returnAdditionalAdjustment.InspectionID = additionalAdjustment.AssessmentID;
                returnAdditionalAdjustment.AdjustmentName = additionalAdjustment.AdjustmentName;
                returnAdditionalAdjustment.Quantity = additionalAdjustment.Quantity;
                returnAdditionalAdjustment.UnitCost = additionalAdjustment.UnitCost;
                returnAdditionalAdjustment.TotalCost = additionalAdjustment.TotalCost;
                returnAdditionalAdjustment.zOrder = additionalAdjustment.zOrder;

                returnAdditionalAdjustments.Add(returnAdditionalAdjustment);


            }

            return returnAdditionalAdjustments;

        }

        /// <summary>
        /// Writes the address tab. It reloads the stored structure, overwrites only its location,
        /// owner and mailing fields, and saves it, so type, flood-map and other fields keep their
        /// stored values. LastUpdate uses local time.
        /// </summary>
        public void SaveAddressTab(AssessmentViewModel assessment)
        {
            // The structure is looked up by the PropertyID inside the submitted model, so that ID
            // decides which record is changed.
            var structure = _structureService.GetStructure(assessment.Structure.PropertyID);
            structure.Subdivision = assessment.Structure.Subdivision;
            structure.ParcelNumber = assessment.Structure.ParcelNumber;
            structure.LotNumber = assessment.Structure.LotNumber;
            structure.NFIPCommunityName = assessment.Structure.NFIPCommunityName;
            structure.NFIPCID = assessment.Structure.NFIPCID;
            structure.Latitude = assessment.Structure.Latitude;
            structure.Longitude = assessment.Structure.Longitude;
            structure.FirstFloorElevation = assessment.Structure.FirstFloorElevation;
            structure.Datum = assessment.Structure.Datum;
            structure.OwnerFirstName = assessment.Structure.OwnerFirstName;
            structure.OwnerLastName = assessment.Structure.OwnerLastName;
            structure.StreetNumber = assessment.Structure.StreetNumber;
            structure.StreetName = assessment.Structure.StreetName;
            structure.StreetSuffixID = assessment.Structure.StreetSuffixID;
            structure.City = assessment.Structure.City;
            structure.StateID = assessment.Structure.StateID;
            structure.CountyID = assessment.Structure.CountyID;
            structure.ZipCode = assessment.Structure.ZipCode;
            structure.PhoneNumber = assessment.Structure.PhoneNumber;
            structure.CellPhone = assessment.Structure.CellPhone;
            structure.MailingOwnerFirstName = assessment.Structure.MailingOwnerFirstName;
            structure.MailingOwnerLastName = assessment.Structure.MailingOwnerLastName;
            structure.MailingStreetNumber = assessment.Structure.MailingStreetNumber;
            structure.MailingStreetName = assessment.Structure.MailingStreetName;
            structure.MailingStreetSuffixID = assessment.Structure.MailingStreetSuffixID;
            structure.MailingCity = assessment.Structure.MailingCity;
            structure.MailingStateID = assessment.Structure.MailingStateID;
            structure.MailingCountyID = assessment.Structure.MailingCountyID;
            structure.MailingZipCode = assessment.Structure.MailingZipCode;
            structure.MailingPhoneNumber = assessment.Structure.MailingPhoneNumber;
            structure.MailingCareOf = assessment.Structure.MailingCareOf;
            structure.LastUpdate = DateTime.Now;

            _structureService.UpdateStructure(structure, structure.PropertyID);
        }

        /// <summary>
        /// Writes the structure tab, which spans two records: structure description and flood-map
        /// fields go to the structure, and inspector and damage fields go to the inspection. Both
        /// records are loaded before any change and saved by two separate update calls, structure
        /// first.
        /// </summary>
        public void SaveStructureTab(AssessmentViewModel assessment)
        {
            var structure = _structureService.GetStructure(assessment.Structure.PropertyID);
            var inspection = _inspectionService.GetInspection(assessment.Inspection.AssessmentID);


            structure.StructureTypeID = assessment.Structure.StructureTypeID;
            structure.ResidenceTypeID = assessment.Structure.ResidenceTypeID;
            structure.FoundationTypeID = assessment.Structure.FoundationTypeID;
            structure.SuperStructureTypeID = assessment.Structure.SuperStructureTypeID;
            structure.RoofCoveringTypeID = assessment.Structure.RoofCoveringTypeID;
            structure.ExteriorFinishTypeID = assessment.Structure.ExteriorFinishTypeID;
            structure.HVACTypeID = assessment.Structure.HVACTypeID;
            structure.StoryTypeID = assessment.Structure.StoryTypeID;
            structure.YearOfConstruction = assessment.Structure.YearOfConstruction;
            structure.StructureQualityID = assessment.Structure.StructureQualityID;
            structure.StructureInformation = assessment.Structure.StructureInformation;
            structure.StructureUseID = assessment.Structure.StructureUseID;
            structure.SprinklerSystem = assessment.Structure.SprinklerSystem;
            structure.Conveyance = assessment.Structure.Conveyance;
            structure.StoryTypeID = assessment.Structure.StoryTypeID;
            

            inspection.InspectorName = assessment.Inspection.InspectorName;
            inspection.InspectorPhoneNumber = assessment.Inspection.InspectorPhoneNumber;
            inspection.DateofInspection = assessment.Inspection.DateofInspection;
            



            inspection.DateDamageOccurred = assessment.Inspection.DateDamageOccurred;
            inspection.CauseofDamageID = assessment.Inspection.CauseofDamageID;
            inspection.CauseOfDamageDescription = assessment.Inspection.CauseOfDamageDescription;
            inspection.UndeterminedDamageTypeID = assessment.Inspection.UndeterminedDamageTypeID;
            inspection.PhysicalDamage = assessment.Inspection.PhysicalDamage;
            inspection.DurationOfFlood = assessment.Inspection.DurationOfFlood;
            inspection.DurationOfFloodUnitsID = assessment.Inspection.DurationOfFloodUnitsID;
            inspection.DepthOfFlood = assessment.Inspection.DepthOfFlood;
            inspection.DepthOfFloodAboveFFE = assessment.Inspection.DepthOfFloodAboveFFE;
            // Only the inspection gets a new LastUpdate here; the structure's LastUpdate keeps its
            // stored value.
            inspection.LastUpdate = DateTime.Now;

            structure.FIRMPanelNumber = assessment.Structure.FIRMPanelNumber;
            structure.PanelSuffix = assessment.Structure.PanelSuffix;
            structure.FIRMPanelDate = assessment.Structure.FIRMPanelDate;
            structure.FIRMZone = assessment.Structure.FIRMZone;
            structure.BFE = assessment.Structure.BFE;
            structure.RegulatoryFloodway = assessment.Structure.RegulatoryFloodway;
            structure.CommunityInformation = assessment.Structure.CommunityInformation;


            _structureService.UpdateStructure(structure, structure.PropertyID);
            _inspectionService.UpdateInspection(inspection, inspection.AssessmentID);
        }


        /// <summary>
        /// Saves the cost tab. The inspection totals are updated first. Then every stored cost
        /// adjustment and additional adjustment for the assessment is deleted and the submitted
        /// lists are inserted in their place, so the stored set matches the submission. An empty
        /// list clears them, while a null list throws NullReferenceException in its foreach after
        /// the delete has already run.
        /// </summary>
        public void SaveCostTab(AssessmentViewModel assessment)
        {
            var inspection = _inspectionService.GetInspection(assessment.Inspection.AssessmentID);

            inspection.BaseCost = assessment.Inspection.BaseCost;
            inspection.GeographicAdjustment = assessment.Inspection.GeographicAdjustment;
            inspection.CostData = assessment.Inspection.CostData;
            inspection.CostDataDate = assessment.Inspection.CostDataDate;
            inspection.DepreciationRatingID = assessment.Inspection.DepreciationRatingID;
            inspection.DepreciationValue = assessment.Inspection.DepreciationValue;
            inspection.DepreciationExplanation = assessment.Inspection.DepreciationExplanation;

            inspection.TotalAdjustments = assessment.Inspection.TotalAdjustments;
            inspection.ReplacementCostSqFt = assessment.Inspection.ReplacementCostSqFt;
            inspection.TotalReplacementCost = assessment.Inspection.TotalReplacementCost;

            // ReplacementCost receives the same value as TotalReplacementCost.
            inspection.ReplacementCost = assessment.Inspection.TotalReplacementCost;
            _inspectionService.UpdateInspection(inspection, assessment.Inspection.AssessmentID);

            // The delete must run before the insert loop; in the other order it would remove the
            // rows just inserted.
            _CostAdjustmentResultService.DeleteAllCostAdjustments(assessment.Inspection.AssessmentID.ToString());

            // Entries built by GetCostAdjustments include lookup rows with no stored values, so
            // those rows are inserted as well, with their value fields as submitted.
            foreach (CostAdjustmentViewModel costAdjustment in assessment.CostAdjustments)
            {
                var dbCostAdjustment = new CostAdjustmentResultModel();
                dbCostAdjustment.AssessmentID = assessment.Inspection.AssessmentID;
                dbCostAdjustment.CostAdjustmentLookupID = costAdjustment.CostAdjustmentLookupID;
                dbCostAdjustment.Quantity = costAdjustment.Quantity;
                dbCostAdjustment.UnitCost = costAdjustment.UnitCost;
                dbCostAdjustment.Units = costAdjustment.Units;
                dbCostAdjustment.TotalCost = costAdjustment.TotalCost;

                _CostAdjustmentResultService.InsertCostAdjustment(dbCostAdjustment);

            }

            // The submitted AdditionalAdjustmentID and zOrder are copied onto the newly inserted
            // rows.
            _AdditionalAdjustmentService.DeleteAllAdditionalAdjustments(assessment.Inspection.AssessmentID.ToString());

            foreach (AdditionalAdjustmentViewModel additionalAdjustment in assessment.AdditionalAdjustments)
            {
                var dbAdditionalAdjustment = new AdditionalAdjustmentModel();
                dbAdditionalAdjustment.AssessmentID = assessment.Inspection.AssessmentID;
                dbAdditionalAdjustment.AdditionalAdjustmentID = additionalAdjustment.AdditionalAdjustmentID;
                dbAdditionalAdjustment.AdjustmentName = additionalAdjustment.AdjustmentName;
                dbAdditionalAdjustment.Quantity = additionalAdjustment.Quantity;
                dbAdditionalAdjustment.UnitCost = additionalAdjustment.UnitCost;
                dbAdditionalAdjustment.zOrder = additionalAdjustment.zOrder;

                dbAdditionalAdjustment.TotalCost = additionalAdjustment.TotalCost;

                _AdditionalAdjustmentService.InsertAdditionalAdjustment(dbAdditionalAdjustment);
            }


        }


        /// <summary>
        /// Saves element damage results. It copies two totals onto the inspection and sets
        /// ComputedDamages to the same value as TotalEstimatedDamages, then replaces all stored
        /// element percentages with the submitted list. Every inserted row gets the assessment's
        /// own AssessmentID, and ElementID is not copied.
        /// </summary>
        public void SaveElementsTab(AssessmentViewModel assessment)
        {
            var inspection = _inspectionService.GetInspection(assessment.Inspection.AssessmentID);

            inspection.TotalEstimatedDamages = assessment.Inspection.TotalEstimatedDamages;
            inspection.TotalReplacementCost = assessment.Inspection.TotalReplacementCost;
            inspection.ComputedDamages = assessment.Inspection.TotalEstimatedDamages;

            _inspectionService.UpdateInspection(inspection, assessment.Inspection.AssessmentID);

            // As with the cost tab, deleting before inserting keeps the new rows from being
            // removed.
            _ElementPercentageService.DeleteAllElementPercentages(assessment.Inspection.AssessmentID.ToString());


            foreach (ElementPercentageViewModel elementPercentage in assessment.ElementPercentages)
            {
                var elementPercentageModel = new ElementPercentageModel();
                elementPercentageModel.AssessmentID = assessment.Inspection.AssessmentID;
                elementPercentageModel.CalcID = elementPercentage.CalcID;
                elementPercentageModel.ElementName = elementPercentage.ElementName;
                elementPercentageModel.UserDamage = elementPercentage.UserDamage;
                elementPercentageModel.ElementPercentage = elementPercentage.ElementPercentage;
                elementPercentageModel.ItemCost = elementPercentage.ItemCost;
                elementPercentageModel.DamageValues = elementPercentage.DamageValues;

                _ElementPercentageService.InsertElementPercentage(elementPercentageModel);

            }
        }

        /// <summary>
        /// Updates only the inspection's valuation and summary fields; child lists are left
        /// untouched.
        /// </summary>
        public void SaveOutputSummaryTab(AssessmentViewModel assessment)
        {
            var inspection = _inspectionService.GetInspection(assessment.Inspection.AssessmentID);
            inspection.MarketAppraisal = assessment.Inspection.MarketAppraisal;
            inspection.TaxAssessedValue = assessment.Inspection.TaxAssessedValue;
            inspection.FactorAdjustment = assessment.Inspection.FactorAdjustment;
            inspection.ContractorEstimate = assessment.Inspection.ContractorEstimate;
            inspection.CommunityEstimate = assessment.Inspection.CommunityEstimate;
            inspection.ExistingImprovementPercent = assessment.Inspection.ExistingImprovementPercent;
            inspection.ValueOfBuildingID = assessment.Inspection.ValueOfBuildingID;
            inspection.CostOfRepairsID = assessment.Inspection.CostOfRepairsID;
            inspection.ComputedActualCashValue = assessment.Inspection.ComputedActualCashValue;
            inspection.PercentDamage = assessment.Inspection.PercentDamage;
            inspection.DamageMessage = assessment.Inspection.DamageMessage;
            inspection.RepairReconstructPercent = assessment.Inspection.RepairReconstructPercent;



            _inspectionService.UpdateInspection(inspection, assessment.Inspection.AssessmentID);

        }

        /// <summary>
        /// Replaces the element percentages as SaveElementsTab does, but leaves ComputedDamages
        /// unchanged. Each inserted row takes AssessmentID and ElementID from the submitted element
        /// itself, so the elements must carry this assessment's ID to be stored under it.
        /// </summary>
        public void SaveElementPercentageTab(AssessmentViewModel assessment)
        {
            var inspection = _inspectionService.GetInspection(assessment.Inspection.AssessmentID);

            inspection.TotalReplacementCost = assessment.Inspection.TotalReplacementCost;
            inspection.TotalEstimatedDamages = assessment.Inspection.TotalEstimatedDamages;


            _inspectionService.UpdateInspection(inspection, assessment.Inspection.AssessmentID);

            // Deletion is keyed by the inspection's AssessmentID, not by the IDs on the elements
            // inserted below.
            _ElementPercentageService.DeleteAllElementPercentages(assessment.Inspection.AssessmentID.ToString());


            foreach (ElementPercentageViewModel elementPercentage in assessment.ElementPercentages)
            {
                var elementPercentageModel = new ElementPercentageModel();
                elementPercentageModel.AssessmentID = elementPercentage.AssessmentID;
                elementPercentageModel.CalcID = elementPercentage.CalcID;
                elementPercentageModel.DamageValues = elementPercentage.DamageValues;
                elementPercentageModel.ElementID = elementPercentage.ElementID;
                elementPercentageModel.ElementName = elementPercentage.ElementName;
                elementPercentageModel.ElementPercentage = elementPercentage.ElementPercentage;
                elementPercentageModel.ItemCost = elementPercentage.ItemCost;
                elementPercentageModel.UserDamage = elementPercentage.UserDamage;

                _ElementPercentageService.InsertElementPercentage(elementPercentageModel);

            }
        }



        /// <summary>
        /// Passes through to CustomFieldViewService; ToList materializes the sequence into a list
        /// the caller can index.
        /// </summary>
        public List<CustomFieldViewModel> GetCustomFields()
        {

            return _CustomFieldViewService.GetCustomFields().ToList();

        }

        /// <summary>
        /// The property ID is passed as a string here, while SaveCustomFields takes a Guid.
        /// </summary>
        public List<CustomFieldResultsViewModel> GetCustomFieldResults(string PropertyID)
        {

            return _CustomFieldViewService.GetCustomFieldResults(PropertyID).ToList();

        }

        /// <summary>
        /// All saving logic lives in CustomFieldViewService, which receives the whole result list
        /// together with the property ID.
        /// </summary>
        public void SaveCustomFields(List<CustomFieldResultsViewModel> results, Guid propertyId)
        {

            _CustomFieldViewService.SaveCustomFieldResult(results, propertyId);
        }


        /// <summary>
        /// Creates an active assessment for a property with ValueOfBuildingID and CostOfRepairsID
        /// preset to lookup IDs 390 and 393. It returns the AssessmentID found on the model that
        /// AddInspection returns.
        /// </summary>
        public Guid CreateNewInspection(Guid PropertyID)
        {
            var assessment = new AssessmentModel();
            assessment.Active = true;
            assessment.PropertyID = PropertyID;
            assessment.ValueOfBuildingID = 390;
            assessment.CostOfRepairsID = 393;
            return _inspectionService.AddInspection(assessment).AssessmentID;
        }

        /// <summary>
        /// Sets only FileName, AssessmentID and Active. Description, type and the default flag keep
        /// the model's defaults until UpdateAttachment is called, and the return value is the ID on
        /// the inserted model.
        /// </summary>
        public int AddAttachment(AttachmentViewModel attachment)
        {
            var attach = new AttachmentModel();
            attach.FileName = attachment.FileName;
            attach.AssessmentID = attachment.InspectionID;
            attach.Active = true;
            return _attachmentService.InsertAttachment(attach).AttachmentID;

        }

        /// <summary>
        /// Builds a new model from the view model instead of loading the stored one, so every field
        /// listed is overwritten with the submitted values, DefaultImage and Active included.
        /// </summary>
        public void UpdateAttachment(AttachmentViewModel attachment)
        {
            var attach = new AttachmentModel();
            attach.FileName = attachment.FileName;
            attach.AttachmentID = Convert.ToInt32(attachment.AttachmentID);
            attach.DefaultImage = attachment.DefaultImage;
            attach.Description = attachment.Description;
            attach.AttachmentType = attachment.AttachmentType;
            attach.AssessmentID = attachment.InspectionID;
            attach.Active = attachment.Active;
            _attachmentService.UpdateAttachment(attach, Convert.ToInt32(attachment.AttachmentID));

        }



        /// <summary>
        /// A missing attachment yields a view model built from a blank AttachmentModel rather than
        /// null.
        /// </summary>
        public AttachmentViewModel GetAttachment(int AttachmentID)
        {
            var attach = _attachmentService.GetAttachment(AttachmentID);
            if (attach == null) attach = new AttachmentModel();

            return new AttachmentViewModel
            {
                FileName = attach.FileName,
                AttachmentID = Convert.ToInt32(attach.AttachmentID),
                DefaultImage = attach.DefaultImage,
                Description = attach.Description,
                AttachmentType = attach.AttachmentType,
                InspectionID = attach.AssessmentID,
                Active = attach.Active
            };

        }

        /// <summary>
        /// Forwards the ID to AttachmentService; nothing is checked here.
        /// </summary>
        public void DeleteAttachment(int AttachmentID)
        {
            _attachmentService.DeleteAttachment(AttachmentID);

        }

        /// <summary>
        /// Makes one attachment the default for an inspection. An unknown ID returns before
        /// ClearDefault, so the current default stays as it is. ClearDefault runs before this
        /// attachment is flagged and saved, so it cannot undo the flag set here.
        /// </summary>
        public void SetDefault(int AttachmentID, string InspectionID)
        {
            var attach = _attachmentService.GetAttachment(AttachmentID);
            if (attach == null)
            {
                return;
            }
            _attachmentService.ClearDefault(InspectionID);

            attach.DefaultImage = true;
            
            _attachmentService.UpdateAttachment(attach, attach.AttachmentID);

        }
    }



}
