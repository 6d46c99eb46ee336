/*
 * Binds export-view items from ImportExportViewService to a master-detail grid and expands the
 * master rows when the control is built. The check-all handler goes through the visible master
 * rows and sets each one's SelectProperty cell to true. For every master row that has a detail
 * grid, it then sets SelectAssessment to true on each visible detail row.
 */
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
            // The export items are loaded once, in the constructor, and the grid is bound directly
            // to that result.
            ImportExportViewService service = new ImportExportViewService();
            var items = service.GetExportViewV2();
            gridControl1.ItemsSource = items; ;
            // The visible row count is read once, right after binding, and used as the bound of
            // the expansion loop.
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
        private void buttonCheckAll_Click(object sender, RoutedEventArgs e)
        {
            var Col1 = gridControl1.Columns.Where(c => c.FieldName == "SelectProperty")
                                    .FirstOrDefault();

            for (int i = 0; i < gridControl1.VisibleRowCount;i++ )
            {
                // Visible indices are turned into row handles because SetCellValue and GetDetail
                // work on handles.
                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                gridControl1.SetCellValue(rowHandle, Col1, true);
                GridControl detailGrid = (DevExpress.Xpf.Grid.GridControl)gridControl1.GetDetail(rowHandle);
                // Master rows without a detail grid keep only their SelectProperty change.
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
