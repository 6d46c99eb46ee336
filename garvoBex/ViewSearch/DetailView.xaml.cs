/*
 * Shows one property card in a modal window and lets the user open or delete the property or its
 * assessment. LoadData must run before the window is shown: it stores the card in _propertyCard,
 * which the button handlers read for their property and inspection ids. It also fills the labels,
 * picks the photo, and disables the assessment buttons when there is no inspection. Navigation and
 * refreshes go through the owning window cast to MainWindow, so Owner must be a MainWindow before
 * any button is clicked. Deletes go through PropertyCardService and, on success, close this window
 * and refresh the main window's counts, last-five list and search view.
 */
using BLL.Service;
using BLL.ViewModel;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace garvoBex.ViewSearch
{
    /// <summary>
    /// Interaction logic for DetailView.xaml
    /// </summary>
    public partial class DetailView : Window
    {
        /// <summary>
        /// DoWork only waits about one second (100 sleeps of 10 ms) on a pool thread;
        /// RunWorkerCompleted, raised back on the thread that started the worker, closes this
        /// window and clears the busy indicator.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();
        public PropertyCardService _propertyCardService = new PropertyCardService();
        public PropertyCardViewModel _propertyCard;

        public DetailView()
        {
            InitializeComponent();

            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Do not access the form's BackgroundWorker reference directly.
            // Instead, use the reference provided by the sender parameter.

            for (int i = 0; i < 100; i++)
            {
                Thread.Sleep(10);
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Close();
            BusyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Builds a bitmap that is fully decoded at EndInit. OnLoad reads the whole file into
        /// memory, so the file is not kept open afterwards. IgnoreImageCache makes WPF read the
        /// file again instead of reusing a cached image for the same URI, so a photo replaced on
        /// disk shows its new content.
        /// </summary>
        public static ImageSource BitmapFromUri(Uri source)
        {
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = source;
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            bitmap.EndInit();
            return bitmap;
        }

        public void LoadData(PropertyCardViewModel card)
        {
            this._propertyCard = card;
            labelOwner.Content = card.Owner;
            labelCommunityID.Content = card.CommunityID;
            labelCommunity.Content = card.Community;
            labelAddress.Content = card.Address;
            labelInspector.Content = card.Inspector;
            // An empty or null date leaves the label blank; otherwise the stored string is parsed
            // with the current culture and shown in short date form, so a value with a time part
            // shows only the date.
            labelAssessmentDate.Content = string.IsNullOrEmpty(card.InspectionDate) ?
                "" : Convert.ToDateTime(card.InspectionDate).ToShortDateString();

            //needed since there is no inspection list will not load
            if (!(card.DamageMessage.ToLower().Contains("incomplete")))
            {
                labelDamage.Content = card.PercentDamaged;
            }
            else
            {
                labelDamage.Content = "";
            }


            var filePath = UtilityViewService.GetPhotoPath();

            // MainFileName is used as a complete path here, whereas ucPropertyCard prefixes it
            // with the photo path. When it is null the image is left unchanged, and a name that
            // does not exist on disk falls back to a placeholder under the application's images
            // folder.
            if (card.MainFileName != null)
            {
                var img = new FileInfo(card.MainFileName);
                if (img.Exists)
                {
                    ImageSource imgSource = BitmapFromUri(new Uri(img.FullName));
                    image.Source = imgSource;
                }
                else
                {
                    FileInfo DefaultImage;
                    // Structure type 1 takes the Res placeholder; every other value, including 0,
                    // takes the NonRes one.
                    if (card.StructureTypeID == 1)
                    {
                        DefaultImage = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "\\images\\ImageNotAvailableRes.jpg");
                    }
                    else
                    {
                        DefaultImage = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "\\images\\ImageNotAvailableNonRes.jpg");
                    }

                    ImageSource imgSource = BitmapFromUri(new Uri(DefaultImage.FullName));
                    image.Source = imgSource;
                }
            }

            // Guid.Empty means the card has no inspection, so the view and delete assessment
            // buttons are disabled, since both pass InspectionID onward.
            if (_propertyCard.InspectionID == Guid.Empty)
            {
                buttonDeleteAssessment.IsEnabled = false;
                buttonViewAssessment.IsEnabled = false;
            }
        }

        private void buttonViewProperty_Click(object sender, RoutedEventArgs e)
        {
            // Owner is already a window, so GetWindow returns it, and the cast throws if the owner
            // is not a MainWindow. The window closes only after the property view has been
            // requested.
            MainWindow mainWindow = (MainWindow)Window.GetWindow(this.Owner);

            mainWindow.LoadControl("property", this._propertyCard.PropertyID.ToString(), "", "");
            this.Close();
        }

        private void buttonViewAssessment_Click(object sender, RoutedEventArgs e)
        {
            //show busy indicator
            BusyIndicator.IsBusy = true;

            // The scheduler is captured here on the UI thread so that the continuation below runs
            // back on it. The background task only sleeps about one second (100 × 10 ms), which
            // gives the busy indicator time to render before the assessment view loads. The
            // continuation touches BusyIndicator and the main window, which is only allowed on the
            // UI thread.
            TaskScheduler uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();

            //give load screen time to appear and close
            Task.Factory.StartNew(() =>
            {
                for (int i = 0; i < 100; i++)
                {
                    Thread.Sleep(10);
                }
            }).ContinueWith(task =>
            {
                MainWindow mainWindow = (MainWindow)Window.GetWindow(this.Owner);
                mainWindow.LoadControl("assessment", this._propertyCard.InspectionID.ToString(), "", "");
                BusyIndicator.IsBusy = false;
                this.Close();
            }
            ,
            uiScheduler
            );
        }

        /// <summary>
        /// Runs the whole body as a task on the given scheduler. With a UI scheduler it executes on
        /// the UI thread once that thread is free, without the delay that
        /// buttonViewAssessment_Click adds.
        /// </summary>
        private void OpenAssessment(TaskScheduler uiScheduler)
        {
            //open new tab
            var task = Task.Factory.StartNew(() =>
            {
                BusyIndicator.IsBusy = true;
                MainWindow mainWindow = (MainWindow)Window.GetWindow(this.Owner);

                mainWindow.LoadControl("assessment", this._propertyCard.InspectionID.ToString(), "", "");
                this.Close();
            },
                     CancellationToken.None,
                     TaskCreationOptions.None,
                     uiScheduler
                 );
        }

        private void buttonDeleteProperty_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is deleted unless the user answers Yes. Any exception from the delete or
            // from the refresh steps that follow is caught and shown, and the window stays open if
            // the exception came before Close.
            if (MessageBox.Show("Are you sure you want to PERMANENTLY delete the selected property record and all assessments associated with this property?"
                   , "Delete Property", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
            {
                //delete
                try
                {
                    _propertyCardService.DeleteProperty(this._propertyCard.PropertyID.ToString());
                    this.Close();
                    MessageBox.Show("The property record was PERMANENTLY deleted!"
                    , "Delete Property", MessageBoxButton.OK, MessageBoxImage.Information);
                    //refresh counts
                    MainWindow mainWindow = (MainWindow)Window.GetWindow(this.Owner);
                    mainWindow.LoadCounts();
                    mainWindow.LoadLastFive();
                    //refresh view search
                    mainWindow.LoadControl("viewsearch", this._propertyCard.InspectionID.ToString(), "", "");
                }
                catch (Exception ex)
                {
                    MessageBox.Show("There was an error while trying to delete. Error: " + ex.Message
                   , "Delete Property", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        private void buttonDeleteAssessment_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to PERMANENTLY delete the selected assessment?"
                  , "Delete Assessment", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
            {
                //delete
                try
                {
                    // Deletes by the inspection id only, so the property record itself remains;
                    // afterwards the search view is reloaded with no id argument.
                    _propertyCardService.DeleteAssessment(this._propertyCard.InspectionID.ToString());
                    this.Close();
                    MessageBox.Show("The assessment record was PERMANENTLY deleted!"
                    , "Delete Assessment", MessageBoxButton.OK, MessageBoxImage.Information);

                    //refresh counts
                    MainWindow mainWindow = (MainWindow)Window.GetWindow(this.Owner);
                    mainWindow.LoadCounts();
                    mainWindow.LoadLastFive();
                    //refresh view search
                    mainWindow.LoadControl("viewsearch", "", "", "");
                }
                catch (Exception ex)
                {
                    MessageBox.Show("There was an error while trying to delete. Error: " + ex.Message
                   , "Delete Property", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }
    }
}
