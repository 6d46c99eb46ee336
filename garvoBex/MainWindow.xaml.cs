/*
 * Runs the application's main window: one dock area shows a single screen control at a time, and a
 * menu bar either swaps that control through LoadControl or opens modal dialogs owned by the
 * window. The constructor wires the Save and Help commands, shows the main menu, then fills the
 * header counts and database labels, the recent-assessments menu and the preference check marks,
 * in that order. Each preference toggle saves the choice through the shared user-default service,
 * copies it into the application settings and keeps its paired On/Off items mutually exclusive.
 * Save acts on whatever control sits first in the dock, choosing what to call by that control's
 * type name.
 */
using BLL;
using BLL.Service;
using BLL.Util;
using BLL.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace garvoBex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// One instance is shared by the preference loader and every toggle handler; the other
        /// loaders create a fresh service of their own on each call.
        /// </summary>
        public UserDefaultViewService _UserDefaultViewService = new UserDefaultViewService();

        public MainWindow()
        {
            // Must run first, because the named XAML controls used by every loader below are not
            // created until it runs.
            InitializeComponent();

            //This is a really bad hack because WPF prevents using the save command when its done like traditional winforms
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, Save_Executed, Save_CanExecute));
            // Bound on the window, so the standard Save (Ctrl+S) and Help (F1) commands reach
            // these handlers from any focused child control; both CanExecute handlers always
            // answer true.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, Help_Executed, Help_CanExecute));

            // With no arguments this takes the default branch and shows the main menu; it also
            // calls LoadCounts, so the counts are fetched here and again inside LoadData.
            LoadControl();
            LoadData();
            LoadLastFive();
            // Runs last so the check marks and the Lat/Long header text match the stored
            // preferences once the window appears.
            LoadUserDefaults();
        }

        /// <summary>
        /// Fills the header area: centred labels, record counts, database name and the user-access
        /// warning, then calls the lookup and photo-path services.
        /// </summary>
        public void LoadData()
        {
            labelAssessments.TextAlignment = TextAlignment.Center;
            labelProperties.TextAlignment = TextAlignment.Center;
            labelAssessmentsCount.TextAlignment = TextAlignment.Center;
            labelPropertiesCount.TextAlignment = TextAlignment.Center;

            LoadCounts();

            LoadDatabaseName();

            LoadDatabaseAccessed();

            LookupViewService.GetAllCounties();
            LookupViewService.GetLookup((int)LookupType.Suffix, false);

            CalculationEngine.Calculations calculations = new CalculationEngine.Calculations();

            UtilityViewService.GetPhotoPath();
        }

        public void LoadUserDefaults()
        {
            // The stored defaults are read once, and their three flags are copied into
            // Properties.Settings.Default so the in-memory settings match what the service holds.
            UserDefaultViewModel _UserDefault = _UserDefaultViewService.GetUserDefaults();
            Properties.Settings.Default.AutoSpellCheck = _UserDefault.AutoSpellCheck;
            Properties.Settings.Default.LatLong = _UserDefault.LatLong;
            Properties.Settings.Default.DefaultValues = _UserDefault.UseDefaults;

            // Each branch sets both items of a pair, so exactly one of On/Off is checked; only the
            // Lat/Long pair also rewrites its submenu header to state the current mode.
            if (_UserDefault.LatLong == true)
            {
                menuLatOn.IsChecked = true;
                menuLatOff.IsChecked = false;
                menuLatLonHeader.Header = "Latitude/Longitude Validation (Is On)";
            }
            else
            {
                menuLatOn.IsChecked = false;
                menuLatOff.IsChecked = true;
                menuLatLonHeader.Header = "Latitude/Longitude Validation (Is Off)";
            }

            if (_UserDefault.AutoSpellCheck == true)
            {
                menuSpellOn.IsChecked = true;
                menuSpellOff.IsChecked = false;
            }
            else
            {
                menuSpellOn.IsChecked = false;
                menuSpellOff.IsChecked = true;
            }

            if (_UserDefault.UseDefaults == true)
            {
                menuDefaultOn.IsChecked = true;
                menuDefaultOff.IsChecked = false;
            }
            else
            {
                menuDefaultOn.IsChecked = false;
                menuDefaultOff.IsChecked = true;
            }
        }

        /// <summary>
        /// Each toggle handler follows the same order: persist the choice through the service, set
        /// both check marks so the partner item is cleared, then update the in-memory setting.
        /// </summary>
        private void menuSpellOn_Checked(object sender, RoutedEventArgs e)
        {
            _UserDefaultViewService.ActivateSpellCheck(true);
            menuSpellOn.IsChecked = true;
            menuSpellOff.IsChecked = false;
            Properties.Settings.Default.AutoSpellCheck = true;
        }

        private void menuSpellOff_Checked(object sender, RoutedEventArgs e)
        {
            _UserDefaultViewService.ActivateSpellCheck(false);
            menuSpellOn.IsChecked = false;
            menuSpellOff.IsChecked = true;
            Properties.Settings.Default.AutoSpellCheck = false;
        }

        /// <summary>
        /// Besides the check marks, the Lat/Long handlers rewrite the submenu header text, keeping
        /// it in step with LoadUserDefaults.
        /// </summary>
        private void menuLatOn_Checked(object sender, RoutedEventArgs e)
        {
            _UserDefaultViewService.ActivateLatLong(true);
            menuLatOn.IsChecked = true;
            menuLatOff.IsChecked = false;
            menuLatLonHeader.Header = "Latitude/Longitude Validation (Is On)";
            Properties.Settings.Default.LatLong = true;
        }

        private void menuLatOff_Checked(object sender, RoutedEventArgs e)
        {
            _UserDefaultViewService.ActivateLatLong(false);
            menuLatOn.IsChecked = false;
            menuLatOff.IsChecked = true;
            menuLatLonHeader.Header = "Latitude/Longitude Validation (Is Off)";
            Properties.Settings.Default.LatLong = false;
        }

        private void menuDefaultOn_Checked(object sender, RoutedEventArgs e)
        {
            // Same pattern as the other toggles, for the use-defaults preference; the service
            // method name is used as it stands.
            _UserDefaultViewService.ActivatUseDefaults(true);
            menuDefaultOn.IsChecked = true;
            menuDefaultOff.IsChecked = false;
            Properties.Settings.Default.DefaultValues = true;
        }

        private void menuDefaultOff_Checked(object sender, RoutedEventArgs e)
        {
            _UserDefaultViewService.ActivatUseDefaults(false);
            menuDefaultOn.IsChecked = false;
            menuDefaultOff.IsChecked = true;
            Properties.Settings.Default.DefaultValues = false;
        }

        /// <summary>
        /// Called from LoadControl, so every screen change refreshes the assessment and structure
        /// counts shown as plain integer text.
        /// </summary>
        public void LoadCounts()
        {
            PropertyCardService _PropertyCardService = new PropertyCardService();
            labelAssessmentsCount.Text = _PropertyCardService.GetAssessmentCount().ToString();
            labelPropertiesCount.Text = _PropertyCardService.GetStructureCount().ToString();
        }

        /// <summary>
        /// A database info record whose DataBaseID is Guid.Empty is treated as having no
        /// connection; the modal connection dialog blocks until closed, after which the header name
        /// is read again.
        /// </summary>
        public void LoadDatabaseConnection()
        {
            DatabaseToolsService _DatabaseToolsService = new DatabaseToolsService();
            DatabaseInfoViewModel _DatabaseInfo = _DatabaseToolsService.GetDatabaseInfo();
            if (_DatabaseInfo.DataBaseID == Guid.Empty)
            {
                var form = new garvoBex.DatabaseTools.DatabaseConnection();
                form.ShowDialog();
                LoadDatabaseName();
            }
        }

        public void LoadDatabaseName()
        {
            DatabaseToolsService _DatabaseToolsService = new DatabaseToolsService();
            DatabaseInfoViewModel _DatabaseInfo = _DatabaseToolsService.GetDatabaseInfo();

            // A null or empty name is replaced by a placeholder, giving a label such as "(Database
            // Name:  (Database Name Not Entered) )".
            if (string.IsNullOrEmpty(_DatabaseInfo.DataBaseName))
            {
                _DatabaseInfo.DataBaseName = " (Database Name Not Entered) ";
            }

            labelDatabaseName.Content = "(Database Name: " + _DatabaseInfo.DataBaseName + ")";
        }

        public void LoadDatabaseAccessed()
        {
            DatabaseToolsService _DatabaseToolsService = new DatabaseToolsService();
            Boolean _UserAccessedDatabase = _DatabaseToolsService.HasUserAccessedDatabase();

            // Hidden first so the warning label appears only when the service reports user access;
            // in that case the header dock also turns dark red.
            labelUserAccess.Visibility = Visibility.Hidden;

            if (_UserAccessedDatabase == true)
            {
                dockHeader.Background = System.Windows.Media.Brushes.DarkRed;
                labelUserAccess.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Rebuilds the recent-assessments submenu with one item per entry returned by GetTopFive,
        /// in the order the service returns them.
        /// </summary>
        public void LoadLastFive()
        {
            LastFiveAssessmentsService _LastFiveAssessmentsService = new LastFiveAssessmentsService();
            List<LastFiveAssessmentsViewModel> _LastFive = _LastFiveAssessmentsService.GetTopFive();

            //Remove the menu
            menuRecentAssessments.Items.Clear();

            foreach (LastFiveAssessmentsViewModel item in _LastFive)
            {
                MenuItem _Menu = new MenuItem();
                _Menu.Header = item.StreetAddress;
                // The assessment ID rides in Tag so menuRecent_Click can open that assessment
                // without another lookup.
                _Menu.Tag = item.AssessmentID;
                _Menu.Click += menuRecent_Click;
                menuRecentAssessments.Items.Add(_Menu);
            }
        }

        /// <summary>
        /// controlName picks the screen to show; an empty or unknown name falls through to the main
        /// menu. The meaning of id depends on the screen: a record ID for property and assessment,
        /// or a report kind for reports, which also receives assessmentId and structureType.
        /// </summary>
        public void LoadControl(string controlName = "", string id = "", string assessmentId = "", string structureType = "")
        {
            LoadCounts();
            // Clearing before adding keeps the shown screen at Children[0], which is where Save
            // looks for it.
            MainDock.Children.Clear();

            switch (controlName)
            {
                case "viewsearch":
                    var viewsearch = new ViewSearch.ucViewSearch();
                    MainDock.Children.Add(viewsearch);
                    break;

                case "property":
                    var property = new Property.ucProperty();
                    // New-property requests arrive with the default empty id.
                    property.LoadData(id, true);
                    MainDock.Children.Add(property);
                    break;

                case "assessment":
                    var assessment = new Assessment.ucAssessment();
                    assessment.LoadData(id);
                    MainDock.Children.Add(assessment);
                    break;

                case "defaultvalues":
                    var DefaultValues = new Tools.DefaultValues.CreateDefaultValues();
                    DefaultValues.LoadData();
                    MainDock.Children.Add(DefaultValues);
                    break;

                case "test":
                    TestGrid window = new TestGrid();
                    MainDock.Children.Add(window);
                    break;

                case "reports":
                    var reports = new garvoBex.Reports.ucReports(id, assessmentId, structureType);

                    MainDock.Children.Add(reports);
                    break;

                case "savedenterpriseimportmapping":
                    var savedenterpriseimportmapping = new garvoBex.Reports.ucSavedEnterpriseImportMapping();

                    MainDock.Children.Add(savedenterpriseimportmapping);
                    break;

                case "excelexport":
                    var _excelexport = new ImportExport.ucExcelExport();

                    MainDock.Children.Add(_excelexport);
                    break;

                case "importSDEdata":
                    var _importSDEdata = new ImportExport.ucImportSDEdata();

                    MainDock.Children.Add(_importSDEdata);
                    break;

                case "enterpriseimport":
                    var enterpriseimport = new ImportExport.ucEnterpriseImport();

                    MainDock.Children.Add(enterpriseimport);
                    break;

                case "exportSDEdata":
                    var _exportSDEdata = new ImportExport.ucExportSDEdata();

                    MainDock.Children.Add(_exportSDEdata);
                    break;

                case "usersettings":
                    var _UserSettings = new ImportExport.UserSettings();

                    MainDock.Children.Add(_UserSettings);
                    break;

                case "geofile":
                    {
                        // OK builds and shows the generator; Cancel calls LoadControl with no
                        // arguments, which clears the dock again, refreshes counts and shows the
                        // main menu.
                        MessageBoxResult messageBoxResult = System.Windows.MessageBox.Show("The user is responsible for obtaining permission for use of Freeware for anything other than personal use.", this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Information);
                        if (messageBoxResult == MessageBoxResult.OK)
                        {
                            var _GeoFile = new Tools.ucGeoFileCreator();

                            _GeoFile.LoadData();

                            MainDock.Children.Add(_GeoFile);
                        }
                        else
                        {
                            LoadControl();
                        }
                    }
                    break;

                case "bulkeditor":
                    var _BulkEditor = new BulkEditor.ucBulkEditor();

                    MainDock.Children.Add(_BulkEditor);
                    break;

                default:
                    var mainmenu = new garvoBex.MainMenu.ucMainMenu();
                    MainDock.Children.Add(mainmenu);

                    break;
            }
        }

        /// <summary>
        /// The manual opens as a modal window owned by this one, so the call blocks until the user
        /// closes it.
        /// </summary>
        public void LoadHelp()
        {
            Help.DisplayUserManual window = new Help.DisplayUserManual();
            window.Owner = this;
            window.ShowDialog();
        }

        #region Header Menu

        private void menuExit_Click(object sender, RoutedEventArgs e)
        {
            // Ends the whole application, not just this window.
            System.Windows.Application.Current.Shutdown();
        }

        private void menuViewSearch_Click(object sender, RoutedEventArgs e)
        {
            LoadControl("viewsearch");
        }

        private void menuHome_Click(object sender, RoutedEventArgs e)
        {
            LoadControl();
        }

        private void menuRecent_Click(object sender, RoutedEventArgs e)
        {
            // The sender is one of the items built in LoadLastFive, whose Tag holds an assessment
            // ID; ToString turns it into the string id that LoadControl expects.
            var _Menu = (MenuItem)sender;

            LoadControl("assessment", _Menu.Tag.ToString());

            // The submenu is rebuilt after the assessment loads, so its contents come fresh from
            // the service each time one is opened.
            LoadLastFive();
        }

        private void menuNewProperty_Click(object sender, RoutedEventArgs e)
        {
            // No id is passed, so the property screen is loaded with an empty id.
            LoadControl("property");
        }

        #endregion Header Menu

        #region Tools Menu

        private void menuUpdateDatabaseName_Click(object sender, RoutedEventArgs e)
        {
            var form = new garvoBex.DatabaseTools.UpdateDatabaseName();
            form.Owner = this;
            form.ShowDialog();
        }

        private void menuSearchReplace_Click(object sender, RoutedEventArgs e)
        {
            var form = new garvoBex.DatabaseTools.SearchAndReplace();
            form.Owner = this;
            form.ShowDialog();
        }

        private void menuResetDatabaselocation_Click(object sender, RoutedEventArgs e)
        {
            var form = new garvoBex.DatabaseTools.DatabaseMapping();
            form.Owner = this;
            form.ShowDialog();
        }

        private void menuDeleteAllData_Click(object sender, RoutedEventArgs e)
        {
            // Switches to the main menu before the dialog opens, so no record screen is left on
            // display while data is being deleted.
            LoadControl();

            var form = new garvoBex.DatabaseTools.DeleteAllData();
            form.Owner = this;
            form.ShowDialog();
        }

        #endregion Tools Menu

        #region Help Menu

        private void menuHelp_Click(object sender, RoutedEventArgs e)
        {
        }

        private void menuNotes_Click(object sender, RoutedEventArgs e)
        {
            // LoadData runs before ShowDialog because ShowDialog blocks until the viewer closes.
            var form = new Notes.NoteViewer();
            form.Owner = this;

            form.LoadData();

            form.ShowDialog();
        }

        private void menuSave_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Save_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true; //this could be used to enable/disable the save menu item on your "Menu Bar"
        }

        /// <summary>
        /// Reached through the Save command binding set up in the constructor.
        /// </summary>
        private void Save_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Save();
        }

        private void Help_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Reached through the Help command binding set up in the constructor.
        /// </summary>
        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            LoadHelp();
        }

        private void Save()
        {
            // The first dock child's runtime type name is lower-cased and matched against
            // lower-case literals, for example ucProperty becomes "ucproperty"; any screen other
            // than these three is ignored by the default branch.
            switch (MainDock.Children[0].GetType().Name.ToLower())
            {
                case "ucproperty":
                    var _ucProperty = (Property.ucProperty)MainDock.Children[0];
                    _ucProperty.Save();
                    break;

                case "ucassessment":
                    var _ucAssessment = (Assessment.ucAssessment)MainDock.Children[0];
                    // The assessment screen is saved through SaveData with false, while the other
                    // two screens use their own save methods.
                    _ucAssessment.SaveData(false);
                    break;

                case "createdefaultvalues":
                    var _CreateDefaultValues = (Tools.DefaultValues.CreateDefaultValues)MainDock.Children[0];
                    _CreateDefaultValues.SaveData();
                    break;

                default:
                    break;
            }
        }

        #endregion Help Menu

        #region Left

        /// <summary>
        /// Opens the custom-field editor as a modal dialog owned by the main window.
        /// </summary>
        private void menuCustomFields_Click(object sender, RoutedEventArgs e)
        {
            var form = new garvoBex.CustomFields.ModifyCustomField();
            form.Owner = this;
            form.ShowDialog();
        }

        #endregion Left

        private void menuNewResidential_Click(object sender, RoutedEventArgs e)
        {
            // PropertySelect gets its structure type before LoadData runs: the residential menu
            // passes 1 and the non-residential one passes 2.
            var window = new Assessment.PropertySelect();
            window._StructureTypeID = 1;
            window.Owner = this;
            window.LoadData();
            window.ShowDialog();
        }

        private void menuNewNonResidential_Click(object sender, RoutedEventArgs e)
        {
            var window = new Assessment.PropertySelect();
            window._StructureTypeID = 2;
            window.Owner = this;
            window.LoadData();
            window.ShowDialog();
        }

        /// <summary>
        /// The export and import Lat/Long tools open as modal dialogs owned by the main window,
        /// unlike the screens loaded into the dock.
        /// </summary>
        private void menuExportLatLon_Click(object sender, RoutedEventArgs e)
        {
            var form = new garvoBex.Tools.LatLong.CreateExport();
            form.Owner = this;
            form.ShowDialog();
        }

        private void menuImportLatLon_Click(object sender, RoutedEventArgs e)
        {
            var form = new garvoBex.Tools.LatLong.Import();
            form.Owner = this;
            form.ShowDialog();
        }

        /// <summary>
        /// This generically named handler loads the "test" screen into the dock.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            LoadControl("test");
        }

        private void menuImport_Click(object sender, RoutedEventArgs e)
        {
            LoadControl("importSDEdata");
        }

        private void menuExport_Click(object sender, RoutedEventArgs e)
        {
            LoadControl("exportSDEdata");
        }

        private void menuImportUserSettings_Click(object sender, RoutedEventArgs e)
        {
            // User settings open here as a modal dialog owned by the main window, separate from
            // the "usersettings" branch of LoadControl.
            var form = new ImportExport.UserSettings();
            form.Owner = this;
            form.ShowDialog();
        }

        private void menuEnterpriseImport_Click(object sender, RoutedEventArgs e)
        {
            LoadControl("enterpriseimport");
        }

        private void menuExcelExport_Click(object sender, RoutedEventArgs e)
        {
            LoadControl("excelexport");
        }

        private void menuWebRef_Click(object sender, RoutedEventArgs e)
        {
            // The address is handed to Process.Start, which passes it to the operating system
            // shell so it opens in the default web browser.
            System.Diagnostics.Process.Start("https://www.fema.gov/");
        }

        private void menuGeoFile_Click(object sender, RoutedEventArgs e)
        {
            // Goes through the "geofile" branch, which shows the permission notice before anything
            // is loaded.
            LoadControl("geofile");
        }

        private void menuBulkEditor_Click(object sender, RoutedEventArgs e)
        {
            LoadControl("bulkeditor");
        }

        private void menuCommunity_Click(object sender, RoutedEventArgs e)
        {
            // The three report handlers reuse the reports branch, passing "community", "damage" or
            // "summary" as id while assessmentId and structureType stay empty.
            LoadControl("reports", "community");
        }

        private void menuStructure_Click(object sender, RoutedEventArgs e)
        {
            LoadControl("reports", "damage");
        }

        private void menuSummary_Click(object sender, RoutedEventArgs e)
        {
            LoadControl("reports", "summary");
        }

        private void menuDefault_Click(object sender, RoutedEventArgs e)
        {
            // The default-values screen loads its data when built and is one of the three screens
            // Save can handle.
            LoadControl("defaultvalues");
        }

        private void menuSavedEnterprise_Click(object sender, RoutedEventArgs e)
        {
            LoadControl("savedenterpriseimportmapping");
        }

        /// <summary>
        /// Clicking the image opens the view/search screen, the same as its menu item.
        /// </summary>
        private void image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            LoadControl("viewsearch");
        }
    }
}
