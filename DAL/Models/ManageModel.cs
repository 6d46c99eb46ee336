/*
 * Holds a record keyed by an integer ID, with an integer MUA and the date and time paired with it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Models
{
    public class ManageModel
    {

        [Key]
        [DisplayName("ID")]
        public int ID { get; set; }


        [DisplayName("MUA")]
        public int MUA { get; set; }

        [DisplayName("MUADateTime")]
        public DateTime MUADateTime { get; set; }
    }
}
