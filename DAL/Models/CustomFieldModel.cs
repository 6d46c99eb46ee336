/*
 * Defines one custom field, keyed by a Guid, with default and uniqueness flags, a last-modified
 * timestamp, a source database id kept as text, and a display order.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DAL.Models
{
    public class CustomFieldModel
    {
        [Key]
        [DisplayName("CustomFieldID")]
        public Guid CustomFieldID { get; set; }

        [DisplayName("CustomField")]
        public string CustomField { get; set; }

        [DisplayName("DateOfLastMod")]
        public DateTime DateOfLastMod { get; set; }
        
        [DisplayName("IsDefault")]
        public bool IsDefault { get; set; }

        [DisplayName("isUnique")]
        public bool isUnique { get; set; }

        [DisplayName("OriginalDatabaseID")]
        public string OriginalDatabaseID { get; set; }

        /// <summary>
        /// zOrder appears under the label "Display Order"; it is a non-nullable int, so a field
        /// with no assigned order holds 0.
        /// </summary>
        [DisplayName("Display Order")]
        public int zOrder { get; set; }

    }
}
