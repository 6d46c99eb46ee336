using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Data.OleDb;
using Dapper;
using DAL.Models;

namespace DAL.Services
{
    public static class LookupService
    {
        /// <summary>
        /// Each call opens a connection on the current string, so these lookups follow
        /// ConnectionStringService.Reset at once.
        /// </summary>
        private static IEnumerable<T> Query<T>(string sql)
        {
            using (OleDbConnection cnn = new OleDbConnection(ConnectionStringService.GetConnectionString()))
            {
                cnn.Open();
                // Dapper buffers by default, so the rows are read before the connection is closed.
                return cnn.Query<T>(sql);
            }
        }

        public static IEnumerable<LookupModel> GetAllLookup()
        {
            return Query<LookupModel>("select * from Lookup");
        }

        public static IEnumerable<StateModel> GetAllStates()
        {
            return Query<StateModel>("select * from State");
        }

        public static IEnumerable<CountyModel> GetAllCounties()
        {
            return Query<CountyModel>("select * from County");
        }

        public static IEnumerable<StreetSuffixAbbModel> GetAllStreetSuffixes()
        {
            return Query<StreetSuffixAbbModel>("select * from StreetSuffixAbbreviation");
        }

        /// <summary>
        /// The cost adjustments (Lookup type 10) of a structure type; LookupValue2 holds the structure type,
        /// or "structure type:residence type" for those of one residence type only.
        /// </summary>
        public static IEnumerable<LookupModel> GetAllCostAdjustments(int ResidenceTypeID, int StructureTypeID)
        {
            // With StructureTypeID 3 and ResidenceTypeID 2, this matches LookupValue2 '3' or
            // '3:2'.
            string sql = "select * from Lookup Where LookupTypeID = 10 AND (LookupValue2 = '" + StructureTypeID + "' OR LookupValue2 = '" + StructureTypeID + ":" + ResidenceTypeID + "') order by zOrder";
            return Query<LookupModel>(sql);
        }

        /// <summary>
        /// The depreciation ratings (Lookup type 24) of a story, use and structure type, each with its depreciation (a fraction) in LookupValue1.
        /// </summary>
        public static IEnumerable<LookupModel> GetAllDepreciationValues(int StoryID, int StructureUseID, int StructureTypeID)
        {
            // DepreciationValue is aliased as LookupValue1 so the rows map onto LookupModel.
            string sql = "SELECT Lookup.LookupID, Lookup.LookupTypeID, Lookup.LookupFieldName, Depreciation.DepreciationValue AS LookupValue1, Lookup.LookupValue2, Lookup.zOrder, Lookup.OldID ";
            sql += "FROM Lookup INNER JOIN Depreciation ON Lookup.LookupID = Depreciation.LookupID ";
            // A StoryTypeID or StructureUseID of 0 matches any story or use, so both the exact and
            // the general rows are taken.
            sql += "WHERE Depreciation.StructureTypeID = " + StructureTypeID + " AND (Depreciation.StoryTypeID = " + StoryID + " OR Depreciation.StoryTypeID = 0) ";
            sql += "AND (Depreciation.StructureUseID = " + StructureUseID + " OR Depreciation.StructureUseID = 0) ORDER BY Lookup.zOrder";
            return Query<LookupModel>(sql);
        }

        /// <summary>
        /// The depreciation in percent of a rating for a story, use and structure type; 0 where there is none.
        /// </summary>
        public static decimal GetDepreciationValues(int StoryID, int StructureUseID, int StructureTypeID, int LookupID)
        {
            LookupModel rating = GetAllDepreciationValues(StoryID, StructureUseID, StructureTypeID).FirstOrDefault(x => x.LookupID == LookupID);
            // Converts the fraction to a percent: "0.15" gives 15. A non-numeric value throws.
            // When a rating has both an exact and a general row, the first one returned is used.
            return rating == null ? 0 : decimal.Parse(rating.LookupValue1, CultureInfo.InvariantCulture) * 100;
        }
    }
}
