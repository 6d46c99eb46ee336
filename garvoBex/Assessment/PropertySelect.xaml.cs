/*
 * Lets the user pick an existing property from a grid, or create a blank one, and then opens an
 * assessment for it. The owner sets _StructureTypeID and then calls LoadData, which fills the grid
 * and sets up the defaults checkbox. Both buttons show the busy indicator and wait on a background
 * task. Then, on the UI thread, they create an inspection through PropertyService and hand its ID
 * to the owning MainWindow's assessment control before closing. A new property may first be filled
 * from the stored default values.
 */
using BLL.Service;
using BLL.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using BLL;
using BLL.Util;

using System.Threading.Tasks;
using System.Threading;

namespace garvoBex.Assessment
{
    public partial class PropertySelect : Window
    {
        /// <summary>
        /// Filter passed to GetAllProperties in LoadData and stamped onto new properties; it stays
        /// 0 unless the caller sets it before LoadData runs.
        /// </summary>
        public int _StructureTypeID = 0;
        public PropertyService _PropertyService = new PropertyService();
        public DefaultValueService _DefaultValueService = new DefaultValueService();
        public PropertySelect()
        {
            InitializeComponent();
            // Gets select field look-ups
            LoadSelectFields();
        }   

        private void LoadSelectFields()
        {
            var LookupViews = LookupViewService.GetLookup((int)LookupType.SelectField, false).OrderBy(x => x.zOrder).ToList();
        }

        // Loads Default values
        public void LoadData()
        {
            // The saved user setting pre-checks the box, but the null check below can still clear
            // it.
            if (garvoBex.Properties.Settings.Default.DefaultValues)
            {
                cbDefault.IsChecked = true;
            }            


            // The constructor does not call LoadData, so the caller must set _StructureTypeID
            // first and then call this method.
            List<PropertyViewModel> properties = _PropertyService.GetAllProperties(_StructureTypeID);
            gGrid.ItemsSource = properties;

            // Check to see if there are default values
            if(_DefaultValueService.GetDefaultValues() == null)
            {
                // With no stored defaults at load time, the box is disabled and unchecked, so the
                // new-property path skips the defaults branch.
                cbDefault.IsEnabled = false;
                cbDefault.IsChecked = false;
            }

        }
        private void bFilter_Click(object sender, RoutedEventArgs e)
        {

        }

