/*
 * Maps enterprise import setting records between the data-layer model and the view model, copying
 * one property at a time in both directions. All reads, saves and deletes go through a single data
 * service held by the instance. GetAllSettings and GetSetting copy stored fields into view models,
 * and SaveSetting copies them back into a new data model. SaveSetting then chooses between update
 * and insert by the identifier. After an insert it writes the generated identifier onto the
 * caller's own view model, so the caller can keep using that object.
 */
using BLL.ViewModel;
using DAL.Services;
using System.Collections.Generic;

namespace BLL.Service
{
    public class EnterpriseImportSettingViewService
    {
        /// <summary>
        /// Data service created once in the constructor; every method on this instance reads and
        /// writes through it.
        /// </summary>
        private EnterpriseImportSettings _EnterpriseImportSettings;

        public EnterpriseImportSettingViewService()
        {
            _EnterpriseImportSettings = new EnterpriseImportSettings();
        }

        public List<EnterpriseImportSettingsViewModel> GetAllSettings()
        {
            // Stays empty and is returned as is when the data service yields no settings.
            List<EnterpriseImportSettingsViewModel> List = new List<EnterpriseImportSettingsViewModel>();

            foreach (var item in _EnterpriseImportSettings.GetAllEnterpriseImportSettings())
            {
                // Each record gets its own view model with fields copied one to one; a field added
                // here must also be added to the same mapping in GetSetting and SaveSetting, or it
                // is lost on the round trip.
                var x = new EnterpriseImportSettingsViewModel();
                x.AddressLine1 = item.AddressLine1;
                x.AddressLine1Parsing = item.AddressLine1Parsing;
                x.AddressLine2 = item.AddressLine2;
                x.AddressLine2Parsing = item.AddressLine2Parsing;
                x.ApartmentUnit = item.ApartmentUnit;
                x.BFE = item.BFE;
                x.City = item.City;
                x.County = item.County;
                x.DateOfFirmPanel = item.DateOfFirmPanel;
                x.Datum = item.Datum;
                x.EIS_ID = item.EIS_ID;
                x.EISGuid = item.EISGuid;
                x.EISName = item.EISName;
                x.FFE = item.FFE;
                x.Latitude = item.Latitude;
                x.Longitude = item.Longitude;
                x.LotNum = item.LotNum;
                x.NFIPID = item.NFIPID;
                x.NFIPName = item.NFIPName;
                x.NFIPSuffix = item.NFIPSuffix;

                x.OwnersFirstName = item.OwnersFirstName;
                x.OwnersFirstNameParsing = item.OwnersFirstNameParsing;
                x.OwnersLastName = item.OwnersLastName;
                x.OwnersLastNameParsing = item.OwnersLastNameParsing;

                x.ParcelNum = item.ParcelNum;
                x.PhoneNumber = item.PhoneNumber;
                x.PostGeoDir = item.PostGeoDir;

                x.RegFloodway = item.RegFloodway;

                x.State = item.State;

                x.StreetSuffix = item.StreetSuffix;
                x.StreetSuffixParsing = item.StreetSuffixParsing;
                x.StructureType = item.StructureType;
                x.Subdivision = item.Subdivision;
                x.TotalSqFt = item.TotalSqFt;
                x.YrOfCon = item.YrOfCon;
                // The view model spells this property in lowercase while the data model uses Zip;
                // both hold the same value.
                x.zip = item.Zip;
                x.FirmPanel = item.FirmPanel;
                x.FirmZone = item.FirmZone;
                List.Add(x);
            }
            return List;
        }

