/*
 * Shows the photos attached to one assessment and lets the user add, caption, edit or capture
 * them. LoadData fetches the assessment, builds one ucPhotoCard per attachment and disables the
 * camera button when no video input device exists. LoadPhoto, the select, save and edit handlers
 * share the static _AttachmentID as the current photo, with 0 meaning none chosen. Photo files
 * live in the folder from UtilityViewService.GetPhotoPath, and their full path is that folder
 * string joined directly to the attachment's FileName. The IDs are static, so every instance of
 * this control sees the same values.
 */
using AForge.Video.DirectShow;
using BLL.Service;
using BLL.ViewModel;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using garvoBex.Tools;
using System.IO;

namespace garvoBex.Assessment
{
    /// <summary>
    /// Interaction logic for ucFilePhoto.xaml
    /// </summary>
    public partial class ucFilePhoto : UserControl
    {
        public AssessmentService _AssessmentService = new AssessmentService();

        public AssessmentViewModel _Assessment = new AssessmentViewModel();
        /// <summary>
        /// Static, so the current assessment, property and photo are shared by all instances rather
        /// than kept per control.
        /// </summary>
        static Guid _AssessmentID;
        static Guid _PropertyID;
        static int _AttachmentID;
        public ucFilePhoto()
        {
            InitializeComponent();
            _Assessment.Inspection = new InspectionViewModel();
            _Assessment.Structure = new StructureViewModel();

            // Because the field is static, creating a new control also clears the photo selection
            // for any other instance.
            _AttachmentID = 0;

        }

        /// <summary>
        /// Callers must set _Assessment.Inspection.AssessmentID and
        /// _Assessment.Structure.PropertyID before calling, since the constructor leaves them at
        /// their defaults and the fetch below uses them.
        /// </summary>
        public void LoadData()
        {
            _AssessmentID = _Assessment.Inspection.AssessmentID;
            _PropertyID = _Assessment.Structure.PropertyID;

            // Replaces the caller's view model with the stored assessment, so the IDs must be
            // copied out first.
            _Assessment = _AssessmentService.GetAssessment(_AssessmentID.ToString());

            // Clearing first lets this method be called again after an add without duplicating
            // cards.
            panelPhotos.Children.Clear();
            

            foreach(AttachmentViewModel attachment in _Assessment.Attachments)
            {
                ucPhotoCard ucPhotoCard = new ucPhotoCard();
                ucPhotoCard._Attachment = attachment;
                ucPhotoCard._AttachmentID = Convert.ToInt32(attachment.AttachmentID);
                ucPhotoCard._StructureTypeID = Convert.ToInt32(_Assessment.Structure.StructureTypeID);
                ucPhotoCard.LoadData();
                panelPhotos.Children.Add(ucPhotoCard);

                
            }
          // Enumerates DirectShow video capture devices; with none present, the camera capture
          // dialog cannot be opened from here.
          var  videoInputDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            if (videoInputDevices.Count == 0)
            {
                bCamera.IsEnabled = false;
            }
        }

        /// <summary>
        /// Makes the given attachment the current photo, shows its file if present and puts its
        /// description in the text box.
        /// </summary>
        public void LoadPhoto(int attachmentID)
        {

            try
            {

                AttachmentViewModel attachment = new AttachmentViewModel();
                attachment = _AssessmentService.GetAttachment(attachmentID);
                var photoName = attachment.FileName;


                var destinationFolder = UtilityViewService.GetPhotoPath();

                // Set before the file check, so a photo whose file is missing can still have its
                // description saved.
                _AttachmentID = attachmentID;

                if (System.IO.File.Exists(destinationFolder + attachment.FileName))
                {

                    ImageSource logo = BitmapFromUri(new Uri(destinationFolder + attachment.FileName));
                    image.Source = logo;
                }
                else
                {
                    image.Source = null;
                }
                textBoxEnterDescription.Text = attachment.Description;
            }
            catch (Exception ex)
            {

                MessageBox.Show("There was an error while trying to load. Error: " + ex.Message, "Load Image", MessageBoxButton.OK, MessageBoxImage.Error);
            }


        }

