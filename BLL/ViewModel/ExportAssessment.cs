/*
 * Describes one assessment in an import or export list, with inspection and damage dates, percent
 * damaged, cause, inspector, two update stamps and a file reference.
 */
using System;


namespace BLL.ViewModel
{
    public class ExportAssessment
    {
        public Guid AssessmentID { get; set; }

        public DateTime? DateofInspection { get; set; }

        public DateTime? DateofDamage { get; set; }

        public decimal? PercentDamaged { get; set; }

        public string CauseOfDamage { get; set; }

        public int? CauseOfDamageID { get; set; }

        public string InspectorName { get; set; }

        public DateTime? LastUpdate { get; set; }

        public DateTime? LastUpdate2 { get; set; }

        /// <summary>
        /// Both the selection and overwrite flags default to false.
        /// </summary>
        public bool SelectAssessment { get; set; }

        public bool OverwriteAssessment { get; set; }

        public string FileReferenceA { get; set; }
    }
}
