/*
 * Hosts the tabs of one assessment and holds the data they share. _Assessment comes from
 * AssessmentService, and _CalcModel is the calculation engine's input and output. LoadData builds
 * the calculation input, gives each tab the assessment and loads it, then records the assessment
 * in the recent list. On load the tabs run their calculations. SaveData saves every tab, runs
 * validation and marks failing fields on three tabs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using BLL.Service;
using BLL.ViewModel;
using CalculationEngine.Models;

namespace garvoBex.Assessment
{
    /// <summary>
    /// Interaction logic for ucAssessment.xaml: the assessment screen and its tabs.
    /// </summary>
    public partial class ucAssessment : UserControl
    {
        public AssessmentService _AssessmentService = new AssessmentService();
        /// <summary>
        /// Every tab receives this same object, so changes one tab makes are visible to the other
        /// tabs and to SaveData's validation.
        /// </summary>
        public AssessmentViewModel _Assessment = new AssessmentViewModel();

        // calculation input and output that the tabs share
        public DataInputOutputModel _CalcModel = new DataInputOutputModel
        {
            ResidentialData = new ResidentialData(),
            CommercialData = new CommercialData(),
            CostAdjustments = new List<CostAdjustment>(),
            AdditionalAdjustments = new List<AdditionalAdjustment>(),
            ElementPercentages = new List<ElementPercentage>()
        };

        /// <summary>
        /// The engine that RunCalculations passes _CalcModel through.
        /// </summary>
        private readonly CalculationEngine.Calculations _Calculations = new CalculationEngine.Calculations();

        public ucAssessment()
        {
            InitializeComponent();
        }

        public void LoadData(string assessmentId)
        {
            _Assessment = _AssessmentService.GetAssessment(assessmentId);
            // The calculation input is built from the freshly loaded assessment before any tab
            // loads.
            LoadCalcModel();

            ucAddress._Assessment = _Assessment;
            ucAddress.LoadData();
            ucStructureDamage._Assessment = _Assessment;
            ucStructureDamage.LoadData();
            ucCost._Assessment = _Assessment;
            ucCost.LoadData();
            ucElementPercentages._Assessment = _Assessment;
            ucElementPercentages.LoadData();
            ucOutputSummary._Assessment = _Assessment;
            ucOutputSummary.LoadData();
            ucFilePhoto._Assessment = _Assessment;
            ucFilePhoto.LoadData();

            // Each opening records the assessment in the recent list. The street address is the
            // number and name joined by a space. StructureTypeID 1 is labelled Residential, and
            // any other value Non-Residential.
            new LastFiveAssessmentsService().UpdateTopFive(new LastFiveAssessmentsViewModel
            {
                AssessmentID = _Assessment.Inspection.AssessmentID,
                PropertyID = _Assessment.Structure.PropertyID,
                StreetAddress = _Assessment.Structure.StreetNumber + " " + _Assessment.Structure.StreetName,
                StructureType = _Assessment.Structure.StructureTypeID == 1 ? "Residential" : "Non-Residential"
            });
            ((MainWindow)Application.Current.MainWindow).LoadLastFive();
        }

        private void LoadCalcModel()
        {
            var structure = _Assessment.Structure;
            var inspection = _Assessment.Inspection;

            _CalcModel.AssessmentID = inspection.AssessmentID.ToString();
            _CalcModel.PropertyID = structure.PropertyID.ToString();
            // Convert.ToInt32 turns a null into 0, so an unset lookup reaches the engine as ID 0.
            _CalcModel.StructureTypeID = Convert.ToInt32(structure.StructureTypeID);
            _CalcModel.ResidentialData = new ResidentialData
            {
                ResidenceID = Convert.ToInt32(structure.ResidenceTypeID),
                FoundationID = Convert.ToInt32(structure.FoundationTypeID),
                SuperstructureID = Convert.ToInt32(structure.SuperStructureTypeID),
                RoofCoveringID = Convert.ToInt32(structure.RoofCoveringTypeID),
                ExteriorFinishID = Convert.ToInt32(structure.ExteriorFinishTypeID),
                HvacID = Convert.ToInt32(structure.HVACTypeID),
                StoryID = Convert.ToInt32(structure.StoryTypeID)
            };
            // Both the residential and the commercial data sets are filled whatever the structure
            // type, and each gets the same StoryID.
            _CalcModel.CommercialData = new CommercialData
            {
                StoryID = Convert.ToInt32(structure.StoryTypeID),
                StructureUseID = Convert.ToInt32(structure.StructureUseID),
                SprinklerID = Convert.ToInt32(structure.SprinklerSystem),
                ConveyanceID = Convert.ToInt32(structure.Conveyance)
            };
            _CalcModel.BaseCostPerSqFt = inspection.BaseCost;
            // Square footage comes from the property's shape total, not from the inspection, so it
            // reflects the shapes saved in the calculator window.
            _CalcModel.SquareFeet = Convert.ToDecimal(new BLL.Services.ShapeViewService().getTotalSquareFootage(structure.PropertyID.ToString()));
            _CalcModel.GeographicAdjustment = inspection.GeographicAdjustment;
            _CalcModel.DepreciationRating = inspection.DepreciationRatingID;
            _CalcModel.DepreciationPercentage = inspection.DepreciationValue;
            _CalcModel.ValueOfBuildingID = inspection.ValueOfBuildingID;
            _CalcModel.CostOfRepairsID = inspection.CostOfRepairsID;
            _CalcModel.ProMarketAppraisal = inspection.MarketAppraisal;
            _CalcModel.TaxAssessedValue = inspection.TaxAssessedValue;
            _CalcModel.FactorAdjustment = inspection.FactorAdjustment;
            _CalcModel.ContractorEstimate = inspection.ContractorEstimate;
            _CalcModel.CommunityEstimate = inspection.CommunityEstimate;
            _CalcModel.PercentOfExistingImprovements = inspection.ExistingImprovementPercent;
            // Set only when physical damage is flagged and an undetermined-damage type is chosen
            // (ID above 0). The message is then that lookup's field name; otherwise it is empty.
            _CalcModel.DamageUndeterminedMessage = inspection.PhysicalDamage && inspection.UndeterminedDamageTypeID > 0
                ? LookupViewService.GetSingleLookup(Convert.ToInt32(inspection.UndeterminedDamageTypeID)).LookupFieldName : "";
            // The adjustments are copied into new engine objects, so changes the engine makes to
            // these items do not reach _Assessment.
            _CalcModel.CostAdjustments = _Assessment.CostAdjustments.Select(x => new CostAdjustment { CostAdjustmentLookupID = x.CostAdjustmentLookupID, Quantity = x.Quantity, UnitCost = x.UnitCost }).ToList();
            _CalcModel.AdditionalAdjustments = _Assessment.AdditionalAdjustments.Select(x => new AdditionalAdjustment { zOrder = Convert.ToInt32(x.zOrder), AdjustmentName = x.AdjustmentName, Quantity = x.Quantity, UnitCost = x.UnitCost }).ToList();
            // The user's damage figure becomes the engine's PercentDamaged.
            _CalcModel.ElementPercentages = _Assessment.ElementPercentages.Select(x => new ElementPercentage { CalcID = x.CalcID, ElementName = x.ElementName, PercentDamaged = x.UserDamage }).ToList();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // every tab shows the results of one calculation, also the tabs not opened yet;
            // the Structure/Damage tab's own load runs its calculation and, now that this screen stands in the main window,
            // disables the tabs that an undetermined damage leaves out
            ucStructureDamage.RaiseEvent(new RoutedEventArgs(LoadedEvent));
            ucCost.RunCalcs(false);
            ucElementPercentages.RunCalcs();
            ucOutputSummary.RunCalcs();
            // The side bar is filled last because it shows _CalcModel.FinalAssessment, which the
            // calculations above produce.
            LoadSideBar();
        }

        public void RunCalculations()
        {
            // The engine's returned model replaces the field, so anything still holding the
            // previous instance keeps the previous results.
            _CalcModel = _Calculations.RunCalulations(_CalcModel);
        }

        /// <summary>Saves every tab, then shows the validation rules that the assessment breaks on the tabs.</summary>
        public void SaveData(bool showMessage)
        {
            ucAddress.SaveData(true);
            ucStructureDamage.SaveData(true);
            ucCost.SaveData(true);
            ucElementPercentages.SaveData(true);
            ucOutputSummary.SaveData();

            // Validation runs on the shared _Assessment only after every tab has saved into it,
            // using the LatLong setting.
            List<ValidationRuleViewModel> failed = new DataValidationViewService().RunValidationCheck(_Assessment, Properties.Settings.Default.LatLong);
            ucAddress.ShowErrorIcons(failed);
            ucStructureDamage.ShowErrorIcons(failed);
            ucCost.ShowErrorIcons(failed);

            // The side bar and the main window's counts refresh after validation, so they reflect
            // the saved state.
            LoadSideBar();
            ((MainWindow)Application.Current.MainWindow).LoadCounts();
        }

        /// <summary>Shows the default photo, the address and the verdict of the assessment.</summary>
        public void LoadSideBar()
        {
            AttachmentViewModel attachment = _AssessmentService.GetDefaultAttachment(_Assessment.Inspection.AssessmentID);
            string path = UtilityViewService.GetPhotoPath() + attachment.FileName;
            // An empty file name or a file missing on disk falls back to a placeholder for the
            // structure type. StructureTypeID 1 gets the residential picture, and any other value
            // the non-residential one.
            if (string.IsNullOrEmpty(attachment.FileName) || !File.Exists(path))
            {
                path = AppDomain.CurrentDomain.BaseDirectory + "images/" + (_Assessment.Structure.StructureTypeID == 1 ? "ImageNotAvailableRes.jpg" : "ImageNotAvailableNonRes.jpg");
            }
            // If even the placeholder is missing, the image is cleared instead of throwing.
            imageDefault.Source = File.Exists(path) ? ucFilePhoto.BitmapFromUri(new Uri(path)) : null;

            labelAddress.Text = _Assessment.Structure.StreetNumber + " " + _Assessment.Structure.StreetName + Environment.NewLine + _Assessment.Structure.City;
            labelOwner.Text = _Assessment.Structure.OwnerFirstName + " " + _Assessment.Structure.OwnerLastName;
            // A DamageMessage on the inspection wins; the calculated FinalAssessment shows only
            // when that message is null.
            labelFinalAssessment.Text = _Assessment.Inspection.DamageMessage ?? _CalcModel.FinalAssessment;
        }

        public void ReloadCustomFieldLabels()
        {
            // Only the address tab reloads its custom field labels.
            ucAddress.GetCustomFieldResults();
        }
    }
}
