/*
 * Groups every part of one assessment into a single object: the inspection record, the structure,
 * and lists of attachments, cost adjustments, additional adjustments, element percentages and
 * custom-field results.
 */
using System.Collections.Generic;

namespace BLL.ViewModel
{
    public class AssessmentViewModel
    {
        public InspectionViewModel Inspection { get; set; }
        public StructureViewModel Structure { get; set; }
        /// <summary>
        /// None of the lists is created here, so each one stays null until a caller assigns it.
        /// </summary>
        public List<AttachmentViewModel> Attachments { get; set; }
        public List<CostAdjustmentViewModel> CostAdjustments { get; set; }
        public List<AdditionalAdjustmentViewModel> AdditionalAdjustments { get; set; }
        public List<ElementPercentageViewModel> ElementPercentages { get; set; }
        public List<CustomFieldResultsViewModel> CustomFields { get; set; }

    }
}
