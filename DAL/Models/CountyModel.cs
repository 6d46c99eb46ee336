/*
 * County lookup row keyed by an integer CountyID, with a non-nullable StateID tying each county to
 * a state.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DAL.Models
{
    public class CountyModel
    {
        [Key]
        [DisplayName("CountyID")]
        public int CountyID { get; set; }

        [DisplayName("County")]
        public string County { get; set; }

        [DisplayName("StateID")]
        public int StateID { get; set; }
    }
}
