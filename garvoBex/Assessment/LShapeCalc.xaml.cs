/*
 * Dialog for entering an L-shaped area as two rectangles, keeping part widths and lengths in step
 * with their totals and computing the square footage. The constructor picks the edited shape from
 * the passed list by id, fills the DevExpress editors from it, and enables Save only when all
 * eight numeric inputs are positive. textBox_EditValueChanged re-reads every editor on each
 * change, splits a typed total across its two parts, clears negative entries and rewrites the
 * total. The LostKeyboardFocus handlers keep tmeasure4 equal to tmeasure1 plus tmeasure2 and
 * tmeasure3 equal to tmeasure5 plus tmeasure6. No values are cached between calls; the editors
 * themselves are the shared state, and Save builds a new model from them, hands it to the service,
 * asks the owner window to reload and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BLL.ViewModel;
using BLL.Services;
using DevExpress.Xpf.Editors;

namespace garvoBex.Assessment
{
    /// <summary>
    /// Interaction logic for LShapeCalc.xaml
    /// </summary>
    public partial class LShapeCalc : Window
    {
        /// <summary>
        /// Receives the model built in SaveData; the window creates its own instance.
        /// </summary>
        private ShapeViewService _shapeService = new ShapeViewService();

        /// <summary>
        /// Shape being edited: the list entry whose ShapeID matches the selected id, or a blank
        /// ShapeViewModel when none matches. SaveData takes only its ShapeID and builds everything
        /// else from the editors.
        /// </summary>
        private ShapeViewModel lShape;

        private int selectedId;

        /// <summary>
        /// The constructor replaces this initial empty list with the caller's list.
        /// </summary>
        private List<ShapeViewModel> lShapeList = new List<ShapeViewModel>();

        /// <summary>
        /// Kept as text and parsed into a Guid only in SaveData, so a string that is not a valid
        /// GUID throws a FormatException at save time, not at construction.
        /// </summary>
        private string _PropertyID;

        public LShapeCalc(List<ShapeViewModel> manualShapeList, string PropertyID, string selectedId = "0")
        {
            InitializeComponent();
            lShapeList = manualShapeList;
            // Convert.ToInt32 throws a FormatException for non-numeric text. The default "0"
            // matches a shape only if one in the list has ShapeID 0; otherwise a blank shape is
            // edited.
            this.selectedId = Convert.ToInt32(selectedId);

            lShape = lShapeList.FirstOrDefault(s => s.ShapeID == this.selectedId) ?? new ShapeViewModel();
            _PropertyID = PropertyID;

            total.Text = lShape.TotalSqFt.ToString();
            tmeasure1.EditValue = lShape.WidthA;
            tmeasure2.EditValue = lShape.WidthB;
            tmeasure3.EditValue = lShape.LengthA;
            tmeasure4.EditValue = lShape.WidthC;
            tmeasure5.EditValue = lShape.LengthB;
            tmeasure6.EditValue = lShape.LengthC;
            tStories1.EditValue = lShape.StoriesA;
            tStories2.EditValue = lShape.StoriesB;
            lDesc.Text = lShape.DescriptionA;
            rDesc.Text = lShape.DescriptionB;

            bSave.IsEnabled = false;
            total.IsReadOnly = true;

            // An editor with empty text reads as null, so a blank field fails every > 0 test below
            // instead of counting as zero.
            decimal? tm1 = string.IsNullOrEmpty(tmeasure1.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure1.EditValue);
            decimal? tm3 = string.IsNullOrEmpty(tmeasure3.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure3.EditValue);
            int? tS1 = string.IsNullOrEmpty(tStories1.Text) ? null : (int?)Convert.ToInt32(tStories1.EditValue);

            decimal? tm2 = string.IsNullOrEmpty(tmeasure2.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure2.EditValue);
            decimal? tm5 = string.IsNullOrEmpty(tmeasure5.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure5.EditValue);
            int? tS2 = string.IsNullOrEmpty(tStories2.Text) ? null : (int?)Convert.ToInt32(tStories2.EditValue);

            decimal? tm4 = string.IsNullOrEmpty(tmeasure4.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure4.EditValue);
            decimal? tm6 = string.IsNullOrEmpty(tmeasure6.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure6.EditValue);

            // Same eight-positive rule as at the end of textBox_EditValueChanged. A lifted
            // comparison against null yields false, so any blank field keeps Save disabled.
            if (tm1 > 0 & tm2 > 0
                & tm3 > 0 & tm4 > 0
                & tm5 > 0 & tm6 > 0
                & tS1 > 0 & tS2 > 0)
            {
                bSave.IsEnabled = true;
            }
            else
            {
                bSave.IsEnabled = false;
            }
        }

        private void bSave_Click(object sender, RoutedEventArgs e)
        {
            // Saving comes first so the owner's LoadData runs only after the shape has been handed
            // to the service.
            SaveData();
            ReloadMain();
            Close();
        }

        private void bClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }



        /// <summary>
        /// Builds a new model from the editors rather than changing lShape. Empty editors become
        /// null, and TotalSqFt is parsed from the total text, which the change handler fills only
        /// when all inputs are positive and blanks otherwise.
        /// </summary>
        public void SaveData()
        {
            // Editor mapping: tmeasure1 WidthA, tmeasure2 WidthB, tmeasure3 LengthA, tmeasure4
            // WidthC, tmeasure5 LengthB, tmeasure6 LengthC, with ShapeType fixed to "l".
            ShapeViewModel lShapeView = new ShapeViewModel
            {
                PropertyID = new Guid(_PropertyID),
                ShapeID = lShape.ShapeID,
                TotalSqFt = string.IsNullOrEmpty(total.Text) ? null : (decimal?)Convert.ToDecimal(total.Text),
                ShapeType = "l",
                WidthA = string.IsNullOrEmpty(tmeasure1.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure1.EditValue),
                WidthB = string.IsNullOrEmpty(tmeasure2.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure2.EditValue),
                LengthA = string.IsNullOrEmpty(tmeasure3.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure3.EditValue),
                WidthC = string.IsNullOrEmpty(tmeasure4.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure4.EditValue),
                LengthB = string.IsNullOrEmpty(tmeasure5.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure5.EditValue),
                LengthC = string.IsNullOrEmpty(tmeasure6.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure6.EditValue),
                StoriesA = string.IsNullOrEmpty(tStories1.Text) ? null : (int?)Convert.ToInt32(tStories1.EditValue),
                StoriesB = string.IsNullOrEmpty(tStories2.Text) ? null : (int?)Convert.ToInt32(tStories2.EditValue),
                DescriptionA = lDesc.Text,
                DescriptionB = rDesc.Text
            };
            _shapeService.SaveShape(lShapeView);
        }

        private void ReloadMain()
        {
            // Requires Owner to be a calculatorMain window: a different owner type makes the cast
            // throw, and a null owner fails on the LoadData call.
            calculatorMain tMainwindow = (calculatorMain)this.Owner;
            tMainwindow.LoadData();
        }

        /// <summary>
        /// Shared change handler. The only condition on the sender is that it be a TextEdit. Locals
        /// are read before any editor is rewritten and updated by hand after each write, so the
        /// total below uses the derived values.
        /// </summary>
        private void textBox_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            TextEdit tb = (TextEdit)sender;

            decimal? tm1 = string.IsNullOrEmpty(tmeasure1.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure1.EditValue);
            decimal? tm3 = string.IsNullOrEmpty(tmeasure3.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure3.EditValue);
            int? tS1 = string.IsNullOrEmpty(tStories1.Text) ? null : (int?)Convert.ToInt32(tStories1.EditValue);

            decimal? tm2 = string.IsNullOrEmpty(tmeasure2.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure2.EditValue);
            decimal? tm5 = string.IsNullOrEmpty(tmeasure5.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure5.EditValue);
            int? tS2 = string.IsNullOrEmpty(tStories2.Text) ? null : (int?)Convert.ToInt32(tStories2.EditValue);

            decimal? tm4 = string.IsNullOrEmpty(tmeasure4.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure4.EditValue);
            decimal? tm6 = string.IsNullOrEmpty(tmeasure6.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure6.EditValue);

            #region calc incomplete values based on the value entered, if all values are empty no auto calc.
            // Runs only when the sender's name contains "4" and the sender holds keyboard focus,
            // so editors whose value is set in this block do not start their own split. It divides
            // tmeasure4 into tmeasure1 and tmeasure2.
            if (tb.Name.Contains("4") && tb.IsKeyboardFocusWithin)
            {
                //tmeasure1 and tmeasure2 clear and calculated value was entered..recalculate
                if (tm4 == 0)
                {
                    // A zero total clears both parts. They are then read back through
                    // Convert.ToDecimal, which turns a null value into 0, so the tests below see
                    // them as not positive.
                    this.tmeasure1.Clear();
                    this.tmeasure2.Clear();

                    tm1 = Convert.ToDecimal(this.tmeasure1.EditValue);
                    tm2 = Convert.ToDecimal(this.tmeasure2.EditValue);
                }
                if (tm1 > 0 && tm2 > 0)
                {
                    // If both parts are set but do not add up to the new total, both are cleared
                    // and nothing is derived. For example, 10 and 20 against a total of 40 leaves
                    // both blank.
                    if ((tm1 + tm2) != tm4)
                    {
                        this.tmeasure1.Clear();
                        this.tmeasure2.Clear();

                        tm1 = Convert.ToDecimal(this.tmeasure1.EditValue);
                        tm2 = Convert.ToDecimal(this.tmeasure2.EditValue);
                    }
                }
                // With one part known, the other becomes the rounded difference. For a total of 30
                // and tmeasure1 of 12, tmeasure2 becomes 18, and the next block rewrites tmeasure1
                // as 30 - 18 = 12. Math.Round on a decimal rounds to a whole number, with
                // midpoints going to even, so 12.5 becomes 12.
                if (tm1 > 0)
                {
                    this.tmeasure2.EditValue = Math.Round(Convert.ToDecimal(tm4 - tm1));
                    tm2 = Convert.ToDecimal(this.tmeasure2.EditValue);
                }
                if (tm2 > 0)
                {
                    this.tmeasure1.EditValue = Math.Round(Convert.ToDecimal(tm4 - tm2));
                    tm1 = Convert.ToDecimal(this.tmeasure1.EditValue);
                }

            }
            // Mirror of the block above for names containing "3": tmeasure3 is split into
            // tmeasure6 and tmeasure5 by the same clear, check and difference steps.
            if (tb.Name.Contains("3") && tb.IsKeyboardFocusWithin)
            {
                //tmeasure6 and tmeasure5 clear and calculated value was entered..recalculate
                if (tm3 == 0)
                {
                    this.tmeasure6.Clear();
                    this.tmeasure5.Clear();

                    tm6 = Convert.ToDecimal(this.tmeasure6.EditValue);
                    tm5 = Convert.ToDecimal(this.tmeasure5.EditValue);
                }
                if (tm6 > 0 && tm5 > 0)
                {
                    if ((tm6 + tm5) != tm3)
                    {
                        this.tmeasure6.Clear();
                        this.tmeasure5.Clear();

                        tm6 = Convert.ToDecimal(this.tmeasure6.EditValue);
                        tm5 = Convert.ToDecimal(this.tmeasure5.EditValue);
                    }
                }
                if (tm6 > 0)
                {
                    this.tmeasure5.EditValue = Math.Round(Convert.ToDecimal(tm3 - tm6));
                    tm5 = Convert.ToDecimal(this.tmeasure5.EditValue);
                }
                if (tm5 > 0)
                {
                    this.tmeasure6.EditValue = Math.Round(Convert.ToDecimal(tm3 - tm5));
                    tm6 = Convert.ToDecimal(this.tmeasure6.EditValue);
                }

            }
            #endregion

            #region make sure nothing can be negative,numeric only
            // Negative entries are cleared, but the locals keep the negative value. The final
            // check therefore still fails on this pass, which disables Save and blanks the total.
            if (tm1 < 0)
                tmeasure1.Clear();
            if (tm2 < 0)
                tmeasure2.Clear();
            if (tm4 < 0)
                tmeasure4.Clear();
            if (tm3 < 0)
                tmeasure3.Clear();
            if (tm5 < 0)
                tmeasure5.Clear();
            if (tm6 < 0)
                tmeasure6.Clear();
            if (tS1 < 0)
                tStories1.Clear();
            if (tS2 < 0)
                tStories2.Clear();
            #endregion

            // Area is width times length times stories for each rectangle. Convert.ToDecimal turns
            // a null product into 0. Example: 10 × 20 × 2 = 400 and 15 × 12 × 1 = 180, so the
            // total shows 580.
            decimal lTm = Convert.ToDecimal(tm1 * tm3) * Convert.ToDecimal(tS1);
            decimal rTm = Convert.ToDecimal(tm2 * tm5) * Convert.ToDecimal(tS2);

            // tmeasure4 and tmeasure6 must also be positive, even though neither enters the total.
            if (tm1 > 0 && tm2 > 0 && tm4 > 0 && tm3 > 0 && tm5 > 0 && tm6 > 0 & tS1 > 0 && tS2 > 0)
            {
                bSave.IsEnabled = true;
                total.Text = (lTm + rTm).ToString();
            }
            else
            {
                bSave.IsEnabled = false;
                total.Text = "";
            }
        }

        /// <summary>
        /// Runs the same split as the "3" branch of the change handler, but whenever tmeasure3
        /// loses focus, with no focus test. The stories values are read but do not affect the
        /// result.
        /// </summary>
        private void tmeasure3_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextEdit teBase = (TextEdit)sender;

            decimal? tm1 = string.IsNullOrEmpty(tmeasure1.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure1.EditValue);
            decimal? tm3 = string.IsNullOrEmpty(tmeasure3.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure3.EditValue);
            decimal? tS1 = string.IsNullOrEmpty(tStories1.Text) ? null : (decimal?)Convert.ToInt32(tStories1.EditValue);

            decimal? tm2 = string.IsNullOrEmpty(tmeasure2.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure2.EditValue);
            decimal? tm5 = string.IsNullOrEmpty(tmeasure5.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure5.EditValue);
            decimal? tS2 = string.IsNullOrEmpty(tStories2.Text) ? null : (decimal?)Convert.ToInt32(tStories2.EditValue);

            decimal? tm4 = string.IsNullOrEmpty(tmeasure4.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure4.EditValue);
            decimal? tm6 = string.IsNullOrEmpty(tmeasure6.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure6.EditValue);

            if (tm3 == 0)
            {
                this.tmeasure6.Clear();
                this.tmeasure5.Clear();

                tm6 = Convert.ToDecimal(this.tmeasure6.EditValue);
                tm5 = Convert.ToDecimal(this.tmeasure5.EditValue);
            }
            if (tm6 > 0 && tm5 > 0)
            {
                if ((tm6 + tm5) != tm3)
                {
                    this.tmeasure6.Clear();
                    this.tmeasure5.Clear();

                    tm6 = Convert.ToDecimal(this.tmeasure6.EditValue);
                    tm5 = Convert.ToDecimal(this.tmeasure5.EditValue);
                }
            }
            if (tm6 > 0)
            {
                this.tmeasure5.EditValue = Math.Round(Convert.ToDecimal(tm3 - tm6));
                tm5 = Convert.ToDecimal(this.tmeasure5.EditValue);
            }
            if (tm5 > 0)
            {
                this.tmeasure6.EditValue = Math.Round(Convert.ToDecimal(tm3 - tm5));
                tm6 = Convert.ToDecimal(this.tmeasure6.EditValue);
            }
        }
        /// <summary>
        /// Keeps tmeasure3 equal to tmeasure6 plus tmeasure5 when tmeasure6 is left.
        /// </summary>
        private void tmeasure6_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextEdit teBase = (TextEdit)sender;

            decimal? tm1 = string.IsNullOrEmpty(tmeasure1.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure1.EditValue);
            decimal? tm3 = string.IsNullOrEmpty(tmeasure3.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure3.EditValue);
            decimal? tS1 = string.IsNullOrEmpty(tStories1.Text) ? null : (decimal?)Convert.ToInt32(tStories1.EditValue);

            decimal? tm2 = string.IsNullOrEmpty(tmeasure2.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure2.EditValue);
            decimal? tm5 = string.IsNullOrEmpty(tmeasure5.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure5.EditValue);
            decimal? tS2 = string.IsNullOrEmpty(tStories2.Text) ? null : (decimal?)Convert.ToInt32(tStories2.EditValue);

            decimal? tm4 = string.IsNullOrEmpty(tmeasure4.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure4.EditValue);
            decimal? tm6 = string.IsNullOrEmpty(tmeasure6.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure6.EditValue);

            // Lifted arithmetic makes the sum null when either part is blank, and null compares
            // unequal to any tmeasure3 that has a value.
            if ((tm6 + tm5) != tm3)
            {
                // When the other part is positive, the total is rebuilt from the parts: 8 and 12
                // against a total of 25 set tmeasure3 to 20.
                if (tm5 > 0)
                {
                    this.tmeasure3.EditValue = Math.Round(Convert.ToDecimal(tm6 + tm5));
                    tm3 = Convert.ToDecimal(this.tmeasure3.EditValue);
                    return;
                }
                // Otherwise the missing part is derived: tmeasure6 of 8 and a total of 25 give
                // tmeasure5 = 17. If tmeasure6 is blank, the null difference converts to 0.
                if (tm3 > 0)
                {
                    this.tmeasure5.EditValue = Math.Round(Convert.ToDecimal(tm3 - tm6));
                    tm5 = Convert.ToDecimal(this.tmeasure5.EditValue);
                }
            }
        }

        /// <summary>
        /// Counterpart of tmeasure6_LostKeyboardFocus with the two parts' roles swapped.
        /// </summary>
        private void tmeasure5_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextEdit teBase = (TextEdit)sender;

            decimal? tm1 = string.IsNullOrEmpty(tmeasure1.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure1.EditValue);
            decimal? tm3 = string.IsNullOrEmpty(tmeasure3.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure3.EditValue);
            decimal? tS1 = string.IsNullOrEmpty(tStories1.Text) ? null : (decimal?)Convert.ToInt32(tStories1.EditValue);

            decimal? tm2 = string.IsNullOrEmpty(tmeasure2.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure2.EditValue);
            decimal? tm5 = string.IsNullOrEmpty(tmeasure5.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure5.EditValue);
            decimal? tS2 = string.IsNullOrEmpty(tStories2.Text) ? null : (decimal?)Convert.ToInt32(tStories2.EditValue);

            decimal? tm4 = string.IsNullOrEmpty(tmeasure4.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure4.EditValue);
            decimal? tm6 = string.IsNullOrEmpty(tmeasure6.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure6.EditValue);

            // Nothing to do when tmeasure5 is blank or the three values already agree.
            if (tm5 == null || (tm6 + tm5) == tm3)
            {
                return;
            }
            // A positive tmeasure6 means the total is rebuilt from both parts, as with 8 + 12 =
            // 20.
            if (tm6 > 0)
            {
                this.tmeasure3.EditValue = Math.Round(Convert.ToDecimal(tm6 + tm5));
                tm3 = Convert.ToDecimal(this.tmeasure3.EditValue);

                return;
            }
            // Reached only when tmeasure6 is blank or not positive. tmeasure6 is then derived from
            // the total, for example 25 - 12 = 13.
            if ((tm6 + tm5) != tm3)
            {
                if (tm3 > 0)
                {
                    this.tmeasure6.EditValue = Math.Round(Convert.ToDecimal(tm3 - tm5));
                    tm6 = Convert.ToDecimal(this.tmeasure6.EditValue);
                }
            }
        }

        /// <summary>
        /// Width counterpart: keeps tmeasure4 equal to tmeasure1 plus tmeasure2 when tmeasure1 is
        /// left.
        /// </summary>
        private void tmeasure1_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextEdit teBase = (TextEdit)sender;

            decimal? tm1 = string.IsNullOrEmpty(tmeasure1.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure1.EditValue);
            decimal? tm3 = string.IsNullOrEmpty(tmeasure3.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure3.EditValue);
            decimal? tS1 = string.IsNullOrEmpty(tStories1.Text) ? null : (decimal?)Convert.ToInt32(tStories1.EditValue);

            decimal? tm2 = string.IsNullOrEmpty(tmeasure2.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure2.EditValue);
            decimal? tm5 = string.IsNullOrEmpty(tmeasure5.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure5.EditValue);
            decimal? tS2 = string.IsNullOrEmpty(tStories2.Text) ? null : (decimal?)Convert.ToInt32(tStories2.EditValue);

            decimal? tm4 = string.IsNullOrEmpty(tmeasure4.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure4.EditValue);
            decimal? tm6 = string.IsNullOrEmpty(tmeasure6.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure6.EditValue);

            if ((tm1 + tm2) != tm4)
            {
                // With tmeasure2 positive, the total is rebuilt: 10 + 15 sets tmeasure4 to 25 and
                // returns.
                if (tm2 > 0)
                {
                    this.tmeasure4.EditValue = Math.Round(Convert.ToDecimal(tm1 + tm2));
                    tm4 = Convert.ToDecimal(this.tmeasure4.EditValue);

                    return;
                }
                // Otherwise tmeasure2 becomes the rounded difference from a positive total: 30 -
                // 10 = 20.
                if (tm4 > 0)
                {
                    this.tmeasure2.EditValue = Math.Round(Convert.ToDecimal(tm4 - tm1));
                    tm2 = Convert.ToDecimal(this.tmeasure2.EditValue);
                }
            }
        }

        /// <summary>
        /// Same rule as tmeasure1_LostKeyboardFocus, run when tmeasure2 is left.
        /// </summary>
        private void tmeasure2_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextEdit teBase = (TextEdit)sender;

            decimal? tm1 = string.IsNullOrEmpty(tmeasure1.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure1.EditValue);
            decimal? tm3 = string.IsNullOrEmpty(tmeasure3.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure3.EditValue);
            decimal? tS1 = string.IsNullOrEmpty(tStories1.Text) ? null : (decimal?)Convert.ToInt32(tStories1.EditValue);

            decimal? tm2 = string.IsNullOrEmpty(tmeasure2.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure2.EditValue);
            decimal? tm5 = string.IsNullOrEmpty(tmeasure5.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure5.EditValue);
            decimal? tS2 = string.IsNullOrEmpty(tStories2.Text) ? null : (decimal?)Convert.ToInt32(tStories2.EditValue);

            decimal? tm4 = string.IsNullOrEmpty(tmeasure4.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure4.EditValue);
            decimal? tm6 = string.IsNullOrEmpty(tmeasure6.Text) ? null : (decimal?)Convert.ToDecimal(tmeasure6.EditValue);

            if ((tm1 + tm2) != tm4)
            {
                // A positive tmeasure1 means the total is rebuilt from the two parts, and the
                // handler returns.
                if (tm1 > 0)
                {
                    this.tmeasure4.EditValue = Math.Round(Convert.ToDecimal(tm1 + tm2));
                    tm4 = Convert.ToDecimal(this.tmeasure4.EditValue);

                    return;
                }
                // Otherwise tmeasure1 is derived from a positive total, for example 30 - 15 = 15.
                // If tmeasure2 is blank, the null difference converts to 0.
                if (tm4 > 0)
                {
                    this.tmeasure1.EditValue = Math.Round(Convert.ToDecimal(tm4 - tm2));
                    tm1 = Convert.ToDecimal(this.tmeasure1.EditValue);
                }
            }
        }
    }
}
