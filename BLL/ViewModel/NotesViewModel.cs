/*
 * Holds one named note with a Guid key and an active flag.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace BLL.ViewModel
{
    public class NotesViewModel
    {
        [Key]
        [DisplayName("NoteID")]
        public Guid NoteID { get; set; }

        /// <summary>
        /// The label reads Note while the property is Notes.
        /// </summary>
        [DisplayName("Note")]
        public string Notes { get; set; }

        [DisplayName("NoteName")]
        public string NoteName { get; set; }

        [DisplayName("Active")]
        public bool Active { get; set; }
    }
}
