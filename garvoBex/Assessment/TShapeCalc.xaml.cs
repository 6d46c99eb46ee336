/*
 * Edits one shape record of type "t", picked from a caller-supplied list, through eight
 * measurement editors, three story counts and three descriptions. The constructor loads the record
 * matching selectedId, or a blank one, and clears negative measures. It enables Save only when all
 * eleven numeric fields are positive. textBox_EditValueChanged repeats those checks and shows the
 * total as the sum of three measure-by-measure-by-stories products. The LostKeyboardFocus handlers
 * fill in a missing part so that tmeasure4 + tmeasure6 + tmeasure7 tends toward tmeasure2 and
 * tmeasure3 + tmeasure8 toward tmeasure9. Saving builds a fresh ShapeViewModel from the editors,
 * hands it to ShapeViewService.SaveShape, asks the owning calculatorMain to reload, and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using BLL.Services;
using BLL.ViewModel;
using DevExpress.Xpf.Editors;

namespace garvoBex.Assessment
{
    /// <summary>
    /// Interaction logic for tShapeCalc.xaml
    /// </summary>
    public partial class TShapeCalc : Window
    {
        /// <summary>
        /// Service used only by SaveData to persist the edited shape.
        /// </summary>
        private readonly ShapeViewService _shapeService = new ShapeViewService();
        /// <summary>
        /// Record shown when the window opens. After construction only its ShapeID is used, by
        /// SaveData, so the saved record keeps the ID of the one loaded, or the blank model's ID
        /// when no match was found.
        /// </summary>
        private ShapeViewModel tShape;
        /// <summary>
        /// Replaced by the caller's list in the constructor, so the initializer's empty list is
        /// discarded. It is only searched once, to find tShape.
        /// </summary>
        private List<ShapeViewModel> tShapeList = new List<ShapeViewModel>();
        /// <summary>
        /// Parsed from the selectedId string argument and compared against ShapeID to pick tShape.
        /// </summary>
        private int selectedId;
        /// <summary>
        /// Kept as a string and parsed with new Guid only at save time, so a malformed ID surfaces
        /// as a FormatException from SaveData, not from the constructor.
        /// </summary>
        private string _PropertyID;

        /// <summary>
        /// manualShapeList must not be null, because FirstOrDefault throws on a null source.
        /// selectedId must be numeric text, or Convert.ToInt32 throws a FormatException. With the
        /// default "0", a record is loaded only if one in the list has ShapeID 0.
        /// </summary>
        public TShapeCalc(List<ShapeViewModel> manualShapeList, string PropertyID, string selectedId="0")
        {
            InitializeComponent();
            tShapeList = manualShapeList;
            this.selectedId = Convert.ToInt32(selectedId);
            // When no record has the requested ID, a new ShapeViewModel supplies the displayed
            // values, so the editors show that type's defaults.
            tShape = tShapeList.FirstOrDefault(s => s.ShapeID == this.selectedId) ??
                           new ShapeViewModel();
            _PropertyID = PropertyID;

            // Displaying data
            total.Text = tShape.TotalSqFt.ToString();
            tmeasure1.EditValue = tShape.LengthA;
            tmeasure2.EditValue = tShape.WidthA;
            tmeasure3.EditValue = tShape.LengthB;
            tmeasure4.EditValue = tShape.WidthB;
            tmeasure6.EditValue = tShape.WidthC;
            tmeasure7.EditValue = tShape.WidthD;
            tmeasure8.EditValue = tShape.LengthC;
            tmeasure9.EditValue = tShape.LengthD;
            tStories1.EditValue = tShape.StoriesA;
            tStories2.EditValue = tShape.StoriesB;
            tStories3.EditValue = tShape.StoriesC;
            lDesc.Text = tShape.DescriptionA;
            mDesc.Text = tShape.DescriptionB;
            rDesc.Text = tShape.DescriptionC;

            // Save starts disabled and is re-enabled just below only if every numeric field
            // passes. The total is read-only because the edit handler computes it.
            bSave.IsEnabled = false;
            total.IsReadOnly = true;

            #region Validate

            // An editor with empty text maps to null rather than 0. A null never satisfies the
            // lifted > 0 or < 0 comparisons below, so a blank field is neither cleared nor counted
            // as valid.
            decimal? v1 = !string.IsNullOrEmpty(tmeasure1.Text)
                ? Convert.ToDecimal(tmeasure1.EditValue)
                : (decimal?) null;
            decimal? v2 = !string.IsNullOrEmpty(tmeasure2.Text)
                ? Convert.ToDecimal(tmeasure2.EditValue)
                : (decimal?) null;
            int? v3 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?) null;
            decimal? v4 = !string.IsNullOrEmpty(tmeasure7.Text)
                ? Convert.ToDecimal(tmeasure7.EditValue)
                : (decimal?) null;
            decimal? v5 = !string.IsNullOrEmpty(tmeasure9.Text)
                ? Convert.ToDecimal(tmeasure9.EditValue)
                : (decimal?) null;
            int? v6 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?) null;
            decimal? v7 = !string.IsNullOrEmpty(tmeasure3.Text)
                ? Convert.ToDecimal(tmeasure3.EditValue)
                : (decimal?) null;
            decimal? v8 = !string.IsNullOrEmpty(tmeasure6.Text)
                ? Convert.ToDecimal(tmeasure6.EditValue)
                : (decimal?) null;
            int? v9 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?) null;
            decimal? v10 = !string.IsNullOrEmpty(tmeasure8.Text)
                ? Convert.ToDecimal(tmeasure8.EditValue)
                : (decimal?) null;
            decimal? v11 = !string.IsNullOrEmpty(tmeasure4.Text)
                ? Convert.ToDecimal(tmeasure4.EditValue)
                : (decimal?) null;

            #endregion

            // Negative measures are wiped from their editors, but these locals keep their negative
            // values, so the chain below still fails and Save stays disabled. Story counts are not
            // checked for negatives here; textBox_EditValueChanged does that.
            if (v2 < 0)
                tmeasure2.Clear();
            if (v11 < 0)
                tmeasure4.Clear();
            if (v8 < 0)
                tmeasure6.Clear();
            if (v4 < 0)
                tmeasure7.Clear();
            if (v1 < 0)
                tmeasure1.Clear();
            if (v7 < 0)
                tmeasure3.Clear();
            if (v10 < 0)
                tmeasure8.Clear();
            if (v5 < 0)
                tmeasure9.Clear();

            // Save is enabled only if all eleven values are non-null and strictly positive. Any
            // empty, zero or negative field falls through to the line that disables Save. Unlike
            // textBox_EditValueChanged, this path does not recompute total.
            if (v2 > 0)
            {
                if (v11 > 0)
                {
                    if (v8 > 0)
                    {
                        if (v4 > 0)
                        {
                            if (v1 > 0)
                            {
                                if (v7 > 0)
                                {
                                    if (v10 > 0)
                                    {
                                        if (v5 > 0)
                                        {
                                            if (v3 > 0)
                                            {
                                                if (v6 > 0)
                                                {
                                                    if (v9 > 0)
                                                    {
                                                        bSave.IsEnabled = true;
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached whenever any of the eleven checks fails.
            bSave.IsEnabled = false;
        }

        /// <summary>
        /// Reads every editor again, so what is saved is what the window shows at this moment, not
        /// the values loaded into tShape. Empty editors become null fields, and total.Text is
        /// parsed as the stored TotalSqFt. ShapeType is fixed to "t".
        /// </summary>
        public void SaveData()
        {
            // Overwrite default values of viewmodel
            var shape = new ShapeViewModel
            {
                PropertyID = new Guid(_PropertyID),
                ShapeID = tShape.ShapeID,
                TotalSqFt = !string.IsNullOrEmpty(total.Text) ? Convert.ToDecimal(total.Text) : (decimal?) null,
                ShapeType = "t",
                LengthA =
                    !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?) null,
                WidthA = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?) null,
                LengthB =
                    !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?) null,
                WidthB = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?) null,
                WidthC = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?) null,
                WidthD = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?) null,
                LengthC =
                    !string.IsNullOrEmpty(tmeasure8.Text) ? Convert.ToDecimal(tmeasure8.EditValue) : (decimal?) null,
                LengthD =
                    !string.IsNullOrEmpty(tmeasure9.Text) ? Convert.ToDecimal(tmeasure9.EditValue) : (decimal?) null,
                StoriesA = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?) null,
                StoriesB = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?) null,
                StoriesC = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?) null,
                DescriptionA = lDesc.Text,
                DescriptionB = mDesc.Text,
                DescriptionC = rDesc.Text
            };
            // Called before ReloadMain in bSave_Click, so the owner's LoadData runs only after
            // SaveShape has returned.
            _shapeService.SaveShape(shape);
        }

        /// <summary>
        /// Requires Owner to be a calculatorMain. A null Owner makes the LoadData call throw, and
        /// an Owner of another type makes the cast throw.
        /// </summary>
        private void ReloadMain()
        {
            var main = (calculatorMain) this.Owner;
            main.LoadData();
        }

        /// <summary>
        /// Order matters: save, then refresh the owner so LoadData runs after the save, then close
        /// this window. An exception in SaveData stops the sequence and leaves the window open.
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
        /// Shared handler: the sender must be a TextEdit for the cast to succeed. It toggles which
        /// of tmeasure3 or tmeasure8 can be typed into, clears negative entries, then recomputes
        /// total and the Save state from all eleven fields.
        /// </summary>
        private void textBox_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            var textBox = (TextEdit) sender;
            #region Validate

            decimal? v1 = !string.IsNullOrEmpty(tmeasure1.Text)
                ? Convert.ToDecimal(tmeasure1.EditValue)
                : (decimal?) null;
            decimal? v2 = !string.IsNullOrEmpty(tmeasure2.Text)
                ? Convert.ToDecimal(tmeasure2.EditValue)
                : (decimal?) null;
            int? v3 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?) null;
            decimal? v4 = !string.IsNullOrEmpty(tmeasure7.Text)
                ? Convert.ToDecimal(tmeasure7.EditValue)
                : (decimal?) null;
            decimal? v5 = !string.IsNullOrEmpty(tmeasure9.Text)
                ? Convert.ToDecimal(tmeasure9.EditValue)
                : (decimal?) null;
            int? v6 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?) null;
            decimal? v7 = !string.IsNullOrEmpty(tmeasure3.Text)
                ? Convert.ToDecimal(tmeasure3.EditValue)
                : (decimal?) null;
            decimal? v8 = !string.IsNullOrEmpty(tmeasure6.Text)
                ? Convert.ToDecimal(tmeasure6.EditValue)
                : (decimal?) null;
            int? v9 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?) null;
            decimal? v10 = !string.IsNullOrEmpty(tmeasure8.Text)
                ? Convert.ToDecimal(tmeasure8.EditValue)
                : (decimal?) null;
            decimal? v11 = !string.IsNullOrEmpty(tmeasure4.Text)
                ? Convert.ToDecimal(tmeasure4.EditValue)
                : (decimal?) null;

            #endregion

            // Only one of tmeasure8 and tmeasure3 may be typed into at a time. A positive entry in
            // one disables the other, which the focus-loss handlers then fill as tmeasure9 minus
            // the typed value. The IsKeyboardFocusWithin guard means only user edits in the
            // focused editor toggle this. A value written from code into an unfocused editor
            // leaves both editors' enabled state alone.
            if (textBox.Name.Equals("tmeasure8"))
            {
                if (textBox.IsKeyboardFocusWithin)
                {
                    if (v10 > 0)
                    {
                        tmeasure3.IsEnabled = false;
                    }
                    else
                    {
                        tmeasure3.IsEnabled = true;
                    }
                }
            }
            // Mirror of the tmeasure8 block: a positive tmeasure3 entered from the keyboard locks
            // tmeasure8, and clearing it to zero or empty unlocks it.
            if (textBox.Name.Equals("tmeasure3"))
            {
                if (textBox.IsKeyboardFocusWithin)
                {
                    if (v7 > 0)
                    {
                        tmeasure8.IsEnabled = false;
                    }
                    else
                    {
                        tmeasure8.IsEnabled = true;
                    }
                }
            }
            // Unlike the constructor, this also clears negative story counts.
            if (v2 < 0)
                tmeasure2.Clear();
            if (v11 < 0)
                tmeasure4.Clear();
            if (v8 < 0)
                tmeasure6.Clear();
            if (v4 < 0)
                tmeasure7.Clear();
            if (v1 < 0)
                tmeasure1.Clear();
            if (v7 < 0)
                tmeasure3.Clear();
            if (v10 < 0)
                tmeasure8.Clear();
            if (v5 < 0)
                tmeasure9.Clear();
            if (v3 < 0)
                tStories1.Clear();
            if (v6 < 0)
                tStories2.Clear();
            if (v9 < 0)
                tStories3.Clear();

            // Re-reads every editor after the clears above and drops the empty-to-null mapping.
            // Convert.ToDecimal and Convert.ToInt32 turn a null EditValue into 0, so from here on
            // every value is non-null.
            v1 = Convert.ToDecimal(tmeasure1.EditValue);
            v2 = Convert.ToDecimal(tmeasure2.EditValue);
            v3 = Convert.ToInt32(tStories1.EditValue);
            v4 = Convert.ToDecimal(tmeasure7.EditValue);
            v5 = Convert.ToDecimal(tmeasure9.EditValue);
            v6 = Convert.ToInt32(tStories2.EditValue);
            v7 = Convert.ToDecimal(tmeasure3.EditValue);
            v8 = Convert.ToDecimal(tmeasure6.EditValue);
            v9 = Convert.ToInt32(tStories3.EditValue);
            v10 = Convert.ToDecimal(tmeasure8.EditValue);
            v11 = Convert.ToDecimal(tmeasure4.EditValue);

            // Each product is one section: tmeasure4 × tmeasure1 × tStories1, tmeasure7 ×
            // tmeasure9 × tStories2, and tmeasure6 × tmeasure3 × tStories3. For example, 10×20×1 =
            // 200, 10×40×2 = 800 and 10×15×1 = 150 give a total of 1150. tmeasure2 and tmeasure8
            // do not enter the sum but must still be positive below.
            var d1 = (v11*v1*v3);
            var d2 = (v4*v5*v6);
            var d3 = (v8*v7*v9);
            // The products are nullable decimals, so each is converted before adding. After the
            // re-read above none is null.
            var dsum = Convert.ToDecimal(d1) + Convert.ToDecimal(d2) + Convert.ToDecimal(d3);
            // All eleven fields must be strictly positive for the total to show and Save to
            // enable. Because the values were re-read with nulls as 0, an empty field fails here
            // as a zero.
            if (v2 > 0)
            {
                if (v11 > 0)
                {
                    if (v8 > 0)
                    {
                        if (v4 > 0)
                        {
                            if (v1 > 0)
                            {
                                if (v7 > 0)
                                {
                                    if (v10 > 0)
                                    {
                                        if (v5 > 0)
                                        {
                                            if (v3 > 0)
                                            {
                                                if (v6 > 0)
                                                {
                                                    if (v9 > 0)
                                                    {
                                                        bSave.IsEnabled = true;
                                                        total.Text = dsum.ToString();
                                                        return;
                                                    }
                                                }}}}}}}}}}
            // Any failed check blanks the total, so a stale figure never sits beside a disabled
            // Save button.
            bSave.IsEnabled = false;
            total.Text = "";
        }

        /// <summary>
        /// Restores tmeasure4 + tmeasure6 + tmeasure7 = tmeasure2 by writing one value derived from
        /// the others. sqft4 is null if any of the three parts is empty, and a null compares
        /// unequal to a filled tmeasure2, so the branches run. Results go through Math.Round with
        /// its default banker's rounding, so 2.5 becomes 2.
        /// </summary>
        private void tmeasure4_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textBox = (TextEdit) sender;
            var v1 = !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?) null;
            var v2 = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?) null;
            var v3 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?) null;
            var v4 = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?) null;
            var v5 = !string.IsNullOrEmpty(tmeasure9.Text) ? Convert.ToDecimal(tmeasure9.EditValue) : (decimal?) null;
            var v6 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?) null;
            var v7 = !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?) null;
            var v8 = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?) null;
            var v9 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?) null;
            var v10 = !string.IsNullOrEmpty(tmeasure8.Text) ? Convert.ToDecimal(tmeasure8.EditValue) : (decimal?) null;
            var v11 = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?) null;
            var sqft4 = v11 + v8 + v4;

            // Nothing changes when the three parts already add up to tmeasure2. The branches are
            // tried in order and the first match writes one editor.
            if (sqft4 != v2)
            {
                // With tmeasure7 and tmeasure6 both positive, tmeasure2 is rewritten as the sum of
                // the three parts. If tmeasure4 is empty, that sum is null and converts to 0.
                if (v4 > 0)
                {
                    if (v8 > 0)
                    {
                        tmeasure2.EditValue = Math.Round(Convert.ToDecimal(v11 + v8 + v4));
                        v2 = Convert.ToDecimal(tmeasure2.EditValue);
                        return;
                    }
                }
                // Otherwise tmeasure6 is solved from tmeasure2. For example, tmeasure2 = 30,
                // tmeasure4 = 10 and tmeasure7 = 12 give tmeasure6 = 8. A part larger than the
                // remainder yields a negative value.
                if (v4 > 0)
                {
                    if (v2 > 0)
                    {
                        tmeasure6.EditValue = Math.Round(Convert.ToDecimal(v2 - (v11 + v4)));
                        v8 = Convert.ToDecimal(tmeasure6.EditValue);
                        return;
                    }

                }
                // Last option: solve tmeasure7 from tmeasure2 minus tmeasure4 and tmeasure6. The
                // return here exits whether or not tmeasure2 was positive.
                if (v8 > 0)
                {
                    if (v2 > 0)
                    {
                        tmeasure7.EditValue = Math.Round(Convert.ToDecimal(v2 - (v11 + v8)));
                        v4 = Convert.ToDecimal(tmeasure7.EditValue);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Same balancing as the tmeasure4 handler, but tmeasure4 takes the role of a known part. A
        /// full set of parts rewrites tmeasure2; otherwise tmeasure6, then tmeasure4, is solved as
        /// the remainder of tmeasure2.
        /// </summary>
        private void tmeasure7_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textBox = (TextEdit) sender;
            var v1 = !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?) null;
            var v2 = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?) null;
            var v3 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?) null;
            var v4 = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?) null;
            var v5 = !string.IsNullOrEmpty(tmeasure9.Text) ? Convert.ToDecimal(tmeasure9.EditValue) : (decimal?) null;
            var v6 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?) null;
            var v7 = !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?) null;
            var v8 = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?) null;
            var v9 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?) null;
            var v10 = !string.IsNullOrEmpty(tmeasure8.Text) ? Convert.ToDecimal(tmeasure8.EditValue) : (decimal?) null;
            var v11 = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?) null;
            var sqft4 = v11 + v8 + v4;

            // Skipped when tmeasure4 + tmeasure6 + tmeasure7 already equals tmeasure2. If any part
            // is empty, sqft4 is null and the branches are tried.
            if (sqft4 != v2)
            {
                // With tmeasure4 and tmeasure6 positive, the overall value follows the parts. For
                // example, 10 + 8 + 12 sets tmeasure2 to 30.
                if (v11 > 0)
                {
                    if (v8 > 0)
                    {
                        tmeasure2.EditValue = Math.Round(Convert.ToDecimal(v11 + v8 + v4));
                        v2 = Convert.ToDecimal(tmeasure2.EditValue);
                        return;
                    }
                }
                // tmeasure6 missing: it becomes tmeasure2 − (tmeasure4 + tmeasure7). For example,
                // 30 − (10 + 12) = 8.
                if (v11 > 0)
                {
                    if (v2 > 0)
                    {
                        tmeasure6.EditValue = Math.Round(Convert.ToDecimal(v2 - (v11 + v4)));
                        v8 = Convert.ToDecimal(tmeasure6.EditValue);
                        return;
                    }

                }
                // Only tmeasure6 known among the other parts: tmeasure4 becomes tmeasure2 −
                // (tmeasure6 + tmeasure7).
                if (v8 > 0)
                {
                    if (v2 > 0)
                    {
                        tmeasure4.EditValue = Math.Round(Convert.ToDecimal(v2 - (v8 + v4)));
                        v11 = Convert.ToDecimal(tmeasure4.EditValue);
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Third variant of the part-balancing handler. It writes tmeasure2 when tmeasure4 and
        /// tmeasure7 are both positive. Otherwise it solves tmeasure7, then tmeasure4, as whatever
        /// tmeasure2 leaves after the known parts.
        /// </summary>
        private void tmeasure6_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textBox = (TextEdit) sender;
            var v1 = !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?) null;
            var v2 = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?) null;
            var v3 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?) null;
            var v4 = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?) null;
            var v5 = !string.IsNullOrEmpty(tmeasure9.Text) ? Convert.ToDecimal(tmeasure9.EditValue) : (decimal?) null;
            var v6 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?) null;
            var v7 = !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?) null;
            var v8 = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?) null;
            var v9 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?) null;
            var v10 = !string.IsNullOrEmpty(tmeasure8.Text) ? Convert.ToDecimal(tmeasure8.EditValue) : (decimal?) null;
            var v11 = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?) null;
            var sqft4 = v11 + v8 + v4;

            // Equal sums leave everything as is. Because null compares unequal to a number, an
            // empty part always lets the branches run.
            if (sqft4 != v2)
            {
                // Parts complete: tmeasure2 is set to their rounded sum.
                if (v11 > 0)
                {
                    if (v4 > 0)
                    {
                        tmeasure2.EditValue = Math.Round(Convert.ToDecimal(v11 + v8 + v4));
                        v2 = Convert.ToDecimal(tmeasure2.EditValue);
                        return;
                    }
                }
                // tmeasure7 becomes tmeasure2 − (tmeasure4 + tmeasure6). For example, with
                // tmeasure2 = 30, tmeasure4 = 10 and tmeasure6 = 8, tmeasure7 is 12.
                if (v11 > 0)
                {
                    if (v2 > 0)
                    {
                        tmeasure7.EditValue = Math.Round(Convert.ToDecimal(v2 - (v11 + v8)));
                        v4 = Convert.ToDecimal(tmeasure7.EditValue);
                        return;
                    }

                }
                // tmeasure4 becomes tmeasure2 − (tmeasure6 + tmeasure7) when only tmeasure7 is
                // known among the other parts.
                if (v4 > 0)
                {
                    if (v2 > 0)
                    {
                        tmeasure4.EditValue = Math.Round(Convert.ToDecimal(v2 - (v8 + v4)));
                        v11 = Convert.ToDecimal(tmeasure4.EditValue);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Enforces tmeasure1 &lt; tmeasure9 by clearing tmeasure1 when it is not smaller.
        /// </summary>
        private void tmeasure1_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textBox = (TextEdit) sender;
            var v1 = !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?) null;
            var v2 = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?) null;
            var v3 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?) null;
            var v4 = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?) null;
            var v5 = !string.IsNullOrEmpty(tmeasure9.Text) ? Convert.ToDecimal(tmeasure9.EditValue) : (decimal?) null;
            var v6 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?) null;
            var v7 = !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?) null;
            var v8 = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?) null;
            var v9 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?) null;
            var v10 = !string.IsNullOrEmpty(tmeasure8.Text) ? Convert.ToDecimal(tmeasure8.EditValue) : (decimal?) null;
            var v11 = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?) null;

            // The comparison is false if either side is empty, so the check only applies once both
            // are filled. For example, tmeasure9 = 40 with tmeasure1 = 40 clears tmeasure1, while
            // tmeasure1 = 39 stays.
            if (v5 <= v1)
            {
                tmeasure1.Clear();
                v1 = Convert.ToDecimal(tmeasure1.EditValue);
            }
        }

        /// <summary>
        /// Keeps tmeasure3 below tmeasure9 and fills tmeasure8 with the rest, so that tmeasure3 +
        /// tmeasure8 = tmeasure9.
        /// </summary>
        private void tmeasure3_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textBox = (TextEdit) sender;
            var v1 = !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?) null;
            var v2 = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?) null;
            var v3 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?) null;
            var v4 = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?) null;
            var v5 = !string.IsNullOrEmpty(tmeasure9.Text) ? Convert.ToDecimal(tmeasure9.EditValue) : (decimal?) null;
            var v6 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?) null;
            var v7 = !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?) null;
            var v8 = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?) null;
            var v9 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?) null;
            var v10 = !string.IsNullOrEmpty(tmeasure8.Text) ? Convert.ToDecimal(tmeasure8.EditValue) : (decimal?) null;
            var v11 = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?) null;

            // A tmeasure3 equal to or above tmeasure9 is wiped, and nothing is derived from it.
            if (v5 <= v7)
            {
                tmeasure3.Clear();
                v7 = Convert.ToDecimal(tmeasure3.EditValue);
                return;
            }
            // For example, tmeasure9 = 40 and tmeasure3 = 15 set tmeasure8 to 25. An existing
            // tmeasure8 is overwritten.
            if ((v5 > 0))
            {
                if (v7 > 0)
                {
                    tmeasure8.EditValue = Math.Round(Convert.ToDecimal(v5 - v7));
                    v10 = Convert.ToDecimal(tmeasure8.EditValue);
                }
            }
        }

        /// <summary>
        /// Counterpart of the tmeasure3 handler: keeps tmeasure8 below tmeasure9 and derives
        /// tmeasure3 as the remainder.
        /// </summary>
        private void tmeasure8_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textBox = (TextEdit) sender;
            var v1 = !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?) null;
            var v2 = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?) null;
            var v3 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?) null;
            var v4 = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?) null;
            var v5 = !string.IsNullOrEmpty(tmeasure9.Text) ? Convert.ToDecimal(tmeasure9.EditValue) : (decimal?) null;
            var v6 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?) null;
            var v7 = !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?) null;
            var v8 = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?) null;
            var v9 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?) null;
            var v10 = !string.IsNullOrEmpty(tmeasure8.Text) ? Convert.ToDecimal(tmeasure8.EditValue) : (decimal?) null;
            var v11 = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?) null;

            // tmeasure8 must be strictly less than tmeasure9. An equal or larger value is cleared,
            // and the handler stops.
            if (v5 <= v10)
            {
                tmeasure8.Clear();
                v10 = Convert.ToDecimal(tmeasure8.EditValue);
                return;
            }
            // For example, tmeasure9 = 40 and tmeasure8 = 25 set tmeasure3 to 15, overwriting any
            // previous tmeasure3.
            if ((v5 > 0))
            {
                if (v10 > 0)
                {
                    tmeasure3.EditValue = Math.Round(Convert.ToDecimal(v5 - v10));
                    v7 = Convert.ToDecimal(tmeasure3.EditValue);
                    return;
                }
            }
        }

        /// <summary>
        /// Re-balances tmeasure3 and tmeasure8 against tmeasure9. It first rejects a tmeasure9 not
        /// above tmeasure1, then drops both parts if they no longer add up. It then derives the
        /// missing part from whichever one remains.
        /// </summary>
        private void tmeasure9_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textBox = (TextEdit) sender;
            var v1 = !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?) null;
            var v2 = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?) null;
            var v3 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?) null;
            var v4 = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?) null;
            var v5 = !string.IsNullOrEmpty(tmeasure9.Text) ? Convert.ToDecimal(tmeasure9.EditValue) : (decimal?) null;
            var v6 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?) null;
            var v7 = !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?) null;
            var v8 = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?) null;
            var v9 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?) null;
            var v10 = !string.IsNullOrEmpty(tmeasure8.Text) ? Convert.ToDecimal(tmeasure8.EditValue) : (decimal?) null;
            var v11 = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?) null;

            // Same rule as the tmeasure1 handler, applied from this side: tmeasure9 must exceed
            // tmeasure1. After clearing, v5 is re-read from the editor, so the steps below use
            // what the cleared editor holds, not the rejected value.
            if (v5 <= v1)
            {
                tmeasure9.Clear();
                v5 = Convert.ToDecimal(tmeasure9.EditValue);
            }
            // If both parts are filled but do not add up to tmeasure9, both are cleared and
            // re-enabled so the user can type either one again. For example, changing tmeasure9
            // from 40 to 50 with 15 and 25 present clears both. The parts are re-read so the next
            // steps see the cleared state.
            if ((v7 > 0))
            {
                if ((v10 > 0))
                {
                    var v12 = v7 + v10;
                    if (v12 != v5)
                    {
                        tmeasure8.Clear();
                        tmeasure3.Clear();
                        tmeasure8.IsEnabled = true;
                        tmeasure3.IsEnabled = true;
                        v10 = Convert.ToDecimal(tmeasure8.EditValue);
                        v7 = Convert.ToDecimal(tmeasure3.EditValue);
                    }
                }
            }
            // tmeasure3 takes priority: if it is positive, tmeasure8 is recomputed as tmeasure9 −
            // tmeasure3, and the handler returns.
            if ((v7 > 0))
            {
                tmeasure8.EditValue = Math.Round(Convert.ToDecimal(v5 - v7));
                v10 = Convert.ToDecimal(tmeasure8.EditValue);
                return;
            }
            // Only when tmeasure3 is not positive is tmeasure3 derived from tmeasure8, as
            // tmeasure9 − tmeasure8.
            if ((v10 > 0))
            {
                tmeasure3.EditValue = Math.Round(Convert.ToDecimal(v5 - v10));
                v7 = Convert.ToDecimal(tmeasure3.EditValue);
            }
        }

        /// <summary>
        /// Reacts to a new overall value in tmeasure2. Unlike the part handlers, it never rewrites
        /// tmeasure2. It instead discards or re-derives the parts tmeasure4, tmeasure6 and
        /// tmeasure7 to match it.
        /// </summary>
        private void tmeasure2_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textBox = (TextEdit) sender;
            var v1 = !string.IsNullOrEmpty(tmeasure1.Text) ? Convert.ToDecimal(tmeasure1.EditValue) : (decimal?) null;
            var v2 = !string.IsNullOrEmpty(tmeasure2.Text) ? Convert.ToDecimal(tmeasure2.EditValue) : (decimal?) null;
            var v3 = !string.IsNullOrEmpty(tStories1.Text) ? Convert.ToInt32(tStories1.EditValue) : (int?) null;
            var v4 = !string.IsNullOrEmpty(tmeasure7.Text) ? Convert.ToDecimal(tmeasure7.EditValue) : (decimal?) null;
            var v5 = !string.IsNullOrEmpty(tmeasure9.Text) ? Convert.ToDecimal(tmeasure9.EditValue) : (decimal?) null;
            var v6 = !string.IsNullOrEmpty(tStories2.Text) ? Convert.ToInt32(tStories2.EditValue) : (int?) null;
            var v7 = !string.IsNullOrEmpty(tmeasure3.Text) ? Convert.ToDecimal(tmeasure3.EditValue) : (decimal?) null;
            var v8 = !string.IsNullOrEmpty(tmeasure6.Text) ? Convert.ToDecimal(tmeasure6.EditValue) : (decimal?) null;
            var v9 = !string.IsNullOrEmpty(tStories3.Text) ? Convert.ToInt32(tStories3.EditValue) : (int?) null;
            var v10 = !string.IsNullOrEmpty(tmeasure8.Text) ? Convert.ToDecimal(tmeasure8.EditValue) : (decimal?) null;
            var v11 = !string.IsNullOrEmpty(tmeasure4.Text) ? Convert.ToDecimal(tmeasure4.EditValue) : (decimal?) null;
            // Null when any part is empty, which makes the inequality below true for a filled
            // tmeasure2.
            var sqft4 = v11 + v8 + v4;

            // Parts that already sum to tmeasure2 are left untouched.
            if (sqft4 != v2)
            {
                // All three parts present but summing to something else: all three are cleared
                // rather than guessing which to adjust. For example, parts 10, 8 and 12 with
                // tmeasure2 changed to 36 are all wiped.
                if (v11 > 0)
                {
                    if (v8 > 0)
                    {
                        if (v4 > 0)
                        {
                            tmeasure7.Clear();
                            tmeasure6.Clear();
                            tmeasure4.Clear();
                            return;
                        }
                    }
                }
                // Two parts known: the third is solved as the remainder of tmeasure2, trying
                // tmeasure7 first, then tmeasure6, then tmeasure4. For example, tmeasure2 = 36,
                // tmeasure4 = 10 and tmeasure6 = 8 give tmeasure7 = 18.
                if (v11 > 0)
                {
                    if (v8 > 0)
                    {
                        tmeasure7.EditValue = Math.Round(Convert.ToDecimal(v2 - (v11 + v8)));
                        v4 = Convert.ToDecimal(tmeasure7.EditValue);
                        return;
                    }
                }
                // tmeasure6 is derived as tmeasure2 − (tmeasure4 + tmeasure7) when tmeasure6 was
                // not positive.
                if (v11 > 0)
                {
                    if ((v4 > 0))
                    {
                        tmeasure6.EditValue = Math.Round(Convert.ToDecimal(v2 - (v11 + v4)));
                        v8 = Convert.ToDecimal(tmeasure6.EditValue);
                        return;
                    }
                }
                // Last case: tmeasure4 is derived as tmeasure2 − (tmeasure6 + tmeasure7). With
                // fewer than two positive parts, no editor changes.
                if (v8 > 0)
                {
                    if ((v4 > 0))
                    {
                        tmeasure4.EditValue = Math.Round(Convert.ToDecimal(v2 - (v8 + v4)));
                        v11 = Convert.ToDecimal(tmeasure4.EditValue);
                    }
                }
            }
        }
    }
}
