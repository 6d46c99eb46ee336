/*
 * Carries one extra cost line tied to an inspection by InspectionID, with nullable quantity, unit
 * cost, total cost and zOrder. No total is computed here.
 */
using System;

namespace BLL.ViewModel
{
    public class AdditionalAdjustmentViewModel
    {
        public Guid AdditionalAdjustmentID { get; set; }

        public Guid InspectionID { get; set; }

        public string AdjustmentName { get; set; }

        public decimal? Quantity { get; set; }

        public decimal? UnitCost { get; set; }

        public decimal? TotalCost { get; set; }

        public int? zOrder { get; set; }
    }
}
