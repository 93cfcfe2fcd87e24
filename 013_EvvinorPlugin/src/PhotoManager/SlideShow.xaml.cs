/*
 * Handlers move from the old controller to the new one whenever the DataContext changes, so only
 * the current controller drives the picture. Both events end in ShowImage, which loads the photo
 * through the controller's image helper and turns it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Kies.Interface.Multimedia.Imaging;

namespace Kies.Plugin.PhotoManager
{
    /// <summary>
    /// The full-screen slide show: shows each photo that its controller hands on, turned by the
    /// photo's own rotation.
    /// </summary>
    public partial class SlideShow : UserControl
    {
        public SlideShow()
        {
            InitializeComponent();
            this.DataContextChanged += SlideShow_DataContextChanged;
        }

        void SlideShow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ISlideShowController oldController = e.OldValue as ISlideShowController;
            if (oldController != null)
            {
                oldController.DoSlideShow -= Controller_DoSlideShow;
                oldController.LoadToMain -= Controller_LoadToMain;
            }
            ISlideShowController controller = e.NewValue as ISlideShowController;
            if (controller != null)
            {
                controller.DoSlideShow += Controller_DoSlideShow;
                controller.LoadToMain += Controller_LoadToMain;
            }
        }

        void Controller_DoSlideShow(ISlideShowController sender, IImageHelper helper, string imagePath, int animationType, Rotation rotation)
        {
            ShowImage(helper, imagePath, rotation);
        }

        void Controller_LoadToMain(ISlideShowController sender, IImageHelper helper, string imagePath, Rotation rotation)
        {
            ShowImage(helper, imagePath, rotation);
        }

        private void ShowImage(IImageHelper helper, string imagePath, Rotation rotation)
        {
            // A missing path or helper clears the picture but leaves the previous LayoutTransform
            // in place.
            if (string.IsNullOrEmpty(imagePath) || helper == null)
            {
                ui_imgSlide.Source = null;
                return;
            }
            ui_imgSlide.Source = helper.LoadImage(imagePath);
            // Each Rotation step is 90 degrees; for example, Rotate270 (3) gives 270.
            // LayoutTransform makes the layout reserve the turned size.
            ui_imgSlide.LayoutTransform = new RotateTransform((int)rotation * 90);
        }
    }
}
