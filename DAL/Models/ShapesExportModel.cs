/*
 * Holds the same fields as ShapeModel, with matching names and types in a different order, so
 * values can be copied property by property. SDEExportModel holds a list of these.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Models
{
    public class ShapesExportModel
    {
        /// <summary>
        /// The key is nullable, as on ShapeModel.
        /// </summary>
        [Key]
        [DisplayName("ShapeID")]
        public int? ShapeID { get; set; }

        [DisplayName("ShapeType")]
        public string ShapeType { get; set; }

        /// <summary>
        /// This is the only field without a DisplayName, and it reads as Guid.Empty when unset.
        /// </summary>
        public Guid PropertyID { get; set; }

        [DisplayName("DescriptionA")]
        public string DescriptionA { get; set; }

        [DisplayName("DescriptionB")]
        public string DescriptionB { get; set; }

        [DisplayName("DescriptionC")]
        public string DescriptionC { get; set; }

        [DisplayName("LengthA")]
        public decimal? LengthA { get; set; }

        [DisplayName("LengthB")]
        public decimal? LengthB { get; set; }

        [DisplayName("LengthC")]
        public decimal? LengthC { get; set; }

        /// <summary>
        /// As in ShapeModel, the fourth length and width have no fourth story count or description.
        /// </summary>
        [DisplayName("LengthD")]
        public decimal? LengthD { get; set; }

        [DisplayName("StoriesA")]
        public int? StoriesA { get; set; }

        [DisplayName("StoriesB")]
        public int? StoriesB { get; set; }

        [DisplayName("StoriesC")]
        public int? StoriesC { get; set; }

        /// <summary>
        /// This figure is stored, not derived here from the lengths and widths.
        /// </summary>
        [DisplayName("TotalSqFt")]
        public decimal? TotalSqFt { get; set; }

        [DisplayName("WidthA")]
        public decimal? WidthA { get; set; }

        [DisplayName("WidthB")]
        public decimal? WidthB { get; set; }

        [DisplayName("WidthC")]
        public decimal? WidthC { get; set; }

        [DisplayName("WidthD")]
        public decimal? WidthD { get; set; }
    }
}
