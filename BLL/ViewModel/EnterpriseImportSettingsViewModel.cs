/*
 * Plain data holder of a named import settings record, with no logic of its own: an int key, a
 * GUID kept as text, a name, and one string for each property field.
 */
namespace BLL.ViewModel
{
    /// <summary>
    /// Every member except EIS_ID is a string. Values such as Latitude, TotalSqFt, YrOfCon and
    /// DateOfFirmPanel therefore have no numeric or date type here, and any conversion is left to
    /// the code that reads them.
    /// </summary>
    public class EnterpriseImportSettingsViewModel
    {
        public int EIS_ID { get; set; }

        public string EISGuid { get; set; }

        public string EISName { get; set; }

        public string AddressLine1 { get; set; }

        /// <summary>
        /// AddressLine1, AddressLine2, OwnersFirstName, OwnersLastName and StreetSuffix each have a
        /// matching ...Parsing string. The two members of a pair are independent properties, and
        /// nothing here ties them together.
        /// </summary>
        public string AddressLine1Parsing { get; set; }

        public string AddressLine2 { get; set; }

        public string AddressLine2Parsing { get; set; }

        public string ApartmentUnit { get; set; }

        public string BFE { get; set; }

        public string City { get; set; }

        public string County { get; set; }

        public string DateOfFirmPanel { get; set; }

        public string Datum { get; set; }

        public string FFE { get; set; }

        public string FirmPanel { get; set; }

        public string FirmZone { get; set; }

        public string Latitude { get; set; }

        public string Longitude { get; set; }

        public string LotNum { get; set; }

        public string NFIPID { get; set; }

        public string NFIPName { get; set; }

        public string NFIPSuffix { get; set; }

        public string OwnersFirstName { get; set; }

        public string OwnersFirstNameParsing { get; set; }

        public string OwnersLastName { get; set; }

        public string OwnersLastNameParsing { get; set; }

        public string ParcelNum { get; set; }

        public string PhoneNumber { get; set; }

        public string PostGeoDir { get; set; }

        public string RegFloodway { get; set; }

        public string State { get; set; }

        public string StreetSuffix { get; set; }

        public string StreetSuffixParsing { get; set; }

        public string StructureType { get; set; }

        public string Subdivision { get; set; }

        public string TotalSqFt { get; set; }

        public string YrOfCon { get; set; }

        public string zip { get; set; }
    }
}
