/*
 * Exposes the photo folder path and the data for the geographic export. The path is cached in a
 * static field, so it is shared by every caller and read from the data service only until a
 * non-empty value is obtained.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL.ViewModel;
using DAL.Models;
using DAL.Services;

namespace BLL.Service
{
    public class UtilityViewService
    {
        public static string  _PhotoPath;
        public static string GetPhotoPath()
        {
            // A null or empty cached value causes a new read, so an empty stored path is fetched
            // again on each call.
            if (!String.IsNullOrEmpty(_PhotoPath))
            {
                return _PhotoPath;
            }
            else
            {
                _PhotoPath = new UtilityService().GetPhotoPath();
                return _PhotoPath;
            }
            
        }
       UtilityService _UtilityService = new UtilityService();
       /// <summary>
       /// StructureType 1 is shown as "Residential", and every other value as "NonResidential".
       /// </summary>
       public List<GeoFileViewModel> GetGeoData() {
           return _UtilityService.GetGeoFileData().Select(g => new GeoFileViewModel()
           {

               PropertyID = g.PropertyID,
               AssessmentID = g.AssessmentID,
               Address = g.Address,
               DateofInspection = g.DateofInspection,
               OwnersName = g.OwnersName,
               PercentDamage = g.PercentDamage,
               InspectorName = g.InspectorName,
               StructureType = (g.StructureType == 1) ? "Residential" : "NonResidential",
               City = g.City,
               NFIPCommunityName = g.NFIPCommunityName,
               NFIPCID = g.NFIPCID,
               County = g.County,
               ZipCode = g.ZipCode,
               FIRMPanelNumber = g.FIRMPanelNumber,
               ParcelNumber = g.ParcelNumber,
               LotNumber = g.LotNumber,
               Latitude = g.Latitude,
               Longitude = g.Longitude

           }).ToList();

       }
    }
}
