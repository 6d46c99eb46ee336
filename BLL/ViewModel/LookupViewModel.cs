/*
 * Holds one lookup row: an int key, the LookupTypeID that groups it, a field name, two string
 * values, an optional zOrder and an optional OldID.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace BLL.ViewModel
{
    public class LookupViewModel
    {
        [Key]
        [DisplayName("LookupID")]
        public int LookupID { get; set; }

        [DisplayName("LookupTypeID")]
        public int LookupTypeID { get; set; }

        [DisplayName("LookupFieldName")]
        public string LookupFieldName { get; set; }

        [DisplayName("LookupValue1")]
        public string LookupValue1 { get; set; }

        [DisplayName("LookupValue2")]
        public string LookupValue2 { get; set; }

        [DisplayName("zOrder")]
        public int? zOrder { get; set; }

        public int? OldID { get; set; }

        /// <summary>Lookup types (LookupTypeID) that the services name.</summary>
        public enum Lkp
        {
            /// <summary>
            /// Casting a member to int gives the LookupTypeID to compare against; for example,
            /// (int)LookupViewModel.Lkp.StreetSuffix is 20. The values are set explicitly and skip
            /// 19.
            /// </summary>
            SearchSort = 17,
            SearchSelect = 18,
            StreetSuffix = 20
        }
    }
}
