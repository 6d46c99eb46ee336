/*
 * Reads and writes property-assessment data in an OLE DB database through Dapper and ADO.NET,
 * using a SQL dialect that takes {guid} literals, True flags and Delete * syntax. Each method
 * opens its own connection from the connection string stored by the constructor and closes it
 * before returning, so calls share no connection state. The only shared state is the attachments
 * folder path, cached in a static field for all instances. Read methods join Property and
 * Assessment with their state, county and lookup tables for grids, exports and map data. Write
 * methods build SQL text by concatenation, using CheckIFNUll for numbers and EscapeSqlText for
 * quoted text. They save a whole SDEExportModel or a list of calculation results, and the update
 * paths delete child rows and reinsert them inside one transaction.
 */
using CalculationEngine.Models;
using DAL.Models;
using Dapper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Linq;


namespace DAL.Services
{
    /// <summary>
    /// Methods can be called in any order on one instance, since none of them keeps a connection or
    /// reader open after it returns.
    /// </summary>
    public class UtilityService
    {
        /// <summary>
        /// Copied once from ConnectionStringService when the instance is built, so this instance
        /// keeps using that value even if the source changes later.
        /// </summary>
        private string _ConnectionString;
        /// <summary>
        /// Cache for GetPhotoPath, shared by every instance. Once it holds a non-empty value it is
        /// returned without touching the file system, and any code may overwrite it because it is
        /// public.
        /// </summary>
        public static string _PhotoPath;

        /// <summary>
        /// Only reads the connection string; no connection is opened until a method runs.
        /// </summary>
        public UtilityService()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString();
        }

        /// <summary>
        /// Runs the caller's SQL text unchanged and maps each row to a dynamic object whose members
        /// are the column names. Dapper buffers rows by default, so the sequence is fully read
        /// before the using block closes the connection.
        /// </summary>
        public IEnumerable<dynamic> GetCardsByQuery(string sql)
        {
            using (OleDbConnection conn = new OleDbConnection(_ConnectionString))
            {
                conn.Open();
                return conn.Query<dynamic>(sql);
            }
        }


        /// <summary>
        /// Runs on a fresh connection with no transaction, so the statement's effect stands as soon
        /// as it succeeds. The affected-row count from Execute is discarded.
        /// </summary>
        public void ExecuteSQL(string sql)
        {
            using (OleDbConnection conn = new OleDbConnection(_ConnectionString))
            {
                conn.Open();
                conn.Execute(sql);
            }
        }

        public DataTable GetDataTable(string sql)
        {
            DataTable dt = new DataTable();
            using (OleDbConnection conn = new OleDbConnection(_ConnectionString))
            {

                // The adapter fills dt while the connection is still open inside the using block.
                // The returned table is disconnected and stays usable after disposal; a query with
                // no rows still yields its columns.
                OleDbCommand cmd = new OleDbCommand(sql, conn);
                conn.Open();
                // create data adapter
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                // this will query your database and return the results to your datatable
                da.Fill(dt);
            }
            return dt;
        }

        public DataTable GetAllAssessments()
        {

            // The right joins keep every Property row even when its state, county, mailing state,
            // mailing county or FIRM zone lookup has no match, leaving those columns null. The
            // inner join to Assessment with Active = True keeps only properties with an active
            // assessment, giving one row per such assessment. State and County are joined twice
            // under aliases so the property's own location and its mailing location appear as
            // separate columns.
            string sql = "SELECT Assessment.*, Property.*, State.State, County.County, State_1.State AS MailingState, County_1.County AS MailingCounty,  Property.Conveyance as ConveyanceID, Property.SprinklerSystem as SprinklerSystemID, FirmZone.LookupFieldName AS FirmZoneName ";
            sql += "FROM (County RIGHT JOIN (State AS State_1 RIGHT JOIN (((State RIGHT JOIN Property ON State.StateID = Property.StateID) LEFT JOIN Lookup AS FirmZone ON Property.FIRMZone = FirmZone.LookupID) LEFT JOIN County AS County_1 ON Property.MailingCountyID = County_1.CountyID) ON State_1.StateID = Property.MailingStateID) ON County.CountyID = Property.CountyID) INNER JOIN Assessment ON Property.PropertyID = Assessment.PropertyID WHERE Assessment.Active = True;";
            DataTable data = GetDataTable(sql);
            return data;
        }


