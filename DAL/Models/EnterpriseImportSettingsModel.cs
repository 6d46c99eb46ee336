/*
 * Holds one named set of import settings, keyed by an integer EIS_ID, with EISGuid also kept as a
 * string. Every remaining property is a string whose name matches a property field such as
 * address, owner, flood map, coordinates or size. AddressLine1, AddressLine2, OwnersFirstName,
 * OwnersLastName and StreetSuffix each also have a ...Parsing string beside them.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DAL.Models
{
    public class EnterpriseImportSettingsModel
    {
        [Key]
        [DisplayName("EIS_ID")]
        public int EIS_ID { get; set; }

        /// <summary>
        /// EISGuid is text rather than a Guid, so nothing here checks its format, and equality
        /// checks compare it as a string.
        /// </summary>
        [DisplayName("EISGuid")]
        public string EISGuid { get; set; }

        [DisplayName("EISName")]
        public string EISName { get; set; }

        [DisplayName("AddressLine1")]
        public string AddressLine1 { get; set; }

        /// <summary>
        /// AddressLine1Parsing pairs with AddressLine1. The same pattern holds for AddressLine2,
        /// both owner names and StreetSuffix, while the other fields have no parsing companion.
        /// </summary>
        [DisplayName("AddressLine1Parsing")]
        public string AddressLine1Parsing { get; set; }

        [DisplayName("AddressLine2")]
        public string AddressLine2 { get; set; }

        [DisplayName("AddressLine2Parsing")]
        public string AddressLine2Parsing { get; set; }

        [DisplayName("ApartmentUnit")]
        public string ApartmentUnit { get; set; }

        [DisplayName("BFE")]
        public string BFE { get; set; }

        [DisplayName("City")]
        public string City { get; set; }

        [DisplayName("County")]
        public string County { get; set; }

        [DisplayName("DateOfFirmPanel")]
        public string DateOfFirmPanel { get; set; }

        [DisplayName("Datum")]
        public string Datum { get; set; }

        [DisplayName("FFE")]
        public string FFE { get; set; }

        [DisplayName("FirmPanel")]
        public string FirmPanel { get; set; }

        [DisplayName("FirmZone")]
        public string FirmZone { get; set; }

        /// <summary>
        /// Latitude and Longitude are strings here while BulkEditorModel holds them as nullable
        /// decimals, so moving a value across needs a numeric parse, which can fail.
        /// </summary>
        [DisplayName("Latitude")]
        public string Latitude { get; set; }

        [DisplayName("Longitude")]
        public string Longitude { get; set; }

        [DisplayName("LotNum")]
        public string LotNum { get; set; }

        [DisplayName("NFIPID")]
        public string NFIPID { get; set; }

        [DisplayName("NFIPName")]
        public string NFIPName { get; set; }

        [DisplayName("NFIPSuffix")]
        public string NFIPSuffix { get; set; }

        [DisplayName("OwnersFirstName")]
        public string OwnersFirstName { get; set; }

        [DisplayName("OwnersFirstNameParsing")]
        public string OwnersFirstNameParsing { get; set; }

        [DisplayName("OwnersLastName")]
        public string OwnersLastName { get; set; }

        [DisplayName("OwnersLastNameParsing")]
        public string OwnersLastNameParsing { get; set; }

        [DisplayName("ParcelNum")]
        public string ParcelNum { get; set; }

        [DisplayName("PhoneNumber")]
        public string PhoneNumber { get; set; }

        [DisplayName("PostGeoDir")]
        public string PostGeoDir { get; set; }

        /// <summary>
        /// RegFloodway is a string, whereas BulkEditorModel and DefaultModel use nullable ints for
        /// the regulatory floodway.
        /// </summary>
        [DisplayName("RegFloodway")]
        public string RegFloodway { get; set; }

        [DisplayName("State")]
        public string State { get; set; }

        [DisplayName("StreetSuffix")]
        public string StreetSuffix { get; set; }

        [DisplayName("StreetSuffixParsing")]
        public string StreetSuffixParsing { get; set; }

        [DisplayName("StructureType")]
        public string StructureType { get; set; }

        [DisplayName("Subdivision")]
        public string Subdivision { get; set; }

        /// <summary>
        /// TotalSqFt and YrOfCon are also text, unlike SquareFootage (a decimal) and
        /// YearOfConstruction (an int) in BulkEditorModel.
        /// </summary>
        [DisplayName("TotalSqFt")]
        public string TotalSqFt { get; set; }

        [DisplayName("YrOfCon")]
        public string YrOfCon { get; set; }

        [DisplayName("Zip")]
        public string Zip { get; set; }
    }
}
