/*
 * Turns the rows of an Excel data source into PropertyModel records and inserts them as one batch
 * through the DAL property service. The settings object maps each property field to a column name.
 * A blank setting skips that field, and several string codes choose how address and owner-name
 * cells are split into words. Rows are converted in order into an in-memory list, and the list is
 * handed to InsertManyStructures only after every row has converted. State and county tables are
 * loaded once before the loop and shared by all rows.
 */
using BLL.Util;
using BLL.ViewModel;
using DAL.Models;
using DAL.Services;
using DevExpress.DataAccess.Excel;
using DevExpress.DataAccess.Native.Excel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BLL.Service
{
    public class EnterpriseImportService
    {
        /// <summary>
        /// Created in the constructor; it receives the finished batch at the end of
        /// ImportDataUsingSettings.
        /// </summary>
        private DAL.Services.PropertyService _propertyService;

        public EnterpriseImportService()
        {
            _propertyService = new DAL.Services.PropertyService();
        }

        /// <summary>
        /// Builds one PropertyModel per data row and returns the insert result. res and nonRes are
        /// the StructureType cell texts that pick StructureTypeID 1 or 2. They must be non-null
        /// whenever settings.StructureType is set, because both are lowercased for the comparison.
        /// </summary>
        public int ImportDataUsingSettings(ExcelDataSource data, EnterpriseImportSettingsViewModel settings, string res, string nonRes)
        {
            // Both lists start empty, so the matching below finds nothing when they are not
            // loaded. States load only when a State column is mapped. Counties load only when
            // State and County are both mapped, since county matching is nested inside a matched
            // state.
            IEnumerable<CountyModel> counties = new List<CountyModel>();
            IEnumerable<StateModel> states = new List<StateModel>();

            LookupService.GetAllStreetSuffixes();

            if (!string.IsNullOrWhiteSpace(settings.State))
            {
                states = LookupService.GetAllStates();
                if (!string.IsNullOrWhiteSpace(settings.County))
                {
                    counties = LookupService.GetAllCounties();
                }
            }

            List<PropertyModel> structures = new List<PropertyModel>();

            // Each row is read by index from this view, and its cells are fetched through the
            // view's column objects.
            DataView dataView = ((IListSource)data).GetList() as DataView;
            for (int x = 0; x < dataView.Count; x++)
            {
                // Any exception from a row is rethrown with the 1-based record number. Examples
                // are a mapped column name missing from the sheet, where First throws, or a null
                // cell on which ToString is called. The loop then stops and nothing is inserted,
                // because insertion happens only after the loop.
                try
                {
                    PropertyModel newStructure = new PropertyModel();
                    ViewRow row = dataView[x] as ViewRow;

                    // These two values are reused by the address sections: streetName holds the
                    // PostGeoDir cell and streetNumber the ApartmentUnit cell, each read as an
                    // empty string when the cell is null. When the setting is blank they stay
                    // empty, so the concatenations below leave a lone space, e.g. StreetName "
                    // Main".
                    string streetName = "";
                    string streetNumber = "";

                    if (!string.IsNullOrWhiteSpace(settings.PostGeoDir))
                    {
                        // Column lookup matches the name exactly, case included, and takes the
                        // first column with that name.
                        streetName = (((dataView.Columns.Where(c => c.Name == settings.PostGeoDir)).First()).GetValue(row) ?? "").ToString();
                    }

                    if (!string.IsNullOrWhiteSpace(settings.ApartmentUnit))
                    {
                        streetNumber = (((dataView.Columns.Where(c => c.Name == settings.ApartmentUnit)).First()).GetValue(row) ?? "").ToString();
                    }

                    if (!string.IsNullOrWhiteSpace(settings.AddressLine1))
                    {
                        string strAddyLine = ((dataView.Columns.Where(c => c.Name == settings.AddressLine1)).First()).GetValue(row).ToString();
                        if (settings.AddressLine1Parsing == "432")
                        {
                            newStructure.StreetNumber = strAddyLine + " " + streetNumber;
                        }
                        else if (settings.AddressLine1Parsing == "433")
                        {
                            newStructure.StreetNumber = strAddyLine.Split(' ')[0] + " " + streetNumber;
                            newStructure.StreetName = streetName + " " + Word(strAddyLine, " ", 1);
                            string suffix = (Word(strAddyLine, " ", 2)).ToLower();
                            newStructure.StreetSuffixID = LookupViewService.GetStreetSuffix(suffix.ToLower());
                        }
                        else if (settings.AddressLine1Parsing == "434")
                        {
                            newStructure.StreetNumber = strAddyLine.Split(' ')[0] + " " + streetNumber;
                            newStructure.StreetName = streetName + " " + Word(strAddyLine, " ", 1);
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(settings.AddressLine2))
                    {
                        string strAddyLine = ((dataView.Columns.Where(c => c.Name == settings.AddressLine2)).First()).GetValue(row).ToString();
                        if (settings.AddressLine2Parsing == "435")
                        {
                            newStructure.StreetName = streetName + " " + strAddyLine.Split(' ')[0];
                            string suffix = (Word(strAddyLine, " ", 1)).ToLower();
                            newStructure.StreetSuffixID = LookupViewService.GetStreetSuffix(suffix.ToLower());
                        }
                        else if (settings.AddressLine2Parsing == "436")
                        {
                            newStructure.StreetName = streetName + " " + strAddyLine;
                        }
                        else if (settings.AddressLine2Parsing == "437")
                        {
                            newStructure.StreetNumber = strAddyLine.Split(' ')[0];
                            newStructure.StreetName = streetName + " " + Word(strAddyLine, " ", 1);
                            string suffix = (Word(strAddyLine, " ", 2)).ToLower();
                            newStructure.StreetSuffixID = LookupViewService.GetStreetSuffix(suffix.ToLower());
                        }
                        else if (settings.AddressLine2Parsing == "438")
                        {
                            newStructure.StreetNumber = strAddyLine.Split(' ')[0];
                            newStructure.StreetName = Word(strAddyLine, " ", 1);
                        }
                    }

                    // A mapped StreetSuffix column is applied last and overrides any suffix set by
                    // the address sections. "439" uses the whole cell, "440" word 1 and "441" word
                    // 2, split on single spaces. Any other code falls through with the raw cell,
                    // which is lowercased before the lookup in every case.
                    if (!string.IsNullOrWhiteSpace(settings.StreetSuffix))
                    {
                        string strAddyLine = ((dataView.Columns.Where(c => c.Name == settings.StreetSuffix)).First()).GetValue(row).ToString();
                        if (settings.StreetSuffixParsing == "439")
                        {
                            strAddyLine = strAddyLine.ToLower();
                        }
                        else if (settings.StreetSuffixParsing == "440")
                        {
                            strAddyLine = Word(strAddyLine, " ", 1).ToLower();
                        }
                        else if (settings.StreetSuffixParsing == "441")
                        {
                            strAddyLine = Word(strAddyLine, " ", 2).ToLower();
                        }
                        newStructure.StreetSuffixID = LookupViewService.GetStreetSuffix(strAddyLine.ToLower());
                    }

                    if (!string.IsNullOrWhiteSpace(settings.ApartmentUnit))
                    {
                        string apartmentUnit = ((dataView.Columns.Where(c => c.Name == settings.ApartmentUnit)).First()).GetValue(row).ToString();
                    }

                    // This and the other numeric and date fields below use TryParse with the
                    // current culture. Text that does not parse leaves the property at its default
                    // instead of failing the row.
                    if (!string.IsNullOrWhiteSpace(settings.BFE))
                    {
                        decimal bfe;
                        if (decimal.TryParse(((dataView.Columns.Where(c => c.Name == settings.BFE)).First()).GetValue(row).ToString(), out bfe))
                        {
                            newStructure.BFE = bfe;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(settings.City))
                    {
                        string city = ((dataView.Columns.Where(c => c.Name == settings.City)).First()).GetValue(row).ToString();
                        newStructure.City = city;
                    }

                    if (!string.IsNullOrWhiteSpace(settings.State))
                    {
                        string stateVal = ((dataView.Columns.Where(c => c.Name == settings.State)).First()).GetValue(row).ToString();
                        // The cell must equal the full state name or the abbreviation exactly,
                        // case included. An unmatched state leaves StateID and CountyID unset, and
                        // the county column is then not read at all.
                        StateModel state = states.Where(s => s.State == stateVal || s.StateAbb == stateVal).FirstOrDefault();
                        if (state != null)
                        {
                            newStructure.StateID = state.StateID;
                            if (!string.IsNullOrWhiteSpace(settings.County))
                            {
                                string countyVal = ((dataView.Columns.Where(c => c.Name == settings.County)).First()).GetValue(row).ToString();
                                // Filtering by StateID as well ties a county name that occurs in
                                // several states to the matched state.
                                CountyModel county = counties.Where(c => c.County == countyVal && c.StateID == state.StateID).FirstOrDefault();
                                if (county != null)
                                {
                                    newStructure.CountyID = county.CountyID;
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(settings.DateOfFirmPanel))
                    {
                        DateTime firmDate;
                        if (DateTime.TryParse(((dataView.Columns.Where(c => c.Name == settings.DateOfFirmPanel)).First()).GetValue(row).ToString(), out firmDate))
                        {
                            newStructure.FIRMPanelDate = firmDate;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(settings.Datum))
                    {
                        string datum = ((dataView.Columns.Where(c => c.Name == settings.Datum)).First()).GetValue(row).ToString();
                        newStructure.Datum = datum;
                    }

                    if (!string.IsNullOrWhiteSpace(settings.FFE))
                    {
                        decimal ffe;
                        if (decimal.TryParse(((dataView.Columns.Where(c => c.Name == settings.FFE)).First()).GetValue(row).ToString(), out ffe))
                        {
                            newStructure.FirstFloorElevation = ffe;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(settings.FirmPanel))
                    {
                        string firmPanel = ((dataView.Columns.Where(c => c.Name == settings.FirmPanel)).First()).GetValue(row).ToString();
                        newStructure.FIRMPanelNumber = firmPanel;
                    }

                    if (!string.IsNullOrWhiteSpace(settings.FirmZone))
                    {
                        // The cell text is looked up by name among lookups of type FirmPanelZone.
                        // When there is no match, a new LookupViewModel is used instead, and
                        // FIRMZone is assigned only when the resulting LookupID is above zero.
                        int firmZoneId = (LookupViewService.GetSingleLookupByName(((dataView.Columns.Where(c => c.Name == settings.FirmZone)).First()).GetValue(row).ToString(), (int)LookupType.FirmPanelZone) ?? new LookupViewModel()).LookupID;
                        if (firmZoneId > 0)
                        {
                            newStructure.FIRMZone = firmZoneId;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(settings.Latitude))
                    {
                        decimal latitude;
                        if (decimal.TryParse(((dataView.Columns.Where(c => c.Name == settings.Latitude)).First()).GetValue(row).ToString(), out latitude))
                        {
                            newStructure.Latitude = latitude;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(settings.Longitude))
                    {
                        decimal longitude;
                        if (decimal.TryParse(((dataView.Columns.Where(c => c.Name == settings.Longitude)).First()).GetValue(row).ToString(), out longitude))
                        {
                            newStructure.Longitude = longitude;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(settings.LotNum))
                    {
                        string lotNum = ((dataView.Columns.Where(c => c.Name == settings.LotNum)).First()).GetValue(row).ToString();
                        newStructure.LotNumber = lotNum;
                    }

                    if (!string.IsNullOrWhiteSpace(settings.NFIPID))
                    {
                        string nfipID = ((dataView.Columns.Where(c => c.Name == settings.NFIPID)).First()).GetValue(row).ToString();
                        newStructure.NFIPCID = nfipID;
                    }

                    if (!string.IsNullOrWhiteSpace(settings.NFIPName))
                    {
                        string nfipCommunityName = ((dataView.Columns.Where(c => c.Name == settings.NFIPName)).First()).GetValue(row).ToString();
                        newStructure.NFIPCommunityName = nfipCommunityName;
                    }

                    if (!string.IsNullOrWhiteSpace(settings.NFIPSuffix))
                    {
                        string panelSuffix = ((dataView.Columns.Where(c => c.Name == settings.NFIPSuffix)).First()).GetValue(row).ToString();
                        newStructure.PanelSuffix = panelSuffix;
                    }

                    if (!string.IsNullOrWhiteSpace(settings.OwnersFirstName))
                    {
                        string firstName = ((dataView.Columns.Where(c => c.Name == settings.OwnersFirstName)).First()).GetValue(row).ToString();
                        // Owner name code "430" splits on single spaces, taking word 0 as the
                        // first name and word 1 as the last name, so "John Smith" gives "John" and
                        // "Smith". "431" splits on ", " with the order reversed, so "Smith, John"
                        // gives "John" and "Smith". Other codes copy the cell unchanged. A word
                        // missing from the cell yields an empty string from Word rather than an
                        // error.
                        if(settings.OwnersFirstNameParsing == "430")
                        {
                            newStructure.OwnerFirstName = firstName.Split(' ')[0];
                        }
                        else if(settings.OwnersFirstNameParsing == "431")
                        {
                            newStructure.OwnerFirstName = Word(firstName, ", ", 1);
                        }
                        else
                        {
                            newStructure.OwnerFirstName = firstName;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(settings.OwnersLastName))
                    {
                        string lastName = ((dataView.Columns.Where(c => c.Name == settings.OwnersLastName)).First()).GetValue(row).ToString();
                        if (settings.OwnersLastNameParsing == "430")
                        {
                            newStructure.OwnerLastName = Word(lastName, " ", 1);
                        }
                        else if (settings.OwnersLastNameParsing == "431")
                        {
                            newStructure.OwnerLastName = lastName.Split(new[] { ", " }, StringSplitOptions.None)[0];
                        }
                        else
                        {
                            newStructure.OwnerLastName = lastName;
                        } 
                    }

                    if (!string.IsNullOrWhiteSpace(settings.ParcelNum))
                    {
                        string parcelNum = ((dataView.Columns.Where(c => c.Name == settings.ParcelNum)).First()).GetValue(row).ToString();
                        newStructure.ParcelNumber = parcelNum;
                    }

                    if (!string.IsNullOrWhiteSpace(settings.PhoneNumber))
                    {
                        string rawPhoneNumber = ((dataView.Columns.Where(c => c.Name == settings.PhoneNumber)).First()).GetValue(row).ToString();

                        // Keeps digits only, e.g. "(555) 123-4567" becomes "5551234567".
                        newStructure.PhoneNumber = GetNumbers(rawPhoneNumber);
                    }

                    if (!string.IsNullOrWhiteSpace(settings.PostGeoDir))
                    {
                        string postGeoDir = ((dataView.Columns.Where(c => c.Name == settings.PostGeoDir)).First()).GetValue(row).ToString();
                    }

                    if (!string.IsNullOrWhiteSpace(settings.RegFloodway))
                    {
                        // Same rule as the FIRM zone, using lookups of type Floodway.
                        int floodwayId = (LookupViewService.GetSingleLookupByName(((dataView.Columns.Where(c => c.Name == settings.RegFloodway)).First()).GetValue(row).ToString(), (int)LookupType.Floodway) ?? new LookupViewModel()).LookupID;
                        if (floodwayId > 0)
                        {
                            newStructure.RegulatoryFloodway = floodwayId;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(settings.Subdivision))
                    {
                        string subdiv = ((dataView.Columns.Where(c => c.Name == settings.Subdivision)).First()).GetValue(row).ToString();
                        newStructure.Subdivision = subdiv;
                    }

                    if (!string.IsNullOrWhiteSpace(settings.TotalSqFt))
                    {
                        decimal totalSqFt; ;
                        if (decimal.TryParse(((dataView.Columns.Where(c => c.Name == settings.TotalSqFt)).First()).GetValue(row).ToString(), out totalSqFt))
                        {
                            newStructure.SquareFootage = totalSqFt;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(settings.YrOfCon))
                    {
                        int yearOfConstruction;
                        if (int.TryParse(((dataView.Columns.Where(c => c.Name == settings.YrOfCon)).First()).GetValue(row).ToString(), out yearOfConstruction))
                        {
                            newStructure.YearOfConstruction = yearOfConstruction;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(settings.zip))
                    {
                        string zipCode = ((dataView.Columns.Where(c => c.Name == settings.zip)).First()).GetValue(row).ToString();
                        newStructure.ZipCode = zipCode;
                    }

                    if (!string.IsNullOrWhiteSpace(settings.StructureType))
                    {
                        string structureType = ((dataView.Columns.Where(c => c.Name == settings.StructureType)).First()).GetValue(row).ToString();
                        // Case is ignored by lowercasing both sides. res is checked first, so if
                        // res and nonRes are equal the type is 1, and a cell matching neither
                        // leaves StructureTypeID unset.
                        if (structureType.ToLower() == res.ToLower())
                        {
                            newStructure.StructureTypeID = 1;
                        }
                        else if (structureType.ToLower() == nonRes.ToLower())
                        {
                            newStructure.StructureTypeID = 2;
                        }
                    }

                    // Both timestamps are local time read by separate calls, so they may differ
                    // slightly. Every imported record is marked active.
                    newStructure.ImportDate = DateTime.Now;
                    newStructure.LastUpdate = DateTime.Now;
                    newStructure.Active = true;

                    structures.Add(newStructure);
                }
                catch(Exception ex)
                {
                    throw new Exception("Record " + (x + 1) + ": " + ex.Message, ex);
                }
            }

            // The whole batch goes to the property service in one call, and its int result is
            // returned to the caller.
            return _propertyService.InsertManyStructures(structures);
        }

        /// <summary>
        /// Splits on the full separator string and returns the word at a zero-based index, or an
        /// empty string when the index is past the end. Empty entries are kept, so "12  Main" split
        /// on " " gives "12", "", "Main", and index 1 is "".
        /// </summary>
        private static string Word(string text, string separator, int index)
        {
            string[] words = text.Split(new[] { separator }, StringSplitOptions.None);
            return index < words.Length ? words[index] : "";
        }

        /// <summary>
        /// Builds a string of the characters for which Char.IsDigit is true, keeping their order.
        /// An input without digits yields an empty string.
        /// </summary>
        private static string GetNumbers(string input)
        {
            return new string(input.Where(c => Char.IsDigit(c)).ToArray());
        }
    }
}
