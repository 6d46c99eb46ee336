/*
 * Holds a state's integer key, abbreviation and name, with no display names set.
 */
using System.ComponentModel.DataAnnotations;

namespace DAL.Models
{
    public class StateModel
    {
        [Key]
        public int StateID { get; set; }

        public string StateAbb { get; set; }

        public string State { get; set; }
    }
}