        public EnterpriseImportSettingsViewModel GetSetting(int SettingID)
        {
            var item = _EnterpriseImportSettings.GetEnterpriseImportSettings(SettingID);
            // When no record matches the id, a blank model is mapped instead, so callers get a
            // view model holding a new model's default values rather than null.
            if (item == null)
            {
                item = new DAL.Models.EnterpriseImportSettingsModel();
            }

            var x = new EnterpriseImportSettingsViewModel();
            x.AddressLine1 = item.AddressLine1;
            x.AddressLine1Parsing = item.AddressLine1Parsing;
            x.AddressLine2 = item.AddressLine2;
            x.AddressLine2Parsing = item.AddressLine2Parsing;
            x.ApartmentUnit = item.ApartmentUnit;
            x.BFE = item.BFE;
            x.City = item.City;
            x.County = item.County;
            x.DateOfFirmPanel = item.DateOfFirmPanel;
            x.Datum = item.Datum;
            x.EIS_ID = item.EIS_ID;
            x.EISGuid = item.EISGuid;
            x.EISName = item.EISName;
            x.FFE = item.FFE;
            x.Latitude = item.Latitude;
            x.Longitude = item.Longitude;
            x.LotNum = item.LotNum;
            x.NFIPID = item.NFIPID;
            x.NFIPName = item.NFIPName;
            x.NFIPSuffix = item.NFIPSuffix;

            x.OwnersFirstName = item.OwnersFirstName;
            x.OwnersFirstNameParsing = item.OwnersFirstNameParsing;
            x.OwnersLastName = item.OwnersLastName;
            x.OwnersLastNameParsing = item.OwnersLastNameParsing;

            x.ParcelNum = item.ParcelNum;
            x.PhoneNumber = item.PhoneNumber;
            x.PostGeoDir = item.PostGeoDir;

            x.RegFloodway = item.RegFloodway;

            x.State = item.State;

            x.StreetSuffix = item.StreetSuffix;
            x.StreetSuffixParsing = item.StreetSuffixParsing;
            x.StructureType = item.StructureType;
            x.Subdivision = item.Subdivision;
            x.TotalSqFt = item.TotalSqFt;
            x.YrOfCon = item.YrOfCon;
            x.zip = item.Zip;
            x.FirmPanel = item.FirmPanel;
            x.FirmZone = item.FirmZone;
            return x;
        }

        public EnterpriseImportSettingsViewModel SaveSetting(EnterpriseImportSettingsViewModel item)
        {
            // A fresh data model is built from the view model without reading the stored record
            // first, so every field listed here is written from whatever the view model holds.
            var x = new DAL.Models.EnterpriseImportSettingsModel();
            x.AddressLine1 = item.AddressLine1;
            x.AddressLine1Parsing = item.AddressLine1Parsing;
            x.AddressLine2 = item.AddressLine2;
            x.AddressLine2Parsing = item.AddressLine2Parsing;
            x.ApartmentUnit = item.ApartmentUnit;
            x.BFE = item.BFE;
            x.City = item.City;
            x.County = item.County;
            x.DateOfFirmPanel = item.DateOfFirmPanel;
            x.Datum = item.Datum;
            x.EIS_ID = item.EIS_ID;
            x.EISGuid = item.EISGuid;
            x.EISName = item.EISName;
            x.FFE = item.FFE;
            x.Latitude = item.Latitude;
            x.Longitude = item.Longitude;
            x.LotNum = item.LotNum;
            x.NFIPID = item.NFIPID;
            x.NFIPName = item.NFIPName;
            x.NFIPSuffix = item.NFIPSuffix;

            x.OwnersFirstName = item.OwnersFirstName;
            x.OwnersFirstNameParsing = item.OwnersFirstNameParsing;
            x.OwnersLastName = item.OwnersLastName;
            x.OwnersLastNameParsing = item.OwnersLastNameParsing;

            x.ParcelNum = item.ParcelNum;
            x.PhoneNumber = item.PhoneNumber;
            x.PostGeoDir = item.PostGeoDir;

            x.RegFloodway = item.RegFloodway;

            x.State = item.State;

            x.StreetSuffix = item.StreetSuffix;
            x.StreetSuffixParsing = item.StreetSuffixParsing;
            x.StructureType = item.StructureType;
            x.Subdivision = item.Subdivision;
            x.TotalSqFt = item.TotalSqFt;
            x.YrOfCon = item.YrOfCon;
            x.Zip = item.zip;
            x.FirmPanel = item.FirmPanel;
            x.FirmZone = item.FirmZone;
            // A positive EIS_ID means an existing record and is updated in place; zero or below
            // means a new one. For example, a view model with EIS_ID 0 goes to the insert branch.
            if (item.EIS_ID > 0)
            {
                _EnterpriseImportSettings.UpdateEnterpriseImportSettings(x, item.EIS_ID);
                return item;
            }
            else
            {
                var y = _EnterpriseImportSettings.InsertEnterpriseImportSettings(x);
                // The generated id is copied onto the passed-in view model and that same instance
                // is returned, so saving it again takes the update branch instead of inserting a
                // duplicate.
                item.EIS_ID = y.EIS_ID;
                return item;
            }
        }

        public void DeleteSetting(EnterpriseImportSettingsViewModel item)
        {
            // Only EIS_ID is used; the other fields of the view model play no part in the delete.
            _EnterpriseImportSettings.DeleteEnterpriseImportSettings(item.EIS_ID);
        }
    }
}
