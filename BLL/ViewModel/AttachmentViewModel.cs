/*
 * Describes one file attached to an inspection, with its type, description, file name, and flags
 * for the default image and active state.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace BLL.ViewModel
{
    public class AttachmentViewModel
    {
        /// <summary>
        /// The key is a nullable int, so it can be null until one is assigned. Both bool flags
        /// default to false.
        /// </summary>
        [Key]
        [DisplayName("AttachmentID")]
        public int? AttachmentID { get; set; }

        [DisplayName("AttachmentType")]
        public string AttachmentType { get; set; }

        [DisplayName("DefaultImage")]
        public bool DefaultImage { get; set; }

        [DisplayName("Description")]
        public string Description { get; set; }

        [DisplayName("FileName")]
        public string FileName { get; set; }

        [DisplayName("InspectionID")]
        public Guid InspectionID { get; set; }

        public bool Active { get; set; }
    }
}
