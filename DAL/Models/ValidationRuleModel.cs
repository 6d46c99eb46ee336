/*
 * Describes one validation rule: the assessment type, tab, control and field it targets, the rule
 * and its type, and the pin color and message tied to it.
 */
using System.ComponentModel;
 

namespace DAL.Models
{
    public class ValidationRuleModel
    {
        [DisplayName("AssessmentType")]
        public string AssessmentType { get; set; }

        [DisplayName("ControlName")]
        public string ControlName { get; set; }

        [DisplayName("FieldName")]
        public string FieldName { get; set; }

        [DisplayName("PinColor")]
        public string PinColor { get; set; }

        [DisplayName("PinMessage")]
        public string PinMessage { get; set; }

        [DisplayName("Tab")]
        public string Tab { get; set; }

        [DisplayName("ValidationID")]
        public int ValidationID { get; set; }

        [DisplayName("ValidationRule")]
        public string ValidationRule { get; set; }

        [DisplayName("ValidationType")]
        public string ValidationType { get; set; }

        /// <summary>
        /// Kept beside ValidationType, so a rule carries both a numeric and a text form of its
        /// type.
        /// </summary>
        [DisplayName("ValidationTypeID")]
        public int ValidationTypeID { get; set; }

        /// <summary>
        /// ModelName is the only property here without a DisplayName attribute.
        /// </summary>
        public string ModelName { get; set; }

    }
}
