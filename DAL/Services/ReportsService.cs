/*
 * Builds read-only SQL queries for property and damage-assessment reports, runs them and returns
 * the rows as ADO.NET DataSets. Each public report method joins a fixed SELECT list, a nested join
 * tree and a WHERE clause into one string, then passes it to one of two private runners. Those
 * runners open an OleDb connection from the connection string stored by the constructor, fill a
 * DataSet and close the connection. Methods for a single assessment insert the id as a braced GUID
 * literal produced by FormatAssessmentId. The community, summary and percent-damaged methods
 * append a WHERE fragment built by the caller and then cut the last four characters off the
 * finished query. The residential and non-residential community SQL builders are public, so the
 * combined report can run both queries on one connection and merge their rows.
 */
namespace DAL.Services
{
    using System;
    using System.Data;
    using System.Data.OleDb;
    using System.Linq;

    public class ReportsService
    {
        /// <summary>
        /// Set once per instance and only read afterwards. Every query opens a new connection with
        /// it, so no connection outlives a single method call.
        /// </summary>
        private string _ConnectionString;
        /// <summary>
        /// Reads the connection string once. A later change to the value ConnectionStringService
        /// returns does not reach an instance that already exists.
        /// </summary>
        public ReportsService()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString();
        }

        /// <summary>
        /// Turns caller text into the hyphenated 8-4-4-4-12 hex form that Guid.ToString produces. A
        /// braced, parenthesised or upper-case id comes back lower-case with no braces, ready for
        /// callers to wrap in "{" and "}". Null, empty or unparsable input falls back to
        /// Guid.Empty's text, so the braces in every id clause always hold a well-formed GUID and
        /// never raw caller text.
        /// </summary>
        private static string FormatAssessmentId(string assessmentId)
        {
            Guid id;
            return Guid.TryParse(assessmentId, out id) ? id.ToString() : Guid.Empty.ToString();
        }

        /// <summary>
        /// Runs one query on its own connection and returns a new DataSet. Fill places the result
        /// in a table named "Table", which is the only table callers get back. If Open or Fill
        /// throws, the exception propagates after the using blocks have disposed the adapter,
        /// command and connection.
        /// </summary>
        private DataSet GetDataSetForQuery(string query)
        {
            DataSet series = new DataSet();
            using (OleDbConnection conn = new OleDbConnection(_ConnectionString))
            {
                conn.Open();
                using (OleDbCommand cmd = new OleDbCommand(query, conn))
                {
                    using (OleDbDataAdapter adp = new OleDbDataAdapter(cmd))
                    {
                        adp.Fill(series);
                    }
                }

                conn.Close();
            }
            return series;
        }

        /// <summary>
        /// Runs two queries one after the other on a single open connection, so the connection is
        /// opened only once for both result sets. Each query fills its own DataSet.
        /// </summary>
        private DataSet GetDataSetForQueries(string firstQuery, string secondQuery)
        {
            DataSet series = new DataSet();
            // A separate DataSet keeps the second Fill from mixing into the first table while the
            // connection is open. Each adapter names its table "Table", and Merge below uses that
            // shared name.
            DataSet series2 = new DataSet();
            using (OleDbConnection conn = new OleDbConnection(_ConnectionString))
            {
                conn.Open();
                using (OleDbCommand cmd = new OleDbCommand(firstQuery, conn))
                {
                    using (OleDbDataAdapter adp = new OleDbDataAdapter(cmd))
                    {
                        adp.Fill(series);
                    }
                }
                using (OleDbCommand cmd = new OleDbCommand(secondQuery, conn))
                {
                    using (OleDbDataAdapter adp = new OleDbDataAdapter(cmd))
                    {
                        adp.Fill(series2);
                    }
                }

                conn.Close();
            }
            // Merge works only on the in-memory tables, so it can run after the connection is
            // disposed. It matches the two tables by the shared name "Table" and matches their
            // columns by name, not by position. With no primary key, the second query's rows are
            // appended after the first's. A column that only the second query returns is added,
            // and it is null for the first query's rows.
            series.Merge(series2);
            return series;
        }

