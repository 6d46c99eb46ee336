/*
 * A cost-adjustment row whose quantity and unit-cost editors are kept non-negative; each edit
 * triggers a recalculation of the assessment's cost view, and SetValue shows the row total as
 * currency.
 */
using System;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using Label = System.Windows.Controls.Label;
using UserControl = System.Windows.Controls.UserControl;

namespace garvoBex.Assessment {
    /// <summary>
    /// Interaction logic for ucCostAdjustments.xaml
    /// </summary>
    public partial class ucCostAdjustments : UserControl {
        public ucCostAdjustments() {
            InitializeComponent();
        }

        public void SetValue() {
            try {
                // Non-numeric text makes Convert.ToDecimal throw; the catch then leaves the label
                // unchanged.
                decimal mainvalue = Convert.ToDecimal(textBoxQuantity.EditValue) * Convert.ToDecimal(textBoxUnitsCost.EditValue);

                // E.g. quantity 3 and unit cost -2.50 give -7.50, shown as 7.50 in the current
                // culture's currency format.
                labelUnitsCost.Content = string.Format("{0:C}", Math.Abs(mainvalue));
            } catch (Exception ex) {
                Console.Write(ex.Message);
            }

        }

        private void textBox_EditValueChanged(object sender, EditValueChangedEventArgs e) {
            DevExpress.Xpf.Editors.TextEdit txtBox = (DevExpress.Xpf.Editors.TextEdit)sender;

            // Empty input becomes zero rather than reaching Convert.ToDecimal.
            decimal valueAdjusted = string.IsNullOrEmpty(Convert.ToString(txtBox.EditValue)) ? 0 : Convert.ToDecimal(txtBox.EditValue);

            // Writing back the absolute value turns -4 into 4.
            txtBox.EditValue = Math.Abs(valueAdjusted);

            MainWindow mywindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            // The recalculation runs only when the dock holds a view, and its first child is taken
            // to be the assessment screen.
            if (mywindow.MainDock.Children.Count > 0)
                ((ucAssessment)mywindow.MainDock.Children[0]).ucCost.RunCalcs(false);
        }
    }
}
