/*
 * Reads, deletes and inserts rows of the CostAdjustmentResult table, opening a new OleDb
 * connection on every call. The filtered calls parse the ID text as a Guid and embed it in braces
 * in the SQL, so text that is not a Guid throws FormatException before any query runs. Inserts
 * leave building the SQL to SQLFactory.
 */
using System;
using System.Collections.Generic;
using Dapper;
using System.Data.OleDb;
using DAL.Models;

namespace DAL.Services
{
	public class CostAdjustmentResultService
	{
		/// <summary>
		/// Copied from ConnectionStringService once, in the constructor. A service created before a
		/// Reset keeps working on the database it saw at that time.
		/// </summary>
		private string _ConnectionString;

		public CostAdjustmentResultService()
		{
			_ConnectionString = ConnectionStringService.GetConnectionString();
		}

		public IEnumerable<CostAdjustmentResultModel> GetAllCostAdjustments()
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				string sql = "select * from CostAdjustmentResult";
				return connection.Query<CostAdjustmentResultModel>(sql, new { });
			}//end using
		}

		public IEnumerable<CostAdjustmentResultModel> GetAllCostAdjustments(string inspectionID)
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				string sql = "select * from CostAdjustmentResult Where AssessmentID = {" + Guid.Parse(inspectionID) + "}";
				return connection.Query<CostAdjustmentResultModel>(sql, new { });
			}//end using
		}

		public void DeleteAllCostAdjustments()
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				string sql = @"DELETE * from CostAdjustmentResult;";
				connection.Execute(sql, new { });
			}//end using
		}

		public void DeleteAllCostAdjustments(string inspectionID)
		{
			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				string sql = "DELETE * from CostAdjustmentResult Where AssessmentID = {" + Guid.Parse(inspectionID) + "}";
				connection.Execute(sql, new { });
			}//end using
		}

		public void InsertCostAdjustment(CostAdjustmentResultModel Model)
		{
			// A Guid.Empty key is replaced, so the insert always writes a key and the caller's
			// model keeps the new value.
			if (Model.ResultID == Guid.Empty)
			{
				Model.ResultID = Guid.NewGuid();
			}

			using (OleDbConnection connection = new OleDbConnection(_ConnectionString))
			{
				connection.Open();
				string sql = SQLFactory.BuildSQLInsertQuery(Model, "CostAdjustmentResult");
				connection.Execute(sql, new { });
			}//end using
		}

	}//end Service
}//end Namespace
