/*
 * Holds a lookup entry keyed by LookupID and grouped by LookupTypeID, with a field name, two
 * string values and an optional order number.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Models
{    
    public class LookupModel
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

        /// <summary>
        /// This is nullable, so an entry can have no value to sort on.
        /// </summary>
        [DisplayName("zOrder")] 
        public int? zOrder { get; set; }

        /// <summary>
        /// This is the only field here without a DisplayName.
        /// </summary>
        public int? OldID { get; set; }
    }
}