        /// <summary>
        /// Returns the full residential detail for one assessment. This covers owner and mailing
        /// address, construction lookups (residence type, foundation, superstructure, roof,
        /// exterior finish, HVAC, stories, quality), flood-map data and every valuation and damage
        /// figure. Only the assessment id and the two Active flags filter the rows; no
        /// StructureTypeID is checked.
        /// </summary>
        public DataSet GetDetailResReport(string assessmentId)
        {
            var query = @"SELECT Property.PropertyID, Property.Subdivision, Property.ParcelNumber, Property.LotNumber, Property.FirstFloorElevation, Property.Datum, 
Property.NFIPCID, Property.NFIPCommunityName, Property.Latitude, Property.Longitude, Property.OwnerFirstName, Property.OwnerLastName, Property.StreetNumber, Property.StreetName, 
StreetSuffix.LookupFieldName AS StreetSuffix, Property.City, County.County, State.State, Property.ZipCode, Property.PhoneNumber, Property.MailingOwnerFirstName, Property.MailingOwnerLastName, 
Property.MailingStreetNumber, Property.MailingStreetName, MailingStreetSuffix.LookupFieldName AS MailingStreetSuffix, MailingCounty.County AS MailingCounty, MailingCity, MailingState.State AS MailingState, 
Property.MailingZipCode, Property.MailingPhoneNumber, Property.MailingCareOf, Property.YearOfConstruction, Property.StructureInformation, Assessment.DateDamageOccurred, CauseOfDamage.LookupFieldName AS CauseOfDamage, 
Assessment.DamageMessage, Assessment.DurationOfFlood, DurationofFlood.LookupFieldName AS DurationUnits, ResidenceType.LookupFieldName AS ResidenceType, Foundation.LookupFieldName AS Foundation, SuperStructure.LookupFieldName AS Superstructure, 
RoofCovering.LookupFieldName AS RoofCovering, ExteriorFinish.LookupFieldName AS ExteriorFinish, HVAC.LookupFieldName AS HVAC, StoryType.LookupFieldName AS Story, Assessment.DepreciationExplanation, 
Assessment.DateofInspection, Assessment.DepthOfFlood, Assessment.DepthOfFloodAboveFFE, Assessment.InspectorName, Assessment.InspectorPhoneNumber, StructureQuality.LookupFieldName AS Quality, Property.FIRMPanelNumber, Property.PanelSuffix, 
Property.FIRMPanelDate, FirmZone.LookupFieldName AS FirmZone, Property.BFE, Assessment.TotalAdjustments, Assessment.BaseCost, Assessment.ReplacementCostSqFt, RegFloodway.LookupFieldName AS RegulatoryFloodway, Property.CommunityInformation, Property.SquareFootage, 
Assessment.GeographicAdjustment, DepreciationRating.LookupFieldName AS DepreciationDetermination, Assessment.DepreciationValue, Assessment.CostData, Assessment.CostDataDate, Assessment.ComputedActualCashValue, ValueofBuilding.LookupFieldName AS BasisValue, 
CostOfRepairs.LookupFieldName AS BasisCost, Assessment.PercentDamage, UndeterminedDamage.LookupFieldName AS UndeterminedDamage, Assessment.ReplacementCost, Assessment.ComputedDamages, Assessment.RepairReconstructPercent, 
Assessment.TotalReplacementCost, Assessment.TotalEstimatedDamages, Assessment.MarketAppraisal, Assessment.TaxAssessedValue, Assessment.FactorAdjustment, Assessment.ContractorEstimate, Assessment.CommunityEstimate, Assessment.ExistingImprovementPercent";
            // Property sits at the centre of the left-hand tree. Each lookup and address table is
            // either RIGHT JOINed toward Property or LEFT JOINed away from it, so an unmatched ID
            // leaves that column null instead of dropping the property. The one Lookup table is
            // joined once per coded column under its own alias, and each alias turns one ID into
            // its LookupFieldName. The INNER JOIN keeps only properties that have an assessment.
            // RoofCovering is attached last, to the whole result.
            query += @" FROM ((State RIGHT JOIN (County RIGHT JOIN ((((Lookup AS ExteriorFinish RIGHT JOIN (((Lookup AS ResidenceType RIGHT JOIN (Lookup AS StructureQuality RIGHT JOIN (Lookup AS StoryType RIGHT JOIN ((County AS MailingCounty RIGHT JOIN (State AS MailingState RIGHT JOIN (Property LEFT JOIN Lookup AS StreetSuffix ON Property.StreetSuffixID = StreetSuffix.LookupID) ON MailingState.StateID = Property.MailingStateID) ON MailingCounty.CountyID = Property.MailingCountyID) LEFT JOIN Lookup AS MailingStreetSuffix ON Property.MailingStreetSuffixID = MailingStreetSuffix.LookupID) ON StoryType.LookupID = Property.StoryTypeID) ON StructureQuality.LookupID = Property.StructureQualityID) ON ResidenceType.LookupID = Property.ResidenceTypeID) LEFT JOIN Lookup AS Foundation ON Property.FoundationTypeID = Foundation.LookupID) LEFT JOIN Lookup AS SuperStructure ON Property.SuperStructureTypeID = SuperStructure.LookupID) ON ExteriorFinish.LookupID = Property.ExteriorFinishTypeID) LEFT JOIN Lookup AS HVAC ON Property.HVACTypeID = HVAC.LookupID) LEFT JOIN Lookup AS RegFloodway ON Property.RegulatoryFloodway = RegFloodway.LookupID) LEFT JOIN Lookup AS FirmZone ON Property.FIRMZone = FirmZone.LookupID) ON County.CountyID = Property.CountyID) ON State.StateID = Property.StateID) INNER JOIN ((((((Assessment LEFT JOIN Lookup AS CauseOfDamage ON Assessment.CauseofDamageID = CauseOfDamage.LookupID) LEFT JOIN Lookup AS DurationofFlood ON Assessment.DurationOfFloodUnitsID = DurationofFlood.LookupID) LEFT JOIN Lookup AS DepreciationRating ON Assessment.DepreciationRatingID = DepreciationRating.LookupID) LEFT JOIN Lookup AS ValueofBuilding ON Assessment.ValueOfBuildingID = ValueofBuilding.LookupID) LEFT JOIN Lookup AS CostOfRepairs ON Assessment.CostOfRepairsID = CostOfRepairs.LookupID) LEFT JOIN Lookup AS UndeterminedDamage ON Assessment.UndeterminedDamageTypeID = UndeterminedDamage.LookupID) ON Property.PropertyID = Assessment.PropertyID) LEFT JOIN Lookup AS RoofCovering ON Property.RoofCoveringTypeID = RoofCovering.LookupID";
            // Both Active flags must be true. The id goes in as a braced GUID literal built by
            // FormatAssessmentId.
            query += @" WHERE (Property.Active = true AND Assessment.Active = true) AND Assessment.AssessmentID = {" + FormatAssessmentId(assessmentId) + "}";

            return GetDataSetForQuery(query);
        }

