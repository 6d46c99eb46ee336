/*
 * Holds a flat row that mixes assessment fields (AssessmentID, DateofInspection, InspectorName,
 * PercentDamage) with property location and identity fields. The fields it shares with
 * AssessmentModel and PropertyModel keep the same names and types.
 */
using System;

namespace DAL.Models
{
    public class GeoFileModel
    {

        /// <summary>
        /// This defaults to false, and neither source model has a matching field.
        /// </summary>
        public bool Selected { get; set; }

        public Guid AssessmentID { get; set; }

        public DateTime? DateofInspection { get; set; }

        public string InspectorName { get; set; }

        public decimal? PercentDamage { get; set; }

        public Guid PropertyID { get; set; }

        public string City { get; set; }

        public string FIRMPanelNumber { get; set; }

        public decimal? Latitude { get; set; }

        public decimal? Longitude { get; set; }

        public string LotNumber { get; set; }

        public string NFIPCID { get; set; }

        public string NFIPCommunityName { get; set; }

        public string OwnersName { get; set; }

        public string ParcelNumber { get; set; }

        public string Address { get; set; }

        public string County { get; set; }

        /// <summary>
        /// This is an integer here, unlike the string StructureType on LastFiveAssesmentsModel.
        /// </summary>
        public int? StructureType { get; set; }

        public string ZipCode { get; set; }

    }
}
