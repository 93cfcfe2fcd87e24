using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit;
using CalleVex.UI.Controls;
using CalleVex.Common;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Services.FileServiceImpl;
using Xceed.Wpf.DataGrid;
using System.Threading;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;

namespace CalleVex.Widget.VideoPlayer
{
    /// <summary>
    /// VideoPlayerMainWindow2.xaml에 대한 상호 작용 논리를 제공합니다.
    /// </summary>
    public partial class VideoPlayerMainWindow2 : UserControl
    {
        #region Member Variable

        /// <summary>
        /// 삭제시 묻지 않기 팝업 창.
        /// </summary>
        private static Nullable<bool> _isNotShowDeletePopupChecked = false;

        /// <summary>
        /// 동영상 플레이어 재생 렌더링 실패 수.
        /// </summary>
        private static int _renderFaileCount = 0;

        /// <summary>
        /// The list index of the file that was playing when its row was deleted.
        /// </summary>
        private int _currentPlayingIndex;

        #endregion


        /// <summary>
        /// 플레이 리스트 목록에서 파일 삭제시 처리.
        /// </summary>
        private void ExecuteOpenDeleteMPopup(object sender, ExecutedRoutedEventArgs e)
        {
            // Removes every selected row from the current list; when the removed set includes the
            // file now playing, playback moves to the clip at the same index, or to the last one
            // if that index is past the end, and stops when the list is empty.
            DataGridControl grdControl = GetCurrentDataGridControl();
            DataTable dataTable = GetCurrentDataTable();

            // Must be worked out before any row is removed, because the selection used to find it
            // is cleared by the removal loop.
            bool isPlayingItem = false;

            // 플레이 중일 경우에는 지울려는 파일이 플레이 중인 파일인지 확인.
            if (_playState != PlayingState.Idle)
            {
                // 현재 플레이 항목에서 지우려는 항목을 지우려고 한 항목을 찾는다.
                foreach (var item in grdControl.SelectedItems)
                {
                    // Compares by file path, so any selected row with the same path as the playing
                    // file counts as the playing item.
                    if ((item as System.Data.DataRowView)["FilePath"].ToString() == _videoFileName)
                    {
                        isPlayingItem = true;
                        _currentPlayingIndex = grdControl.Items.IndexOf(item);
                        break;
                    }
                }
            }

            if (grdControl.SelectedIndex >= 0)
            {
                // Always removes the first selected item until none remain, since removing a row
                // shrinks the selection and indexing forward would skip rows.
                while (grdControl.SelectedItems.Count > 0)
                {
                    DataRowView drv = grdControl.SelectedItems[0] as DataRowView;

                    dataTable.Rows.Remove(drv.Row);

                    UpdateVideoFileList(false);
                }
            }

            // Fetched again after removal because the list is refreshed inside the loop.
            grdControl = GetCurrentDataGridControl();
            dataTable = GetCurrentDataTable();

            //  리스트 재생
            if (isPlayingItem)
            {
                // Selection is cleared first so the reselect below raises a change even when the
                // index stays the same.
                grdControl.SelectedIndex = -1;
                this.ui_txtSmiView.Text = string.Empty;
                this.ui_txtShadeSmiView.Text = string.Empty;
                this.mediaClose();
                Thread.Sleep(500);
                if (((ItemsControl)grdControl).Items.Count > 0)
                {
                    // Keeps the old playing index when it is still in range; e.g. playing index 4
                    // with 3 items left selects index 2.
                    if (_currentPlayingIndex > ((ItemsControl)grdControl).Items.Count - 1)
                        grdControl.SelectedIndex = ((ItemsControl)grdControl).Items.Count - 1;
                    else
                        grdControl.SelectedIndex = _currentPlayingIndex;

                    // Column 3 of the row holds the path that is opened next.
                    _videoFileName = (grdControl.SelectedItem as DataRowView).Row.ItemArray[3].ToString();
                    OpenFileProcess();
                }
                //마지막 파일이 지워졌을 경우 정지.
                else
                {
                    ui_btnTogglePlayPause.IsChecked = false;
                    ui_btnPlayPause.Content = ">>";
                }
            }

            // 리스트 파일이 없을 경우 처리 부분.
            if (dataTable.Rows.Count <= 0)
            {
                ui_tbkFileNameStatusBar.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                _titleStoryBoard.Stop(this);
                _playState = PlayingState.Idle;
                ui_tbkFileNameStatusBar.Text = Common.Resources.Res.CMN_ListEmptyTitle;
                ui_tbkFileName.Text = string.Empty;
                ui_grdStartGuide.Visibility = Visibility.Visible;
                _videoFileName = string.Empty;
            }

        }

    }
}
