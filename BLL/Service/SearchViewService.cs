/*
 * Builds a Jet/Access SQL query from the search criteria, runs it through PropertyCardService, and
 * returns the matching property cards. When the properties-only option is set, it returns
 * properties that have no active assessment and ignores every other criterion. Otherwise it joins
 * active properties to their active assessments and adds optional clauses for structure type,
 * inspection dates, damage range and one chosen text field, plus an optional sort. A custom-field
 * criterion is applied afterwards, in memory, to the cards the query returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BLL.ViewModel;
using DAL.Models;
using DAL.Services;

namespace BLL.Service
{
    public class SearchViewService
    {
        PropertyCardService _PropertyCardService;
        CustomFieldResultService _CustomFieldResultService;
        public SearchViewService()
        {
            _PropertyCardService = new PropertyCardService();
            _CustomFieldResultService = new CustomFieldResultService();
        }
        /// <summary>
        /// Makes a value safe to place inside a quoted SQL string: null becomes "" and each single
        /// quote is doubled.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
        /// <summary>
        /// Parses with the current culture and writes with the invariant one, so "12,5" under a
        /// comma-decimal culture becomes "12.5". Text that fails to parse becomes "0".
        /// </summary>
        private static string SqlNumber(string value)
        {
            decimal number;
            decimal.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out number);
            return number.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Removes # so the value cannot close the # delimiters around an Access date literal.
        /// </summary>
        private static string SqlDate(string value)
        {
            return (value ?? "").Replace("#", "");
        }
        public List<PropertyCardViewModel> PropertyCardSearch(SearchCriteriaViewModel criteria)
        {
            List<PropertyCardViewModel> cards = new List<PropertyCardViewModel>();

            // The RIGHT JOIN keeps every active property, and the null AssessmentID test keeps
            // only those with no active assessment.
            if (criteria.ProprtiesOnly)
            {
                string PropertyOnly = "SELECT ";
                PropertyOnly += "Property.PropertyID, Assessment.AssessmentID, Assessment.DateofInspection, Property.StreetNumber, Property.StreetName, Property.StructureTypeID, ";
                PropertyOnly += "Property.OwnerFirstName, Property.OwnerLastName, Property.NFIPCID, Property.NFIPCommunityName, Assessment.InspectorName ";
                PropertyOnly += "FROM ";
                PropertyOnly += "(SELECT * FROM Assessment WHERE Assessment.Active = True) AS Assessment RIGHT JOIN Property ON Assessment.PropertyID = Property.PropertyID ";
                PropertyOnly += "WHERE (Property.Active =True) AND (Assessment.AssessmentID Is Null);";
                cards = _PropertyCardService.GetCardsByQuery(PropertyOnly);
                return cards;
            }
            ///Structure Type
            string structureType = "";
            // "0" means any structure type. Each filter fragment ends in a four-character
            // connector, either " and" or "AND ", which is trimmed later.
            if (criteria.StructureType != "0")
            {
                structureType = "(Property.StructureTypeID = " + SqlNumber(criteria.StructureType) + ") and";
            }
            ///Date of inspection
            string inspectionDate = "";
            // With both dates the range is inclusive, and with one date only that bound is
            // applied. With neither date no clause is added.
            if (!string.IsNullOrEmpty(criteria.FromDate) && !string.IsNullOrEmpty(criteria.ToDate))
            {
                inspectionDate = "(Assessment.DateofInspection >= #" + SqlDate(criteria.FromDate) + "# And Assessment.DateofInspection <=#" + SqlDate(criteria.ToDate) + "#) AND ";
            }
            if (string.IsNullOrEmpty(criteria.FromDate) && !string.IsNullOrEmpty(criteria.ToDate))
            {
                inspectionDate = "(Assessment.DateofInspection <= #" + SqlDate(criteria.ToDate) + "#) AND ";
            }
            if (!string.IsNullOrEmpty(criteria.FromDate) && string.IsNullOrEmpty(criteria.ToDate))
            {
                inspectionDate = "(Assessment.DateofInspection >= #" + SqlDate(criteria.FromDate) + "#) AND ";
            }

            ///Damage
            string damage = "";
            // The same three cases as the dates, applied to PercentDamage. Values pass through
            // SqlNumber, so a non-numeric bound becomes 0.
            if (!string.IsNullOrEmpty(criteria.MinDamage) && !string.IsNullOrEmpty(criteria.MaxDamage))
            {
                damage = "(Assessment.PercentDamage >= " + SqlNumber(criteria.MinDamage) + " And Assessment.PercentDamage <= " + SqlNumber(criteria.MaxDamage) + ") AND ";
            }
            if (string.IsNullOrEmpty(criteria.MinDamage) && !string.IsNullOrEmpty(criteria.MaxDamage))
            {
                damage = "(Assessment.PercentDamage <= " + SqlNumber(criteria.MaxDamage) + ") AND ";
            }
            if (!string.IsNullOrEmpty(criteria.MinDamage) && string.IsNullOrEmpty(criteria.MaxDamage))
            {
                damage = "(Assessment.PercentDamage >= " + SqlNumber(criteria.MinDamage) + ") AND ";
            }
            ///Select field
            string selectField = "";
            // The quote-doubled text is used in the LIKE clauses. The County case and the
            // custom-field filter match against the raw SearchFor instead.
            string searchFor = SqlText(criteria.SearchFor);
            if (!string.IsNullOrEmpty(criteria.SelectField))
            {
                LookupViewService.GetLookup((int)LookupViewModel.Lkp.SearchSelect);
                switch (criteria.SelectField)
                {
                    case "143":///Owner Name
                        selectField += "(Property.OwnerFirstName + ' ' + Property.OwnerLastName LIKE '%" + searchFor + "%') AND ";
                        break;
                    case "144":///Street
                        selectField += "(Property.StreetNumber + ' ' + Property.StreetName LIKE '%" + searchFor + "%') AND ";
                        break;
                    case "145":///City
                        selectField += "(Property.City LIKE '%" + searchFor + "%') AND ";
                        break;
                    case "146":///Community Name
                        selectField += "(Property.NFIPCommunityName LIKE '%" + searchFor + "%') AND ";
                        break;
                    case "147":///Zip
                        selectField += "(Property.ZipCode LIKE '%" + searchFor + "%') AND ";
                        break;
                    case "148":///County
                        // Uses the first county whose name contains the text, ignoring case, so
                        // "wash" matches "Washington". An empty text matches the first county, and
                        // no match adds no county clause.
                        CountyViewModel county = LookupViewService.GetAllCounties().Where(x => x.County.ToLower().Contains((criteria.SearchFor ?? "").ToLower())).FirstOrDefault();
                        if (county == null) break;
                        selectField += "(Property.CountyID = " + county.CountyID + ") AND ";
                        break;
                    case "149":///NFIP Number
                        selectField += "(Property.NFIPCID LIKE '%" + searchFor + "%') AND ";
                        break;
                    case "150":///FIRM Panel Number
                        selectField += "(Property.FIRMPanelNumber LIKE '%" + searchFor + "%') AND ";
                        break;
                    case "355":///Inspector
                        selectField += "(Assessment.InspectorName LIKE '%" + searchFor + "%') AND ";
                        break;
                    case "356":///Parcel
                        selectField += "(Property.ParcelNumber LIKE '%" + searchFor + "%') AND ";
                        break;
                    case "357":///LOT
                        selectField += "(Property.LotNumber LIKE '%" + searchFor + "%') AND ";
                        break;
                }
            }
            ///start the SQL
            string SQL = "SELECT ";
            SQL += "Property.PropertyID, Assessment.AssessmentID, Assessment.DateofInspection, Property.StreetNumber, Property.StreetName, Property.StructureTypeID, ";
            SQL += "Property.OwnerFirstName, Property.OwnerLastName, Property.NFIPCID, Property.NFIPCommunityName, Assessment.InspectorName, Assessment.PercentDamage, Assessment.DamageMessage ";
            SQL += "FROM ";
            SQL += "Property INNER JOIN Assessment ON Property.PropertyID = Assessment.PropertyID  ";
            // After all fragments are appended, the last four characters are cut off. This drops
            // the trailing connector of the last fragment, or the base clause's own "AND " when no
            // filter was added.
            string where = "WHERE ((Property.Active = True) and (Assessment.Active = True)) AND ";
            where += structureType;
            where += inspectionDate;
            where += damage;
            where += selectField;
            where = where.Substring(0, where.Length - 4);
            SQL += where;
            string sort = "";
            if (criteria.SortValue != "0")
            {
                LookupViewService.GetLookup((int)LookupViewModel.Lkp.SearchSort);
                // Only DESC, in any letter case, gives descending order. Every other value,
                // including null, sorts ascending.
                string sortOrder = string.Equals((criteria.SortOrder ?? "").Trim(), "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";
                switch (criteria.SortValue)
                {
                    case "134":///STRUCTURE TYPE
                        sort = "ORDER BY Property.StructureTypeID " + sortOrder;
                        break;
                    case "135":///NFIP COMMUNITY NO.
                        sort = "ORDER BY Property.NFIPCID " + sortOrder;
                        break;
                    case "136":///FIRM PANEL No.
                        sort = "ORDER BY Property.FIRMPanelNumber " + sortOrder;
                        break;
                    case "137":///OWNER'S LAST NAME
                        sort = "ORDER BY Property.OwnerLastName " + sortOrder;
                        break;
                    case "138":///ADDRESS
                        // The street name is the primary key and the number only breaks ties.
                        sort = "ORDER BY Property.StreetName " + sortOrder + ", Property.StreetNumber " + sortOrder;
                        break;
                    case "139":///CITY
                        sort = "ORDER BY Property.City " + sortOrder;
                        break;
                    case "140":///COUNTY
                        sort = "ORDER BY Property.CountyID " + sortOrder;
                        break;
                    case "141":///ZIP
                        sort = "ORDER BY Property.ZipCode " + sortOrder;
                        break;
                }
            }
            if (sort.Length > 0)
            {
                SQL = SQL + sort;
            }

            cards = _PropertyCardService.GetCardsByQuery(SQL);
            Guid customFieldID;
            // Runs only when CustomField is a non-empty GUID. The cards are then narrowed to those
            // whose property or inspection has a result for that field containing SearchFor.
            if (Guid.TryParse(criteria.CustomField, out customFieldID) && customFieldID != Guid.Empty)
            {
                List<PropertyCardViewModel> customCards = new List<PropertyCardViewModel>();
                // Grouping by ObjectIdentifier keeps one result per property or inspection, so the
                // same object cannot add its card twice.
                List<CustomFieldResultModel> customFields = _CustomFieldResultService.GetAllCustomFieldResults().Where(x => (x.Result ?? "").ToLower().Contains((criteria.SearchFor ?? "").ToLower()) && x.CustomFieldID.ToString() == criteria.CustomField).ToList()
                    .GroupBy(x => x.ObjectIdentifier).Select(x => x.First()).ToList();
                foreach (CustomFieldResultModel item in customFields)
                {
                    PropertyCardViewModel card = cards.Where(x => x.PropertyID == item.ObjectIdentifier || x.InspectionID == item.ObjectIdentifier).FirstOrDefault();
                    if (card != null)
                    {
                        customCards.Add(card);
                    }
                }
                // This list follows the order of the custom field results, not the ORDER BY of the
                // query.
                return customCards;
            }

            return cards;
        }
    }
}
