/*
 * Runs the business-layer services end to end against a database that TestDatabase.Fresh rebuilds
 * before each test. Most tests build their data through Screens, either as a bare property or as a
 * property with a filled assessment. They then act through the BLL view services and read the
 * results back through BLL or straight through the DAL services, which checks what was stored
 * rather than what a model holds. The database location test and the lat/long import depend on the
 * System.Data.OleDb classes shown here, so an .mdb is a SQLite file and a workbook is read as
 * sheets. Tests that change a process-wide setting (culture, server location) put it back in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Linq;
using BLL.Service;
using BLL.ViewModel;
using DAL.Models;
using Newtonsoft.Json;
using Xunit;

namespace garvoBex.Tests
{
    public class BusinessLayerTests
    {
        public BusinessLayerTests()
        {
            // xUnit makes a new instance of the class for each [Fact], so this runs before every
            // test and no test sees another's rows; that is why a test can pick out the one custom
            // field with a given zOrder with Single.
            TestDatabase.Fresh();
        }

        [Fact]
        public void UserPreferencesAreStoredAndReadBack()
        {
            // Each setting is written through one instance and read through a new one, so the
            // asserts check the stored values rather than state the first instance holds.
            var service = new UserDefaultViewService();
            service.ActivateSpellCheck(true);
            service.ActivateLatLong(false);
            service.ActivatUseDefaults(true);

            var read = new UserDefaultViewService().GetUserDefaults();
            Assert.True(read.AutoSpellCheck);
            Assert.False(read.LatLong);
            Assert.True(read.UseDefaults);
            // Turning UseDefaults back off checks that false is written over a stored true, not
            // only set on a new row.
            service.ActivatUseDefaults(false);
            Assert.False(new UserDefaultViewService().GetUserDefaults().UseDefaults);
        }

        [Fact]
        public void APropertyIsSavedAndReloadedWithItsCustomFieldValues()
        {
            // The field is found again by zOrder 1 to get the CustomFieldID that the result row
            // below must reference.
            new CustomFieldViewService().SaveCustomFields(new List<CustomFieldViewModel> { new CustomFieldViewModel { zOrder = 1, CustomField = "Permit" } });
            var field = new PropertyService().GetCustomFields().Single(x => x.zOrder == 1);
            // PropertyService here is the BLL.Service class; the DAL.Services class of the same
            // name is always written in full, as at the square footage assert.
            var property = Screens.NewProperty("Adams");
            // Square footage is written through the shape service, not through SaveProperty, and
            // is checked on the DAL structure, so the later SaveProperty must leave it at 1200.
            new BLL.Services.ShapeViewService().UpdateTotalSquareFootage(property.PropertyID.ToString(), 1200);
            new PropertyService().SaveCustomFields(new List<CustomFieldResultsViewModel>
            {
                new CustomFieldResultsViewModel { CustomFieldID = field.CustomFieldID, ObjectIdentifier = property.PropertyID, Result = "P-17", zOrder = 1 }
            }, property.PropertyID);

            // The edit reloads the property and saves the whole object, so OwnerLastName, which is
            // not touched here, must survive the round trip.
            var edited = new PropertyService().GetProperty(property.PropertyID);
            edited.City = "Coral Gables";
            edited.PanelSuffix = "A";
            edited.Subdivision = "Riviera";
            new PropertyService().SaveProperty(edited);

            var read = new PropertyService().GetProperty(property.PropertyID);
            Assert.Equal("Coral Gables", read.City);
            Assert.Equal("Adams", read.OwnerLastName);
            Assert.Equal("A", read.PanelSuffix);
            Assert.Equal("Riviera", read.Subdivision);
            Assert.Equal(1200m, new DAL.Services.PropertyService().GetStructure(property.PropertyID).SquareFootage);
            Assert.Equal("P-17", new PropertyService().GetCustomFieldResults(property.PropertyID.ToString()).Single().Result);
            Assert.Equal("Permit", field.CustomField);
        }

        [Fact]
        public void ANewResidentialAssessmentIsFilledTabByTabAndCalculated()
        {
            // Residential case: with a TotalReplacementCost of 170000 and a DepreciationValue of
            // 20, the actual cash value is 170000 × (1 − 0.20) = 136000, and damages of 25500 give
            // 25500 / 136000 = 18.75 percent.
            var assessment = Screens.FilledAssessment("Baker", new DateTime(2024, 10, 9), 100);

            Assert.Equal(1, assessment.Structure.StructureTypeID);
            Assert.Equal(48, assessment.Structure.SuperStructureTypeID);
            Assert.Equal(20, assessment.Inspection.CauseofDamageID);
            Assert.Equal(20m, assessment.Inspection.DepreciationValue);
            Assert.Equal(170000m, assessment.Inspection.TotalReplacementCost);
            Assert.Equal(2000m, assessment.CostAdjustments.Single(x => x.CostAdjustmentLookupID == 63).TotalCost);
            Assert.Equal(3, assessment.CostAdjustments.Count); // the residential ones, not the manufactured home's tie-downs
            Assert.Equal(3000m, assessment.AdditionalAdjustments.Single().TotalCost);
            Assert.Equal(25500m, decimal.Parse(assessment.ElementPercentages.Single(x => x.CalcID == 5).DamageValues));
            Assert.Equal(18.75m, assessment.Inspection.PercentDamage);
            // The inspection is read back through the DAL, so the computed values must have
            // reached the database, not only the returned model.
            var stored = new DAL.Services.InspectionService().GetInspection(assessment.Inspection.AssessmentID);
            Assert.Equal(136000m, stored.ComputedActualCashValue);
            Assert.Equal(25500m, stored.ComputedDamages);
            Assert.Equal("Not Substantially Damaged", stored.DamageMessage);
        }

        [Fact]
        public void ANewNonResidentialAssessmentIsFilledTabByTabAndCalculated()
        {
            // The fourth argument 2 gives a non-residential structure (StructureTypeID 2), which
            // the asserts tie to cost adjustments 67 and 68 and to a depreciation of 25.
            var assessment = Screens.FilledAssessment("Bishop", new DateTime(2024, 10, 9), 100, 2);

            var stored = new DAL.Services.InspectionService().GetInspection(assessment.Inspection.AssessmentID);
            Assert.Equal(2, assessment.Structure.StructureTypeID);
            Assert.Equal(101, assessment.Structure.StoryTypeID);
            Assert.Equal(new[] { 67, 68 }, assessment.CostAdjustments.Select(x => x.CostAdjustmentLookupID));
            Assert.Equal(25m, assessment.Inspection.DepreciationValue);                // Average for a low rise
            Assert.Equal(170000m * 0.25m, stored.ComputedDamages);                      // the superstructure is 25 % of a low rise office
            Assert.Equal(170000m * 0.75m, stored.ComputedActualCashValue);
            // Damages of 170000 × 0.25 = 42500 over an actual cash value of 127500 come to 33.33
            // percent, so the comparison is made after rounding to one place.
            Assert.Equal(33.3m, Math.Round(stored.PercentDamage.Value, 1));
        }

        [Fact]
        public void TheStructureTabKeepsTheOtherCauseOfDamage()
        {
            var assessment = Screens.FilledAssessment("Quinn", DateTime.Today, 10);
            // The cause of damage is changed after the assessment was filled, and it is saved
            // through the structure tab alone. The description typed for it must come back
            // unchanged and must not be flagged by the validation check.
            assessment.Inspection.CauseofDamageID = 24;
            assessment.Inspection.CauseOfDamageDescription = "Mudslide";
            new AssessmentService().SaveStructureTab(assessment);

            var read = new AssessmentService().GetAssessment(assessment.Inspection.AssessmentID.ToString());
            Assert.Equal("Mudslide", read.Inspection.CauseOfDamageDescription);
            Assert.DoesNotContain(new DataValidationViewService().RunValidationCheck(read, false), x => x.ControlName == "CauseOfDamageDescription");
        }

        [Fact]
        public void ANewNonResidentialAssessmentTakesTheDefaultValues()
        {
            // Defaults are saved as strings and read back into typed fields below, so "10/01/2024"
            // must come back as 1 October 2024. DurationOfFlood goes in as 1.5 formatted in the
            // current culture.
            new DefaultValueService().SaveDefaultValues(new DefaultViewModel { InspectedBy = "Dora", CauseOfDamage = "21", DateOfInspection = "10/01/2024", LocalMultiplier = "1.05", DurationOfFlood = (1.5m).ToString(), BaseCost = 120m, Datum = "NAVD88" });
            var property = Screens.NewProperty("Clark", 2);

            // The second argument picks whether the defaults are applied: the inspection made with
            // true takes them, while the plain one, made for the same property, leaves
            // InspectorName null.
            Guid id = new PropertyService().CreateNewInspection(property.PropertyID, true);
            Guid plain = new PropertyService().CreateNewInspection(property.PropertyID, false);

            var assessment = new AssessmentService().GetAssessment(id.ToString());
            Assert.Equal(2, assessment.Structure.StructureTypeID);
            Assert.Equal("Dora", assessment.Inspection.InspectorName);
            Assert.Equal(21, assessment.Inspection.CauseofDamageID);
            Assert.Equal(new DateTime(2024, 10, 1), assessment.Inspection.DateofInspection);
            Assert.Equal(1.05m, assessment.Inspection.GeographicAdjustment);
            Assert.Equal(1.5m, assessment.Inspection.DurationOfFlood);
            Assert.Equal(390, assessment.Inspection.ValueOfBuildingID);
            Assert.Equal("NAVD88", assessment.Structure.Datum);
            // GetCostAdjustments is asked for structure type 2 on the new assessment and must give
            // the non-residential adjustments in this order.
            Assert.Equal(new[] { 67, 68 }, new AssessmentService().GetCostAdjustments(0, 2, id.ToString()).Select(x => x.CostAdjustmentLookupID));
            Assert.Null(new AssessmentService().GetAssessment(plain.ToString()).Inspection.InspectorName);
            new DefaultValueService().DeleteDefaultValues();
        }

        [Fact]
        public void LatitudeAndLongitudeAreCheckedAgainstTheState()
        {
            var validation = new DataValidationViewService();

            // checkLatitude and checkLongitude return true when the value lies outside the state's
            // range, so false means the coordinate fits the state.
            Assert.False(validation.checkLatitude(25.77, 10));   // Miami in Florida
            Assert.True(validation.checkLatitude(40.7, 10));     // New York is not
            Assert.False(validation.checkLongitude(-80.19, 10));
            Assert.True(validation.checkLongitude(-95.0, 10));
            Assert.True(validation.checkLongitude(80.19, 10));   // east of Greenwich
            Assert.False(validation.checkLongitude(-150.0, 2));  // Alaska, both sides of 180
            Assert.False(validation.checkLongitude(175.0, 2));
            Assert.False(validation.checkLatitude(-14.3, 54));   // American Samoa, south of the equator
        }

        [Fact]
        public void SearchFindsByCriteriaByCustomFieldAndSorts()
        {
            // Screens gives owners the first name Ann (the geo file test expects "Ann Lopez"), so
            // the search text "Ann Da" matches both Davis and Dawson.
            var first = Screens.FilledAssessment("Davis", new DateTime(2024, 3, 1), 100);
            var second = Screens.FilledAssessment("Dawson", new DateTime(2024, 5, 1), 20);
            new CustomFieldViewService().SaveCustomFields(new List<CustomFieldViewModel> { new CustomFieldViewModel { zOrder = 2, CustomField = "Tag" } });
            var tag = new CustomFieldViewService().GetCustomFields().Single(x => x.zOrder == 2);
            // The second assessment's tag is "blue roof" and the first one's is an empty string. A
            // custom field search with text therefore finds only the second, while a search with
            // null text returns both.
            new AssessmentService().SaveCustomFields(new List<CustomFieldResultsViewModel> { new CustomFieldResultsViewModel { CustomFieldID = tag.CustomFieldID, ObjectIdentifier = second.Inspection.AssessmentID, Result = "blue roof", zOrder = 2 } }, second.Inspection.AssessmentID);
            new AssessmentService().SaveCustomFields(new List<CustomFieldResultsViewModel> { new CustomFieldResultsViewModel { CustomFieldID = tag.CustomFieldID, ObjectIdentifier = first.Inspection.AssessmentID, Result = "", zOrder = 2 } }, first.Inspection.AssessmentID);
            var search = new SearchViewService();

            // Sorted descending on SortValue 137, the May assessment must come before the March
            // one; the range 02/01/2024 to 12/31/2024 takes in both.
            var byName = search.PropertyCardSearch(new SearchCriteriaViewModel { StructureType = "1", SelectField = "143", SearchFor = "Ann Da", SortValue = "137", SortOrder = "DESC", FromDate = "02/01/2024", ToDate = "12/31/2024" });
            // Only the first assessment falls in the 10 to 100 damage range, so the second one's
            // percent damage lies below 10.
            var byDamage = search.PropertyCardSearch(new SearchCriteriaViewModel { StructureType = "0", SelectField = "143", SearchFor = "Ann Da", SortValue = "0", MinDamage = "10", MaxDamage = "100" });
            // The search text is upper case while the stored result is lower case, so matching on
            // a custom field ignores case.
            var byCustom = search.PropertyCardSearch(new SearchCriteriaViewModel { StructureType = "0", SortValue = "0", CustomField = tag.CustomFieldID.ToString(), SearchFor = "BLUE" });

            Assert.Equal(new[] { second.Inspection.AssessmentID, first.Inspection.AssessmentID }, byName.Select(x => x.InspectionID));
            Assert.Equal(first.Inspection.AssessmentID, byDamage.Single().InspectionID);
            Assert.Equal("#236132", byDamage.Single().Color);
            Assert.Equal(second.Inspection.AssessmentID, byCustom.Single().InspectionID);
            Assert.Equal(2, search.PropertyCardSearch(new SearchCriteriaViewModel { StructureType = "0", SortValue = "0", CustomField = tag.CustomFieldID.ToString(), SearchFor = null }).Count);
            Assert.Equal("#236132", new PropertyCardService().GetCards().Single(x => x.InspectionID == second.Inspection.AssessmentID).Color);
            // Each remaining sort column is run once in ascending order, and each must still
            // return both rows.
            foreach (string sort in new[] { "134", "135", "136", "138", "139", "140", "141" })
            {
                Assert.Equal(2, search.PropertyCardSearch(new SearchCriteriaViewModel { StructureType = "0", SelectField = "143", SearchFor = "Ann Da", SortValue = sort, SortOrder = "ASC" }).Count);
            }
        }

        [Fact]
        public void APropertyIsDeletedWithItsAssessmentsAndAnAssessmentAlone()
        {
            var kept = Screens.FilledAssessment("Evans", DateTime.Today, 10);
            var gone = Screens.FilledAssessment("Ellis", DateTime.Today, 10);
            // After this, kept has two assessments (its filled one and this blank one) and gone
            // has one.
            Guid second = new PropertyService().CreateNewInspection(kept.Structure.PropertyID, false);
            var cards = new PropertyCardService();
            int assessments = cards.GetAssessmentCount();

            cards.DeleteAssessment(second.ToString());
            cards.DeleteProperty(gone.Structure.PropertyID.ToString());

            // Deleting one assessment, and one property with its single assessment, lowers the
            // count by 1 + 1 = 2. The deleted property's element percentages and shapes go with
            // it, while kept's first assessment stays.
            Assert.Equal(assessments - 2, new PropertyCardService().GetAssessmentCount());
            Assert.Null(new DAL.Services.PropertyService().GetStructure(gone.Structure.PropertyID));
            Assert.Empty(new DAL.Services.ElementPercentageService().GetAllElementPercentages(gone.Inspection.AssessmentID.ToString()));
            Assert.Empty(new DAL.Services.ShapeService().getAllShapes(gone.Structure.PropertyID.ToString()));
            Assert.NotNull(new AssessmentService().GetAssessment(kept.Inspection.AssessmentID.ToString()));
        }

        [Fact]
        public void EachReportGetsTheDataOfItsAssessments()
        {
            var assessment = Screens.FilledAssessment("Foster", new DateTime(2024, 7, 4), 100);
            string id = assessment.Inspection.AssessmentID.ToString();
            // MinDamage -1 and an empty MaxDamage are passed as typed, and the one Foster row must
            // still be found.
            var criteria = new ReportsSearchCriteriaViewModel { StructureType = "1", SelectField = "143", SearchFor = "Foster", MinDamage = "-1", MaxDamage = "" };
            var reports = new ReportsService();

            // Each report is filtered to the one Foster assessment, and Single fails if the search
            // catches any other row.
            DataRow community = reports.GetCommunityReports(criteria).Tables[0].Rows.Cast<DataRow>().Single();
            DataRow both = reports.GetCommunityReports(new ReportsSearchCriteriaViewModel { StructureType = "0", SelectField = "143", SearchFor = "Foster" }).Tables[0].Rows.Cast<DataRow>().Single();
            DataRow percent = reports.GetPercentDamagedReports(criteria).Tables[0].Rows.Cast<DataRow>().Single();
            DataRow summary = reports.GetSummaryResReports(criteria).Tables[0].Rows.Cast<DataRow>().Single();
            DataRow detail = reports.GetDetailResReport(id).Tables[0].Rows[0];
            DataRow single = reports.GetSummaryResIndividualReport(id).Tables[0].Rows[0];

            // Money in the community report is a string formatted as currency in the current
            // culture, so the expected values (136000 cash value, 25500 repairs) are formatted the
            // same way.
            Assert.Equal(string.Format("{0:c}", 136000m), community["ValueOfBuilding"]);
            Assert.Equal(string.Format("{0:c}", 25500m), community["CostOfRepair"]);
            Assert.Equal("Foster", both["OwnerLastName"]);
            Assert.Equal(18.75m, percent["PercentDamage"]);
            Assert.EndsWith("ImageNotAvailableRes.jpg", percent["ImagePath"].ToString());
            Assert.Equal(1, summary["RowNumber"]);
            Assert.Equal("Superstructure", detail["Damage1Name"]);
            Assert.Equal("Porch", detail["Adjustment1Name"]);
            Assert.Equal("Deck", detail["AddAdj1Name"]);
            Assert.Equal("Single Family", detail["ResidenceType"]);
            Assert.Equal("Computed Damages", single["BasisCost"]);

            // the value of the building from the tax assessed value and its factor
            assessment.Inspection.ValueOfBuildingID = 392;
            assessment.Inspection.TaxAssessedValue = 100000m;
            assessment.Inspection.FactorAdjustment = 1.5m;
            new AssessmentService().SaveOutputSummaryTab(assessment);
            // A tax assessed value of 100000 times the factor 1.5 gives 150000, formatted with two
            // decimals.
            Assert.Equal(150000d.ToString("C2"), reports.GetCommunityReports(criteria).Tables[0].Rows[0]["ValueOfBuilding"]);
            // a market appraisal chosen as the basis but not entered
            assessment.Inspection.ValueOfBuildingID = 391;
            new AssessmentService().SaveOutputSummaryTab(assessment);
            Assert.Equal("Not Provided", reports.GetCommunityReports(criteria).Tables[0].Rows[0]["ValueOfBuilding"]);
            // SelectField 148 with a null search text must still produce a report rather than
            // throw.
            Assert.NotNull(reports.GetCommunityReports(new ReportsSearchCriteriaViewModel { StructureType = "0", SelectField = "148", SearchFor = null }));

            // the inspection date filter, typed as the British write 4 July 2024
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Under en-GB, 04/07/2024 reads as day 4, month 7, the date the assessment was filled
            // with; the finally puts the previous culture back for later code on this thread.
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                Assert.Single(reports.GetCommunityReports(new ReportsSearchCriteriaViewModel { StructureType = "0", SelectField = "143", SearchFor = "Foster", InspectionDate = "04/07/2024", UseInspectionDate = true }).Tables[0].Rows);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SdeDataIsExportedAndImportedBackWithRecalculation()
        {
            var assessment = Screens.FilledAssessment("Gomez", new DateTime(2024, 8, 1), 100);
            var export = new ImportExportViewService().GetExports();
            // The export is serialized before the property is deleted, so the JSON holds the only
            // copy that the import below restores.
            string json = JsonConvert.SerializeObject(export, Formatting.Indented);
            Assert.Contains(new ImportExportViewService().GetExportViewV2(), x => x.PropertyID == assessment.Structure.PropertyID && x.ExportAssessments.Count == 1);

            new PropertyCardService().DeleteProperty(assessment.Structure.PropertyID.ToString());
            var model = JsonConvert.DeserializeObject<SDEExportModel>(json);
            Guid id = assessment.Inspection.AssessmentID;
            // The model is cut down to this one property and assessment, so BulkInsert and
            // BulkUpdate touch nothing else.
            model.Properties = model.Properties.Where(x => x.PropertyID == assessment.Structure.PropertyID).ToList();
            model.Assessments = model.Assessments.Where(x => x.AssessmentID == id).ToList();
            new DAL.Services.UtilityService().BulkInsert(model);
            new DAL.Services.UtilityService().BulkUpdate(model);

            // The engine is run on inputs given here: 100 per square foot × 1500 square feet × 1.1
            // geographic adjustment = 165000, the TotalReplacementCost asserted below.
            var calc = new CalculationEngine.Calculations().RunCalulations(new CalculationEngine.Models.DataInputOutputModel
            {
                AssessmentID = id.ToString(), StructureTypeID = 1, BaseCostPerSqFt = 100, SquareFeet = 1500, GeographicAdjustment = 1.1m, DepreciationPercentage = 20,
                ValueOfBuildingID = 390, CostOfRepairsID = 393, ResidentialData = new CalculationEngine.Models.ResidentialData(), CommercialData = new CalculationEngine.Models.CommercialData(),
                CostAdjustments = new List<CalculationEngine.Models.CostAdjustment>(), AdditionalAdjustments = new List<CalculationEngine.Models.AdditionalAdjustment>(),
                ElementPercentages = new List<CalculationEngine.Models.ElementPercentage> { new CalculationEngine.Models.ElementPercentage { ElementName = "Superstructure", PercentDamaged = 100, CalcID = 5 } }
            });
            // PercentDamaged is multiplied by 100 before BulkUpdateCalcs, so a result of 0.1875,
            // for example, would be handed on as 18.75.
            calc.PercentDamaged *= 100;
            new DAL.Services.UtilityService().BulkUpdateCalcs(new List<CalculationEngine.Models.DataInputOutputModel> { calc });

            var read = new DAL.Services.InspectionService().GetInspection(id);
            Assert.Equal("Gomez", new DAL.Services.PropertyService().GetStructure(assessment.Structure.PropertyID).OwnerLastName);
            Assert.Equal(165000m, read.TotalReplacementCost);
            Assert.Equal(18.75m, read.PercentDamage);
            Assert.Equal("Not Substantially Damaged", read.DamageMessage);
            Assert.Single(new DAL.Services.ElementPercentageService().GetAllElementPercentages(id.ToString()));
        }

        [Fact]
        public void TheExcelExportHasOneFlatRowAnAssessment()
        {
            var assessment = Screens.FilledAssessment("Hayes", DateTime.Today, 100);
            // A blank second assessment is made and deleted at once, so the export must still give
            // only one row for Hayes and must take its values from the filled assessment.
            new PropertyCardService().DeleteAssessment(new PropertyService().CreateNewInspection(assessment.Structure.PropertyID, false).ToString());

            var rows = new AssessmentService().GetAllAssessments().Rows.Cast<DataRow>().Where(x => x["OwnerLastName"].ToString() == "Hayes").ToList();

            var row = rows.Single();
            Assert.Equal("Residential", row["StructureType"]);
            Assert.Equal("Street", row["StreetSuffix"]);
            Assert.Equal("Florida", row["State"]);
            Assert.Equal("Flood", row["CauseOfDamage"]);
            // Adjustments and element percentages are flattened into numbered columns, and the
            // asserts use the column names exactly as they stand.
            Assert.Equal("Porch", row["CostAdjustmentName1"]);
            Assert.Equal("Deck", row["AdditionalCostAdjustmentsName11"]);
            Assert.Equal("Superstructure", row["ElementPercentageName1"]);
            Assert.Equal(assessment.Structure.PropertyID.ToString(), row["PropertyID"]);
        }

        [Fact]
        public void BulkEditorRowsAreReadAndSaved()
        {
            var assessment = Screens.FilledAssessment("Irwin", DateTime.Today, 100);
            // As in the Excel export test, the deleted blank assessment must not leave a second
            // editor row for the property.
            new PropertyCardService().DeleteAssessment(new PropertyService().CreateNewInspection(assessment.Structure.PropertyID, false).ToString());
            var service = new BulkEditorViewService();
            Assert.Single(service.GetBulkData(), x => x.PropertyID == assessment.Structure.PropertyID);

            var row = service.GetBulkData().Single(x => x.AssessmentID == assessment.Inspection.AssessmentID);
            // The editor row shows Longitude as 80.19 while the property stores -80.19; after the
            // save, the stored value is still -80.19 and StateID stays 10.
            Assert.Equal(80.19m, row.Longitude);
            Assert.Equal(100m, row.Superstructure);
            Assert.Equal("Computed Actual Cash Value", row.ValueDetermination);
            row.City = "Hialeah";
            // Superstructure 50 is saved as damage on the element percentage with CalcID 5, where
            // it comes back as UserDamage in the last assert.
            row.Superstructure = 50;
            row.DateofInspection = new DateTime(2024, 11, 2);
            row.NFIPCID = "120636";
            row.TaxAssessedValue = 150000;
            row.DepreciationRatingID = 72;
            row.DepreciationValue = 35;
            service.SaveBulkData(row);

            var property = new DAL.Services.PropertyService().GetStructure(assessment.Structure.PropertyID);
            Assert.Equal("Hialeah", property.City);
            Assert.Equal(10, property.StateID);
            Assert.Equal(-80.19m, property.Longitude);
            Assert.Equal("120636", property.NFIPCID);
            var inspection = new DAL.Services.InspectionService().GetInspection(assessment.Inspection.AssessmentID);
            Assert.Equal(new DateTime(2024, 11, 2), inspection.DateofInspection);
            Assert.Equal(150000m, inspection.TaxAssessedValue);
            Assert.Equal(72, inspection.DepreciationRatingID);
            Assert.Equal(35m, inspection.DepreciationValue);
            Assert.Equal(50m, new AssessmentService().GetElementPercentages(assessment.Inspection.AssessmentID.ToString()).Single(x => x.CalcID == 5).UserDamage);
        }

        [Fact]
        public void OpenedAssessmentsAreListedMostRecentFirst()
        {
            var first = Screens.FilledAssessment("Nolan", DateTime.Today, 10);
            var second = Screens.FilledAssessment("Norris", DateTime.Today, 10);
            var recent = new LastFiveAssessmentsService();
            // Inserts a recent-list row as if the assessment had been opened at the given time;
            // the opening times are set two minutes and one minute back, so the order is fixed
            // before UpdateTopFive runs.
            Action<AssessmentViewModel, DateTime> opened = (a, time) => new DAL.Services.LastFiveAssesmentsService().InsertLastFiveAssesments(new LastFiveAssesmentsModel
            {
                AssessmentID = a.Inspection.AssessmentID, PropertyID = a.Structure.PropertyID, StreetAddress = "12 " + a.Structure.OwnerLastName + " Bay", StructureType = "Residential", LastUpdate = time
            });

            opened(first, DateTime.Now.AddMinutes(-2));
            opened(second, DateTime.Now.AddMinutes(-1));
            // opened again, as the assessment screen records it: first in the list, and once
            recent.UpdateTopFive(new LastFiveAssessmentsViewModel { AssessmentID = first.Inspection.AssessmentID, PropertyID = first.Structure.PropertyID, StreetAddress = "12 Nolan Bay", StructureType = "Residential" });

            var list = recent.GetTopFive();
            Assert.True(list.Count <= 5);
            Assert.Equal(new[] { "12 Nolan Bay", "12 Norris Bay" }, list.Take(2).Select(x => x.StreetAddress));
            Assert.Single(list, x => x.AssessmentID == first.Inspection.AssessmentID);
            // Deleting the assessment must also remove it from the recent list.
            new PropertyCardService().DeleteAssessment(first.Inspection.AssessmentID.ToString());
            Assert.DoesNotContain(recent.GetTopFive(), x => x.AssessmentID == first.Inspection.AssessmentID);
        }

        [Fact]
        public void PhotosAreAddedDescribedMadeDefaultAndDeleted()
        {
            var assessment = Screens.FilledAssessment("Ortiz", DateTime.Today, 10);
            Guid id = assessment.Inspection.AssessmentID;
            var service = new AssessmentService();
            // AddAttachment returns the new attachment's ID, which the later calls use to refer to
            // it.
            int front = service.AddAttachment(new AttachmentViewModel { FileName = "front.jpg", InspectionID = id });
            int back = service.AddAttachment(new AttachmentViewModel { FileName = "back.jpg", InspectionID = id });

            var photo = service.GetAttachment(front);
            photo.Description = "Front, water line at 3 ft";
            service.UpdateAttachment(photo);
            // The second SetDefault moves the default from back to front, so after back is
            // deleted, front is both the default and the only attachment.
            service.SetDefault(back, id.ToString());
            service.SetDefault(front, id.ToString());
            service.DeleteAttachment(back);

            Assert.Equal("Front, water line at 3 ft", service.GetAttachment(front).Description);
            Assert.Equal("front.jpg", service.GetDefaultAttachment(id).FileName);
            Assert.Equal(front, service.GetAssessment(id.ToString()).Attachments.Single().AttachmentID);
            Assert.False(service.GetAttachment(back).DefaultImage);
        }

        [Fact]
        public void ShapesGiveThePropertysSquareFootage()
        {
            var property = Screens.NewProperty("Pace");
            var shapes = new BLL.Services.ShapeViewService();
            string id = property.PropertyID.ToString();
            // The rectangle is 20 × 30 = 600 square feet a story, so 1200 with two stories. After
            // the edit below it has one story and 600, and the L shape is deleted, so the property
            // total is 600.
            shapes.SaveShape(new ShapeViewModel { PropertyID = property.PropertyID, ShapeType = "r", WidthA = 20, LengthA = 30, StoriesA = 2, TotalSqFt = 1200 });
            shapes.SaveShape(new ShapeViewModel { PropertyID = property.PropertyID, ShapeType = "l", TotalSqFt = 500 });

            var rectangle = shapes.GetAllShapes(id).Single(x => x.ShapeType == "r");
            rectangle.StoriesA = 1;
            rectangle.TotalSqFt = 600;
            shapes.SaveShape(rectangle);
            shapes.DeleteShape(shapes.GetAllShapes(id).Single(x => x.ShapeType == "l").ShapeID.ToString());
            // getTotalSquareFootage returns a double, which is cast to decimal for
            // UpdateTotalSquareFootage to write onto the structure.
            shapes.UpdateTotalSquareFootage(id, (decimal)shapes.getTotalSquareFootage(id));

            Assert.Equal(600d, shapes.getTotalSquareFootage(id));
            Assert.Equal(1, shapes.GetAllShapes(id).Single().StoriesA);
            Assert.Equal(600m, new DAL.Services.PropertyService().GetStructure(property.PropertyID).SquareFootage);
            shapes.DeleteAllShapes(id);
            Assert.Empty(shapes.GetAllShapes(id));
            // a T whose middle width is the total width less the side widths: 10 x 20 + 30 x (20 + 10) + 10 x 20
            Assert.Equal(1300d, new DAL.SFCalculator.TShapeModel(10, 20, 0, 50, 10, 0, 0, 10, 1, 1, 1, "", "", "").CalcArea());
        }

        [Fact]
        public void LegacySdeXmlIsReadAndItsLookupsMapped()
        {
            // XmlSerializer fills NewDataSet from the tblProperty and tblAdjustments elements. The
            // values come back as strings, as YearOfConstruction shows, so the IDs are converted
            // before each lookup.
            string xml = "<NewDataSet><tblProperty><PropertyID>7f1c2e0a-0d5b-4b8e-9a63-1c2f4d5e6a7b</PropertyID><ResidenceTypeID>2</ResidenceTypeID>"
                + "<YearOfConstruction>1965</YearOfConstruction><IsOverWritable>true</IsOverWritable></tblProperty>"
                + "<tblAdjustments><FoundationID>1</FoundationID><StoryID>1</StoryID></tblAdjustments></NewDataSet>";

            var data = (XMLPropertyData.NewDataSet)new System.Xml.Serialization.XmlSerializer(typeof(XMLPropertyData.NewDataSet)).Deserialize(new StringReader(xml));

            Assert.Equal("1965", data.tblProperty.YearOfConstruction);
            // GetSingleLookupByOldID takes the old ID and a category number and gives the current
            // lookup row.
            Assert.Equal(94, LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(data.tblProperty.ResidenceTypeID), 11).LookupID);
            Assert.Equal(33, LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(data.tblAdjustments.FoundationID), 7).LookupID);
            Assert.Equal(44, LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(data.tblAdjustments.StoryID), 14).LookupID);
        }

        [Fact]
        public void DefaultValuesAreSavedLoadedAndDeleted()
        {
            var service = new DefaultValueService();
            service.SaveDefaultValues(new DefaultViewModel { City = "Tampa", State = 10, County = 2, FirmZone = 28, Suffix = "B", BaseCost = 95.5m, DateOfInspection = "09/30/2024" });

            var read = service.GetDefaultValues();
            Assert.Equal("Tampa", read.City);
            Assert.Equal(2, read.County);
            Assert.Equal("B", read.Suffix);
            Assert.Equal(95.5m, read.BaseCost);
            service.DeleteDefaultValues();
            // After DeleteDefaultValues, GetDefaultValues still returns an object, but its City is
            // null.
            Assert.Null(service.GetDefaultValues().City);
        }

        [Fact]
        public void CustomFieldNamesAreSaved()
        {
            var service = new CustomFieldViewService();
            service.SaveCustomFields(new List<CustomFieldViewModel> { new CustomFieldViewModel { zOrder = 3, CustomField = "Zone" } });
            // Saving a second field with the same zOrder replaces the first: one field remains,
            // named Ward, with a non-empty ID.
            service.SaveCustomFields(new List<CustomFieldViewModel> { new CustomFieldViewModel { zOrder = 3, CustomField = "Ward" } });

            var field = new DAL.Services.CustomFieldService().GetAllCustomField().Single(x => x.zOrder == 3);
            Assert.Equal("Ward", field.CustomField);
            Assert.NotEqual(Guid.Empty, field.CustomFieldID);
        }

        [Fact]
        public void DatabaseNameLocationAndValidity()
        {
            var tools = new DatabaseToolsService();
            tools.SaveDataBaseName("Hurricane Ida");
            Assert.Equal("Hurricane Ida", new DatabaseToolsService().GetDatabaseInfo().DataBaseName);
            // HasUserAccessedDatabase is false on the database that Fresh just built.
            Assert.False(tools.HasUserAccessedDatabase());

            string folder = Path.Combine(Path.GetTempPath(), "garvoBex-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            string copy = Path.Combine(folder, "Copy.mdb");
            // Only the script is copied, not a database: OleDbConnection.Open creates Copy.mdb
            // from the .sql beside it on first use, while notes.mdb exists but holds plain text.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "SDEDatabase.sql"), Path.ChangeExtension(copy, ".sql"));
            File.WriteAllText(Path.Combine(folder, "notes.mdb"), "not a database");
            try
            {
                Assert.True(tools.IsDatabaseValid(copy));
                Assert.False(tools.IsDatabaseValid(Path.Combine(folder, "notes.mdb")));
                // Pointing the server location at the copy changes the connection string, so the
                // name read next is the copy's own, which comes from its script.
                tools.SaveServerLocation(copy);
                Assert.Contains("Copy.mdb", DAL.Services.ConnectionStringService.GetConnectionString());
                Assert.Equal("SDE Database", new DatabaseToolsService().GetDatabaseInfo().DataBaseName);
            }
            finally
            {
                // Setting the location to null returns to the default database, as the last assert
                // shows. It runs in finally, so a failed assert does not leave the program on the
                // copy.
                tools.SaveServerLocation(null);
            }
            Assert.Equal("Hurricane Ida", new DatabaseToolsService().GetDatabaseInfo().DataBaseName);
        }

        [Fact]
        public void SearchAndReplaceChangesTheMatchingValues()
        {
            var property = Screens.NewProperty("Jones");

            // The lower-case search text still matches the street name once, so matching ignores
            // case; an empty search text changes nothing and returns 0.
            int count = new SearchAndReplaceViewService().SearchAndReplace("Property", "StreetName", "jones bay", "Harbor Way");

            Assert.Equal(1, count);
            Assert.Equal("Harbor Way", new DAL.Services.PropertyService().GetStructure(property.PropertyID).StreetName);
            Assert.Equal(0, new SearchAndReplaceViewService().SearchAndReplace("Property", "StreetName", "", "x"));
        }

        [Fact]
        public void DeleteAllDataEmptiesEverything()
        {
            Screens.FilledAssessment("Klein", DateTime.Today, 100);
            new NotesViewService().SaveNote(new NotesViewModel { NoteName = "k", Notes = "n", Active = true });
            new EnterpriseImportSettingViewService().SaveSetting(new EnterpriseImportSettingsViewModel { EISName = "k" });
            var tools = new DatabaseToolsService();

            // DeleteAllSDEData clears properties and assessments but keeps notes; DeleteAll then
            // also clears notes, enterprise import settings and shapes.
            tools.DeleteAllSDEData();
            Assert.Equal(0, new PropertyCardService().GetStructureCount());
            Assert.Equal(0, new PropertyCardService().GetAssessmentCount());
            Assert.NotEmpty(new NotesViewService().GetAllNotes());
            tools.DeleteAll();
            Assert.Empty(new NotesViewService().GetAllNotes());
            Assert.Empty(new EnterpriseImportSettingViewService().GetAllSettings());
            Assert.Empty(new DAL.Services.ShapeService().GetAllShapesForExport());
        }

        [Fact]
        public void NotesAreAddedEditedAndDeleted()
        {
            var service = new NotesViewService();
            // SaveNote returns the note with its NoteID, and saving that object again updates the
            // same note rather than adding a new one.
            var note = service.SaveNote(new NotesViewModel { NoteName = "Access", Notes = "Gate code 1234", Active = true });
            note.Notes = "Gate code 4321";
            service.SaveNote(note);

            Assert.Equal("Gate code 4321", service.GetNote(note.NoteID).Notes);
            Assert.Contains(service.GetAllNotes(), x => x.NoteID == note.NoteID);
            service.DeleteNote(note.NoteID);
            Assert.DoesNotContain(service.GetAllNotes(), x => x.NoteID == note.NoteID);
        }

        [Fact]
        public void GeoFileDataListsAssessmentsWithCoordinates()
        {
            var assessment = Screens.FilledAssessment("Lopez", DateTime.Today, 100);

            // Single fails if the geo data lists this assessment more than once.
            var row = new UtilityViewService().GetGeoData().Single(x => x.AssessmentID == assessment.Inspection.AssessmentID);

            Assert.Equal("12 Lopez Bay", row.Address);
            Assert.Equal("Ann Lopez", row.OwnersName);
            Assert.Equal("Residential", row.StructureType);
            Assert.Equal("Miami-Dade", row.County);
            Assert.Equal(-80.19m, row.Longitude);
        }

        [Fact]
        public void LatitudeAndLongitudeAreImportedFromAnEditedExport()
        {
            var property = Screens.NewProperty("Moore");
            // RuleTests.Sheet writes a workbook with a header row and one data row and returns its
            // path. Workbook then reads it with the header row as the column names.
            string path = RuleTests.Sheet(new object[] { "PropertyID", "Address", "Latitude", "Longitude" },
                                          new object[] { property.PropertyID.ToString(), "12 Moore Bay", 29.95, -90.07 });

            // as Tools > Lat/Long > Import reads the workbook through the Access engine, then updates each row
            var data = new DataSet();
            var builder = new OleDbConnectionStringBuilder { Provider = "Microsoft.ACE.OLEDB.12.0", DataSource = path };
            builder["Extended Properties"] = "Excel 12.0";
            using (var connection = new OleDbConnection(builder.ConnectionString))
            {
                connection.Open();
                // Each sheet is listed under a name ending in "$". The first one is put in
                // brackets in the select, and Workbook.Select matches that text against the sheet
                // names.
                string sheet = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" }).Rows[0].Field<string>("TABLE_NAME");
                new OleDbDataAdapter("select * from [" + sheet + "]", connection).Fill(data);
            }
            Assert.Equal("Longitude", data.Tables[0].Columns[3].ColumnName);
            foreach (DataRow row in data.Tables[0].Rows)
            {
                // Columns are taken by position (0 PropertyID, 2 Latitude, 3 Longitude), following
                // the header written above.
                new LatLonViewService().UpdateLatLong(new Guid(row[0].ToString()), Convert.ToDecimal(row[2]), Convert.ToDecimal(row[3]));
            }

            var read = new DAL.Services.PropertyService().GetStructure(property.PropertyID);
            Assert.Equal(29.95m, read.Latitude);
            Assert.Equal(-90.07m, read.Longitude);
        }

        [Fact]
        public void LookupListsComeFromTheDatabase()
        {
            Assert.Equal(new[] { "Flood", "Flood and Wind", "Wind", "Fire", "Other" }, LookupViewService.GetLookup(3).Select(x => x.LookupFieldName));
            // With the second argument true, "Make Selection..." comes ahead of the lookup rows.
            Assert.Equal("Make Selection...", LookupViewService.GetLookup(17, true).First().LookupFieldName);
            Assert.Equal("Alaska", LookupViewService.GetAllStates().Single(x => x.StateID == 2).State);
            Assert.All(LookupViewService.GetAllCounties(10), x => Assert.Equal(10, x.StateID));
            Assert.DoesNotContain(",", LookupViewService.GetAllCounties(10).First().County);
            Assert.EndsWith(", FL", LookupViewService.GetAllCountiesWithStates(10).First().County);
            // Repeats the check after GetAllCountiesWithStates, so the ", FL" that call adds must
            // not show up in what GetAllCounties returns.
            Assert.DoesNotContain(",", LookupViewService.GetAllCounties(10).First().County);
            Assert.Equal(51, LookupViewService.GetStreetSuffix("Avenue"));
            // A street suffix is found by its full name and by its abbreviation alike.
            Assert.Equal(51, LookupViewService.GetStreetSuffix("ave"));
            Assert.Equal(19, LookupViewService.GetSingleLookupByOldID(19, 2).OldID);
            Assert.Equal("Interiors", LookupViewService.GetSingleLookupByOldID(15, 2).LookupFieldName);
            // The list starts with 0 ahead of the three ratings, and asking for a rating that is
            // not in it, such as 389, gives a depreciation of 0.
            Assert.Equal(new[] { 0, 70, 71, 72 }, LookupViewService.GetAllDepreciationValues(101, 46, 2).Select(x => x.LookupID));
            Assert.Equal(25m, LookupViewService.GetDepreciationValue(101, 46, 2, 71));
            Assert.Equal(0m, LookupViewService.GetDepreciationValue(101, 46, 2, 389));
            Assert.Equal(60, LookupViewService.GetUndeterminedDamageType("1.00001").LookupID);
        }
    }
}
