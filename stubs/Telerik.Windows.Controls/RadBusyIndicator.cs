// Stand-in for Telerik's RadBusyIndicator (Telerik.Windows.Controls): while IsBusy, the content it wraps is disabled
// and shows a wait cursor; an indicator without content is an overlay that shows only while busy.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]

namespace Telerik.Windows.Controls
{
    public class RadBusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(RadBusyIndicator),
            new PropertyMetadata(false, (d, e) => ((RadBusyIndicator)d).ShowBusy((bool)e.NewValue)));

        public RadBusyIndicator()
        {
            Loaded += (s, e) => ShowBusy(IsBusy);
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        private void ShowBusy(bool busy)
        {
            Cursor = busy ? Cursors.Wait : null;
            // Telerik's control draws a busy overlay above its content; this stub instead disables
            // the content itself, and enables it again when busy ends.
            if (Content is UIElement && !(Content is TextBlock)) ((UIElement)Content).IsEnabled = !busy;
            else
            {
                Content = busy ? new TextBlock { Text = "Loading...", HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center } : null;
                Background = busy ? new SolidColorBrush(Color.FromArgb(96, 255, 255, 255)) : null;
                Visibility = busy ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
