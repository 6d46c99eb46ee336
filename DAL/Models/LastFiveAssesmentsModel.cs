/*
 * Holds a summary row for one assessment, keyed by AssessmentID, with its property's ID and its
 * street address and structure type as text.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Models
{
    public class LastFiveAssesmentsModel
    {

        [Key]
        [DisplayName("AssessmentID")]
        public Guid AssessmentID { get; set; }


        [DisplayName("PropertyID")]
        public Guid PropertyID { get; set; }


        [DisplayName("StreetAddress")]
        public string StreetAddress { get; set; }


        [DisplayName("StructureType")]
        public string StructureType { get; set; }


        /// <summary>
        /// This is not nullable, so a missing value reads as DateTime.MinValue, unlike the nullable
        /// LastUpdate on AssessmentModel.
        /// </summary>
        [DisplayName("LastUpdate")]
        public DateTime LastUpdate { get; set; }

    }
}
