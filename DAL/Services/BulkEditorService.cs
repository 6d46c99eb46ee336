/*
 * Applies bulk-edited field values to a single Property or Assessment row, using an UPDATE
 * statement that SQLFactory builds from the model and keys by the row's GUID rendered as a string.
 */
using System;
using System.Data.OleDb;
using Dapper;
using DAL.Models;

namespace DAL.Services
{
	public class BulkEditorService
	{
		private string _ConnectionString;

		/// <summary>
		/// The connection string is read once; each update opens and disposes its own connection.
		/// </summary>
		public BulkEditorService()
		{
			_ConnectionString = ConnectionStringService.GetConnectionString();
		}

		public void UpdateProperty(BulkEditorPropertyModel Model, Guid PropertyID)
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				string sql = SQLFactory.BuildSQLUpdateQuery(Model, "Property", PropertyID.ToString());
				connection.Execute(sql, new { });

			}//end using
		}

		public void UpdateAssessment(BulkEditorAssessmentModel Model, Guid AssessmentID)
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				string sql = SQLFactory.BuildSQLUpdateQuery(Model, "Assessment", AssessmentID.ToString());
				connection.Execute(sql, new { });

			}//end using
		}
	}
}
