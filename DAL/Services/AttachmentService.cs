/*
 * Manages Attachment rows through Dapper over OleDb, each method opening its own connection. The
 * listing methods return only rows marked Active. Deleting a single attachment only clears that
 * flag, while clearing the whole table removes rows outright. Inserts store the file name and
 * assessment and then read back the generated AttachmentID; updates run a statement built by
 * SQLFactory and then re-read the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using System.Data.OleDb;
using DAL.Models;

namespace DAL.Services
{
	public class AttachmentService
	{
		private string _ConnectionString;

		public AttachmentService()
		{
			_ConnectionString = ConnectionStringService.GetConnectionString();
		}//end AttachmentService

		public IEnumerable<AttachmentModel> GetAllAttachments()
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				string sql = "select * from Attachment Where Active = true";
				var Model = connection.Query<AttachmentModel>(sql, new { });
				return Model;

			}//end using
		}

		public IEnumerable<AttachmentModel> GetAllAttachments(string inspectionID)
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				string sql = "select * from Attachment Where Active = true and AssessmentID = {" + Guid.Parse(inspectionID) + "}";
				var Model = connection.Query<AttachmentModel>(sql, new { });
				return Model;

			}//end using
		}

		public AttachmentModel GetAttachment(int AttachmentID)
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				// There is no Active filter here, so a soft-deleted attachment can still be
				// fetched by id; returns null when no row matches.
				string sql = @"select * from Attachment Where AttachmentID = " + AttachmentID;
				var ModelList = connection.Query<AttachmentModel>(sql, new { });
				var Model = ModelList.FirstOrDefault();
				return Model;
			}//end using
		}

		public AttachmentModel DeleteAttachment(int AttachmentID)
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				// Soft delete: the row stays and only Active is set to false.
				string sql = "UPDATE Attachment SET Attachment.Active = False " +
					"WHERE (((Attachment.AttachmentID)=" + AttachmentID + "));";
				var ModelList = connection.Query<AttachmentModel>(sql, new { });
				var Model = ModelList.FirstOrDefault();
				return Model;
			}//end using
		}

		public void DeleteAllAttachment()
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				string sql = @"DELETE * from Attachment;";
				connection.Execute(sql, new { });
			}//end using
		}

		public AttachmentModel UpdateAttachment(AttachmentModel Model, int AttachmentID)
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				string sql = SQLFactory.BuildSQLUpdateQuery(Model, "Attachment", AttachmentID.ToString());
				connection.Execute(sql, new { });
				// The row is re-read through GetAttachment, which opens a second connection while
				// this one is still open.
				return GetAttachment(AttachmentID);
			}//end using
		}

		public AttachmentModel InsertAttachment(AttachmentModel Model)
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				string sql = "INSERT INTO Attachment(FileName, AssessmentID, Active)  ";
				sql += "VALUES(@FileName, {" + Model.AssessmentID + "}, true " + ") ;";

				// @@Identity is scoped to the connection, so it has to run on this same connection
				// right after the insert to return this row's AttachmentID.
				String sqlLookUp = "Select @@Identity";

				// A null file name is stored as an empty string; the assessment id is embedded in
				// braces rather than passed as a parameter.
				connection.Execute(sql, new { FileName = Model.FileName ?? "" });
				var ID = connection.ExecuteScalar(sqlLookUp);

				Model.AttachmentID = Convert.ToInt32(ID);

				return Model;

			}//end using
		}

		public void ClearDefault(string InspectionID)
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				// Resets DefaultImage for every attachment of the assessment, inactive ones
				// included; a malformed id throws from Guid.Parse first.
				string sql = "UPDATE Attachment SET Attachment.DefaultImage = False ";
				sql += "WHERE (((Attachment.AssessmentID)={guid {" + Guid.Parse(InspectionID) + "}}));";
				connection.Execute(sql, new { });
			}//end using
		}

	}//end Service
}//end Namespace
