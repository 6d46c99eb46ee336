/*
 * Defines three shapes for values stored against custom fields. CustomFieldResultModel pairs a
 * field id with a generic ObjectIdentifier, a text result, a result type and a display order.
 * CustomField_AssessmentModel and CustomField_PropertyModel bind the same text Result to an
 * assessment id or a property id instead.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DAL.Models
{
    public class CustomFieldResultModel
        {
        /// <summary>
        /// [Key] sits on CustomFieldID alone; ObjectIdentifier is not part of the declared key.
        /// </summary>
        [Key]
        [DisplayName("CustomFieldID")]
        public Guid CustomFieldID { get; set; }

        [DisplayName("ObjectIdentifier")]
        public Guid ObjectIdentifier { get; set; }

        [DisplayName("Result")]
        public string Result { get; set; }

        [DisplayName("Result Type")]
        public string ResultType { get; set; }

        [DisplayName("Display Order")]
        public int zOrder { get; set; }
    }

    /// <summary>
    /// Neither link class declares a [Key] attribute.
    /// </summary>
    public class CustomField_AssessmentModel
    {

        [DisplayName("CustomFieldID")]
        public Guid CustomFieldID { get; set; }

        [DisplayName("AssessmentID")]
        public Guid AssessmentID { get; set; }

        [DisplayName("Result")]
        public string Result { get; set; }
    }

    public class CustomField_PropertyModel
    {

        [DisplayName("CustomFieldID")]
        public Guid CustomFieldID { get; set; }

        [DisplayName("PropertyID")]
        public Guid PropertyID { get; set; }

        [DisplayName("Result")]
        public string Result { get; set; }
    }
}
