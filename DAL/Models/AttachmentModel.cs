/*
 * Holds one attachment record, keyed by an integer AttachmentID and linked to an assessment
 * through AssessmentID. DisplayName attributes supply the label for each property in data-bound
 * views.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DAL.Models
{
    public class AttachmentModel
    {
        [Key]
        [DisplayName("AttachmentID")]
        public int AttachmentID { get; set; }

        [DisplayName("AttachmentType")]
        public string AttachmentType { get; set; }

        [DisplayName("DefaultImage")]
        public bool DefaultImage { get; set; }

        [DisplayName("Description")]
        public string Description { get; set; }

        [DisplayName("FileName")]
        public string FileName { get; set; }

        [DisplayName("AssessmentID")]
        public Guid AssessmentID { get; set; }

        /// <summary>
        /// Active is the only property here without a DisplayName attribute, so views that bind to
        /// it show the property name itself.
        /// </summary>
        public bool Active { get; set; }


    }
}
