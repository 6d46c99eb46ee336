/*
 * Builds PropertyCardViewModel lists for display by joining assessments with their properties and
 * default-image attachments, then sets damage colors from the percent damaged. GetCards works from
 * full DAL lists, while GetCardsByQuery takes rows produced by running a SQL string through
 * UtilityService and reads them by column name. The remaining members count, delete and classify
 * records through the DAL services held in the fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL.ViewModel;

namespace BLL.Service
{
    public class PropertyCardService
    {
        private DAL.Services.PropertyService _structureService;
        private DAL.Services.InspectionService _inspectionService;
        private DAL.Services.AttachmentService _attachmentService;
        private DAL.Services.UtilityService _UtilityService;

        public PropertyCardService()
        {
            _structureService = new DAL.Services.PropertyService();
            _inspectionService = new DAL.Services.InspectionService();
            _attachmentService = new DAL.Services.AttachmentService();
            _UtilityService = new DAL.Services.UtilityService();
        }

        /// <summary>
        /// Return a list of property cards for all structures and assessments available
        /// </summary>
        public List<PropertyCardViewModel> GetCards()
        {
            var structures = _structureService.GetAllStructures();
            var assessments = _inspectionService.GetAllInspections();
            var attachments = _attachmentService.GetAllAttachments();
            var cards = new List<PropertyCardViewModel>();
            foreach (var assessment in assessments)
            {
              
                // A missing property or default image is replaced with an empty model, so the card
                // still appears with a blank address, owner and file name instead of being
                // skipped. When several records match, the first one is used.
                var structure = structures.FirstOrDefault(x => x.PropertyID == assessment.PropertyID) ?? new DAL.Models.PropertyModel();
                var image = attachments.FirstOrDefault(x => x.AssessmentID == assessment.AssessmentID && x.DefaultImage == true) ?? new DAL.Models.AttachmentModel();

                var card = new PropertyCardViewModel();
                card.InspectionID = assessment.AssessmentID;
                card.PropertyID = assessment.PropertyID;
                card.InspectionDate = Convert.ToDateTime(assessment.DateofInspection).ToShortDateString();
                card.Address = structure.StreetNumber + " " + structure.StreetName;
                card.MainFileName = image.FileName;
                card.Owner = structure.OwnerFirstName + " " + structure.OwnerLastName;
                card.CommunityID = structure.NFIPCID.ToString();
                card.Community = structure.NFIPCommunityName;
                card.Inspector = assessment.InspectorName;
                card.FontColor = "Black";
                card.PercentDamaged = assessment.PercentDamage != null ? assessment.PercentDamage.ToString() : "";
                // Cards with no percent damage keep Black text and get no Color. Otherwise the
                // three checks run in order and a later match overwrites an earlier one: 45 gets
                // "#d1b000" from the second check only, 30 passes both the second and third checks
                // and ends as "#236132", and 50 or more gets "#9f1327".
                if (!string.IsNullOrEmpty(card.PercentDamaged))
                {
                    card.FontColor = "White";
                    if (Convert.ToDouble(card.PercentDamaged) >= 50) card.Color = "#9f1327";
                    if (Convert.ToDouble(card.PercentDamaged) < 50) card.Color = "#d1b000";
                    if (Convert.ToDouble(card.PercentDamaged) <= 40) card.Color = "#236132";
                }

                cards.Add(card);
            }
            return cards;
        }
        public List<PropertyCardViewModel> GetCardsByQuery(string sql)
        {
            var assessments = _UtilityService.GetCardsByQuery(sql);
            var attachments = _attachmentService.GetAllAttachments();
            var cards = new List<PropertyCardViewModel>();
            foreach (var assessment in assessments)
            {
                // Each query row is read as a name-to-value dictionary, so the SQL must return
                // every column named below. A null AssessmentID marks a property without an
                // assessment and yields Guid.Empty.
                var row = assessment as IDictionary<string, object>;
                var card = new PropertyCardViewModel();
                card.InspectionID = row["AssessmentID"] == null ? Guid.Empty : new Guid(row["AssessmentID"].ToString());
                card.PropertyID = new Guid(row["PropertyID"].ToString());
                card.InspectionDate = row["DateofInspection"] == null ? "" : Convert.ToDateTime(row["DateofInspection"].ToString()).ToShortDateString();
                card.Address = row["StreetNumber"] + " " + row["StreetName"];
                card.Owner = row["OwnerFirstName"] + " " + row["OwnerLastName"];
                card.CommunityID = row["NFIPCID"] == null ? "" : row["NFIPCID"].ToString();
                card.Community = row["NFIPCommunityName"] == null ? "" : row["NFIPCommunityName"].ToString();
                card.Inspector = row["InspectorName"] != null ? row["InspectorName"].ToString() : "";
                card.PercentDamaged = row["PercentDamage"] != null ? row["PercentDamage"].ToString() : "";
                card.StructureTypeID = row["StructureTypeID"] != null ? Convert.ToInt32(row["StructureTypeID"].ToString()) : 0;
                card.DamageMessage = row["DamageMessage"] == null ? "" : row["DamageMessage"].ToString();
                // Holds both IDs in one string. For example, a property with no assessment gives
                // "00000000-0000-0000-0000-000000000000, " followed by its PropertyID.
                card.SplitIDs = card.InspectionID + ", " + card.PropertyID;
                if (card.InspectionID != Guid.Empty)
                {
                    var image = attachments.FirstOrDefault(x => x.AssessmentID == card.InspectionID && x.DefaultImage == true) ?? new DAL.Models.AttachmentModel();
                    card.MainFileName = image.FileName;

                    // Falls back to a placeholder under the application's images folder when no
                    // photo file exists at the photo path. A missing attachment leaves FileName
                    // null, so the path is just the photo folder, File.Exists returns false and
                    // the placeholder is used. StructureTypeID 1 picks the Res image and any other
                    // value the NonRes image.
                    if (!File.Exists(UtilityViewService.GetPhotoPath() + card.MainFileName))
                    {
                        if (card.StructureTypeID == 1)
                        {
                            card.MainFileName = AppDomain.CurrentDomain.BaseDirectory + "images\\ImageNotAvailableRes.jpg";
                        }
                        else
                        {
                            card.MainFileName = AppDomain.CurrentDomain.BaseDirectory + "images\\ImageNotAvailableNonRes.jpg";
                        }
                    }
                }
                card.FontColor = "Black";
                // Unlike GetCards, a row whose DamageMessage is "Data Entry Incomplete" stays
                // Black with no Color even when it carries a percent.
                if (card.DamageMessage != "Data Entry Incomplete" && !string.IsNullOrEmpty(card.PercentDamaged))
                {
                    card.FontColor = "White";
                    if (Convert.ToDouble(card.PercentDamaged) >= 50) card.Color = "#9f1327";
                    if (Convert.ToDouble(card.PercentDamaged) < 50) card.Color = "#d1b000";
                    if (Convert.ToDouble(card.PercentDamaged) <= 40) card.Color = "#236132";
                }

                cards.Add(card);
            }
            return cards;
        }

        /// <summary>
        /// Return the total count of all structures
        /// </summary>
        public int GetStructureCount()
        {
            // Replaces the shared field with a new PropertyService before reading, so later calls
            // on this instance also use the new one. A null list counts as 0.
            _structureService = new DAL.Services.PropertyService();
            var structures = _structureService.GetAllStructures();
            return structures != null ? structures.Count() : 0;
        }

        /// <summary>
        /// Return the total count of all assessments
        /// </summary>
        public int GetAssessmentCount()
        {
            _inspectionService = new DAL.Services.InspectionService();
            var inspections = _inspectionService.GetAllInspections();
            return inspections != null ? inspections.Count() : 0;
        }


        /// <summary>
        /// Delete an assessment
        /// </summary>
        public void DeleteAssessment(string assessmentID)
        {
            // new Guid throws when the ID is not a valid Guid string, so nothing reaches the
            // delete call.
            _inspectionService.DeleteInspection(new Guid(assessmentID));
        }

        public void DeleteProperty(string propertyId)
        {
            _structureService.DeleteStructureData(new Guid(propertyId));
        }

        /// <summary>
        /// Turns a damage percent into text, with 50 as the cut-off: "50" gives Substantially
        /// Damaged and "49.9" gives Not Substantially Damaged. A null value converts to 0 but skips
        /// both checks, so it keeps the incomplete-data message. Non-numeric text makes
        /// Convert.ToDecimal throw.
        /// </summary>
        public string GetDamageMessage(string value)
        {
            var damage = Convert.ToDecimal(value);
            var damageMessage = "Data Entry Imcomplete";
            if (value != null)
            {
                if (damage >= 50) damageMessage = "Substantially Damaged";
                if (damage < 50) damageMessage = "Not Substantially Damaged";
            }
            return damageMessage;
        }
    }
}
