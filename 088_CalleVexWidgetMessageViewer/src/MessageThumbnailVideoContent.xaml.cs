/*
 * Holds a playlist of video file paths for a thumbnail viewer, tracks a current index, and reports
 * the current file's name with a size or resolution string to listeners through fileUpdateEvent.
 * Paths enter through SetPlayItem, AddPlayItem or TestAddFile. SetPlayList hands the list to the
 * ui_vicContent control, and that control's ItemChanged event is forwarded. Many playback handlers
 * have empty bodies, so navigation only moves _playItemCurrentIndex.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common;
using System.Collections;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CalleVex.UI;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;


namespace CalleVex.Widget.MessageViewer
{
	public partial class MessageThumbnailVideoContent : UserControl, IThumbnailMediaBase
	{
        /// <summary>
        /// Receives a display name and a detail string. It is raised from UiUpdate and whenever
        /// ui_vicContent changes item.
        /// </summary>
        public event VideoFileUpdateEventHandler fileUpdateEvent;


        private ArrayList _playItemList;
        /// <summary>
        /// Index into _playItemList used by UiUpdate. It starts at zero and only PlayListLoading
        /// moves it.
        /// </summary>
        private int _playItemCurrentIndex;


        public void TestAddFile()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
           
            dlg.Filter = Res.CMN_FILETYPEALLFILES;
            dlg.Title = "Add File";
            if (dlg.ShowDialog().Value)
            {
                AddPlayItem(dlg.FileName);
                // This moves the current index to the entry just added, so UiUpdate reports it.
                PlayListLoading(_playItemList.Count - 1);
                UiUpdate();
            }
        }
        public void SaveCurrentFile()
        {
            // The index comes from ui_vicContent, not from _playItemCurrentIndex. An index at or
            // past the end of the list shows a message instead of opening the dialog.
            if (_playItemList.Count <= ui_vicContent.CurrentItemIndex)
            {
                MessageBox.Show(Res.MMW_MSG_SaveNoFile);
                return;
            }

            UI.Dialogs.SaveFileWindow dlg = new UI.Dialogs.SaveFileWindow();
            dlg.Filter = "All Files|*.*";
            // The suggested name is the text after the last dash in the path, or null when the
            // path has no dash.
            dlg.InitialFileName = ConvertFilePathToFileName((string)_playItemList[ui_vicContent.CurrentItemIndex]);
            UI.Controls.MessageBoxFrame subFrame = new UI.Controls.MessageBoxFrame(dlg, Res.CMN_SaveAs_File);
            UI.Events.WidgetEventAgent.PopupSubFrame(this, subFrame, true);
            if (dlg.FileName != null && dlg.FileName != String.Empty)
            {
                // Copy is called with overwrite, so an existing target file chosen in the dialog
                // is replaced.
                System.IO.File.Copy((string)_playItemList[ui_vicContent.CurrentItemIndex], dlg.FileName, true );
            }
        }

        

		public MessageThumbnailVideoContent()
		{
            InitializeComponent();
			Init();

		}

        
        #region private functions.


		private void Init()
		{
            _playItemList = new System.Collections.ArrayList();
            ui_vicContent.ItemChanged += new System.Windows.RoutedEventHandler(ui_vicContent_ItemChanged);


		}

        private void ui_vicContent_ItemChanged(object sender, RoutedEventArgs e)
        {
            // The sender is expected to be the VideoItemCtrl raising ItemChanged. Its resolution
            // and size are joined as "resolution - size".
            UI.Controls.VideoItemCtrl videoCtrl = sender as UI.Controls.VideoItemCtrl;

            String contentTxt = videoCtrl.VideoResolution + " - " + videoCtrl.VideoFileSize;

            if (fileUpdateEvent != null)
            {
                fileUpdateEvent(videoCtrl.FileName, contentTxt);
            }

        }

		#endregion

		#region Media Event Handling

        void MessageThumbnailVideoContent_Loaded(object sender, RoutedEventArgs e)
        {
            InitPlayListLoading();
        }

        private void NavigateAreaEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {

        }
		private void NavigateAreaLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{

		}

        /// <summary>
        /// Clear empties the old list object, which SetPlayList may already have passed to
        /// ui_vicContent. The field then takes a shallow copy of the argument, so later changes to
        /// the caller's list are not seen here.
        /// </summary>
        public void SetPlayItem(ArrayList clonePlayList )
        {
            _playItemList.Clear();
            _playItemList = (ArrayList)clonePlayList.Clone();
        }

        public void AddPlayItem(string playItemPath)
        {
            _playItemList.Add(playItemPath);
            // UiUpdate reports the entry at the current index, which is not necessarily the entry
            // just added.
            UiUpdate();
        }

        public void DelPlayItem(string delItemPath)
        {
            // Only the first matching path is removed, and a path that is not in the list is
            // ignored.
            int idx = _playItemList.IndexOf(delItemPath);
            if (idx >= 0)
                _playItemList.RemoveAt(idx);
        }
        public void SetPlayList()
        {
            // A null or empty list leaves the control's current list unchanged.
            if (_playItemList != null && _playItemList.Count > 0)
            {
                ui_vicContent.VideoItemList = _playItemList;
            }
        }
        private void MediaOpened_Event(object sender, EventArgs e)
        {
        }

        private void MediaPlayFailed(object sender, ExceptionRoutedEventArgs e)
        {
        }

        private void MediaFailEvent(string errMsg)
        {
        }


        private void MediaEnded_Event(object sender, EventArgs e)
        {
        }

        private void InitPlayListLoading()
        {
        }

        private void PlayListLoading(int listIndex)
        {
            _playItemCurrentIndex = listIndex;
        }

        #endregion

		#region Button Event Handling

        private void Play()
        {
        }
        private void Pause()
        {
        }
        private void Stop()
        {
        }

        /// <summary>
        /// Reads the file at the current index, so the list must be non-empty and the index in
        /// range. The size is given in kilobytes with two decimals; for example, 1,536 bytes gives
        /// "1.5 kb".
        /// </summary>
        private void UiUpdate()
        {
            string fileSize = "";
            System.IO.FileInfo tempFile = new System.IO.FileInfo((string)_playItemList[_playItemCurrentIndex]);
            if (tempFile != null)
            {
                fileSize = string.Format("{0} kb", Math.Round((float)tempFile.Length / 1024, 2));
            }

            if (fileUpdateEvent != null)
            {
                fileUpdateEvent(ConvertFilePathToFileName((string)_playItemList[_playItemCurrentIndex]), fileSize );
            }
        }

        void timer_Tick(object sender, EventArgs e)
        {
        }

        private void OnNavigateAheadClick(object sender, RoutedEventArgs e)
        {
        }

        private void OnPlayOrStopClick(object sender, RoutedEventArgs e)
        {
        }

        private void OnNavigateNextClick(object sender, RoutedEventArgs e)
        {
            // Only advances the index. Nothing is reloaded or reported here.
            PlayListLoading(_playItemCurrentIndex + 1);
        }

        private string ConvertTimeSpanToPlayString(TimeSpan ts)
        {
            // Uses only the hour component, so days are dropped: 1 day 2 h 5 min 9 s gives
            // "02:05:09".
            string timeStr = string.Format("{0:00}", ts.Hours) + ":" + string.Format("{0:00}", ts.Minutes) + ":" + string.Format("{0:00}", ts.Seconds);
            return timeStr;
        }
		private string ConvertFilePathToFileName(string filepath)
		{
			string fileName = null;
			// Everything after the last dash is taken as the name, so "msg-clip.mp4" gives
			// "clip.mp4". A path without a dash returns null.
			int fnStartPos = filepath.LastIndexOf("-");

            if (fnStartPos >= 0 && fnStartPos < filepath.Length)
                fileName = filepath.Substring(fnStartPos + 1, filepath.Length - (fnStartPos + 1));

			return fileName;
		}
		#endregion

	}
}
