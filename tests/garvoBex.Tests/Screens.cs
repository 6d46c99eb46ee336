/*
 * Builds test data by driving the BLL services in the order the property and assessment screens
 * save them. NewProperty saves an owner and address. FilledAssessment opens an inspection on that
 * property and fills the structure, cost, element and output summary tabs one after another. It
 * runs the calculation engine once and copies its results into the view model, so the saved totals
 * are the ones the engine produced. It returns the assessment reloaded from the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL.Service;
using BLL.ViewModel;
using CalculationEngine.Models;

namespace garvoBex.Tests
{
    /// <summary>Does through the BLL what the property and assessment screens do.</summary>
    public static class Screens
    {
        public static PropertyViewModel NewProperty(string lastName, int structureTypeId = 1)
        {
            // The first call in a test run deletes the database file in the output's Database
            // folder, and later calls return at once. Properties saved by earlier tests therefore
            // stay, and the last name keeps each test's property apart.
            TestDatabase.Fresh();
            var property = new PropertyViewModel
            {
                OwnerFirstName = "Ann", OwnerLastName = lastName, StreetNumber = "12", StreetName = lastName + " Bay", StreetSuffixID = 50,
                City = "Miami", StateID = 10, CountyID = 1, ZipCode = "33101", StructureTypeID = structureTypeId, NFIPCID = "120635",
                NFIPCommunityName = "Miami", FIRMPanelNumber = "0457", Latitude = 25.77m, Longitude = -80.19m, Active = true, LastUpdate = DateTime.Now
            };
            // The saved property is returned, and callers take its PropertyID from it.
            return new PropertyService().SaveProperty(property);
        }

        /// <summary>An assessment with every tab filled and saved, the calculation run as the assessment screen runs it.</summary>
        public static AssessmentViewModel FilledAssessment(string lastName, DateTime inspected, decimal superstructureDamage, int structureTypeId = 1)
        {
            var property = NewProperty(lastName, structureTypeId);
            // Picks the one cost adjustment row that gets a quantity and unit cost, 63 for
            // structure type 1 and 67 otherwise.
            int adjustmentId = structureTypeId == 1 ? 63 : 67;
            Guid id = new PropertyService().CreateNewInspection(property.PropertyID, false);
            var service = new AssessmentService();
            var vm = service.GetAssessment(id.ToString());

            // Structure/Damage
            vm.Structure.ResidenceTypeID = 93; vm.Structure.FoundationTypeID = 33; vm.Structure.SuperStructureTypeID = 48;
            // The story type depends on the structure type and is later passed to the depreciation
            // lookup, so the two stay in step.
            vm.Structure.RoofCoveringTypeID = 40; vm.Structure.ExteriorFinishTypeID = 25; vm.Structure.HVACTypeID = 35; vm.Structure.StoryTypeID = structureTypeId == 1 ? 44 : 101;
            vm.Structure.StructureUseID = 46; vm.Structure.SprinklerSystem = 43; vm.Structure.Conveyance = 1;
            vm.Structure.YearOfConstruction = 1978;
            vm.Inspection.DateofInspection = inspected; vm.Inspection.DateDamageOccurred = inspected.AddDays(-3);
            vm.Inspection.InspectorName = "Ines"; vm.Inspection.CauseofDamageID = 20; vm.Inspection.PhysicalDamage = false;
            // Each tab is saved with its own service call, in screen order, on the same view
            // model.
            service.SaveStructureTab(vm);

            // Cost: square footage from the calculator, base cost, adjustments, depreciation
            new BLL.Services.ShapeViewService().SaveShape(new ShapeViewModel { PropertyID = property.PropertyID, ShapeType = "r", WidthA = 30, LengthA = 50, StoriesA = 1, TotalSqFt = 1500 });
            var shapes = new BLL.Services.ShapeViewService();
            // Reads the footage back from the saved shape and stores it as the property's total:
            // 30 by 50 on one story gives 1500, the same figure given to the engine below.
            shapes.UpdateTotalSquareFootage(property.PropertyID.ToString(), (decimal)shapes.getTotalSquareFootage(property.PropertyID.ToString()));
            vm.Inspection.BaseCost = 100m; vm.Inspection.GeographicAdjustment = 1.1m; vm.Inspection.DepreciationRatingID = 71;
            // Looks up depreciation with the story type, structure use 46, structure type and
            // rating 71 set just above.
            vm.Inspection.DepreciationValue = LookupViewService.GetDepreciationValue(Convert.ToInt32(vm.Structure.StoryTypeID), 46, structureTypeId, 71);
            vm.CostAdjustments = service.GetCostAdjustments(93, structureTypeId, id.ToString());
            // Single throws unless GetCostAdjustments returned exactly one row with this id.
            vm.CostAdjustments.Single(x => x.CostAdjustmentLookupID == adjustmentId).Quantity = 100;
            vm.CostAdjustments.Single(x => x.CostAdjustmentLookupID == adjustmentId).UnitCost = 20;
            vm.AdditionalAdjustments = new List<AdditionalAdjustmentViewModel> { new AdditionalAdjustmentViewModel { AdjustmentName = "Deck", Quantity = 1, UnitCost = 3000, zOrder = 1 } };

            // The engine gets the same ids and costs as the view model, and superstructureDamage
            // is the only element damage it receives.
            var calc = new CalculationEngine.Calculations().RunCalulations(new DataInputOutputModel
            {
                StructureTypeID = structureTypeId, BaseCostPerSqFt = vm.Inspection.BaseCost, SquareFeet = 1500, GeographicAdjustment = vm.Inspection.GeographicAdjustment,
                DepreciationPercentage = vm.Inspection.DepreciationValue, ValueOfBuildingID = 390, CostOfRepairsID = 393,
                ResidentialData = new ResidentialData { ResidenceID = 93, FoundationID = 33, SuperstructureID = 48, RoofCoveringID = 40, ExteriorFinishID = 25, HvacID = 35, StoryID = 44 },
                CommercialData = new CommercialData { StoryID = 101, StructureUseID = 46, SprinklerID = 43, ConveyanceID = 1 },
                CostAdjustments = vm.CostAdjustments.Select(x => new CostAdjustment { CostAdjustmentLookupID = x.CostAdjustmentLookupID, Quantity = x.Quantity, UnitCost = x.UnitCost }).ToList(),
                AdditionalAdjustments = vm.AdditionalAdjustments.Select(x => new AdditionalAdjustment { AdjustmentName = x.AdjustmentName, Quantity = x.Quantity, UnitCost = x.UnitCost }).ToList(),
                ElementPercentages = new List<ElementPercentage> { new ElementPercentage { ElementName = "Superstructure", PercentDamaged = superstructureDamage } }
            });
            // Row totals are worked out here, not taken from the engine, so the chosen row holds
            // 100 × 20 = 2000.
            foreach (var adjustment in vm.CostAdjustments) adjustment.TotalCost = adjustment.Quantity * adjustment.UnitCost;
            // The Deck total comes from the engine's result for its one additional adjustment.
            vm.AdditionalAdjustments[0].TotalCost = calc.AdditionalAdjustments[0].TotalCost;
            vm.Inspection.TotalAdjustments = calc.TotalAdjustments; vm.Inspection.ReplacementCostSqFt = calc.ReplacementCostPerSqFt;
            vm.Inspection.TotalReplacementCost = calc.TotalReplacementCost;
            service.SaveCostTab(vm);

            // Element percentages
            vm.ElementPercentages = calc.ElementPercentages.Select(x => new ElementPercentageViewModel
            {
                AssessmentID = id, CalcID = LookupViewService.GetLookup(2).Single(l => l.LookupFieldName == x.ElementName).LookupID, ElementName = x.ElementName,
                ElementPercentage = x.Percentage, UserDamage = x.PercentDamaged.Value, ItemCost = x.ItemCost.ToString(), DamageValues = x.DamagedValue.ToString()
            }).ToList();
            // In the mapping above, each element's CalcID comes from lookup group 2 by element
            // name, and Single throws if no lookup has that name.
            vm.Inspection.TotalEstimatedDamages = calc.ElementTotalEstimatedDamage;
            service.SaveElementsTab(vm);

            // Output summary
            vm.Inspection.ValueOfBuildingID = 390; vm.Inspection.CostOfRepairsID = 393;
            vm.Inspection.ComputedActualCashValue = calc.ComputedActualCashValue;
            // The engine gives fractions and the inspection stores percentages, so 0.42 is saved
            // as 42.
            vm.Inspection.PercentDamage = calc.PercentDamaged * 100; vm.Inspection.DamageMessage = calc.FinalAssessment;
            vm.Inspection.RepairReconstructPercent = calc.RepairReconPercentage * 100;
            service.SaveOutputSummaryTab(vm);
            // Reloads the assessment so the caller sees what was stored, not the view model built
            // here.
            return service.GetAssessment(id.ToString());
        }
    }
}
