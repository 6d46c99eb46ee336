/*
 * Fills one property card from a PropertyCardViewModel: address, date, damage percentage with a
 * background brush chosen by that percentage, and a thumbnail photo or a placeholder. LoadData
 * must be called before the card is clicked, since a mouse press opens a DetailView for the stored
 * card, owned by the hosting MainWindow.
 */
using BLL.Service;
using BLL.ViewModel;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace garvoBex.ViewSearch
{
    /// <summary>
    /// Interaction logic for ucPropertyCard.xaml
    /// </summary>
    public partial class ucPropertyCard : UserControl
    {
        public PropertyCardViewModel _propertyCard;

        public ucPropertyCard()
        {
            InitializeComponent();
        }

        public void LoadData(PropertyCardViewModel card)
        {
            this._propertyCard = card;
            labelAddress.Text = card.Address;
            labelAssementDate.Text = Convert.ToDateTime(card.InspectionDate).ToShortDateString();

            labelDamage.Text = "N/A";
            var brush = new BrushConverter();

            if (!string.IsNullOrEmpty(card.PercentDamaged))
            {
                labelDamage.Text = card.PercentDamaged + " %";
                // The three checks run in order, and later matches overwrite earlier ones, giving
                // three bands: 40 or less uses the third brush, above 40 and below 50 the second,
                // and 50 or more the first. For example, 45 sets the second brush, while 40 sets
                // the second and then the third. An empty value leaves the label at N/A and the
                // background unchanged.
                if (Convert.ToDouble(card.PercentDamaged) >= 50)
                {
                    grdMain.Background = (Brush)brush.ConvertFrom("#8b0000");
                }
                if (Convert.ToDouble(card.PercentDamaged) < 50)
                {
                    grdMain.Background = (Brush)brush.ConvertFrom("#ce9c08");
                }
                if (Convert.ToDouble(card.PercentDamaged) <= 40)
                {
                    grdMain.Background = (Brush)brush.ConvertFrom("#FF08702E");
                }
            }

            var filePath = UtilityViewService.GetPhotoPath();
            // The file name is appended directly to the photo path, so the path must already end
            // with a separator for the file to be found.
            var img = new FileInfo(filePath + card.MainFileName);
            if (img.Exists)
            {
                // Decoding at 120 by 120 pixels keeps only a thumbnail-sized bitmap in memory;
                // setting both sizes fixes both dimensions rather than keeping the aspect ratio.
                var src = new BitmapImage();
                src.BeginInit();
                src.UriSource = new Uri(img.FullName, UriKind.RelativeOrAbsolute);
                src.DecodePixelWidth = 120; //width of your thumbnail image
                src.DecodePixelHeight = 120; //height of your thumbnail image
                src.EndInit();

                image.Source = src;
            }
            else
            {
                FileInfo DefaultImage;
                if (card.StructureTypeID == 1)
                {
                    DefaultImage = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "\\images\\ImageNotAvailableRes.jpg");
                }
                else
                {
                    DefaultImage = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "\\images\\ImageNotAvailableNonRes.jpg");
                }
                image.Source = new BitmapImage(new Uri(DefaultImage.FullName));
            }
        }

        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Any mouse button press opens the detail window modally. The owner must be a MainWindow
        /// because DetailView casts it back to navigate and refresh.
        /// </summary>
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var parent = Window.GetWindow(this) as MainWindow;

            DetailView d = new DetailView();
            d.Owner = parent;
            d.LoadData(_propertyCard);
            d.ShowDialog();
        }
    }
}
