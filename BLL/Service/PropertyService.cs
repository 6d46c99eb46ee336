/*
 * Converts stored property records to view models for display and back again for saving, and
 * starts new inspections for a property. Reads go through the data-layer property service, and
 * GetAllProperties also resolves county and street-suffix names through LookupViewService.
 * SaveProperty chooses insert or update by whether the incoming PropertyID is Guid.Empty.
 * CreateNewInspection creates the assessment first. Then, when asked and when stored defaults
 * exist, it fills that assessment from the defaults, saves it, and copies the default datum onto
 * the property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL.ViewModel;
using DAL.Models;
using DAL.Services;

namespace BLL.Service
{
    public class PropertyService
    {
        /// <summary>
        /// The data-layer PropertyService, which reads and writes property (structure) records. It
        /// shares its class name with this class, so it is written with the full namespace.
        /// </summary>
        DAL.Services.PropertyService _StructureService;
        AssessmentService _AssessmentService;
        CustomFieldViewService _CustomFieldViewService;
        DefaultValueService _DefaultValueService;
        /// <summary>
        /// Created inline rather than in the constructor. It is used only by CreateNewInspection,
        /// to load and save the assessment it has just created.
        /// </summary>
        InspectionService _InspectionService = new InspectionService();
        public PropertyService()
        {
            _StructureService = new DAL.Services.PropertyService();
            _CustomFieldViewService = new CustomFieldViewService();
            _AssessmentService = new AssessmentService();
            _DefaultValueService = new DefaultValueService();
        }
        /// <summary>
        /// Copies the stored record field by field. The derived display fields OwnersName, Address
        /// and County are left unset here; only GetAllProperties fills them. The result has no null
        /// check before use, so an unknown ID fails on the first property access.
        /// </summary>
        public PropertyViewModel GetProperty(Guid PropertyID)
        {
            PropertyModel property = _StructureService.GetStructure(PropertyID);
            PropertyViewModel propertyVM = new PropertyViewModel()
            {
                PropertyID = property.PropertyID,
                OwnerFirstName = property.OwnerFirstName,
                OwnerLastName = property.OwnerLastName,
                StreetNumber = property.StreetNumber,
                StreetName = property.StreetName,
                StreetSuffixID = property.StreetSuffixID,
                City = property.City,
                StateID = property.StateID,
                CountyID = property.CountyID,
                ZipCode = property.ZipCode,
                ParcelNumber = property.ParcelNumber,
                LotNumber = property.LotNumber,
                Subdivision = property.Subdivision,
                YearOfConstruction = property.YearOfConstruction,
                Latitude = property.Latitude,
                Longitude = property.Longitude,
                StructureTypeID = property.StructureTypeID,
                NFIPCommunityName = property.NFIPCommunityName,
                NFIPCID = property.NFIPCID,
                FIRMPanelNumber = property.FIRMPanelNumber,
                FIRMPanelDate = property.FIRMPanelDate,
                FIRMZone = property.FIRMZone,
                PanelSuffix = property.PanelSuffix,
                BFE = property.BFE,
                RegulatoryFloodway = property.RegulatoryFloodway,
                CommunityInformation = property.CommunityInformation
            };


            return propertyVM;
        }
        
        /// <summary>
        /// Builds list rows that carry the derived display strings as well as the raw fields.
        /// CommunityInformation is not copied here, unlike in GetProperty.
        /// </summary>
        public List<PropertyViewModel> GetAllProperties(int structureTypeID = 0)
        {
            List<PropertyModel> properties = new List<PropertyModel>();
            // A structureTypeID of 0 is the default and means no filter. Any other value keeps
            // only records whose StructureTypeID matches it exactly.
            if (structureTypeID == 0)
            {
                properties = _StructureService.GetAllStructures().ToList();
            }
            else
            {
                properties = _StructureService.GetAllStructures().Where(x => x.StructureTypeID ==structureTypeID).ToList();
            }
            
              // Both lookup lists are loaded once, before the loop, so each property is resolved
              // in memory instead of with a new lookup call.
              List<CountyViewModel> counties = LookupViewService.GetAllCounties();
              List<LookupViewModel> lookUps = LookupViewService.GetLookup((int)BLL.ViewModel.LookupViewModel.Lkp.StreetSuffix);
            

            List<PropertyViewModel> results = new List<PropertyViewModel>();
            // OwnersName joins the first and last names with a space. Address joins the number,
            // the name and the suffix text found by StreetSuffixID, so "12", "Main" and a suffix
            // lookup of "St" give "12 Main St". When no suffix matches, the suffix adds nothing
            // and a trailing space remains. County is the matching county name, or "" when none
            // matches.
            foreach (PropertyModel property in properties)
            {
                ///Get the values of the lookup fielda
                PropertyViewModel propertyVM = new PropertyViewModel()
                {
                    PropertyID = property.PropertyID,
                    OwnerFirstName = property.OwnerFirstName,
                    OwnerLastName = property.OwnerLastName,
                    OwnersName = property.OwnerFirstName + " " + property.OwnerLastName,
                    StreetNumber = property.StreetNumber,
                    StreetName = property.StreetName,
                    StreetSuffixID = property.StreetSuffixID,
                    Address = property.StreetNumber + " " + property.StreetName + " " + lookUps.Where(x => x.LookupID == property.StreetSuffixID).Select(x => x.LookupFieldName).FirstOrDefault() ?? "",
                    City = property.City,
                    StateID = property.StateID,
                    CountyID = property.CountyID,
                    County = counties.Where(x => x.CountyID == property.CountyID).Select(x => x.County).FirstOrDefault() ?? "",
                    ZipCode = property.ZipCode,
                    ParcelNumber = property.ParcelNumber,
                    LotNumber = property.LotNumber,
                    Subdivision = property.Subdivision,
                    YearOfConstruction = property.YearOfConstruction,
                    Latitude = property.Latitude,
                    Longitude = property.Longitude,
                    StructureTypeID = property.StructureTypeID,
                    NFIPCommunityName = property.NFIPCommunityName,
                    NFIPCID = property.NFIPCID,
                    FIRMPanelNumber = property.FIRMPanelNumber,
                    FIRMPanelDate = property.FIRMPanelDate,
                    FIRMZone = property.FIRMZone,
                    PanelSuffix = property.PanelSuffix,
                    BFE = property.BFE,
                    RegulatoryFloodway = property.RegulatoryFloodway
                };
                results.Add(propertyVM);

            }
            return results;
        }
        public List<CustomFieldViewModel> GetCustomFields()
        {
           return _CustomFieldViewService.GetCustomFields().ToList();
        }
        public List<CustomFieldResultsViewModel> GetCustomFieldResults(string PropertyID)
        {
            return _CustomFieldViewService.GetCustomFieldResults(PropertyID).ToList();
        }
        public List<LookupViewModel> GetLookupByType(int lookupTypeId)
        {
            return LookupViewService.GetLookup(lookupTypeId);
        }
        /// <summary>
        /// Returns the same view model it received, with PropertyID filled in after an insert, so
        /// callers can go on using the new record's ID.
        /// </summary>
        public PropertyViewModel SaveProperty(PropertyViewModel property)
        {
            // On update the existing record is loaded first, so fields not copied below, such as
            // Datum, keep their stored values instead of being blanked.
            PropertyModel propertyM = property.PropertyID == System.Guid.Empty ? new PropertyModel() : _StructureService.GetStructure(property.PropertyID);
            propertyM.OwnerFirstName = property.OwnerFirstName;
            propertyM.OwnerLastName = property.OwnerLastName;
            propertyM.StreetNumber = property.StreetNumber;
            propertyM.StreetName = property.StreetName;
            propertyM.StreetSuffixID = property.StreetSuffixID;
            propertyM.City = property.City;
            propertyM.StateID = property.StateID;
            propertyM.CountyID = property.CountyID;
            propertyM.Subdivision = property.Subdivision;
            propertyM.ZipCode = property.ZipCode;
            propertyM.ParcelNumber = property.ParcelNumber;
            propertyM.LotNumber = property.LotNumber;
            propertyM.YearOfConstruction = property.YearOfConstruction;
            propertyM.Latitude = property.Latitude;
            propertyM.Longitude = property.Longitude;
            propertyM.StructureTypeID = property.StructureTypeID;
            propertyM.NFIPCommunityName = property.NFIPCommunityName;
            propertyM.NFIPCID = property.NFIPCID;
            propertyM.FIRMPanelNumber = property.FIRMPanelNumber;
            propertyM.FIRMPanelDate = property.FIRMPanelDate;
            propertyM.FIRMZone = property.FIRMZone;
            propertyM.PanelSuffix = property.PanelSuffix;
            propertyM.BFE = property.BFE;
            propertyM.RegulatoryFloodway = property.RegulatoryFloodway;
            propertyM.CommunityInformation = property.CommunityInformation;
            // The timestamp is set on every save, insert or update, using local time.
            propertyM.LastUpdate = System.DateTime.Now;
            propertyM.Active = property.Active;

            if (property.PropertyID == System.Guid.Empty)
            {
                // The generated ID is taken from the record that InsertStructure returns, not from
                // propertyM.
                PropertyModel saved = _StructureService.InsertStructure(propertyM);
                property.PropertyID = saved.PropertyID;
                
            }
            else
            {
                // Sets the key on the loaded model to match the ID passed to UpdateStructure.
                propertyM.PropertyID = property.PropertyID;
                _StructureService.UpdateStructure(propertyM,property.PropertyID);
            }
            return property;

        }
        public void SaveCustomFields(List<CustomFieldResultsViewModel> results, Guid propertyId)
        {
            _CustomFieldViewService.SaveCustomFieldResult(results, propertyId);
        }
       /// <summary>
       /// Returns the new assessment ID whether or not defaults were applied. When useDefaults is
       /// false, or no default record exists, only the bare assessment is created.
       /// </summary>
       public Guid CreateNewInspection(Guid propertyID, bool useDefaults)
        {
            Guid assessmentID = _AssessmentService.CreateNewInspection(propertyID);

            if (useDefaults)
            {
                DefaultViewModel defaultValue = _DefaultValueService.GetDefaultValues();
                if (defaultValue != null)
                {
                    // Reloads the assessment that was just created, so the defaults are applied on
                    // top of whatever CreateNewInspection stored.
                    AssessmentModel inspection = _InspectionService.GetInspection(assessmentID);

                    // Each default is held as a string. An empty or null string becomes null, and
                    // any other string must convert or Convert throws. For example, "" gives a
                    // null DurationOfFlood, while "abc" throws a FormatException after the
                    // assessment already exists. Dates and numbers are parsed with the current
                    // culture.
                    inspection.DateDamageOccurred = !string.IsNullOrEmpty(defaultValue.DateDamagedOccurred) ? Convert.ToDateTime(defaultValue.DateDamagedOccurred) : (DateTime?)null;
                    inspection.CauseofDamageID = !string.IsNullOrEmpty(defaultValue.CauseOfDamage) ? Convert.ToInt32(defaultValue.CauseOfDamage) : (int?)null;
                    inspection.DurationOfFlood = !string.IsNullOrEmpty(defaultValue.DurationOfFlood) ? Convert.ToDecimal(defaultValue.DurationOfFlood) : (decimal?)null;
                    inspection.DurationOfFloodUnitsID = !string.IsNullOrEmpty(defaultValue.DurationOfFloodUnit) ? Convert.ToInt32(defaultValue.DurationOfFloodUnit) : (int?)null;
                    inspection.GeographicAdjustment = !string.IsNullOrEmpty(defaultValue.LocalMultiplier) ? Convert.ToDecimal(defaultValue.LocalMultiplier) : (decimal?)null;
                    inspection.CostDataDate = !string.IsNullOrEmpty(defaultValue.CostDataDate) ? Convert.ToDateTime(defaultValue.CostDataDate) : (DateTime?)null;
                    inspection.InspectorName = defaultValue.InspectedBy;
                    inspection.InspectorPhoneNumber = defaultValue.InspectedPhone;
                    inspection.DateofInspection = !string.IsNullOrEmpty(defaultValue.DateOfInspection) ? Convert.ToDateTime(defaultValue.DateOfInspection) : (DateTime?)null; 
                    inspection.CostData = defaultValue.CostDataRef;
                    inspection.BaseCost = defaultValue.BaseCost;
                    // The assessment is saved before the property is touched. A failure while
                    // loading or saving the property therefore leaves the assessment already
                    // filled with the defaults.
                    _InspectionService.UpdateInspection(inspection, assessmentID);


                    // The datum belongs to the property rather than the assessment, so it is
                    // written through a separate load and update of the property record.
                    PropertyModel property = _StructureService.GetStructure(propertyID);
                    property.Datum = defaultValue.Datum;
                    _StructureService.UpdateStructure(property, propertyID);
                }
            }
            return assessmentID;
        }
    }
}
