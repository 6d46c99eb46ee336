/*
 * Builds export data about properties and their assessments. The constructor loads properties,
 * assessments, attachments, element percentages, cost adjustments, additional adjustments, custom
 * field results and shapes into lists once. GetExports, GetExportViewV2 and GetExportView all read
 * those cached lists, so they reflect the data as it stood when the instance was created.
 * GetAllProperties and GetAllAssessments query the data services again on every call. Both view
 * builders flatten a property into an ImportExportViewModel with nested assessments, fetching
 * county and lookup names through LookupViewService.
 */
using BLL.ViewModel;
using DAL.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL.Service
{
    public class ImportExportViewService
    {
        private DAL.Services.PropertyService _structureService;
        private InspectionService _inspectionService;
        private AttachmentService _attachmentService;
        private CustomFieldResultService _CustomFieldService;
        private CostAdjustmentResultService _CostAdjustmentResultService;
        private AdditionalAdjustmentService _AdditionalAdjustmentService;
        private UtilityService _UtilityService;

        private ElementPercentageService _ElementPercentageService;
        private ShapeService _ShapeService;

        private List<DAL.Models.PropertyModel> _Properties;
        private List<DAL.Models.AssessmentModel> _Assessments;
        private List<DAL.Models.AttachmentModel> _Attachments;
        private List<DAL.Models.ElementPercentageModel> _ElementPercentages;
        private List<DAL.Models.CostAdjustmentResultModel> _CostAdjustments;
        private List<DAL.Models.AdditionalAdjustmentModel> _AdditionalAdjustments;
        private List<DAL.Models.CustomFieldResultModel> _CustomFieldsResults;
        private List<DAL.Models.ShapesExportModel> _Shapes;

        public ImportExportViewService()
        {
            _structureService = new DAL.Services.PropertyService();
            _inspectionService = new InspectionService();
            _attachmentService = new AttachmentService();
            _CustomFieldService = new CustomFieldResultService();
            _CostAdjustmentResultService = new CostAdjustmentResultService();
            _AdditionalAdjustmentService = new AdditionalAdjustmentService();
            _UtilityService = new UtilityService();
            _ElementPercentageService = new ElementPercentageService();
            _ShapeService = new ShapeService();

            // Snapshot taken here; later changes in the store are not seen by the cached methods,
            // so a new instance is needed to pick up fresh data.
            _Properties = _structureService.GetAllStructures().ToList();
            _Assessments = _inspectionService.GetAllInspections().ToList();

            _Attachments = _attachmentService.GetAllAttachments().ToList();
            _ElementPercentages = _ElementPercentageService.GetAllElementPercentages().ToList();
            _CostAdjustments = _CostAdjustmentResultService.GetAllCostAdjustments().ToList();
            _AdditionalAdjustments = _AdditionalAdjustmentService.GetAllAdditionalAdjustments().ToList();
            _CustomFieldsResults = _CustomFieldService.GetAllCustomFieldResults().ToList();
            _Shapes = _ShapeService.GetAllShapesForExport().ToList();
        }

        /// <summary>
        /// Goes back to the data service on each call instead of returning the cached _Properties
        /// list.
        /// </summary>
        public List<DAL.Models.PropertyModel> GetAllProperties()
        {
            return _structureService.GetAllStructures().ToList();
        }

        public List<DAL.Models.AssessmentModel> GetAllAssessments()
        {
            return _inspectionService.GetAllInspections().ToList();
        }

        public DAL.Models.SDEExportModel GetExports()
        {
            // The cached lists are handed over by reference, so a caller that changes the lists in
            // the returned model also changes this instance's cached state.
            var SDEExport = new DAL.Models.SDEExportModel
            {
                Properties = _Properties,
                Assessments = _Assessments,
                Attachments = _Attachments,
                ElementPercentages = _ElementPercentages,
                CostAdjustments = _CostAdjustments,
                AdditionalAdjustments = _AdditionalAdjustments,
                CustomFieldsResults = _CustomFieldsResults,
                Shapes = _Shapes
            };

            return SDEExport;
        }

        public List<ImportExportViewModel> GetExportViewV2()
        {
            // An inner join yields one row per property and assessment pair, each holding a
            // single-element ExportAssessments list. A property with three assessments therefore
            // appears in three rows, and properties without assessments are dropped here.
            // Structure type text is "Residential" only for id 1 and "Non-Residential" for any
            // other value.
            var join = _Properties.Join(
                _Assessments,
                p => p.PropertyID,
                a => a.PropertyID,
                (p, a) => new ImportExportViewModel
                {
                    PropertyID = p.PropertyID,
                    StructureType = p.StructureTypeID == 1 ? "Residential" : "Non-Residential",
                    StructureTypeID = p.StructureTypeID,
                    OwnersName = p.OwnerFirstName + " " + p.OwnerLastName,
                    Address = p.StreetNumber + " " + p.StreetName,
                    City = p.City,
                    Zip = p.ZipCode,
                    CommunintyID = p.NFIPCID,
                    CommunintyName = p.NFIPCommunityName,
                    FirmPanel = p.FIRMPanelNumber,
                    LastUpdate = p.LastUpdate,
                    ParcelNumber = p.ParcelNumber,
                    LotNumber = p.LotNumber,
                    County = LookupViewService.GetSingleCounty(Convert.ToInt32(p.CountyID)).County,
                    ExportAssessments = new List<ExportAssessment>
                    {
                        new ExportAssessment
                        {
                            AssessmentID = a.AssessmentID,
                            DateofInspection = a.DateofInspection,
                            DateofDamage = a.DateDamageOccurred,
                            PercentDamaged = a.PercentDamage,
                            CauseOfDamageID = a.CauseofDamageID,
                            CauseOfDamage =LookupViewService.GetSingleLookup(Convert.ToInt32(a.CauseofDamageID)).LookupFieldName,
                            InspectorName = a.InspectorName,
                            LastUpdate = a.LastUpdate
                        }
                    }
                });

            // The left join keeps only properties whose group of assessments is empty, which are
            // exactly the rows the inner join above dropped. These rows leave ExportAssessments
            // unset.
            var group_join = from p in _Properties
                             join a in _Assessments on
                             p.PropertyID equals a.PropertyID into gj
                             from a in gj.DefaultIfEmpty()
                             where a == null
                             select new ImportExportViewModel
                             {
                                 PropertyID = p.PropertyID,
                                 StructureType = p.StructureTypeID == 1 ? "Residential" : "Non-Residential",
                                 StructureTypeID = p.StructureTypeID,
                                 OwnersName = p.OwnerFirstName + " " + p.OwnerLastName,
                                 Address = p.StreetNumber + " " + p.StreetName,
                                 City = p.City,
                                 Zip = p.ZipCode,
                                 CommunintyID = p.NFIPCID,
                                 CommunintyName = p.NFIPCommunityName,
                                 FirmPanel = p.FIRMPanelNumber,
                                 LastUpdate = p.LastUpdate,
                                 ParcelNumber = p.ParcelNumber,
                                 LotNumber = p.LotNumber,
                                 County = LookupViewService.GetSingleCounty(Convert.ToInt32(p.CountyID)).County
                             };

            // Union returns the joined rows first and then the properties that have no assessment.
            var newlist = join.Union(group_join).ToList();

            return newlist;
        }
        /// <summary>
        /// Unlike GetExportViewV2, this produces one row per property with all of its assessments
        /// nested in a single list. It also takes structure type names from the lookup table
        /// instead of the fixed Residential split.
        /// </summary>
        public List<ImportExportViewModel> GetExportView()
        {
            var ViewList = new List<ImportExportViewModel>();

            foreach (var item in _Properties)
            {
                // Form Export Model and add to list
                var ExportItem = new ImportExportViewModel();
                ExportItem.PropertyID = item.PropertyID;
                // A null type id gives an empty name, and Convert.ToInt32 turns a null id into 0
                // on the next line.
                ExportItem.StructureType = (item.StructureTypeID == null) ? "" : LookupViewService.GetSingleLookup(Convert.ToInt32(item.StructureTypeID)).LookupFieldName;
                ExportItem.StructureTypeID = (Convert.ToInt32(item.StructureTypeID));
                ExportItem.OwnersName = item.OwnerFirstName + " " + item.OwnerLastName;
                ExportItem.Address = item.StreetNumber + " " + item.StreetName;
                // A null county id gives an empty string. Otherwise the first county name is taken
                // from the lookup result, which becomes null if that result is empty.
                ExportItem.County = (item.CountyID == null) ? "" : LookupViewService.GetAllCounties(Convert.ToInt32(item.CountyID)).Select(x => x.County).FirstOrDefault();
                ExportItem.City = item.City;
                ExportItem.Zip = item.ZipCode.ToString();
                ExportItem.CommunintyID = item.NFIPCID.ToString();
                ExportItem.CommunintyName = item.NFIPCommunityName;
                ExportItem.FirmPanel = item.FIRMPanelNumber;
                ExportItem.LastUpdate = item.LastUpdate;

                // The list is created before the loop, so a property with no assessments carries
                // an empty list rather than null.
                ExportItem.ExportAssessments = new List<ExportAssessment>();

                // Scans the full cached assessment list once per property, so the work grows with
                // properties times assessments.
                foreach (var a in _Assessments.Where(x => x.PropertyID == item.PropertyID).ToList())
                {
                    var assessment = new ExportAssessment();
                    assessment.AssessmentID = a.AssessmentID;
                    assessment.DateofInspection = a.DateofInspection;
                    assessment.DateofDamage = a.DateDamageOccurred;
                    assessment.PercentDamaged = a.PercentDamage;
                    // A missing cause id yields an empty name instead of a lookup call.
                    assessment.CauseOfDamage = !a.CauseofDamageID.HasValue ? "" :LookupViewService.GetSingleLookup(Convert.ToInt32(a.CauseofDamageID)).LookupFieldName;
                    assessment.CauseOfDamageID = a.CauseofDamageID;
                    assessment.InspectorName = a.InspectorName;
                    assessment.LastUpdate = a.LastUpdate;
                    ExportItem.ExportAssessments.Add(assessment);
                }
                ViewList.Add(ExportItem);
            }
            return ViewList;
        }



    }
}