        /// <summary>
        /// Non-residential counterpart of GetDetailResReport with the same filter. It replaces the
        /// residence type, foundation, superstructure, exterior finish and HVAC lookups with
        /// StructureUse, Sprinkler and Conveyance. It returns the story lookup as Stories rather
        /// than Story.
        /// </summary>
        public DataSet GetDetailNonResReport(string assessmentId)
        {
            var query = @"SELECT Property.PropertyID, Property.Subdivision, Property.ParcelNumber, Property.LotNumber, Property.FirstFloorElevation, Property.Datum, 
Property.NFIPCID, Property.NFIPCommunityName, Property.Latitude, Property.Longitude, Property.OwnerFirstName, Property.OwnerLastName, Property.StreetNumber, Property.StreetName, 
StreetSuffix.LookupFieldName AS StreetSuffix, Property.City, County.County, State.State, Property.ZipCode, Property.PhoneNumber, Property.MailingOwnerFirstName, Property.MailingOwnerLastName, 
Property.MailingStreetNumber, Property.MailingStreetName, MailingStreetSuffix.LookupFieldName AS MailingStreetSuffix, MailingCounty.County AS MailingCounty, MailingCity, MailingState.State AS MailingState, 
Property.MailingZipCode, Property.MailingPhoneNumber, Property.MailingCareOf, Property.YearOfConstruction, Property.StructureInformation, Assessment.DateDamageOccurred, CauseOfDamage.LookupFieldName AS CauseOfDamage, 
Assessment.DamageMessage, Assessment.DurationOfFlood, DurationofFlood.LookupFieldName AS DurationUnits, StructureUse.LookupFieldName AS StructureUse, RoofCovering.LookupFieldName AS RoofCovering, 
StoryType.LookupFieldName AS Stories, Sprinkler.LookupFieldName AS Sprinkler, Conveyance.LookupFieldName AS Conveyance, Assessment.DateofInspection, Assessment.DepthOfFlood, 
Assessment.DepthOfFloodAboveFFE, Assessment.DepreciationExplanation, Assessment.InspectorName, Assessment.InspectorPhoneNumber, StructureQuality.LookupFieldName AS Quality, Property.FIRMPanelNumber, 
Property.PanelSuffix, Property.FIRMPanelDate, FirmZone.LookupFieldName AS FirmZone, Property.BFE, RegFloodway.LookupFieldName AS RegulatoryFloodway, Property.CommunityInformation, Assessment.TotalAdjustments, 
Assessment.BaseCost, Assessment.ReplacementCostSqFt, Property.SquareFootage, Assessment.GeographicAdjustment, DepreciationRating.LookupFieldName AS DepreciationDetermination, Assessment.DepreciationValue, Assessment.CostData, Assessment.CostDataDate, 
Assessment.ComputedActualCashValue, ValueofBuilding.LookupFieldName AS BasisValue, CostOfRepairs.LookupFieldName AS BasisCost, Assessment.PercentDamage, UndeterminedDamage.LookupFieldName AS UndeterminedDamage, 
Assessment.ReplacementCost, Assessment.ComputedDamages, Assessment.RepairReconstructPercent, Assessment.TotalReplacementCost, Assessment.TotalEstimatedDamages, Assessment.MarketAppraisal, Assessment.TaxAssessedValue, 
Assessment.FactorAdjustment, Assessment.ContractorEstimate, Assessment.CommunityEstimate, Assessment.ExistingImprovementPercent";
            // Same outer shape as the residential tree. Sprinkler and Conveyance match
            // Property.SprinklerSystem and Property.Conveyance directly against LookupID.
            query += @" FROM ((State RIGHT JOIN (County RIGHT JOIN ((((((Lookup AS StructureQuality RIGHT JOIN (Lookup AS StoryType RIGHT JOIN ((County AS MailingCounty RIGHT JOIN (State AS MailingState RIGHT JOIN (Property LEFT JOIN Lookup AS StreetSuffix ON Property.StreetSuffixID = StreetSuffix.LookupID) ON MailingState.StateID = Property.MailingStateID) ON MailingCounty.CountyID = Property.MailingCountyID) LEFT JOIN Lookup AS MailingStreetSuffix ON Property.MailingStreetSuffixID = MailingStreetSuffix.LookupID) ON StoryType.LookupID = Property.StoryTypeID) ON StructureQuality.LookupID = Property.StructureQualityID) LEFT JOIN Lookup AS RegFloodway ON Property.RegulatoryFloodway = RegFloodway.LookupID) LEFT JOIN Lookup AS FirmZone ON Property.FIRMZone = FirmZone.LookupID) LEFT JOIN Lookup AS StructureUse ON Property.StructureUseID = StructureUse.LookupID) LEFT JOIN Lookup AS Sprinkler ON Property.SprinklerSystem = Sprinkler.LookupID) LEFT JOIN Lookup AS Conveyance ON Property.Conveyance = Conveyance.LookupID) ON County.CountyID = Property.CountyID) ON State.StateID = Property.StateID) INNER JOIN ((((((Assessment LEFT JOIN Lookup AS CauseOfDamage ON Assessment.CauseofDamageID = CauseOfDamage.LookupID) LEFT JOIN Lookup AS DurationofFlood ON Assessment.DurationOfFloodUnitsID = DurationofFlood.LookupID) LEFT JOIN Lookup AS DepreciationRating ON Assessment.DepreciationRatingID = DepreciationRating.LookupID) LEFT JOIN Lookup AS ValueofBuilding ON Assessment.ValueOfBuildingID = ValueofBuilding.LookupID) LEFT JOIN Lookup AS CostOfRepairs ON Assessment.CostOfRepairsID = CostOfRepairs.LookupID) LEFT JOIN Lookup AS UndeterminedDamage ON Assessment.UndeterminedDamageTypeID = UndeterminedDamage.LookupID) ON Property.PropertyID = Assessment.PropertyID) LEFT JOIN Lookup AS RoofCovering ON Property.RoofCoveringTypeID = RoofCovering.LookupID";
            query += @" WHERE (Property.Active = true AND Assessment.Active = true) AND Assessment.AssessmentID = {" + FormatAssessmentId(assessmentId) + "}";

            return GetDataSetForQuery(query);
        }

