/*
 * Connects the view layer to the data layer for shapes. SaveShape copies a ShapeViewModel into a
 * DAL ShapeModel, then inserts or updates it depending on whether ShapeID is set. GetAllShapes
 * maps the stored models for one property back into view models. The delete and square-footage
 * methods pass their arguments straight to the one DAL ShapeService created in the constructor.
 * Both mappings copy fields by hand, so a field added to ShapeViewModel has to be added in both
 * places, or it will not travel between the layers.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace BLL.Services
{
    public class ShapeViewService
    {
        /// <summary>
        /// One DAL service per instance. The constructor always sets it, so the methods below use
        /// it without a null check.
        /// </summary>
        DAL.Services.ShapeService _ShapeService;
        string _ConnectionString;


        public ShapeViewService()
        {


            _ShapeService = new DAL.Services.ShapeService();
            // Fetched at construction, so if the connection-string lookup throws, the error
            // appears when the service is created rather than on first use.
            _ConnectionString = DAL.Services.ConnectionStringService.GetConnectionString();
        }
        /// <summary>
        /// Insert or update. A null ShapeID means a new shape and goes to saveShape; any value, for
        /// example ShapeID = 7, goes to UpdateShape with the same copied model. Returns null on
        /// both paths, so a caller gets nothing back and has to reread through GetAllShapes to see
        /// the stored values.
        /// </summary>
        public BLL.ViewModel.ShapeViewModel SaveShape(BLL.ViewModel.ShapeViewModel shape)
        {
            //save shape
            DAL.Models.ShapeModel newShape = new DAL.Models.ShapeModel();
            newShape.ShapeID = shape.ShapeID;
            newShape.PropertyID = shape.PropertyID;
            newShape.TotalSqFt = shape.TotalSqFt;
            newShape.ShapeType = shape.ShapeType;
            newShape.LengthA = shape.LengthA;
            newShape.LengthB = shape.LengthB;
            newShape.LengthC = shape.LengthC;
            newShape.LengthD = shape.LengthD;
            newShape.WidthA = shape.WidthA;
            newShape.WidthB = shape.WidthB;
            newShape.WidthC = shape.WidthC;
            newShape.WidthD = shape.WidthD;
            newShape.StoriesA = shape.StoriesA;
            newShape.StoriesB = shape.StoriesB;
            newShape.StoriesC = shape.StoriesC;
            newShape.DescriptionA = shape.DescriptionA;
            newShape.DescriptionB = shape.DescriptionB;
            newShape.DescriptionC = shape.DescriptionC;

            if (!shape.ShapeID.HasValue)
            {

                _ShapeService.saveShape(newShape);
            }
            else
                _ShapeService.UpdateShape(newShape);
            return null;
        }
        /// <summary>
        /// Takes the property ID as a string and builds a new ShapeViewModel from each DAL model.
        /// ToList runs the query immediately, so the caller gets a finished list. The list is empty
        /// when the DAL returns no shapes.
        /// </summary>
        public List<ViewModel.ShapeViewModel> GetAllShapes(string PropertyID)
        {

            return _ShapeService.getAllShapes(PropertyID).Select(
                s => new ViewModel.ShapeViewModel()
                {
                    ShapeID = s.ShapeID,
                    PropertyID = s.PropertyID,
                    ShapeType = s.ShapeType,
                    TotalSqFt = s.TotalSqFt,
                    LengthA = s.LengthA,
                    LengthB = s.LengthB,
                    LengthC = s.LengthC,
                    LengthD = s.LengthD,
                    WidthA = s.WidthA,
                    WidthB = s.WidthB,
                    WidthC = s.WidthC,
                    WidthD = s.WidthD,
                    StoriesA = s.StoriesA,
                    StoriesB = s.StoriesB,
                    StoriesC = s.StoriesC,
                    DescriptionA = s.DescriptionA,
                    DescriptionB = s.DescriptionB,
                    DescriptionC = s.DescriptionC
                }).ToList();
        }
        public void DeleteShape(string shapeID)
        {
            _ShapeService.DeleteShape(shapeID);
        }
        public void DeleteAllShapes(string propertyId)
        {
            _ShapeService.DeleteAllShapes(propertyId);
        }
        /// <summary>
        /// Returns Double, while UpdateTotalSquareFootage takes decimal. A value read here and
        /// written back therefore passes through a double-to-decimal conversion at the caller.
        /// </summary>
        public Double getTotalSquareFootage(string PropertyID)
        {
            return _ShapeService.GetTotalSquareFootage(PropertyID);
        }
        public void UpdateTotalSquareFootage(string PropertyID, decimal SqFt)
        {
            _ShapeService.UpdateTotalSquareFootage(PropertyID, SqFt);
        }
    }
}
