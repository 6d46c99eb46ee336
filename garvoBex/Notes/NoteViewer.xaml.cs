using System;
using System.Windows;
using System.Windows.Controls;
using BLL.Service;
using BLL.ViewModel;

namespace garvoBex.Notes
{
    /// <summary>
    /// Interaction logic for NoteViewer.xaml: list, add, edit and delete notes.
    /// </summary>
    public partial class NoteViewer : Window
    {
        /// <summary>
        /// The service is created with the window and reused for every list, load, save and delete
        /// call it makes.
        /// </summary>
        private readonly NotesViewService _NotesViewService = new NotesViewService();
        /// <summary>
        /// The note the editor is bound to; Save and Delete always act on this object, not on the
        /// list selection.
        /// </summary>
        private NotesViewModel _Note = new NotesViewModel();

        public NoteViewer()
        {
            InitializeComponent();
        }

        public void LoadData()
        {
            // Replacing ItemsSource rebuilds the list, so any selection from before the refresh is
            // dropped.
            listNotes.ItemsSource = _NotesViewService.GetAllNotes();
            // Every refresh also resets the editor to a blank note, so callers that want a note
            // shown must call ShowNote afterwards.
            ShowNote(new NotesViewModel());
        }

        private void ShowNote(NotesViewModel note)
        {
            _Note = note;
            textBoxNoteName.EditValue = note.NoteName;
            textBoxNotes.EditValue = note.Notes;
        }

        private void listNotes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared by the New button or by a list
            // refresh; the cast and null check skip those cases.
            var note = listNotes.SelectedItem as NotesViewModel;
            if (note != null) ShowNote(_NotesViewService.GetNote(note.NoteID));
        }

        private void buttonNew_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the selection raises SelectionChanged with no item, which the handler
            // ignores.
            listNotes.SelectedItem = null;
            ShowNote(new NotesViewModel());
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(textBoxNoteName.Text))
            {
                MessageBox.Show("Please enter a name for the note.", "Notes", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            _Note.NoteName = textBoxNoteName.Text;
            _Note.Notes = textBoxNotes.Text;
            _Note.Active = true;
            // The saved ID is kept before LoadData, because LoadData replaces _Note with a blank
            // note.
            Guid noteId = _NotesViewService.SaveNote(_Note).NoteID;
            LoadData();
            ShowNote(_NotesViewService.GetNote(noteId));
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            // Guid.Empty marks a note with no stored ID, so there is nothing to send to the
            // service.
            if (_Note.NoteID == Guid.Empty) return;
            if (MessageBox.Show("Delete the note '" + _Note.NoteName + "'?", "Notes", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                _NotesViewService.DeleteNote(_Note.NoteID);
                // LoadData also resets the editor, so the deleted note is not left in _Note.
                LoadData();
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
