/*
 * Holds one import item's old and new property and assessment IDs, an update type code, and
 * whether it is a property.
 */
using System;

namespace garvoBex.ImportExport
{
    public class ImportListViewModel
    {
        public Guid PropertyID { get; set; }
        public Guid NewPropertyID { get; set; }
        public Guid AssessmentID { get; set; }
        public Guid NewAssessmentID { get; set; }
        public int UpdateType { get; set; }
        public bool IsProperty { get; set; }
    }
}