        /// <summary>
        /// Builds both community queries from the same sqlWhere, so the fragment must be valid for
        /// both. The result is one table holding the residential rows followed by the
        /// non-residential rows. The non-residential query returns StructureUse under the alias
        /// ResidenceType and lists some columns in another order. Because Merge matches columns by
        /// name, both row sets line up under the same headers.
        /// </summary>
        public DataSet GetBothCommunityReports(string sqlWhere)
        {
            var firstQuery = GetCommunityResSql(sqlWhere);
            var secondQuery = GetCommunityNonResSql(sqlWhere);

            return GetDataSetForQueries(firstQuery, secondQuery);
        }

        /// <summary>
        /// Runs only the residential community query.
        /// </summary>
        public DataSet GetCommunityResReports(string sqlWhere)
        {
            var query = GetCommunityResSql(sqlWhere);

            return GetDataSetForQuery(query);
        }

        /// <summary>
        /// Runs only the non-residential community query.
        /// </summary>
        public DataSet GetCommunityNonResReports(string sqlWhere)
        {
            var query = GetCommunityNonResSql(sqlWhere);

            return GetDataSetForQuery(query);
        }

        /// <summary>
        /// Has two modes. A non-blank assessmentId selects that one assessment and ignores
        /// sqlWhere, including the StructureTypeID test. Otherwise rows are limited to
        /// StructureTypeID 1 and the caller's fragment. With both arguments left at their empty
        /// defaults, the second branch runs with an empty fragment.
        /// </summary>
        public DataSet GetSummaryResReports(string sqlWhere = "", string assessmentId = "")
        {
            var query = @"SELECT Property.PropertyID, Property.Subdivision, Property.ParcelNumber, Property.LotNumber, Property.FirstFloorElevation, Property.Datum, 
Property.NFIPCID, Property.NFIPCommunityName, Property.Latitude, Property.Longitude, Property.OwnerFirstName, Property.OwnerLastName, Property.StreetNumber, Property.StreetName, 
StreetSuffix.LookupFieldName AS StreetSuffix, Property.City, County.County, State.State, Property.ZipCode, Property.PhoneNumber, Property.YearOfConstruction, 
ResidenceType.LookupFieldName AS ResidenceType, StructureQuality.LookupFieldName AS StructureQuality, Assessment.DateofInspection, Assessment.DamageMessage,
Assessment.InspectorName, Assessment.InspectorPhoneNumber, Assessment.DateDamageOccurred, CauseOfDamage.LookupFieldName AS CauseOfDamage, Assessment.DurationOfFlood, 
DurationUnits.LookupFieldName AS DurationUnits, Assessment.DepthOfFloodAboveFFE, Property.StructureInformation, Property.FIRMPanelNumber, Property.PanelSuffix, Property.FIRMPanelDate, 
FirmZoneLookup.LookupFieldName AS FirmZone, Property.BFE, RegulatoryFloodway.LookupFieldName AS RegulatoryFloodway, 
Assessment.DepreciationValue, ValueofBuilding.LookupFieldName AS BasisValue, CostOfRepairs.LookupFieldName AS BasisCost, Assessment.ComputedActualCashValue, Assessment.ComputedDamages, 
Assessment.DepreciationExplanation, Assessment.RepairReconstructPercent, Assessment.PercentDamage, Assessment.ExistingImprovementPercent, Assessment.MarketAppraisal, Assessment.TaxAssessedValue, 
Assessment.FactorAdjustment, Assessment.ContractorEstimate, Assessment.CommunityEstimate,  Assessment.ReplacementCost, Attachment.FileName, Attachment.DefaultImage";
            // Attachment is LEFT JOINed to Assessment, so an assessment with several attachments
            // produces one joined row per attachment before the WHERE filters them.
            // DepreciationRating is joined but none of its columns are selected.
            query += @" FROM (State RIGHT JOIN (County RIGHT JOIN (((Lookup AS ResidenceType RIGHT JOIN (Lookup AS StructureQuality RIGHT JOIN (Property LEFT JOIN Lookup AS StreetSuffix ON Property.StreetSuffixID = StreetSuffix.LookupID) ON StructureQuality.LookupID = Property.StructureQualityID) ON ResidenceType.LookupID = Property.ResidenceTypeID) LEFT JOIN Lookup AS RegulatoryFloodway ON Property.RegulatoryFloodway = RegulatoryFloodway.LookupID) LEFT JOIN Lookup AS FirmZoneLookup ON Property.FIRMZone = FirmZoneLookup.LookupID) ON County.CountyID = Property.CountyID) ON State.StateID = Property.StateID) INNER JOIN (((Lookup AS DurationUnits RIGHT JOIN (Lookup AS CostOfRepairs RIGHT JOIN ((Assessment LEFT JOIN Lookup AS ValueofBuilding ON Assessment.ValueOfBuildingID = ValueofBuilding.LookupID ) LEFT JOIN Attachment ON Assessment.AssessmentID = Attachment.AssessmentID) ON CostOfRepairs.LookupID = Assessment.CostOfRepairsID) ON DurationUnits.LookupID = Assessment.DurationOfFloodUnitsID) LEFT JOIN Lookup AS DepreciationRating ON Assessment.DepreciationRatingID = DepreciationRating.LookupID) LEFT JOIN Lookup AS CauseOfDamage ON Assessment.CauseofDamageID = CauseOfDamage.LookupID) ON Property.PropertyID = Assessment.PropertyID";

            if (!String.IsNullOrWhiteSpace(assessmentId))
            {
                // The DefaultImage test keeps rows whose attachment is marked default, plus rows
                // where DefaultImage is null, which includes assessments with no attachment. An
                // assessment whose attachments are all non-default returns no row. One with two
                // default images returns two rows.
                query += @" WHERE (Property.Active = true AND Assessment.Active = true) AND (Attachment.DefaultImage OR Attachment.DefaultImage IS NULL) AND Assessment.AssessmentID = {" + FormatAssessmentId(assessmentId) + "}";
            }
            else
            {
                query += @" WHERE Property.StructureTypeID = 1 AND (Property.Active = true AND Assessment.Active = true) AND (Attachment.DefaultImage OR Attachment.DefaultImage IS NULL) AND ";
                query += sqlWhere;
                // Cuts the last four characters off the whole query. Trace with an empty sqlWhere:
                // the query ends "IS NULL) AND ", so "AND " is removed and a valid WHERE remains.
                // Trace with "County.County = 'X' AND ": the fragment's own trailing "AND " is
                // removed instead. So any non-empty fragment must end in exactly four characters
                // of connector.
                query = query.Substring(0, query.Length - 4);
            }

            return GetDataSetForQuery(query);
        }

