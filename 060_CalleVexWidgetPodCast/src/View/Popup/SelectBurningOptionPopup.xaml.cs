/*
 * Shows a popup that asks how to burn. The data button sets BurnDataCD to true and the audio
 * button sets it to false, and both report OK to the hosting MessageBoxFrame and close the popup.
 * IsOnlyVideoFile, set by the caller before the control loads, disables the audio button.
 */
namespace CalleVex.Widget.PodCast.View.Popup
{
    using System.Windows;
    using System.Windows.Controls;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.Widget.PodCast.Common;

    /// <summary>
    /// SelectBurningOptionPopup.xaml에 대한 상호 작용 논리.
    /// </summary>
    public partial class SelectBurningOptionPopup : UserControl
    {
        #region Data Field

        public bool IsOnlyVideoFile { get; set; }

        public bool BurnDataCD { get; set; }

        #endregion Data Field

        #region Constructor & Destructor
        public SelectBurningOptionPopup()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(OnLoaded);
            this.Unloaded += new RoutedEventHandler(OnUnloaded);
            ui_btnBurnData.Click += new RoutedEventHandler(ui_btnBurnData_Click);
            ui_btnBurnAudio.Click += new RoutedEventHandler(ui_btnBurnAudio_Click);
        }
        #endregion Constructor & Destructor

        #region Event Handler
        /// <summary>
        /// Runs on every load and sets IsEnabled both ways, so the audio button follows the current
        /// value of IsOnlyVideoFile.
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (this.IsOnlyVideoFile == true)
            {
                ui_btnBurnAudio.IsEnabled = false;
            }
            else
            {
                ui_btnBurnAudio.IsEnabled = true;
            }
        }

        /// <summary>
        /// Detaches the two click handlers attached in the constructor.
        /// </summary>
        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            ui_btnBurnData.Click -= new RoutedEventHandler(ui_btnBurnData_Click);
            ui_btnBurnAudio.Click -= new RoutedEventHandler(ui_btnBurnAudio_Click);
        }

        void ui_btnBurnAudio_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxFrame msgBox = this.GetValue(DependencyProperties.MainSubFrameProperty) as MessageBoxFrame;

            if (msgBox != null)
            {
                msgBox.ReturnMessageBoxResult = MessageBoxResult.OK;
            }
            // Both buttons return OK, so BurnDataCD is the only value that tells the two choices
            // apart.
            BurnDataCD = false;
            PopupHelper.Close(this);
        }

        void ui_btnBurnData_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxFrame msgBox = this.GetValue(DependencyProperties.MainSubFrameProperty) as MessageBoxFrame;
            if (msgBox != null)
            {
                msgBox.ReturnMessageBoxResult = MessageBoxResult.OK;
            }
            BurnDataCD = true;
            PopupHelper.Close(this);
        }
        #endregion Event Handler
    }
}
