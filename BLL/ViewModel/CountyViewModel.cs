/*
 * Holds one county row: its int key, its name and the StateID linking it to a state. [Key] and
 * DisplayName label the members for DataAnnotations-aware consumers.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace BLL.ViewModel
{
    public class CountyViewModel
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
