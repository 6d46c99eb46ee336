/*
 * Shows one attachment photo as a card, with its file name and a "default image" check box. The
 * caller sets _Attachment, _AttachmentID and _StructureTypeID and then calls LoadData. The card
 * can delete its attachment or make it the default one. Each of these changes goes through
 * AssessmentService and then refreshes the sidebar and photo viewer of the ucAssessment in the
 * main window's MainDock. Cards expect a StackPanel parent that holds only ucPhotoCard children,
 * because they cast Parent and iterate it.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BLL.Service;
using BLL.ViewModel;

namespace garvoBex.Assessment
{
    /// <summary>
    /// Interaction logic for ucPhotoCard.xaml
    /// </summary>
    public partial class ucPhotoCard : UserControl
    {
        public AssessmentService _AssessmentService = new AssessmentService();
        public int _AttachmentID;
        public AttachmentViewModel _Attachment;
        public int _StructureTypeID;
        public ucPhotoCard()
        {
            InitializeComponent();
        }

        #region Methods

        public void LoadData()
        {
            // If the photo file is missing, a placeholder is shown instead: one image for
            // structure type 1 and another for every other type.
            string path = BLL.Service.UtilityViewService.GetPhotoPath() + _Attachment.FileName;
            FileInfo file = new FileInfo(path);

            if (file.Exists)
            {

                using (file.OpenRead())
                {
                    image.Source = BitmapFromUri(new System.Uri(file.FullName));
                }
            }
            else
            {
                FileInfo fileNotFound;
                if (_StructureTypeID == 1)
                {
                    fileNotFound = new FileInfo(System.AppDomain.CurrentDomain.BaseDirectory + @"\images\" + "ImageNotAvailableRes.jpg");
                }
                else
                {
                    fileNotFound = new FileInfo(System.AppDomain.CurrentDomain.BaseDirectory + @"\images\" + "ImageNotAvailableNonRes.jpg");
                }
              
                image.Source = new BitmapImage(new Uri(fileNotFound.FullName));
            }

            labelFileName.Content = _Attachment.FileName;
            // The handler is detached while IsChecked is set from the saved data, so loading a
            // card does not call SetDefault again.
            checkBoxDefault.Checked -= checkBoxDefault_Checked;
            checkBoxDefault.IsChecked = _Attachment.DefaultImage;
            checkBoxDefault.Checked += checkBoxDefault_Checked;           
        }

        /// <summary>
        /// OnLoad reads the whole file during EndInit, so the bitmap does not keep the file open
        /// afterwards. IgnoreImageCache makes a file replaced at the same path load fresh.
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

        #endregion

        #region Events

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            LoadData();
            // Both the database record and the file are removed only after the user confirms.
            var result = MessageBox.Show("Are you sure you want to permanently delete the selected attachment?", "Delete Attachment", MessageBoxButton.YesNo, MessageBoxImage.Warning);

            if (result == MessageBoxResult.Yes)
            {
                try
                {
                    _AssessmentService.DeleteAttachment(_AttachmentID);

                    FileInfo file = new FileInfo(System.AppDomain.CurrentDomain.BaseDirectory + @"attachments\" + _Attachment.FileName);
                    if (file.Exists)
                        file.Delete();

                    // The card hides itself and leaves its StackPanel, so the list shrinks without
                    // a reload.
                    this.Visibility = Visibility.Hidden;
                    ((StackPanel)this.Parent).Children.Remove(this);
                    
                }
                catch (Exception ex)
                {
                    MessageBox.Show("There was an error while trying to delete. Error: " + ex.Message, "Save Assessment", MessageBoxButton.OK, MessageBoxImage.Error);
                }

                //Refresh photo card list and photo card
                var win = (MainWindow)Application.Current.MainWindow;
                // The refresh runs after the try block, so it happens whether or not the delete
                // succeeded.
                if (win.MainDock.Children.Count > 0)
                {
					var asmt = (ucAssessment)win.MainDock.Children[0];
                    asmt.LoadSideBar();
                    asmt.ucFilePhoto.LoadPhoto(_AttachmentID);
				}
            }
        }

        /// <summary>
        /// Only one card in the panel stays checked: after SetDefault, every sibling with another
        /// attachment ID is unchecked. Unchecking raises Unchecked rather than Checked, so the
        /// siblings do not run this handler again.
        /// </summary>
        private void checkBoxDefault_Checked(object sender, RoutedEventArgs e)
        {
            if (checkBoxDefault.IsChecked == true)
            {
                _AssessmentService.SetDefault(_AttachmentID, _Attachment.InspectionID.ToString());

                //Uncheck all other default checkboxes
                foreach (ucPhotoCard item in ((StackPanel)this.Parent).Children)
                {
                    if (item._AttachmentID != _AttachmentID)
                    {
                        item.checkBoxDefault.IsChecked = false;
                    }
                }
            }            

            //Refresh photo card list and photo card
            var win = (MainWindow)Application.Current.MainWindow;
            if (win.MainDock.Children.Count > 0)
            {
				var asmt = (ucAssessment)win.MainDock.Children[0];
                asmt.LoadSideBar();
                asmt.ucFilePhoto.LoadPhoto(_AttachmentID);
			}
        }

        /// <summary>
        /// Shows this card's attachment in the assessment's photo viewer, if a ucAssessment is
        /// open.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var win = (MainWindow)Application.Current.MainWindow;
            if (win.MainDock.Children.Count > 0)
            {
                var asmt = (ucAssessment)win.MainDock.Children[0];
                asmt.ucFilePhoto.LoadPhoto(_AttachmentID);
            }
        }

        #endregion

    }
}
