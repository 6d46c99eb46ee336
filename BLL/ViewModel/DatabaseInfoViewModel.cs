/*
 * Describes one database by Guid, name and type, and holds its server connection string as a plain
 * string property.
 */
using System;
using System.ComponentModel;

namespace BLL.ViewModel
{
    public class DatabaseInfoViewModel
    {
        [DisplayName("DataBaseID")]
        public Guid DataBaseID { get; set; }

        [DisplayName("DataBaseName")]
        public string DataBaseName { get; set; }

        [DisplayName("DataBaseType")]
        public string DataBaseType { get; set; }

        [DisplayName("ServerConnectionString")]
        public string ServerConnectionString { get; set; }
    }
}
