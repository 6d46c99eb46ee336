/*
 * Describes one registered database by its Guid id, name, type text and server connection string.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DAL.Models
{
    public class DatabaseInfoModel
    {
        [Key]
        [DisplayName("DataBaseID")]
        public System.Guid DataBaseID { get; set; }

        [DisplayName("DataBaseName")]
        public string DataBaseName { get; set; }

        [DisplayName("DataBaseType")]
        public string DataBaseType { get; set; }

        [DisplayName("ServerConnectionString")]
        public string ServerConnectionString { get; set; }

    }
}
