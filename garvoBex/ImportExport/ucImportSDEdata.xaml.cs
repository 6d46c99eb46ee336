/*
 * Lets the user pick a folder holding an exported survey dataset, shows its properties and their
 * assessments in a master-detail grid, and writes the checked rows into the local database.
 * Picking a folder runs LoadGrid on a BackgroundWorker; LoadGrid reads Export.json when present
 * and otherwise reads the SummaryData.xml summary. The import button runs a fixed chain on the UI
 * thread. BuildImportLists turns the checkboxes into insert, update or rebuild decisions. For XML
 * datasets BuildMasterImportList then re-reads the per-property subfolders into _Exports.
 * ImportData bulk-writes the records and copies photos, and RunCalculations feeds the imported
 * assessments to the calculation engine. Each step reads fields that the step before it filled
 * (_Exports, _ImportList and the six SDEExportModel holders), so the calls must stay in this
 * order.
 */
using BLL.Service;
using BLL.ViewModel;
using DAL.Models;
using DAL.Services;
using DevExpress.Xpf.Grid;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Serialization;
using garvoBex.VisualTools;

namespace garvoBex.ImportExport
{
    /// <summary>
    /// Interaction logic for ucImportSDEdata.xaml
    /// </summary>
    public partial class ucImportSDEdata : UserControl
    {
        /// <summary>
        /// Backgroud Worker public knowledge
        /// </summary>
        readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// This will determin if it is a SDE version 4 import, or a XML version 2 to version 3
        /// </summary>
        bool _StandardImport = true;
        /// <summary>
        /// Rows bound to the master grid, rebuilt by each LoadGrid call. There is one row per
        /// property-assessment pair, plus one row for each property that has no assessment.
        /// </summary>
        List<ImportExportViewModel> _ImportExportData;
        /// <summary>
        /// Snapshot of the records already in the database, taken once in the constructor. It fills
        /// the LastUpdate2 columns and decides whether a checked record counts as existing, so it
        /// reflects the database only as of when this control was created.
        /// </summary>
        List<ImportExportViewModel> _ExistingData;
        /// <summary>
        /// Holds the whole parsed dataset. For JSON it is replaced by deserialization in LoadGrid;
        /// for XML, BuildMasterImportList clears and refills it. BuildPropertyList and
        /// BuildAssessmentList pick the records to write from it and change some IDs in place.
        /// </summary>
        SDEExportModel _Exports = new SDEExportModel();
        /// <summary>
        /// Selects what the BackgroundWorker does: 1 loads the grid and any other value imports.
        /// btnSelectDirectory_Click sets it to 1 before starting the worker.
        /// </summary>
        int _FunctionCallID;
        /// <summary>
        /// Dataset folder chosen in btnSelectDirectory_Click. File names are appended to it with a
        /// leading "\\", for example "\\Export.json" and "\\photos\\".
        /// </summary>
        string _FilePath;
        /// <summary>
        /// Import decisions built by BuildImportLists. Entries with IsProperty true are keyed by
        /// PropertyID, the others by AssessmentID. An entry carries UpdateType 1, 2 or 3 and, for
        /// rebuilds, the freshly generated replacement IDs.
        /// </summary>
        List<ImportListViewModel> _ImportList;
        /// <summary>
        /// File-level totals shown in the labels after loading; they count the records in the
        /// dataset, not the grid rows.
        /// </summary>
        int TotalProperties;
        int TotalAssessments;
        /// <summary>
        /// Checked counts recomputed by GridSelectedCount. btnImport_Click reads them to refuse an
        /// import when nothing is checked.
        /// </summary>
        int TotalPropertiesSelected;
        int TotalAssessmentsSelected;
        public ucImportSDEdata()
        {
            // InitializeComponent must run before the handlers below touch gridControl1,
            // BusyIndicator or the labels.
            InitializeComponent();
            //Backgroud Worker Events
            worker.DoWork += worker_DoWork; ;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            // This database read runs on the UI thread while the control is being constructed,
            // before any dataset is chosen.
            ImportExportViewService imp = new ImportExportViewService();
            _ExistingData = imp.GetExportViewV2();
        }

        //Background worker Methods
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread, so neither branch may touch WPF controls; both only
            // fill fields that the completion handler reads.
            if (_FunctionCallID == 1)
            {
                LoadGrid();
            }
            else
            {
                ImportData();
            }

