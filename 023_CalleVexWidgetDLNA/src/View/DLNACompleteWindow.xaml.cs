/*
 * Shows the result of a file transfer in a user control. The constructor stores the total file
 * count and the per-type counts. When the control loads, it picks a title and a message and fills
 * the per-type labels. The title is written to the hosting SubFrame, which has to be assigned to
 * SubFrameInstance before Loaded fires. The cancel button closes that frame.
 */
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;
using CalleVex.Widget.DLNA.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.DLNA.View
{
    /// <summary>
    /// Description for DLNACompleteWindow.
    /// </summary>
    public partial class DLNACompleteWindow : UserControl
    {
        public DLNACompleteWindow(bool _isExit, int _file_number, int _sound_number, int _image_number, int _video_number)
        {
            // The field defaults are overwritten here and are read only later, on Loaded.
            this.InitializeComponent();
            isExit = _isExit;
            file_number = _file_number;
            sound_number = _sound_number;
            image_number = _image_number;
            video_number = _video_number;
        }
        private SubFrame js;
        public SubFrame SubFrameInstance
        {
            get { return js; }
            set { js = value; }
        }

        private void SetDisplayWindow()
        {
            ui_dpComplete.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                int successCount = video_number + image_number + sound_number;
                // Files not counted as audio, image or video count as failed. With file_number 5
                // and 1 video, 2 images and 1 audio, successCount is 4 and failedCount is 1.
                int failedCount = file_number - successCount;
                string info = "";
                string win_title = "";
                {
                    // A stopped transfer takes precedence over the counts. The cancel message gets
                    // the failed count first, while CHW_Transfer_CompleteMsg1 gets the succeeded
                    // count first. With 4 of 5 done and isExit false, the third branch is used.
                    if (isExit)
                    {
                        win_title = Res.CMN_Transfer_CancelResult;
                        info = string.Format(Res.CMN_Transfer_CompleteMsg2, failedCount, successCount);
                    }
                    else if (successCount >= this.file_number)
                    {
                        win_title = Res.DTR_TRANSFER_COMPLETE;
                        info = Res.DTR_Transfer_Complete_Msg;
                    }
                    else
                    {
                        win_title = Res.CMN_Transfer_Result;
                        info = string.Format(Res.CHW_Transfer_CompleteMsg1, successCount, failedCount);
                    }
                    this.SubFrameInstance.Title = win_title;
                    this.ui_lblDownloadStatus1.Text = info;
                    this.ui_grdFileCount.Visibility = successCount > 0 ? Visibility.Visible : Visibility.Collapsed;//count가 0일 경우 
                    // Each type's row is hidden when its count is zero, but its label text is
                    // still formatted.
                    this.ui_spMusic.Visibility = sound_number > 0 ? Visibility.Visible : Visibility.Collapsed;
                    this.ui_spVideo.Visibility = video_number > 0 ? Visibility.Visible : Visibility.Collapsed;
                    this.ui_spImage.Visibility = image_number > 0 ? Visibility.Visible : Visibility.Collapsed;
                    this.ui_lblMusic.Text = string.Format(Res.DTR_Transfer_Music, sound_number); ;
                    this.ui_lblVideo.Text = string.Format(Res.DTR_Transfer_Video, video_number); ;
                    this.ui_lblImage.Text = string.Format(Res.DTR_Transfer_Photo, image_number); ;
                }
            }));
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.SetDisplayWindow();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing is queued at ContextIdle, so it runs after pending higher-priority work on
            // the frame's dispatcher.
            this.SubFrameInstance.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ContextIdle, (Action)(() =>
            {
                this.SubFrameInstance.Close();
            }));
        }
        /// <summary>
        /// isExit selects the cancel-result message, and file_number is the total that the success
        /// count is compared with.
        /// </summary>
        public bool isExit = false; // 중지 버튼을 누른 경우와 아닌경우
        public int file_number = 0; //업로드된 파일 수 
    
        //DMR용 변수들

        public int video_number = 0;
        public int image_number = 0;
        public int sound_number = 0;
    }
}