        public IEnumerable<BulkEditorModel> GetAllBulkData()
        {

            using (OleDbConnection conn = new OleDbConnection(_ConnectionString))
            {
                conn.Open();
                // Same join shape as GetAllAssessments, without the FIRM zone lookup. The explicit
                // alias gives Dapper a column named plain PropertyID to map, since that name
                // occurs in both Assessment.* and Property.*.
                string sql = "SELECT Assessment.*, Property.*,  Property.PropertyID as PropertyID, State.State, County.County, State_1.State AS MailingState, County_1.County AS MailingCounty,  Property.Conveyance as ConveyanceID, Property.SprinklerSystem as SprinklerSystemID ";
                sql += "FROM (County RIGHT JOIN (State AS State_1 RIGHT JOIN ((State RIGHT JOIN Property ON State.StateID = Property.StateID) LEFT JOIN County AS County_1 ON Property.MailingCountyID = County_1.CountyID) ON State_1.StateID = Property.MailingStateID) ON County.CountyID = Property.CountyID) INNER JOIN Assessment ON Property.PropertyID = Assessment.PropertyID WHERE Assessment.Active = True;";
                // Buffered by Dapper's default, so the rows are already read when the connection
                // is disposed on return.
                var result = conn.Query<BulkEditorModel>(sql);
                return result;
            }
        }

        public List<PropertyAssessmentModel> GetAllExportData()
        {
            // Unlike the other readers, this query has no Active filter and left-joins Assessment.
            // A property with no assessment still yields one row whose assessment columns are
            // null, and a property with three assessments yields three rows. StructureType and
            // CauseOfDamage are resolved through two separate joins to Lookup.
            string sql = "";
            sql += "SELECT Property.PropertyID as PropertyID, Property.TeamName, Property.OwnerFirstName, Property.OwnerLastName, Property.StreetNumber, ";
            sql += "Property.StreetName, Property.StreetSuffixID, Property.City, Property.CountyID, Property.StateID, Property.ZipCode, Property.Latitude, ";
            sql += "Property.Longitude, Property.StructureTypeID, Property.FirstFloorElevation, Property.YearOfConstruction, Property.StructureQualityID, ";
            sql += "Property.FoundationTypeID, Property.SuperStructureTypeID, Property.RoofCoveringTypeID, Property.ExteriorFinishTypeID, Property.HVACTypeID, ";
            sql += "Property.StoryTypeID, Property.StructureUseID, Property.ResidenceTypeID, Property.SprinklerSystem, Property.Conveyance,  ";
            sql += "Property.StructureInformation, Property.SquareFootage, Property.StructureShapeID, Property.BaseCostPerSqFt, Property.Subdivision, ";
            sql += "Property.ParcelNumber, Property.LotNumber, Property.NFIPCID, Property.NFIPCommunityName, Property.FIRMPanelNumber, Property.PanelSuffix, ";
            sql += "Property.FIRMPanelDate, Property.FIRMZone, Property.BFE, Property.RegulatoryFloodway, Property.ImportDate, Property.Active as PropertyActive, ";
            sql += "Property.MailingOwnerFirstName, Property.MailingOwnerLastName, Property.MailingStreetNumber, Property.MailingStreetName, ";
            sql += "Property.MailingStreetSuffixID, Property.MailingCity, Property.MailingStateID, Property.MailingCountyID, Property.MailingZipCode,  ";
            sql += "Property.MailingPhoneNumber, Property.MailingCareOf, Property.PhoneNumber, Property.CellPhone, Property.Datum, Property.CommunityInformation,  ";
            sql += "Property.LastUpdate, Assessment.PropertyID, Assessment.AssessmentID as AssessmentID, Assessment.DateofInspection, Assessment.InspectorName, ";
            sql += "Assessment.InspectorPhoneNumber, Assessment.DateDamageOccurred, Assessment.CauseofDamageID, Assessment.PhysicalDamage, Assessment.DurationOfFlood,  ";
            sql += "Assessment.DurationOfFloodUnitsID, Assessment.DepthOfFlood, Assessment.DepthOfFloodAboveFFE, Assessment.DepreciationRatingID,  ";
            sql += "Assessment.GeographicAdjustment, Assessment.DepreciationValue, Assessment.Active as AssessmentActive, Assessment.PercentDamage, Assessment.UndeterminedDamageTypeID, ";
            sql += "Assessment.BaseCost, Assessment.CostData, Assessment.CostDataDate, Assessment.MarketAppraisal, Assessment.TaxAssessedValue,  ";
            sql += "Assessment.FactorAdjustment, Assessment.ContractorEstimate, Assessment.CommunityEstimate, Assessment.ExistingImprovementPercent, ";
            sql += "Assessment.ValueOfBuildingID, Assessment.CostOfRepairsID, Assessment.CauseOfDamageDescription, Assessment.DepreciationExplanation,  ";
            sql += "Assessment.ReplacementCost, Assessment.ComputedDamages, Assessment.ComputedActualCashValue, Assessment.RepairReconstructPercent,  ";
            sql += "Assessment.DamageMessage, Assessment.TotalReplacementCost, Assessment.TotalEstimatedDamages, Assessment.LastUpdate, County.County as CountyName,  ";
            sql += "Lookup.LookupFieldName AS StructureType, Lookup_1.LookupFieldName AS CauseOfDamage ";
            sql += "FROM ((County RIGHT JOIN (Property LEFT JOIN Assessment ON Property.PropertyID = Assessment.PropertyID)  ";
            sql += "ON County.CountyID = Property.CountyID) LEFT JOIN Lookup ON Property.StructureTypeID = Lookup.LookupID)  ";
            sql += "LEFT JOIN Lookup AS Lookup_1 ON Assessment.CauseofDamageID = Lookup_1.LookupID; ";
            using (OleDbConnection conn = new OleDbConnection(_ConnectionString))
            {
                conn.Open();
                // Dapper reads each row as two objects, dividing the columns at the splitOn names,
                // and the lambda attaches the second object to the first. The result has one
                // PropertyAssessmentModel per row, not per property, because nothing merges rows
                // that share a PropertyID.
                var property = conn.Query<PropertyAssessmentModel, AssessmentModel, PropertyAssessmentModel>(sql,
                   (propertyAssessment, assessment) =>
                   {
                       propertyAssessment.Assessments = assessment;
                       return propertyAssessment;

                   }, splitOn: "PropertyID, Assessment.PropertyID").ToList();
                return property;
            }

        }


