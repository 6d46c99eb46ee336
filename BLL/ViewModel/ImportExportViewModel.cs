/*
 * Describes one property in an import or export, with owner, address, community and FIRM details,
 * and nests its assessments as ExportAssessment items. Like each ExportAssessment, it carries two
 * update stamps, select and overwrite flags, and a file reference.
 */
using System;
using System.Collections.Generic;

namespace BLL.ViewModel
{
    public class ImportExportViewModel
    {
        public Guid PropertyID { get; set; }

        public string StructureType { get; set; }

        public int? StructureTypeID { get; set; }

        public string OwnersName { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string County { get; set; }

        public string Zip { get; set; }

        public string CommunintyName { get; set; }

        public string CommunintyID { get; set; }

        public string FirmPanel { get; set; }

        public string ParcelNumber { get; set; }

        public string LotNumber { get; set; }

        /// <summary>
        /// There is no initializer, so the list is null until assigned and must be created before
        /// items are added.
        /// </summary>
        public List<ExportAssessment> ExportAssessments { get; set; }

        public DateTime? LastUpdate { get; set; }

        public DateTime? LastUpdate2 { get; set; }

        public bool SelectProperty { get; set; }

        public bool OverwriteProperty { get; set; }

        public string FileReference { get; set; }

    }
}
