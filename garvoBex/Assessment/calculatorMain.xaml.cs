/*
 * Lists the shapes of one property and their total square footage, and opens the matching shape
 * calculator to add or edit a shape. LoadData fills the grid and the total from ShapeViewService
 * and keeps the list in _Shapes, which each calculator receives along with the property ID. When
 * the window closes, the total is written back to the property. If the main window is showing an
 * assessment at that moment, its Cost tab also reloads the square footage.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BLL.Services;
using BLL.ViewModel;

namespace garvoBex.Assessment
{
    /// <summary>
    /// Interaction logic for calculatorMain.xaml: the shapes of a property and their total square footage.
    /// </summary>
    public partial class calculatorMain : Window
    {
        private readonly ShapeViewService _ShapeViewService = new ShapeViewService();
        private readonly string _PropertyID;
        /// <summary>
        /// The list the grid shows. Each LoadData replaces it, and a calculator receives whichever
        /// instance is current when it opens.
        /// </summary>
        private List<ShapeViewModel> _Shapes = new List<ShapeViewModel>();

        public calculatorMain(string PropertyID)
        {
            InitializeComponent();
            _PropertyID = PropertyID;
            LoadData();
        }

        public void LoadData()
        {
            _Shapes = _ShapeViewService.GetAllShapes(_PropertyID);
            gridShapes.ItemsSource = _Shapes;
            // N2 formats with digit grouping and two decimals in the current culture; in an
            // English culture, 1234.5 shows as 1,234.50.
            labelTotal.Content = _ShapeViewService.getTotalSquareFootage(_PropertyID).ToString("N2");
        }

        private void OpenShape(string shapeType, string selectedId)
        {
            Window calculator;
            // Codes r, l, t and u open RectShapeCalc, LShapeCalc, TShapeCalc and UShapeCalc. Any
            // other code only shows a message, for example the code of a footage imported as a
            // bare total.
            switch (shapeType)
            {
                case "r":
                    calculator = new RectShapeCalc(_Shapes, _PropertyID, selectedId);
                    break;
                case "l":
                    calculator = new LShapeCalc(_Shapes, _PropertyID, selectedId);
                    break;
                case "t":
                    calculator = new TShapeCalc(_Shapes, _PropertyID, selectedId);
                    break;
                case "u":
                    calculator = new UShapeCalc(_Shapes, _PropertyID, selectedId);
                    break;
                default:
                    MessageBox.Show("This square footage was imported as a total and has no shape to edit.", "Square Footage", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
            }
            calculator.Owner = this;
            calculator.ShowDialog();
        }

        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's Tag supplies the shape code, and "0" takes the place of the
            // ShapeID that an edit passes.
            OpenShape(((FrameworkElement)sender).Tag.ToString(), "0");
        }

        private void buttonEdit_Click(object sender, RoutedEventArgs e)
        {
            var shape = gridShapes.SelectedItem as ShapeViewModel;
            if (shape == null)
            {
                MessageBox.Show("Please select a shape.", "Square Footage", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            OpenShape(shape.ShapeType, shape.ShapeID.ToString());
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            var shape = gridShapes.SelectedItem as ShapeViewModel;
            if (shape == null)
            {
                MessageBox.Show("Please select a shape.", "Square Footage", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // The grid and the total reload only after the user confirms the delete.
            if (MessageBox.Show("Delete the selected shape?", "Square Footage", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                _ShapeViewService.DeleteShape(shape.ShapeID.ToString());
                LoadData();
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        // the property keeps the total, and the Cost tab shows it
        private void Window_Closed(object sender, EventArgs e)
        {
            // The total is read fresh from the service, not taken from labelTotal, and converted
            // to decimal before it is stored.
            _ShapeViewService.UpdateTotalSquareFootage(_PropertyID, Convert.ToDecimal(_ShapeViewService.getTotalSquareFootage(_PropertyID)));
            var mainWindow = (MainWindow)Application.Current.MainWindow;
            if (mainWindow.MainDock.Children.Count > 0 && mainWindow.MainDock.Children[0] is ucAssessment)
            {
                ((ucAssessment)mainWindow.MainDock.Children[0]).ucCost.LoadSquareFootage();
            }
        }
    }
}