        /// <summary>
        /// Builds one column per property that TypeDescriptor reports for T, and one row per item.
        /// Nullable types are unwrapped because a DataColumn cannot be typed as Nullable&lt;T&gt;,
        /// and null values are stored as DBNull.Value. For example, items whose int? Quantity is 5
        /// and null give an Int32 column holding 5 and DBNull. An empty list yields the columns
        /// with no rows.
        /// </summary>
        public DataTable ConvertToDataTable<T>(IList<T> data)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(T));
            DataTable table = new DataTable();
            foreach (PropertyDescriptor prop in props)
            {
                table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            }
            foreach (T item in data)
            {
                DataRow row = table.NewRow();
                foreach (PropertyDescriptor prop in props)
                {
                    row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                }
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// Takes the folder that contains the database file's folder and appends attachments. For a
        /// DataSource of C:\Survey\Data\survey.db, DirectoryName is C:\Survey\Data, its parent is
        /// C:\Survey, and the result is C:\Survey/attachments/ with the separators exactly as
        /// concatenated. If the database sits in a root folder, GetParent returns null, which
        /// concatenates as empty text, giving /attachments/.
        /// </summary>
        public string GetPhotoPath()
        {
            if (!string.IsNullOrEmpty(_PhotoPath))
            {
                return _PhotoPath;
            }
            OleDbConnectionStringBuilder connBuilder = new OleDbConnectionStringBuilder(_ConnectionString);
            FileInfo fi = new FileInfo(connBuilder.DataSource);
            string photoPath = Directory.GetParent(fi.DirectoryName) + "/attachments/";
            // CreateDirectory also creates any missing folders above the target, so callers can
            // write into the returned path without checking.
            if (!Directory.Exists(photoPath))
            {
                Directory.CreateDirectory(photoPath);
            }
            // The path is cached only after the folder exists, so an exception above leaves the
            // cache empty and the next call tries again.
            _PhotoPath = photoPath;
            return photoPath;
        }

        /// <summary>
        /// Writes every collection of the model with no transaction, so each statement takes effect
        /// on its own and an exception partway leaves earlier rows in place. Properties and
        /// assessments are inserted first, then the rows that carry an AssessmentID or PropertyID.
        /// </summary>
        public void BulkInsert(SDEExportModel model)
        {


            using (OleDbConnection conn = new OleDbConnection(_ConnectionString))
            {
                conn.Open();
                var properties = model.Properties.OrEmptyIfNull();
                foreach (var property in properties)
                {
                    var propertySql = SQLFactory.BuildSQLInsertQuery(property, "Property");
                    conn.Execute(propertySql);
                }

                var assessments = model.Assessments.OrEmptyIfNull();
                foreach (var assessment in assessments)
                {
                    var assessmentSql = SQLFactory.BuildSQLInsertQuery(assessment, "Assessment");
                    conn.Execute(assessmentSql);
                }

                var attachments = model.Attachments.OrEmptyIfNull();
                foreach (var attachment in attachments)
                {
                    string attachmentSql = "INSERT INTO Attachment ";
                    attachmentSql += "( AssessmentID, AttachmentType, FileName, Description, DefaultImage, Active )";
                    // AssessmentID goes inside braces as a GUID literal. The three text values are
                    // quote-escaped, so a null becomes an empty string rather than NULL.
                    // DefaultImage is written by its ToString text without quotes, and Active is
                    // always True for new rows.
                    attachmentSql += " VALUES ({" + attachment.AssessmentID + "}, '" + EscapeSqlText(attachment.AttachmentType) + "', '" + EscapeSqlText(attachment.FileName) + "', '" + EscapeSqlText(attachment.Description) + "', " + attachment.DefaultImage.ToString() + ",  True)";
                    attachmentSql += ";";
                    conn.Execute(attachmentSql);
                }

                var assessmentCalculations = model.CostAdjustments.OrEmptyIfNull();
                foreach (var assessmentCalculation in assessmentCalculations)
                {
                    var costCalculationSql = SQLFactory.BuildSQLInsertQuery(assessmentCalculation, "CostAdjustmentResult");
                    conn.Execute(costCalculationSql);
                }

                // zOrder counts across the whole list, not per assessment. For example, three
                // adjustments belonging to assessments A, B and A, in that order, are stored with
                // zOrder 1, 2 and 3.
                int zOrder = 1;
                var additionalCalculations = model.AdditionalAdjustments.OrEmptyIfNull();
                foreach (var additional in additionalCalculations)
                {
                    string AdditionalSql = "INSERT INTO AdditionalAdjustment ";
                    AdditionalSql += " ( AssessmentID, AdjustmentName, Quantity, UnitCost, TotalCost, zOrder )";
                    // Numbers pass through CheckIFNUll, so a missing value becomes an unquoted
                    // NULL and decimals use a dot regardless of the machine's culture.
                    AdditionalSql += " VALUES ({" + additional.AssessmentID + "}, '" + EscapeSqlText(additional.AdjustmentName) + "', " + CheckIFNUll(additional.Quantity) + ", " + CheckIFNUll(additional.UnitCost) + ", " + CheckIFNUll(additional.TotalCost) + ", " + zOrder + " )";
                    AdditionalSql += ";";
                    conn.Execute(AdditionalSql);
                    zOrder++;
                }

                var percentCalculations = model.ElementPercentages.OrEmptyIfNull();
                foreach (var percentageCalculation in percentCalculations)
                {
                    var percentageCalculationSql = SQLFactory.BuildSQLInsertQuery(percentageCalculation, "ElementPercentage");
                    conn.Execute(percentageCalculationSql);
                }

                var customFieldsResults = model.CustomFieldsResults.OrEmptyIfNull();
                foreach (var customFieldsResult in customFieldsResults)
                {
                    var customFieldsResultSql = SQLFactory.BuildSQLInsertQuery(customFieldsResult, "CustomField_Results");
                    conn.Execute(customFieldsResultSql);
                }

                var shapes = model.Shapes.OrEmptyIfNull();
                foreach (var shape in shapes)
                {
                    string shapeSql = "INSERT INTO Shapes(ShapeType, PropertyID, DescriptionA, DescriptionB, DescriptionC, LengthA, LengthB, LengthC, LengthD, StoriesA, StoriesB, StoriesC, TotalSqFt, WidthA, WidthB, WidthC, WidthD) ";
                    // Shapes are keyed by PropertyID rather than AssessmentID. Text fields are
                    // quoted and escaped, while lengths, widths, story counts and total area go in
                    // as unquoted numbers or NULL.
                    shapeSql += "VALUES ('" + EscapeSqlText(shape.ShapeType) + "', {" + shape.PropertyID + "}, '" + EscapeSqlText(shape.DescriptionA) + "', '" + EscapeSqlText(shape.DescriptionB) + "', '" + EscapeSqlText(shape.DescriptionC) + "', " + CheckIFNUll(shape.LengthA) + ", " + CheckIFNUll(shape.LengthB) + ", " + CheckIFNUll(shape.LengthC) + ", " + CheckIFNUll(shape.LengthD) + ", " + CheckIFNUll(shape.StoriesA) + ", " + CheckIFNUll(shape.StoriesB) + ", " + CheckIFNUll(shape.StoriesC) + ", " + CheckIFNUll(shape.TotalSqFt) + ", " + CheckIFNUll(shape.WidthA) + ", " + CheckIFNUll(shape.WidthB) + ", " + CheckIFNUll(shape.WidthC) + ", " + CheckIFNUll(shape.WidthD) + ") ;";
                    conn.Execute(shapeSql);
                }
            }
        }


        /// <summary>
        /// Saves edits as a replacement. Each listed property and assessment is updated in place,
        /// every child row keyed to its ID is deleted, and the model's child collections are then
        /// inserted afresh. If any statement throws, Commit is never reached and disposing the
        /// connection discards the uncommitted work. Children of IDs absent from Properties and
        /// Assessments are not deleted, so rows inserted for them are added alongside the existing
        /// ones.
        /// </summary>
        public void BulkUpdate(SDEExportModel model)
        {
            using (OleDbConnection conn = new OleDbConnection(_ConnectionString))
            {
                conn.Open();
                OleDbTransaction transaction = conn.BeginTransaction();
                foreach (var property in model.Properties.OrEmptyIfNull())
                {

                    var propertySql = SQLFactory.BuildSQLUpdateQuery(property, "Property", property.PropertyID.ToString());
                    // Every command passes the transaction, because OleDb will not run a command
                    // on a connection with a pending local transaction unless the command is
                    // enlisted in it.
                    conn.Execute(propertySql, transaction: transaction);
                    // Clears the property's shapes and its custom-field results (matched through
                    // ObjectIdentifier) before the shape and custom-field inserts further down.
                    conn.Execute("Delete * From Shapes Where PropertyID = {" + property.PropertyID.ToString() + "}", transaction: transaction);
                    conn.Execute("Delete * From CustomField_Results Where ObjectIdentifier = {" + property.PropertyID.ToString() + "}", transaction: transaction);
                }

                foreach (var assessment in model.Assessments.OrEmptyIfNull())
                {
                    var assessmentSql = SQLFactory.BuildSQLUpdateQuery(assessment, "Assessment", assessment.AssessmentID.ToString());
                    conn.Execute(assessmentSql, transaction: transaction);

                    // Clearing all five child tables makes the later inserts a full replacement.
                    // Custom-field results are deleted here by assessment ID, just as they were
                    // deleted above by property ID.
                    conn.Execute("Delete * From Attachment Where AssessmentID = {" + assessment.AssessmentID.ToString() + "}", transaction: transaction);
                    conn.Execute("Delete * From CostAdjustmentResult Where AssessmentID = {" + assessment.AssessmentID.ToString() + "}", transaction: transaction);
                    conn.Execute("Delete * From AdditionalAdjustment Where AssessmentID = {" + assessment.AssessmentID.ToString() + "}", transaction: transaction);
                    conn.Execute("Delete * From ElementPercentage Where AssessmentID = {" + assessment.AssessmentID.ToString() + "}", transaction: transaction);
                    conn.Execute("Delete * From CustomField_Results Where ObjectIdentifier = {" + assessment.AssessmentID.ToString() + "}", transaction: transaction);

                }

                // From here on the inserts match BulkInsert, except that each joins the
                // transaction.
                var attachments = model.Attachments.OrEmptyIfNull();
                foreach (var attachment in attachments)
                {
                    string attachmentSql = "INSERT INTO Attachment ";
                    attachmentSql += "( AssessmentID, AttachmentType, FileName, Description, DefaultImage, Active )";
                    attachmentSql += " VALUES ({" + attachment.AssessmentID + "}, '" + EscapeSqlText(attachment.AttachmentType) + "', '" + EscapeSqlText(attachment.FileName) + "', '" + EscapeSqlText(attachment.Description) + "', " + attachment.DefaultImage.ToString() + ",  True)";
                    attachmentSql += ";";
                    conn.Execute(attachmentSql, transaction: transaction);
                }

                var assessmentCalculations = model.CostAdjustments.OrEmptyIfNull();
                foreach (var assessmentCalculation in assessmentCalculations)
                {
                    var costCalculationSql = SQLFactory.BuildSQLInsertQuery(assessmentCalculation, "CostAdjustmentResult");
                    conn.Execute(costCalculationSql, transaction: transaction);
                }

                // As in BulkInsert, numbering runs across all adjustments in the model rather than
                // restarting per assessment.
                int zOrder = 1;
                var additionalCalculations = model.AdditionalAdjustments.OrEmptyIfNull();
                foreach (var additional in additionalCalculations)
                {
                    string AdditionalSql = "INSERT INTO AdditionalAdjustment ";
                    AdditionalSql += " ( AssessmentID, AdjustmentName, Quantity, UnitCost, TotalCost, zOrder )";
                    AdditionalSql += " VALUES ({" + additional.AssessmentID + "}, '" + EscapeSqlText(additional.AdjustmentName) + "', " + CheckIFNUll(additional.Quantity) + ", " + CheckIFNUll(additional.UnitCost) + ", " + CheckIFNUll(additional.TotalCost) + ", " + zOrder + " )";
                    AdditionalSql += ";";
                    conn.Execute(AdditionalSql, transaction: transaction);
                    zOrder++;
                }

                var percentCalculations = model.ElementPercentages.OrEmptyIfNull();
                foreach (var percentageCalculation in percentCalculations)
                {
                    var percentageCalculationSql = SQLFactory.BuildSQLInsertQuery(percentageCalculation, "ElementPercentage");
                    conn.Execute(percentageCalculationSql, transaction: transaction);
                }

                var customFieldsResults = model.CustomFieldsResults.OrEmptyIfNull();
                foreach (var customFieldsResult in customFieldsResults)
                {
                    var customFieldsResultSql = SQLFactory.BuildSQLInsertQuery(customFieldsResult, "CustomField_Results");
                    conn.Execute(customFieldsResultSql, transaction: transaction);
                }

                var shapes = model.Shapes.OrEmptyIfNull();
                foreach (var shape in shapes)
                {
                    string shapeSql = "INSERT INTO Shapes(ShapeType, PropertyID, DescriptionA, DescriptionB, DescriptionC, LengthA, LengthB, LengthC, LengthD, StoriesA, StoriesB, StoriesC, TotalSqFt, WidthA, WidthB, WidthC, WidthD) ";
                    shapeSql += "VALUES ('" + EscapeSqlText(shape.ShapeType) + "', {" + shape.PropertyID + "}, '" + EscapeSqlText(shape.DescriptionA) + "', '" + EscapeSqlText(shape.DescriptionB) + "', '" + EscapeSqlText(shape.DescriptionC) + "', " + CheckIFNUll(shape.LengthA) + ", " + CheckIFNUll(shape.LengthB) + ", " + CheckIFNUll(shape.LengthC) + ", " + CheckIFNUll(shape.LengthD) + ", " + CheckIFNUll(shape.StoriesA) + ", " + CheckIFNUll(shape.StoriesB) + ", " + CheckIFNUll(shape.StoriesC) + ", " + CheckIFNUll(shape.TotalSqFt) + ", " + CheckIFNUll(shape.WidthA) + ", " + CheckIFNUll(shape.WidthB) + ", " + CheckIFNUll(shape.WidthC) + ", " + CheckIFNUll(shape.WidthD) + ") ;";
                    conn.Execute(shapeSql, transaction: transaction);
                }



                // Reached only when every statement above has succeeded.
                transaction.Commit();
            }
        }

        /// <summary>
        /// Writes calculation results back to Assessment and replaces each assessment's cost
        /// adjustments, additional adjustments and element percentages, all in one transaction.
        /// Each calc item is handled fully (update, deletes, inserts) before the next. If an
        /// AssessmentID appears twice, only the second item's child rows remain.
        /// </summary>
        public void BulkUpdateCalcs(List<DataInputOutputModel> model)
        {
            using (OleDbConnection conn = new OleDbConnection(_ConnectionString))
            {
                conn.Open();
                OleDbTransaction transaction = conn.BeginTransaction();
                foreach (var calc in model)
                {

                    // Some results fill two columns: TotalReplacementCost goes to both
                    // TotalReplacementCost and ReplacementCost, and ComputedDamages goes to both
                    // ComputedDamages and TotalEstimatedDamages. BaseCost receives the
                    // per-square-foot base cost, DepreciationValue the depreciation percentage and
                    // DamageMessage the FinalAssessment text.
                    string assessmentSql = "UPDATE Assessment SET ";
                    assessmentSql += "Assessment.TotalAdjustments = " + CheckIFNUll(calc.TotalAdjustments) + ", Assessment.TotalReplacementCost =  " + CheckIFNUll(calc.TotalReplacementCost);
                    assessmentSql += ", Assessment.ReplacementCost =  " + CheckIFNUll(calc.TotalReplacementCost) + ", Assessment.ReplacementCostSqFt =  " + CheckIFNUll(calc.ReplacementCostPerSqFt) + ", ";
                    assessmentSql += "Assessment.ComputedActualCashValue =  " + CheckIFNUll(calc.ComputedActualCashValue) + ", Assessment.ComputedDamages =  " + CheckIFNUll(calc.ComputedDamages) + ", Assessment.TotalEstimatedDamages =  " + CheckIFNUll(calc.ComputedDamages);
                    assessmentSql += ", Assessment.PercentDamage =  " + CheckIFNUll(calc.PercentDamaged) + ", Assessment.BaseCost = " + CheckIFNUll(calc.BaseCostPerSqFt);
                    assessmentSql += ", Assessment.TaxAssessedValue =  " + CheckIFNUll(calc.TaxAssessedValue) + ", Assessment.RepairReconstructPercent =  " + CheckIFNUll(calc.RepairReconPercentage);
                    assessmentSql += ", Assessment.DamageMessage = '" + EscapeSqlText(calc.FinalAssessment) + "', Assessment.DepreciationValue = " + CheckIFNUll(calc.DepreciationPercentage);
                    assessmentSql += " WHERE(Assessment.AssessmentID ={" + calc.AssessmentID.ToString() + "})";
                    conn.Execute(assessmentSql, transaction: transaction);


                    // Deleting before reinserting keeps a repeated save from duplicating rows.
                    // Attachment and CustomField_Results are left untouched on this path.
                    conn.Execute("Delete * From CostAdjustmentResult Where AssessmentID = {" + calc.AssessmentID.ToString() + "}", transaction: transaction);
                    conn.Execute("Delete * From AdditionalAdjustment Where AssessmentID = {" + calc.AssessmentID.ToString() + "}", transaction: transaction);
                    conn.Execute("Delete * From ElementPercentage Where AssessmentID = {" + calc.AssessmentID.ToString() + "}", transaction: transaction);

                    var assessmentCalculations = calc.CostAdjustments.OrEmptyIfNull();
                    foreach (var assessmentCalculation in assessmentCalculations)
                    {
                        // Child rows take the AssessmentID of the enclosing calc, not any ID
                        // carried by the item itself.
                        var costCalculationSql = "INSERT INTO CostAdjustmentResult ( CostAdjustmentLookupID, AssessmentID, Quantity, UnitCost, TotalCost ) ";
                        costCalculationSql += "VALUES( " + assessmentCalculation.CostAdjustmentLookupID + ", {" + calc.AssessmentID + "}, " + CheckIFNUll(assessmentCalculation.Quantity) + ", " + CheckIFNUll(assessmentCalculation.UnitCost) + "," + CheckIFNUll(assessmentCalculation.TotalCost) + ") ";
                        conn.Execute(costCalculationSql, transaction: transaction);
                    }

                    // Reset for each calc, so each assessment's additional adjustments are
                    // numbered 1, 2, 3 in list order.
                    int zOrder = 1;
                    var additionalCalculations = calc.AdditionalAdjustments.OrEmptyIfNull();
                    foreach (var additional in additionalCalculations)
                    {
                        string AdditionalSql = "INSERT INTO AdditionalAdjustment ";
                        AdditionalSql += " ( AssessmentID, AdjustmentName, Quantity, UnitCost, TotalCost, zOrder )";
                        AdditionalSql += " VALUES ({" + calc.AssessmentID + "}, '" + EscapeSqlText(additional.AdjustmentName) + "', " + CheckIFNUll(additional.Quantity) + ", " + CheckIFNUll(additional.UnitCost) + ", " + CheckIFNUll(additional.TotalCost) + ", " + zOrder + " )";
                        AdditionalSql += ";";
                        conn.Execute(AdditionalSql, transaction: transaction);
                        zOrder++;
                    }

                    var percentCalculations = calc.ElementPercentages.OrEmptyIfNull();
                    foreach (var percentageCalculation in percentCalculations)
                    {

                        var percentageCalculationSql = "INSERT INTO ElementPercentage ";
                        percentageCalculationSql += " (ElementID, AssessmentID, CalcID, ElementName, UserDamage, ElementPercentage, ItemCost, DamageValues )";
                        // Each element row gets a new GUID as its ElementID, so IDs change on
                        // every save. UserDamage takes PercentDamaged, ElementPercentage takes
                        // Percentage and DamageValues takes DamagedValue.
                        percentageCalculationSql += " VALUES ( {" + Guid.NewGuid().ToString() + "}, {" +  calc.AssessmentID + "}, " + CheckIFNUll(percentageCalculation.CalcID) + ", '" + EscapeSqlText(percentageCalculation.ElementName) + "', " + CheckIFNUll(percentageCalculation.PercentDamaged) + ", " + CheckIFNUll(percentageCalculation.Percentage) + ", " + CheckIFNUll(percentageCalculation.ItemCost) + ", " + CheckIFNUll(percentageCalculation.DamagedValue) + " )";
                        percentageCalculationSql += ";";
                        conn.Execute(percentageCalculationSql, transaction: transaction);
                    }
                }



                transaction.Commit();
            }
        }

        /// <summary>
        /// Formats a value as an unquoted SQL literal: null becomes NULL, and anything else becomes
        /// its invariant-culture text. So 1234.5 stays 1234.5 rather than 1234,5 on a machine using
        /// comma decimals. Strings are not quoted here, which is why callers use it for numeric
        /// columns.
        /// </summary>
        private string CheckIFNUll(object value)
        {
            if (value == null) return "NULL";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Prepares text to sit between single quotes by doubling each quote, so it's becomes
        /// it''s. A null becomes an empty string, so the column receives '' rather than NULL.
        /// </summary>
        private string EscapeSqlText(object value)
        {
            if (value == null) return "";
            return value.ToString().Replace("'", "''");
        }

        public IEnumerable<GeoFileModel> GetGeoFileData()
        {

            // Returns one row per assessment where both the property and the assessment are
            // active. The right join keeps rows with no county match, leaving County null. Address
            // and OwnersName join two fields with + and a space; with + on text in this dialect, a
            // null part makes the whole combined value null.
            string sql = " SELECT Property.PropertyID, Assessment.AssessmentID, StructureTypeID as StructureType, Assessment.Active, [StreetNumber]+' '+[StreetName] AS Address, Assessment.DateofInspection, [OwnerFirstName]+' '+[OwnerLastName] AS OwnersName, Assessment.PercentDamage, Assessment.InspectorName, Property.City, Property.NFIPCID, Property.NFIPCommunityName, Property.FIRMPanelNumber, Property.ParcelNumber, Property.LotNumber, Property.ZipCode, County.County, Property.Latitude, Property.Longitude ";
            sql += " FROM County RIGHT JOIN(Property INNER JOIN Assessment ON Property.PropertyID = Assessment.PropertyID) ON County.CountyID = Property.CountyID ";
            sql += " WHERE(((Property.Active) = True) AND((Assessment.Active) = True)); ";
            using (OleDbConnection conn = new OleDbConnection(_ConnectionString))
            {
                conn.Open();
                // Buffered by Dapper's default, so the rows are read before the using block
                // disposes the connection.
                return conn.Query<GeoFileModel>(sql);

            }


        }
    }
}
