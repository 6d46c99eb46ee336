/*
 * Bundles what a property card shows for one inspection: IDs, address, date, main file name,
 * owner, community, inspector, damage text and colors, plus custom field results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace BLL.ViewModel
{
    public class PropertyCardViewModel
    {
        /// <summary>
        /// [Key] is on SplitIDs, a string, rather than on either Guid.
        /// </summary>
        [Key]
        public string SplitIDs { get; set; }

        public Guid InspectionID { get; set; }

        public Guid PropertyID { get; set; }

        public int StructureTypeID { get; set; }

        public string Address { get; set; }

        public string InspectionDate { get; set; }

        public string MainFileName { get; set; }

        public string Owner { get; set; }

        public string CommunityID { get; set; }

        public string Community { get; set; }

        public string Inspector { get; set; }

        /// <summary>
        /// Percent damaged and inspection date are kept as strings, so nothing here parses them.
        /// </summary>
        public string PercentDamaged { get; set; }

        public string DamageMessage { get; set; }

        public string Color { get; set; }

        public string FontColor { get; set; }

        /// <summary>
        /// There is no initializer, so the list is null until assigned.
        /// </summary>
        public List<CustomFieldResultsViewModel> CustomFieldResults { get; set; }

    }
}