        /// <summary>
        /// Same two modes as GetSummaryResReports. The second branch restricts to StructureTypeID
        /// 2, and the select returns the StructureUse lookup in place of ResidenceType.
        /// </summary>
        public DataSet GetSummaryNonResReports(string sqlWhere = "", string assessmentId = "")
        {
            var query = @"SELECT Property.PropertyID, Property.Subdivision, Property.ParcelNumber, Property.LotNumber, Property.FirstFloorElevation, Property.Datum, 
Property.NFIPCID, Property.NFIPCommunityName, Property.Latitude, Property.Longitude, Property.OwnerFirstName, Property.OwnerLastName, Property.StreetNumber, Property.StreetName, 
StreetSuffix.LookupFieldName AS StreetSuffix, Property.City, County.County, State.State, Property.ZipCode, Property.PhoneNumber, Property.YearOfConstruction, 
StructureUse.LookupFieldName AS StructureUse, StructureQuality.LookupFieldName AS StructureQuality, Assessment.DamageMessage, Assessment.DateofInspection, Assessment.InspectorName, 
Assessment.InspectorPhoneNumber, Assessment.DateDamageOccurred, CauseOfDamage.LookupFieldName AS CauseOfDamage, Assessment.DurationOfFlood, DurationUnits.LookupFieldName AS DurationUnits, 
Assessment.DepthOfFloodAboveFFE, Property.StructureInformation, Property.FIRMPanelNumber, Property.PanelSuffix, Property.FIRMPanelDate, FIRMZone.LookupFieldName AS FirmZone, Property.BFE, 
RegulatoryFloodway.LookupFieldName AS RegulatoryFloodway, 
Assessment.DepreciationValue, Assessment.DepreciationExplanation, ValueofBuilding.LookupFieldName AS BasisValue, CostOfRepairs.LookupFieldName AS BasisCost, Assessment.ComputedActualCashValue,
Assessment.ComputedDamages, Assessment.RepairReconstructPercent, Assessment.PercentDamage, Assessment.ExistingImprovementPercent, Assessment.MarketAppraisal, Assessment.TaxAssessedValue, 
Assessment.FactorAdjustment, Assessment.ContractorEstimate, Assessment.CommunityEstimate,  Assessment.ReplacementCost, Attachment.FileName, Attachment.DefaultImage";
            // The FIRMZone lookup is LEFT JOINed at the outermost level here. In the residential
            // tree it is joined inside the Property side.
            query += @" FROM ((State RIGHT JOIN (County RIGHT JOIN (Lookup AS StructureUse RIGHT JOIN ((Lookup AS StructureQuality RIGHT JOIN (Property LEFT JOIN Lookup AS StreetSuffix ON Property.StreetSuffixID = StreetSuffix.LookupID) ON StructureQuality.LookupID = Property.StructureQualityID) LEFT JOIN Lookup AS RegulatoryFloodway ON Property.RegulatoryFloodway = RegulatoryFloodway.LookupID) ON StructureUse.LookupID = Property.StructureUseID) ON County.CountyID = Property.CountyID) ON State.StateID = Property.StateID) INNER JOIN (((Lookup AS DurationUnits RIGHT JOIN (Lookup AS CostOfRepairs RIGHT JOIN ((Assessment LEFT JOIN Lookup AS ValueofBuilding ON Assessment.ValueOfBuildingID = ValueofBuilding.LookupID) LEFT JOIN Attachment ON Assessment.AssessmentID = Attachment.AssessmentID) ON CostOfRepairs.LookupID = Assessment.CostOfRepairsID) ON DurationUnits.LookupID = Assessment.DurationOfFloodUnitsID) LEFT JOIN Lookup AS DepreciationRating ON Assessment.DepreciationRatingID = DepreciationRating.LookupID) LEFT JOIN Lookup AS CauseOfDamage ON Assessment.CauseofDamageID = CauseOfDamage.LookupID) ON Property.PropertyID = Assessment.PropertyID) LEFT JOIN Lookup AS FIRMZone ON Property.FIRMZone = FIRMZone.LookupID";

            if (!String.IsNullOrWhiteSpace(assessmentId))
            {
                query += @" WHERE (Property.Active = true AND Assessment.Active = true) AND (Attachment.DefaultImage OR Attachment.DefaultImage IS NULL) AND Assessment.AssessmentID = {" + FormatAssessmentId(assessmentId) + "}";
            }
            else
            {
                query += @" WHERE Property.StructureTypeID = 2 AND (Property.Active = true AND Assessment.Active = true) AND (Attachment.DefaultImage OR Attachment.DefaultImage IS NULL) AND ";
                query += sqlWhere;
                // Removes the same four trailing characters as the residential summary, so
                // sqlWhere follows the same ending rule.
                query = query.Substring(0, query.Length - 4);
            }

            return GetDataSetForQuery(query);
        }

