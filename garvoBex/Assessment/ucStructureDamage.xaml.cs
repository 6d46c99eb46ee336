/*
 * Runs the structure and damage tab of an assessment. LoadData fills lookup combo boxes and text
 * fields from the shared AssessmentViewModel, and SaveData writes them back, optionally saving
 * them through AssessmentService. Several selection handlers copy values into sibling controls of
 * the ucAssessment found as the first child of MainWindow.MainDock, then call RunCalcs, which
 * fills that control's calculation model and runs its calculations. The static _bLoad flag marks
 * loading in progress, so change handlers skip prompts and resets while LoadData runs. Most lookup
 * combos put a 'Make Selection...' entry with LookupID 0 at index 0, and SaveData turns that entry
 * back into null.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Editors;
using BLL.Util;
using BLL.ViewModel;
using BLL.Service;
using System.Collections.Generic;

namespace garvoBex.Assessment
{
    /// <summary>
    /// Interaction logic for ucStructureDamage.xaml
    /// </summary>
    public partial class ucStructureDamage : UserControl
    {
        #region Class Members
        /// <summary>
        /// Static, so this value is shared by every instance of the control; LoadData copies it
        /// from the current model.
        /// </summary>
        private static Guid _AssessmentID;
        private static Guid _PropertyID;

        /// <summary>
        /// True while LoadData runs and while a rejected structure-type change is reverted. Change
        /// handlers check it to skip confirmation prompts and resets of dependent combos. Being
        /// static, it is shared across all instances of the control.
        /// </summary>
        private static bool _bLoad = false;

        /// <summary>
        /// Used only by SaveData, and only when it is asked to write to the database.
        /// </summary>
        public BLL.Service.AssessmentService _AssessmentService = new BLL.Service.AssessmentService();
        /// <summary>
        /// Public so the parent can replace it with the real assessment before LoadData is called;
        /// every Load method and SaveData read and write this object.
        /// </summary>
        public AssessmentViewModel _Assessment = new AssessmentViewModel();

        /// <summary>
        /// Creates empty Inspection and Structure models so that handlers which read _Assessment
        /// before the parent assigns real data do not hit null members.
        /// </summary>
        public ucStructureDamage()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because the grids it walks exist only once the XAML
            // has been built.
            HideErrorIcons();

            //initialize _Assessment.Inspection... will use once on form it will be instantiated from parent form
            _Assessment.Inspection = new InspectionViewModel();

            //initialize _Assessment.Structure... will use once on form it will be instantiated from parent form
            _Assessment.Structure = new StructureViewModel();
        }
        #endregion

        #region Events & Methods
        /// <summary>
        /// On load, the tab first applies the physical-damage lock to the sibling controls and then
        /// recalculates with whatever the combos currently hold.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetPhysicalDamage();

            //run our calculations
            RunCalcs();
        }
        /// <summary>
        /// Walks only the direct visual children of the four grids. It collapses each child whose
        /// type is exactly Image and whose name contains "image" in any case. Help icons such as
        /// imgHelpFoundation lower-case to "imghelpfoundation", which does not contain "image", so
        /// they stay visible.
        /// </summary>
        private void HideErrorIcons()
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(gridMain); i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(gridMain, i);
                // Compares the runtime type name, so a class derived from Image would not match
                // and would be left alone.
                if (v.GetType().Name.ToLower() == "image")
                {
                    Image ii = (Image)v;
                    if (ii.Name.ToLower().Contains("image"))
                    {
                        ii.Visibility = Visibility.Collapsed;
                    }
                }
            }
            // The same scan as above, applied to the residential grid; the next two loops repeat
            // it for the story and non-residential grids.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(gridRes); i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(gridRes, i);
                if (v.GetType().Name.ToLower() == "image")
                {
                    Image ii = (Image)v;
                    if (ii.Name.ToLower().Contains("image"))
                    {
                        ii.Visibility = Visibility.Collapsed;
                    }
                }
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(gridStory); i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(gridStory, i);
                if (v.GetType().Name.ToLower() == "image")
                {
                    Image ii = (Image)v;
                    if (ii.Name.ToLower().Contains("image"))
                    {
                        ii.Visibility = Visibility.Collapsed;
                    }
                }
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(gridNonRes); i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(gridNonRes, i);
                if (v.GetType().Name.ToLower() == "image")
                {
                    Image ii = (Image)v;
                    if (ii.Name.ToLower().Contains("image"))
                    {
                        ii.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }
        /// <summary>
        /// Resets all error icons, then shows one icon per validation rule for the
        /// "Structure/Damage" tab. Each icon is found by the name "image" plus the rule's
        /// ControlName; for example, ControlName "Foundation" looks up "imageFoundation". Its
        /// tooltip is set to the rule's message and its icon is picked by the rule's colour.
        /// </summary>
        public void ShowErrorIcons(List<ValidationRuleViewModel> validations)
        {
            HideErrorIcons();

            // The tab name must match exactly, including case, or none of the rules for this tab
            // are shown.
            foreach (var item in validations.Where(x => x.TabName == "Structure/Damage"))
            {
                // If any step throws (no image with that name, or a null PinColor), the rest of
                // that rule is skipped silently. Steps already done stay in effect, for example an
                // icon already made visible.
                try
                {
                    Image i = (Image)gridMain.FindName("image" + item.ControlName);
                    i.ToolTip = item.PinMessage;
                    i.Visibility = Visibility.Visible;
                    // The suggestion icon is the default. A colour containing "red" switches it to
                    // the stop icon, and one containing "yellow" then overrides that, so "yellow"
                    // wins when both words appear.
                    i.Source = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "/images/ErrorSuggestion_metro.ico"));
                    if (item.PinColor.ToLower().Contains("red")) { i.Source = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "/images/ErrorStop_metro.ico")); }
                    if (item.PinColor.ToLower().Contains("yellow")) { i.Source = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "/images/ErrorWarning_metro.ico")); }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Copies the model into the controls. It sets _bLoad first so that any change events
        /// raised by setting SelectedIndex or EditValue skip their prompts and resets, and it
        /// clears _bLoad at the end. The parent must have assigned _Assessment.Inspection and
        /// _Assessment.Structure before calling this.
        /// </summary>
        public void LoadData()
        {
            _bLoad = true;

            // Keeps the IDs in the static fields, so they are visible to every instance of this
            // control.
            _AssessmentID = _Assessment.Inspection.AssessmentID;
            _PropertyID = _Assessment.Structure.PropertyID;

            //StructureType
            LoadStructurType();

            //ResidenceType
            LoadResidenceType();

            //Foundation
            LoadFoundation();

            //Superstructure
            LoadSuperStructure();

            //RoofCovering
            LoadRoofCovering();

            //Exterior
            LoadExteriorFinish();

            //HVAC
            LoadHVAC();

            //Story
            LoadStory();

            //Quality
            LoadQuality();

            //CauseofDamageID
            LoadCauseOfDamage();

            //FIRMzone
            LoadFIRMZone();

            //RegulatoryFloodway
            LoadFloodway();

            //PanelSuffix
            LoadFirmSuffix();

            //LoadDurationUnits
            LoadDurationUnits();

            //LoadDamageUndermined
            LoadDamageUndermined();

            //StructureUse
            LoadStructureUse();

            // Sprinkler and conveyance are loaded after LoadStory. If the story combo's change
            // handler runs while the story list is loaded, it resets both combos to the
            // placeholder, so loading them afterwards restores the saved values.
            LoadSprinklerSystem();

            LoadConveyance();

            // YearOfConstruction is a nullable number; a null value's ToString gives "", so the
            // box is left empty rather than showing 0.
            textBoxConstructionYear.EditValue = _Assessment.Structure.YearOfConstruction.ToString();
            textBoxResidenceInfo.EditValue = _Assessment.Structure.StructureInformation;

            //Inspector
            textBoxInspectorName.EditValue = _Assessment.Inspection.InspectorName;
            // The stored number passes through CleanPhone before display. SaveData writes back the
            // box's text as shown, not the raw stored value.
            textBoxInspectorPhone.EditValue = VisualTools.Utilities.CleanPhone(_Assessment.Inspection.InspectorPhoneNumber);

            //Inspection
            datePickerInspection.EditValue = _Assessment.Inspection.DateofInspection;
            // A missing damage date is shown as the current moment. SaveData then stores that
            // date, so an unset date becomes set once the tab is saved.
            datePickerDamage.EditValue = _Assessment.Inspection.DateDamageOccurred == null ? DateTime.Now : _Assessment.Inspection.DateDamageOccurred;

            // flood
            textBoxFloodDuration.EditValue = _Assessment.Inspection.DurationOfFlood.HasValue ? _Assessment.Inspection.DurationOfFlood.ToString() : "";
            // Depths stay as decimal? values, so an empty model value clears the editor instead of
            // showing zero.
            textBoxDepthAboveGround.EditValue = _Assessment.Inspection.DepthOfFlood.HasValue ? _Assessment.Inspection.DepthOfFlood : (decimal?)null;
            textBoxDepthAboveFloor.EditValue = _Assessment.Inspection.DepthOfFloodAboveFFE.HasValue ? _Assessment.Inspection.DepthOfFloodAboveFFE : (decimal?)null;

            //FIRM Panel
            textBoxCommunityID.EditValue = (string.IsNullOrEmpty(_Assessment.Structure.NFIPCID)) ? "" : _Assessment.Structure.NFIPCID.ToString();
            textBoxFIRMpanelNumber.EditValue = _Assessment.Structure.FIRMPanelNumber;
            datePickerFIRMpanel.EditValue = _Assessment.Structure.FIRMPanelDate;
            // BFE is a nullable decimal (SaveData assigns decimal? to it); a null value's ToString
            // yields "", which leaves the box empty.
            textBoxBFE.EditValue = _Assessment.Structure.BFE.ToString();
            textBoxCommunityInfo.EditValue = _Assessment.Structure.CommunityInformation;
            textBoxOtherDescription.EditValue = _Assessment.Inspection.CauseOfDamageDescription;
            // The "damage undetermined" check box is bound to the inspection's PhysicalDamage
            // flag; SaveData writes the box back to the same flag.
            checkBoxDamageUndetermined.IsChecked = _Assessment.Inspection.PhysicalDamage;

            // A structure type ID of 1 is treated as residential throughout this control; any
            // other ID shows the non-residential layout.
            if (_Assessment.Structure.StructureTypeID == 1)
            {
                this.ShowHide(true);
            }
            else
            {
                this.ShowHide(false);
            }

            // Applies the physical-damage lock after the check box is set, so sibling tabs are
            // disabled when the loaded inspection has the flag.
            this.SetPhysicalDamage();

            // From here on, changes come from the user and the handlers prompt and reset as
            // normal.
            _bLoad = false;

        } // #LoadData();
        /// <summary>
        /// Toggles the residential and non-residential field sets as mirror images: each label,
        /// combo and help icon gets exactly one of the two visibilities. Residence type has no help
        /// icon in this set.
        /// </summary>
        private void ShowHide(bool isResidential)
        {
            var vResidential = isResidential ? Visibility.Visible : Visibility.Collapsed;
            var vCommercial = !isResidential ? Visibility.Visible : Visibility.Collapsed;

            //residential/commercial grids row default...
            gridNonRes.Visibility = vCommercial;
            gridRes.Visibility = vResidential;

            //non-res visibility
            labelStructureUse.Visibility = vCommercial;
            comboBoxStructureUse.Visibility = vCommercial;
            imgHelpStructureUse.Visibility = vCommercial;

            labelSprinklerSystem.Visibility = vCommercial;
            comboBoxSprinklerSystem.Visibility = vCommercial;
            imgHelpSprinklerSystem.Visibility = vCommercial;

            labelConveyance.Visibility = vCommercial;
            comboBoxConveyance.Visibility = vCommercial;
            imgHelpConveyance.Visibility = vCommercial;

            //Clearing things
            if (!_bLoad)
            {
                // Outside loading, switching layouts returns sprinkler and conveyance to the
                // placeholder at index 0, so values from the hidden set are not kept. During
                // LoadData the saved choices are left untouched.
                comboBoxSprinklerSystem.SelectedIndex = 0;
                comboBoxConveyance.SelectedIndex = 0;
            }

            //res visibility
            labelResidenceType.Visibility = vResidential;
            comboBoxResidenceType.Visibility = vResidential;

            labelFoundation.Visibility = vResidential;
            comboBoxFoundation.Visibility = vResidential;
            imgHelpFoundation.Visibility = vResidential;

            labelSuperstructure.Visibility = vResidential;
            comboBoxSuperstructure.Visibility = vResidential;
            imgHelpSuperstructure.Visibility = vResidential;

            labelRoof.Visibility = vResidential;
            comboBoxRoof.Visibility = vResidential;
            imgHelpRoof.Visibility = vResidential;

            labelExterior.Visibility = vResidential;
            comboBoxExterior.Visibility = vResidential;
            imgHelpExterior.Visibility = vResidential;

            labelHVAC.Visibility = vResidential;
            comboBoxHVAC.Visibility = vResidential;
            imgHelpHVAC.Visibility = vResidential;
        } // #ShowHide();

        /// <summary>
        /// Unlike the other loaders, this one removes the first entry of the service list and
        /// inserts no placeholder. Index 0 is therefore a real structure type and is the default.
        /// SaveData and RunCalcs read its LookupID without checking the index.
        /// </summary>
        private void LoadStructurType()
        {
            var list = LookupViewService.GetSearchStructureTypeList();
            list.RemoveAt(0);
            comboBoxStructureType.ItemsSource = list;
            comboBoxStructureType.DisplayMember = "LookupFieldName";
            comboBoxStructureType.ValueMember = "LookupID";

            comboBoxStructureType.SelectedIndex = 0;
            var index = list.FindIndex(x => x.LookupID == _Assessment.Structure.StructureTypeID);
            // A match at index 0 needs no change, because index 0 is already selected; no match
            // also leaves index 0 selected.
            if (index > 0) { comboBoxStructureType.SelectedIndex = index; }
        }
        /// <summary>
        /// Fills the combo with lookup group 11 behind the placeholder, then selects the entry
        /// whose LookupID equals the model's ResidenceTypeID. A null or unknown ID leaves the
        /// placeholder selected. The loaders below follow the same pattern with other lookup groups
        /// and model fields.
        /// </summary>
        private void LoadResidenceType()
        {
            //ResidenceType
            var lResidenceType = LookupViewService.GetLookup(11);
            // The placeholder's LookupID of 0 is what RunCalcs passes on when nothing is chosen.
            // SaveData instead checks for index 0 and stores null.
            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            lResidenceType.Insert(0, vm);
            comboBoxResidenceType.ItemsSource = lResidenceType;
            comboBoxResidenceType.DisplayMember = "LookupFieldName";
            comboBoxResidenceType.ValueMember = "LookupID";

            comboBoxResidenceType.SelectedIndex = 0;
            var index = lResidenceType.FindIndex(x => x.LookupID == _Assessment.Structure.ResidenceTypeID);
            if (index > 0) { comboBoxResidenceType.SelectedIndex = index; }
        } // ResidenceType();
        private void LoadFoundation()
        {
            var lookups = LookupViewService.GetLookup(7);
            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            lookups.Insert(0, vm);
            comboBoxFoundation.ItemsSource = lookups;
            comboBoxFoundation.DisplayMember = "LookupFieldName";
            comboBoxFoundation.ValueMember = "LookupID";

            comboBoxFoundation.SelectedIndex = 0;
            var index = lookups.FindIndex(x => x.LookupID == _Assessment.Structure.FoundationTypeID);
            if (index > 0) { comboBoxFoundation.SelectedIndex = index; }
        } // LoadFoundation();
        private void LoadSuperStructure()
        {
            var lookups = LookupViewService.GetLookup(16);
            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            lookups.Insert(0, vm);
            comboBoxSuperstructure.ItemsSource = lookups;
            comboBoxSuperstructure.DisplayMember = "LookupFieldName";
            comboBoxSuperstructure.ValueMember = "LookupID";

            comboBoxSuperstructure.SelectedIndex = 0;
            var index = lookups.FindIndex(x => x.LookupID == _Assessment.Structure.SuperStructureTypeID);
            if (index > 0) { comboBoxSuperstructure.SelectedIndex = index; }
        } // LoadSuperStructure();
        private void LoadRoofCovering()
        {
            var lookups = LookupViewService.GetLookup(12);
            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            lookups.Insert(0, vm);
            comboBoxRoof.ItemsSource = lookups;
            comboBoxRoof.DisplayMember = "LookupFieldName";
            comboBoxRoof.ValueMember = "LookupID";

            comboBoxRoof.SelectedIndex = 0;
            var index = lookups.FindIndex(x => x.LookupID == _Assessment.Structure.RoofCoveringTypeID);
            if (index > 0) { comboBoxRoof.SelectedIndex = index; }
        } // LoadRoofCovering();
        private void LoadExteriorFinish()
        {
            var lookups = LookupViewService.GetLookup(4);
            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            lookups.Insert(0, vm);
            comboBoxExterior.ItemsSource = lookups;
            comboBoxExterior.DisplayMember = "LookupFieldName";
            comboBoxExterior.ValueMember = "LookupID";

            comboBoxExterior.SelectedIndex = 0;
            var index = lookups.FindIndex(x => x.LookupID == _Assessment.Structure.ExteriorFinishTypeID);
            if (index > 0) { comboBoxExterior.SelectedIndex = index; }
        } // LoadExteriorFinish();
        private void LoadHVAC()
        {
            var lookups = LookupViewService.GetLookup(8);
            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            lookups.Insert(0, vm);
            comboBoxHVAC.ItemsSource = lookups;
            comboBoxHVAC.DisplayMember = "LookupFieldName";
            comboBoxHVAC.ValueMember = "LookupID";

            comboBoxHVAC.SelectedIndex = 0;
            var index = lookups.FindIndex(x => x.LookupID == _Assessment.Structure.HVACTypeID);
            if (index > 0) { comboBoxHVAC.SelectedIndex = index; }
        } // LoadHVAC();
        /// <summary>
        /// Fills the story combo with only the entries for the current structure type. An entry
        /// whose LookupValue1 contains "non" in any case is non-residential, and all other entries
        /// are residential.
        /// </summary>
        private void LoadStory()
        {
            var lStoryType = LookupViewService.GetLookup(14);
            // For example, an entry with LookupValue1 "NonRes" goes to the non-residential list;
            // "Res" does not contain "non", so it stays in the residential list.
            var storyNonRes = lStoryType.Where(x => x.LookupValue1.ToLower().Contains("non")).ToList();
            // The entries in storyNonRes are the same objects taken from lStoryType, so Except
            // removes exactly those and leaves the rest.
            var storyRes = lStoryType.Except(storyNonRes).ToList();
            // Reads the structure type from the model, not the combo, so the model must be up to
            // date before this is called from the structure-type handler.
            if (_Assessment.Structure.StructureTypeID == 1)
            {
                lStoryType = storyRes;
            }
            else
            {
                lStoryType = storyNonRes;
            }

            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            lStoryType.Insert(0, vm);
            comboBoxStory.ItemsSource = lStoryType;
            comboBoxStory.DisplayMember = "LookupFieldName";
            comboBoxStory.ValueMember = "LookupID";

            comboBoxStory.SelectedIndex = 0;
            var index = lStoryType.FindIndex(x => x.LookupID == _Assessment.Structure.StoryTypeID);
            if (index > 0) { comboBoxStory.SelectedIndex = index; }
        } // LoadStory();
        private void LoadQuality()
        {
            var lookups = LookupViewService.GetLookup(9);
            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            lookups.Insert(0, vm);
            comboBoxQuality.ItemsSource = lookups;
            comboBoxQuality.DisplayMember = "LookupFieldName";
            comboBoxQuality.ValueMember = "LookupID";

            comboBoxQuality.SelectedIndex = 0;
            var index = lookups.FindIndex(x => x.LookupID == _Assessment.Structure.StructureQualityID);
            if (index > 0) { comboBoxQuality.SelectedIndex = index; }
        } // LoadQuality();
        private void LoadCauseOfDamage()
        {
            var lookups = LookupViewService.GetLookup(3);
            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            lookups.Insert(0, vm);
            comboBoxDamageCause.ItemsSource = lookups;
            comboBoxDamageCause.DisplayMember = "LookupFieldName";
            comboBoxDamageCause.ValueMember = "LookupID";

            comboBoxDamageCause.SelectedIndex = 0;
            var index = lookups.FindIndex(x => x.LookupID == _Assessment.Inspection.CauseofDamageID);
            if (index > 0) { comboBoxDamageCause.SelectedIndex = index; }
        } // LoadCauseOfDamage();
        /// <summary>
        /// FIRM zone entries come from the lookup group named by LookupType.FirmPanelZone rather
        /// than a literal number.
        /// </summary>
        private void LoadFIRMZone()
        {
            var lookups = LookupViewService.GetLookup((int)LookupType.FirmPanelZone);
            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            lookups.Insert(0, vm);
            comboBoxFIRMzone.ItemsSource = lookups;
            comboBoxFIRMzone.DisplayMember = "LookupFieldName";
            comboBoxFIRMzone.ValueMember = "LookupID";

            comboBoxFIRMzone.SelectedIndex = 0;
            // Only a stored zone greater than zero is searched for. Otherwise the placeholder
            // stays selected.
            if (_Assessment.Structure.FIRMZone > 0)
            {
                // Matches by comparing the two IDs as strings; for equal integers this gives the
                // same result as a numeric comparison.
                var index = lookups.FindIndex(x => x.LookupID.ToString() == _Assessment.Structure.FIRMZone.ToString());
                if (index > 0) { comboBoxFIRMzone.SelectedIndex = index; }
            }
        } // LoadFIRMZone();
        private void LoadFloodway()
        {
            var lookups = LookupViewService.GetLookup((int)LookupType.Floodway);
            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            lookups.Insert(0, vm);
            comboBoxRegFloodway.ItemsSource = lookups;
            comboBoxRegFloodway.DisplayMember = "LookupFieldName";
            comboBoxRegFloodway.ValueMember = "LookupID";

            comboBoxRegFloodway.SelectedIndex = 0;
            var index = lookups.FindIndex(x => x.LookupID == _Assessment.Structure.RegulatoryFloodway);
            if (index > 0) { comboBoxRegFloodway.SelectedIndex = index; }

        } // LoadFloodway();
        /// <summary>
        /// The suffix combo lists letters behind the placeholder. It matches the saved PanelSuffix
        /// by display text, not by ID, because SaveData stores the letter itself.
        /// </summary>
        private void LoadFirmSuffix()
        {
            var list = LookupViewService.GetAlphabetList();
            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            list.Insert(0, vm);
            comboBoxSuffix.ItemsSource = list;
            comboBoxSuffix.DisplayMember = "LookupFieldName";
            comboBoxSuffix.ValueMember = "LookupID";

            comboBoxSuffix.SelectedIndex = 0;
            var index = list.FindIndex(x => x.LookupFieldName.ToString() == _Assessment.Structure.PanelSuffix);
            if (index > 0) { comboBoxSuffix.SelectedIndex = index; }
        }
        private void LoadDurationUnits()
        {
            var list = LookupViewService.GetLookup(21);
            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            list.Insert(0, vm);
            comboBoxFloodDuration.ItemsSource = list;
            comboBoxFloodDuration.DisplayMember = "LookupFieldName";
            comboBoxFloodDuration.ValueMember = "LookupID";

            comboBoxFloodDuration.SelectedIndex = 0;
            var index = list.FindIndex(x => x.LookupID == _Assessment.Inspection.DurationOfFloodUnitsID);
            if (index > 0) { comboBoxFloodDuration.SelectedIndex = index; }
        } //LoadDurationUnits();
        private void LoadDamageUndermined()
        {
            var list = LookupViewService.GetLookup(22);
            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            list.Insert(0, vm);
            comboBoxDamageUndetermined.ItemsSource = list;
            comboBoxDamageUndetermined.DisplayMember = "LookupFieldName";
            comboBoxDamageUndetermined.ValueMember = "LookupID";

            comboBoxDamageUndetermined.SelectedIndex = 0;
            var index = list.FindIndex(x => x.LookupID == _Assessment.Inspection.UndeterminedDamageTypeID);
            if (index > 0) { comboBoxDamageUndetermined.SelectedIndex = index; }
        } // LoadDamageUndermined();
        /// <summary>
        /// Residential structures get all entries of lookup group 15. Non-residential structures
        /// get only entries whose LookupValue1 contains the selected story ID as text. So it
        /// depends on the story combo already being filled and selected.
        /// </summary>
        private void LoadStructureUse()
        {
            var list = new List<LookupViewModel>();
            if (_Assessment.Structure.StructureTypeID == 1)
            {
                list = LookupViewService.GetLookup(15);
            }
            else
            {
                // The placeholder at index 0 yields a null story ID rather than the placeholder's
                // 0.
                var storyID = comboBoxStory.SelectedIndex >= 1
                    ? ((LookupViewModel)comboBoxStory.SelectedItem).LookupID
                    : (int?)null;
                // A null story ID converts to "", and every string contains "", so no story
                // selected keeps all entries. Story 101 keeps entries whose LookupValue1 contains
                // "101" anywhere, such as "101,102".
                list = LookupViewService.GetLookup(15).Where(x => x.LookupValue1.Contains(storyID.ToString())).ToList();
            }
            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            list.Insert(0, vm);
            comboBoxStructureUse.ItemsSource = list;
            comboBoxStructureUse.DisplayMember = "LookupFieldName";
            comboBoxStructureUse.ValueMember = "LookupID";

            comboBoxStructureUse.SelectedIndex = 0;
            var index = list.FindIndex(x => x.LookupID == _Assessment.Structure.StructureUseID);
            if (index > 0) { comboBoxStructureUse.SelectedIndex = index; }
        } // LoadStructureUse();
        private void LoadSprinklerSystem()
        {
            var list = LookupViewService.GetLookup(13);
            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            list.Insert(0, vm);
            comboBoxSprinklerSystem.ItemsSource = list;
            comboBoxSprinklerSystem.DisplayMember = "LookupFieldName";
            comboBoxSprinklerSystem.ValueMember = "LookupID";

            comboBoxSprinklerSystem.SelectedIndex = 0;
            var index = list.FindIndex(x => x.LookupID == _Assessment.Structure.SprinklerSystem);
            if (index > 0) { comboBoxSprinklerSystem.SelectedIndex = index; }
        } // LoadSprinklerSystem();
        private void LoadConveyance()
        {
            var list = LookupViewService.GetLookup(1);
            LookupViewModel vm = new LookupViewModel();
            vm.LookupID = 0;
            vm.LookupFieldName = "Make Selection...";
            list.Insert(0, vm);
            comboBoxConveyance.ItemsSource = list;
            comboBoxConveyance.DisplayMember = "LookupFieldName";
            comboBoxConveyance.ValueMember = "LookupID";

            comboBoxConveyance.SelectedIndex = 0;
            var index = list.FindIndex(x => x.LookupID == _Assessment.Structure.Conveyance);
            if (index > 0) { comboBoxConveyance.SelectedIndex = index; }
        } // LoadConveyance();

        /// <summary>
        /// Copies the controls back into _Assessment. Placeholder selections become null (or "" for
        /// the panel suffix), and empty text boxes become null. The model is saved through
        /// AssessmentService only when writeToDb is true; false just refreshes the in-memory model
        /// for other callers.
        /// </summary>
        public void SaveData(bool writeToDb = true)
        {
            #region StructureTypeID
            // No index check here, because the structure-type combo has no placeholder. If nothing
            // is selected, SelectedItem is null and the cast throws.
            _Assessment.Structure.StructureTypeID = ((LookupViewModel)comboBoxStructureType.SelectedItem).LookupID;
            #endregion

            #region ResidenceTypeID
            // Index 0 is the placeholder, so anything below 1 (including -1 for no selection) is
            // stored as null. The same rule applies to every lookup field below.
            _Assessment.Structure.ResidenceTypeID = comboBoxResidenceType.SelectedIndex < 1
                ? (int?)null
                : ((LookupViewModel)comboBoxResidenceType.SelectedItem).LookupID;
            #endregion

            #region FoundationTypeID
            _Assessment.Structure.FoundationTypeID = comboBoxFoundation.SelectedIndex < 1
                ? (int?)null
                : ((LookupViewModel)comboBoxFoundation.SelectedItem).LookupID;
            #endregion

            #region SuperStructureTypeID
            _Assessment.Structure.SuperStructureTypeID = comboBoxSuperstructure.SelectedIndex < 1
                ? (int?)null
                : ((LookupViewModel)comboBoxSuperstructure.SelectedItem).LookupID;
            #endregion

            #region RoofCoveringTypeID
            _Assessment.Structure.RoofCoveringTypeID = comboBoxRoof.SelectedIndex < 1
                ? (int?)null
                : ((LookupViewModel)comboBoxRoof.SelectedItem).LookupID;
            #endregion

            #region ExteriorFinishTypeID
            _Assessment.Structure.ExteriorFinishTypeID = comboBoxExterior.SelectedIndex < 1
                ? (int?)null
                : ((LookupViewModel)comboBoxExterior.SelectedItem).LookupID;
            #endregion

            #region HVACTypeID
            _Assessment.Structure.HVACTypeID = comboBoxHVAC.SelectedIndex < 1
                ? (int?)null
                : ((LookupViewModel)comboBoxHVAC.SelectedItem).LookupID;
            #endregion

            #region StructureUseID
            _Assessment.Structure.StructureUseID = comboBoxStructureUse.SelectedIndex < 1
                ? (int?)null
                : ((LookupViewModel)comboBoxStructureUse.SelectedItem).LookupID;
            #endregion

            #region SprinklerSystem
            _Assessment.Structure.SprinklerSystem = comboBoxSprinklerSystem.SelectedIndex < 1
                ? (int?)null
                : ((LookupViewModel)comboBoxSprinklerSystem.SelectedItem).LookupID;
            #endregion

            #region Conveyance
            _Assessment.Structure.Conveyance = comboBoxConveyance.SelectedIndex < 1
                ? (int?)null
                : ((LookupViewModel)comboBoxConveyance.SelectedItem).LookupID;
            #endregion

            #region StoryTypeID
            _Assessment.Structure.StoryTypeID = comboBoxStory.SelectedIndex < 1
                ? (int?)null
                : ((LookupViewModel)comboBoxStory.SelectedItem).LookupID;
            #endregion

            #region StructureQualityID
            _Assessment.Structure.StructureQualityID = comboBoxQuality.SelectedIndex < 1
                ? (int?)null
                : ((LookupViewModel)comboBoxQuality.SelectedItem).LookupID;
            #endregion

            //StructureInformation
            _Assessment.Structure.StructureInformation = textBoxResidenceInfo.Text;

            //YearOfConstruction
            _Assessment.Structure.YearOfConstruction = !string.IsNullOrEmpty(textBoxConstructionYear.Text)
                                                        ? Convert.ToInt16(textBoxConstructionYear.Text)
                                                        : (int?)null;

            //InspectorName
            _Assessment.Inspection.InspectorName = textBoxInspectorName.Text;
            //InspectorPhoneNumber
            _Assessment.Inspection.InspectorPhoneNumber = textBoxInspectorPhone.Text;
            //DateofInspection
            _Assessment.Inspection.DateofInspection = !string.IsNullOrEmpty(datePickerInspection.Text)
                                                        ? Convert.ToDateTime(datePickerInspection.Text)
                                                        : (DateTime?)null;
            //DateDamageOccurred
            _Assessment.Inspection.DateDamageOccurred = !string.IsNullOrEmpty(datePickerDamage.Text)
                                                        ? Convert.ToDateTime(datePickerDamage.Text)
                                                        : (DateTime?)null;

            // Cause of Damage
            _Assessment.Inspection.CauseofDamageID = comboBoxDamageCause.SelectedIndex < 1
                ? (int?)null
                : ((LookupViewModel)comboBoxDamageCause.SelectedItem).LookupID;

            // The undetermined-damage type is saved whether or not the check box is ticked.
            // Unticking the box resets this combo to the placeholder, which saves as null.
            _Assessment.Inspection.UndeterminedDamageTypeID = comboBoxDamageUndetermined.SelectedIndex < 1
                ? (int?)null
                : ((LookupViewModel)comboBoxDamageUndetermined.SelectedItem).LookupID;

            // IsChecked is a nullable bool, so an indeterminate (null) state is saved as false.
            _Assessment.Inspection.PhysicalDamage = checkBoxDamageUndetermined.IsChecked == true;

            _Assessment.Inspection.DurationOfFloodUnitsID = comboBoxFloodDuration.SelectedIndex < 1
                ? (int?)null
                : ((LookupViewModel)comboBoxFloodDuration.SelectedItem).LookupID;
            // Convert.ToDecimal throws FormatException on text that is not a number, and the year
            // above goes through Convert.ToInt16, which also throws OverflowException above 32767.
            // Any of these stops SaveData before anything is written to the database.
            _Assessment.Inspection.DurationOfFlood = !string.IsNullOrEmpty(textBoxFloodDuration.Text)
                                                        ? Convert.ToDecimal(textBoxFloodDuration.Text)
                                                        : (decimal?)null;
            _Assessment.Inspection.DepthOfFlood = !string.IsNullOrEmpty(textBoxDepthAboveGround.Text)
                                                        ? Convert.ToDecimal(textBoxDepthAboveGround.Text)
                                                        : (decimal?)null;
            _Assessment.Inspection.DepthOfFloodAboveFFE = !string.IsNullOrEmpty(textBoxDepthAboveFloor.Text)
                                                        ? Convert.ToDecimal(textBoxDepthAboveFloor.Text)
                                                        : (decimal?)null;

            //FIRMpanelNumber
            _Assessment.Structure.FIRMPanelNumber = textBoxFIRMpanelNumber.Text;
            //PanelSuffix
            _Assessment.Structure.PanelSuffix = comboBoxSuffix.SelectedIndex < 1
                ? ""
                : ((LookupViewModel)comboBoxSuffix.SelectedItem).LookupFieldName;
            //FIRMPanelDate
            _Assessment.Structure.FIRMPanelDate = !string.IsNullOrEmpty(datePickerFIRMpanel.Text)
                                                        ? Convert.ToDateTime(datePickerFIRMpanel.Text)
                                                        : (DateTime?)null;
            //FIRMZone
            _Assessment.Structure.FIRMZone = comboBoxFIRMzone.SelectedIndex < 1
                ? (int?)null
                : ((LookupViewModel)comboBoxFIRMzone.SelectedItem).LookupID;

            //RegulatoryFloodway
            _Assessment.Structure.RegulatoryFloodway = comboBoxRegFloodway.SelectedIndex < 1
                ? (int?)null
                : ((LookupViewModel)comboBoxRegFloodway.SelectedItem).LookupID;

            //BFE
            _Assessment.Structure.BFE = !string.IsNullOrEmpty(textBoxBFE.Text)
                                                        ? Convert.ToDecimal(textBoxBFE.Text)
                                                        : (decimal?)null;
            //CommunityInformation
            _Assessment.Structure.CommunityInformation = textBoxCommunityInfo.Text;

            // other
            _Assessment.Inspection.CauseOfDamageDescription = textBoxOtherDescription.Text;

            // The model has already been updated at this point whether or not it is saved.
            if (writeToDb)
            {
                _AssessmentService.SaveStructureTab(_Assessment);
            }
        } // SaveData();

        /// <summary>
        /// Copies structure type, residence type, structure use and story into the cost control's
        /// model, then has that control reload its cost adjustments and depreciation. reset is
        /// passed on to SetDepreciationValue; it is true only when the structure type changes.
        /// </summary>
        private void UpdateOtherControls(bool reset = false)
        {
            //Find the cost form in case they change anything on this form that would
            //cause the cost controls to need some changes.
            MainWindow mainWindow = ((MainWindow)Application.Current.MainWindow);
            // When no assessment view is docked, nothing is copied. This guard is repeated
            // wherever the sibling controls are reached.
            if (mainWindow.MainDock.Children.Count > 0)
            {
                ucAssessment ucA = ((ucAssessment)mainWindow.MainDock.Children[0]);

                // RunCalcs later reads structure type and residence type from this cost model, so
                // this copy must happen before RunCalcs to reach the calculation.
                ucA.ucCost._Assessment.Structure.StructureTypeID =
                    ((LookupViewModel)comboBoxStructureType.SelectedItem).LookupID;

                ucA.ucCost._Assessment.Structure.ResidenceTypeID = comboBoxResidenceType.SelectedIndex < 1
                    ? (int?)null
                    : ((LookupViewModel)comboBoxResidenceType.SelectedItem).LookupID;

                ucA.ucCost._Assessment.Structure.StructureUseID = comboBoxStructureUse.SelectedIndex < 1
                    ? (int?)null
                    : ((LookupViewModel)comboBoxStructureUse.SelectedItem).LookupID;

                ucA.ucCost._Assessment.Structure.StoryTypeID = comboBoxStory.SelectedIndex < 1
                    ? (int?)null
                    : ((LookupViewModel)comboBoxStory.SelectedItem).LookupID;

                ucA.ucCost.LoadCostAdjustments(true);
                ucA.ucCost.SetDepreciationValue(reset);
            }
        }
        #endregion

        #region Control Events
        /// <summary>
        /// Handles both ticking and unticking, because it branches on IsChecked. Ticking asks for
        /// confirmation and then wipes and locks the cost, element-percentage and output-summary
        /// controls. Unticking unlocks them and resets the undetermined-damage combo. Both paths
        /// end by recalculating.
        /// </summary>
        private void checkBoxDamageUndetermined_Checked(object sender, RoutedEventArgs e)
        {
            // LoadData sets the box from the model, which would otherwise raise the prompt and
            // wipe data while loading.
            if (_bLoad) { return; }

            MainWindow mainWindow = ((MainWindow)Application.Current.MainWindow);

            if (checkBoxDamageUndetermined.IsChecked == true)
            {
                string ss = "Selecting Damage Undetermined will reset Cost and Element Percentages to zero. Are you sure you want to do this?";
                if (MessageBox.Show(ss, "Assessment", MessageBoxButton.YesNo,
                    MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    // The reason combo can be used only while the box is ticked; the unticked
                    // branch disables it again.
                    comboBoxDamageUndetermined.IsEnabled = true;

                    if (mainWindow.MainDock.Children.Count > 0)
                    {
                        ucAssessment ucA = ((ucAssessment)mainWindow.MainDock.Children[0]);

                        // Sets the cost control's own bLoad before its fields are overwritten
                        // below. SetPhysicalDamage does the same when it locks those controls.
                        ucA.ucCost.bLoad = true;
                        ucA.ucCost.IsEnabled = false;
                        ucA.ucElementPercentages.IsEnabled = false;
                        ucA.ucOutputSummary.IsEnabled = false;

                        // Base cost and geographic adjustment become 1 and depreciation becomes 0.
                        // The cost reference is cleared.
                        ucA.ucCost.textBoxBaseCost.EditValue = 1;
                        ucA.ucCost.textBoxGeoAdjust.EditValue = 1;
                        ucA.ucCost.textBoxCostDataReference.EditValue = "";
                        ucA.ucCost.textBoxDepreciation.EditValue = 0;

                        // Deletes all stored shapes for this property, keyed by the property ID as
                        // a string, before the square footage is reloaded.
                        BLL.Services.ShapeViewService srv = new BLL.Services.ShapeViewService();
                        srv.DeleteAllShapes(_Assessment.Structure.PropertyID.ToString());

                        ucA.ucCost.LoadSquareFootage();

                        // The cost control's depreciation combo is set to the object returned for
                        // lookup 389, so that selection is picked for the locked state.
                        var dea = LookupViewService.GetSingleLookup(389);
                        ucA.ucCost.comboBoxDepreciation.SelectedItem = dea;

                        if (comboBoxDamageUndetermined.SelectedIndex > 0)
                        {

                            var n = (LookupViewModel)comboBoxDamageUndetermined.SelectedItem;
                            ucA.ucCost.textBoxDescription.Text = n.LookupFieldName;
                        }
                        // Clears the cost adjustment collections in the model and then resets and
                        // reloads the adjustment table. Element percentages and the output summary
                        // estimates are emptied the same way just below.
                        ucA.ucCost._Assessment.AdditionalAdjustments.Clear();
                        ucA.ucCost._Assessment.CostAdjustments.Clear();
                        ucA.ucCost.ResetAdditionalAdjustments(); //actual real data table...
                        ucA.ucCost.LoadCostAdjustments(false);

                        ucA.ucElementPercentages._Assessment.ElementPercentages.Clear();
                        ucA.ucElementPercentages.ResetValues();

                        ucA.ucOutputSummary.tTaxAssess.EditValue = null;
                        ucA.ucOutputSummary.tProfMarketAppraisal.EditValue = null;
                        ucA.ucOutputSummary.tFactorAdj.EditValue = null;
                        ucA.ucOutputSummary.tContractorEst.EditValue = null;
                        ucA.ucOutputSummary.tCommunityEst.EditValue = null;
                        ucA.ucOutputSummary.tPercentExisting.EditValue = null;
                    }
                }
                else
                {
                    // Declining unticks the box again, so the tab keeps its previous, unlocked
                    // state.
                    checkBoxDamageUndetermined.IsChecked = false;
                }
            }
            else
            {
                // Re-enables the sibling controls and resets the cost control's depreciation
                // choice and text. Values cleared when the box was ticked are not brought back.
                if (mainWindow.MainDock.Children.Count > 0)
                {
                    ucAssessment ucA = ((ucAssessment)mainWindow.MainDock.Children[0]);
                    ucA.ucCost.IsEnabled = true;
                    ucA.ucElementPercentages.IsEnabled = true;
                    ucA.ucOutputSummary.IsEnabled = true;

                    ucA.ucCost.comboBoxDepreciation.SelectedIndex = 0;
                    ucA.ucCost.textBoxDepreciation.Text = "";
                }

                // Resets the reason to the placeholder, which SaveData stores as null.
                comboBoxDamageUndetermined.SelectedIndex = 0;
                comboBoxDamageUndetermined.IsEnabled = false;
            }
            // Runs in both branches, so the calculation's undetermined-damage message follows the
            // check box.
            RunCalcs();
        }
        /// <summary>
        /// Gives an information message when the chosen reason's text is "other" in any case. It
        /// copies any real reason (index above 0) into the cost control's description box, then
        /// recalculates.
        /// </summary>
        private void comboBoxDamageUndetermined_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (_bLoad) { return; }

            // SelectedItemValue is null when nothing is selected, which avoids casting a null
            // SelectedItem in the text check.
            if (comboBoxDamageUndetermined.SelectedItemValue != null)
            {
                if (((LookupViewModel)comboBoxDamageUndetermined.SelectedItem).LookupFieldName.ToLower() == "other")
                {
                    string ss = "You have selected 'Other' for the 'Damage Undetermined' option for this assessment. If the 'Damage Undertermined' option isn't available here, " +
                                "it is recommended that you clarify the 'Other' option in the 'Residence Information' text field. ";
                    MessageBox.Show(ss, "Assessment", MessageBoxButton.OK,
                        MessageBoxImage.Information);
                }
            }

            if (comboBoxDamageUndetermined.SelectedIndex > 0)
            {
                MainWindow mainWindow = ((MainWindow)Application.Current.MainWindow);
                if (mainWindow.MainDock.Children.Count > 0)
                {
                    ucAssessment ucA = ((ucAssessment)mainWindow.MainDock.Children[0]);
                    LookupViewModel n = (LookupViewModel)comboBoxDamageUndetermined.SelectedItem;
                    ucA.ucCost.textBoxDescription.Text = n.LookupFieldName;
                }
            }

            RunCalcs();
        }//#switch

        /// <summary>
        /// Runs on every structure-type change. During loading it refreshes calculations, the story
        /// list and the layout without asking. Otherwise the user confirms; a yes also pushes the
        /// change to the cost control with a depreciation reset, and a no reverts the combo.
        /// </summary>
        private void comboBoxStructureType_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (comboBoxStructureType.SelectedItemValue != null)
            {
                string ss = "You have selected a different 'Structure Type', doing so will reset all the calculations. Are you sure you want to do this? ";
                // SelectedIndex 1 maps to the non-residential layout and 0 to the residential one,
                // matching the two-entry list set up in LoadStructurType.
                if (_bLoad)
                {
                    this.RunCalcs();
                    this.LoadStory();
                    this.ShowHide(comboBoxStructureType.SelectedIndex == 1 ? false : true);
                }
                else if (MessageBox.Show(ss, "Assessment", MessageBoxButton.YesNo,
                        MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    this.RunCalcs();
                    this.LoadStory();
                    this.ShowHide(comboBoxStructureType.SelectedIndex == 1 ? false : true);
                    this.UpdateOtherControls(true);
                }
                else
                {
                    // With two entries, flipping between index 0 and 1 restores the previous
                    // choice. _bLoad is set around the flip so the event raised by it takes the
                    // no-prompt branch instead of asking again.
                    _bLoad = true;
                    comboBoxStructureType.SelectedIndex =
                        comboBoxStructureType.SelectedIndex == 1 ? 0 : 1;
                    _bLoad = false;
                }
            }
        } //#switch
        #endregion

        #region Methods
        /// <summary>
        /// Feeds the current selections into the docked assessment's calculation model and runs its
        /// calculations. Structure type also goes to the element-percentage control so it can show
        /// or hide rows. Nothing happens when no assessment view is docked.
        /// </summary>
        public void RunCalcs()
        {
            MainWindow mainWindow = ((MainWindow)(Application.Current.MainWindow));

            if (mainWindow.MainDock.Children.Count > 0)
            {
                ucAssessment ucA = ((ucAssessment)(mainWindow.MainDock.Children[0]));

                ucA.ucElementPercentages._Assessment.Structure.StructureTypeID =
                    ((LookupViewModel)comboBoxStructureType.SelectedItem).LookupID;

                ucA.ucElementPercentages.ShowHideRows();

                // Structure type and residence type are read from the cost control's model, which
                // UpdateOtherControls fills, not from this form's combos. Convert.ToInt32 turns a
                // null residence type into 0.
                ucA._CalcModel.StructureTypeID = Convert.ToInt32(ucA.ucCost._Assessment.Structure.StructureTypeID);
                ucA._CalcModel.ResidentialData.ResidenceID = Convert.ToInt32(ucA.ucCost._Assessment.Structure.ResidenceTypeID);
                // The remaining IDs come straight from the combos, so a placeholder selection
                // passes LookupID 0. Both the residential and commercial data are filled whatever
                // the structure type.
                ucA._CalcModel.ResidentialData.FoundationID = ((LookupViewModel)comboBoxFoundation.SelectedItem).LookupID;
                ucA._CalcModel.ResidentialData.SuperstructureID = ((LookupViewModel)comboBoxSuperstructure.SelectedItem).LookupID;
                ucA._CalcModel.ResidentialData.RoofCoveringID = ((LookupViewModel)comboBoxRoof.SelectedItem).LookupID;
                ucA._CalcModel.ResidentialData.ExteriorFinishID = ((LookupViewModel)comboBoxExterior.SelectedItem).LookupID;
                ucA._CalcModel.ResidentialData.HvacID = ((LookupViewModel)comboBoxHVAC.SelectedItem).LookupID;
                ucA._CalcModel.ResidentialData.StoryID = ((LookupViewModel)comboBoxStory.SelectedItem).LookupID;
                ucA._CalcModel.CommercialData.StoryID = ((LookupViewModel)comboBoxStory.SelectedItem).LookupID;
                ucA._CalcModel.CommercialData.StructureUseID = ((LookupViewModel)comboBoxStructureUse.SelectedItem).LookupID;
                ucA._CalcModel.CommercialData.SprinklerID = ((LookupViewModel)comboBoxSprinklerSystem.SelectedItem).LookupID;
                ucA._CalcModel.CommercialData.ConveyanceID = ((LookupViewModel)comboBoxConveyance.SelectedItem).LookupID;
                // When the box is ticked, the message is the reason combo's display text; with the
                // placeholder still selected that is "Make Selection...". When unticked, it is "".
                if (checkBoxDamageUndetermined.IsChecked == true)
                {
                    var f = ((LookupViewModel)comboBoxDamageUndetermined.SelectedItem);
                    ucA._CalcModel.DamageUndeterminedMessage = f.LookupFieldName;
                }
                else { ucA._CalcModel.DamageUndeterminedMessage = ""; }
                ucA.RunCalculations();
            }
        }

        /// <summary>
        /// Applies the lock only when the model's PhysicalDamage flag is set: it enables the reason
        /// combo and disables the three sibling controls. With the flag clear it does nothing, so
        /// it never re-enables anything.
        /// </summary>
        private void SetPhysicalDamage()
        {
            MainWindow mainWindow = ((MainWindow)Application.Current.MainWindow);

            if (_Assessment.Inspection.PhysicalDamage)
            {
                this.comboBoxDamageUndetermined.IsEnabled = true;

                if (mainWindow.MainDock.Children.Count > 0)
                {
                    ucAssessment ucA = ((ucAssessment)mainWindow.MainDock.Children[0]);

                    ucA.ucCost.bLoad = true;
                    ucA.ucCost.IsEnabled = false;
                    ucA.ucElementPercentages.IsEnabled = false;
                    ucA.ucOutputSummary.IsEnabled = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// A residence-type change reaches the calculation only through the cost model, so
        /// UpdateOtherControls must run before RunCalcs.
        /// </summary>
        private void comboBoxResidenceType_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.UpdateOtherControls();
            RunCalcs();
        }

        private void comboBoxStructureUse_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.UpdateOtherControls();
            RunCalcs();
        }

        /// <summary>
        /// Story drives which non-residential extras apply. Sprinkler and conveyance are disabled
        /// and reset to the placeholder on every change, and then turned back on only for specific
        /// story IDs. The structure-use list is then refiltered for the new story.
        /// </summary>
        private void comboBoxStory_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            //clearing items...
            comboBoxConveyance.IsEnabled = false;
            comboBoxSprinklerSystem.IsEnabled = false;
            comboBoxConveyance.SelectedIndex = 0;
            comboBoxSprinklerSystem.SelectedIndex = 0;

            // The placeholder yields null, which matches neither ID below, so both extras stay
            // disabled.
            var storyID = comboBoxStory.SelectedIndex >= 1
                    ? ((LookupViewModel)comboBoxStory.SelectedItem).LookupID
                    : (int?)null;

            // Story 101 enables only the sprinkler combo; story 102 enables both sprinkler and
            // conveyance.
            if (storyID == 101)
            {
                comboBoxSprinklerSystem.IsEnabled = true;

            }
            if (storyID == 102)
            {
                comboBoxSprinklerSystem.IsEnabled = true;
                comboBoxConveyance.IsEnabled = true;
            }

            // Refiltering structure use here keeps its list in step with the new story, and must
            // happen before the values are pushed to the cost control and recalculated.
            this.LoadStructureUse();

            this.UpdateOtherControls();
            RunCalcs();
        }

        /// <summary>
        /// Works from the selected cause's display text rather than its ID. Text containing "flood"
        /// in any case enables the flood duration and depth inputs; any other cause disables and
        /// clears them. Text containing "other" shows the free-text description; any other cause
        /// hides it and clears it.
        /// </summary>
        private void comboBoxDamageCause_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.textBoxFloodDuration.IsEnabled = false;
            this.comboBoxFloodDuration.IsEnabled = false;
            this.textBoxDepthAboveFloor.IsEnabled = false;
            this.textBoxDepthAboveGround.IsEnabled = false;
            // Visibility.Hidden keeps the description's layout space when it is not shown, unlike
            // Collapsed.
            this.textBoxOtherDescription.Visibility = Visibility.Hidden;
            this.labelOtherDescription.Visibility = Visibility.Hidden;

            if (this.comboBoxDamageCause.Text.ToLower().Contains("flood"))
            {
                this.textBoxFloodDuration.IsEnabled = true;
                this.comboBoxFloodDuration.IsEnabled = true;
                this.textBoxDepthAboveFloor.IsEnabled = true;
                this.textBoxDepthAboveGround.IsEnabled = true;
            }
            else
            {
                // Clearing the flood fields means SaveData stores null for duration and both
                // depths when the cause is not a flood.
                this.textBoxFloodDuration.EditValue = string.Empty;
                this.comboBoxFloodDuration.SelectedIndex = 0;
                this.textBoxDepthAboveFloor.EditValue = string.Empty;
                this.textBoxDepthAboveGround.EditValue = string.Empty;
            }

            if (this.comboBoxDamageCause.Text.ToLower().Contains("other"))
            {
                this.labelOtherDescription.Visibility = Visibility.Visible;
                this.textBoxOtherDescription.Visibility = Visibility.Visible;
            }
            else
            {
                this.textBoxOtherDescription.EditValue = string.Empty;
            }
        }

        /// <summary>
        /// Shared change handler for combos that only need a recalculation, without copying
        /// anything into the cost control.
        /// </summary>
        private void comboBox_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.RunCalcs();
        }
        /// <summary>
        /// Each help button opens the user manual at a fixed page key as a modal dialog owned by
        /// the main window; several buttons share the same key.
        /// </summary>
        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = ((MainWindow)(Application.Current.MainWindow));
            var f = new Help.DisplayUserManual("75"); f.Owner = mainWindow; f.ShowDialog();
        }

        private void btnHelp1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = ((MainWindow)(Application.Current.MainWindow));
            var f = new Help.DisplayUserManual("75"); f.Owner = mainWindow; f.ShowDialog();
        }

        private void btnHelp2_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = ((MainWindow)(Application.Current.MainWindow));
            var f = new Help.DisplayUserManual("75"); f.Owner = mainWindow; f.ShowDialog();
        }

        private void btnHelp4_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = ((MainWindow)(Application.Current.MainWindow));
            var f = new Help.DisplayUserManual("65"); f.Owner = mainWindow; f.ShowDialog();
        }

        private void btnHelp5_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = ((MainWindow)(Application.Current.MainWindow));
            var f = new Help.DisplayUserManual("66"); f.Owner = mainWindow; f.ShowDialog();
        }

        private void btnHelp6_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = ((MainWindow)(Application.Current.MainWindow));
            var f = new Help.DisplayUserManual("66"); f.Owner = mainWindow; f.ShowDialog();
        }

        private void btnHelp7_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = ((MainWindow)(Application.Current.MainWindow));
            var f = new Help.DisplayUserManual("66"); f.Owner = mainWindow; f.ShowDialog();
        }

        private void btnHelp8_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = ((MainWindow)(Application.Current.MainWindow));
            var f = new Help.DisplayUserManual("67"); f.Owner = mainWindow; f.ShowDialog();
        }

        private void btnHelp9_Click(object sender, RoutedEventArgs e)
        {
            var help = "";
            MainWindow mainWindow = ((MainWindow)(Application.Current.MainWindow));
            // Picks the manual page from the structure type stored in the model, not the combo, so
            // a changed but unsaved selection still opens the page for the stored type.
            if (_Assessment.Structure.StructureTypeID == 1)
            { help = "57"; }
            else { help = "74"; }
            var f = new Help.DisplayUserManual(help); f.Owner = mainWindow; f.ShowDialog();
        }

        private void btnHelp10_Click(object sender, RoutedEventArgs e)
        {
            var help = "";
            MainWindow mainWindow = ((MainWindow)(Application.Current.MainWindow));
            if (_Assessment.Structure.StructureTypeID == 1)
            { help = "58"; }
            else { help = "75"; }
            var f = new Help.DisplayUserManual(help); f.Owner = mainWindow; f.ShowDialog();
        }
    }
}
