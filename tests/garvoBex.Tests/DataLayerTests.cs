using System;
using System.Collections.Generic;
using System.Linq;
using DAL.Models;
using DAL.Services;
using Xunit;

namespace garvoBex.Tests
{
    public class DataLayerTests
    {
        public DataLayerTests()
        {
            TestDatabase.Fresh();
        }

        private static PropertyModel NewProperty(string lastName)
        {
            return new PropertyModel
            {
                OwnerFirstName = "Ann", OwnerLastName = lastName, StreetNumber = "12", StreetName = "Bay", StreetSuffixID = 50,
                City = "Miami", StateID = 10, CountyID = 1, ZipCode = "33101", StructureTypeID = 1, ResidenceTypeID = 93,
                Latitude = 25.77m, Longitude = -80.19m, BFE = 9.5m, FIRMPanelDate = new DateTime(2009, 9, 11), Active = true,
                ImportDate = DateTime.Now
            };
        }

        private static AssessmentModel NewAssessment(Guid propertyId, DateTime inspected)
        {
            return new AssessmentModel
            {
                PropertyID = propertyId, Active = true, DateofInspection = inspected, InspectorName = "Inspector " + inspected.Year,
                BaseCost = 100m, PercentDamage = 62.5m, DamageMessage = "Substantially Damaged", PhysicalDamage = true,
                ValueOfBuildingID = 390, CostOfRepairsID = 393, CauseofDamageID = 20
            };
        }

        [Fact]
        public void APropertyIsSavedReadBackAndSoftDeleted()
        {
            var service = new PropertyService();
            var saved = service.InsertStructure(NewProperty("Quinn"));

            var read = service.GetStructure(saved.PropertyID);
            Assert.Equal("Quinn", read.OwnerLastName);
            Assert.Equal(25.77m, read.Latitude);
            Assert.Equal(new DateTime(2009, 9, 11), read.FIRMPanelDate);
            Assert.True(read.Active);

            read.City = "Key West";
            service.UpdateStructure(read, read.PropertyID);
            Assert.Equal("Key West", service.GetStructure(saved.PropertyID).City);

            service.DeleteStructure(saved.PropertyID);
            Assert.False(service.GetStructure(saved.PropertyID).Active);
            Assert.DoesNotContain(service.GetAllStructures(), x => x.PropertyID == saved.PropertyID);
        }

        [Fact]
        public void AnAssessmentIsSavedWithItsChildrenAndReadBack()
        {
            var property = new PropertyService().InsertStructure(NewProperty("Reyes"));
            var inspections = new InspectionService();
            var assessment = inspections.AddInspection(NewAssessment(property.PropertyID, new DateTime(2024, 10, 9)));
            Guid id = assessment.AssessmentID;

            new CostAdjustmentResultService().InsertCostAdjustment(new CostAdjustmentResultModel { AssessmentID = id, CostAdjustmentLookupID = 63, Quantity = 2, UnitCost = 50, TotalCost = 100, Units = "Sq Ft" });
            new CostAdjustmentResultService().InsertCostAdjustment(new CostAdjustmentResultModel { AssessmentID = id, CostAdjustmentLookupID = 65, Quantity = 1, UnitCost = 900, TotalCost = 900, Units = "Each" });
            new AdditionalAdjustmentService().InsertAdditionalAdjustment(new AdditionalAdjustmentModel { AssessmentID = id, AdjustmentName = "Deck", Quantity = 1, UnitCost = 3000, TotalCost = 3000, zOrder = 1 });
            new ElementPercentageService().InsertElementPercentage(new ElementPercentageModel { AssessmentID = id, CalcID = 4, ElementName = "Foundation", ElementPercentage = 10, ItemCost = "17000", DamageValues = "8500", UserDamage = 50 });
            var attachment = new AttachmentService().InsertAttachment(new AttachmentModel { AssessmentID = id, FileName = "front.jpg" });
            new ShapeService().saveShape(new ShapeModel { PropertyID = property.PropertyID, ShapeType = "r", WidthA = 30, LengthA = 50, StoriesA = 1, TotalSqFt = 1500 });

            var read = inspections.GetInspection(id);
            Assert.Equal(property.PropertyID, read.PropertyID);
            Assert.Equal(new DateTime(2024, 10, 9), read.DateofInspection);
            Assert.Equal(62.5m, read.PercentDamage);
            Assert.True(read.PhysicalDamage);
            Assert.Equal(new[] { 63, 65 }, new CostAdjustmentResultService().GetAllCostAdjustments(id.ToString()).Select(x => x.CostAdjustmentLookupID).OrderBy(x => x));
            Assert.NotEqual(Guid.Empty, new AdditionalAdjustmentService().GetAllAdditionalAdjustments(id.ToString()).Single().AdditionalAdjustmentID);
            Assert.Equal(50m, new ElementPercentageService().GetAllElementPercentages(id.ToString()).Single().UserDamage);
            Assert.True(attachment.AttachmentID > 0);
            Assert.Equal("front.jpg", new AttachmentService().GetAttachment(attachment.AttachmentID).FileName);
            var shape = new ShapeService().getAllShapes(property.PropertyID.ToString()).Single();
            Assert.True(shape.ShapeID > 0);
            Assert.Equal(1500d, new ShapeService().GetTotalSquareFootage(property.PropertyID.ToString()));

            // the bulk editor's lower-case element names match as Jet's comparison does
            new ElementPercentageService().UpdateElementPercentage(id.ToString(), "foundation", 75);
            Assert.Equal(75m, new ElementPercentageService().GetAllElementPercentages(id.ToString()).Single().UserDamage);
        }

