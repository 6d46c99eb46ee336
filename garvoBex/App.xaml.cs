/*
 * Applies the application theme name through the DevExpress theme helper when the startup handler
 * runs.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace garvoBex {
    public partial class App : Application {
        void OnAppStartup_UpdateThemeName(object sender, StartupEventArgs e) {
            ApplicationThemeHelper.UpdateApplicationThemeName();
        }
    }
}
