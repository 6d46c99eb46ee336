using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using garvoBex.Assessment;

namespace garvoBex.Tools
{
    /// <summary>
    /// Interaction logic for EditPhoto.xaml: rotates a photo of the photo folder and saves it back to its file.
    /// </summary>
    public partial class EditPhoto : Window
    {
        private string _FullPath;
        private int _AttachmentID;
        private BitmapSource _Photo;

        public EditPhoto()
        {
            InitializeComponent();
        }

        public void LoadData(string fullPath, int attachmentId)
        {
            _FullPath = fullPath;
            _AttachmentID = attachmentId;
            _Photo = (BitmapSource)ucFilePhoto.BitmapFromUri(new Uri(fullPath));
            image.Source = _Photo;
        }

        private void Rotate(double angle)
        {
            // Each turn wraps the previous bitmap in a new TransformedBitmap, so turns add up in
            // memory and nothing reaches the file until Save. TransformedBitmap accepts only
            // multiples of 90 degrees.
            _Photo = new TransformedBitmap(_Photo, new RotateTransform(angle));
            image.Source = _Photo;
        }

        private void buttonRotateLeft_Click(object sender, RoutedEventArgs e)
        {
            // RotateTransform turns clockwise for positive angles, so 270 is a quarter turn
            // counter-clockwise.
            Rotate(270);
        }

        private void buttonRotateRight_Click(object sender, RoutedEventArgs e)
        {
            Rotate(90);
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                BitmapEncoder encoder;
                // The encoder follows the extension so the file keeps its format under the same
                // name; any other extension, .jpg or none included, is written as JPEG.
                switch (Path.GetExtension(_FullPath).ToLower())
                {
                    case ".png": encoder = new PngBitmapEncoder(); break;
                    case ".bmp": encoder = new BmpBitmapEncoder(); break;
                    case ".gif": encoder = new GifBitmapEncoder(); break;
                    case ".tif":
                    case ".tiff": encoder = new TiffBitmapEncoder(); break;
                    default: encoder = new JpegBitmapEncoder(); break;
                }
                encoder.Frames.Add(BitmapFrame.Create(_Photo));
                // File.Create truncates the existing file before the encoder writes to it.
                using (var stream = File.Create(_FullPath))
                {
                    encoder.Save(stream);
                }

                // The assessment view is refreshed only when it is the first child of MainDock.
                // The file list is reloaded first, then the edited attachment by id, then the side
                // bar.
                var mainWindow = (MainWindow)Application.Current.MainWindow;
                if (mainWindow.MainDock.Children.Count > 0 && mainWindow.MainDock.Children[0] is ucAssessment)
                {
                    var assessment = (ucAssessment)mainWindow.MainDock.Children[0];
                    assessment.ucFilePhoto.LoadData();
                    assessment.ucFilePhoto.LoadPhoto(_AttachmentID);
                    assessment.LoadSideBar();
                }
                Close();
            }
            catch (Exception ex)
            {
                // On any failure the window stays open with the rotation still pending.
                MessageBox.Show("There was an error while trying to save. Error: " + ex.Message, "Edit Photo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