            // Adds about 200 ms (100 sleeps of 2 ms) before RunWorkerCompleted fires.
            for (int i = 0; i < 100; i++)
            {
                System.Threading.Thread.Sleep(2);
            }
        }
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // RunWorkerCompleted is raised on the UI thread because the worker was started from
            // it, so the grid and labels can be set here.
            BusyIndicator.IsBusy = false;
            if (_FunctionCallID == 1)// Load Grid
            {
                // LoadGrid runs a second time here on the UI thread. It re-reads the dataset files
                // and rebuilds _ImportExportData before the list is bound.
                LoadGrid();
                //Bind the Grid
                gridControl1.ItemsSource = _ImportExportData;
                // The row count is captured once into rh. Each master row is expanded so that its
                // assessment detail grid exists, because GridSelectedCount, BuildImportLists and
                // the check-all helpers read the detail rows through GetDetail.
                for (int rh = gridControl1.VisibleRowCount, i = 0; i < rh; i++)
                {
                    gridControl1.ExpandMasterRow(i);
                }
                // These labels show the raw record counts from the file. A property with three
                // assessments is counted once in TotalProperties, although it fills three grid
                // rows.
                labelTotaAssessments.Content = TotalAssessments;
                labelTotalProperties.Content = TotalProperties;
            }
            else // Import Data
            {
                try
                {
                    // The hosting window is cast to MainWindow; a different host makes the cast
                    // throw, and the catch below reports it.
                    MainWindow m = (MainWindow)Window.GetWindow(this);
                    // Refreshes the record counts shown by the main window after the import.
                    m.LoadCounts();
                    MessageBox.Show("Selected data has been imported successfully", "Database Import", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    // Asks the main window to load the "importSDEdata" view again, which leaves
                    // the finished import behind.
                    m.LoadControl("importSDEdata", "", "", "");
                }
                catch (Exception ex)
                {
                    // Any failure in the refresh or reload steps above is reported to the user
                    // rather than rethrown.
                    MessageBox.Show("There was an error while trying to Import. Error:  " + ex.Message, "Database Import", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        void LoadGrid()
        {
            // The JSON file decides the format. When it is missing, the XML branch assumes
            // SummaryData.xml exists, which btnSelectDirectory_Click checks before starting the
            // load.
            if (File.Exists(_FilePath + "\\Export.json"))
            {
                // _StandardImport is read later by btnImport_Click, to skip the XML rebuild, and
                // by ImportData, to choose where photos are copied from.
                _StandardImport = true;
                // The whole file is read into a string and deserialized in one step, so the
                // complete dataset sits in memory until the next load.
                using (StreamReader sr = new StreamReader(_FilePath + "\\Export.json")) //Load the Version 4 json file.
                {
                    string json1 = sr.ReadToEnd();
                    // DateParseHandling.None stops the JSON reader from turning date-like strings
                    // into date tokens. Date text is converted only where it binds to a typed
                    // member, and string members keep their exact text.
                    _Exports = JsonConvert.DeserializeObject<SDEExportModel>(json1, new JsonSerializerSettings
                    {
                        DateParseHandling = DateParseHandling.None
                    });//take the selected json data
                }
                //Map the items to the correct places
                List<ImportExportViewModel> _Version4import = _Exports.Properties.Join(_Exports.Assessments, p => p.PropertyID, a => a.PropertyID, (p, a) => new ImportExportViewModel() //Joins the assessment to the property in order to get the correct assessment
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
                    LastUpdate2 = _ExistingData.Where(x => x.PropertyID == p.PropertyID).Select(x => x.LastUpdate).FirstOrDefault(),
                    ParcelNumber = p.ParcelNumber,
                    LotNumber = p.LotNumber,
                    County = LookupViewService.GetSingleCounty(Convert.ToInt32(p.CountyID)).County,
                    ExportAssessments = a == null ? new List<ExportAssessment>() : new List<ExportAssessment>() {new ExportAssessment()
                    { //Format the object in order to be able to merge the arrays together.
                      // The inner Join gives one grid row per property-assessment pair. A property
                      // with three assessments therefore shows as three rows, each holding a
                      // one-item ExportAssessments list, and properties without assessments are
                      // left to the next query. Cause-of-damage text comes from the lookup
                      // service, and LastUpdate2 comes from the matching assessment in the
                      // database snapshot.
                      AssessmentID = a.AssessmentID,
                      DateofInspection = a.DateofInspection,
                      DateofDamage = a.DateDamageOccurred,
                      PercentDamaged = a.PercentDamage,
                      CauseOfDamageID = a.CauseofDamageID,
                      CauseOfDamage = LookupViewService.GetSingleLookup(Convert.ToInt32(a.CauseofDamageID)).LookupFieldName,
                      InspectorName = a.InspectorName,
                      LastUpdate = a.LastUpdate,
                      LastUpdate2 = GetLastUpdate2(a.AssessmentID.ToString())
                  } }
                }).ToList();

                // Left anti-join: GroupJoin plus DefaultIfEmpty yields a null assessment only for
                // properties with none, and the Where keeps exactly those. With properties P1 and
                // P2 and assessments only for P1, the result holds one row for P2.
                // ExportAssessments and LastUpdate2 are not set on these rows.
                List<ImportExportViewModel> _Version3import = _Exports.Properties.GroupJoin(_Exports.Assessments, p => p.PropertyID, a => a.PropertyID, (p, a) => new { p, a }).SelectMany(a => a.a.DefaultIfEmpty(), (c, a) => new { c, a })
                .Where(a => a.a == null)
                .Select(o => new ImportExportViewModel()
                {
                    PropertyID = o.c.p.PropertyID,

                    StructureType = o.c.p.StructureTypeID == 1 ? "Residential" : "Non-Residential",
                    StructureTypeID = o.c.p.StructureTypeID,
                    OwnersName = o.c.p.OwnerFirstName + " " + o.c.p.OwnerLastName,
                    Address = o.c.p.StreetNumber + " " + o.c.p.StreetName,
                    City = o.c.p.City,
                    Zip = o.c.p.ZipCode,
                    CommunintyID = o.c.p.NFIPCID,
                    CommunintyName = o.c.p.NFIPCommunityName,
                    FirmPanel = o.c.p.FIRMPanelNumber,
                    LastUpdate = o.c.p.LastUpdate,
                    ParcelNumber = o.c.p.ParcelNumber,
                    LotNumber = o.c.p.LotNumber,
                    County = LookupViewService.GetSingleCounty(Convert.ToInt32(o.c.p.CountyID)).County
                }).ToList();

                // The two lists are built from disjoint sets of properties: those with at least
                // one assessment and those with none. Union's duplicate check therefore only
                // concatenates them.
                _ImportExportData = _Version4import.Union(_Version3import).ToList();
                // Count() runs over the deserialized lists; a file without a Properties or
                // Assessments list makes it throw here, and earlier in the joins above.
                TotalAssessments = _Exports.Assessments.Count();
                TotalProperties = _Exports.Properties.Count();
            }
            else // We are using a Version 3 Import - Select the XML files
            {
                // The XML branch reads only the root summary file here; the per-property detail
                // files are parsed at import time by BuildMasterImportList.
                _StandardImport = false;
                XMLSummaryDataViewModel.NewDataSet SummaryData = new XMLSummaryDataViewModel.NewDataSet();
                using (StreamReader sr = new StreamReader(_FilePath + "\\SummaryData.xml"))// Will pull the XML Summary file - This file only contains some data
                {
                    // ConformanceLevel.Auto lets the reader accept either a full document or a
                    // fragment.
                    XmlReader xmlReader = XmlReader.Create(sr, new XmlReaderSettings() { ConformanceLevel = ConformanceLevel.Auto });
                    SummaryData = new XmlSerializer(typeof(XMLSummaryDataViewModel.NewDataSet)).Deserialize(xmlReader) as XMLSummaryDataViewModel.NewDataSet;
                }
                // XmlSerializer leaves the array null when the file has no Assessments elements.
                // An empty array lets the joins and Count below run, so every property then
                // appears as a property-only row.
                if (SummaryData.Assessments == null)
                {
                    // Zero-length array, so TotalAssessments becomes 0.
                    SummaryData.Assessments = new XMLSummaryDataViewModel.NewDataSetAssessments[0];
                }
                //Maps the old import data to the objects that we want to display in the datagrid
                List<ImportExportViewModel> _Version2import = SummaryData.Properties.Join(SummaryData.Assessments, p => p.PropertyID, a => a.APropertyID, (p, a) => new ImportExportViewModel()
                {
                    PropertyID = new Guid(p.PropertyID),
                    Address = p.StreetAddress,
                    LastUpdate = Convert.ToDateTime(p.DateOfLastModification),
                    LastUpdate2 = _ExistingData.Where(x => x.PropertyID.ToString() == p.PropertyID).Select(x => x.LastUpdate).FirstOrDefault(),
                    FileReference = p.FileReference,
                    //Logic needed for summary Data Set
                    ExportAssessments = a == null ? new List<ExportAssessment>() : new List<ExportAssessment>() {new ExportAssessment()
                    {
                      // IDs and dates arrive as text: new Guid throws FormatException on malformed
                      // IDs, and Convert.ToDateTime throws on unparseable dates, which aborts the
                      // whole load. PercentDamaged goes through fixDecimal, so text such as "45%"
                      // becomes 45 and non-numeric text becomes null. LastUpdate2 is not filled
                      // for assessments in this branch.
                      AssessmentID = new Guid(a.AssessmentID),
                      DateofInspection = Convert.ToDateTime(a.DateOfAssessment),
                      DateofDamage = Convert.ToDateTime(a.DateOfDamage),
                      PercentDamaged = fixDecimal(a.PercentDamaged),
                      CauseOfDamage = a.CauseOfDamage,
                      InspectorName = a.Inspector,
                      LastUpdate = Convert.ToDateTime(a.DateOfLastModification),
                      FileReferenceA = a.FileReferenceA
                  }}

                }).ToList();
                //Bring in all the properties without an assessment so we can include them in the grid view
                IEnumerable<ImportExportViewModel> _Version2PropsOnly = SummaryData.Properties.GroupJoin(SummaryData.Assessments, p => p.PropertyID, a => a.APropertyID, (p, a) => new { p, a }).SelectMany(a => a.a.DefaultIfEmpty(), (c, a) => new { c, a })
                    .Where(a => a.a == null)
                    .Select(p => new ImportExportViewModel()
                    {
                        PropertyID = new Guid(p.c.p.PropertyID),
                        Address = p.c.p.StreetAddress,
                        LastUpdate = Convert.ToDateTime(p.c.p.DateOfLastModification),
                        LastUpdate2 = _ExistingData.Where(x => x.PropertyID.ToString() == p.c.p.PropertyID).Select(x => x.LastUpdate).FirstOrDefault(),
                        FileReference = p.c.p.FileReference
                    });

                //get the list of all properties to display on the display list
                _ImportExportData = _Version2import.Union(_Version2PropsOnly).ToList();
                // Totals again count the summary records, not the grid rows.
                TotalAssessments = SummaryData.Assessments.Count();
                TotalProperties = SummaryData.Properties.Count();
            }
        }
        /// <summary>
        /// Looks up the database LastUpdate2 for one assessment by comparing ID strings. All
        /// assessments of every existing property whose own LastUpdate2 is not null are searched,
        /// and the first match is returned; no match gives null.
        /// </summary>
        DateTime? GetLastUpdate2(string AssessmentID)
        {
            // The catch returns null on any exception, for instance a property in the snapshot
            // whose ExportAssessments list is null.
            try
            {
                return _ExistingData.SelectMany(oi => oi.ExportAssessments.Where(x => x.AssessmentID.ToString() == AssessmentID && oi.LastUpdate2 != null).Select(ois => ois.LastUpdate2)).FirstOrDefault() ?? null;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Strips every "%" before testing and converting, so "12.5%" returns 12.5 and "n/a"
        /// returns null. A null argument throws at Replace.
        /// </summary>
        decimal? fixDecimal(string value)
        {
            if (value.Replace("%", "").IsDecimal())
            {
                return Convert.ToDecimal(value.Replace("%", ""));
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Writes properties before assessments and, within each group, inserts and rebuilds before
        /// updates. The six holder fields filled here are read afterwards by RunCalculations.
        /// </summary>
        void ImportData()
        {
            UtilityService util = new UtilityService();
            // Each BuildPropertyList call filters _Exports by one UpdateType: 1 insert, 2 update,
            // 3 rebuild.
            insertProperties = BuildPropertyList(1);
            updateProperties = BuildPropertyList(2);
            // Rebuild must come after the other two calls because it rewrites PropertyID in place
            // on the shared _Exports objects. An earlier rebuild would change the IDs that the
            // insert and update joins rely on.
            reBuildProperties = BuildPropertyList(3);

            util.BulkInsert(insertProperties);
            // Rebuilt properties go through BulkInsert because BuildPropertyList has given them
            // new IDs, so they are written as new records beside the existing ones.
            util.BulkInsert(reBuildProperties);
            // Only records whose property exists in the database and whose overwrite box was
            // checked reach this update.
            util.BulkUpdate(updateProperties);

            // BuildAssessmentList also moves assessments under a rebuilt parent to that parent's
            // new PropertyID, so it needs the same _ImportList that produced the property IDs.
            insertAssessments = BuildAssessmentList(1);
            updateAssessments = BuildAssessmentList(2);
            reBuildAssessments = BuildAssessmentList(3);

            util.BulkInsert(insertAssessments);
            util.BulkInsert(reBuildAssessments);
            util.BulkUpdate(updateAssessments);

            // Attachments from all three assessment sets are gathered into one list. OrEmptyIfNull
            // lets a missing Attachments list add nothing.
            List<AttachmentModel> _AttachmentsToPull = new List<AttachmentModel>();
            foreach (var i in insertAssessments.Attachments.OrEmptyIfNull())
            {
                _AttachmentsToPull.Add(i);
            }
            foreach (var u in updateAssessments.Attachments.OrEmptyIfNull())
            {
                _AttachmentsToPull.Add(u);
            }
            foreach (var r in reBuildAssessments.Attachments.OrEmptyIfNull())
            {
                _AttachmentsToPull.Add(r);
            }


            //Pull the photos from the import folder
            if (_StandardImport)// this is a version 4 import - photos already exist in the photos folder
            {
                // JSON datasets keep their photos directly in a "photos" subfolder of the dataset,
                // and they are copied to the application's photo folder under the same file name.
                string OldPhotosPath = _FilePath + "\\photos\\";
                string NewPhotosPath = UtilityViewService.GetPhotoPath();
                foreach (var a in _AttachmentsToPull)
                {
                    try
                    {
                        //Attachments are plain file names inside the photos folder
                        if (Path.GetFileName(a.FileName) != a.FileName)
                        {
                            continue;
                        }
                        string newPhoto = NewPhotosPath + a.FileName;
                        string oldPhoto = OldPhotosPath + a.FileName;
                        // A photo that is listed but missing from the folder is skipped silently.
                        if (File.Exists(oldPhoto))
                        {
                            // Overwrite is true, so an existing photo with the same name is
                            // replaced.
                            System.IO.File.Copy(oldPhoto, newPhoto, true);
                            // Resets attributes such as read-only that File.Copy carried over from
                            // the source.
                            File.SetAttributes(newPhoto, FileAttributes.Normal);
                        }
                    }
                    catch
                    {
                        //do nothing - File doesn't exist.
                    }
                }
            }
            else // This is a SDE V2 - V3 import. We need to pull files from sub directories.
            {
                // XML datasets can hold photos in any subfolder, so the whole tree is listed once
                // and every attachment is matched by file name alone.
                string workingDirectory = _FilePath;
                string NewPhotosPath = UtilityViewService.GetPhotoPath();
                // Process the list of files found in the directory.
                DirectoryInfo dir = new DirectoryInfo(workingDirectory);
                // AllDirectories makes the listing include every nested folder below the dataset
                // root.
                FileInfo[] files = dir.GetFiles("*.*", SearchOption.AllDirectories);
                foreach (var item in _AttachmentsToPull)
                {
                    try
                    {
                        string newPhoto = NewPhotosPath + item.FileName;
                        // The name match ignores case and takes the first file found, so when two
                        // subfolders hold the same name only one of them is copied. With no match
                        // oldPhoto is null, the FullName access throws, and the catch skips that
                        // attachment.
                        FileInfo oldPhoto = files.Where(x => x.Name.ToLower() == item.FileName.ToLower()).FirstOrDefault();
                        if (File.Exists(oldPhoto.FullName))
                        {
                            System.IO.File.Copy(oldPhoto.FullName, newPhoto, true);
                            // Attributes are reset to Normal for the same reason as in the JSON
                            // branch.
                            File.SetAttributes(newPhoto, FileAttributes.Normal);
                        }

                    }
                    catch (Exception)
                    {
                        //move on
                    }

                }
            }
        }

        /// <summary>
        /// Builds the damage message from the percent damaged and may then replace it with a lookup
        /// text. Percent damaged at or above 50 gives "Substantially Damaged", below 50 gives "Not
        /// Substantially Damaged", and null keeps "Data Entry Incomplete". For example, 50 and 50.0
        /// are substantial, while 49.99 is not.
        /// </summary>
        string GetDamageText(decimal? value, string UndeterminedDamageTypeID)
        {
            int SubstantialDamageValue = 50;
            string DamageMessage = "Data Entry Incomplete";
            if (value != null)
            {
                if (value >= SubstantialDamageValue)
                {
                    DamageMessage = "Substantially Damaged";
                }
                if (value < SubstantialDamageValue)
                {
                    DamageMessage = "Not Substantially Damaged";
                }
            }
            // When the second argument is one of the six strings IsPhysicalDamage accepts, its
            // last character is used as an old lookup ID in category 22, and that lookup's text
            // replaces the percent-based message. For "1.00003" the character is "3", so the text
            // of old ID 3 is returned. Each of the six strings ends in a digit from 1 to 6, so the
            // checks below hold for all of them.
            if (IsPhysicalDamage(UndeterminedDamageTypeID.ToString()) && !String.IsNullOrEmpty(UndeterminedDamageTypeID))
            {
                string lastChar = UndeterminedDamageTypeID.Substring(UndeterminedDamageTypeID.Length - 1, 1);
                if (Microsoft.VisualBasic.Information.IsNumeric(lastChar))
                {
                    if (Convert.ToInt32(lastChar) > 0)
                    {
                        DamageMessage = LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(lastChar), 22).LookupFieldName;
                    }
                }
            }
            return DamageMessage;
        }
        #region V4 - Gaff Level Data

        /// <summary>
        /// Walks the visible grid rows and records, for every checked property and assessment,
        /// whether to insert, update or rebuild it. Rows hidden by a grid filter are never read, so
        /// checked rows that are filtered out are not imported.
        /// </summary>
        void BuildImportLists()
        {
            //Build the list of items that we are going to insert, update, rebuild.
            _ImportList = new List<ImportListViewModel>();
            // Row handles come from visible indexes, and detail grids must already exist;
            // LoadGrid's completion handler and the filter handler expand every row for this.
            for (int rh = 0; rh < gridControl1.VisibleRowCount; rh++)
            {
                int rowHandle1 = gridControl1.GetRowHandleByVisibleIndex(rh);
                ImportExportViewModel propRow = (ImportExportViewModel)gridControl1.GetRow(rowHandle1);
                ImportListViewModel p = new ImportListViewModel();
                // Existence is judged against the snapshot taken when the control was created, by
                // PropertyID.
                bool propExists = _ExistingData.Where(x => x.PropertyID == propRow.PropertyID).FirstOrDefault() != null ? true : false;
                p.IsProperty = true;
                p.PropertyID = propRow.PropertyID;
                // Without the checkbox test below, an unchecked property would still be classed as
                // insert, because GetUpdateType returns 1 when neither box is checked.
                p.UpdateType = GetUpdateType(propRow.SelectProperty, propRow.OverwriteProperty, propExists);
                //create a new ID for a new property
                if (p.UpdateType == 3)
                {
                    // A rebuild keeps the record already in the database and writes the imported
                    // one as a copy under this new ID.
                    p.NewPropertyID = Guid.NewGuid();
                }
                //a property has a row for each of its assessments: it is listed once
                ImportListViewModel listed = _ImportList.Where(x => x.IsProperty == true && x.PropertyID == p.PropertyID).FirstOrDefault();
                // The grid shows a property once per assessment. A later row of an already listed
                // property reuses that first entry, so all its assessments share one NewPropertyID
                // and the property is written once.
                if (listed != null)
                {
                    p = listed;
                }
                else if (propRow.SelectProperty == true || propRow.OverwriteProperty == true)
                {
                    // Only checked properties enter the list. An unchecked property's assessments
                    // are still examined below, with an empty NewPropertyID.
                    _ImportList.Add(p);
                }
                // Each master row holds its own detail grid of assessments; GetDetail gives that
                // grid for the row handle.
                var assGrid = (GridControl)gridControl1.GetDetail(rowHandle1);
                for (int re = 0; re < assGrid.VisibleRowCount; re++)
                {
                    int rowHandle = assGrid.GetRowHandleByVisibleIndex(re);
                    ExportAssessment assRow = (ExportAssessment)assGrid.GetRow(rowHandle);
                    ImportListViewModel a = new ImportListViewModel();

                    //figure out if the records exist 

                    bool assExists = AssessmentExists(assRow.AssessmentID.ToString());
                    a.IsProperty = false;
                    a.AssessmentID = assRow.AssessmentID;
                    a.PropertyID = propRow.PropertyID;
                    // Carrying the parent's new ID lets BuildAssessmentList move an assessment
                    // under a rebuilt property.
                    a.NewPropertyID = p.NewPropertyID;
                    a.UpdateType = GetUpdateType(assRow.SelectAssessment, assRow.OverwriteAssessment, assExists);
                    //create a new ID for a new assessmnet
                    if (a.UpdateType == 3)
                    {
                        // Assessment rebuilds get their own new ID, independent of whether the
                        // parent property was rebuilt.
                        a.NewAssessmentID = Guid.NewGuid();
                    }
                    // Unchecked assessments are left out, so nothing is written for them.
                    if (assRow.SelectAssessment == true || assRow.OverwriteAssessment == true)
                    {
                        _ImportList.Add(a);
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds _Exports for XML datasets from every subfolder of the dataset root, translating
        /// old lookup IDs and text fields into the database models. It runs after BuildImportLists
        /// and relies on each subfolder's IDs matching those in the summary file that filled the
        /// grid.
        /// </summary>
        void BuildMasterImportList()
        {
            // Used below as the quantity of both lump-sum adjustments, so their TotalCost equals
            // their value: 500 × 1 gives 500.
            decimal local_multiplier = 1;
            // All lists are replaced, so nothing from LoadGrid survives. They are refilled below
            // in this order: properties, assessments, attachments, additional adjustments, cost
            // adjustments, element percentages and shapes. CustomFieldsResults stays empty, so XML
            // imports write no custom field results.
            _Exports.Properties = new List<PropertyModel>();
            _Exports.Assessments = new List<AssessmentModel>();
            _Exports.Attachments = new List<AttachmentModel>();
            _Exports.CostAdjustments = new List<CostAdjustmentResultModel>();
            _Exports.AdditionalAdjustments = new List<AdditionalAdjustmentModel>();
            _Exports.ElementPercentages = new List<ElementPercentageModel>();
            _Exports.CustomFieldsResults = new List<CustomFieldResultModel>();
            _Exports.Shapes = new List<ShapesExportModel>();

            //Properties
            List<XMLPropertyData.NewDataSet> _Properties = new List<XMLPropertyData.NewDataSet>();
            // All assessment files from all subfolders are collected into one flat list and tied
            // back to properties only through their PropertyID text. Attachments keep only the
            // file name of thePath, which is how ImportData later searches the subfolders.
            List<XMLAssessmentData.NewDataSet> _Assessments = new List<XMLAssessmentData.NewDataSet>();

            // Every subfolder must contain PropertyData.xml. A folder without it makes ReadAllText
            // throw, which stops the import, and the error is shown by btnImport_Click.
            foreach (string aDir in Directory.GetDirectories(_FilePath))
            {
                //pull properties
                string propertyXml = File.ReadAllText(aDir + "\\PropertyData.xml");
                // Line breaks are removed from the text, and the dataset file on disk is rewritten
                // in place before it is parsed.
                propertyXml = propertyXml.Replace(System.Environment.NewLine, "");
                File.WriteAllText(aDir + "\\PropertyData.xml", propertyXml);
                XMLPropertyData.NewDataSet _InputProperty = new XMLPropertyData.NewDataSet();
                using (StreamReader sr = new StreamReader(aDir + "\\PropertyData.xml"))
                {
                    // CheckCharacters false lets the reader accept characters outside the range
                    // XML allows instead of failing on them.
                    var xmlReader3 = XmlReader.Create(sr, new XmlReaderSettings() { ConformanceLevel = ConformanceLevel.Auto, IgnoreWhitespace = true, CheckCharacters = false });
                    _InputProperty = new XmlSerializer(typeof(XMLPropertyData.NewDataSet)).Deserialize(xmlReader3) as XMLPropertyData.NewDataSet;
                    _Properties.Add(_InputProperty);
                }
                //Query the assessment directory for ALL assessments - some need to be included some are not
                foreach (string aFile in Directory.GetFiles(aDir))
                {
                    FileInfo fileInfo = new FileInfo(aFile);
                    // Any file whose name contains "assessmentdata" in any letter case is parsed
                    // as an assessment. A folder may hold several, and each adds one entry.
                    if (fileInfo.Name.ToLower().Contains("assessmentdata"))
                    {
                        //Parse the assessment folders
                        XMLAssessmentData.NewDataSet _Assessment = new XMLAssessmentData.NewDataSet();

                        using (StreamReader sr = new StreamReader(fileInfo.FullName))
                        {
                            var xmlReader3 = XmlReader.Create(sr, new XmlReaderSettings() { ConformanceLevel = ConformanceLevel.Auto, IgnoreWhitespace = true, CheckCharacters = false });
                            _Assessment = new XmlSerializer(typeof(XMLAssessmentData.NewDataSet)).Deserialize(xmlReader3) as XMLAssessmentData.NewDataSet;
                            _Assessments.Add(_Assessment);
                        }

                    }

                }
            }

            // Old lookup IDs are translated by GetSingleLookupByOldID with the old ID and a
            // category number; counties and states go through the Verify calls. Optional numbers
            // and dates become null when their text is empty, and BFE becomes 0. StructureType
            // text "Residential" maps to 1 and anything else to 2. BaseCostPerSqFt and
            // CommunityInformation come from the first assessment with the same PropertyID text,
            // or "" when there is none.
            _Exports.Properties = _Properties.Select(p => new PropertyModel()
            {
                PropertyID = new Guid(p.tblProperty.PropertyID),
                Active = true,
                StructureTypeID = (p.tblProperty.StructureType == "Residential") ? 1 : 2,
                OwnerFirstName = p.tblPropertyAddress.FirstName,
                OwnerLastName = p.tblPropertyAddress.LastName,
                StreetNumber = p.tblPropertyAddress.AddressLine1.ToString(),
                StreetName = p.tblPropertyAddress.AddressLine2.ToString(),
                StreetSuffixID = LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(p.tblPropertyAddress.StreetSuffixID), 20).LookupID,//Correct Pull
                City = p.tblPropertyAddress.City,
                CountyID = LookupViewService.VerifyCountyID(Convert.ToInt32(p.tblPropertyAddress.CountyID)),//Master Table Lookup
                StateID = LookupViewService.VerifyStateID(Convert.ToInt32(p.tblPropertyAddress.StateID)),
                ZipCode = p.tblPropertyAddress.Zip,
                PhoneNumber = p.tblPropertyAddress.AddressPhone,
                CellPhone = p.tblPropertyAddress.CellPhone.ToString(),
                Subdivision = p.tblProperty.Subdivision.ToString(),
                ParcelNumber = p.tblProperty.ParcelNumber.ToString(),
                LotNumber = p.tblProperty.LotNumber.ToString(),
                Datum = p.tblProperty.Datum.ToString(),

                MailingOwnerFirstName = p.tblOwnerAddress.FirstName,
                MailingOwnerLastName = p.tblOwnerAddress.LastName,
                MailingStreetNumber = p.tblOwnerAddress.AddressLine1.ToString(),
                MailingStreetName = p.tblOwnerAddress.AddressLine2.ToString(),
                MailingStreetSuffixID = LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(p.tblOwnerAddress.StreetSuffixID), 20).LookupID,//Lookup Table
                MailingCity = p.tblOwnerAddress.City,
                MailingCountyID = LookupViewService.VerifyCountyID(Convert.ToInt32(p.tblOwnerAddress.CountyID)),
                MailingStateID = LookupViewService.VerifyStateID(Convert.ToInt32(p.tblOwnerAddress.StateID)),
                MailingZipCode = p.tblOwnerAddress.Zip,
                MailingPhoneNumber = p.tblOwnerAddress.AddressPhone.ToString(),
                MailingCareOf = p.tblOwnerAddress.CareOf.ToString(),

                Latitude = (!string.IsNullOrEmpty(p.tblProperty.Latitude)) ? Convert.ToDecimal(p.tblProperty.Latitude) : (decimal?)null,
                Longitude = (!string.IsNullOrEmpty(p.tblProperty.Longitude)) ? Convert.ToDecimal(p.tblProperty.Longitude) : (decimal?)null,
                FirstFloorElevation = (!string.IsNullOrEmpty(p.tblProperty.FloorElevation)) ? Convert.ToDecimal(p.tblProperty.FloorElevation) : (decimal?)null,
                YearOfConstruction = (!string.IsNullOrEmpty(p.tblProperty.YearOfConstruction)) ? Convert.ToInt32(p.tblProperty.YearOfConstruction) : (int?)null,
                StructureQualityID = LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(p.tblProperty.QualityID), 9).LookupID,//Lookup Table
                FoundationTypeID = LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(p.tblAdjustments.FoundationID), 7).LookupID,//Correct Pull
                SuperStructureTypeID = LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(p.tblAdjustments.SuperStructureID), 16).LookupID,//Lookup Table
                RoofCoveringTypeID = LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(p.tblAdjustments.RoofingID), 12).LookupID,//Lookup Table
                ExteriorFinishTypeID = LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(p.tblAdjustments.ExteriorFinishID), 4).LookupID,//Lookup Table
                HVACTypeID = LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(p.tblAdjustments.HVACID), 8).LookupID,//Lookup Table
                Conveyance = LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(p.tblAdjustments.ConveyanceID), 1).LookupID,
                SprinklerSystem = LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(p.tblAdjustments.SprinklerID), 13).LookupID,//Lookup Table
                StoryTypeID = LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(p.tblAdjustments.StoryID), 14).LookupID,//Lookup Table
                StructureUseID = LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(p.tblProperty.StructureUseID), 15).LookupID,//Correct Pull
                ResidenceTypeID = LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(p.tblProperty.ResidenceTypeID), 11).LookupID,//Lookup Table
                StructureInformation = p.tblProperty.ResidenceInformation.ToString(),

