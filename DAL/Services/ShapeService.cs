/*
 * Manages the Shapes rows that make up a property's measured area: listing, inserting, updating
 * and deleting them, summing their square footage and writing a total back to the Property table.
 * Each method opens its own OleDb connection using the connection string read in the constructor.
 * Most lookups bind the property GUID as a Dapper parameter, while inserts and updates are built
 * as SQL text by SQLFactory.
 */
using System.Collections.Generic;
using DAL.Models;
using System;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using Dapper;

namespace DAL.Services
{
    public class ShapeService
    {
        private string _ConnectionString;

        public ShapeService()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString();
        }

        public IEnumerable<ShapeModel> getAllShapes(string PropertyID)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                string sql = "select * from Shapes Where PropertyID = @PropertyID";
                // The ID arrives as a string and is parsed here, so text that is not a GUID throws
                // FormatException before any query runs.
                return cnn.Query<ShapeModel>(sql, new { PropertyID = Guid.Parse(PropertyID) });
            }
        }

        public void saveShape(ShapeModel shape)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                // ShapeID is left out of the insert's column list, so any value on the model is
                // not written.
                string sql = SQLFactory.BuildSQLInsertQuery(shape, "Shapes", "ShapeID");
                cnn.Execute(sql);
            }
        }

        public void DeleteShape(string ShapeID)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                string sql = "Delete from Shapes WHERE ShapeID = @ShapeID;";
                // Shape IDs are numeric, so a non-numeric string throws during conversion before
                // the delete runs.
                cnn.Execute(sql, new { ShapeID = Convert.ToInt32(ShapeID) });
            }
        }

        public void DeleteAllShape()
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                // Both tables are emptied for every property, not just one.
                string sql = "Delete from Shapes;";
                cnn.Execute(sql);
                sql = "Delete from StructureShape;";
                cnn.Execute(sql);
            }
        }

        public void DeleteAllShapes(string propertyId)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                string sql = "Delete from Shapes Where PropertyID = @PropertyID;";
                cnn.Execute(sql, new { PropertyID = Guid.Parse(propertyId) });
            }
        }


        public ShapeModel UpdateShape(ShapeModel shape) { 
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                // The numeric ShapeID is neither a GUID nor quoted, so it stays a bare number in
                // the WHERE clause against ShapeModel's Key-attributed column.
                string sql = SQLFactory.BuildSQLUpdateQuery(shape, "Shapes", shape.ShapeID.ToString());
                // The UPDATE returns no result rows, so the value handed back is expected to be
                // null rather than the updated shape.
                var result = cnn.Query<ShapeModel>(sql).FirstOrDefault();
                return result;
            }
        }

        public double GetTotalSquareFootage(string PropertyID)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                // Sums TotalSqFt over every shape of the property; for example, shapes of 120 and
                // 80 give 200.
                string sql = "SELECT Sum(Shapes.TotalSqFt) AS SumOfTotalSqFt ";
                sql = sql + "FROM Shapes WHERE (((Shapes.PropertyID)=@PropertyID));";
                
                var TotalSqFt = Convert.ToDouble(cnn.ExecuteScalar(sql, new { PropertyID = Guid.Parse(PropertyID) }));
                return TotalSqFt;
            }
        }
        public double UpdateTotalSquareFootage(string PropertyID, decimal SqFt)
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                string sql = "UPDATE Property SET Property.SquareFootage =" + SqFt.ToString(CultureInfo.InvariantCulture) + " ";
                sql = sql + "WHERE Property.PropertyID = @PropertyID;";
                cnn.Execute(sql, new { PropertyID = Guid.Parse(PropertyID) });
                // The value is read back after the write, so the result reflects what the database
                // stored rather than the argument passed in.
                var result = Convert.ToDouble(cnn.ExecuteScalar("SELECT Property.SquareFootage FROM Property WHERE Property.PropertyID = @PropertyID;", new { PropertyID = Guid.Parse(PropertyID) }));
                return result;
            }

        }

        public IEnumerable<ShapesExportModel> GetAllShapesForExport()
        {
            using (OleDbConnection cnn = new OleDbConnection(_ConnectionString))
            {
                cnn.Open();
                // Every shape for every property is returned, with no PropertyID filter.
                string sql = "SELECT * ";
                sql += "FROM Shapes ;";
                return cnn.Query<ShapesExportModel>(sql);
            }
        }



    }
}
