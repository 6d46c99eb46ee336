/*
 * Holds one latitude and longitude bounding box per state, with the state's ID, name and
 * abbreviation as in StateModel.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Models
{
    public class LatLongValidationModel
    {

        /// <summary>
        /// The key is the maximum latitude, so each row is identified by that value. The bounds are
        /// double, while PropertyModel holds coordinates as decimal?, so comparing them needs a
        /// conversion.
        /// </summary>
        [Key]
        [DisplayName("LatMax")]
        public double LatMax { get; set; }

        [DisplayName("LatMin")]
        public double LatMin { get; set; }

        [DisplayName("LongMax")]
        public double LongMax { get; set; }

        [DisplayName("LongMin")]
        public double LongMin { get; set; }

        [DisplayName("State")]
        public string State { get; set; }

        [DisplayName("StateAbb")]
        public string StateAbb { get; set; }

        [DisplayName("StateID")]
        public int StateID { get; set; }
    }
}
