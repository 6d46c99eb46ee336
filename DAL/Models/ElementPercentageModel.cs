/*
 * Records one building element's share of an assessment's damage: the element id and name, a
 * nullable percentage, a UserDamage amount, and damage values and item cost kept as text.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DAL.Models
{
    public class ElementPercentageModel
    {
        /// <summary>
        /// [Key] is on AssessmentID alone, even though the class also carries ElementID and CalcID.
        /// </summary>
        [Key]
        [DisplayName("AssessmentID")]
        public Guid AssessmentID { get; set; }

        [DisplayName("CalcID")]
        public int CalcID { get; set; }

        [DisplayName("DamageValues")]
        public string DamageValues { get; set; }

        [DisplayName("ElementID")]
        public Guid ElementID { get; set; }

        [DisplayName("ElementName")]
        public string ElementName { get; set; }

        [DisplayName("ElementPercentage")]
        public decimal? ElementPercentage { get; set; }

        [DisplayName("ItemCost")]
        public string ItemCost { get; set; }

        [DisplayName("UserDamage")]
        public decimal UserDamage { get; set; }
    }
}
