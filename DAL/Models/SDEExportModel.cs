/*
 * Bundles lists of properties, assessments, attachments, element percentages, cost and additional
 * adjustments, custom field results and shapes into one export object. Each list is null until
 * assigned.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Models
{
    public class SDEExportModel
    {
        public List<PropertyModel> Properties { get; set; }

        public List<AssessmentModel> Assessments { get; set; }

        public List<AttachmentModel> Attachments { get; set; }

        public List<ElementPercentageModel> ElementPercentages { get; set; }

        public List<CostAdjustmentResultModel> CostAdjustments { get; set; }

        public List<AdditionalAdjustmentModel> AdditionalAdjustments { get; set; }

        public List<CustomFieldResultModel> CustomFieldsResults { get; set; }

        /// <summary>
        /// This list uses ShapesExportModel, not ShapeModel, and the two share the same property
        /// names and types.
        /// </summary>
        public List<ShapesExportModel> Shapes { get; set; }
    }
}
