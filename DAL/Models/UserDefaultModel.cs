/*
 * Holds one record of per-user default settings as boolean flags, each labelled by a display name
 * equal to its property name.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DAL.Models
{
    public class UserDefaultModel
    {
        /// <summary>
        /// The Key attribute marks UserDefaultID as this model's identifier.
        /// </summary>
        [Key]
        [DisplayName("UserDefaultID")]
        public int UserDefaultID 
        { get; set; }

        [DisplayName("LatLong")]
        public bool LatLong
        { get; set; }

        [DisplayName("AutoSpellCheck")]
        public bool AutoSpellCheck
        { get; set; }

        [DisplayName("UseDefaults")]
        public bool UseDefaults
        { get; set; }

        
    }

}
