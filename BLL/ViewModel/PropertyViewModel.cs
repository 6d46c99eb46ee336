/*
 * Carries one property record between the business layer and the views. Lookup IDs, flood values,
 * elevations and coordinates are nullable, so an unset value stays distinct from zero. PropertyID
 * is the Key. Each mapped field has a DisplayName that repeats its own property name. The last six
 * fields (Active, OwnersName, Address, County, CommunityInformation, LastUpdate) have no
 * DisplayName.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace BLL.ViewModel
{
    public class PropertyViewModel
    {
        /// <summary>
        /// Key marks this as the record identifier for DataAnnotations-aware consumers. As a
        /// non-nullable Guid it always holds some value, so null cannot be used to mean "not yet
        /// stored".
        /// </summary>
        [Key]
        [DisplayName("PropertyID")]
        public System.Guid PropertyID { get; set; }

        /// <summary>
        /// Kept as a string, unlike the decimal SquareFootage. Any arithmetic on it needs a parse
        /// first, and that parse can fail on non-numeric text.
        /// </summary>
        [DisplayName("BaseCostPerSqFt")]
        public string BaseCostPerSqFt { get; set; }

        [DisplayName("BFE")]
        public Nullable<decimal> BFE { get; set; }

        [DisplayName("City")]
        public string City { get; set; }

        /// <summary>
        /// Conveyance and SprinklerSystem are plain bools. An unset value reads as false, and there
        /// is no separate "unknown" state like the nullable fields have.
        /// </summary>
        [DisplayName("Conveyance")]
        public bool Conveyance { get; set; }

        /// <summary>
        /// A null here means no county was chosen, which is distinct from ID 0. The same rule holds
        /// for every Nullable&lt;int&gt; ID below.
        /// </summary>
        [DisplayName("CountyID")]
        public Nullable<int> CountyID { get; set; }

        [DisplayName("ExteriorFinishTypeID")]
        public Nullable<int> ExteriorFinishTypeID { get; set; }

        [DisplayName("FIRMPanelDate")]
        public Nullable<System.DateTime> FIRMPanelDate { get; set; }

        [DisplayName("FIRMPanelNumber")]
        public string FIRMPanelNumber { get; set; }

        [DisplayName("FIRMZone")]
        public Nullable<int> FIRMZone { get; set; }

        [DisplayName("FirstFloorElevation")]
        public Nullable<decimal> FirstFloorElevation { get; set; }

        [DisplayName("FoundationTypeID")]
        public Nullable<int> FoundationTypeID { get; set; }

        [DisplayName("HVACTypeID")]
        public Nullable<int> HVACTypeID { get; set; }

        /// <summary>
        /// Non-nullable, so a model built without setting it carries DateTime's default value
        /// rather than null, unlike LastUpdate.
        /// </summary>
        [DisplayName("ImportDate")]
        public System.DateTime ImportDate { get; set; }

        [DisplayName("Latitude")]
        public Nullable<decimal> Latitude { get; set; }

        [DisplayName("Longitude")]
        public Nullable<decimal> Longitude { get; set; }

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

        [DisplayName("RegulatoryFloodway")]
        public Nullable<int> RegulatoryFloodway { get; set; }

        [DisplayName("ResidenceTypeID")]
        public Nullable<int> ResidenceTypeID { get; set; }

        [DisplayName("RoofCoveringTypeID")]
        public Nullable<int> RoofCoveringTypeID { get; set; }

        [DisplayName("SprinklerSystem")]
        public bool SprinklerSystem { get; set; }

        [DisplayName("SquareFootage")]
        public Nullable<decimal> SquareFootage { get; set; }

        [DisplayName("StateID")]
        public Nullable<int> StateID { get; set; }

        [DisplayName("StoryTypeID")]
        public Nullable<int> StoryTypeID { get; set; }

        [DisplayName("StreetName")]
        public string StreetName { get; set; }

        [DisplayName("StreetNumber")]
        public string StreetNumber { get; set; }

        [DisplayName("StreetSuffixID")]
        public Nullable<int> StreetSuffixID { get; set; }

        [DisplayName("StructureInformation")]
        public string StructureInformation { get; set; }

        [DisplayName("StructureQualityID")]
        public Nullable<int> StructureQualityID { get; set; }

        [DisplayName("StructureShapeID")]
        public Nullable<int> StructureShapeID { get; set; }

        [DisplayName("StructureTypeID")]
        public Nullable<int> StructureTypeID { get; set; }

        [DisplayName("StructureUseID")]
        public Nullable<int> StructureUseID { get; set; }

        [DisplayName("Subdivision")]
        public string Subdivision { get; set; }

        [DisplayName("SuperStructureTypeID")]
        public Nullable<int> SuperStructureTypeID { get; set; }

        [DisplayName("TeamName")]
        public string TeamName { get; set; }

        [DisplayName("WorkflowID")]
        public Nullable<int> WorkflowID { get; set; }

        [DisplayName("YearOfConstruction")]
        public Nullable<int> YearOfConstruction { get; set; }

        [DisplayName("ZipCode")]
        public string ZipCode { get; set; }

        public bool Active { get; set; }

        /// <summary>
        /// Held separately from OwnerFirstName and OwnerLastName, just as Address is separate from
        /// the street fields. Nothing in this class keeps the two forms consistent, so whoever
        /// fills the model must set both.
        /// </summary>
        public string OwnersName { get; set; }

        public string Address { get; set; }

        public string County { get; set; }

        public string CommunityInformation { get; set; }

        public DateTime? LastUpdate { get; set; }
    }
}
