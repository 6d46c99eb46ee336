/*
 * Reads and replaces the stored default values. GetDefaultValues copies the stored defaults into a
 * view model, using a blank model when none are stored. SaveDefaultValues copies the view model's
 * fields onto the stored model, then deletes the stored defaults and inserts the model again.
 */
using BLL.ViewModel;
using System.Linq;
using DAL.Models;

namespace BLL.Service
{
    public class DefaultValueService
    {
        private DAL.Services.DefaultService _DefaultService = new DAL.Services.DefaultService();

        public DefaultViewModel GetDefaultValues()
        {
            // With no stored defaults, the view model is built from a blank DefaultModel instead
            // of returning null.
            DAL.Models.DefaultModel model = _DefaultService.GetDefault() ?? new DAL.Models.DefaultModel();

            DefaultViewModel vm = new DefaultViewModel
            {
                City = model.City,
                State = model.State,
                County = model.County,
                Zip = model.Zip,
                YearOfConstruction = model.YearOfConstruction,
                Datum = model.Datum,
                DateDamagedOccurred = model.DateDamagedOccurred,
                CauseOfDamage = model.CauseOfDamage,
                DurationOfFloodUnit = model.DurationOfFloodUnit,
                DurationOfFlood = model.DurationOfFlood,
                LocalMultiplier = model.LocalMultiplier,
                CostDataDate = model.CostDataDate,
                InspectedBy = model.InspectedBy,
                InspectedPhone = model.InspectedPhone,
                DateOfInspection = model.DateOfInspection,
                CostDataRef = model.CostDataRef,
                NFIPCommunityName = model.NFIPCommunityName,
                NFIPCommunityID = model.NFIPCommunityID,
                FirmPanelNumber = model.FirmPanelNumber,
                FirmZone = model.FirmZone,
                DateOfFirmPanel = model.DateOfFirmPanel,
                Suffix = model.Suffix,
                BFE = model.BFE,
                RegulatoryFloodway = model.RegulatoryFloodway,
                CommunityUse = model.CommunityUse,
                BaseCost = model.BaseCost
            };

            return vm;
        }


        /// <summary>
        /// After this, GetDefaultValues falls back to a blank model for as long as GetDefault finds
        /// nothing.
        /// </summary>
        public void DeleteDefaultValues()
        {
            _DefaultService.DeleteDefault();
        }

        public DefaultViewModel SaveDefaultValues(DefaultViewModel item)
        {
            // The stored model is loaded first so that any of its fields not set below carry into
            // the reinserted row; each listed field is overwritten from item, nulls included.
            DAL.Models.DefaultModel model = _DefaultService.GetDefault() ?? new DAL.Models.DefaultModel();
            model.City = item.City;
            model.State = item.State;
            model.County = item.County;
            model.Zip = item.Zip;
            model.YearOfConstruction = item.YearOfConstruction;
            model.Datum = item.Datum;
            model.DateDamagedOccurred = item.DateDamagedOccurred;
            model.CauseOfDamage = item.CauseOfDamage;
            model.DurationOfFlood = item.DurationOfFlood;
            model.DurationOfFloodUnit = item.DurationOfFloodUnit;
            model.LocalMultiplier = item.LocalMultiplier;
            model.CostDataDate = item.CostDataDate;
            model.InspectedBy = item.InspectedBy;
            model.InspectedPhone = item.InspectedPhone;
            model.DateOfInspection = item.DateOfInspection;
            model.CostDataRef = item.CostDataRef;
            model.NFIPCommunityName = item.NFIPCommunityName;
            model.NFIPCommunityID = item.NFIPCommunityID;
            model.FirmPanelNumber = item.FirmPanelNumber;
            model.FirmZone = item.FirmZone;
            model.DateOfFirmPanel = item.DateOfFirmPanel;
            model.Suffix = item.Suffix;
            model.BFE = item.BFE;
            model.RegulatoryFloodway = item.RegulatoryFloodway;
            model.CommunityUse = item.CommunityUse;
            model.BaseCost = item.BaseCost;

            // The stored defaults are replaced by a delete and a reinsert rather than updated in
            // place; if InsertDefault throws, the delete has already run.
            _DefaultService.DeleteDefault();
            _DefaultService.InsertDefault(model);

            // Returns the caller's item unchanged, not a fresh read of what was stored.
            return item;
        }
    }
}
