/*
 * Summarizes one assessment with its Guid, the property's Guid, street address, structure type and
 * last update time.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace BLL.ViewModel
{
    public class LastFiveAssessmentsViewModel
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
        /// Non-nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        [DisplayName("LastUpdate")]
        public DateTime LastUpdate { get; set; }

    }
}