        private void bDelete_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Loads the stored attachment fresh and changes only its Description, so its other fields
        /// are written back as stored.
        /// </summary>
        private void bSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Zero means no photo has been loaded or added yet; the thrown message reaches the
                // user through the catch below.
                if (_AttachmentID == 0)
                {
                    throw new Exception("Please select a photo before updating the description.");
                }

                AttachmentViewModel attachment = new AttachmentViewModel();
                attachment = _AssessmentService.GetAttachment(_AttachmentID);

                attachment.Description = textBoxEnterDescription.Text;
                _AssessmentService.UpdateAttachment(attachment);

                MessageBox.Show("Photo description was saved successfully.", "Save Photo Description", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error while trying to save. Error: " + ex.Message, "Save photo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void bEditPhoto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_AttachmentID == 0)
                {
                    throw new Exception("Please select a photo.");
                }

                AttachmentViewModel attachment = new AttachmentViewModel();
                attachment = _AssessmentService.GetAttachment(_AttachmentID);

                var destinationFolder = UtilityViewService.GetPhotoPath();



                // When the file is missing, the dialog is not opened and the user gets no message.
                if (System.IO.File.Exists(destinationFolder + attachment.FileName))
                {
                    EditPhoto _EditPhoto = new EditPhoto();
                    _EditPhoto.LoadData(destinationFolder + attachment.FileName, _AttachmentID );
                    _EditPhoto.ShowDialog();
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error while trying to load. Error: " + ex.Message, "Load Photo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void bSelectPhoto_Click(object sender, RoutedEventArgs e)
        {
            try
            {


                OpenFileDialog dialog = new OpenFileDialog();
                dialog.DefaultExt = "*.*";
                dialog.Filter = "Image files (*.jpg, *.jpeg, *.png, *.gif, *.tif, *.bmp) | *.jpg; *.jpeg; *.gif; *.tif; *.tiff; *.png; *.bmp";

                // Display OpenFileDialog by calling ShowDialog method 
                bool? result = dialog.ShowDialog();
                if (result == true)
                {
                    // Open document 
                    var path = dialog.FileName;
                    var destinationFolder = UtilityViewService.GetPhotoPath();
                    // A new GUID name keeps copied files from colliding with existing ones; the
                    // original extension is kept so the image type stays recognisable.
                    var photoName = Guid.NewGuid().ToString();



                    FileInfo fileInfo = new FileInfo(path);
                    // Check if file is less than 3 MB. 
                    if (fileInfo.Length > (3 * 1024 * 1024))
                    {
                        throw new System.Exception("File size exceeds limit of 3MB, please choose another photo, or reduce the file size.");
                    }
                    fileInfo.CopyTo(destinationFolder + photoName + fileInfo.Extension);
                    AttachmentViewModel attachment = new AttachmentViewModel();
                    attachment.FileName = photoName + fileInfo.Extension;
                    // The attachment is linked to the assessment ID shared through the static
                    // field.
                    attachment.InspectionID = _AssessmentID;

                    // The new record's ID becomes the current photo, so save and edit act on it
                    // straight away.
                    _AttachmentID = _AssessmentService.AddAttachment(attachment);

                    ImageSource logo = BitmapFromUri(new Uri(destinationFolder + attachment.FileName));
                    image.Source = logo;

                    // Rebuilds the card list so the new attachment appears among the others.
                    LoadData();

                    textBoxEnterDescription.Text = attachment.Description;
                    System.Windows.Forms.MessageBox.Show("Picture loaded and saved.");
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show("There was an error while trying to open. Error: " + ex.Message, "Save Photo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// OnLoad reads the whole image during EndInit so the file is not held open, and
        /// IgnoreImageCache makes a file changed under the same path be read again instead of
        /// reused from cache.
        /// </summary>
        public static ImageSource BitmapFromUri(Uri source)
        {
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = source;
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            bitmap.EndInit();
            return bitmap;
        }

        private void bCamera_Click(object sender, RoutedEventArgs e)
        {
            var mw = (MainWindow)System.Windows.Application.Current.MainWindow;

            CapturePhoto _CapturePhoto = new CapturePhoto();

            // The capture dialog gets the current assessment ID and runs modally.
            _CapturePhoto.LoadData(_AssessmentID);
            _CapturePhoto.ShowDialog();
        }
    }
}
