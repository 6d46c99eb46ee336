/*
 * Shows one row per building element of an assessment: a user-entered percent damaged, plus the
 * element's percentage, cost and damage value. The flow starts in LoadData, which pushes
 * _Assessment into the labels and editors after ShowHideRows picks the visible rows from the
 * structure type. SaveData reads the visible rows back into _Assessment.ElementPercentages and
 * only writes to the database when asked. RunCalcs ties the two together: it saves without
 * persisting, copies the rows into the calculation model of the ucAssessment docked first in the
 * main window, runs the calculations, rebuilds the rows from the results and reloads the screen.
 * Every edit of a percent-damaged box and every Loaded event goes through RunCalcs, so the labels
 * always show the last calculation's output.
 */
using BLL;
using BLL.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace garvoBex.Assessment
{
    /// <summary>
    /// Interaction logic for ucElementPercentages.xaml
    /// </summary>
    public partial class ucElementPercentages : UserControl
    {
        /// <summary>
        /// Used only by SaveData, and only when its updateDB argument is true.
        /// </summary>
        public BLL.Service.AssessmentService _AssessmentService = new BLL.Service.AssessmentService();
        /// <summary>
        /// Shared working state: LoadData reads it, and SaveData and RunCalcs replace its
        /// ElementPercentages list. Callers assign the real assessment here before LoadData or
        /// RunCalcs.
        /// </summary>
        public AssessmentViewModel _Assessment = new AssessmentViewModel();
        /// <summary>
        /// Both IDs are static, so every instance of this control shares them. LoadData copies them
        /// from _Assessment, and SaveData stamps _AssessmentID onto each row it builds. Until
        /// LoadData has run, saved rows carry the field's default value.
        /// </summary>
        private static Guid _AssessmentID;
        private static Guid _PropertyID;
        /// <summary>
        /// Creates empty Inspection and Structure objects so ShowHideRows and LoadData can read
        /// their properties before a caller supplies real data.
        /// </summary>
        public ucElementPercentages()
        {
            InitializeComponent();
            _Assessment.Inspection = new InspectionViewModel();
            _Assessment.Structure = new StructureViewModel();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again each time the control is re-added to the visual tree, and each
            // time a full save-calculate-reload cycle runs.
            RunCalcs();
           
        }
        /// <summary>
        /// The order matters: the IDs and totals are taken first, then the row visibility is set
        /// from Structure, and only then is each row filled from ElementPercentages.
        /// </summary>
        public void LoadData()
        {
              

                
               
                    _AssessmentID = _Assessment.Inspection.AssessmentID;

                    _PropertyID = _Assessment.Structure.PropertyID;
                   
                    // "{0:C}" formats with the current culture's currency. SaveData parses these
                    // labels back after removing only "$", so the round trip relies on "$" being
                    // the currency symbol.
                    labelTotalCost.Content = String.Format("{0:C}", _Assessment.Inspection.TotalReplacementCost);
                    labelTotalDamages.Content = String.Format("{0:C}", _Assessment.Inspection.TotalEstimatedDamages);

                    // Sets row visibility before the values are filled in. Rows are still filled
                    // even when collapsed, but SaveData skips collapsed rows.
                    ShowHideRows();

                    // Each element is routed to its row by CalcID. A CalcID with no case is
                    // ignored, and if two elements share a CalcID, the later one overwrites the
                    // earlier one's row.
                    foreach (ElementPercentageViewModel element in _Assessment.ElementPercentages)
                    {
                        switch (element.CalcID)
                        {
                            case 4:
                                // The editor gets a decimal. The percentage label gets a " %"
                                // suffix, which PercentToDecimal strips again on save. Cost and
                                // damage go through ConvertToDollar, so an empty string shows as
                                // "$0.00" and "1234.5" shows as "$1,234.50" under an en-US
                                // culture.
                                this.textBoxFoundationPD.EditValue = Convert.ToDecimal(element.UserDamage);
                                this.labelFoundationEP.Content = element.ElementPercentage + " %";
                                this.labelFoundationCost.Content = ConvertToDollar(element.ItemCost);
                                this.labelFoundationDV.Content = ConvertToDollar(element.DamageValues);
                                break;
                            case 5:
                                this.textBoxSuperstructurePD.EditValue = Convert.ToDecimal(element.UserDamage);
                                this.labelSuperstructureEP.Content = element.ElementPercentage + " %";
                                this.labelSuperstructureCost.Content = ConvertToDollar(element.ItemCost);
                                this.labelSuperstructureDV.Content = ConvertToDollar(element.DamageValues);
                                break;
                            case 6:
                                this.textBoxRoofPD.EditValue = Convert.ToDecimal(element.UserDamage);
                                this.labelRoofEP.Content = element.ElementPercentage + " %";
                                this.labelRoofCost.Content = ConvertToDollar(element.ItemCost);
                                this.labelRoofDV.Content = ConvertToDollar(element.DamageValues);
                                break;
                            case 7:
                                this.textBoxExteriorPD.EditValue = Convert.ToDecimal(element.UserDamage);
                                this.labelExteriorEP.Content = element.ElementPercentage + " %";
                                this.labelExteriorCost.Content = ConvertToDollar(element.ItemCost);
                                this.labelExteriorDV.Content = ConvertToDollar(element.DamageValues);
                                break;
                            case 8:
                                this.textBoxInteriorFinishPD.EditValue = Convert.ToDecimal(element.UserDamage);
                                this.labelInteriorFinishEP.Content = element.ElementPercentage + " %";
                                this.labelInteriorFinishCost.Content = ConvertToDollar(element.ItemCost);
                                this.labelInteriorFinishDV.Content = ConvertToDollar(element.DamageValues);
                                break;
                            case 9:
                                this.textBoxDoorsPD.EditValue = Convert.ToDecimal(element.UserDamage);
                                this.labelDoorsEP.Content = element.ElementPercentage + " %";
                                this.labelDoorsCost.Content = ConvertToDollar(element.ItemCost);
                                this.labelDoorsDV.Content = ConvertToDollar(element.DamageValues);
                                break;
                            case 10:
                                this.textBoxCabinetsPD.EditValue = Convert.ToDecimal(element.UserDamage);
                                this.labelCabinetsEP.Content = element.ElementPercentage + " %";
                                this.labelCabinetsCost.Content = ConvertToDollar(element.ItemCost);
                                this.labelCabinetsDV.Content = ConvertToDollar(element.DamageValues);
                                break;
                            case 11:
                                this.textBoxFloorPD.EditValue = Convert.ToDecimal(element.UserDamage);
                                this.labelFloorEP.Content = element.ElementPercentage + " %";
                                this.labelFloorCost.Content = ConvertToDollar(element.ItemCost);
                                this.labelFloorDV.Content = ConvertToDollar(element.DamageValues);
                                break;
                            case 12:
                                this.textBoxPlumbingPD.EditValue = Convert.ToDecimal(element.UserDamage);
                                this.labelPlumbingEP.Content = element.ElementPercentage + " %";
                                this.labelPlumbingCost.Content = ConvertToDollar(element.ItemCost);
                                this.labelPlumbingDV.Content = ConvertToDollar(element.DamageValues);
                                break;
                            case 13:
                                this.textBoxElectricalPD.EditValue = Convert.ToDecimal(element.UserDamage);
                                this.labelElectricalEP.Content = element.ElementPercentage + " %";
                                this.labelElectricalCost.Content = ConvertToDollar(element.ItemCost);
                                this.labelElectricalDV.Content = ConvertToDollar(element.DamageValues);
                                break;
                            case 14:
                                this.textBoxAppliancesPD.EditValue = Convert.ToDecimal(element.UserDamage);
                                this.labelAppliancesEP.Content = element.ElementPercentage + " %";
                                this.labelAppliancesCost.Content = ConvertToDollar(element.ItemCost);
                                this.labelAppliancesDV.Content = ConvertToDollar(element.DamageValues);
                                break;
                            case 15:
                                this.textBoxHVACPD.EditValue = Convert.ToDecimal(element.UserDamage);
                                this.labelHVACEP.Content = element.ElementPercentage + " %";
                                this.labelHVACCost.Content = ConvertToDollar(element.ItemCost);
                                this.labelHVACDV.Content = ConvertToDollar(element.DamageValues);
                                break;
                            case 17:
                                this.textBoxInteriorsPD.EditValue = Convert.ToDecimal(element.UserDamage);
                                this.labelInteriorsEP.Content = element.ElementPercentage + " %";
                                this.labelInteriorsCost.Content = ConvertToDollar(element.ItemCost);
                                this.labelInteriorsDV.Content = ConvertToDollar(element.DamageValues);
                                break;

                            // Skirting (16) is listed after Interiors (17); case order in a switch
                            // has no effect on matching.
                            case 16:
                                this.textBoxSkirtingPD.EditValue = Convert.ToDecimal(element.UserDamage);
                                this.labelSkirtingEP.Content = element.ElementPercentage + " %";
                                this.labelSkirtingCost.Content = ConvertToDollar(element.ItemCost);
                                this.labelSkirtingDV.Content = ConvertToDollar(element.DamageValues);
                                break;


                        }
                    }

                

            
        }
        /// <summary>
        /// Rebuilds _Assessment.ElementPercentages from the rows that are not collapsed, and copies
        /// the totals into Inspection. With updateDB false, as RunCalcs calls it, the model is
        /// refreshed without touching the database.
        /// </summary>
        public void SaveData(bool updateDB=true)
        {

            // A fresh list drops every earlier row, so an element whose row is now collapsed
            // disappears from the saved set.
            _Assessment.ElementPercentages = new List<ElementPercentageViewModel>();



            // Strips "$" and lets Convert.ToDecimal parse the rest under the current culture; for
            // example, "$12,500.00" becomes "12,500.00" and then 12500 under en-US. An empty label
            // gives 0.
            _Assessment.Inspection.TotalReplacementCost = String.IsNullOrEmpty(labelTotalCost.Content.ToString()) ? 0 : Convert.ToDecimal(labelTotalCost.Content.ToString().Replace("$", ""));
            // ComputedDamages and TotalEstimatedDamages are both read from the same damages label,
            // so they always end up equal here.
            _Assessment.Inspection.ComputedDamages = String.IsNullOrEmpty(labelTotalDamages.Content.ToString()) ? 0 : Convert.ToDecimal(labelTotalDamages.Content.ToString().Replace("$", ""));
            _Assessment.Inspection.TotalEstimatedDamages = String.IsNullOrEmpty(labelTotalDamages.Content.ToString()) ? 0 : Convert.ToDecimal(labelTotalDamages.Content.ToString().Replace("$", ""));



            // This first instance is replaced inside each branch, so each visible row adds its own
            // object and no two list entries share a reference.
            ElementPercentageViewModel _model = new ElementPercentageViewModel();
            // The test is "not Collapsed", so a row set to Hidden would still be saved;
            // ShowHideRows only ever uses Visible and Collapsed.
            if (this.wpFoundation.Visibility != Visibility.Collapsed)
            {
                _model = new ElementPercentageViewModel();
                _model.AssessmentID = _AssessmentID;
                _model.CalcID = 4;
                // The element name comes from a lookup keyed by CalcID, which means one lookup
                // call per visible row on every save and every recalculation.
                _model.ElementName = BLL.Service.LookupViewService.GetSingleLookup(_model.CalcID).LookupFieldName;
                // An empty box gives 0. Otherwise the editor's EditValue, not its Text, is
                // converted, which avoids parsing any display formatting in the text.
                _model.UserDamage = string.IsNullOrEmpty(this.textBoxFoundationPD.Text) ? 0 : Convert.ToDecimal(this.textBoxFoundationPD.EditValue);
                _model.ElementPercentage = PercentToDecimal(this.labelFoundationEP.Content);
                // Cost and damage are stored as strings with "$" removed, so "$1,234.50" becomes
                // "1,234.50". Null label content gives an empty string, which RunCalcs treats as
                // 0.
                _model.ItemCost = this.labelFoundationCost.Content == null ? "" : this.labelFoundationCost.Content.ToString().Replace("$", "");
                _model.DamageValues = this.labelFoundationDV.Content == null ? "" : this.labelFoundationDV.Content.ToString().Replace("$", "");

                _Assessment.ElementPercentages.Add(_model);
            }
            if (this.wpSuperstructure.Visibility != Visibility.Collapsed)
            {
                _model = new ElementPercentageViewModel();
                _model.AssessmentID = _AssessmentID;
                _model.CalcID = 5;
                _model.ElementName = BLL.Service.LookupViewService.GetSingleLookup(_model.CalcID).LookupFieldName;
                _model.UserDamage = string.IsNullOrEmpty(this.textBoxSuperstructurePD.Text) ? 0 : Convert.ToDecimal(this.textBoxSuperstructurePD.EditValue);
                _model.ElementPercentage = PercentToDecimal(this.labelSuperstructureEP.Content);
                _model.ItemCost = this.labelSuperstructureCost.Content == null ? "" : this.labelSuperstructureCost.Content.ToString().Replace("$", "");
                _model.DamageValues = this.labelSuperstructureDV.Content == null ? "" : this.labelSuperstructureDV.Content.ToString().Replace("$", "");

                _Assessment.ElementPercentages.Add(_model);
            }
            if (this.wpRoof.Visibility != Visibility.Collapsed)
            {
                _model = new ElementPercentageViewModel();
                _model.AssessmentID = _AssessmentID;
                _model.CalcID = 6;
                _model.ElementName = BLL.Service.LookupViewService.GetSingleLookup(_model.CalcID).LookupFieldName;
                _model.UserDamage = string.IsNullOrEmpty(this.textBoxRoofPD.Text) ? 0 : Convert.ToDecimal(this.textBoxRoofPD.EditValue);
                _model.ElementPercentage = PercentToDecimal(this.labelRoofEP.Content);
                _model.ItemCost = this.labelRoofCost.Content == null ? "" : this.labelRoofCost.Content.ToString().Replace("$", "");
                _model.DamageValues = this.labelRoofDV.Content == null ? "" : this.labelRoofDV.Content.ToString().Replace("$", "");

                _Assessment.ElementPercentages.Add(_model);
            }
            if (this.wpExterior.Visibility != Visibility.Collapsed)
            {
                _model = new ElementPercentageViewModel();
                _model.AssessmentID = _AssessmentID;
                _model.CalcID = 7;
                _model.ElementName = BLL.Service.LookupViewService.GetSingleLookup(_model.CalcID).LookupFieldName;
                _model.UserDamage = string.IsNullOrEmpty(this.textBoxExteriorPD.Text) ? 0 : Convert.ToDecimal(this.textBoxExteriorPD.EditValue);
                _model.ElementPercentage = PercentToDecimal(this.labelExteriorEP.Content);
                _model.ItemCost = this.labelExteriorCost.Content == null ? "" : this.labelExteriorCost.Content.ToString().Replace("$", "");
                _model.DamageValues = this.labelExteriorDV.Content == null ? "" : this.labelExteriorDV.Content.ToString().Replace("$", "");

                _Assessment.ElementPercentages.Add(_model);
            }
            if (this.wpInteriorFinish.Visibility != Visibility.Collapsed)
            {
                _model = new ElementPercentageViewModel();
                _model.AssessmentID = _AssessmentID;
                _model.CalcID = 8;
                _model.ElementName = BLL.Service.LookupViewService.GetSingleLookup(_model.CalcID).LookupFieldName;
                _model.UserDamage = string.IsNullOrEmpty(this.textBoxInteriorFinishPD.Text) ? 0 : Convert.ToDecimal(this.textBoxInteriorFinishPD.EditValue);
                _model.ElementPercentage = PercentToDecimal(this.labelInteriorFinishEP.Content);
                _model.ItemCost = this.labelInteriorFinishCost.Content == null ? "" : this.labelInteriorFinishCost.Content.ToString().Replace("$", "");
                _model.DamageValues = this.labelInteriorFinishDV.Content == null ? "" : this.labelInteriorFinishDV.Content.ToString().Replace("$", "");

                _Assessment.ElementPercentages.Add(_model);
            }
            // The doors panel is named wpDoorsWindows, while its editor and labels use the Doors
            // prefix; both belong to CalcID 9.
            if (this.wpDoorsWindows.Visibility != Visibility.Collapsed)
            {
                _model = new ElementPercentageViewModel();
                _model.AssessmentID = _AssessmentID;
                _model.CalcID = 9;
                _model.ElementName = BLL.Service.LookupViewService.GetSingleLookup(_model.CalcID).LookupFieldName;
                _model.UserDamage = string.IsNullOrEmpty(this.textBoxDoorsPD.Text) ? 0 : Convert.ToDecimal(this.textBoxDoorsPD.EditValue);
                _model.ElementPercentage = PercentToDecimal(this.labelDoorsEP.Content);
                _model.ItemCost = this.labelDoorsCost.Content == null ? "" : this.labelDoorsCost.Content.ToString().Replace("$", "");
                _model.DamageValues = this.labelDoorsDV.Content == null ? "" : this.labelDoorsDV.Content.ToString().Replace("$", "");

                _Assessment.ElementPercentages.Add(_model);
            }
            if (this.wpCabinets.Visibility != Visibility.Collapsed)
            {
                _model = new ElementPercentageViewModel();
                _model.AssessmentID = _AssessmentID;
                _model.CalcID = 10;
                _model.ElementName = BLL.Service.LookupViewService.GetSingleLookup(_model.CalcID).LookupFieldName;
                _model.UserDamage = string.IsNullOrEmpty(this.textBoxCabinetsPD.Text) ? 0 : Convert.ToDecimal(this.textBoxCabinetsPD.EditValue);
                _model.ElementPercentage = PercentToDecimal(this.labelCabinetsEP.Content);
                _model.ItemCost = this.labelCabinetsCost.Content == null ? "" : this.labelCabinetsCost.Content.ToString().Replace("$", "");
                _model.DamageValues = this.labelCabinetsDV.Content == null ? "" : this.labelCabinetsDV.Content.ToString().Replace("$", "");

                _Assessment.ElementPercentages.Add(_model);
            }
            if (this.wpFloor.Visibility != Visibility.Collapsed)
            {
                _model = new ElementPercentageViewModel();
                _model.AssessmentID = _AssessmentID;
                _model.CalcID = 11;
                _model.ElementName = BLL.Service.LookupViewService.GetSingleLookup(_model.CalcID).LookupFieldName;
                _model.UserDamage = string.IsNullOrEmpty(this.textBoxFloorPD.Text) ? 0 : Convert.ToDecimal(this.textBoxFloorPD.EditValue);
                _model.ElementPercentage = PercentToDecimal(this.labelFloorEP.Content);
                _model.ItemCost = this.labelFloorCost.Content == null ? "" : this.labelFloorCost.Content.ToString().Replace("$", "");
                _model.DamageValues = this.labelFloorDV.Content == null ? "" : this.labelFloorDV.Content.ToString().Replace("$", "");

                _Assessment.ElementPercentages.Add(_model);
            }
            if (this.wpPlumbing.Visibility != Visibility.Collapsed)
            {
                _model = new ElementPercentageViewModel();
                _model.AssessmentID = _AssessmentID;
                _model.CalcID = 12;
                _model.ElementName = BLL.Service.LookupViewService.GetSingleLookup(_model.CalcID).LookupFieldName;
                _model.UserDamage = string.IsNullOrEmpty(this.textBoxPlumbingPD.Text) ? 0 : Convert.ToDecimal(this.textBoxPlumbingPD.EditValue);
                _model.ElementPercentage = PercentToDecimal(this.labelPlumbingEP.Content);
                _model.ItemCost = this.labelPlumbingCost.Content == null ? "" : this.labelPlumbingCost.Content.ToString().Replace("$", "");
                _model.DamageValues = this.labelPlumbingDV.Content == null ? "" : this.labelPlumbingDV.Content.ToString().Replace("$", "");

                _Assessment.ElementPercentages.Add(_model);
            }
            if (this.wpElectrical.Visibility != Visibility.Collapsed)
            {
                _model = new ElementPercentageViewModel();
                _model.AssessmentID = _AssessmentID;
                _model.CalcID = 13;
                _model.ElementName = BLL.Service.LookupViewService.GetSingleLookup(_model.CalcID).LookupFieldName;
                _model.UserDamage = string.IsNullOrEmpty(this.textBoxElectricalPD.Text) ? 0 : Convert.ToDecimal(this.textBoxElectricalPD.EditValue);
                _model.ElementPercentage = PercentToDecimal(this.labelElectricalEP.Content);
                _model.ItemCost = this.labelElectricalCost.Content == null ? "" : this.labelElectricalCost.Content.ToString().Replace("$", "");
                _model.DamageValues = this.labelElectricalDV.Content == null ? "" : this.labelElectricalDV.Content.ToString().Replace("$", "");

                _Assessment.ElementPercentages.Add(_model);
            }
            if (this.wpAppliances.Visibility != Visibility.Collapsed)
            {
                _model = new ElementPercentageViewModel();
                _model.AssessmentID = _AssessmentID;
                _model.CalcID = 14;
                _model.ElementName = BLL.Service.LookupViewService.GetSingleLookup(_model.CalcID).LookupFieldName;
                _model.UserDamage = string.IsNullOrEmpty(this.textBoxAppliancesPD.Text) ? 0 : Convert.ToDecimal(this.textBoxAppliancesPD.EditValue);
                _model.ElementPercentage = PercentToDecimal(this.labelAppliancesEP.Content);
                _model.ItemCost = this.labelAppliancesCost.Content == null ? "" : this.labelAppliancesCost.Content.ToString().Replace("$", "");
                _model.DamageValues = this.labelAppliancesDV.Content == null ? "" : this.labelAppliancesDV.Content.ToString().Replace("$", "");

                _Assessment.ElementPercentages.Add(_model);
            }
            if (this.wpHVAC.Visibility != Visibility.Collapsed)
            {
                _model = new ElementPercentageViewModel();
                _model.AssessmentID = _AssessmentID;
                _model.CalcID = 15;
                _model.ElementName = BLL.Service.LookupViewService.GetSingleLookup(_model.CalcID).LookupFieldName;
                _model.UserDamage = string.IsNullOrEmpty(this.textBoxHVACPD.Text) ? 0 : Convert.ToDecimal(this.textBoxHVACPD.EditValue);
                _model.ElementPercentage = PercentToDecimal(this.labelHVACEP.Content);
                _model.ItemCost = this.labelHVACCost.Content == null ? "" : this.labelHVACCost.Content.ToString().Replace("$", "");
                _model.DamageValues = this.labelHVACDV.Content == null ? "" : this.labelHVACDV.Content.ToString().Replace("$", "");

                _Assessment.ElementPercentages.Add(_model);
            }

            // Interiors uses CalcID 17 and is only made visible for non-type-1 structures.
            if (this.wpInteriors.Visibility != Visibility.Collapsed)
            {
                _model = new ElementPercentageViewModel();
                _model.AssessmentID = _AssessmentID;
                _model.CalcID = 17;
                _model.ElementName = BLL.Service.LookupViewService.GetSingleLookup(_model.CalcID).LookupFieldName;
                _model.UserDamage = string.IsNullOrEmpty(this.textBoxInteriorsPD.Text) ? 0 : Convert.ToDecimal(this.textBoxInteriorsPD.EditValue);
                _model.ElementPercentage = PercentToDecimal(this.labelInteriorsEP.Content);
                _model.ItemCost = this.labelInteriorsCost.Content == null ? "" : this.labelInteriorsCost.Content.ToString().Replace("$", "");
                _model.DamageValues = this.labelInteriorsDV.Content == null ? "" : this.labelInteriorsDV.Content.ToString().Replace("$", "");

                _Assessment.ElementPercentages.Add(_model);
            }

            // Skirting uses CalcID 16 and is only made visible for type-1 structures with
            // residence type 94.
            if (this.wpSkirting.Visibility != Visibility.Collapsed)
            {
                _model = new ElementPercentageViewModel();
                _model.AssessmentID = _AssessmentID;
                _model.CalcID = 16;
                _model.ElementName = BLL.Service.LookupViewService.GetSingleLookup(_model.CalcID).LookupFieldName;
                _model.UserDamage = string.IsNullOrEmpty(this.textBoxSkirtingPD.Text) ? 0 : Convert.ToDecimal(this.textBoxSkirtingPD.EditValue);
                _model.ElementPercentage = PercentToDecimal(this.labelSkirtingEP.Content);
                _model.ItemCost = this.labelSkirtingCost.Content == null ? "" : this.labelSkirtingCost.Content.ToString().Replace("$", "");
                _model.DamageValues = this.labelSkirtingDV.Content == null ? "" : this.labelSkirtingDV.Content.ToString().Replace("$", "");

                _Assessment.ElementPercentages.Add(_model);
            }
            if (updateDB)
            {
                // The service receives the whole assessment, including the totals written into
                // Inspection above.
                _AssessmentService.SaveElementsTab(_Assessment);
            }
        }
        /// <summary>
        /// Collapses every row first and then reveals the set for the current structure, so no row
        /// from an earlier structure type stays visible.
        /// </summary>
        public void ShowHideRows()
        {
            wpFoundation.Visibility = Visibility.Collapsed;
            wpSuperstructure.Visibility = Visibility.Collapsed;
            wpRoof.Visibility = Visibility.Collapsed;
            wpExterior.Visibility = Visibility.Collapsed;
            wpInteriorFinish.Visibility = Visibility.Collapsed;
            wpDoorsWindows.Visibility = Visibility.Collapsed;
            wpCabinets.Visibility = Visibility.Collapsed;
            wpFloor.Visibility = Visibility.Collapsed;
            wpPlumbing.Visibility = Visibility.Collapsed;
            wpElectrical.Visibility = Visibility.Collapsed;
            wpAppliances.Visibility = Visibility.Collapsed;
            wpHVAC.Visibility = Visibility.Collapsed;
            wpSkirting.Visibility = Visibility.Collapsed;
            wpInteriors.Visibility = Visibility.Collapsed;

            // For structure type 1, twelve rows are shown: the eleven set below plus exactly one
            // of Foundation or Skirting. Interiors stays collapsed.
            if (_Assessment.Structure.StructureTypeID == 1)
            {
                // Foundation and Skirting are mutually exclusive here: residence type 94 shows
                // Skirting, and any other residence type shows Foundation.
                if (_Assessment.Structure.ResidenceTypeID == 94)
                {
                    wpFoundation.Visibility = Visibility.Collapsed;
                    wpSkirting.Visibility = Visibility.Visible;
                }
                else
                {
                    wpFoundation.Visibility = Visibility.Visible;
                    wpSkirting.Visibility = Visibility.Collapsed;
                }
             
                wpSuperstructure.Visibility = Visibility.Visible;
                wpRoof.Visibility = Visibility.Visible;
                wpExterior.Visibility = Visibility.Visible;
                wpInteriorFinish.Visibility = Visibility.Visible;
                wpDoorsWindows.Visibility = Visibility.Visible;
                wpCabinets.Visibility = Visibility.Visible;
                wpFloor.Visibility = Visibility.Visible;
                wpPlumbing.Visibility = Visibility.Visible;
                wpElectrical.Visibility = Visibility.Visible;
                wpAppliances.Visibility = Visibility.Visible;
                wpHVAC.Visibility = Visibility.Visible;

            }
            else
            {

                // For every other structure type, seven rows are shown: Foundation,
                // Superstructure, Roof, Plumbing, Electrical, HVAC and Interiors.
                this.wpFoundation.Visibility = Visibility.Visible;
                this.wpSuperstructure.Visibility = Visibility.Visible;
                this.wpRoof.Visibility = Visibility.Visible;
                this.wpPlumbing.Visibility = Visibility.Visible;
                this.wpElectrical.Visibility = Visibility.Visible;
                this.wpHVAC.Visibility = Visibility.Visible;
                this.wpInteriors.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Recalculates every visible element through the shared calculation model and redraws this
        /// control with the results.
        /// </summary>
        public void RunCalcs()
        {
            // Assumes the application's main window is a MainWindow and that, when MainDock has
            // children, the first one is a ucAssessment. If nothing is docked, the method does
            // nothing at all.
            MainWindow __MainWindow = ((MainWindow)System.Windows.Application.Current.MainWindow);
            if (__MainWindow.MainDock.Children.Count > 0)
            {
                // Pulls the current editor and label values into _Assessment without a database
                // write, so the calculation sees what is on screen.
                SaveData(false);

                ucAssessment _ucAssessment = (ucAssessment)__MainWindow.MainDock.Children[0];

                // Replaces the calculation model's element list so elements from the previous run
                // do not accumulate.
                _ucAssessment._CalcModel.ElementPercentages = new List<CalculationEngine.Models.ElementPercentage>();

                foreach (ElementPercentageViewModel element in _Assessment.ElementPercentages)
                {
                    CalculationEngine.Models.ElementPercentage newitem = new CalculationEngine.Models.ElementPercentage();
                    newitem.PercentDamaged = Convert.ToDecimal(element.UserDamage);
                    newitem.ElementName = element.ElementName;
                    newitem.Percentage = element.ElementPercentage;
                    // Strings saved with "$" removed parse directly, and an empty string becomes
                    // 0. DamageValues also has "%" removed before parsing.
                    newitem.ItemCost = string.IsNullOrEmpty(element.ItemCost) ? 0 : Convert.ToDecimal(element.ItemCost.Replace("$", ""));
                    newitem.DamagedValue = string.IsNullOrEmpty(element.DamageValues) ? 0 : Convert.ToDecimal(element.DamageValues.Replace("%", "").Replace("$", ""));
                    newitem.CalcID = element.CalcID;
                    _ucAssessment._CalcModel.ElementPercentages.Add(newitem);

                }
                // After this call, the code reads the totals and the element list back from the
                // same _CalcModel.
                _ucAssessment.RunCalculations();

                // The rows rebuilt from the calculation results carry no AssessmentID; the next
                // SaveData builds new rows stamped with _AssessmentID.
                _Assessment.ElementPercentages = new List<ElementPercentageViewModel>();

              


                // Writing these totals into Inspection is what makes LoadData show the
                // recalculated total cost and damages.
                _Assessment.Inspection.TotalReplacementCost = _ucAssessment._CalcModel.TotalReplacementCost;
                _Assessment.Inspection.TotalEstimatedDamages = _ucAssessment._CalcModel.ElementTotalEstimatedDamage;
                foreach (CalculationEngine.Models.ElementPercentage newitem in _ucAssessment._CalcModel.ElementPercentages)
                {
                    ElementPercentageViewModel item = new ElementPercentageViewModel();
                    item.UserDamage = Convert.ToDecimal(newitem.PercentDamaged);
                    item.ElementName =  newitem.ElementName;
                    item.ElementPercentage = newitem.Percentage;
                    // Numeric results become plain strings here, and LoadData formats them as
                    // currency through ConvertToDollar.
                    item.ItemCost =newitem.ItemCost.ToString();
                    item.DamageValues = newitem.DamagedValue.ToString() ;
                    item.CalcID =Convert.ToInt32(newitem.CalcID);
                    _Assessment.ElementPercentages.Add(item);

                }

                // Reapplies row visibility and rewrites every row and both totals from the rebuilt
                // model.
                LoadData();
             }


        }
        /// <summary>
        /// Clears only the percent-damaged editors. The percentage, cost and damage labels keep
        /// their values until the next recalculation redraws them.
        /// </summary>
        public void ResetValues()
        {
            this.textBoxFoundationPD.EditValue = null;
            this.textBoxSuperstructurePD.EditValue = null;
            this.textBoxRoofPD.EditValue = null;
            this.textBoxExteriorPD.EditValue = null;
            this.textBoxInteriorFinishPD.EditValue = null;
            this.textBoxDoorsPD.EditValue = null;
            this.textBoxCabinetsPD.EditValue = null;
            this.textBoxFloorPD.EditValue = null;
            this.textBoxPlumbingPD.EditValue = null;
            this.textBoxElectricalPD.EditValue = null;
            this.textBoxAppliancesPD.EditValue = null;
            this.textBoxHVACPD.EditValue = null;
            this.textBoxInteriorsPD.EditValue = null;
            this.textBoxSkirtingPD.EditValue = null;

        }
        /// <summary>
        /// Opens the help page selected by the "65" argument as a modal dialog owned by the main
        /// window, so it stays in front of that window until closed.
        /// </summary>
        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            MainWindow _MainWindow = ((MainWindow)Application.Current.MainWindow);
            garvoBex.Help.DisplayUserManual _Instructions = new garvoBex.Help.DisplayUserManual("65");
            _Instructions.Owner = (Window)_MainWindow;
            _Instructions.ShowDialog();
        }
        #region Helper Functions

        /// <summary>
        /// Shared by the percent-damaged editors. It strips a " %" suffix, forces the value
        /// non-negative, writes it back and recalculates. For example, "-25 %" becomes "-25", then
        /// 25. A null EditValue is left as it is, but RunCalcs still runs.
        /// </summary>
        private void textBox_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            DevExpress.Xpf.Editors.TextEdit _textbox = (DevExpress.Xpf.Editors.TextEdit)sender;

            decimal value = 0;
            if (_textbox.EditValue != null)
            {
                if (!string.IsNullOrEmpty(_textbox.EditValue.ToString().Replace(" %", "")))
                {
                    value = Convert.ToDecimal(_textbox.EditValue.ToString().Replace(" %", ""));
                }
                // Also normalizes the editor's value to a decimal. An empty string after stripping
                // becomes 0 here.
                _textbox.EditValue = Math.Abs(value);
            }
            RunCalcs();

        }

        /// <summary>
        /// Null or empty input returns the literal "$0.00" regardless of culture. Anything else is
        /// parsed with the current culture and formatted as currency, so "1500" gives "$1,500.00"
        /// under en-US.
        /// </summary>
        public string ConvertToDollar(string value)
        {
            string result = "$0.00";

            if (!String.IsNullOrEmpty(value))
            {
                Decimal number = Convert.ToDecimal(value);
                result = String.Format("{0:C}", number);
            }

            return result;
        }
        /// <summary>
        /// Accepts any object, such as label content or an editor value. Null and blank input give
        /// 0; otherwise "%" is removed and the text is trimmed before parsing, so "12.5 %" gives
        /// 12.5.
        /// </summary>
        public decimal PercentToDecimal(object value)
        {
            decimal result = 0;
            if (value == null)
                return result;

            value = value.ToString().Replace("%", "").Trim();

            if (!String.IsNullOrEmpty(value.ToString()))
            {
                result = Convert.ToDecimal(value.ToString().Replace("%", "").Trim());
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Rejects values above 100; a null value counts as 0 and passes. Negative values are not
        /// rejected here, since the EditValueChanged handler turns them into their absolute value.
        /// </summary>
        private void textBox_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            if (PercentToDecimal(e.Value) > 100)
            {
                e.ErrorContent = "Value cannot be greater than 100%";
                e.IsValid = false;

            }
        }
    }
}
