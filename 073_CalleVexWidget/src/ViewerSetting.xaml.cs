/*
 * Dialog body for the viewer settings. On first load it reads the photo-view and slide-show
 * settings from the registry. OK writes both back and sets IsOK before closing, while Cancel
 * closes without writing. Closing the frame sets both settings instances to null.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using System.Windows.Media.Animation;
using CalleVex.Widget.ImageViewer;

namespace CalleVex.Widget
{
    public partial class ViewerSetting : UserControl
    {
        public SubFrame SubFrameInstance { get; set; }

        /// <summary>
        /// Guards Loaded so the registry read and the Closed subscription happen once, even if the
        /// control is loaded again.
        /// </summary>
        bool _isInit = false;

        public ViewerSetting()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(ViewerSetting_Loaded);
        }

        void SubFrameInstance_Closed(object obj, SubFrameCloseEventArgs args)
        {
            Loaded -= new RoutedEventHandler(ViewerSetting_Loaded);
            ViewerSettingPhotoView.Instance = null;
            ViewerSettingSlideShow.Instance = null;
        }

        void ViewerSetting_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_isInit)
            {
                // SubFrameInstance must be set before the first Loaded for the close handling to
                // be hooked.
                if (SubFrameInstance != null)
                {
                    SubFrameInstance.Closed += SubFrameInstance_Closed;
                }
                ViewerSettingPhotoView.Instance.ReadFromRegistry();
                ViewerSettingSlideShow.Instance.ReadFromRegistry();

                _isInit = true;
            }
        }

        public bool IsOK;

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            SubFrameInstance.Close();
        }

        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            ViewerSettingPhotoView.Instance.WriteToRegistry();
            ViewerSettingSlideShow.Instance.WriteToRegistry();
            IsOK = true;
            SubFrameInstance.Close();
        }
    }
}
