/*
 * Dialog for entering a U-shaped area: seven measurement editors, three story counts and three
 * descriptions, with a read-only total. The constructor loads a shape from the supplied list by
 * ID, or a blank one, into the editors. On each edit, textBox_EditValueChanged re-reads every
 * editor, rejects widths that cannot form the shape, enables or disables length editors, computes
 * the total and decides whether Save is allowed. The LostKeyboardFocus handlers add per-editor
 * range checks by clearing the offending editor. Save builds a new ShapeViewModel from the
 * editors, hands it to ShapeViewService, reloads the owning calculatorMain and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BLL.ViewModel;
using DevExpress.Xpf.Editors;
using BLL.Services;

namespace garvoBex.Assessment
{
    public partial class UShapeCalc : Window
    {
        /// <summary>
        /// Service that persists the finished shape; only SaveData uses it.
        /// </summary>
        private readonly ShapeViewService _shapeService = new ShapeViewService();
        /// <summary>
        /// Shape being edited: the list entry whose ShapeID matches selectedId, or a new
        /// ShapeViewModel when none matches. SaveData takes only its ShapeID from it.
        /// </summary>
        private ShapeViewModel uShape;
        /// <summary>
        /// Caller's list, held by reference rather than copied; it is searched once, in the
        /// constructor.
        /// </summary>
        private List<ShapeViewModel> uShapeList = new List<ShapeViewModel>();
        private int selectedId = 0;
        /// <summary>
        /// Property key kept as text and parsed to a Guid only in SaveData, so a malformed value
        /// fails at save time rather than when the window opens.
        /// </summary>
        private string _PropertyID;

        /// <summary>
        /// selectedId must be numeric text, since Convert.ToInt32 throws FormatException otherwise.
        /// The default "0" picks a shape with ShapeID 0 if the list has one, else a blank shape.
        /// manualShapeList must not be null, because Where throws ArgumentNullException on a null
        /// source.
        /// </summary>
        public UShapeCalc(List<ShapeViewModel> manualShapeList, string PropertyID, string selectedId = "0")
        {
            InitializeComponent();
            uShapeList = manualShapeList;
            this.selectedId = Convert.ToInt32(selectedId);
            uShape = uShapeList.Where(s => s.ShapeID == this.selectedId).FirstOrDefault() ?? new ShapeViewModel();
            _PropertyID = PropertyID;

            // The stored total is shown as is, not recomputed; a null TotalSqFt shows as an empty
            // string, because Nullable ToString returns empty when there is no value.
            total.Text = uShape.TotalSqFt.ToString();

            // Editor-to-field mapping used throughout: tmeasure1 WidthC (width1), tmeasure2
            // LengthA (length1), tmeasure3 WidthB (width2), tmeasure4 LengthB (length2), tmeasure5
            // WidthA (width3), tmeasure6 LengthD (length3), tmeasure7 LengthC (length4). SaveData
            // writes them back the same way.
            tmeasure1.EditValue = uShape.WidthC;
            tmeasure2.EditValue = uShape.LengthA;
            tmeasure3.EditValue = uShape.WidthB;
            tmeasure4.EditValue = uShape.LengthB;
            tmeasure5.EditValue = uShape.WidthA;
            tmeasure6.EditValue = uShape.LengthD;
            tmeasure7.EditValue = uShape.LengthC;

            tStories1.EditValue = uShape.StoriesA;
            tStories2.EditValue = uShape.StoriesB;
            tStories3.EditValue = uShape.StoriesC;

            lDesc.Text = uShape.DescriptionA;
            mDesc.Text = uShape.DescriptionB;
            rDesc.Text = uShape.DescriptionC;

            // Save starts disabled and is enabled below only if the loaded values pass the mask
            // test; the total is read-only because the event handler computes it.
            bSave.IsEnabled = false;
            total.IsReadOnly = true;

            // An editor with empty text becomes null, which makes later comparisons such as
            // length1 > 0 false, so a blank field leaves its bit unset.
            decimal? width1 = !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?)null;
            decimal? length1 = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?)null;
            decimal? width2 = !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?)null;
            decimal? length2 = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?)null;
            decimal? width3 = !string.IsNullOrEmpty(tmeasure5.Text) ? Convert.ToDecimal(tmeasure5.EditValue) : (decimal?)null;
            decimal? length3 = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?)null;
            decimal? length4 = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?)null;

            int? story1 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?)null;
            int? story2 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?)null;
            int? story3 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?)null;

            // Bit mask of which inputs are positive: lengths use 1, 2, 4 and 8, stories 16, 32 and
            // 64, widths 128, 256 and 512, so all ten together give 1023.
            int checkInt = 0;

            if (length1 > 0) checkInt += 1;
            if (length2 > 0) checkInt += 2;
            if (length4 > 0) checkInt += 4;
            if (length3 > 0) checkInt += 8;

            if (story1 > 0) checkInt += 16;
            if (story2 > 0) checkInt += 32;
            if (story3 > 0) checkInt += 64;

            if (width3 > 0) checkInt += 128;
            if (width2 > 0) checkInt += 256;
            if (width1 > 0) checkInt += 512;

            // The accepted masks are 1023 minus one length bit: 1015 lacks length3, 1019 lacks
            // length4, 1021 lacks length2, 1022 lacks length1. Save is thus enabled only when all
            // three widths and all three story counts are positive and exactly three of the four
            // lengths are. The same test ends textBox_EditValueChanged.
            if (checkInt == 1015 || checkInt == 1019 || checkInt == 1021 || checkInt == 1022)
            {
                bSave.IsEnabled = true;
            }
            else
            {
                bSave.IsEnabled = false;
            }
        }

        /// <summary>
        /// Builds a fresh ShapeViewModel from the current editor contents rather than updating
        /// uShape; from uShape only the ShapeID is carried over.
        /// </summary>
        public void SaveData()
        {
            ShapeViewModel shape = new ShapeViewModel();
            // new Guid throws FormatException when _PropertyID is not valid Guid text; SaveShape
            // is then never reached and bSave_Click neither reloads nor closes.
            shape.PropertyID = new Guid(_PropertyID);
            shape.ShapeID = uShape.ShapeID;
            // Convert.ToDecimal parses the total with the current culture's number format; an
            // empty total is stored as null.
            shape.TotalSqFt = !string.IsNullOrEmpty(total.Text) ? Convert.ToDecimal(total.Text) : (decimal?)null;
            shape.ShapeType = "u";
            shape.WidthC = !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?)null;
            shape.LengthA = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?)null;
            shape.WidthB = !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?)null;
            shape.LengthB = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?)null;
            shape.WidthA = !string.IsNullOrEmpty(tmeasure5.Text) ? Convert.ToDecimal(tmeasure5.EditValue) : (decimal?)null;
            shape.LengthD = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?)null;
            shape.LengthC = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?)null;

            shape.StoriesA = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?)null;
            shape.StoriesB = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?)null;
            shape.StoriesC = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?)null;
            shape.DescriptionA = lDesc.Text;
            shape.DescriptionB = mDesc.Text;
            shape.DescriptionC = rDesc.Text;

            _shapeService.SaveShape(shape);

        }

        /// <summary>
        /// Owner must be a calculatorMain: another owner type throws InvalidCastException, and no
        /// owner throws NullReferenceException when LoadData is called on null.
        /// </summary>
        private void ReloadMain()
        {
            ((calculatorMain)Owner).LoadData();
        }

        /// <summary>
        /// Order matters: the owner reloads only after SaveData has handed the shape to the
        /// service, and the window closes last. If either earlier call throws, the window stays
        /// open.
        /// </summary>
        private void bSave_Click(object sender, RoutedEventArgs e)
        {
            SaveData();
            ReloadMain();
            Close();
        }

        private void bClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs on edits of the editors wired to it and recomputes everything from the editors'
        /// current text, keeping no state between calls.
        /// </summary>
        private void textBox_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            TextEdit textBox = (TextEdit)sender;

            decimal? width1 = !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?)null;
            decimal? length1 = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?)null;
            decimal? width2 = !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?)null;
            decimal? length2 = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?)null;
            decimal? width3 = !string.IsNullOrEmpty(tmeasure5.Text) ? Convert.ToDecimal(tmeasure5.EditValue) : (decimal?)null;
            decimal? length3 = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?)null;
            decimal? length4 = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?)null;

            int? story1 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?)null;
            int? story2 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?)null;
            int? story3 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?)null;

            // Width rejection applies only to the editor being typed in: while it lacks keyboard
            // focus, for example when its value is set in code, the edit is not rejected here.
            if (textBox.Name.Equals("tmeasure5") && tmeasure5.IsKeyboardFocusWithin)
            {
                // The outer width width1 must exceed width3 alone and width3 + width2 together.
                // Example: width1 50, width2 10; typing 45 gives 45 + 10 = 55 >= 50 and clears
                // tmeasure5, while 35 gives 45 and is kept.
                if ((width1 > 0 && width1 <= width3) || (width1 > 0 && width2 > 0 && width1 <= width3 + width2))
                {
                    tmeasure5.Clear();
                    // Re-read the cleared editor so the calculation below uses the cleared value
                    // instead of the rejected one.
                    width3 = Convert.ToDecimal(tmeasure5.EditValue);
                }
            }
            else if (textBox.Name.Equals("tmeasure3") && tmeasure3.IsKeyboardFocusWithin)
            {
                // Mirror of the tmeasure5 check for width2. With width3 blank the sum is null and
                // that half of the test is false, so only width1 <= width2 can clear it.
                if ((width1 > 0 && width1 <= width2) || (width1 > 0 && width3 > 0 && width1 <= width3 + width2))
                {
                    tmeasure3.Clear();
                    width2 = Convert.ToDecimal(tmeasure3.EditValue);
                }
            }

            // Length-only mask with the constructor's bits: 1 length1, 2 length2, 4 length4, 8
            // length3.
            int checkInt = 0;

            if (length1 > 0) checkInt += 1;
            if (length2 > 0) checkInt += 2;
            if (length4 > 0) checkInt += 4;
            if (length3 > 0) checkInt += 8;

            // With exactly three lengths present, the editor of the missing one is disabled: 7
            // disables tmeasure6 (length3), 11 tmeasure7 (length4), 13 tmeasure4 (length2), 14
            // tmeasure2 (length1). Mask 15 leaves enabled states as they are; any other mask
            // re-enables all four.
            if (checkInt == 7)
            {
                tmeasure6.IsEnabled = false;
                tmeasure7.IsEnabled = true;
                tmeasure4.IsEnabled = true;
                tmeasure2.IsEnabled = true;
            }
            else if (checkInt == 11)
            {
                tmeasure6.IsEnabled = true;
                tmeasure7.IsEnabled = false;
                tmeasure4.IsEnabled = true;
                tmeasure2.IsEnabled = true;
            }
            else if (checkInt == 13)
            {
                tmeasure6.IsEnabled = true;
                tmeasure7.IsEnabled = true;
                tmeasure4.IsEnabled = false;
                tmeasure2.IsEnabled = true;
            }
            else if (checkInt == 14)
            {
                tmeasure6.IsEnabled = true;
                tmeasure7.IsEnabled = true;
                tmeasure4.IsEnabled = true;
                tmeasure2.IsEnabled = false;
            }
            else if (checkInt == 15)
            {
                // With all four lengths given they must agree: length1 - length2 must equal
                // length3 - length4, else tmeasure2 is cleared. Example: 30 - 20 = 10 and 25 - 15
                // = 10 is kept; 25 - 14 = 11 clears length1.
                if ((length1 - length2) != (length3 - length4))
                {
                    tmeasure2.Clear();
                }
            }
            else
            {
                tmeasure6.IsEnabled = true;
                tmeasure7.IsEnabled = true;
                tmeasure4.IsEnabled = true;
                tmeasure2.IsEnabled = true;
            }

            decimal multTemp1 = 0;

            // Left arm length: length1 when present, else derived from the other three. Example:
            // length3 25, length4 15, length2 20 gives 25 - (15 - 20) = 30. A null operand makes
            // the result null, which Convert.ToDecimal turns into 0.
            if (length1 > 0)
            {
                multTemp1 = Convert.ToDecimal(length1);
            }
            else
            {
                multTemp1 = Convert.ToDecimal(length3 - (length4 - length2));
            }

            // Left arm area: width3 times arm length times story1; a blank width3 or story1
            // converts to 0 and zeroes this term.
            decimal multTemp1Total = ((Convert.ToDecimal(width3)) * multTemp1) * Convert.ToDecimal(story1);

            decimal multTemp2 = 0;

            // Right arm length, the mirror of multTemp1: length3 when present, else length1 -
            // (length2 - length4), e.g. 30 - (20 - 15) = 25.
            if (length3 > 0)
            {
                multTemp2 = Convert.ToDecimal(length3);
            }
            else
            {
                multTemp2 = Convert.ToDecimal(length1 - (length2 - length4));
            }

            // Right arm area uses width2 and story3.
            decimal multTemp2Total = (Convert.ToDecimal(width2) * multTemp2) * Convert.ToDecimal(story3);

            decimal subTemp = 0;

            // Depth of the middle part: length1 - length2 when both are positive, else length3 -
            // length4 when both are, else 0. Example: 30 - 20 = 10.
            if (length1 > 0 && length2 > 0)
            {
                subTemp = (Convert.ToDecimal(length1) - Convert.ToDecimal(length2));
            }
            else if(length3 > 0 && length4 > 0)
            {
                subTemp = (Convert.ToDecimal(length3) - Convert.ToDecimal(length4));
            }

            // Negative entries are cleared here, after the terms above were computed from them;
            // the locals keep the negative values, so the mask below leaves their bits unset and
            // the total stays blank on this pass.
            if (width1 < 0)
            {
                tmeasure1.Clear();
            }

            if (length1 < 0)
            {
                tmeasure2.Clear();
            }

            if (width2 < 0)
            {
                tmeasure3.Clear();
            }

            if (length2 < 0)
            {
                tmeasure4.Clear();
            }

            if (width3 < 0)
            {
                tmeasure5.Clear();
            }

            if (length3 < 0)
            {
                tmeasure6.Clear();
            }

            if (length4 < 0)
            {
                tmeasure7.Clear();
            }

            if (story1 < 0)
            {
                tStories1.Clear();
            }

            if (story2 < 0)
            {
                tStories2.Clear();
            }

            if (story3 < 0)
            {
                tStories3.Clear();
            }

            // Middle part: the width left between the arms, width1 - (width3 + width2), times
            // subTemp times story2. Example: (50 - (15 + 10)) * 10 * 1 = 250.
            decimal multTemp3Total = (Convert.ToDecimal(width1 - (width3 + width2)) * subTemp) * Convert.ToDecimal(story2);

            int checkInt2 = 0;

            if (length1 > 0) checkInt2 += 1;
            if (length2 > 0) checkInt2 += 2;
            if (length4 > 0) checkInt2 += 4;
            if (length3 > 0) checkInt2 += 8;

            if (story1 > 0) checkInt2 += 16;
            if (story2 > 0) checkInt2 += 32;
            if (story3 > 0) checkInt2 += 64;

            if (width3 > 0) checkInt2 += 128;
            if (width2 > 0) checkInt2 += 256;
            if (width1 > 0) checkInt2 += 512;

            // Same acceptance test as the constructor, here also deciding whether the total is
            // shown. Example: width1 50, width2 10, width3 15, length1 30, length2 20, length4 15,
            // length3 blank, all stories 1 gives mask 1015 and total 15 * 30 + 250 + 10 * 25 =
            // 950.
            if (checkInt2 == 1015 || checkInt2 == 1019 || checkInt2 == 1021 || checkInt2 == 1022)
            {
                bSave.IsEnabled = true;
                total.Text = (multTemp1Total + multTemp3Total + multTemp2Total).ToString();
            }
            else
            {
                bSave.IsEnabled = false;
                total.Text = "";
            }
        }

        /// <summary>
        /// Checks width1 when a sender named tmeasure1 loses focus: it must exceed each of width3
        /// and width2 that is positive, and their sum when both are, else the editor is cleared.
        /// </summary>
        private void tmeasure1_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {

            TextEdit textBox = (TextEdit)sender;

            decimal? width1 = !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?)null;
            decimal? length1 = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?)null;
            decimal? width2 = !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?)null;
            decimal? length2 = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?)null;
            decimal? width3 = !string.IsNullOrEmpty(tmeasure5.Text) ? Convert.ToDecimal(tmeasure5.EditValue) : (decimal?)null;
            decimal? length3 = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?)null;
            decimal? length4 = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?)null;

            int? story1 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?)null;
            int? story2 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?)null;
            int? story3 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?)null;

            if (textBox.Name.Equals("tmeasure1"))
            {
                width1 = Convert.ToDecimal(tmeasure1.EditValue);
                // Example: width3 15, width2 10; width1 25 is cleared because 25 <= 15 + 10, while
                // 26 is kept.
                if ((width3 > 0 && width1 <= width3) || (width2 > 0 && width1 <= width2) || (width3 > 0 && width2 > 0 && width1 <= width3 + width2))
                {
                    tmeasure1.Clear();
                    width1 = Convert.ToDecimal(tmeasure1.EditValue);
                }
            }
        }

        /// <summary>
        /// When tmeasure2 (length1) loses focus it is cleared if not longer than a positive
        /// length2, or else if shorter than length3 - length4. Example: length3 25, length4 15
        /// needs length1 &gt;= 10, so 8 is cleared. A null operand makes a comparison false and
        /// keeps the value.
        /// </summary>
        private void tmeasure2_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {

            TextEdit textBox = (TextEdit)sender;

            decimal? width1 = !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?)null;
            decimal? length1 = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?)null;
            decimal? width2 = !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?)null;
            decimal? length2 = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?)null;
            decimal? width3 = !string.IsNullOrEmpty(tmeasure5.Text) ? Convert.ToDecimal(tmeasure5.EditValue) : (decimal?)null;
            decimal? length3 = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?)null;
            decimal? length4 = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?)null;

            int? story1 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?)null;
            int? story2 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?)null;
            int? story3 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?)null;

            if (length2 > 0 && length1 <= length2)
            {
                tmeasure2.Clear();
                length1 = Convert.ToDecimal(tmeasure2.EditValue);
            }
            else if (length1 < length3 - length4)
            {
                tmeasure2.Clear();
                length1 = Convert.ToDecimal(tmeasure2.EditValue);
            }
        }

        /// <summary>
        /// When tmeasure4 (length2) loses focus it is cleared if a positive length1 is not longer
        /// than it; e.g. length1 30 clears a length2 of 30 or more.
        /// </summary>
        private void tmeasure4_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {

            TextEdit textBox = (TextEdit)sender;

            decimal? width1 = !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?)null;
            decimal? length1 = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?)null;
            decimal? width2 = !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?)null;
            decimal? length2 = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?)null;
            decimal? width3 = !string.IsNullOrEmpty(tmeasure5.Text) ? Convert.ToDecimal(tmeasure5.EditValue) : (decimal?)null;
            decimal? length3 = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?)null;
            decimal? length4 = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?)null;

            int? story1 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?)null;
            int? story2 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?)null;
            int? story3 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?)null;

            if (length1 > 0)
            {
                if (length1 <= length2)
                {
                    tmeasure4.Clear();
                    length1 = Convert.ToDecimal(tmeasure4.EditValue);
                }
            }
        }

        /// <summary>
        /// When tmeasure7 (length4) loses focus it is cleared if a positive length3 is not longer
        /// than it, the mirror of the tmeasure4 check.
        /// </summary>
        private void tmeasure7_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {

            TextEdit textBox = (TextEdit)sender;

            decimal? width1 = !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?)null;
            decimal? length1 = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?)null;
            decimal? width2 = !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?)null;
            decimal? length2 = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?)null;
            decimal? width3 = !string.IsNullOrEmpty(tmeasure5.Text) ? Convert.ToDecimal(tmeasure5.EditValue) : (decimal?)null;
            decimal? length3 = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?)null;
            decimal? length4 = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?)null;

            int? story1 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?)null;
            int? story2 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?)null;
            int? story3 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?)null;

            if (length3 > 0)
            {
                if (length3 <= length4)
                {
                    tmeasure7.Clear();
                    Convert.ToDecimal(tmeasure7.EditValue);
                }
            }
        }

        /// <summary>
        /// Mirror of the tmeasure2 check for tmeasure6 (length3): cleared if not longer than a
        /// positive length4, or else if shorter than length1 - length2. Example: length1 30,
        /// length2 20 needs length3 &gt;= 10.
        /// </summary>
        private void tmeasure6_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {

            TextEdit textBox = (TextEdit)sender;

            decimal? width1 = !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?)null;
            decimal? length1 = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?)null;
            decimal? width2 = !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?)null;
            decimal? length2 = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?)null;
            decimal? width3 = !string.IsNullOrEmpty(tmeasure5.Text) ? Convert.ToDecimal(tmeasure5.EditValue) : (decimal?)null;
            decimal? length3 = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?)null;
            decimal? length4 = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?)null;

            int? story1 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?)null;
            int? story2 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?)null;
            int? story3 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?)null;

            if (length4 > 0 && length3 <= length4)
            {
                tmeasure6.Clear();
                length3 = Convert.ToDecimal(tmeasure6.EditValue);
            }
            else if (length3 < (length1 - length2))
            {
                tmeasure6.Clear();
                length3 = Convert.ToDecimal(tmeasure6.EditValue);
            }
        }
    }
}
