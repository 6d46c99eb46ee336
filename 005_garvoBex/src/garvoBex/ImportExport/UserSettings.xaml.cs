using System.Windows;
using System.Windows.Controls;
using BLL;
using BLL.Service;
using DevExpress.Xpf.Grid;


using BLL.ViewModel;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace garvoBex.ImportExport
{
    /// <summary>
    /// Interaction logic for UserSettings.xaml
    /// </summary>
    public partial class UserSettings : Window
    {
    }
}
