using System.Collections.Generic;
using BLL.ViewModel;

namespace garvoBex.ImportExport
{
    /// <summary>The user settings that are exported to and imported from a JSON file.</summary>
    public class UserSettingImportExportModel
    {
        /// <summary>
        /// A section left null was not selected on export; Newtonsoft writes it as null, and
        /// loading such a file disables that box.
        /// </summary>
        public List<NotesViewModel> Notes { get; set; }

        public List<EnterpriseImportSettingsViewModel> EnterpriseSettings { get; set; }

        public DefaultViewModel DefaultValues { get; set; }
    }
}
