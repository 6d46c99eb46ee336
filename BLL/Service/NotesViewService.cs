/*
 * Adapts note records from the DAL NotesService into NotesViewModel objects and back, so callers
 * use Guid IDs while the data layer is addressed by string IDs. Reads copy NoteID, NoteName, Notes
 * and Active field by field, and SaveNote chooses between insert and update from the ID.
 */
using System;
using System.Collections.Generic;
using BLL.ViewModel;

namespace BLL.Service
{
    public class NotesViewService
    {
        /// <summary>
        /// Created in the constructor and used by every method, so each NotesViewService instance
        /// has its own DAL service.
        /// </summary>
        private DAL.Services.NotesService _NotesService;
        public NotesViewService()
        {
            _NotesService = new DAL.Services.NotesService();
        }

        public List<NotesViewModel> GetAllNotes()
        {
            var dalNotes = _NotesService.GetAllNotes();
            var notes = new List<NotesViewModel>();

            foreach (var dalNote in dalNotes)
            {
                var note = new NotesViewModel
                {
                    NoteID = dalNote.NoteID,
                    NoteName = dalNote.NoteName,
                    Notes = dalNote.Notes,
                    Active = dalNote.Active
                };
                notes.Add(note);
            }
            return notes;
        }
        public NotesViewModel GetNote(Guid noteID)
        {
            var note = _NotesService.GetNote(noteID.ToString());
            var noteView = new NotesViewModel
            {
                NoteID = note.NoteID,
                NoteName = note.NoteName,
                Notes = note.Notes,
                Active = note.Active
            };

            return noteView;
        }

        /// <summary>
        /// Copies the view model onto the existing DAL record, or onto a new one when GetNote
        /// returns null. An empty NoteID means a new note: a fresh Guid is generated and written
        /// back into the passed-in view model so the caller gets the new key, then the record is
        /// inserted. Any other ID goes to UpdateNotes. The method returns the same object it
        /// received.
        /// </summary>
        public NotesViewModel SaveNote(NotesViewModel note)
        {
            var dalNote = _NotesService.GetNote(note.NoteID.ToString());
            if (dalNote == null)
            {
                dalNote = new DAL.Models.NotesModel();
            }

            dalNote.NoteID = note.NoteID;
            dalNote.NoteName = note.NoteName;
            dalNote.Notes = note.Notes;
            dalNote.Active = note.Active;

            if (dalNote.NoteID == Guid.Empty)
            {
                dalNote.NoteID = Guid.NewGuid();
                note.NoteID = dalNote.NoteID;
                _NotesService.InsertNotes(dalNote);
            }
            else
            {
                _NotesService.UpdateNotes(dalNote, dalNote.NoteID.ToString());
            }

            return note;
        }

        public void DeleteNote(Guid noteID)
        {
            _NotesService.DeleteNotes(noteID.ToString());

        }
    }
}