        private void bClear_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnNewProp_Click(object sender, EventArgs e)
        {
            // The flag is cleared in the success continuation or, if that continuation throws, in
            // the OnlyOnFaulted continuation at the end.
            BusyIndicator.IsBusy = true;
            // long running operation
            Task.Factory.StartNew(() =>
            {
                // The background wait is 100 sleeps of 100 ms, about 10 seconds, before the
                // continuation runs on the UI thread through FromCurrentSynchronizationContext.
                for (var i = 0; i < 100; i++)
                {
                    Thread.Sleep(100);
                }

        }).ContinueWith(task =>
        {
            // save new blank property with default values
            PropertyViewModel _Property = new PropertyViewModel();
            _Property.StructureTypeID = _StructureTypeID;
            _Property.Active = true;
            _Property.LastUpdate = DateTime.Now;
            bool usedDefaults = false;

            // IsChecked is a nullable bool, so this comparison treats an indeterminate (null)
            // state as unchecked.
            if (cbDefault.IsChecked == true)
            {
                usedDefaults = true;
                DefaultViewModel _DefaultViewModel = new DefaultValueService().GetDefaultValues();
                _Property.City = _DefaultViewModel.City;
                // Dots are stripped, so a default Zip of "12.345" is stored as "12345"; a null or
                // empty Zip becomes an empty string.
                _Property.ZipCode = String.IsNullOrEmpty(_DefaultViewModel.Zip) ? "" : _DefaultViewModel.Zip.Replace(".","");
                // An empty value leaves the year null, while non-numeric text makes Convert throw
                // a FormatException. That exception faults this continuation and is reported by
                // the error handler below.
                _Property.YearOfConstruction = (!string.IsNullOrEmpty(_DefaultViewModel.YearOfConstruction)) ? Convert.ToInt32(_DefaultViewModel.YearOfConstruction) : (int?)null;
                _Property.NFIPCommunityName = _DefaultViewModel.NFIPCommunityName;
                _Property.NFIPCID = (string.IsNullOrEmpty(_DefaultViewModel.NFIPCommunityID)) ? "" : _DefaultViewModel.NFIPCommunityID;
                // Follows the same rule as the year: an empty BFE gives null, and unparsable text
                // throws.
                _Property.BFE = (!string.IsNullOrEmpty(_DefaultViewModel.BFE)) ? Convert.ToDecimal(_DefaultViewModel.BFE) : (decimal?)null;
                _Property.FIRMPanelNumber = _DefaultViewModel.FirmPanelNumber;
                _Property.StateID = _DefaultViewModel.State;
                _Property.CountyID = _DefaultViewModel.County;
                _Property.FIRMZone = _DefaultViewModel.FirmZone;
                _Property.PanelSuffix = _DefaultViewModel.Suffix;
                _Property.RegulatoryFloodway = _DefaultViewModel.RegulatoryFloodway;
                _Property.CommunityInformation = _DefaultViewModel.CommunityUse;
                // FIRMPanelDate keeps its initial value when no panel date is stored.
                if (_DefaultViewModel.DateOfFirmPanel != null)
                {
                    _Property.FIRMPanelDate = Convert.ToDateTime(_DefaultViewModel.DateOfFirmPanel);
                }

            }
            // The inspection below is created from _Property.PropertyID as it stands after this
            // save returns.
            _PropertyService.SaveProperty(_Property);

            // usedDefaults records whether the checkbox was ticked and is passed along with the
            // property ID.
            System.Guid InspectID = _PropertyService.CreateNewInspection(_Property.PropertyID, usedDefaults);
            // Owner must be the MainWindow or a window hosted in it; otherwise the cast throws and
            // the faulted handler shows the error.
            MainWindow main = (MainWindow)System.Windows.Window.GetWindow(Owner);
            main.LoadControl("assessment", InspectID.ToString(), "", "");

             BusyIndicator.IsBusy = false;
             this.Close();

        }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(task =>
        {
            // Runs only when the preceding continuation faulted. The exception arrives wrapped in
            // an AggregateException, so InnerException carries the original message.
            MessageBox.Show("There was an error while trying to create this property. Error: " + task.Exception.InnerException.Message, "Create Property", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            BusyIndicator.IsBusy = false;
        }, CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Creates an assessment for the grid's selected property after the same background wait as
        /// btnNewProp_Click. Errors are caught inside the continuation rather than by a faulted
        /// continuation.
        /// </summary>
        private void bUse_Click(object sender, RoutedEventArgs e)
        {
            BusyIndicator.IsBusy = true;
            // long running operation
            Task.Factory.StartNew(() =>
            {
                for (var i = 0; i < 100; i++)
                {
                    Thread.Sleep(100);
                }

            }).ContinueWith(task =>
            {
                try
                {
                    // This is read on the UI thread after the wait, so it is the selection at the
                    // moment the wait ends, not when the button was clicked.
                    var SelectedProperty = gGrid.SelectedItem;


                    if (SelectedProperty != null)
                    {
                        // Convert Object to Property                  
                        var _SelectProperty = (PropertyViewModel)SelectedProperty;
                        bool usedDefaults = false;

                    //  Determine if Default values have been used
                    if (cbDefault.IsChecked == true)
                        {
                            usedDefaults = true;

                        }

                        // Attempt to load new Inspection
                        System.Guid InspectID = _PropertyService.CreateNewInspection(_SelectProperty.PropertyID, usedDefaults);
                        MainWindow main = (MainWindow)System.Windows.Window.GetWindow(Owner);
                        main.LoadControl("assessment", InspectID.ToString(), "", "");
                        this.Close();

                    }
                    else
                    {
                        // The missing-selection case goes through the catch, so it shows the same
                        // message box and clears the busy flag.
                        throw new System.Exception("Please select a property before creating a new assessment.");
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("There was an error while trying to create this assessment. Error: " + ex.Message, "Create Assessment", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    BusyIndicator.IsBusy = false;
                    return;
                }
                BusyIndicator.IsBusy = false;
                this.Close();
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
