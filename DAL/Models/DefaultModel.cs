/*
 * Holds one record of preset values that mirror property and assessment fields (location, flood
 * map, inspection and cost data). Most of these values are stored as strings, even where
 * BulkEditorModel uses dates, decimals or ids for the same data.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DAL.Models
{
    public class DefaultModel
    {
        /// <summary>
        /// [Key] is on BFE, a string, not on the integer DefaultValueID further down, so
        /// data-annotation tooling treats BFE as the identity.
        /// </summary>
        [Key]
        [DisplayName("BFE")]
        public string BFE { get; set; }

        [DisplayName("CauseOfDamage")]
        public string CauseOfDamage { get; set; }

        [DisplayName("City")]
        public string City { get; set; }

        [DisplayName("CommunityUse")]
        public string CommunityUse { get; set; }

        [DisplayName("CostDataDate")]
        public string CostDataDate { get; set; }

        [DisplayName("CostDataRef")]
        public string CostDataRef { get; set; }

        /// <summary>
        /// County, FirmZone, RegulatoryFloodway and State are nullable ints, so null means no
        /// preset; FirmZone is an int here while BulkEditorModel keeps FIRMZone as a string.
        /// </summary>
        [DisplayName("County")]
        public int? County { get; set; }

        /// <summary>
        /// DateDamagedOccurred, DateOfFirmPanel, DateOfInspection and CostDataDate are strings.
        /// They must be parsed before they can fill the nullable DateTime fields in
        /// BulkEditorModel, and that parse can fail on text that is not a date.
        /// </summary>
        [DisplayName("DateDamagedOccurred")]
        public string DateDamagedOccurred { get; set; }

        [DisplayName("DateOfFirmPanel")]
        public string DateOfFirmPanel { get; set; }

        [DisplayName("DateOfInspection")]
        public string DateOfInspection { get; set; }

        [DisplayName("Datum")]
        public string Datum { get; set; }

        [DisplayName("DefaultValueID")]
        public int DefaultValueID { get; set; }

        [DisplayName("DurationOfFlood")]
        public string DurationOfFlood { get; set; }

        [DisplayName("DurationOfFloodUnit")]
        public string DurationOfFloodUnit { get; set; }
        
        [DisplayName("FirmPanelNumber")]
        public string FirmPanelNumber { get; set; }
        
        [DisplayName("FirmZone")]
        public int? FirmZone { get; set; }
        
        [DisplayName("InspectedBy")]
        public string InspectedBy { get; set; }

        [DisplayName("InspectedPhone")]
        public string InspectedPhone { get; set; }

        [DisplayName("LocalMultiplier")]
        public string LocalMultiplier { get; set; }

        [DisplayName("NFIPCommunityID")]
        public string NFIPCommunityID { get; set; }

        [DisplayName("NFIPCommunityName")]
        public string NFIPCommunityName { get; set; }

        [DisplayName("RegulatoryFloodway")]
        public int? RegulatoryFloodway { get; set; }

        [DisplayName("State")]
        public int? State { get; set; }

        [DisplayName("Suffix")]
        public string Suffix { get; set; }

        [DisplayName("YearOfConstruction")]
        public string YearOfConstruction { get; set; }

        [DisplayName("Zip")]
        public string Zip { get; set; }

        /// <summary>
        /// BaseCost is the only decimal in the class; null means no preset base cost.
        /// </summary>
        [DisplayName("BaseCost")]
        public decimal? BaseCost { get; set; }
    }
}
