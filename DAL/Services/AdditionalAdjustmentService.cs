/*
 * Reads, deletes and inserts rows in the AdditionalAdjustment table through Dapper over OleDb,
 * either across all rows or for one assessment. The connection string is fetched once in the
 * constructor, and each method opens and disposes its own connection. Assessment ids arrive as
 * strings and are parsed as GUIDs, so a malformed id throws before any query runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using System.Data.OleDb;
using DAL.Models;

namespace DAL.Services
{
	public class AdditionalAdjustmentService
	{

		private string _ConnectionString;
		public AdditionalAdjustmentService()
		{ 
			_ConnectionString = ConnectionStringService.GetConnectionString();
		}

		public IEnumerable<AdditionalAdjustmentModel> GetAllAdditionalAdjustments()
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				string sql = "select * from AdditionalAdjustment";
				// Dapper buffers query results by default, so the rows are read before the
				// connection is disposed.
				var Model = connection.Query<AdditionalAdjustmentModel>(sql, new { });
				return Model;

			}//end using
		}

		public IEnumerable<AdditionalAdjustmentModel> GetAllAdditionalAdjustments(string inspectionID)
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				string sql = "select * from AdditionalAdjustment Where AssessmentID = {" + Guid.Parse(inspectionID) + "}";
				var Model = connection.Query<AdditionalAdjustmentModel>(sql, new { });
				return Model;

			}//end using
		}

		public void DeleteAllAdditionalAdjustments()
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				// DELETE * is the Access form of the statement; this clears the whole table with
				// no filter.
				string sql = @"DELETE * from AdditionalAdjustment;";
				connection.Execute(sql, new { });
			}//end using
		}

		public void DeleteAllAdditionalAdjustments(string inspectionID)
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				string sql = "DELETE * from AdditionalAdjustment Where AssessmentID = {" + Guid.Parse(inspectionID) + "}";
				connection.Execute(sql, new { });
			}//end using
		}

		public void InsertAdditionalAdjustment(AdditionalAdjustmentModel Model)
		{
			// An empty id is replaced with a new GUID before the insert, so the caller's model
			// carries the stored id afterward.
			if (Model.AdditionalAdjustmentID == Guid.Empty)
			{
				Model.AdditionalAdjustmentID = Guid.NewGuid();
			}

			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				string sql = SQLFactory.BuildSQLInsertQuery(Model, "AdditionalAdjustment");
				connection.Execute(sql, new { });
			}//end using
		}

	}//end Service
}//end Namespace
