// Stand-in for the Xceed WPF Toolkit's BusyIndicator (Xceed.Wpf.Toolkit): while IsBusy, the content it wraps is
// disabled and shows a wait cursor.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class BusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(BusyIndicator),
            new PropertyMetadata(false, (d, e) => ((BusyIndicator)d).ShowBusy((bool)e.NewValue)));

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        private void ShowBusy(bool busy)
        {
            Cursor = busy ? Cursors.Wait : null;
            if (Content is UIElement) ((UIElement)Content).IsEnabled = !busy;
        }
    }
}
