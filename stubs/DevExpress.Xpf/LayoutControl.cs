// Stand-in for DevExpress WPF LayoutControl (DevExpress.Xpf.LayoutControl) and Core: tiles are clickable headered
// content in a wrapping panel; the theme helper has no theme to apply.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/layoutcontrol", "DevExpress.Xpf.LayoutControl")]

namespace DevExpress.Xpf.LayoutControl
{
    public enum TileSize { Small, Large }

    public class TileLayoutControl : WrapPanel
    {
    }

    public class Tile : HeaderedContentControl
    {
        public Tile()
        {
            Margin = new Thickness(4);
            Cursor = Cursors.Hand;
        }

        public TileSize Size { get; set; } = TileSize.Large;

        public event EventHandler Click;

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Click?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace DevExpress.Xpf.Core
{
    public static class ApplicationThemeHelper
    {
        public static void UpdateApplicationThemeName()
        {
        }
    }
}
