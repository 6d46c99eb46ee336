/*
 * Opens the bundled user manual PDF from the application folder, adding a #page= fragment so the
 * viewer jumps to the requested page; an empty value gives no page number.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace garvoBex.Help
{
    /// <summary>
    /// Interaction logic for DisplayUserManual.xaml
    /// </summary>
    public partial class DisplayUserManual : Window
    {
        public DisplayUserManual(string pageNumber = "")
        {
            InitializeComponent();

            string path = AppDomain.CurrentDomain.BaseDirectory + "Help\\sde_usersmanual_and_workbook.pdf#page=" + pageNumber;
            pdfWebViewer.Navigate(path);
        }
    }
}
