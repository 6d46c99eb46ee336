/*
 * Tests the business-layer services against a test database prepared before each test: validation
 * rules, report and property-card search criteria, and the spreadsheet import driven by a saved
 * column mapping. Validation tests start from one complete assessment, break a few fields through
 * a delegate, and compare the failing control and tab names in the order the service reports them.
 * Import tests write a temporary workbook with ClosedXML and open it as a DevExpress Excel data
 * source. They then read the imported structures back through the data-access service, finding
 * them by a distinctive owner or city value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL.Service;
using BLL.ViewModel;
using ClosedXML.Excel;
using DevExpress.DataAccess.Excel;
using Xunit;

namespace garvoBex.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// xUnit creates a new RuleTests instance for every test, so TestDatabase.Fresh runs once
        /// before each test.
        /// </summary>
        public RuleTests()
        {
            TestDatabase.Fresh();
        }

        /// <summary>
        /// Starts from an assessment that passes every rule. The caller can break selected
        /// structure or inspection fields before it is returned.
        /// </summary>
        private static AssessmentViewModel Assessment(Action<StructureViewModel, InspectionViewModel> change)
        {
            var vm = new AssessmentViewModel
            {
                Structure = new StructureViewModel { OwnerLastName = "Nash", StreetName = "Elm", City = "Miami", StateID = 10, ZipCode = "33101", NFIPCID = "120635", Latitude = 25.77m, Longitude = -80.19m, YearOfConstruction = 1990 },
                Inspection = new InspectionViewModel { InspectorName = "Ines", DateofInspection = new DateTime(2024, 10, 9), DateDamageOccurred = new DateTime(2024, 10, 6), CauseofDamageID = 22, BaseCost = 100, DepreciationValue = 20 }
            };
            change(vm.Structure, vm.Inspection);
            return vm;
        }

        /// <summary>
        /// Maps each failure to ControlName/TabName so an assertion pins both the field and its
        /// tab. latLong is passed straight through, and when it is false the coordinate checks do
        /// not fail.
        /// </summary>
        private static List<string> Failed(AssessmentViewModel vm, bool latLong = true)
        {
            return new DataValidationViewService().RunValidationCheck(vm, latLong).Select(x => x.ControlName + "/" + x.TabName).ToList();
        }

        [Fact]
        public void ACompleteAssessmentPassesEveryValidationRule()
        {
            Assert.Empty(Failed(Assessment((s, i) => { })));
        }

        [Fact]
        public void ValidationRulesPinTheFieldsThatBreakThem()
        {
            Assert.Equal(new[] { "OwnerLastName/Address", "City/Address" }, Failed(Assessment((s, i) => { s.OwnerLastName = ""; s.City = null; })));
            // Coordinates moved away from the baseline fail both fields only while the coordinate
            // check is on. The next line shows the same values passing with the check off.
            Assert.Equal(new[] { "Latitude/Address", "Longitude/Address" }, Failed(Assessment((s, i) => { s.Latitude = 40.7m; s.Longitude = -74.0m; })));
            Assert.Empty(Failed(Assessment((s, i) => { s.Latitude = 40.7m; s.Longitude = -74.0m; }), false));
            // A damage date after the inspection date flags both dates. An inspection date in the
            // future flags only the inspection date.
            Assert.Equal(new[] { "DateofInspection/Structure/Damage", "DateDamageOccurred/Structure/Damage" }, Failed(Assessment((s, i) => i.DateDamageOccurred = new DateTime(2024, 10, 12))));
            Assert.Equal(new[] { "DateofInspection/Structure/Damage" }, Failed(Assessment((s, i) => { i.DateofInspection = DateTime.Today.AddDays(2); i.DateDamageOccurred = DateTime.Today; })));
            Assert.Equal(new[] { "CauseofDamageID/Structure/Damage" }, Failed(Assessment((s, i) => i.CauseofDamageID = null)));
            // A zero base cost and a missing depreciation both fail. Depreciation may be left
            // empty when physical damage is marked.
            Assert.Equal(new[] { "BaseCost/Cost", "DepreciationValue/Cost" }, Failed(Assessment((s, i) => { i.BaseCost = 0; i.DepreciationValue = null; })));
            Assert.Empty(Failed(Assessment((s, i) => { i.DepreciationValue = null; i.PhysicalDamage = true; })));
        }

        [Fact]
        public void FloodAndOtherCausesNeedTheirDetails()
        {
            // Cause 20 needs the duration and both depths. Cause 21 still flags both depth fields
            // when given a depth of 1 and a depth above FFE of 3. Cause 24 needs a description and
            // passes once one is given.
            Assert.Equal(new[] { "DurationOfFlood/Structure/Damage", "DepthOfFlood/Structure/Damage", "DepthOfFloodAboveFFE/Structure/Damage" }, Failed(Assessment((s, i) => i.CauseofDamageID = 20)));
            Assert.Equal(new[] { "DepthOfFlood/Structure/Damage", "DepthOfFloodAboveFFE/Structure/Damage" }, Failed(Assessment((s, i) => { i.CauseofDamageID = 21; i.DurationOfFlood = 2; i.DurationOfFloodUnitsID = 59; i.DepthOfFlood = 1; i.DepthOfFloodAboveFFE = 3; })));
            Assert.Equal(new[] { "CauseOfDamageDescription/Structure/Damage" }, Failed(Assessment((s, i) => i.CauseofDamageID = 24)));
            Assert.Empty(Failed(Assessment((s, i) => { i.CauseofDamageID = 24; i.CauseOfDamageDescription = "Mudslide"; })));
        }

        [Fact]
        public void ReportCriteriaFilterByDateDamageAndField()
        {
            // found keeps only rows for this test's owner and returns their assessment ids, so
            // other rows in the database cannot change the counts.
            var first = Screens.FilledAssessment("Olsen", new DateTime(2023, 6, 1), 100);   // 18.75 % damaged
            var second = Screens.FilledAssessment("Olsen", new DateTime(2023, 6, 2), 20);   //  3.75 % damaged
            var reports = new ReportsService();
            Func<ReportsSearchCriteriaViewModel, IEnumerable<Guid>> found = c => reports.GetPercentDamagedReports(c).Tables[0].Rows.Cast<DataRow>().Where(r => r["OwnerLastName"].ToString() == "Olsen").Select(r => (Guid)r["AssessmentID"]);

            // Type 1 with UseInspectionDate keeps only the first assessment, while type 0 with the
            // flag off returns both. The damage bounds separate the two by percent damaged: 3.75
            // is below 5, and 18.75 lies between 10 and 20. Type 2 and the unmatched search on
            // field 355 return nothing, while field 148 with its text matches both.
            Assert.Equal(new[] { first.Inspection.AssessmentID }, found(new ReportsSearchCriteriaViewModel { StructureType = "1", InspectionDate = "06/01/2023", UseInspectionDate = true }));
            Assert.Equal(2, found(new ReportsSearchCriteriaViewModel { StructureType = "0", InspectionDate = "06/01/2023", UseInspectionDate = false }).Count());
            Assert.Equal(new[] { second.Inspection.AssessmentID }, found(new ReportsSearchCriteriaViewModel { StructureType = "1", MaxDamage = "5" }));
            Assert.Equal(new[] { first.Inspection.AssessmentID }, found(new ReportsSearchCriteriaViewModel { StructureType = "1", MinDamage = "10", MaxDamage = "20" }));
            Assert.Empty(found(new ReportsSearchCriteriaViewModel { StructureType = "2" }));
            Assert.Equal(2, found(new ReportsSearchCriteriaViewModel { StructureType = "1", SelectField = "148", SearchFor = "dade" }).Count());
            Assert.Empty(found(new ReportsSearchCriteriaViewModel { StructureType = "1", SelectField = "355", SearchFor = "nobody" }));
        }

        [Fact]
        public void SearchCriteriaCombineAndListPropertiesWithoutAssessments()
        {
            // A property without an assessment is listed with an empty inspection id; an assessed
            // property is not listed.
            var assessed = Screens.FilledAssessment("Price", new DateTime(2022, 2, 2), 100);
            var bare = Screens.NewProperty("Prior");
            var search = new SearchViewService();

            Assert.Contains(search.PropertyCardSearch(new SearchCriteriaViewModel { ProprtiesOnly = true }), x => x.PropertyID == bare.PropertyID && x.InspectionID == Guid.Empty);
            Assert.DoesNotContain(search.PropertyCardSearch(new SearchCriteriaViewModel { ProprtiesOnly = true }), x => x.PropertyID == assessed.Structure.PropertyID);
            // an assessment deleted beside an active one, and two deleted ones
            var cards = new PropertyCardService();
            // Each new inspection is deleted at once. The assessed property stays out of the list
            // despite its extra deleted assessment. The bare property, with two deleted
            // assessments, is listed exactly once.
            cards.DeleteAssessment(new PropertyService().CreateNewInspection(assessed.Structure.PropertyID, false).ToString());
            cards.DeleteAssessment(new PropertyService().CreateNewInspection(bare.PropertyID, false).ToString());
            cards.DeleteAssessment(new PropertyService().CreateNewInspection(bare.PropertyID, false).ToString());
            Assert.DoesNotContain(search.PropertyCardSearch(new SearchCriteriaViewModel { ProprtiesOnly = true }), x => x.PropertyID == assessed.Structure.PropertyID);
            Assert.Single(search.PropertyCardSearch(new SearchCriteriaViewModel { ProprtiesOnly = true }), x => x.PropertyID == bare.PropertyID && x.InspectionID == Guid.Empty);
            // The date criteria bound the assessment date: a ToDate on the day of the filled
            // assessment keeps it, and a FromDate one day later drops it. Structure type 2
            // excludes it.
            Assert.Single(search.PropertyCardSearch(new SearchCriteriaViewModel { StructureType = "0", SortValue = "0", SelectField = "144", SearchFor = "12 Price", ToDate = "02/02/2022" }));
            Assert.Empty(search.PropertyCardSearch(new SearchCriteriaViewModel { StructureType = "0", SortValue = "0", SelectField = "144", SearchFor = "12 Price", FromDate = "02/03/2022" }));
            Assert.Empty(search.PropertyCardSearch(new SearchCriteriaViewModel { StructureType = "2", SortValue = "0", SelectField = "143", SearchFor = "Price" }));
        }

        /// <summary>
        /// Writes each row into a new worksheet named Parcels, shifting indices by one because
        /// ClosedXML cells are 1-based, and returns the file path. The Guid in the name keeps the
        /// files of different tests apart.
        /// </summary>
        internal static string Sheet(params object[][] rows)
        {
            string path = Path.Combine(Path.GetTempPath(), "garvoBex-" + Guid.NewGuid() + ".xlsx");
            using (var book = new XLWorkbook())
            {
                var sheet = book.AddWorksheet("Parcels");
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        sheet.Cell(r + 1, c + 1).Value = XLCellValue.FromObject(rows[r][c]);
                book.SaveAs(path);
            }
            return path;
        }

        private static ExcelDataSource Source(string path)
        {
            // The worksheet name must match the one Sheet writes. Fill loads the rows so the
            // import can read them.
            var source = new ExcelDataSource { FileName = path, SourceOptions = new ExcelSourceOptions(new ExcelWorksheetSettings("Parcels")) };
            source.Fill();
            return source;
        }

        [Fact]
        public void EnterpriseImportReadsASpreadsheetThroughASavedMapping()
        {
            string path = Sheet(new object[] { "Owner", "Address", "Town", "St", "Kind", "Zone", "Built" },
                                new object[] { "Quincy Rhodes", "400 Ocean Dr", "Miami Beach", "FL", "Residential", "AE", 1985 },
                                new object[] { "Rosa Stein", "12 Canal Ave", "Miami", "Florida", "Non-Residential", "X", 2001 });
            var settings = new EnterpriseImportSettingViewService();
            // Owner feeds both the first and last name, each split by its parsing code, and the
            // address column is split the same way.
            var saved = settings.SaveSetting(new EnterpriseImportSettingsViewModel
            {
                EISName = "county parcels", OwnersFirstName = "Owner", OwnersFirstNameParsing = "430", OwnersLastName = "Owner", OwnersLastNameParsing = "430",
                AddressLine1 = "Address", AddressLine1Parsing = "433", City = "Town", State = "St", StructureType = "Kind", FirmZone = "Zone", YrOfCon = "Built", zip = ""
            });
            // The setting is read back by name, and GetSetting by its id must return the same one.
            var mapping = settings.GetAllSettings().Single(x => x.EISName == "county parcels");
            Assert.Equal(mapping.EIS_ID, settings.GetSetting(mapping.EIS_ID).EIS_ID);

            // The two labels tell which Kind values mean residential and non-residential. The
            // asserts below show them becoming structure types 1 and 2.
            int count = new EnterpriseImportService().ImportDataUsingSettings(Source(path), mapping, "Residential", "Non-Residential");

            Assert.Equal(2, count);
            var rhodes = new DAL.Services.PropertyService().GetAllStructures().Single(x => x.OwnerLastName == "Rhodes");
            Assert.Equal("Quincy", rhodes.OwnerFirstName);
            // Address parsing keeps the space at the split, so the number has a trailing space and
            // the street a leading one. State, zone and suffix arrive as lookup ids (10, 28, 53),
            // even though no suffix column is mapped.
            Assert.Equal("400 ", rhodes.StreetNumber);
            Assert.Equal(" Ocean", rhodes.StreetName);
            Assert.Equal(53, rhodes.StreetSuffixID);
            Assert.Equal(10, rhodes.StateID);
            Assert.Equal(28, rhodes.FIRMZone);
            Assert.Equal(1985, rhodes.YearOfConstruction);
            Assert.Equal(1, rhodes.StructureTypeID);
            Assert.Equal(2, new DAL.Services.PropertyService().GetAllStructures().Single(x => x.OwnerLastName == "Stein").StructureTypeID);
            // the mapping named by its id is updated, whatever id the model carries
            Assert.Equal("renamed parcels", new DAL.Services.EnterpriseImportSettings().UpdateEnterpriseImportSettings(new DAL.Models.EnterpriseImportSettingsModel { EISName = "renamed parcels" }, mapping.EIS_ID).EISName);
            settings.DeleteSetting(mapping);
            Assert.DoesNotContain(settings.GetAllSettings(), x => x.EIS_ID == mapping.EIS_ID);
        }

        [Theory]
        [InlineData("431", "434", "439", "Stone, Ada", "7 Pine", "Court", "Ada", "Stone", "7 ", " Pine", 55)]
        [InlineData("", "432", "440", "Ada Stone", "7 Pine", "x Blvd", "Ada Stone", "Ada Stone", "7 Pine ", null, 56)]
        [InlineData("", "", "441", "Ada", "", "x y Lane", "Ada", "Ada", null, null, 54)]
        [InlineData("430", "433", "440", "Ada", "7 Pine", "x Blvd", "Ada", null, "7 ", " Pine", 56)]
        public void EnterpriseImportParsesNamesAndAddressesAsTheMappingSays(string ownerParsing, string addressParsing, string suffixParsing, string owner, string address, string suffix,
            string first, string last, string number, string street, int? suffixId)
        {
            // Using a fresh Guid as the town lets the test find its own imported row.
            string tag = Guid.NewGuid().ToString();
            string path = Sheet(new object[] { "Owner", "Address", "Suffix", "Town" }, new object[] { owner, address, suffix, tag });
            // An empty address leaves AddressLine1 unmapped, so the number and street stay null.
            // With no parsing code, the whole owner text goes to both names.
            var mapping = new EnterpriseImportSettingsViewModel
            {
                City = "Town",
                OwnersFirstName = "Owner", OwnersFirstNameParsing = ownerParsing, OwnersLastName = "Owner", OwnersLastNameParsing = ownerParsing,
                AddressLine1 = address == "" ? null : "Address", AddressLine1Parsing = addressParsing, StreetSuffix = "Suffix", StreetSuffixParsing = suffixParsing
            };
            new EnterpriseImportService().ImportDataUsingSettings(Source(path), mapping, "Residential", "Non-Residential");

            var imported = new DAL.Services.PropertyService().GetAllStructures().Single(x => x.City == tag);
            // The rows show what each code does. 431 splits at the comma, last name first. 432
            // puts the whole address into the number with a trailing space, while 433 and 434
            // split number from street. 439, 440 and 441 give suffix ids 55, 56 and 54. With 430,
            // a one-word owner yields only a first name.
            Assert.Equal(first, imported.OwnerFirstName);
            Assert.Equal(last, imported.OwnerLastName);
            Assert.Equal(number, imported.StreetNumber);
            Assert.Equal(street, imported.StreetName);
            Assert.Equal(suffixId, imported.StreetSuffixID);
        }
    }
}
