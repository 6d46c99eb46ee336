/*
 * Finds every row of one table whose chosen field contains a search text, then rewrites each match
 * case-insensitively. The rows are first read through a single SQL query, then each row is updated
 * with its own UPDATE statement keyed by AssessmentID, or by PropertyID for the Property table.
 * Returns how many rows were updated.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using DAL.Models;
using DAL.Services;
using BLL.ViewModel;

namespace BLL.Service
{
    public class SearchAndReplaceViewService
    {
        UtilityService _UtilityService = new UtilityService();
        DAL.Services.PropertyService _StructureService = new DAL.Services.PropertyService();
       InspectionService _InspectionService = new InspectionService();
        public int SearchAndReplace(string tableName, string fieldname, string search, string replace)
        {
            // An empty search would match every row, so it returns 0 without running any query.
            if (string.IsNullOrEmpty(search))
            {
                return 0;
            }
            string SQL = "";
            string KeyField = "AssessmentID";
            if (tableName == "Property")
            {
                KeyField = "PropertyID";
            }


            // ALike uses ANSI % wildcards. Single quotes in the search text are doubled so they
            // stay inside the string literal.
            SQL = "Select " + KeyField + ", " + fieldname + " from " + tableName + " where " + fieldname + " ALike '%" + search.Replace("'", "''") + "%';";




            DataTable DT = _UtilityService.GetDataTable(SQL);
            int recordCount = 0;
           
            foreach (DataRow Row in DT.Rows)
            {
                try
                {
                    object recordID = Row[KeyField];
                    // Regex.Escape makes the search text literal, and doubling $ keeps the
                    // replacement literal too. Searching "main" and replacing with "Oak" turns
                    // "Main St" into "Oak St".
                    string RecordValue = Regex.Replace(Row[fieldname].ToString(), Regex.Escape(search), (replace ?? "").Replace("$", "$$"), RegexOptions.IgnoreCase);
                    string updateSQL = "UPDATE " + tableName + " SET " + tableName + "." + fieldname + " = '" + RecordValue.Replace("'", "''") + "' ";
                    // The key is wrapped in braces, the GUID literal form.
                    updateSQL += " WHERE " + tableName + "." + KeyField + " = {" + recordID + "} ;";
                    _UtilityService.ExecuteSQL(updateSQL);
                    recordCount++;
                }
                catch (Exception e)
                {
                    // Rows updated before the failing row are not undone by this method.
                    throw new Exception("The record " + Row[KeyField] + " was not updated: " + e.Message, e);
                }

            }
            return recordCount;
        }
    }
}
