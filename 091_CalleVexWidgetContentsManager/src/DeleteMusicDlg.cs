/*
 * Runs the delete confirmation dialog hosted in a SubFrame, which the caller configures through
 * IsAllList, IsSmartList, IsCurrentListEnabled and MediaType before it loads. On Loaded,
 * InitControls sets the frame height, the message text and which options are visible, enabled and
 * checked. While it is open, checking a radio button copies that button's Tag into DeleteFlag and
 * enables or clears the delete-file checkbox. Confirm or Cancel sets DlgResult, turns the checkbox
 * state into the final DeleteFlag, and closes the hosting SubFrame.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using CalleVex.UI.Common;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.ContentsManager
{
    public partial class DeleteMusicDlg : UserControl
    {
        #region 멤버 변수
        
        /// <summary>
        /// Defaults to true; when IsAllList is false, InitControls uses it to choose which radio
        /// button starts checked.
        /// </summary>
        public static readonly DependencyProperty IsCurrentListEnabledProperty =
            DependencyProperty.Register("IsCurrentListEnabled", typeof(bool), typeof(DeleteMusicDlg),
            new UIPropertyMetadata(true));
        
        /// <summary>
        /// Starts as None, is set to DeleteInCurrentPlayList by InitControls, and is then
        /// overwritten by the radio handler and the confirm handler.
        /// </summary>
        public static readonly DependencyProperty DeleteFlagProperty =
            DependencyProperty.Register("DeleteFlag", typeof(DeleteFlagType), typeof(DeleteMusicDlg),
            new UIPropertyMetadata(DeleteFlagType.None));
        #endregion

        #region 프로퍼티

        /// <summary>
        /// When true, the dialog collapses the radio choice and offers only removal from the
        /// contents manager, optionally together with the file.
        /// </summary>
        public bool IsAllList { get; set; }

        /// <summary>
        /// When true, InitControls disables the current-list radio button.
        /// </summary>
        public bool IsSmartList { get; set; }

        public bool IsCurrentListEnabled 
        {
            get { return (bool)GetValue(IsCurrentListEnabledProperty); }
            set { SetValue(IsCurrentListEnabledProperty, value); }
        }

        public DeleteFlagType DeleteFlag 
        {
            get { return (DeleteFlagType)GetValue(DeleteFlagProperty); }
            set { SetValue(DeleteFlagProperty, value); }
        }

        public string DialogTitle
        {
            get { return Res.CMN_DelFile; }

        }

        /// <summary>
        /// Stays None until Confirm or Cancel is clicked; only this class can set it.
        /// </summary>
        public MessageBoxResult DlgResult {get; private set;}

        public CalleVex.Media.EMediaType MediaType { get; set; }

        #endregion 프로퍼티

        #region 생성자
        public DeleteMusicDlg()
        {
            InitializeComponent();
        }
        #endregion 생성자

        #region 메서드
        /// <summary>
        /// Runs from the Loaded handler, so the mode properties must be set before the control
        /// loads.
        /// </summary>
        private void InitControls()
        {
            // 버튼 결과 초기화
            DlgResult = MessageBoxResult.None;
            // 기본 값 초기화
            DeleteFlag = DeleteFlagType.DeleteInCurrentPlayList;
            
            // The hosting frame comes from an attached property; when it is null, the height
            // changes and Close do nothing.
            UI.Controls.SubFrame subFrame = (UI.Controls.SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
            if (subFrame != null)
            {
                subFrame.Height = 280;
            }
            // 스마트 플레이리스트의 경우 현재 리스트 에서 항목 비활성
            if (IsSmartList)
            {
                ui_rdbInCurrentList.IsEnabled = false;
            }
            // The tags must be set before IsChecked is set below, because the Checked handler
            // casts the button's Tag to DeleteFlagType.
            ui_rdbInCurrentList.Tag           = DeleteFlagType.DeleteInCurrentPlayList;    // 선택 삭제 DeleteFlag 전역변수 세팅
            ui_rdbInAllList.Tag               = DeleteFlagType.DeleteInAllPlayList;        // 전체 삭제 DeleteFlag 전역변수 세팅

            if (IsAllList == false)
            {
                switch (MediaType)
                { 
                    case CalleVex.Media.EMediaType.Photo:
                        ui_Content.Text = Res.CTM_SelectPhotoDelToCM;
                        break;
                    case CalleVex.Media.EMediaType.Video:
                        ui_Content.Text = Res.CTM_DeleteVideoFromCM;
                        break;
                    default:
                        ui_Content.Text = Res.CTM_WannaDeleteAllList;
                        break;
                }
                
                // The current-list default cannot delete files; RadioButton_Checked enables the
                // checkbox again only for the all-list option.
                ui_chkDeleteFile.IsEnabled = false;
                if (IsCurrentListEnabled)
                {
                    ui_rdbInCurrentList.IsChecked = true;
                }
                else
                {
                    ui_rdbInAllList.IsChecked = true;
                }
            }
            else
            {
                // The frame is shorter here because the radio group and its border are collapsed.
                if (subFrame != null)
                {
                    subFrame.Height = 200;
                }
                switch (MediaType)
                { 
                    case CalleVex.Media.EMediaType.Photo:
                        ui_Content.Text = Res.CTM_SelectPhotoDelToCM;
                        break;
                    case CalleVex.Media.EMediaType.Video:
                        ui_Content.Text = Res.CTM_DeleteVideoFromCM;
                        break;
                    default:
                        ui_Content.Text = Res.CTM_WannaDeleteAllList;
                        break;
                }

                ui_brdSelectDelete.Visibility = Visibility.Collapsed;
                ui_rdbInCurrentList.Visibility = Visibility.Collapsed;
                ui_rdbInAllList.Visibility     = Visibility.Collapsed;
                ui_chkDeleteFile.IsEnabled     = true;
            }
        }
        /// <summary>
        /// DeleteFlag is worked out here. In all-list mode, a ticked checkbox gives
        /// DeleteFromContentsManagerWithFile and an empty one gives DeleteFromContentsManager.
        /// </summary>
        private void ui_btnConrifm_Click(object sender, RoutedEventArgs e)
        {
            DlgResult = MessageBoxResult.OK;
            
            if (IsAllList)
            {
                if (ui_chkDeleteFile.IsChecked == true)
                {
                    DeleteFlag = DeleteFlagType.DeleteFromContentsManagerWithFile;
                }
                else
                {
                    DeleteFlag = DeleteFlagType.DeleteFromContentsManager;
                }
            }
            else 
            {
                if (DeleteFlag == DeleteFlagType.DeleteInAllPlayList)
                {
                    // For example, all-list radio plus ticked checkbox gives
                    // DeleteAllPlayListWithFile; an unticked box keeps DeleteInAllPlayList, and
                    // the current-list choice stays DeleteInCurrentPlayList.
                    DeleteFlag = (ui_chkDeleteFile.IsChecked == true) ? DeleteFlagType.DeleteAllPlayListWithFile : DeleteFlag;
                }
            }
            
            Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DlgResult = MessageBoxResult.Cancel;
            Close();
        }

        // 해당 팝업창닫기
        private void Close()
        {
            // Both buttons close the dialog through the SubFrame taken from the same attached
            // property used in InitControls.
            UI.Controls.SubFrame subFrame = (UI.Controls.SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
            if (subFrame != null)
            {
                subFrame.Close();
            }
        }
        #endregion 메서드

        #region 이벤트
        private void thisUC_Loaded(object sender, RoutedEventArgs e)
        {
            InitControls();
        }

        /// <summary>
        /// Handles Checked events from both radio buttons; it reads e.OriginalSource and tells the
        /// buttons apart by name.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            var rdob = e.OriginalSource as RadioButton;
            if (rdob.IsChecked.Value == true)
            {
                if (rdob.Name == "ui_rdbInAllList")
                {
                    ui_chkDeleteFile.IsEnabled = true;
                }
                else
                {
                    // Clearing the box as well as disabling it stops a file-delete choice made
                    // under the all-list option from carrying over.
                    ui_chkDeleteFile.IsChecked = false;
                    ui_chkDeleteFile.IsEnabled = false;
                }
                DeleteFlag = (DeleteFlagType)rdob.Tag;
            }

        }
        #endregion 이벤트



    }

}