                LastUpdate = !string.IsNullOrEmpty(p.tblProperty.DateOfLastModification) ? Convert.ToDateTime(p.tblProperty.DateOfLastModification) : (DateTime?)null,

                SquareFootage = (p.tblSquareFoot_Property != null) ? Convert.ToDecimal(p.tblSquareFoot_Property.TotalSquareFoot) : (decimal?)null,
                NFIPCID = String.IsNullOrEmpty(p.tblNFIPInfo.CommunityID) ? "" : p.tblNFIPInfo.CommunityID,
                NFIPCommunityName = p.tblNFIPInfo.CommunityName,
                FIRMPanelDate = !string.IsNullOrEmpty(p.tblNFIPInfo.FirmPanelDate.Trim()) ? Convert.ToDateTime(p.tblNFIPInfo.FirmPanelDate) : (DateTime?)null,
                FIRMPanelNumber = p.tblNFIPInfo.FirmPanelNumber,
                FIRMZone = LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(p.tblNFIPInfo.FirmZoneID), 5).LookupID,//Lookup Table
                PanelSuffix = p.tblNFIPInfo.Suffix,
                RegulatoryFloodway = LookupViewService.GetSingleLookupByOldID(Convert.ToInt32(p.tblNFIPInfo.FloodWayID), 6).LookupID,//Lookup Table
                BFE = String.IsNullOrEmpty(p.tblNFIPInfo.BaseFloodElevation) ? 0 : Convert.ToDecimal(p.tblNFIPInfo.BaseFloodElevation),
                BaseCostPerSqFt = _Assessments.Count == 0 ? "" : _Assessments.Where(x => x.tblAssessment.PropertyID == p.tblProperty.PropertyID).Select(x => x.tblAssessment.BaseCostPerSqFt).FirstOrDefault() ?? "",
                CommunityInformation = _Assessments.Count == 0 ? "" : _Assessments.Where(x => x.tblAssessment.PropertyID == p.tblProperty.PropertyID).Select(x => x.tblAssessment.CommunityUse).FirstOrDefault() ?? ""

            }).ToList();

            // Change the ID's for the properties and assessments
            //Assessments
            _Exports.Assessments = _Assessments.Select(a => new AssessmentModel()
            {
                AssessmentID = new Guid(a.tblAssessment.AssessmentID),
                PropertyID = new Guid(a.tblAssessment.PropertyID),
                Active = true,
                LastUpdate = Convert.ToDateTime(a.tblAssessment.DateOfLastModification),
                DateofInspection = Convert.ToDateTime(a.tblAssessment.DateOfAssessment),
                InspectorName = a.tblAssessmentPreview.InspectorName,
                InspectorPhoneNumber = a.tblAssessmentPreview.InspectorPhone.ToString(),
                DateDamageOccurred = Convert.ToDateTime(a.tblAssessment.DateOfDamage),
                CauseofDamageID = LookupViewService.GetSingleLookupByOldID(a.tblAssessment.DamageTypeID, 3).LookupID,//Lookup Table
                DurationOfFlood = String.IsNullOrEmpty(a.tblAssessment.DurationOfFlood) ? 0 : Convert.ToDecimal(a.tblAssessment.DurationOfFlood),
                DurationOfFloodUnitsID = LookupViewService.GetSingleLookupByName(a.tblAssessment.UnitMeasureOfTime, 21).LookupID,//Lookup Table
                DepthOfFlood = String.IsNullOrEmpty(a.tblAssessment.DepthOfFlood) ? 0 : Convert.ToDecimal(a.tblAssessment.DepthOfFlood),
                DepthOfFloodAboveFFE = String.IsNullOrEmpty(a.tblAssessment.DepthOfFloodAboveFloor) ? 0 : Convert.ToDecimal(a.tblAssessment.DepthOfFloodAboveFloor),
                DepreciationRatingID = LookupViewService.GetSingleLookupByOldID(a.tblDepreciation.DepreciationValueID, 24).LookupID,//Lookup Table
                DepreciationValue = a.tblDepreciation.DepreciationValue,
                GeographicAdjustment = a.tblAssessment.LocalMultiplier,
                PercentDamage = a.tblAssessmentPreview.PercentDamaged.Replace("%", "").IsNumeric() ? Convert.ToDecimal(a.tblAssessmentPreview.PercentDamaged.Replace("%", "")) : (decimal?)null,
                BaseCost = !string.IsNullOrEmpty(a.tblAssessment.BaseCostPerSqFt.Replace("$", "")) ? Convert.ToDecimal(a.tblAssessment.BaseCostPerSqFt.Replace("$", "")) : (decimal?)null,
                CostData = a.tblDepreciation.ReferenceDocument,
                CostDataDate = !string.IsNullOrEmpty(a.tblDepreciation.PublicationDate) ? Convert.ToDateTime(a.tblDepreciation.PublicationDate) : (DateTime?)null,
                DepreciationExplanation = a.tblDepreciation.Explanation.ToString(),
                MarketAppraisal = a.tblOutputSummary.ProfessionalAppraisal,
                TaxAssessedValue = a.tblOutputSummary.TaxAssessment,
                FactorAdjustment = a.tblOutputSummary.FactorAdjustment,
                ContractorEstimate = a.tblOutputSummary.ContractorEstimate,
                CommunityEstimate = a.tblOutputSummary.CommunityEstimate,
                ExistingImprovementPercent = a.tblOutputSummary.PreExistingImprovements,
                CauseOfDamageDescription = a.tblAssessment.OtherDamage.ToString(),
                ValueOfBuildingID = LookupViewService.GetSingleLookupByOldID(a.tblOutputSummary.ValueOfBuildingID, 25).LookupID,//Lookup Table
                CostOfRepairsID = LookupViewService.GetSingleLookupByOldID(a.tblOutputSummary.CostOfRepairsID, 26).LookupID,//Lookup Table
                ReplacementCost = a.tblOutputSummary.ReplacementCost,
                ComputedDamages = a.tblOutputSummary.ComputedDamages,
                ComputedActualCashValue = a.tblOutputSummary.ComputedActualCashValue,
                RepairReconstructPercent = !String.IsNullOrEmpty(a.tblAssessment.RepairRecon.Replace("$", "").Replace("%", "")) ? Convert.ToDecimal(a.tblAssessment.RepairRecon.Replace("$", "").Replace("%", "")) : (decimal?)null,
                TotalReplacementCost = a.tblOutputSummary.ReplacementCost,
                TotalEstimatedDamages = a.tblOutputSummary.ComputedDamages,
                UndeterminedDamageTypeID = LookupViewService.GetUndeterminedDamageType(a.tblDepreciation.DepreciationValue.ToString()).LookupID,
                DamageMessage = GetDamageText(a.tblAssessmentPreview.PercentDamaged.Replace("%", "").IsNumeric() ? Convert.ToDecimal(a.tblAssessmentPreview.PercentDamaged.Replace("%", "")) : (decimal?)null, a.tblDepreciation.DepreciationValue.ToString()),
                PhysicalDamage = IsPhysicalDamage(a.tblDepreciation.DepreciationValue.ToString()),
            }).ToList();

            /*Attachments - Moving this so it will happen before we do any more updates*/

            _Exports.Attachments = _Assessments.SelectMany(a => a.tblAttachment.OrEmptyIfNull(), (a, c) => new AttachmentModel()
            {
                AssessmentID = new Guid(a.tblAssessment.AssessmentID),
                FileName = String.IsNullOrEmpty(c.thePath) ? "" : new FileInfo(c.thePath).Name,
                Description = c.Description.ToString(),
                DefaultImage = Convert.ToBoolean(c.DisplayDefault),
                Active = true
            }).ToList();

            //Additional Adj
            foreach (var a in _Assessments.ToList())
            {
                // Every assessment gets exactly five additional adjustment rows, zOrder 1 to 5,
                // even when a slot's name is empty. The first three multiply quantity by unit
                // cost: quantity 3 at 20 gives TotalCost 60.
                AdditionalAdjustmentModel additionalAdj = new AdditionalAdjustmentModel
                {
                    AssessmentID = new Guid(a.tblAssessment.AssessmentID),
                    zOrder = 1,
                    AdjustmentName = a.tblAdditionalAdjustments.AddRefine1Name,
                    Quantity = a.tblAdditionalAdjustments.AddRefine1Qty,
                    UnitCost = a.tblAdditionalAdjustments.AddRefine1UnitCost,
                    TotalCost = a.tblAdditionalAdjustments.AddRefine1Qty * a.tblAdditionalAdjustments.AddRefine1UnitCost
                };
                // Second quantity-times-cost slot, same rule as zOrder 1.
                AdditionalAdjustmentModel additionalAdj2 = new AdditionalAdjustmentModel
                {
                    AssessmentID = new Guid(a.tblAssessment.AssessmentID),
                    zOrder = 2,
                    AdjustmentName = a.tblAdditionalAdjustments.AddRefine2Name,
                    Quantity = a.tblAdditionalAdjustments.AddRefine2Qty,
                    UnitCost = a.tblAdditionalAdjustments.AddRefine2UnitCost,
                    TotalCost = a.tblAdditionalAdjustments.AddRefine2Qty * a.tblAdditionalAdjustments.AddRefine2UnitCost
                };
                // Third quantity-times-cost slot, same rule as zOrder 1.
                AdditionalAdjustmentModel additionalAdj3 = new AdditionalAdjustmentModel
                {
                    AssessmentID = new Guid(a.tblAssessment.AssessmentID),
                    zOrder = 3,
                    AdjustmentName = a.tblAdditionalAdjustments.AddRefine3Name,
                    Quantity = a.tblAdditionalAdjustments.AddRefine3Qty,
                    UnitCost = a.tblAdditionalAdjustments.AddRefine3UnitCost,
                    TotalCost = a.tblAdditionalAdjustments.AddRefine3Qty * a.tblAdditionalAdjustments.AddRefine3UnitCost
                };
                // The lump-sum slots have no quantity in the source; local_multiplier is used, so
                // quantity is 1 and TotalCost equals the value.
                AdditionalAdjustmentModel additionalAdj4 = new AdditionalAdjustmentModel
                {
                    AssessmentID = new Guid(a.tblAssessment.AssessmentID),
                    zOrder = 4,
                    AdjustmentName = a.tblAdditionalAdjustments.LumpSumRefine1Name,
                    Quantity = local_multiplier,
                    UnitCost = a.tblAdditionalAdjustments.LumpSumRefine1Value,
                    TotalCost = (a.tblAdditionalAdjustments.LumpSumRefine1Value) * (local_multiplier)
                };
                // Second lump-sum slot, same rule as zOrder 4.
                AdditionalAdjustmentModel additionalAdj5 = new AdditionalAdjustmentModel
                {
                    AssessmentID = new Guid(a.tblAssessment.AssessmentID),
                    zOrder = 5,
                    AdjustmentName = a.tblAdditionalAdjustments.LumpSumRefine2Name,
                    Quantity = local_multiplier,
                    UnitCost = a.tblAdditionalAdjustments.LumpSumRefine2Value,
                    TotalCost = (a.tblAdditionalAdjustments.LumpSumRefine2Value) * (local_multiplier)
                };
                // For n assessments the list grows by 5n rows. BuildAssessmentList later keeps
                // only the rows of checked assessments.
                _Exports.AdditionalAdjustments.Add(additionalAdj);
                _Exports.AdditionalAdjustments.Add(additionalAdj2);
                _Exports.AdditionalAdjustments.Add(additionalAdj3);
                _Exports.AdditionalAdjustments.Add(additionalAdj4);
                _Exports.AdditionalAdjustments.Add(additionalAdj5);
            }

            //Cost Adjustments
            _Exports.CostAdjustments = _Assessments.SelectMany(a => a.tblAssessment_Refinement.OrEmptyIfNull(), (a, c) => new CostAdjustmentResultModel()
            {
                ResultID = Guid.NewGuid(),
                AssessmentID = new Guid(c.AssessmentID),
                CostAdjustmentLookupID = LookupViewService.GetSingleLookupByOldID(c.RefinementID, 10).LookupID,
                Units = LookupViewService.GetSingleLookupByOldID(c.RefinementID, 10).LookupValue1,//Lookup From Lookup Table
                Quantity = c.Quantity,
                UnitCost = c.UnitCost,
                TotalCost = c.UnitCost * c.Quantity
            }).ToList();

            //Element Percentages
            _Exports.ElementPercentages = _Assessments.SelectMany(a => a.tblAssessment_Damage.OrEmptyIfNull(), (a, c) => new ElementPercentageModel()
            {
                ElementID = Guid.NewGuid(),
                AssessmentID = new Guid(c.AssessmentID),
                ElementName = LookupViewService.GetSingleLookupByOldID(c.DamageID, 2).LookupFieldName,
                UserDamage = c.PercentDamage,
                CalcID = LookupViewService.GetSingleLookupByOldID(c.DamageID, 2).LookupID
            }).ToList();

            //Shapes - This is for the Square Foot Calculator - we don't need to save the assessment data
            foreach (XMLPropertyData.NewDataSet p in _Properties)
            {
                // The cost adjustments and element percentages above get fresh Guids, link to the
                // assessment ID carried on each child record, and look up the same old ID twice:
                // once for the lookup ID, once for the units or name. Here each property gets one
                // shape record holding its total square footage, or null when the source has no
                // square-foot section.
                ShapesExportModel shape = new ShapesExportModel();
                shape.PropertyID = new Guid(p.tblProperty.PropertyID);
                shape.TotalSqFt = (p.tblSquareFoot_Property != null) ? p.tblSquareFoot_Property.TotalSquareFoot : (decimal?)null;
                shape.ShapeType = "c";
                _Exports.Shapes.Add(shape);
            }

        }
        /// <summary>
        /// Returns the properties, shapes and custom field results whose _ImportList property entry
        /// has the given UpdateType. Properties without an entry, that is unchecked ones, are never
        /// returned.
        /// </summary>
        SDEExportModel BuildPropertyList(int UpdateTypeID)
        {
            // The Join matches on the original PropertyID; only entries with IsProperty true can
            // match, because assessment entries leave the UpdateType filter out.
            List<PropertyModel> _InsertProperties = _Exports.Properties.Join(_ImportList, p => p.PropertyID, i => i.PropertyID, (p, i) => new { p, i })
          .Where(a => a.i.IsProperty == true && a.i.UpdateType == UpdateTypeID).Select(a => a.p).ToList();
            // Distinct drops repeated property objects, for example when the file lists the same
            // record twice.
            _InsertProperties = _InsertProperties.Distinct().ToList();
            List<ShapesExportModel> _InsertShapes = _Exports.Shapes.Join(_ImportList, p => p.PropertyID, i => i.PropertyID, (p, i) => new { p, i })
          .Where(a => a.i.IsProperty == true && a.i.UpdateType == UpdateTypeID).Select(a => a.p).ToList();
            // Custom field results belong to a property when ObjectIdentifier equals its
            // PropertyID.
            List<CustomFieldResultModel> _InsertCustomResults = _Exports.CustomFieldsResults.Join(_ImportList, p => p.ObjectIdentifier, i => i.PropertyID, (p, i) => new { p, i })
          .Where(a => a.i.IsProperty == true && a.i.UpdateType == UpdateTypeID).Select(a => a.p).ToList();
            // For rebuilds, the IDs are overwritten in place on the objects inside _Exports, using
            // the entry's NewPropertyID. Property P with NewPropertyID P' is written as P', and
            // its shapes and custom results follow it.
            if (UpdateTypeID == 3)
            {
                foreach (PropertyModel p in _InsertProperties)
                {

                    p.PropertyID = _ImportList.Where(x => x.IsProperty == true && x.PropertyID == p.PropertyID).Select(x => x.NewPropertyID).FirstOrDefault();
                }
                foreach (ShapesExportModel l in _InsertShapes)
                {
                    l.PropertyID = _ImportList.Where(x => x.IsProperty == true && x.PropertyID == l.PropertyID).Select(x => x.NewPropertyID).FirstOrDefault();
                }
                foreach (CustomFieldResultModel c in _InsertCustomResults)
                {
                    c.ObjectIdentifier = _ImportList.Where(x => x.IsProperty == true && x.PropertyID == c.ObjectIdentifier).Select(x => x.NewPropertyID).FirstOrDefault();
                }
            }
            // The result carries only the property-side lists; the assessment-side lists are
            // filled by BuildAssessmentList.
            SDEExportModel p2i = new SDEExportModel();
            p2i.Properties = new List<PropertyModel>();
            p2i.Properties = _InsertProperties;
            p2i.Shapes = new List<ShapesExportModel>();
            p2i.Shapes = _InsertShapes;
            p2i.CustomFieldsResults = new List<CustomFieldResultModel>();
            p2i.CustomFieldsResults = _InsertCustomResults;
            return p2i;
        }

        /// <summary>
        /// Returns the assessments and all their child records whose _ImportList assessment entry
        /// has the given UpdateType, with IDs moved to rebuilt parents or to new assessment IDs
        /// where needed.
        /// </summary>
        SDEExportModel BuildAssessmentList(int UpdateTypeID)
        {
            //return the full list of files assocaited with the properties
            List<AssessmentModel> _InsertAssessments = _Exports.Assessments.Join(_ImportList, p => p.AssessmentID, i => i.AssessmentID, (p, i) => new { p, i })
               .Where(a => a.i.IsProperty == false && a.i.UpdateType == UpdateTypeID).Select(a => a.p).ToList();
            List<AttachmentModel> _InsertAttachments = _Exports.Attachments.Join(_ImportList, p => p.AssessmentID, i => i.AssessmentID, (p, i) => new { p, i })
          .Where(a => a.i.IsProperty == false && a.i.UpdateType == UpdateTypeID).Select(a => a.p).ToList();
            List<AdditionalAdjustmentModel> _InsertAdditionalAdjustments = _Exports.AdditionalAdjustments.Join(_ImportList, p => p.AssessmentID, i => i.AssessmentID, (p, i) => new { p, i })
          .Where(a => a.i.IsProperty == false && a.i.UpdateType == UpdateTypeID).Select(a => a.p).ToList();
            List<CostAdjustmentResultModel> _InsertCostAdjustments = _Exports.CostAdjustments.Join(_ImportList, p => p.AssessmentID, i => i.AssessmentID, (p, i) => new { p, i })
          .Where(a => a.i.IsProperty == false && a.i.UpdateType == UpdateTypeID).Select(a => a.p).ToList();
            List<ElementPercentageModel> _InsertElementPercentages = _Exports.ElementPercentages.Join(_ImportList, p => p.AssessmentID, i => i.AssessmentID, (p, i) => new { p, i })
          .Where(a => a.i.IsProperty == false && a.i.UpdateType == UpdateTypeID).Select(a => a.p).ToList();
            List<CustomFieldResultModel> _InsertCustomResults = _Exports.CustomFieldsResults.Join(_ImportList, p => p.ObjectIdentifier, i => i.AssessmentID, (p, i) => new { p, i })
          .Where(a => a.i.IsProperty == false && a.i.UpdateType == UpdateTypeID).Select(a => a.p).ToList();
            // For every update type, an assessment whose entry carries a NewPropertyID moves under
            // the rebuilt property. Assessment A of property P, with P rebuilt as P', is written
            // with PropertyID P'. The entry is always found, because the join above guarantees
            // one.
            foreach (AssessmentModel a in _InsertAssessments)
            {
                //if a new assessment, difference might not have had child elements
                var property = _ImportList.Where(x => x.IsProperty == false && x.AssessmentID == a.AssessmentID).FirstOrDefault();
                // Guid.Empty means the parent was not rebuilt, so the original PropertyID stays.
                if (property.NewPropertyID != Guid.Empty)
                {
                    a.PropertyID = property.NewPropertyID;
                }
            }
            // Rebuilt assessments and every child record switch to NewAssessmentID. The lookups
            // still succeed after the assessment's own ID changes because _ImportList keeps the
            // original AssessmentID.
            if (UpdateTypeID == 3)
            {
                //set property and assessment id for assessment, gaff, cost adjustment and additional adjustment
                foreach (AssessmentModel a in _InsertAssessments)
                {
                    // In-place change on the shared _Exports object; RunCalculations later matches
                    // children by these new IDs.
                    a.AssessmentID = _ImportList.Where(x => x.IsProperty == false && x.AssessmentID == a.AssessmentID).Select(x => x.NewAssessmentID).FirstOrDefault();

                }
                foreach (AttachmentModel a in _InsertAttachments)
                {
                    a.AssessmentID = _ImportList.Where(x => x.IsProperty == false && x.AssessmentID == a.AssessmentID).Select(x => x.NewAssessmentID).FirstOrDefault();
                }
                foreach (AdditionalAdjustmentModel aa in _InsertAdditionalAdjustments)
                {
                    aa.AssessmentID = _ImportList.Where(x => x.IsProperty == false && x.AssessmentID == aa.AssessmentID).Select(x => x.NewAssessmentID).FirstOrDefault();
                }
                foreach (CostAdjustmentResultModel c in _InsertCostAdjustments)
                {
                    c.AssessmentID = _ImportList.Where(x => x.IsProperty == false && x.AssessmentID == c.AssessmentID).Select(x => x.NewAssessmentID).FirstOrDefault();
                }
                foreach (ElementPercentageModel e in _InsertElementPercentages)
                {
                    e.AssessmentID = _ImportList.Where(x => x.IsProperty == false && x.AssessmentID == e.AssessmentID).Select(x => x.NewAssessmentID).FirstOrDefault();
                }
                foreach (CustomFieldResultModel c in _InsertCustomResults)
                {
                    c.ObjectIdentifier = _ImportList.Where(x => x.IsProperty == false && x.AssessmentID == c.ObjectIdentifier).Select(x => x.NewAssessmentID).FirstOrDefault();
                }
            }
            // The result carries only the assessment-side lists; the property-side lists come from
            // BuildPropertyList.
            SDEExportModel a2i = new SDEExportModel();
            a2i.Assessments = new List<AssessmentModel>();
            a2i.Assessments = _InsertAssessments;
            a2i.Attachments = new List<AttachmentModel>();
            a2i.Attachments = _InsertAttachments;
            a2i.AdditionalAdjustments = new List<AdditionalAdjustmentModel>();
            a2i.AdditionalAdjustments = _InsertAdditionalAdjustments;
            a2i.CostAdjustments = new List<CostAdjustmentResultModel>();
            a2i.CostAdjustments = _InsertCostAdjustments;
            a2i.ElementPercentages = new List<ElementPercentageModel>();
            a2i.ElementPercentages = _InsertElementPercentages;
            a2i.CustomFieldsResults = new List<CustomFieldResultModel>();
            a2i.CustomFieldsResults = _InsertCustomResults;
            return a2i;
        }
        /// <summary>
        /// True when any property in the snapshot holds an assessment with this ID string. Any
        /// exception, such as a null ExportAssessments list, gives false, and the assessment is
        /// then classed as new.
        /// </summary>
        bool AssessmentExists(string AssessmentID)
        {
            try
            {
                return _ExistingData.Where(z => z.ExportAssessments.Any(y => y.AssessmentID.ToString() == AssessmentID)).FirstOrDefault() == null ? false : true;
            }
            catch
            {
                return false;
            }
        }
        //true means there is a checkbox checked, false means the checkbox is unchecked
        int GetUpdateType(bool selected, bool overwrite, bool exists)
        {
            /* Update Type
             * 0 = null (no selections)
             * 1 = insert
             * 2 = update
             * 3 = rebuild */
            int returnResult = 1;
            // Overwrite wins over select. Overwrite on an existing record gives 2 (update), and
            // overwrite on a new record gives 1. Select on an existing record gives 3 (rebuild as
            // a copy), and select on a new record gives 1. Neither box also returns 1, but callers
            // add only checked rows to _ImportList.
            if (overwrite == true && exists == true) //Update
            {
                return 2;
            }
            if (overwrite == true && exists == false) //Insert
            {
                return 1;
            }
            // A rebuild leaves the existing record untouched and inserts the imported data under
            // new IDs.
            if (selected == true && exists == true) //Rebuild
            {
                return 3;
            }
            if (selected == true && exists == false) //Insert
            {
                return 1;
            }

            return returnResult;
        }

        /// <summary>
        /// Exact text comparison against six fixed strings, so formatting matters: "1.00003"
        /// matches but "1.0000300" does not. Callers pass DepreciationValue.ToString() or an ID
        /// string.
        /// </summary>
        bool IsPhysicalDamage(string value) // Detemines if it's physical or not
        {
            if (value == "1.00001" || value == "1.00002" || value == "1.00003" || value == "1.00004" || value == "1.00005" || value == "1.00006")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A value other than -1 becomes (1 - value) × 100, so 0.25 gives 75. Exactly -1 asks the
        /// lookup service instead, with null IDs passed as 0 by Convert.ToInt32. A null value gives
        /// 0, because the null product converts to 0. RunCalculations calls this only when the
        /// value is -1.
        /// </summary>
        decimal GetDepreciationValue(decimal? value, int? StoryID, int? StructureUseID, int? StructureTypeID, int? DepreciationLookupID)
        {
            int undeterminedDepreciation = -1;
            int depreciationMinusUndetermined = 1;
            int depreciationPercent = 100;
            decimal CalculatedValue = new decimal();
            if (value != undeterminedDepreciation)
            {
                CalculatedValue = Convert.ToDecimal((depreciationMinusUndetermined - value) * depreciationPercent);
            }
            else
            {
                CalculatedValue = LookupViewService.GetDepreciationValue(Convert.ToInt32(StoryID), Convert.ToInt32(StructureUseID), Convert.ToInt32(StructureTypeID), Convert.ToInt32(DepreciationLookupID));
            }

            return CalculatedValue;
        }
        #endregion
        #region Common Code

        /// <summary>
        /// Sets SelectProperty on every visible master row and SelectAssessment on every row of
        /// each detail grid, so it needs the detail grids to exist (the rows expanded).
        /// </summary>
        void CheckUncheck(bool selectAll)
        {
            DevExpress.Xpf.Grid.GridColumn column1 = gridControl1.Columns.Where(c => c.FieldName == "SelectProperty").FirstOrDefault();
            for (int rh = 0; rh < gridControl1.VisibleRowCount; rh++)
            {
                int rowHandle1 = gridControl1.GetRowHandleByVisibleIndex(rh);
                gridControl1.SetCellValue(rowHandle1, column1, selectAll);
                var assGrid = (DevExpress.Xpf.Grid.GridControl)gridControl1.GetDetail(rowHandle1);
                // When a detail grid has no SelectAssessment column, a new unattached column
                // object is used so that SetCellValue still receives a column.
                DevExpress.Xpf.Grid.GridColumn column2 = assGrid.Columns.Where(c => c.FieldName == "SelectAssessment").FirstOrDefault() ?? new DevExpress.Xpf.Grid.GridColumn();
                for (int re = 0; re < assGrid.VisibleRowCount; re++)
                {
                    int rowHandle = assGrid.GetRowHandleByVisibleIndex(re);
                    assGrid.SetCellValue(rowHandle, column2, selectAll);
                }
            }
        }
        /// <summary>
        /// Same walk as CheckUncheck, but over the OverwriteProperty and OverwriteAssessment
        /// columns.
        /// </summary>
        void OverwriteCheck(bool selectAll)
        {
            DevExpress.Xpf.Grid.GridColumn column1 = gridControl1.Columns.Where(c => c.FieldName == "OverwriteProperty").FirstOrDefault();
            for (int rh = 0; rh < gridControl1.VisibleRowCount; rh++)
            {
                int rowHandle1 = gridControl1.GetRowHandleByVisibleIndex(rh);
                gridControl1.SetCellValue(rowHandle1, column1, selectAll);
                var assGrid = (DevExpress.Xpf.Grid.GridControl)gridControl1.GetDetail(rowHandle1);
                DevExpress.Xpf.Grid.GridColumn column2 = assGrid.Columns.Where(c => c.FieldName == "OverwriteAssessment").FirstOrDefault() ?? new DevExpress.Xpf.Grid.GridColumn();
                for (int re = 0; re < assGrid.VisibleRowCount; re++)
                {
                    int rowHandle = assGrid.GetRowHandleByVisibleIndex(re);
                    assGrid.SetCellValue(rowHandle, column2, selectAll);
                }
            }
        }

        #endregion
        #region BUTTONS/FILTERS
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            // The counts come from the last GridSelectedCount call, which every checkbox handler
            // makes.
            if (TotalPropertiesSelected + TotalAssessmentsSelected == 0)
            {
                MessageBox.Show("Please select a Property or an Assessment to import and try again.", "Database Import", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            BusyIndicator.IsBusy = true;
            // The background task only sleeps about 10 seconds (100 × 100 ms) while the busy
            // indicator shows. FromCurrentSynchronizationContext then runs the continuation, and
            // with it the entire import, on the UI thread.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                for (int i = 0; i < 100; i++)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }).ContinueWith((System.Threading.Tasks.Task task) =>
            {

                try
                {
                    // BuildImportLists reads the grid; for XML datasets BuildMasterImportList then
                    // replaces _Exports; ImportData needs both; RunCalculations reads the holders
                    // that ImportData filled.
                    BuildImportLists();
                    if (!_StandardImport)
                    {
                        BuildMasterImportList();
                    }
                    ImportData();
                    // The same MainWindow cast as in the worker completion handler; failures go to
                    // the catch below.
                    MainWindow m = (MainWindow)Window.GetWindow(this);
                    m.LoadCounts();
                    MessageBox.Show("Selected data has been imported successfully. Click OK to run the calculations.", "Database Import", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    // Runs only after the user dismisses the success message, and an exception
                    // here still leaves the imported data written.
                    RunCalculations();
                    MessageBox.Show("The Calculations ran successfully.", "Database Import", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    m.LoadControl("importSDEdata", "", "", "");
                }
                catch (Exception ex)
                {
                    MessageBox.Show("There was an error while trying to Import. Error:  " + ex.Message, "Database Import", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                // Runs after both success and error, so the busy indicator is always cleared.
                BusyIndicator.IsBusy = false;
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void btnCheckAll_Click(object sender, RoutedEventArgs e)
        {
            CheckUncheck(true);
            GridSelectedCount();
        }

        private void btnUncheckAll_Click(object sender, RoutedEventArgs e)
        {
            CheckUncheck(false);
            GridSelectedCount();
        }

        private void btnSelectDirectory_Click(object sender, RoutedEventArgs e)
        {
            // The WinForms folder dialog is used from WPF; cancelling it does nothing.
            System.Windows.Forms.FolderBrowserDialog txtFolder = new System.Windows.Forms.FolderBrowserDialog();
            if (txtFolder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                //if the Json doesn't exist or the xml exists
                if (!File.Exists(txtFolder.SelectedPath + "\\Export.json") && !File.Exists(txtFolder.SelectedPath + "\\SummaryData.xml"))
                {
                    // A folder with neither file is rejected before any state changes, so an
                    // earlier loaded grid stays as it was.
                    MessageBox.Show("The path you have selected does not conatin a valid SDE Dataset. Please check the path and try again.", "Database Import", MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }
                // The busy flag is cleared in worker_RunWorkerCompleted.
                BusyIndicator.IsBusy = true;
                _FilePath = txtFolder.SelectedPath;
                _FunctionCallID = 1;
                // Starts worker_DoWork with _FunctionCallID 1. If the worker is still running,
                // RunWorkerAsync throws InvalidOperationException.
                worker.RunWorkerAsync();
            }
        }

        private void checkOverwrite_Checked(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; the indeterminate state converts to false.
            OverwriteCheck(Convert.ToBoolean(checkOverwrite.IsChecked));
            GridSelectedCount();
        }

        private void TableView_CellValueChanging(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            // Marking the event handled and moving focus to the import button happen before the
            // recount.
            e.Handled = true;
            btnImport.Focus();
            GridSelectedCount();
        }

        /// <summary>
        /// Recounts checked rows over the visible rows only. Each grid row is counted separately,
        /// so a property shown in two rows with both property boxes checked adds 2 to
        /// TotalPropertiesSelected.
        /// </summary>
        public void GridSelectedCount()
        {
            TotalPropertiesSelected = 0;
            TotalAssessmentsSelected = 0;
            for (int rh = 0; rh < gridControl1.VisibleRowCount; rh++)
            {
                int rowHandle1 = gridControl1.GetRowHandleByVisibleIndex(rh);
                ImportExportViewModel propRow = (ImportExportViewModel)gridControl1.GetRow(rowHandle1);
                // Either checkbox counts the row as selected, matching the test BuildImportLists
                // uses.
                if (propRow.SelectProperty == true || propRow.OverwriteProperty == true)
                {
                    TotalPropertiesSelected++;
                }
                var assGrid = (GridControl)gridControl1.GetDetail(rowHandle1);
                for (int re = 0; re < assGrid.VisibleRowCount; re++)
                {
                    int rowHandle = assGrid.GetRowHandleByVisibleIndex(re);
                    ExportAssessment assRow = (ExportAssessment)assGrid.GetRow(rowHandle);
                    if (assRow.SelectAssessment == true || assRow.OverwriteAssessment == true)
                    {
                        TotalAssessmentsSelected++;
                    }
                }
            }
            labelTotaAssessmentsSelected.Content = TotalAssessmentsSelected;
            labelTotalPropertiesSelected.Content = TotalPropertiesSelected;
        }
        /// <summary>
        /// The six holders are filled by ImportData and read by RunCalculations; until an import
        /// runs they hold empty models.
        /// </summary>
        SDEExportModel insertProperties = new SDEExportModel(), updateProperties = new SDEExportModel(), reBuildProperties = new SDEExportModel();
        SDEExportModel insertAssessments = new SDEExportModel(), updateAssessments = new SDEExportModel(), reBuildAssessments = new SDEExportModel();
        #endregion

        /// <summary>
        /// Empty handler; editors open with their default behavior.
        /// </summary>
        private void TableView_ShowingEditor(object sender, DevExpress.Xpf.Grid.ShowingEditorEventArgs e)
        {
        }

        /// <summary>
        /// Builds one calculation input per imported assessment from the in-memory records written
        /// by ImportData, runs the engine, and bulk-saves the results. IDs are the ones actually
        /// written, including the new IDs of rebuilt records.
        /// </summary>
        private void RunCalculations()
        {

            // The same -1 marker that GetDepreciationValue tests for.
            int undeterminedDepreciation = -1;
            List<CalculationEngine.Models.DataInputOutputModel> _Assessments = new List<CalculationEngine.Models.DataInputOutputModel>();
            CalculationEngine.Calculations _Calculations = new CalculationEngine.Calculations();

            // Collects the properties and assessments from all three update types. The children
            // are matched to assessments by AssessmentID further down.
            List<PropertyModel> _Properties = insertProperties.Properties.Select(i => i).Union(reBuildProperties.Properties.Select(r => r)).Union(updateProperties.Properties.Select(u => u)).ToList();
            List<AssessmentModel> _ImportedAssessments = insertAssessments.Assessments.Select(i => i).Union(updateAssessments.Assessments.Select(r => r)).Union(reBuildAssessments.Assessments.Select(u => u)).ToList();
            List<CostAdjustmentResultModel> _ImportedCostAdjustments = insertAssessments.CostAdjustments.Select(i => i).Union(updateAssessments.CostAdjustments.Select(r => r)).Union(reBuildAssessments.CostAdjustments.Select(u => u)).ToList();
            List<AdditionalAdjustmentModel> _ImportedAdditionalCostAdjustments = insertAssessments.AdditionalAdjustments.Select(i => i).Union(updateAssessments.AdditionalAdjustments.Select(r => r)).Union(reBuildAssessments.AdditionalAdjustments.Select(u => u)).ToList();
            List<ElementPercentageModel> _ImportedElementPercentages = insertAssessments.ElementPercentages.Select(i => i).Union(updateAssessments.ElementPercentages.Select(r => r)).Union(reBuildAssessments.ElementPercentages.Select(u => u)).ToList();


            // The inner join skips any assessment whose property was not imported in this run.
            // Checking only an assessment under an unchecked property writes that assessment but
            // calculates nothing for it.
            foreach (var item in _ImportedAssessments.Join(_Properties, a => a.PropertyID, p => p.PropertyID, (a, p) => new { a, p }).ToList())
            {
                // Convert.ToInt32 and Convert.ToDecimal turn null nullable values into 0, so
                // missing source fields reach the engine as zeros.
                CalculationEngine.Models.DataInputOutputModel _Assessment = new CalculationEngine.Models.DataInputOutputModel()
                {
                    PropertyID = item.p.PropertyID.ToString(),
                    AssessmentID = item.a.AssessmentID.ToString(),
                    StructureTypeID = Convert.ToInt32(item.p.StructureTypeID),
                    SquareFeet = Convert.ToDecimal(item.p.SquareFootage),
                    GeographicAdjustment = Convert.ToDecimal(item.a.GeographicAdjustment),
                    DepreciationPercentage = item.a.DepreciationValue,
                    DepreciationRating = Convert.ToInt32(item.a.DepreciationRatingID),
                    DamageUndeterminedMessage = item.a.PhysicalDamage == true ? item.a.DamageMessage : "",
                    ValueOfBuildingID = Convert.ToInt32(item.a.ValueOfBuildingID),
                    CostOfRepairsID = Convert.ToInt32(item.a.CostOfRepairsID),
                    BaseCostPerSqFt = Convert.ToDecimal(item.a.BaseCost),
                    ProMarketAppraisal = Convert.ToDecimal(item.a.MarketAppraisal),
                    TaxAssessedValue = Convert.ToDecimal(item.a.TaxAssessedValue),
                    FactorAdjustment = Convert.ToDecimal(item.a.FactorAdjustment),
                    ContractorEstimate = Convert.ToDecimal(item.a.ContractorEstimate),
                    CommunityEstimate = Convert.ToDecimal(item.a.CommunityEstimate),
                    PercentOfExistingImprovements = Convert.ToDecimal(item.a.ExistingImprovementPercent),
                    ResidentialData = new CalculationEngine.Models.ResidentialData()
                    {
                        ResidenceID = Convert.ToInt32(item.p.ResidenceTypeID),
                        FoundationID = Convert.ToInt32(item.p.FoundationTypeID),
                        SuperstructureID = Convert.ToInt32(item.p.SuperStructureTypeID),
                        RoofCoveringID = Convert.ToInt32(item.p.RoofCoveringTypeID),
                        ExteriorFinishID = Convert.ToInt32(item.p.ExteriorFinishTypeID),
                        HvacID = Convert.ToInt32(item.p.HVACTypeID),
                        StoryID = Convert.ToInt32(item.p.StoryTypeID)
                    },
                    CommercialData = new CalculationEngine.Models.CommercialData()
                    {
                        StructureUseID = Convert.ToInt32(item.p.StructureUseID),
                        SprinklerID = Convert.ToInt32(item.p.SprinklerSystem),
                        ConveyanceID = Convert.ToInt32(item.p.Conveyance),
                        StoryID = Convert.ToInt32(item.p.StoryTypeID)
                    },
                    CostAdjustments = new List<CalculationEngine.Models.CostAdjustment>(),
                    AdditionalAdjustments = new List<CalculationEngine.Models.AdditionalAdjustment>(),
                    ElementPercentages = new List<CalculationEngine.Models.ElementPercentage>()
                };
                // With the -1 marker the percentage is replaced by the lookup value from
                // GetDepreciationValue; other values go to the engine as stored.
                if (item.a.DepreciationValue == undeterminedDepreciation)
                {
                    _Assessment.DepreciationPercentage = GetDepreciationValue(item.a.DepreciationValue, item.p.StoryTypeID, item.p.StructureUseID, item.p.StructureTypeID, item.a.DepreciationRatingID);
                }
                // Children are matched by the assessment's current ID, which for rebuilds is the
                // new ID assigned to both sides by BuildAssessmentList.
                foreach (CostAdjustmentResultModel item_two in _ImportedCostAdjustments.Where(x => x.AssessmentID == item.a.AssessmentID).ToList())
                {
                    CalculationEngine.Models.CostAdjustment _CostAdjustment = new CalculationEngine.Models.CostAdjustment()
                    {
                        CostAdjustmentLookupID = item_two.CostAdjustmentLookupID,
                        Quantity = item_two.Quantity,
                        UnitCost = item_two.UnitCost
                    };
                    _Assessment.CostAdjustments.Add(_CostAdjustment);
                }

                foreach (AdditionalAdjustmentModel item_two in _ImportedAdditionalCostAdjustments.Where(x => x.AssessmentID == item.a.AssessmentID).ToList())
                {
                    CalculationEngine.Models.AdditionalAdjustment _AdditionalCostAdjustment = new CalculationEngine.Models.AdditionalAdjustment()
                    {
                        zOrder = Convert.ToInt32(item_two.zOrder),
                        AdjustmentName = item_two.AdjustmentName,
                        Quantity = item_two.Quantity,
                        UnitCost = item_two.UnitCost
                    };
                    _Assessment.AdditionalAdjustments.Add(_AdditionalCostAdjustment);
                }

                foreach (ElementPercentageModel ep in _ImportedElementPercentages.Where(x => x.AssessmentID == item.a.AssessmentID).ToList())
                {
                    CalculationEngine.Models.ElementPercentage _ElementPercentages = new CalculationEngine.Models.ElementPercentage()
                    {
                        CalcID = ep.CalcID,
                        PercentDamaged = ep.UserDamage,
                        ElementName = ep.ElementName
                    };
                    _Assessment.ElementPercentages.Add(_ElementPercentages);
                }
                // The engine returns a new input/output model, which replaces the local one.
                _Assessment = _Calculations.RunCalulations(_Assessment);
                // Both percentages from the engine are multiplied by 100, so 0.62 becomes 62.
                _Assessment.RepairReconPercentage *= 100;
                _Assessment.PercentDamaged *= 100;
                _Assessments.Add(_Assessment);
            }
            UtilityService util = new UtilityService();
            // All results are saved in one bulk update after the loop; an exception earlier in the
            // loop leaves nothing saved.
            util.BulkUpdateCalcs(_Assessments);
        }

        /// <summary>
        /// Filtering can recreate the visible rows, so every master row is expanded again to bring
        /// back the detail grids that the selection loops read through GetDetail.
        /// </summary>
        private void gridControl1_FilterChanged(object sender, RoutedEventArgs e)
        {
            for (int rh = gridControl1.VisibleRowCount, i = 0; i < rh; i++)
            {
                gridControl1.ExpandMasterRow(i);
            }
        }
    }
}
