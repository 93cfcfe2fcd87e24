/*
 * User control that keeps a list of sound file paths and passes it to the ui_sicContent
 * SoundItemCtrl for display. Whenever that inner control raises ItemChanged, the control forwards
 * the item's file name and size to fileUpdateEvent. Callers fill the list with SetPlayItem,
 * AddPlayItem and DelPlayItem, then call SetPlayList to push it to the inner control. SetPlayItem
 * swaps in a new list object, so SetPlayList has to be called again afterwards. SaveCurrentFile
 * copies the inner control's current item to a path the user chooses in a SaveFileWindow.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.Widget.MessageViewer
{
    /// <summary>
    /// MessageThumbnailSoundContent.xaml 的交互逻辑
    /// </summary>
    public partial class MessageThumbnailSoundContent : UserControl, IThumbnailMediaBase
    {
        #region internal field
        /// <summary>
        /// Holds file paths as strings; every read casts the entry to string.
        /// </summary>
        private ArrayList _playItemList;
        /// <summary>
        /// Index used by UiUpdate; it starts at 0, and MediaPlayFailed puts it back to 0.
        /// </summary>
        private int _playItemCurrentIndex = 0;
        #endregion internal field

        public MessageThumbnailSoundContent()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            _playItemList = new ArrayList();
            ui_sicContent.ItemChanged += new RoutedEventHandler(ui_sicContent_ItemChanged);
        }

        /// <summary>
        /// The sender must be the SoundItemCtrl, because its FileName and SoundFileSize are
        /// forwarded as they are.
        /// </summary>
        void ui_sicContent_ItemChanged(object sender, RoutedEventArgs e)
        {
            SoundItemCtrl soundControl = sender as SoundItemCtrl;
            string strFileSize = soundControl.SoundFileSize;
            if (fileUpdateEvent != null)
                fileUpdateEvent(soundControl.FileName, strFileSize);
        }

        private void MessageThumbnailSoundContent_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void MediaPlayFailed(object sender, ExceptionRoutedEventArgs e)
        {
            _playItemCurrentIndex = 0;
        }

        private void MediaFailEvent(string errMsg)
        {
            
        }


        #region interface implement

        /// <summary>
        /// An empty list is ignored, and the current list stays as it is. Otherwise the field gets
        /// a shallow clone, so later changes to the caller's ArrayList do not reach this control.
        /// </summary>
        public void SetPlayItem(ArrayList clonePlayList)
        {
            if (clonePlayList.Count <= 0)
            {
                return;
            }

            _playItemList.Clear();
            _playItemList = (ArrayList)clonePlayList.Clone();
        }

        public void AddPlayItem(string playItemPath)
        {
            _playItemList.Add(playItemPath);
        }

        /// <summary>
        /// Removes only the first entry equal to the path. A path that is not in the list is
        /// ignored.
        /// </summary>
        public void DelPlayItem(string delItemPath)
        {
            int delItemIndex = _playItemList.IndexOf(delItemPath);
            if (-1 < delItemIndex)
            {
                _playItemList.RemoveAt(delItemIndex);
            }
        }

        /// <summary>
        /// A null or empty list is not pushed, so the inner control keeps whatever list it had
        /// before.
        /// </summary>
        public void SetPlayList()
        {
            if (_playItemList != null && _playItemList.Count > 0)
            {
                ui_sicContent.SoundItemList = _playItemList;
            }
        }
        #endregion interface implement

        /// <summary>
        /// Reports the size in kilobytes, rounded to two places. For example, a 1536-byte file
        /// gives 1536 / 1024 = 1.5, shown as "1.5 kb". The current entry must exist on disk for
        /// Length to be read.
        /// </summary>
        private void UiUpdate()
        {
            string strFileSize = "";
            System.IO.FileInfo info = new System.IO.FileInfo((string)_playItemList[_playItemCurrentIndex]);
            if (info != null)
            {
                strFileSize = string.Format("{0} kb", Math.Round((double)(info.Length / 1024f), 2));
            }

            if (fileUpdateEvent != null)
                fileUpdateEvent(ConvertFilePathToFileName((string)_playItemList[_playItemCurrentIndex]), strFileSize);
        }

        /// <summary>
        /// Cuts the string at its last '.'. For example, "00:01:02.5000000" becomes "00:01:02", and
        /// a string with no '.' is returned unchanged.
        /// </summary>
        private string ConvertTimeSpanToPlayString(TimeSpan ts)
        {
            //Only get the value like 00:01:02
            string strTime = ts.ToString();
            int pos = strTime.LastIndexOf('.');
            if (0 <= pos && pos < strTime.Length)
            {
                strTime = strTime.Substring(0, pos);
            }

            return strTime;
        }

        /// <summary>
        /// Returns the text after the last "-", or, if there is none, after the last "/". Otherwise
        /// it returns the whole string. For example, "a/b-c.wav" gives "c.wav", "a/b.wav" gives
        /// "b.wav", and backslashes are not split.
        /// </summary>
        private string ConvertFilePathToFileName(string filepath)
        {
            string strFileName = null;
            int pos = filepath.LastIndexOf("-");
            if (0 <= pos && pos < filepath.Length)
            {
                strFileName = filepath.Substring(pos + 1, filepath.Length - pos - 1);
            }
            else
            {
                pos = filepath.LastIndexOf("/");
                if (pos != -1)
                {
                    strFileName = filepath.Substring(pos + 1);
                }
                else
                {
                    strFileName = filepath;
                }
            }
            return strFileName;
        }

        #region TestCode


        public event SoundFileUpdateEventHandler fileUpdateEvent;
        /// <summary>
        /// Adds the chosen path to the list. A cancelled dialog returns false and adds nothing, and
        /// SetPlayList must still be called to show the new item.
        /// </summary>
        public void TestAddFile()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = Res.CMN_FILETYPEALLFILES;
            dlg.Title = "Add File";

            if ((bool)dlg.ShowDialog())
            {
                AddPlayItem(dlg.FileName);
            }
        }

        /// <summary>
        /// Uses the inner control's CurrentItemIndex, not _playItemCurrentIndex. An index past the
        /// end of the list shows a message and saves nothing.
        /// </summary>
        public void SaveCurrentFile()
        {
            if (_playItemList.Count <= ui_sicContent.CurrentItemIndex)
            {
                System.Windows.MessageBox.Show(Res.MMW_MSG_SaveNoFile);
                return;
            }

            SaveFileWindow sfWindow = new SaveFileWindow();
            sfWindow.Filter = "All Files|*.*";
            sfWindow.InitialFileName = ConvertFilePathToFileName((string)_playItemList[ui_sicContent.CurrentItemIndex]);
            MessageBoxFrame mbFrame = new MessageBoxFrame(sfWindow, Res.CMN_SaveAs_File);
            WidgetEventAgent.PopupSubFrame(this, mbFrame, true);

            // An empty or null file name means the user cancelled. An existing target file is
            // overwritten.
            if (sfWindow.FileName != null && sfWindow.FileName != string.Empty)
            {
                File.Copy((string)_playItemList[ui_sicContent.CurrentItemIndex], sfWindow.FileName, true);
            }
        }

        #endregion TestCode
    }
}
