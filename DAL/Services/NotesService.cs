/*
 * Lists, reads, inserts, updates and deletes notes in the Notes table, each on its own OleDb
 * connection from the connection string taken at construction. Listing returns only rows whose
 * Active flag is true, while GetNote returns a note whatever its flag. Both delete methods remove
 * rows outright rather than clearing Active. Note IDs arrive as text and are parsed as Guids, so
 * malformed text throws FormatException before any query runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using Dapper;
using DAL.Models;

namespace DAL.Services
{
    public class NotesService
    {
        private string _ConnectionString;

        public NotesService()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString();
        }

        public IEnumerable<NotesModel> GetAllNotes()
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {
                Connection.Open();
                string sqlString = "select * from Notes Where Active = true";
                return Connection.Query<NotesModel>(sqlString);
            }
        }

        public NotesModel GetNote(string NoteID)
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {
                Connection.Open();
                string sqlString = "select * from Notes Where NoteID = {" + Guid.Parse(NoteID) + "}";
                // Null when no note has this ID.
                return Connection.Query<NotesModel>(sqlString).FirstOrDefault();
            }
        }

        /// <summary>
        /// No NoteID is generated here; the model reaches SQLFactory with whatever key it already
        /// carries.
        /// </summary>
        public void InsertNotes(NotesModel Model)
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {
                Connection.Open();
                string sqlString = SQLFactory.BuildSQLInsertQuery(Model, "Notes");
                Connection.Execute(sqlString);
            }
        }

        /// <summary>
        /// The row is chosen by the NoteID text handed to SQLFactory, not by any key on the model.
        /// </summary>
        public void UpdateNotes(NotesModel Model, string NoteID)
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {
                Connection.Open();
                string sqlString = SQLFactory.BuildSQLUpdateQuery(Model, "Notes", NoteID);
                Connection.Execute(sqlString);
            }
        }

        public void DeleteNotes(string NoteID)
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {
                Connection.Open();
                string sqlString = "DELETE * from Notes Where NoteID = {" + Guid.Parse(NoteID) + "}";
                Connection.Execute(sqlString);
            }
        }

        public void DeleteAllNotes()
        {
            using (OleDbConnection Connection = new OleDbConnection(_ConnectionString))
            {
                Connection.Open();
                string sqlString = "DELETE * from Notes;";
                Connection.Execute(sqlString);
            }
        }
    }
}