        /// <summary>
        /// Lists percent damage with address, owner and attachment columns. There is no
        /// StructureTypeID test, so both kinds of structure appear in one table, filtered only by
        /// the Active flags, the DefaultImage test and sqlWhere.
        /// </summary>
        public DataSet GetPercentDamagedReports(string sqlWhere)
        {
            var query = @"SELECT Property.PropertyID, Property.NFIPCID, Property.NFIPCommunityName, Assessment.AssessmentID, Assessment.DepreciationExplanation, 
Property.StreetNumber, Property.StreetName, StreetSuffix.LookupFieldName AS StreetSuffix, Property.City, State.State, County.County, Property.ZipCode, Property.OwnerFirstName, 
Property.OwnerLastName, Assessment.DateofInspection, Assessment.PercentDamage, Attachment.FileName, Attachment.DefaultImage";
            query += @" FROM County RIGHT JOIN ((State RIGHT JOIN (Property LEFT JOIN Lookup AS StreetSuffix ON Property.StreetSuffixID = StreetSuffix.LookupID) ON State.StateID = Property.StateID) 
INNER JOIN (Assessment LEFT JOIN Attachment ON Assessment.AssessmentID = Attachment.AssessmentID) ON Property.PropertyID = Assessment.PropertyID) ON County.CountyID = Property.CountyID";

