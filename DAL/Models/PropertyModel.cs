/*
 * Holds a property record keyed by a Guid PropertyID, with location, flood-map, owner, structure
 * and mailing-address fields. Most fields are nullable, so blanks stay distinct from zero. Each
 * field's DisplayName equals its own name, except MailingPhoneNumber and PhoneNumber; Active and
 * LastUpdate have none. String and string are the same type, so the mixed spelling has no effect.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Models
{
    public class PropertyModel
    {

        /// <summary>
        /// This is the entity key and stays Guid.Empty until assigned. AssessmentModel.PropertyID
        /// uses the same type to refer to it.
        /// </summary>
        [Key]
        [DisplayName("PropertyID")]
        public Guid PropertyID { get; set; }

        /// <summary>
        /// This is text, not a number, so any arithmetic on it needs parsing first.
        /// </summary>
        [DisplayName("BaseCostPerSqFt")]
        public String BaseCostPerSqFt { get; set; }

        [DisplayName("BFE")]
        public decimal? BFE { get; set; }

        [DisplayName("City")]
        public String City { get; set; }

        [DisplayName("Conveyance")]
        public int? Conveyance { get; set; }

        /// <summary>
        /// Only the ID is stored here, while PropertyAssessmentModel also carries the county name
        /// as text.
        /// </summary>
        [DisplayName("CountyID")]
        public int? CountyID { get; set; }

        [DisplayName("ExteriorFinishTypeID")]
        public int? ExteriorFinishTypeID { get; set; }

        [DisplayName("FIRMPanelDate")]
        public DateTime? FIRMPanelDate { get; set; }

        [DisplayName("FIRMPanelNumber")]
        public string FIRMPanelNumber { get; set; }

        /// <summary>
        /// This is a nullable integer here but a string on PropertyAssessmentModel.
        /// </summary>
        [DisplayName("FIRMZone")]
        public int? FIRMZone { get; set; }

        [DisplayName("FirstFloorElevation")]
        public decimal? FirstFloorElevation { get; set; }

        [DisplayName("FoundationTypeID")]
        public int? FoundationTypeID { get; set; }

        [DisplayName("HVACTypeID")]
        public int? HVACTypeID { get; set; }
        /// <summary>
        /// Unlike the other dates here, this is not nullable, so an unset value reads as
        /// DateTime.MinValue.
        /// </summary>
        [DisplayName("ImportDate")]
        public DateTime ImportDate { get; set; }
        /// <summary>
        /// Latitude and Longitude are decimal?, while LatLongValidationModel holds its bounds as
        /// double, so comparing them needs a conversion.
        /// </summary>
        [DisplayName("Latitude")]
        public decimal? Latitude { get; set; }
        [DisplayName("Longitude")]
        public decimal? Longitude { get; set; }
        [DisplayName("LotNumber")]
        public String LotNumber { get; set; }
        [DisplayName("NFIPCID")]
        public String NFIPCID { get; set; }
        [DisplayName("NFIPCommunityName")]
        public String NFIPCommunityName { get; set; }
        [DisplayName("OwnerFirstName")]
        public String OwnerFirstName { get; set; }
        [DisplayName("OwnerLastName")]
        public String OwnerLastName { get; set; }
        [DisplayName("PanelSuffix")]
        public String PanelSuffix { get; set; }
        [DisplayName("ParcelNumber")]
        public String ParcelNumber { get; set; }
        /// <summary>
        /// This is a nullable integer here but a string on PropertyAssessmentModel.
        /// </summary>
        [DisplayName("RegulatoryFloodway")]
        public int? RegulatoryFloodway { get; set; }
        [DisplayName("ResidenceTypeID")]
        public int? ResidenceTypeID { get; set; }
        [DisplayName("RoofCoveringTypeID")]
        public int? RoofCoveringTypeID { get; set; }

        /// <summary>
        /// This is an int? rather than a bool.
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
        public String StreetName { get; set; }

        [DisplayName("StreetNumber")]
        public String StreetNumber { get; set; }

        [DisplayName("StreetSuffixID")]
        public int? StreetSuffixID { get; set; }

        [DisplayName("StructureInformation")]
        public String StructureInformation { get; set; }

        [DisplayName("StructureQualityID")]
        public int? StructureQualityID { get; set; }

        [DisplayName("StructureShapeID")]
        public int? StructureShapeID { get; set; }

        /// <summary>
        /// Only the ID is stored here. GeoFileModel types StructureType as int?, and
        /// LastFiveAssesmentsModel types it as a string.
        /// </summary>
        [DisplayName("StructureTypeID")]
        public int? StructureTypeID { get; set; }

        [DisplayName("StructureUseID")]
        public int? StructureUseID { get; set; }

        [DisplayName("Subdivision")]
        public String Subdivision { get; set; }

        [DisplayName("SuperStructureTypeID")]
        public int? SuperStructureTypeID { get; set; }

        [DisplayName("TeamName")]
        public String TeamName { get; set; }

        [DisplayName("YearOfConstruction")]
        public int? YearOfConstruction { get; set; }

        [DisplayName("ZipCode")]
        public String ZipCode { get; set; }


        /// <summary>
        /// This has no DisplayName and defaults to false when not set.
        /// </summary>
        public bool Active { get; set; }


        /// <summary>
        /// This begins a second set of owner and address fields, separate from the site address
        /// above, and none of them is required.
        /// </summary>
        [DisplayName("MailingOwnerFirstName")]
        public String MailingOwnerFirstName { get; set; }

        [DisplayName("MailingOwnerLastName")]
        public String MailingOwnerLastName { get; set; }

        [DisplayName("MailingStreetName")]
        public String MailingStreetName { get; set; }

        [DisplayName("MailingStreetNumber")]
        public String MailingStreetNumber { get; set; }

        [DisplayName("MailingStreetSuffixID")]
        public int? MailingStreetSuffixID { get; set; }

        [DisplayName("MailingZipCode")]
        public String MailingZipCode { get; set; }

        [DisplayName("MailingCity")]
        public String MailingCity { get; set; }

        [DisplayName("MailingStateID")]
        public int? MailingStateID { get; set; }

        [DisplayName("MailingCountyID")]
        public int? MailingCountyID { get; set; }

        /// <summary>
        /// The display name drops "Number" from the property name, as PhoneNumber's "Phone" does
        /// below.
        /// </summary>
        [DisplayName("MailingPhone")] 
        public string MailingPhoneNumber { get; set; }

        [DisplayName("MailingCareOf")] 
        public string MailingCareOf { get; set; }


        [DisplayName("Phone")] 
        public String PhoneNumber { get; set; }

        [DisplayName("CellPhone")] 
        public string CellPhone { get; set; }

        [DisplayName("Datum")] 
        public String Datum { get; set; }

        [DisplayName("CommunityInformation")] 
        public String CommunityInformation { get; set; }

        /// <summary>
        /// This is nullable and has no DisplayName, and PropertyAssessmentModel has no matching
        /// field.
        /// </summary>
        public DateTime? LastUpdate { get; set; }




    }
}
