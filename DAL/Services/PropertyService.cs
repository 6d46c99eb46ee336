/*
 * Reads, soft-deletes, hard-deletes, inserts and updates rows of the Property table in an
 * Access-style database through OleDb and Dapper, opening a fresh connection per call from a
 * string read once in the constructor. Inserts and updates are built as SQL text by SQLFactory
 * from the model's public properties, and GUIDs appear in the SQL as brace-wrapped literals.
 * DeleteStructureData works across other services: it gathers the property's assessments and
 * attachments, removes photo files from disk, and then deletes child rows before assessment and
 * property rows. InsertManyStructures also writes one Shapes row per property that has a square
 * footage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using Dapper;
using DAL.Models;

namespace DAL.Services
{
    public class PropertyService
    {
        private string _ConnectionString;
        public PropertyService()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString(); 
        }

        public IEnumerable<PropertyModel> GetAllStructures()
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                // Only active rows are returned, so properties hidden by DeleteStructure drop out
                // here; Dapper buffers Query results by default, so the list is still readable
                // after the connection is disposed.
                string sql = "select * from Property Where Active = true";
                return cnn.Query<PropertyModel>(sql);
            }
        }
        

        public PropertyModel GetStructure(Guid StructureID)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                // The GUID is written inline between braces; FirstOrDefault yields null when no
                // property has this ID.
                string sql = "select * from Property Where PropertyID = {" + StructureID +"}";
                return cnn.Query<PropertyModel>(sql).FirstOrDefault();
            }
        }

        //Deletes all
        public PropertyModel DeleteStructureData(Guid StructureID)
        {
            //get all assessments for the structure
            InspectionService inspectionService = new InspectionService();
            // Every inspection is loaded and then filtered in memory by PropertyID; the assessment
            // IDs taken from this list drive both the attachment lookup and the row deletes below.
            List<AssessmentModel> assessmentsForDelete = inspectionService.GetAllInspections().Where(x => x.PropertyID == StructureID).ToList();
            UtilityService utilityService = new UtilityService();
            var photoPath = utilityService.GetPhotoPath();
            AttachmentService attachmentService = new AttachmentService();
            var assessmentList = assessmentsForDelete.Select(x => x.AssessmentID).ToList();
            var attachments = attachmentService.GetAllAttachments().Where(x => assessmentList.Contains(x.AssessmentID)).ToList();
            foreach (AttachmentModel attachment in attachments)
            {
                try
                {
                    // The stored file name is appended straight to the photo path, so any
                    // separator between them has to come from the path value.
                    System.IO.File.Delete(photoPath + attachment.FileName);
                }
                catch (System.IO.IOException e)
                {
                    // An IOException on one file skips only that file, so the database rows are
                    // still removed; other exception types are not caught and stop the whole
                    // delete.
                    continue;
                }
            }
            //delete current properties records and all related records
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                // Rows are removed child-first, attachments and results per assessment, then
                // assessments, shapes and the property itself, so no table is left pointing at a
                // deleted assessment or property.
                string sql = "";
                cnn.Open();
                //loop through and delete all assesments, related children records and its attachments
                foreach (AssessmentModel assessment in assessmentsForDelete)
                {
                    sql = "DELETE FROM Attachment WHERE (((Attachment.AssessmentID)={"+ assessment.AssessmentID + "}));";
                    cnn.Execute(sql);
                    sql = "DELETE FROM CostAdjustmentResult WHERE (((CostAdjustmentResult.AssessmentID)={" + assessment.AssessmentID + "}));";
                    cnn.Execute(sql);
                    sql = "DELETE FROM ElementPercentage WHERE (((ElementPercentage.AssessmentID)={" + assessment.AssessmentID + "}));";
                    cnn.Execute(sql);
                    sql = "DELETE FROM AdditionalAdjustment WHERE (((AdditionalAdjustment.AssessmentID)={" + assessment.AssessmentID + "}));";
                    cnn.Execute(sql);
                    // CustomField_Results links through ObjectIdentifier, which holds an
                    // assessment ID here and the property ID in the statement after the loop.
                    sql = "DELETE FROM CustomField_Results WHERE (((CustomField_Results.ObjectIdentifier)={" + assessment.AssessmentID + "}));";
                    cnn.Execute(sql);
                    sql = "DELETE FROM Assessment WHERE (((Assessment.PropertyID)={" + StructureID + "}));";
                    cnn.Execute(sql);
                }
                //delete property level custom fields
                sql = "DELETE FROM CustomField_Results WHERE (((CustomField_Results.ObjectIdentifier)={" + StructureID + "}));";
                cnn.Execute(sql);
                sql = "DELETE FROM Shapes WHERE (((Shapes.PropertyID)={"+ StructureID + "}));";
                cnn.Execute(sql);
                sql = "DELETE FROM Property WHERE (((Property.PropertyID)={" + StructureID + "}));";
                cnn.Execute(sql);
              }
            // The return value is always null; callers get nothing back from the delete.
            return null;
        }

        public PropertyModel DeleteStructure(Guid StructureID)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                // This is the soft delete: the row stays, but with Active False it is no longer
                // listed by GetAllStructures.
                string sql = "UPDATE Property SET Property.Active = False WHERE (((Property.PropertyID)={" + StructureID + "}));";
                // The UPDATE returns no result rows, so Query finds nothing and FirstOrDefault
                // gives null.
                return cnn.Query<PropertyModel>(sql).FirstOrDefault();
            }
        }

        public PropertyModel DeleteAllStructure()
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                // Every Property row is removed, with no matching delete of shapes, assessments or
                // other related rows.
                string sql = "Delete * from Property;";
                return cnn.Query<PropertyModel>(sql).FirstOrDefault();
            }
        }

        public PropertyModel UpdateStructure(PropertyModel Model, Guid StructureID)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                // SQLFactory takes the key column from the model property carrying a Key attribute
                // and wraps this ID in braces because it parses as a GUID.
                string sql = SQLFactory.BuildSQLUpdateQuery(Model, "Property", StructureID.ToString());
                cnn.Execute(sql);
                // The row is re-read after the write, through a second connection opened by
                // GetStructure.
                return GetStructure(StructureID);
            }
        }

        public PropertyModel InsertStructure(PropertyModel Model)
        {
            // Any PropertyID already on the model is replaced, and the caller's object is changed
            // in place and returned with the new ID.
            Model.PropertyID = Guid.NewGuid();
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                string sql = SQLFactory.BuildSQLInsertQuery(Model, "Property");
                cnn.Execute(sql);
                return Model;
            }
        }

        public int InsertManyStructures(List<PropertyModel> models)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                int structureCount = 0;
                foreach (PropertyModel Model in models)
                {
                    
                    // Each model is given a new ID before its insert so its Shapes row below can
                    // reference it; no transaction is used, so rows inserted before a failing
                    // statement remain.
                    Model.PropertyID = Guid.NewGuid();
                    string sql = SQLFactory.BuildSQLInsertQuery(Model, "Property");
                    cnn.Execute(sql);
                    structureCount++;
                    //Do we have any square footage? if so create a shape for the property level square footage
                    if (Model.SquareFootage != null)
                    { 
                        var shapeSql = "INSERT INTO Shapes ( PropertyID, ShapeType, TotalSqFt ) ";
                        // The property-level area is stored as a single shape of type 'c', with
                        // the square footage quoted as text in TotalSqFt.
                        shapeSql += "VALUES ( {" + Model.PropertyID + "}, 'c', '"+Model.SquareFootage+"' )";
                        cnn.Execute(shapeSql);

                    }

                }
                cnn.Close();
                return structureCount;
            }
        }

        public void UpdateLatLon(Guid PropertyID, decimal Latittude, decimal Longitude)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                // Invariant culture keeps a point as the decimal mark, so 45.5 is written as 45.5
                // and never as 45,5 on a machine whose culture uses commas.
                string sql = "UPDATE Property SET Property.Latitude = "+Latittude.ToString(CultureInfo.InvariantCulture)+", Property.Longitude =  "+Longitude.ToString(CultureInfo.InvariantCulture)+" ";
                sql = sql + "WHERE (((Property.PropertyID)={"+PropertyID.ToString()+"}));";
                cnn.Execute(sql);
            }
        }
    }
}
