/*
 * Pairs a cost adjustment's text and unit with a lookup ID and the result and inspection Guids it
 * belongs to, plus nullable quantity, unit cost and total.
 */
using System;

namespace BLL.ViewModel
{
    public class CostAdjustmentViewModel
    {
        public string CostAdjustment { get; set; }

        public string CostAdjustmentUnit { get; set; }

        public Guid ResultID { get; set; }

        public int CostAdjustmentLookupID { get; set; }

        public Guid InspectionID { get; set; }

        public decimal? Quantity { get; set; }

        public decimal? UnitCost { get; set; }

        public decimal? TotalCost { get; set; }

        public string Units { get; set; }
    }
}