            // This fixed clause ends in "AND" with no trailing space, and sqlWhere is appended
            // directly after it. With an empty fragment, the four characters trimmed are " AND". A
            // non-empty fragment loses its own last four characters instead.
            query += @" WHERE (Property.Active = true AND Assessment.Active = true) AND (Attachment.DefaultImage OR Attachment.DefaultImage IS NULL) AND";
            query += sqlWhere;
            query = query.Substring(0, query.Length - 4);

            return GetDataSetForQuery(query);
        }

        /// <summary>
        /// Returns SQL text without running it, so that GetCommunityResReports and
        /// GetBothCommunityReports can share it. Rows are limited to StructureTypeID 1, and
        /// sqlWhere follows the four-character trimming rule. With an empty fragment, the trimmed
        /// "AND " is the one that follows the StructureTypeID test.
        /// </summary>
        public string GetCommunityResSql(string sqlWhere)
        {
            var query = @"SELECT Property.PropertyID, Property.NFIPCID, Property.NFIPCommunityName, Assessment.DepreciationExplanation, Property.StreetNumber, Property.StreetName, 
StreetSuffix.LookupFieldName AS StreetSuffix, County.County, Property.City, State.State, Property.ZipCode, Assessment.AssessmentID, Assessment.DateofInspection, 
Property.OwnerFirstName, Property.OwnerLastName, ValueofBuilding.LookupFieldName AS BasisValue, CostOfRepairs.LookupFieldName AS BasisCost, Assessment.ComputedActualCashValue, 
Assessment.FactorAdjustment, ResidenceType.LookupFieldName AS ResidenceType, Assessment.PercentDamage, Assessment.ComputedDamages, Assessment.MarketAppraisal, Assessment.TaxAssessedValue, 
Assessment.FactorAdjustment, Assessment.ContractorEstimate, Assessment.CommunityEstimate, Attachment.FileName, Attachment.DefaultImage";
            // County, State, the residence-type lookup and the street-suffix lookup all keep every
            // Property row. The INNER JOIN drops properties that have no assessment. CostOfRepairs
            // is RIGHT JOINed onto Assessment, so assessments without a cost-of-repairs ID are
            // kept.
            query += @" FROM County RIGHT JOIN ((State RIGHT JOIN ((Property LEFT JOIN Lookup AS ResidenceType ON Property.ResidenceTypeID = ResidenceType.LookupID) LEFT JOIN Lookup AS StreetSuffix 
ON Property.StreetSuffixID = StreetSuffix.LookupID) ON State.StateID = Property.StateID) INNER JOIN (Lookup AS CostOfRepairs RIGHT JOIN ((Assessment LEFT JOIN Lookup AS ValueofBuilding 
ON Assessment.ValueOfBuildingID = ValueofBuilding.LookupID) LEFT JOIN Attachment ON Assessment.AssessmentID = Attachment.AssessmentID) ON CostOfRepairs.LookupID = Assessment.CostOfRepairsID) 
ON Property.PropertyID = Assessment.PropertyID) ON County.CountyID = Property.CountyID";

            query += @" WHERE (Property.Active = true AND Assessment.Active = true) AND Property.StructureTypeID = 1 AND (Attachment.DefaultImage OR Attachment.DefaultImage IS NULL) AND ";
            query += sqlWhere;
            query = query.Substring(0, query.Length - 4);

            return query;
        }

        /// <summary>
        /// Non-residential partner of GetCommunityResSql, restricted to StructureTypeID 2.
        /// StructureUse is returned under the name ResidenceType and ComputedDamages comes last, so
        /// column names match the residential query for the merge in GetBothCommunityReports.
        /// </summary>
        public string GetCommunityNonResSql(string sqlWhere)
        {
            var query = @"SELECT Property.PropertyID, Property.NFIPCID, Property.NFIPCommunityName, Assessment.DepreciationExplanation, Property.StreetNumber, Property.StreetName, 
StreetSuffix.LookupFieldName AS StreetSuffix, Property.City, County.County, State.State, Property.ZipCode, Assessment.AssessmentID, Assessment.DateofInspection, Property.OwnerFirstName, 
Property.OwnerLastName, ValueOfBuilding.LookupFieldName AS BasisValue, CostOfRepairs.LookupFieldName AS BasisCost, Assessment.ComputedActualCashValue, Assessment.FactorAdjustment, 
StructureUse.LookupFieldName AS ResidenceType, Assessment.PercentDamage, Assessment.MarketAppraisal, Assessment.TaxAssessedValue, Assessment.FactorAdjustment, Assessment.ContractorEstimate, 
Assessment.CommunityEstimate, Attachment.FileName, Attachment.DefaultImage, Assessment.ComputedDamages";
            query += @" FROM County RIGHT JOIN ((State RIGHT JOIN (Lookup AS StructureUse RIGHT JOIN (Property LEFT JOIN Lookup AS StreetSuffix ON Property.StreetSuffixID = StreetSuffix.LookupID) 
ON StructureUse.LookupID = Property.StructureUseID) ON State.StateID = Property.StateID) INNER JOIN (Lookup AS CostOfRepairs RIGHT JOIN ((Assessment LEFT JOIN Lookup AS ValueOfBuilding 
ON Assessment.ValueOfBuildingID = ValueOfBuilding.LookupID) LEFT JOIN Attachment ON Assessment.AssessmentID = Attachment.AssessmentID) ON CostOfRepairs.LookupID = Assessment.CostOfRepairsID) 
ON Property.PropertyID = Assessment.PropertyID) ON County.CountyID = Property.CountyID";

            query += @" WHERE (Property.Active = true AND Assessment.Active = true) AND (Attachment.DefaultImage OR Attachment.DefaultImage IS NULL) AND Property.StructureTypeID = 2 AND ";
            query += sqlWhere;
            // Trims four characters just as the residential builder does. Here the last fixed text
            // before the fragment is "StructureTypeID = 2 AND ".
            query = query.Substring(0, query.Length - 4);

            return query;
        }

        /// <summary>
        /// Returns file names for one assessment, with no Active test. TOP 2 caps the count. Rows
        /// are ordered by DefaultImage ascending, and among equal DefaultImage values the highest
        /// AttachmentID comes first.
        /// </summary>
        public DataSet GetAttachmentFileNames(string assessmentId)
        {
            var query = @"SELECT TOP 2 Attachment.FileName";
            query += @" FROM Attachment";

            query += @" WHERE Attachment.AssessmentID = {" + FormatAssessmentId(assessmentId) + "}";
            query += " ORDER BY Attachment.DefaultImage ASC, Attachment.AttachmentID DESC";

            return GetDataSetForQuery(query);
        }

        /// <summary>
        /// Reads the element rows for one assessment straight from ElementPercentage, with no joins
        /// and no Active filter. An assessment with no element rows yields an empty table.
        /// </summary>
        public DataSet GetElementPercentages(string assessmentId)
        {
            var query = @"SELECT ElementPercentage.ElementName, ElementPercentage.UserDamage, ElementPercentage.ElementPercentage, ElementPercentage.ItemCost, 
ElementPercentage.DamageValues";
            query += @" FROM ElementPercentage";
            query += @" WHERE ElementPercentage.AssessmentID = {" + FormatAssessmentId(assessmentId) + "}";

            return GetDataSetForQuery(query);
        }

        /// <summary>
        /// The LEFT JOIN keeps every cost-adjustment row. A CostAdjustmentLookupID with no matching
        /// Lookup row gives a null Name rather than dropping the quantity and cost figures.
        /// </summary>
        public DataSet GetCostAdjustments(string assessmentId)
        {
            var query = @"SELECT CostAdjustmentResult.Quantity, CostAdjustmentResult.UnitCost, CostAdjustmentResult.TotalCost, CostAdjustmentResult.Units, Lookup.LookupFieldName AS Name";
            query += @" FROM CostAdjustmentResult LEFT JOIN Lookup ON CostAdjustmentResult.CostAdjustmentLookupID = Lookup.LookupID";

            query += @" WHERE CostAdjustmentResult.AssessmentID = {" + FormatAssessmentId(assessmentId) + "}";

            return GetDataSetForQuery(query);
        }

        /// <summary>
        /// Reads the additional adjustments for one assessment. The adjustment name is stored on
        /// each row, so no lookup join is needed.
        /// </summary>
        public DataSet GetAdditionalAdjustments(string assessmentId)
        {
            var query = @"SELECT AdditionalAdjustment.AdjustmentName, AdditionalAdjustment.Quantity, AdditionalAdjustment.UnitCost, 
AdditionalAdjustment.TotalCost";
            query += @" FROM AdditionalAdjustment";

            query += @" WHERE AdditionalAdjustment.AssessmentID = {" + FormatAssessmentId(assessmentId) + "}";

            return GetDataSetForQuery(query);
        }

        /// <summary>
        /// Pairs each stored result with its field name through an INNER JOIN, so a result whose
        /// CustomFieldID has no CustomField row is left out. Results are matched through
        /// ObjectIdentifier, which is compared with the formatted assessment id.
        /// </summary>
        public DataSet GetCustomFields(string assessmentId)
        {
            var query = @"SELECT CustomField.CustomField AS Name, CustomField_Results.Result";
            query += @" FROM CustomField INNER JOIN CustomField_Results ON CustomField.CustomFieldID = CustomField_Results.CustomFieldID";

            query += @" WHERE CustomField_Results.ObjectIdentifier = {" + FormatAssessmentId(assessmentId) + "}";

            return GetDataSetForQuery(query);
        }


    }
}
