/*
 * Dialog that edits one rectangular shape for a property and computes its square footage as width
 * times length times stories. The constructor picks the shape with the requested ID from the
 * passed list, or a blank one, and fills the editors. Each edit recalculates the total and enables
 * Save only when all three inputs are positive. Saving writes a new ShapeViewModel through
 * ShapeViewService, then asks the owning calculatorMain to reload before the dialog closes.
 */
using System.Collections.Generic;
using System.Linq;
using BLL.Services;
using BLL.ViewModel;
using DevExpress.Xpf.Editors;
using System.Windows;
using System;

namespace garvoBex.Assessment
{
    /// <summary>
    /// Interaction logic for RectShapeCalc.xaml
    /// </summary>
    public partial class RectShapeCalc : Window
    {
        private readonly ShapeViewService _shapeService = new ShapeViewService();
        /// <summary>
        /// Replaced by the caller's list in the constructor and used only to find the shape being
        /// edited.
        /// </summary>
        private List<ShapeViewModel> rShapeList = new List<ShapeViewModel>();
        private ShapeViewModel rShape;
        private int selectedId;
        private string _PropertyID;

        public RectShapeCalc(List<ShapeViewModel> manualShapeList, string PropertyID, string selectedId = "0")
        {
            InitializeComponent();

            rShapeList = manualShapeList;
            // Non-numeric text throws here. The default "0" finds no shape unless one has ShapeID
            // 0, so it yields a new blank shape.
            this.selectedId = Convert.ToInt32(selectedId);

            rShape = rShapeList.FirstOrDefault(s => s.ShapeID == this.selectedId) ?? new ShapeViewModel();

            _PropertyID = PropertyID;

            tmeasure1.EditValue = rShape.WidthA;
            tmeasure2.EditValue = rShape.LengthA;
            tStories1.EditValue = rShape.StoriesA;

            textBoxTotal.Text = rShape.TotalSqFt.ToString();
            textBoxDesc.Text = rShape.DescriptionA;

            btnSave.IsEnabled = false;
            textBoxTotal.IsReadOnly = true;

            decimal? measure1 = (!string.IsNullOrEmpty(tmeasure1.Text)) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?)null;
            decimal? measure2 = (!string.IsNullOrEmpty(tmeasure2.Text)) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?)null;
            int? stories1 = (!string.IsNullOrEmpty(tStories1.Text)) ? Convert.ToInt32(tStories1.EditValue) : (int?)null;
            // Repeats the Save-enable rule of textbox_EditValueChanged, so an existing shape with
            // positive values can be saved without edits; a null operand makes the comparison
            // false.
            if (measure1 > 0 && measure2 > 0 && stories1 > 0)
            {
                btnSave.IsEnabled = true;
            }
            else
            {
                btnSave.IsEnabled = false;
            }
        }

        public void SaveData()
        {
            // Values are read back from the editors rather than from rShape, and TotalSqFt comes
            // from the read-only total box that textbox_EditValueChanged fills.
            var Shape = new ShapeViewModel
            {
                PropertyID = new Guid(_PropertyID),
                //handles association if not a new record
                ShapeID = rShape.ShapeID,
                TotalSqFt = (!string.IsNullOrEmpty(textBoxTotal.Text)) ? Convert.ToDecimal(textBoxTotal.Text) : (decimal?) null,
                ShapeType = "r",
                WidthA = (!string.IsNullOrEmpty(tmeasure1.Text)) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?)null,
                LengthA = (!string.IsNullOrEmpty(tmeasure2.Text)) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?)null,
                StoriesA = (!string.IsNullOrEmpty(tStories1.Text)) ? Convert.ToInt32(tStories1.EditValue) : (int?)null,
                DescriptionA = textBoxDesc.Text
            };

            _shapeService.SaveShape(Shape);
        }

        private void ReloadMain()
        {
            // Owner must be a calculatorMain, or this cast throws.
            var main = (calculatorMain)Owner;
            main.LoadData();
        }

        private void bSave_Click(object sender, RoutedEventArgs e)
        {
            // Saving before ReloadMain lets the owner's LoadData pick up the stored shape.
            SaveData();
            ReloadMain();
            this.Close();
        }

        private void bClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void textbox_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            decimal? measure1 = (!string.IsNullOrEmpty(tmeasure1.Text)) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?)null;
            decimal? measure2 = (!string.IsNullOrEmpty(tmeasure2.Text)) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?)null;
            int? stories1 = (!string.IsNullOrEmpty(tStories1.Text)) ? Convert.ToInt32(tStories1.EditValue) : (int?)null;
            // Lifted arithmetic makes total and grandTotal null when any field is empty. For
            // example, width 20, length 30 and 2 stories give 600, then 1200.
            decimal? total = measure1 * measure2;
            decimal? grandTotal = total * stories1;

            // Negative entries are cleared, but the values computed above are still the negative
            // ones, so the check below disables Save and blanks the total for this change.
            if (measure1 < 0)
            {
                tmeasure1.Clear();
            }

            if (measure2 < 0)
            {
                tmeasure2.Clear();
            }

            if (stories1 < 0)
            {
                tStories1.Clear();
            }

            if (measure1 > 0 && measure2 > 0 && stories1 > 0)
            {
                btnSave.IsEnabled = true;
                textBoxTotal.Text = grandTotal == null ? "" : grandTotal.ToString();
            }
            else
            {
                btnSave.IsEnabled = false;
                textBoxTotal.Text = "";
            }
        }
    }
}
