/*
 * A UserControl for choosing music playlists to sync to an MTP device, which then shows backup and
 * sync progress. The constructor builds an MTPSyncEngine around this window and subscribes to
 * SyncReady. It then requests the music and photo change logs, passing true when no partnership
 * exists and false when one does. With a partnership it first loads the saved playlist ids, so
 * InitPlayList can pre-check them. OK_Click attaches the progress handlers and starts the sync.
 * The public methods ShowProgress, SetOperation, EnableCancel and SyncEnd switch panels and button
 * states.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Data;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.Widget.EasyStart.MTPSync
{
    public partial class MTPSyncWindow : UserControl
    {
        /// <summary>
        /// Chooses the description text and animation direction in SetOperation: Backup mirrors the
        /// animation and Sync leaves it unmirrored.
        /// </summary>
        public enum Operation : int
        {
            Backup = 0,
            Sync
        }

        /// <summary>
        /// Host frame that the close paths call Close on; nothing in this class assigns it, so the
        /// host must set it before any close runs.
        /// </summary>
        public SubFrame _mainSubFrame;

        //연결 모듈
        private MTPSyncEngine _syncEngine;
        /// <summary>
        /// The same List instance stays bound to ui_lstPlayList, and the handlers read it back from
        /// ItemsSource.
        /// </summary>
        private List<PlayListItem> _playListCollection;
        /// <summary>
        /// Ids of playlists saved from an earlier sync; it stays empty when there is no
        /// partnership.
        /// </summary>
        private List<int> _syncPlayList;
        /// <summary>
        /// Set by SyncEnd, after which SyncCancel_Click simply closes the frame.
        /// </summary>
        private bool _syncComplete;

        #region 생성자
        public MTPSyncWindow(IDeviceConnection connection)
        {
            InitializeComponent();

            _syncEngine = new MTPSyncEngine(this, connection);
            _playListCollection = new List<PlayListItem>();
            _syncPlayList = new List<int>();

            // Subscribing before the change-log requests means a SyncReady raised while they run
            // still reaches the handler.
            _syncEngine.SyncReady += _syncEngine_SyncReady;

            // Without a partnership the new-file counts read N/A and the tag count reads 0 until
            // SyncReady supplies numbers.
            if (!_syncEngine.HasPartnership())
            {
                ui_txtNewMusicFiles.Text = "N/A";
                ui_txtNewPhotoFiles.Text = "N/A";
                ui_txtModifiedTagFiles.Text = "0";

                _syncEngine.GetDeviceChangeLog(connection, true, MTPSyncDB.SyncContentType.Music);
                _syncEngine.GetDeviceChangeLog(connection, true, MTPSyncDB.SyncContentType.Photo);
            }
            else
            {
                // Fills _syncPlayList by reference with the saved ids, so the InitPlayList call
                // below can check them.
                _syncEngine.GetSyncPlayList(ref _syncPlayList);

                _syncEngine.GetDeviceChangeLog(connection, false, MTPSyncDB.SyncContentType.Music);
                _syncEngine.GetDeviceChangeLog(connection, false, MTPSyncDB.SyncContentType.Photo);
            }

            InitPlayList();
        }

        /// <summary>
        /// Replaces the placeholder texts with the engine's counts.
        /// </summary>
        private void _syncEngine_SyncReady(object sender, SyncReadyEventArgs e)
        {
            ui_txtNewMusicFiles.Text = e.NewMusicCount.ToString();
            ui_txtNewPhotoFiles.Text = e.NewPhotoCount.ToString();
            ui_txtModifiedTagFiles.Text = e.ModifiedTagCount.ToString();

            // The change log is ready once counts arrive, so OK is enabled here.
            ui_btnOK.IsEnabled = true;
        }

        public void InitPlayList()
        {
            // Only user-created music playlists are offered; each row supplies NID and Title.
            DataRow[] _PLTable = DBManager.Instance.GetPlayListPropertyRows(EContentsType.Music, PlayListProperty.EPlayListType.User);
            if (_PLTable != null && _PLTable.Length > 0)
            {
                foreach (DataRow DR in _PLTable)
                {
                    // int.Parse throws if NID is not an integer string.
                    int id = int.Parse(DR["NID"].ToString());
                    string name = DR["Title"].ToString();
                    PlayListItem playListItem = new PlayListItem(id, name);

                    // For example, with saved ids {3, 7}, playlists 3 and 7 start checked and all
                    // others start unchecked.
                    if (_syncPlayList.Contains(id))
                        playListItem.IsChecked = true;

                    _playListCollection.Add(playListItem);
                }
            }

            // Setting ItemsSource to null first forces a rebind, because a List<T> raises no
            // change notification when the same instance is set again.
            ui_lstPlayList.ItemsSource = null;
            ui_lstPlayList.ItemsSource = _playListCollection;
        }

        #endregion

        #region Events
        /// <summary>
        /// "All" checks every item and disables the list so the selection cannot change.
        /// </summary>
        private void All_RadioButton_Click(object sender, RoutedEventArgs e)
        {
            _playListCollection = ui_lstPlayList.ItemsSource as List<PlayListItem>;

            foreach (PlayListItem item in _playListCollection)
            {
                item.IsChecked = true;
            }

            ui_lstPlayList.ItemsSource = _playListCollection;
            ui_lstPlayList.IsEnabled = false;
        }

        /// <summary>
        /// Restores the saved selection and drops any other checks: with saved ids {3}, only item 3
        /// stays checked, and the list becomes editable again.
        /// </summary>
        private void Select_RadioButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (PlayListItem item in _playListCollection)
            {
                if (_syncPlayList.Contains(item.Id))
                    item.IsChecked = true;
                else
                    item.IsChecked = false;
            }

            ui_lstPlayList.ItemsSource = null;
            ui_lstPlayList.ItemsSource = _playListCollection;
            ui_lstPlayList.IsEnabled = true;
        }

        /// <summary>
        /// One handler serves both sync and backup progress events.
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            _syncEngine.SyncProgressChanged += _syncEngine_ProgressChanged;
            _syncEngine.BackupProgressChanged += _syncEngine_ProgressChanged;

            _playListCollection = ui_lstPlayList.ItemsSource as List<PlayListItem>;
            // Hands over the saved ids and the bound items with their current IsChecked flags.
            _syncEngine.SyncStart(_syncPlayList, _playListCollection);
        }

        private void _syncEngine_ProgressChanged(object sender, ProgressEventArgs e)
        {
            ui_txCount.Text = e.CountDisplay;
            ui_txFilename.Text = e.FileName;
            // Current 3 and Total 12 give 25.0, shown as "25%"; the int cast truncates, so 37.9
            // shows as "37%".
            double percentage = (double)e.Current / (double)e.Total * 100.0;
            ui_pbXfer.Value = percentage;
            ui_txPercent.Text = ((int)percentage).ToString() + "%";
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            _mainSubFrame.Close();
        }

        /// <summary>
        /// Once SyncEnd has run, the button only closes the frame. Before that it asks for an
        /// OK/Cancel confirmation, and on OK it hides the filename and cancels the engine while the
        /// window stays open.
        /// </summary>
        private void SyncCancel_Click(object sender, RoutedEventArgs e)
        {
            if (_syncComplete)
            {
                _mainSubFrame.Close();
                return;
            }
            if (WidgetEventAgent.MessageBoxPopup(this,
                TypedMessagePanel.MessageType.WARNING,
                "동기화가 진행 중입니다.\r\n정말로 취소하시겠습니까?",
                "동기화 취소",
                MessageBoxOption.OKCANCEL) == MessageBoxResult.OK)
            {
                ui_txFilename.Visibility = Visibility.Collapsed;
                _syncEngine.Cancel();
            }
        }
        #endregion

        #region 창제어
        /// <summary>
        /// Swaps the selection grid for the progress grid and starts in Backup mode; cancelling
        /// stays disabled until EnableCancel is called.
        /// </summary>
        public void ShowProgress()
        {
            SetOperation(Operation.Backup);
            ui_grdDepth_1.Visibility = Visibility.Collapsed;
            ui_grdDepth_2.Visibility = Visibility.Visible;
            ui_btnSyncCancel.IsEnabled = false;
        }

        public void EnableCancel()
        {
            ui_btnSyncCancel.IsEnabled = true;
        }

        /// <summary>
        /// Clears the filename and resets the bar, so each phase starts at 0.
        /// </summary>
        public void SetOperation(Operation op)
        {
            if (op == Operation.Backup)
            {
                ui_txDesc.Text = "신규 음악/사진 파일 저장 중입니다. 기기를 PC에서 절대 분리하지 마십시오.";
                SetProcessDirection(false);
            }
            else
            {
                ui_txDesc.Text = "음악 파일/사진 태그 동기화 중입니다. 기기를 PC에서 절대 분리하지 마십시오.";
                SetProcessDirection(true);
            }
            ui_txFilename.Text = "";
            ui_pbXfer.Value = 0;
        }

        /// <summary>
        /// Relabels the cancel button with the common OK text, so its next click closes the frame.
        /// </summary>
        public void SyncEnd()
        {
            ui_btnSyncCancel.Content = Res.CMN_Ok;
            _syncComplete = true;
        }

        /// <summary>
        /// RenderTransform must be a ScaleTransform; otherwise the as cast yields null and the
        /// assignment throws. A ScaleX of -1 mirrors the animation horizontally.
        /// </summary>
        public void SetProcessDirection(bool bLeftToRight)
        {
            (ui_grdProcessAnimation.RenderTransform as ScaleTransform).ScaleX = bLeftToRight ? 1 : -1;
        }

        public void CloseWindow()
        {
            _mainSubFrame.Close();
        }
        #endregion
    }
}