        [Fact]
        public void DeleteAllEmptiesWhatItNames()
        {
            var property = new PropertyService().InsertStructure(NewProperty("Stone"));
            var assessment = new InspectionService().AddInspection(NewAssessment(property.PropertyID, DateTime.Today));
            new AttachmentService().InsertAttachment(new AttachmentModel { AssessmentID = assessment.AssessmentID, FileName = "a.jpg" });
            new NotesService().InsertNotes(new NotesModel { NoteID = Guid.NewGuid(), NoteName = "n", Notes = "text", Active = true });

            new AttachmentService().DeleteAllAttachment();
            new InspectionService().DeleteAllInspection();
            new PropertyService().DeleteAllStructure();

            Assert.Empty(new AttachmentService().GetAllAttachments());
            Assert.Empty(new InspectionService().GetAllInspections());
            Assert.Empty(new PropertyService().GetAllStructures());
            Assert.NotEmpty(new NotesService().GetAllNotes());
            new NotesService().DeleteAllNotes();
            Assert.Empty(new NotesService().GetAllNotes());
        }

        [Fact]
        public void AReportDataSetReturnsTheRowsJustSaved()
        {
            var property = new PropertyService().InsertStructure(NewProperty("Tate"));
            var assessment = new InspectionService().AddInspection(NewAssessment(property.PropertyID, new DateTime(2024, 9, 30)));

            var detail = new ReportsService().GetDetailResReport(assessment.AssessmentID.ToString()).Tables[0];
            var summary = new ReportsService().GetSummaryResReports("(Property.OwnerLastName LIKE '%Tate%') AND ").Tables[0];

            var row = detail.Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("Tate", row["OwnerLastName"]);
            Assert.Equal("Street", row["StreetSuffix"]);
            Assert.Equal("Florida", row["State"]);
            Assert.Equal("Miami-Dade", row["County"]);
            Assert.Equal("Computed Actual Cash Value", row["BasisValue"]);
            Assert.Equal("Flood", row["CauseOfDamage"]);
            Assert.Equal(property.PropertyID, summary.Rows.Cast<System.Data.DataRow>().Single()["PropertyID"]);
        }

        [Fact]
        public void DateAndGuidFiltersFindExactlyTheRightRows()
        {
            var property = new PropertyService().InsertStructure(NewProperty("Ulm"));
            var december = new InspectionService().AddInspection(NewAssessment(property.PropertyID, new DateTime(2019, 12, 31)));
            var january = new InspectionService().AddInspection(NewAssessment(property.PropertyID, new DateTime(2020, 1, 2)));
            new AttachmentService().InsertAttachment(new AttachmentModel { AssessmentID = december.AssessmentID, FileName = "dec.jpg" });
            new AttachmentService().InsertAttachment(new AttachmentModel { AssessmentID = january.AssessmentID, FileName = "jan.jpg" });

            string sql = "SELECT Property.PropertyID, Assessment.AssessmentID FROM Property INNER JOIN Assessment ON Property.PropertyID = Assessment.PropertyID "
                + "WHERE (Property.OwnerLastName = 'Ulm') AND (Assessment.DateofInspection >= #01/01/2020#)";
            var found = new UtilityService().GetCardsByQuery(sql).Select(x => (IDictionary<string, object>)x).ToList();

            Assert.Equal(january.AssessmentID.ToString(), found.Single()["AssessmentID"].ToString());
            Assert.Equal("dec.jpg", new AttachmentService().GetAllAttachments(december.AssessmentID.ToString()).Single().FileName);
        }
    }
}
