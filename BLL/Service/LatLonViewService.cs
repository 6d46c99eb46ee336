/*
 * Forwards a property's new latitude and longitude, keyed by its Guid, to the data-layer property
 * service.
 */
using DAL.Services;
using System;

namespace BLL.Service
{
    public class LatLonViewService
    {

        private DAL.Services.PropertyService _structureService;

        public LatLonViewService()
        {
            _structureService = new DAL.Services.PropertyService();
        }

        public void UpdateLatLong(Guid PropertyID, decimal Latittude, decimal Longitude)
        {
            _structureService.UpdateLatLon(PropertyID, Latittude, Longitude);
        }
    }
}
