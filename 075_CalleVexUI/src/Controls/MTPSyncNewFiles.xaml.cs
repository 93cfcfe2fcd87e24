/*
 * Both buttons close the hosting SubFrame, but only the sync button sets IsSyncStart first. After
 * the frame closes, IsSyncStart therefore tells which button was pressed. When IsSyncAlready is
 * set, the load handler swaps to the other panel and fills in the music and photo counts.
 */
namespace CalleVex.UI.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    
    /// <summary>
    /// Interaction logic for MTPSyncNewFiles.xaml
    /// </summary>
    public partial class MTPSyncNewFiles : UserControl
    {
        // 동기화 여부를 알려주는 속성
        public bool IsSyncAlready { get; set; }

        // subFrame정보
        public SubFrame SubFrameInstance{ get; set; }
        
        public short NewMusicCount { get; set; }

        public short NewPhotoCount { get; set; }

        /// <summary>
        /// Stays false unless the sync button was clicked.
        /// </summary>
        public bool IsSyncStart { get; private set; }

        public MTPSyncNewFiles()
        {
            this.InitializeComponent();

            this.IsSyncStart = false;

            this.Loaded += new RoutedEventHandler(this.MTPSyncNewFiles_Loaded);
        }

        /// <summary>
        /// IsSyncAlready and both counts must be set before the control loads, because later
        /// changes are not shown. Each count is printed with a Korean counting suffix, for example
        /// 3 becomes "3개".
        /// </summary>
        private void MTPSyncNewFiles_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsSyncAlready)
            {
                this.ui_panNewSync.Visibility = Visibility.Hidden;
                this.ui_panSyncAlready.Visibility = Visibility.Visible;

                this.ui_txtNewMusic.Text = this.NewMusicCount.ToString() + "개";
                this.ui_txtNewPhoto.Text = this.NewPhotoCount.ToString() + "개";
            }
        }
        
        // 동기화 버튼 클릭
        private void Sync_Click(object sender, RoutedEventArgs e)
        {
            this.IsSyncStart = true;
            // SubFrameInstance must be assigned before a button is clicked; it is not
            // null-checked.
            this.SubFrameInstance.Close();
        }

        // 다음에 하기 버튼 클릭
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.SubFrameInstance.Close();
        }

    }
}
