// Stand-in for Microsoft ReportViewer for WinForms (Microsoft.Reporting.WinForms), a report renderer: it keeps the
// report path and its data sources and shows which report it holds and how many rows each data source brings.
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportDataSource
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    public class LocalReport
    {
        public string ReportPath { get; set; }
        public bool EnableExternalImages { get; set; }
        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();
    }

    public class ReportViewer : UserControl
    {
        private readonly Label _label = new Label { Dock = DockStyle.Fill };

        public ReportViewer()
        {
            Controls.Add(_label);
        }

        public LocalReport LocalReport { get; private set; } = new LocalReport();

        public void Reset()
        {
            LocalReport = new LocalReport();
            _label.Text = "";
        }

        public void RefreshReport()
        {
            _label.Text = LocalReport.ReportPath + "\r\n" + string.Join("\r\n", LocalReport.DataSources.Select(d =>
                d.Name + ": " + (d.Value is DataTable ? ((DataTable)d.Value).Rows.Count + " rows" : "")));
        }
    }
}
