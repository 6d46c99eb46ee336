/*
 * One cost-adjustment result row, keyed by its own ResultID Guid, that points to a lookup entry by
 * integer id and to an assessment, with quantity, unit cost, total and unit text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DAL.Models
{
    public class CostAdjustmentResultModel
    {
        [Key]
        public Guid ResultID { get; set; }
        public int CostAdjustmentLookupID { get; set; }
        public Guid AssessmentID { get; set; }
        public Nullable<decimal> Quantity { get; set; }
        public Nullable<decimal> UnitCost { get; set; }
        public Nullable<decimal> TotalCost { get; set; }
        public string Units { get; set; }
    }
}
