/*
 * Produces report DataSets from the DAL ReportsService and widens their first table with computed
 * columns for the report layouts. GetSqlWhereClause turns search criteria into a SQL WHERE
 * fragment, which the entry methods pass to the DAL. When the result has rows, helper methods add
 * image URIs, row numbers, building value and repair cost. For single-assessment detail reports,
 * they also flatten child tables into numbered columns on the first row. Each helper adds columns
 * with fixed names, so each may run only once per DataSet.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Globalization;
using System.Linq;
using BLL.ViewModel;
using BLL.Service;
using System.IO;

namespace BLL.Service
{
    public class ReportsService
    {
        private DAL.Services.ReportsService _reportsService;

        public ReportsService()
        { 
            _reportsService = new DAL.Services.ReportsService();
        }

        /// <summary>
        /// Structure type "1" selects the Res placeholder image. The helpers run only when the DAL
        /// returned at least one row, because they all write to Rows[0].
        /// </summary>
        public DataSet GetDetailResReport(string assessmentId)
        {
            var ds = _reportsService.GetDetailResReport(assessmentId);
            if (ds.Tables[0].Rows.Count > 0)
            {
                AddImagePathsToDataSet(ds, assessmentId, "1");
                AddElementPercentagesToDataSet(ds, assessmentId);
                AddCustomFieldsToDataSet(ds, assessmentId);
                AddCostAdjustmentsToDataSet(ds, assessmentId);
                AddAdditionalAdjustmentsToDataSet(ds, assessmentId);
            }
            return ds;

        }

        /// <summary>
        /// Same enrichment as the residential detail report, but with structure type "2" for the
        /// placeholder image.
        /// </summary>
        public DataSet GetDetailNonResReport(string assessmentId)
        {
            var ds = _reportsService.GetDetailNonResReport(assessmentId);
            if (ds.Tables[0].Rows.Count > 0)
            {
                AddImagePathsToDataSet(ds, assessmentId, "2");
                AddElementPercentagesToDataSet(ds, assessmentId);
                AddCustomFieldsToDataSet(ds, assessmentId);
                AddCostAdjustmentsToDataSet(ds, assessmentId);
                AddAdditionalAdjustmentsToDataSet(ds, assessmentId);
            }
            return ds;
        }

        /// <summary>
        /// StructureType "1" and "2" each pick one report, and any other value, including "0",
        /// picks the combined one. The same value later chooses the placeholder image. The computed
        /// columns are added only when rows came back, so an empty result has no ImagePath,
        /// ValueOfBuilding or CostOfRepair.
        /// </summary>
        public DataSet GetCommunityReports(ReportsSearchCriteriaViewModel criteria)
        {
            var strSqlWhere = GetSqlWhereClause(criteria);
            DataSet ds;
            switch (criteria.StructureType)
            {
                case "1":
                    ds = _reportsService.GetCommunityResReports(strSqlWhere);
                    break;
                case "2":
                    ds = _reportsService.GetCommunityNonResReports(strSqlWhere);
                    break;
                default:
                    ds = _reportsService.GetBothCommunityReports(strSqlWhere);
                    break;
            }

            if (ds.Tables[0].Rows.Count > 0)
            {
                if (criteria.NoPhotos == false)
                {
                    AddImagePathToDataSet(ds, criteria.StructureType);
                }
                // Building value and repair cost read PercentDamage, BasisValue, BasisCost and the
                // related amount columns, so every DAL report query passed through here must
                // return them.
                AddBuildingValueToDataSet(ds);
                AddRepairCostToDataSet(ds);
            }
            return ds;
        }

        /// <summary>
        /// Passes the criteria filter with an empty assessment ID. The individual variants below do
        /// the reverse, passing an empty filter and one assessment ID, and they add images whatever
        /// NoPhotos says.
        /// </summary>
        public DataSet GetSummaryResReports(ReportsSearchCriteriaViewModel criteria)
        {
            var strSqlWhere = GetSqlWhereClause(criteria);

            var ds = _reportsService.GetSummaryResReports(strSqlWhere, "");
            if (ds.Tables[0].Rows.Count > 0)
            {

                if (criteria.NoPhotos == false)
                {
                    AddImagePathToDataSet(ds, "1");
                }

                AddRowCountToDataSet(ds);
                AddBuildingValueToDataSet(ds);
                AddRepairCostToDataSet(ds);
            }

            return ds;
        }

        public DataSet GetSummaryNonResReports(ReportsSearchCriteriaViewModel criteria)
        {
            var strSqlWhere = GetSqlWhereClause(criteria);

            var ds = _reportsService.GetSummaryNonResReports(strSqlWhere, "");
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (criteria.NoPhotos == false)
                {
                    AddImagePathToDataSet(ds, "2");
                }

                AddRowCountToDataSet(ds);
                AddBuildingValueToDataSet(ds);
                AddRepairCostToDataSet(ds);
            }

            return ds;
        }

        public DataSet GetSummaryResIndividualReport(string assessmentId)
        {
            var ds = _reportsService.GetSummaryResReports("", assessmentId);
            if (ds.Tables[0].Rows.Count > 0)
            {
                AddImagePathToDataSet(ds, "1");
                AddRowCountToDataSet(ds);
                AddBuildingValueToDataSet(ds);
                AddRepairCostToDataSet(ds);
            }

            return ds;
        }

        public DataSet GetSummaryNonResIndividualReport(string assessmentId)
        {
            var ds = _reportsService.GetSummaryNonResReports("", assessmentId);
            if (ds.Tables[0].Rows.Count > 0)
            {
                AddImagePathToDataSet(ds, "2");
                AddRowCountToDataSet(ds);
                AddBuildingValueToDataSet(ds);
                AddRepairCostToDataSet(ds);
            }

            return ds;
        }

        /// <summary>
        /// A numeric StructureType other than "0" is prepended as its own condition, so "2" gives
        /// "(Property.StructureTypeID = 2) AND " followed by the general filter. Unlike the other
        /// report methods, no row numbers or value columns are added.
        /// </summary>
        public DataSet GetPercentDamagedReports(ReportsSearchCriteriaViewModel criteria)
        {
            var strSqlWhere = "";
            int structureTypeId;
            if (criteria.StructureType != "0" && int.TryParse(criteria.StructureType, out structureTypeId))
            {
                strSqlWhere = strSqlWhere + "(Property.StructureTypeID = " + structureTypeId + ") AND ";
            }
            strSqlWhere += GetSqlWhereClause(criteria);

            DataSet ds = _reportsService.GetPercentDamagedReports(strSqlWhere);

            if (criteria.NoPhotos == false && ds.Tables[0].Rows.Count > 0)
            {
                AddImagePathToDataSet(ds, criteria.StructureType);
            }
            return ds;
        }


        /// <summary>
        /// Turns each element-percentage row into five numbered columns on the main table's first
        /// row, so three elements produce Damage1Name through Damage3Value, fifteen columns in all.
        /// Only Rows[0] receives values, so the main table must have at least one row.
        /// </summary>
        public void AddElementPercentagesToDataSet(DataSet ds, string assessmentId)
        {
            var dsPercentages = _reportsService.GetElementPercentages(assessmentId);
            var dtMain = ds.Tables[0];
            var dcMain = dtMain.Columns;
            var rMain = dtMain.Rows[0];
            int i = 1;
            foreach (DataRow r in dsPercentages.Tables[0].Rows)
            {
                // Columns are added inside the loop, so the column count follows the number of
                // source rows. With no element rows, the layout gets no Damage columns at all.
                dcMain.Add("Damage" + i + "Name", typeof(string));
                dcMain.Add("Damage" + i + "Percent", typeof(string));
                dcMain.Add("Damage" + i + "Breakdown", typeof(string));
                dcMain.Add("Damage" + i + "ItemCost", typeof(string));
                dcMain.Add("Damage" + i + "Value", typeof(string));
                rMain["Damage" + i + "Name"] = r["ElementName"];
                rMain["Damage" + i + "Percent"] = r["UserDamage"];
                rMain["Damage" + i + "Breakdown"] = r["ElementPercentage"];
                rMain["Damage" + i + "ItemCost"] = r["ItemCost"];
                rMain["Damage" + i + "Value"] = r["DamageValues"];
                i++;
            }
        }


        /// <summary>
        /// Same flattening for cost adjustments under the Adjustment prefix. The source column
        /// names differ from the report names: for example, Quantity becomes AdjustmentNQty and
        /// TotalCost becomes AdjustmentNItemCost.
        /// </summary>
        public void AddCostAdjustmentsToDataSet(DataSet ds, string assessmentId)
        {
            var dsAdjustments = _reportsService.GetCostAdjustments(assessmentId);
            var dtMain = ds.Tables[0];
            var dcMain = dtMain.Columns;
            var rMain = dtMain.Rows[0];
            int i = 1;
            foreach (DataRow r in dsAdjustments.Tables[0].Rows)
            {
                dcMain.Add("Adjustment" + i + "Name", typeof(string));
                dcMain.Add("Adjustment" + i + "Qty", typeof(string));
                dcMain.Add("Adjustment" + i + "Unit", typeof(string));
                dcMain.Add("Adjustment" + i + "UnitCost", typeof(string));
                dcMain.Add("Adjustment" + i + "ItemCost", typeof(string));
                rMain["Adjustment" + i + "Name"] = r["Name"];
                rMain["Adjustment" + i + "Qty"] = r["Quantity"];
                rMain["Adjustment" + i + "Unit"] = r["Units"];
                rMain["Adjustment" + i + "UnitCost"] = r["UnitCost"];
                rMain["Adjustment" + i + "ItemCost"] = r["TotalCost"];
                i++;
            }
        }
        /// <summary>
        /// Works like the cost adjustments, but uses the AddAdj prefix and four columns per row,
        /// with no unit column.
        /// </summary>
        public void AddAdditionalAdjustmentsToDataSet(DataSet ds, string assessmentId)
        {
            var dsAdditionalAdjustments = _reportsService.GetAdditionalAdjustments(assessmentId);
            var dtMain = ds.Tables[0];
            var dcMain = dtMain.Columns;
            var rMain = dtMain.Rows[0];
            int i = 1;
            foreach (DataRow r in dsAdditionalAdjustments.Tables[0].Rows)
            {
                dcMain.Add("AddAdj" + i + "Name", typeof(string));
                dcMain.Add("AddAdj" + i + "Qty", typeof(string));
                dcMain.Add("AddAdj" + i + "UnitCost", typeof(string));
                dcMain.Add("AddAdj" + i + "ItemCost", typeof(string));
                rMain["AddAdj" + i + "Name"] = r["AdjustmentName"];
                rMain["AddAdj" + i + "Qty"] = r["Quantity"];
                rMain["AddAdj" + i + "UnitCost"] = r["UnitCost"];
                rMain["AddAdj" + i + "ItemCost"] = r["TotalCost"];
                i++;
            }
        }

        /// <summary>
        /// Unlike the other flattening methods, this one always adds the three name/value column
        /// pairs, so CF1 to CF3 exist even with no custom fields. Pairs with no matching
        /// custom-field row stay DBNull.
        /// </summary>
        public void AddCustomFieldsToDataSet(DataSet ds, string assessmentId)
        {
            var dsCustomFields = _reportsService.GetCustomFields(assessmentId);
            var dtMain = ds.Tables[0];
            var dcMain = dtMain.Columns;
            var rMain = dtMain.Rows[0];
            dcMain.Add("CF1Name", typeof(string));
            dcMain.Add("CF2Name", typeof(string));
            dcMain.Add("CF3Name", typeof(string));
            dcMain.Add("CF1Value", typeof(string));
            dcMain.Add("CF2Value", typeof(string));
            dcMain.Add("CF3Value", typeof(string));
            int i = 1;
            foreach (DataRow r in dsCustomFields.Tables[0].Rows)
            {
                rMain["CF" + i + "Name"] = r["Name"];
                rMain["CF" + i + "Value"] = r["Result"];
                i++;
            }
        }

        public void AddImagePathToDataSet(DataSet ds, string structureType)
        {
            ds.Tables[0].Columns.Add("ImagePath", typeof(string));
            var imagePath = UtilityViewService.GetPhotoPath();
            string unavailablePath = (new Uri(GetImageUnavailablePath(structureType))).AbsoluteUri;
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                string image = unavailablePath;
                if (dr["FileName"] != null)
                {
                    var uri = imagePath + dr["FileName"].ToString();
                    if (File.Exists(uri))
                    {
                        image = (new Uri(uri)).AbsoluteUri;
                    }
                }
                dr["ImagePath"] = image;
            }
        }

        /// <summary>
        /// Uses only the first two attachment rows, in the order the DAL returns them, to fill
        /// Image1 and Image2 on the first row. Each one stays the placeholder URI when its row is
        /// absent or its file does not exist, and further attachments are ignored.
        /// </summary>
        public void AddImagePathsToDataSet(DataSet ds, string assessmentId, string structureType)
        {
            var dsImages = _reportsService.GetAttachmentFileNames(assessmentId);
            var imagePath = UtilityViewService.GetPhotoPath();
            ds.Tables[0].Columns.Add("Image1", typeof(string));
            ds.Tables[0].Columns.Add("Image2", typeof(string));
            string image1 = (new Uri(GetImageUnavailablePath(structureType))).AbsoluteUri;
            string image2 = (new Uri(GetImageUnavailablePath(structureType))).AbsoluteUri;
            int i = 1;
            foreach (DataRow r in dsImages.Tables[0].Rows)
            {
                if (i == 1)
                {
                    var uri = imagePath + r["FileName"].ToString();
                    if (File.Exists(uri))
                    {
                        image1 = (new Uri(uri)).AbsoluteUri;
                    }
                }
                if (i == 2)
                {
                    var uri = imagePath + r["FileName"].ToString();
                    if (File.Exists(uri))
                    {
                        image2 = (new Uri(uri)).AbsoluteUri;
                    }
                }
                i++;
            }
            // Written even when no attachments exist, so both columns always hold a URI once this
            // method has run.
            ds.Tables[0].Rows[0]["Image1"] = image1;
            ds.Tables[0].Rows[0]["Image2"] = image2;
        }

        /// <summary>
        /// Builds a path under the application base directory: "1" gives the Res image, "2" the
        /// NonRes image, and anything else, including null, the generic one.
        /// </summary>
        public string GetImageUnavailablePath(string structureType)
        {
            string path;
            string projectPath = AppDomain.CurrentDomain.BaseDirectory;
            switch (structureType)
            {
                case "1":
                    path = projectPath + "images\\ImageNotAvailableRes.jpg";
                    break;
                case "2":
                    path = projectPath + "images\\ImageNotAvailableNonRes.jpg";
                    break;
                default:
                    path = projectPath + "images\\ImageNotAvailable.jpg";
                    break;
            }
            return path;
        }



        /// <summary>
        /// Numbers the rows from 1 upward in their current table order.
        /// </summary>
        private void AddRowCountToDataSet(DataSet ds)
        {
            var count = 1;
            ds.Tables[0].Columns.Add("RowNumber", typeof(Int32));
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                dr["RowNumber"] = count;
                count++;
            }
        }

        /// <summary>
        /// A row counts as undamaged when PercentDamage is blank, is the text "Data Entry
        /// Incomplete", or parses to 0. Because TryParse sets its output to 0 on failure, any other
        /// non-numeric text counts the same way. Damaged rows take their value from the column
        /// named by BasisValue, and an unknown basis gives Not Provided.
        /// </summary>
        private void AddBuildingValueToDataSet(DataSet ds)
        {
            ds.Tables[0].Columns.Add("ValueOfBuilding", typeof(string));
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                var percentDamage = dr["PercentDamage"].ToString();
                double percent = -1.0;
                double.TryParse(dr["PercentDamage"].ToString(), out percent);
                if (string.IsNullOrWhiteSpace(percentDamage) || percentDamage.Equals("Data Entry Incomplete") || percent == 0)
                {
                    dr["ValueOfBuilding"] = "Not Provided"; // ValueOfBuilding is not needed if the building is not damaged
                }
                else
                {
                    string basisValue = dr["BasisValue"].ToString();
                    switch (basisValue)
                    {
                        case "Adj. Tax Assessed Value":
                            {
                                double taxAssessedValue = -1.0;
                                double factorAdjustment = -1.0;
                                double.TryParse(dr["TaxAssessedValue"].ToString(), out taxAssessedValue);
                                double.TryParse(dr["FactorAdjustment"].ToString(), out factorAdjustment);
                                // For example, a tax-assessed value of 100000 and a factor of 1.2
                                // give 120000, shown as $120,000.00 under an en-US culture. An
                                // unparseable input becomes 0 and so makes the product 0.
                                double valueOfBuilding = taxAssessedValue * factorAdjustment;
                                dr["ValueOfBuilding"] = valueOfBuilding.ToString("C2");
                            }
                            break;
                        case "Computed Actual Cash Value":
                            // Actual cash value and market appraisal are stored amounts that go
                            // straight through FormatStringCurrency, so an empty column gives Not
                            // Provided.
                            dr["ValueOfBuilding"] = FormatStringCurrency(dr["ComputedActualCashValue"].ToString());
                            break;
                        case "Professional Market Appraisal":
                            dr["ValueOfBuilding"] = FormatStringCurrency(dr["MarketAppraisal"].ToString());
                            break;
                        default:
                            dr["ValueOfBuilding"] = "Not Provided";
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The cost comes from the column named by BasisCost: Contractor Estimate, Community
        /// Estimate or Computed Damages, and any other basis gives Not Provided. Unlike the
        /// building value, zero damage still gets an explicit amount.
        /// </summary>
        private void AddRepairCostToDataSet(DataSet ds)
        {
            ds.Tables[0].Columns.Add("CostOfRepair", typeof(string));
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                var percentDamage = dr["PercentDamage"].ToString();
                double percent = -1.0;
                double.TryParse(dr["PercentDamage"].ToString(), out percent);
                if (string.IsNullOrWhiteSpace(percentDamage) || percentDamage.Equals("Data Entry Incomplete"))
                {
                    dr["CostOfRepair"] = "Not Provided"; // Cost of Repair is null because no percent damage has been given (empty) or an error has occurred (Data Entry Incomplete)
                }
                else if (percent == 0) // There is no damage, so there is no cost associated with repair
                {
                    dr["CostOfRepair"] = "$0.00";
                }
                else
                {
                    string basisCost = dr["BasisCost"].ToString();
                    switch (basisCost)
                    {
                        case "Contractor Estimate":
                            dr["CostOfRepair"] = FormatStringCurrency(dr["ContractorEstimate"].ToString());
                            break;
                        case "Community Estimate":
                            dr["CostOfRepair"] = FormatStringCurrency(dr["CommunityEstimate"].ToString());
                            break;
                        case "Computed Damages":
                            dr["CostOfRepair"] = FormatStringCurrency(dr["ComputedDamages"].ToString());
                            break;
                        default:
                            dr["CostOfRepair"] = "Not Provided";
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Null or empty input gives Not Provided. Otherwise the text is parsed with
        /// Convert.ToDecimal, which throws on non-numeric text, and formatted as currency in the
        /// current culture, so "1500" becomes $1,500.00 under en-US.
        /// </summary>
        private string FormatStringCurrency(string stringValue)
        {
            if (string.IsNullOrEmpty(stringValue))
            {
                return "Not Provided";
            }
            decimal decimalValue = Convert.ToDecimal(stringValue);
            return string.Format("{0:c}", decimalValue);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: it's becomes
        /// it''s. Null stays null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Parses with the current culture and writes with the invariant one, so "12,5" entered
        /// under a comma-decimal culture becomes 12.5 in the SQL. Empty or unparseable input
        /// returns null, which drops that bound from the filter.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            double number;
            if (string.IsNullOrEmpty(value) || !double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
            {
                return null;
            }
            return number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Every fragment ends in " AND ". The result joins the date, search and damage fragments
        /// in that order, or is an empty string when no criterion applies.
        /// </summary>
        private string GetSqlWhereClause(ReportsSearchCriteriaViewModel criteria)
        {
            var strSqlWhere = "";

            DateTime inspectionDate;
            // The date is used only when UseInspectionDate is set and the text parses. It is
            // written as a #-delimited MM/dd/yyyy literal with the invariant culture, whatever
            // order the user's culture gives day and month.
            if (!string.IsNullOrEmpty(criteria.InspectionDate) && criteria.UseInspectionDate == true && DateTime.TryParse(criteria.InspectionDate, out inspectionDate))
            {
                strSqlWhere = "(Assessment.DateofInspection = #" + inspectionDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "#) AND ";
            }
            var minDamage = ToSqlNumber(criteria.MinDamage);
            var maxDamage = ToSqlNumber(criteria.MaxDamage);
            var strDamageWhere = "";
            // The three checks cover both bounds, max only and min only. For example, MinDamage
            // "10" with no max gives "(Assessment.PercentDamage >= 10) AND ", and with neither
            // bound no damage filter is added.
            if (!string.IsNullOrEmpty(minDamage) && !string.IsNullOrEmpty(maxDamage))
            {
                strDamageWhere = "(Assessment.PercentDamage >= " + minDamage + " And Assessment.PercentDamage <= " + maxDamage + ") AND ";
            }
            if (string.IsNullOrEmpty(minDamage) && !string.IsNullOrEmpty(maxDamage))
            {
                strDamageWhere = "(Assessment.PercentDamage <= " + maxDamage + ") AND ";
            }
            if (!string.IsNullOrEmpty(minDamage) && string.IsNullOrEmpty(maxDamage))
            {
                strDamageWhere = "(Assessment.PercentDamage >= " + minDamage + ") AND ";
            }

            var strSearch = "";
            if (!string.IsNullOrEmpty(criteria.SelectField))
            {
                // SelectField holds a numeric code for the column to search. Each case wraps the
                // escaped text in % wildcards for a substring LIKE match, and an unknown code adds
                // no search condition.
                var searchFor = EscapeSqlText(criteria.SearchFor);
                switch (criteria.SelectField)
                {
                    case "143":
                        strSearch = strSearch + "((Property.OwnerFirstName LIKE '%" + searchFor + "%') OR ";
                        strSearch = strSearch + "(Property.OwnerLastName LIKE '%" + searchFor + "%')) AND ";
                        break;
                    case "144":
                        strSearch = strSearch + "((Property.StreetNumber LIKE '%" + searchFor + "%') OR ";
                        strSearch = strSearch + "(Property.StreetName LIKE '%" + searchFor + "%')) AND ";
                        break;
                    case "145":
                        strSearch = strSearch + "(Property.City LIKE '%" + searchFor + "%') AND ";
                        break;
                    case "146":
                        strSearch = strSearch + "(Property.NFIPCommunityName LIKE '%" + searchFor + "%') AND ";
                        break;
                    case "147":
                        strSearch = strSearch + "(Property.ZipCode LIKE '%" + searchFor + "%') AND ";
                        break;
                    case "148":
                        // Compares the raw text with county names, ignoring case, and filters by
                        // the numeric CountyID of the first county whose name contains it. With no
                        // match, no county condition is added. An empty search matches the first
                        // county in the list.
                        var county = LookupViewService.GetAllCounties(0).FirstOrDefault(x => x.County.ToLower().Contains((criteria.SearchFor ?? "").ToLower()));
                        if (county != null)
                        {
                            strSearch = strSearch + "(Property.CountyID = " + county.CountyID + ") AND ";
                        }
                        break;
                    case "149":
                        strSearch = strSearch + "(Property.NFIPCID LIKE '%" + searchFor + "%') AND ";
                        break;
                    case "150":
                        strSearch = strSearch + "(Property.FIRMPanelNumber LIKE '%" + searchFor + "%') AND ";
                        break;
                    case "355":
                        strSearch = strSearch + "(Assessment.InspectorName LIKE '%" + searchFor + "%') AND ";
                        break;
                    case "356":
                        strSearch = strSearch + "(Property.ParcelNumber LIKE '%" + searchFor + "%') AND ";
                        break;
                    case "357":
                        strSearch = strSearch + "(Property.LotNumber LIKE '%" + searchFor + "%') AND ";
                        break;
                }


            }


            return strSqlWhere + strSearch + strDamageWhere;
        }

    }

}
