/*
 * Holds one stored value of a custom field for the object named by ObjectIdentifier, with its
 * result text, result type and an int display order.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace BLL.ViewModel
{
    public class CustomFieldResultsViewModel
    {
        [Key]
        [DisplayName("CustomFieldID")]
        public Guid CustomFieldID { get; set; }

        [DisplayName("ObjectIdentifier")]
        public Guid ObjectIdentifier { get; set; }

        [DisplayName("Result")]
        public string Result { get; set; }

        /// <summary>
        /// The label has a space, unlike the property name.
        /// </summary>
        [DisplayName("Result Type")]
        public string ResultType { get; set; }

        [DisplayName("Display Order")]
        public int zOrder { get; set; }

    }
}
