/*
 * Narrow property shape for the bulk editor, keyed by PropertyID. It holds location, owner,
 * flood-map, elevation and coordinate fields, which are a subset of the property columns in
 * BulkEditorModel.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DAL.Models
{
    public class BulkEditorPropertyModel
    {
        [Key]
        public System.Guid PropertyID { get; set; }
        /// <summary>
        /// BaseCostPerSqFt is a nullable decimal here but a string in BulkEditorModel, so values
        /// that move between the two must be converted, and parsing the string can fail.
        /// </summary>
        public Nullable<decimal> BaseCostPerSqFt { get; set; }
        public Nullable<decimal> BFE { get; set; }
        public string City { get; set; }
        public Nullable<int> CountyID { get; set; }
        public string FIRMPanelNumber { get; set; }
        public Nullable<System.DateTime> FIRMPanelDate { get; set; }
        public string FIRMZone { get; set; }
        public Nullable<decimal> FirstFloorElevation { get; set; }
        public Nullable<decimal> Latitude { get; set; }
        public Nullable<decimal> Longitude { get; set; }
        public string LotNumber { get; set; }
        public string NFIPCID { get; set; }
        public string NFIPCommunityName { get; set; }
        public string OwnerFirstName { get; set; }
        public string OwnerLastName { get; set; }
        public string ParcelNumber { get; set; }
        public Nullable<int> StateID { get; set; }
        public string StreetName { get; set; }
        public string StreetNumber { get; set; }
        public Nullable<int> StreetSuffixID { get; set; }
        public string Subdivision { get; set; }
        public Nullable<int> YearOfConstruction { get; set; }
        public string ZipCode { get; set; }
        public string Datum { get; set; }

    }
}
