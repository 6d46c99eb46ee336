using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.Grid;
using BLL;
using BLL.Service;


namespace garvoBex
{
    /// <summary>
    /// Interaction logic for TestGrid.xaml
    /// </summary>
    public partial class TestGrid : UserControl
    {
        public TestGrid()
        {
            InitializeComponent();
            ImportExportViewService service = new ImportExportViewService();
            var items = service.GetExportViewV2();
            gridControl1.ItemsSource = items; ;
            int rowCount = gridControl1.VisibleRowCount;
            for (int i = 0; i < rowCount; i++)
            {
                gridControl1.ExpandMasterRow(i);
            }
        }        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }       
        List<Employee> employees;
        List<Employee> Employees
        {
            get
            {
                if (employees == null)
                {
                    PopulateEmployees();
                }
                return employees;
            }
        }
        void PopulateEmployees()
        {
            employees = new List<Employee>();
            employees.Add(new Employee("Martin", "Ostrander", "Sales Manager",
                "Education includes a BA in psychology from Colorado State University in 1970.  " +
                "He also completed 'The Art of the Cold Call.'  Martin is a member of Toastmasters International.")
            );
            employees[0].Orders.Add(new Order("Suppliers Inc.", DateTime.Now, "TV", 20));
            employees[0].Orders.Add(new Order("Suppliers Inc.", DateTime.Now.AddDays(3), "Projector", 15));
            employees.Add(new Employee("Renata", "Voss", "Vice President of Sales",
                "Renata received her BTS commercial in 1974 and a Ph.D. in international marketing " +
                "from the University of Dallas in 1981.  She is fluent in French and Italian and " +
                "reads German.  She joined the company as a sales representative, was promoted to " +
                "sales manager in January 1992 and to vice president of sales in March 1993.  Renata " +
                "is a member of the Sales Management Roundtable, the Seattle Chamber of Commerce, " +
                "and the Pacific Rim Importers Association."));
            employees[1].Orders.Add(new Order("Suppliers Inc.", DateTime.Now.AddDays(1), "Blu-Ray Player", 10));

        }

        private void buttonCheckAll_Click(object sender, RoutedEventArgs e)
        {
            var Col1 = gridControl1.Columns.Where(c => c.FieldName == "SelectProperty")
                                    .FirstOrDefault();

            for (int i = 0; i < gridControl1.VisibleRowCount;i++ )
            {
                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                gridControl1.SetCellValue(rowHandle, Col1, true);
                GridControl detailGrid = (DevExpress.Xpf.Grid.GridControl)gridControl1.GetDetail(i);
                if (detailGrid == null)
                {
                    continue;
                }
                var Col2 = detailGrid.Columns.Where(c => c.FieldName == "SelectAssessment")
                                      .FirstOrDefault() ?? new GridColumn();
                for (int j = 0; j < detailGrid.VisibleRowCount; j++)
                {
                    int innerRowHandle = detailGrid.GetRowHandleByVisibleIndex(j);
                    detailGrid.SetCellValue(innerRowHandle, Col2, true);
                }
            }
        }

        private void buttonUnCheckAll_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
