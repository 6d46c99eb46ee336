/*
 * Combines the fields of PropertyModel with one nested AssessmentModel, so a single object carries
 * a property and one of its assessments. Unlike PropertyModel, it has no [Key] attribute. It adds
 * text fields County and StructureType beside their ID fields, and it has no LastUpdate. FIRMZone
 * and RegulatoryFloodway are strings here but nullable integers on PropertyModel, so copying
 * between the two classes needs a conversion for those two fields; the other shared fields match
 * by name and type.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Models
{
    public class PropertyAssessmentModel
    {

        /// <summary>
        /// This is not marked as a key, and it reads as Guid.Empty when unset.
        /// </summary>
        [DisplayName("PropertyID")]
        public Guid PropertyID { get; set; }

        /// <summary>
        /// This is held as text, not a number, here and on PropertyModel alike.
        /// </summary>
        [DisplayName("BaseCostPerSqFt")]
        public string BaseCostPerSqFt { get; set; }

        [DisplayName("BFE")]
        public decimal? BFE { get; set; }

        [DisplayName("City")]
        public string City { get; set; }

        [DisplayName("Conveyance")]
        public int? Conveyance { get; set; }

        [DisplayName("CountyID")]
        public int? CountyID { get; set; }
        /// <summary>
        /// This text sits beside CountyID, and nothing in this class ties the two together, so each
        /// must be set on its own.
        /// </summary>
        public string County { get; set; }

        [DisplayName("ExteriorFinishTypeID")]
        public int? ExteriorFinishTypeID { get; set; }

        [DisplayName("FIRMPanelDate")]
        public DateTime? FIRMPanelDate { get; set; }

        [DisplayName("FIRMPanelNumber")]
        public string FIRMPanelNumber { get; set; }

        /// <summary>
        /// This is a string here but an int? on PropertyModel.
        /// </summary>
        [DisplayName("FIRMZone")]
        public string FIRMZone { get; set; }

        [DisplayName("FirstFloorElevation")]
        public decimal? FirstFloorElevation { get; set; }

        [DisplayName("FoundationTypeID")]
        public int? FoundationTypeID { get; set; }

        [DisplayName("HVACTypeID")]
        public int? HVACTypeID { get; set; }

        /// <summary>
        /// This is not nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        [DisplayName("ImportDate")]
        public DateTime ImportDate { get; set; }

        /// <summary>
        /// This is a nullable decimal here and on PropertyModel, while the LatLongValidationModel
        /// bounds are double.
        /// </summary>
        [DisplayName("Latitude")]
        public decimal? Latitude { get; set; }

        [DisplayName("Longitude")]
        public decimal? Longitude { get; set; }

        [DisplayName("LotNumber")]
        public string LotNumber { get; set; }

        [DisplayName("NFIPCID")]
        public string NFIPCID { get; set; }

        [DisplayName("NFIPCommunityName")]
        public string NFIPCommunityName { get; set; }

        [DisplayName("OwnerFirstName")]
        public string OwnerFirstName { get; set; }

        [DisplayName("OwnerLastName")]
        public string OwnerLastName { get; set; }

        [DisplayName("PanelSuffix")]
        public string PanelSuffix { get; set; }

        [DisplayName("ParcelNumber")]
        public string ParcelNumber { get; set; }

        /// <summary>
        /// This is a string here but an int? on PropertyModel.
        /// </summary>
        [DisplayName("RegulatoryFloodway")]
        public string RegulatoryFloodway { get; set; }

        [DisplayName("ResidenceTypeID")]
        public int? ResidenceTypeID { get; set; }

        [DisplayName("RoofCoveringTypeID")]
        public int? RoofCoveringTypeID { get; set; }

        /// <summary>
        /// This is an int? rather than a bool, so it can also be left empty.
        /// </summary>
        [DisplayName("SprinklerSystem")]
        public int? SprinklerSystem { get; set; }

        [DisplayName("SquareFootage")]
        public decimal? SquareFootage { get; set; }

        [DisplayName("StateID")]
        public int? StateID { get; set; }

        [DisplayName("StoryTypeID")]
        public int? StoryTypeID { get; set; }

        [DisplayName("StreetName")]
        public string StreetName { get; set; }

        [DisplayName("StreetNumber")]
        public string StreetNumber { get; set; }

        [DisplayName("StreetSuffixID")]
        public int? StreetSuffixID { get; set; }

        [DisplayName("StructureInformation")]
        public string StructureInformation { get; set; }

        [DisplayName("StructureQualityID")]
        public int? StructureQualityID { get; set; }

        [DisplayName("StructureShapeID")]
        public int? StructureShapeID { get; set; }

        [DisplayName("StructureTypeID")]
        public int? StructureTypeID { get; set; }
        /// <summary>
        /// This text sits beside StructureTypeID and, as with County, the two are set
        /// independently.
        /// </summary>
        public string StructureType { get; set; }

        [DisplayName("StructureUseID")]
        public int? StructureUseID { get; set; }

        [DisplayName("Subdivision")]
        public string Subdivision { get; set; }

        [DisplayName("SuperStructureTypeID")]
        public int? SuperStructureTypeID { get; set; }

        [DisplayName("TeamName")]
        public string TeamName { get; set; }

        [DisplayName("YearOfConstruction")]
        public int? YearOfConstruction { get; set; }

        [DisplayName("ZipCode")]
        public string ZipCode { get; set; }


        /// <summary>
        /// This has no DisplayName and defaults to false.
        /// </summary>
        public bool Active { get; set; }


        /// <summary>
        /// The Mailing fields repeat the owner, street, city, state, county and phone fields as a
        /// second address. Each is a string or nullable, so it can be left blank.
        /// </summary>
        [DisplayName("MailingOwnerFirstName")]
        public string MailingOwnerFirstName { get; set; }

        [DisplayName("MailingOwnerLastName")]
        public string MailingOwnerLastName { get; set; }

        [DisplayName("MailingStreetName")]
        public string MailingStreetName { get; set; }

        [DisplayName("MailingStreetNumber")]
        public string MailingStreetNumber { get; set; }

        [DisplayName("MailingStreetSuffixID")]
        public int? MailingStreetSuffixID { get; set; }

        [DisplayName("MailingZipCode")]
        public string MailingZipCode { get; set; }

        [DisplayName("MailingCity")]
        public string MailingCity { get; set; }

        [DisplayName("MailingStateID")]
        public int? MailingStateID { get; set; }

        [DisplayName("MailingCountyID")]
        public int? MailingCountyID { get; set; }

        /// <summary>
        /// The property name includes "Number" but the display name is "MailingPhone". PhoneNumber
        /// below is shown as "Phone" in the same way.
        /// </summary>
        [DisplayName("MailingPhone")]
        public string MailingPhoneNumber { get; set; }

        [DisplayName("MailingCareOf")]
        public string MailingCareOf { get; set; }


        [DisplayName("Phone")]
        public string PhoneNumber { get; set; }

        [DisplayName("CellPhone")]
        public string CellPhone { get; set; }

        [DisplayName("Datum")]
        public string Datum { get; set; }

        [DisplayName("CommunityInformation")]
        public string CommunityInformation { get; set; }

        /// <summary>
        /// This holds one AssessmentModel despite the plural name, and it is null until assigned.
        /// </summary>
        public AssessmentModel Assessments { get; set; }
    }
}
