/*
 * Lets the user pick a report type from tiles; each tile asks the owner's window, cast to
 * MainWindow, to show the reports view for that type, then closes this dialog.
 */
using DevExpress.Xpf.LayoutControl;
using System;
using System.Windows;
using garvoBex;

namespace garvoBex.Reports
{
    public partial class ReportSelect : Window
    {
        public ReportSelect()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The cast throws if the owner's window is not a MainWindow. Closing after LoadControl
        /// lets the request run before the dialog goes away.
        /// </summary>
        private void tileCommunity_Click(object sender, EventArgs e)
        {
            ((MainWindow)Window.GetWindow(Owner)).LoadControl("reports", "community", "", "");
            this.Close();
        }
        private void tileDamage_Click(object sender, EventArgs e)
        {
            ((MainWindow)Window.GetWindow(Owner)).LoadControl("reports", "damage", "", "");
            this.Close();
        }
        private void tileSummary_Click(object sender, EventArgs e)
        {
            ((MainWindow)Window.GetWindow(Owner)).LoadControl("reports", "summary", "", "");
            this.Close();
        }
        private void btnReportSelectClose_Click(object Sender, EventArgs e)
        {
            this.Close();
        }

    }
}
