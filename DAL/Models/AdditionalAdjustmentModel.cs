/*
 * Plain data row for one extra cost adjustment attached to an assessment, with nullable quantity,
 * unit cost, total cost and zOrder values.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DAL.Models
{
    public class AdditionalAdjustmentModel
    {
        [Key]
        public System.Guid AdditionalAdjustmentID { get; set; }
        public System.Guid AssessmentID { get; set; }
        public string AdjustmentName { get; set; }
        public Nullable<decimal> Quantity { get; set; }
        public Nullable<decimal> UnitCost { get; set; }
        public Nullable<decimal> TotalCost { get; set; }
        public Nullable<int> zOrder { get; set; }
    }
}
