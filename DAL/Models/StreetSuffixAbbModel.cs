/*
 * Maps an abbreviation, keyed by its own ID, to a StreetSuffixID.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Models
{
    public class StreetSuffixAbbModel
    {

        [Key]
        [DisplayName("StreetSuffixAbbreviationID")]
        public int StreetSuffixAbbreviationID { get; set; }

        [DisplayName("StreetSuffixAbbreviation")] 
        public string StreetSuffixAbbreviation { get; set; }

        /// <summary>
        /// This is neither the key nor nullable, so several abbreviations can share one
        /// StreetSuffixID.
        /// </summary>
        [DisplayName("StreetSuffixID")] 
        public int StreetSuffixID { get; set; }
    }
}
