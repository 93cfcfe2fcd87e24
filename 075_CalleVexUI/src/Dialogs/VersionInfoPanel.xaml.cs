using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Common.Util;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// VersionInfoPanel.xaml 的交互逻辑
    /// </summary>
    public partial class VersionInfoPanel : UserControl
    {
        public VersionInfoPanel()
        {
            InitializeComponent();
        }

        ///<summary>
        ///image url
        ///</summary>
        public string MessageIcon { set; get; }

        /// <summary>
        /// App version number
        /// </summary>
        public string AppVersion { set; get; }

        /// <summary>
        /// Widget name
        /// </summary>
        public string WidgetName { set; get; }

        /// <summary>
        /// Widget version
        /// </summary>
        public string WidgetVersion { set; get; }

        //Rewrite the method, create the template 
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Constructed to specify parameters 
        /// </summary>
        /// <param name="imageUrl">Image url</param>
        /// <param name="appVersion">App version number</param>
        /// <param name="widgetName">Widget name</param>
        /// <param name="widgetVersion">Widget version number</param>
        public VersionInfoPanel(string imageUrl, string appVersion, string widgetName, string widgetVersion)
            : this()
        {
            MessageIcon = imageUrl;
            AppVersion = appVersion;
            WidgetName = widgetName;
            WidgetVersion = widgetVersion;

            BitmapImage bmi = new BitmapImage();
            bmi.BeginInit();
            // imageUrl must be an absolute URI; a relative or null value throws here.
            bmi.UriSource = new System.Uri(MessageIcon);
            bmi.EndInit();
            ui_imgVersionInfo.Source = bmi;
            // A null version hides the line but keeps its space, because Hidden still reserves
            // layout.
            if (AppVersion != null)
            {
                ui_tbkAppVersion.Text = "Kies Version " + AppVersion;
            }
            else
            {
                ui_tbkAppVersion.Visibility = System.Windows.Visibility.Hidden;
            }
            if (WidgetName != null)
            {
                // Visibility depends on WidgetName only; a null widgetVersion still shows the line
                // with an empty version.
                ui_tbkWidgetVersion.Text = WidgetName + " Version " + widgetVersion;
            }
            else
            {
                ui_tbkWidgetVersion.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Button events OK
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The panel is closed through its enclosing SubFrame; if none is found, subFrame is
            // null and Close throws.
            SubFrame subFrame = VisualTreeSearch.FindByParentType(this, typeof(CalleVex.UI.Controls.SubFrame)) as CalleVex.UI.Controls.SubFrame;
            subFrame.Close();
        }
    }
}
