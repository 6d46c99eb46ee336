/*
 * Holds a named note keyed by a Guid, with its text and an Active flag.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Models
{
    public class NotesModel
    {
        [Key]
        [DisplayName("NoteID")]
        public Guid NoteID { get; set; }

        /// <summary>
        /// The property is named Notes, but its display name is the singular "Note".
        /// </summary>
        [DisplayName("Note")]
        public string Notes { get; set; }

        [DisplayName("NoteName")]
        public string NoteName { get; set; }

        [DisplayName("Active")]
        public bool Active { get; set; }
    }
}
