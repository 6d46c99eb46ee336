/*
 * Runs administrative operations on the application database: deleting stored data by category,
 * and reading and saving the database information record. Each data-access service is created once
 * in the constructor and reused by the methods. The delete methods issue one delete per table in a
 * fixed sequence.
 */
using BLL.ViewModel;

namespace BLL.Service
{
    public class DatabaseToolsService
    {
        DAL.Services.InspectionService _InspectionService;
        DAL.Services.PropertyService _StructureService;
        DAL.Services.AttachmentService _AttachmentService;
        DAL.Services.DefaultService _DefaultService;
        DAL.Services.EnterpriseImportSettings _EnterpriseImportSettings;
        DAL.Services.NotesService _NotesService;
        DAL.Services.DataBaseInfoService _DataBaseInfoService;
        DAL.Services.ManageService _ManageService;
        DAL.Services.AdditionalAdjustmentService _AdditionalAdjustmentService;
        DAL.Services.CostAdjustmentResultService _CostAdjustmentResultService;
        DAL.Services.CustomFieldResultService _CustomFieldResultService;
        DAL.Services.ShapeService _ShapeService;
        DAL.Services.ElementPercentageService _ElementPercentageService;

        /// <summary>
        /// Every service is created here, so no field is null after construction.
        /// </summary>
        public DatabaseToolsService()
        {
            _InspectionService = new DAL.Services.InspectionService();
            _StructureService = new DAL.Services.PropertyService();
            _AttachmentService = new DAL.Services.AttachmentService();
            _DefaultService = new DAL.Services.DefaultService();
            _EnterpriseImportSettings = new DAL.Services.EnterpriseImportSettings();
            _NotesService = new DAL.Services.NotesService();
            _DataBaseInfoService = new DAL.Services.DataBaseInfoService();
            _ManageService = new DAL.Services.ManageService();
            _AdditionalAdjustmentService = new DAL.Services.AdditionalAdjustmentService();
            _CostAdjustmentResultService = new DAL.Services.CostAdjustmentResultService();
            _CustomFieldResultService = new DAL.Services.CustomFieldResultService();
            _ShapeService = new DAL.Services.ShapeService();
            _ElementPercentageService = new DAL.Services.ElementPercentageService();
        }

        /// <summary>
        /// Detail tables are deleted first, then inspections, with structures last. DeleteAll
        /// repeats this exact sequence, so a change here should be made there too. Defaults,
        /// enterprise settings and notes are not touched.
        /// </summary>
        public void DeleteAllSDEData()
        {
            _AttachmentService.DeleteAllAttachment();
            _AdditionalAdjustmentService.DeleteAllAdditionalAdjustments();
            _CostAdjustmentResultService.DeleteAllCostAdjustments();
            _CustomFieldResultService.DeleteAllCustomFieldResults();
            _ShapeService.DeleteAllShape();
            _ElementPercentageService.DeleteAllElementPercentages();
            _InspectionService.DeleteAllInspection();
            _StructureService.DeleteAllStructure();
        }

        public void DeleteAllDelfaultValues()
        {
            _DefaultService.DeleteDefault();
        }

        public void DeleteAllEnterpriseSetting()
        {
            _EnterpriseImportSettings.DeleteAllEnterpriseImportSettings();
        }

        public void DeleteAllNotes()
        {
            _NotesService.DeleteAllNotes();
        }

        /// <summary>
        /// Runs the DeleteAllSDEData sequence followed by defaults, enterprise import settings and
        /// notes. The database information record, the manage record and custom field definitions
        /// are not deleted.
        /// </summary>
        public void DeleteAll()
        {
            _AttachmentService.DeleteAllAttachment();
            _AdditionalAdjustmentService.DeleteAllAdditionalAdjustments();
            _CostAdjustmentResultService.DeleteAllCostAdjustments();
            _CustomFieldResultService.DeleteAllCustomFieldResults();
            _ShapeService.DeleteAllShape();
            _ElementPercentageService.DeleteAllElementPercentages();
            _InspectionService.DeleteAllInspection();
            _StructureService.DeleteAllStructure();
            _DefaultService.DeleteDefault();
            _EnterpriseImportSettings.DeleteAllEnterpriseImportSettings();
            _NotesService.DeleteAllNotes();
        }

        public DatabaseInfoViewModel GetDatabaseInfo()
        {
            // With no stored record, an empty model is used, so the caller gets a view model of
            // default values instead of null.
            DAL.Models.DatabaseInfoModel item = _DataBaseInfoService.GetDatabaseInfo() ?? new DAL.Models.DatabaseInfoModel();
            return new DatabaseInfoViewModel
            {
                DataBaseID = item.DataBaseID,
                DataBaseName = item.DataBaseName,
                DataBaseType = item.DataBaseType,
                ServerConnectionString = item.ServerConnectionString
            };
        }

        public void SaveDataBaseName(string databaseName)
        {
            // Loads the stored record so that only the name changes, then hands the full record
            // back to InsertDatabaseInfo.
            DAL.Models.DatabaseInfoModel model = _DataBaseInfoService.GetDatabaseInfo() ?? new DAL.Models.DatabaseInfoModel();
            model.DataBaseName = databaseName;
            _DataBaseInfoService.InsertDatabaseInfo(model);
        }

        public void SaveServerLocation(string location)
        {
            // Reads and writes through GetLocalDatabaseInfo and InsertLocalDatabaseInfo, a
            // separate pair of calls from the ones that GetDatabaseInfo and SaveDataBaseName use.
            DAL.Models.DatabaseInfoModel model = _DataBaseInfoService.GetLocalDatabaseInfo() ?? new DAL.Models.DatabaseInfoModel();
            model.ServerConnectionString = location;
            _DataBaseInfoService.InsertLocalDatabaseInfo(model);
        }

        /// <summary>
        /// Returns true exactly when a manage record exists; its contents are not inspected.
        /// </summary>
        public bool HasUserAccessedDatabase()
        {
            var manage = _ManageService.GetManage();
            if (manage == null)
            {
                return false;
            }
            return true;
        }

        public void UpdateDatabase(DatabaseInfoViewModel item)
        {
            // The model is built fresh instead of loaded, and ServerConnectionString is not copied
            // from item, unlike SaveDataBaseName, which keeps the stored fields.
            DAL.Models.DatabaseInfoModel model = new DAL.Models.DatabaseInfoModel();
            model.DataBaseID = item.DataBaseID;
            model.DataBaseName = item.DataBaseName;
            model.DataBaseType = item.DataBaseType;
            _DataBaseInfoService.InsertDatabaseInfo(model);
        }

        public bool IsDatabaseValid(string path)
        {
            return _DataBaseInfoService.IsDatabaseValid(path);
        }
    }
}
