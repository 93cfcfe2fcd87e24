/*
 * User control that lists the database's audio playlists as checkable items for syncing to a
 * device connection. The constructor stores a caller-supplied list object, and AddAlreadyPlayList
 * records ids to precheck, which must happen before Loaded fires. On load, each playlist row is
 * appended to that shared list as an item, checked if its id was recorded. Sync sets IsStartSync
 * and closes the host frame, while Close only closes it, so IsStartSync and the items' IsChecked
 * values remain readable through the shared list.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Media;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    /// <summary>
    ///     Interaction logic for MTPSyncMainWindow.xaml
    /// </summary>
    public partial class MTPSyncMainWindow : UserControl
    {
        public IDeviceConnection _connection;
        /// <summary>
        /// Same list object the caller passed in, so items appended here are visible to the caller.
        /// </summary>
        private List<PlayListItem> _playListCollection;
        /// <summary>
        /// Read only during Loaded, so ids added afterwards do not check anything.
        /// </summary>
        private List<int> _alreadyPlayList;

        #region Properties
        public SubFrame SubFrameInstance { get; set; }

        public bool IsStartSync { get; set; }

        public List<PlayListItem> PlayListCollection
        {
            get { return this._playListCollection; }
        }

        #endregion

        #region Initialize and Finalzie

        public MTPSyncMainWindow(IDeviceConnection connection, ref List<PlayListItem> playListsForSync)
        {            
            this.InitializeComponent();
            this._connection = connection;
            IsStartSync = false;
            this._alreadyPlayList = new List<int>();
            this._playListCollection = playListsForSync;
            Loaded += MTPSyncMainWindow_Loaded;
        }

        public void AddAlreadyPlayList(int id)
        {
            this._alreadyPlayList.Add(id);
        }
        #endregion

        #region Event Handler

        void MTPSyncMainWindow_Loaded(object sender, RoutedEventArgs e)
        {

            var playLists = DBManager.Instance.GetPlayListPropertyRows(EContentsType.ALL, PlayListProperty.EPlayListType.AUDIO);
 
            if (playLists != null && playLists.Length > 0)
            {
                foreach (var row in playLists)
                {
                    // int.Parse throws if the NID value is not an integer string.
                    int id = int.Parse(row["NID"].ToString());
                    string title = row["Title"].ToString();

                    var item = new PlayListItem(id, title);

                    if ( _alreadyPlayList.Contains(id) )
                    {
                        item.IsChecked = true;
                    }
                    this._playListCollection.Add(item);
                }
            }

            // Four or more items, for example a count of 4, only log a trace line; nothing is
            // removed.
            if(this._playListCollection.Count > 3)
            {
                Trace.WriteLine("playList count over 4 !!");
            }
            // A plain List raises no change notifications, so later additions won't refresh the
            // bound list.
            this.ui_lstPlayList.ItemsSource = this._playListCollection;
        }

        private void Sync_Click(object sender, RoutedEventArgs e)
        {   
            // The flag is set before Close so it already reads true once the frame has closed.
            this.IsStartSync = true;
            this.SubFrameInstance.Close();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.SubFrameInstance.Close();
        }
        #endregion

        public class PlayListItem
        {
            public int Id { get; private set; }
            public string Name { get; private set; }
            /// <summary>
            /// Id and Name have private setters; this is the only property outside code can change.
            /// </summary>
            public bool IsChecked { get; set; }

            public PlayListItem(int id, string name)
            {
                this.Id = id;
                this.Name = name;
            }
        }
    }


    public class SyncEngine
    {
    }
}
