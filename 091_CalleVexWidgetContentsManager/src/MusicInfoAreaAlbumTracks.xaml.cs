/*
 * Shows one album's tracks in a list box and handles their buy buttons. Setting TrackList stores
 * the list and marks each track IsBuy when the music store is available, but it does not touch the
 * list box. The list reaches the list box only on Loaded or through Refresh, so a list set after
 * loading needs a Refresh call. The buy flow matches the album list, except that the album name is
 * read from a TextBlock named ui_tbkAlbumTitle inside an ancestor named ui_tblMusicInfo.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using CalleVex.Common.Data;
using System.Windows;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using System.Diagnostics;
using CalleVex.Common.Util;


namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// MusicInfoAreaAlbumTracks.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MusicInfoAreaAlbumTracks : UserControl
    {
        /// <summary>
        /// While this is null, both Loaded and Refresh return early and the list box keeps its
        /// previous items.
        /// </summary>
        IList<TrackInfo> _trackList;
        public MusicInfoAreaAlbumTracks()
        {
            InitializeComponent();
        }

        public IList<TrackInfo> TrackList
        {
            get
            {
                return _trackList;
            }
            
            set
            {
                SetTrackList(value);
            }
        }

        /// <summary>
        /// A null value is stored, which clears the field, and then the method returns. IsBuy is
        /// set only at assignment time, so tracks added to the list afterwards are not marked.
        /// </summary>
        void SetTrackList(IList<TrackInfo> trackList)
        {
            _trackList = trackList;
            if (_trackList == null)
                return;

            if (RegistryManager.IsMusicStoreAvailable())
            {
                //음원 스토어 링크가 있는 상황이면 구매 버튼 보이겠끔 백업.
                for (int i = 0; i < _trackList.Count; ++i)
                {
                    TrackInfo info = _trackList[i];
                    info.IsBuy = true;
                }
            }
        }
        /// <summary>
        /// Binds a list that was assigned before the control finished loading.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_trackList == null)
            {
                return;
            }

            try
            {
                ui_lbxTrack.ItemsSource = _trackList;

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        
        /// <summary>
        /// Must be called after TrackList is set on an already loaded control, because the setter
        /// does not update ItemsSource.
        /// </summary>
        public void Refresh()
        {
            if (_trackList == null)
            {
                return;
            }
            
            try
            {
                ui_lbxTrack.ItemsSource = _trackList;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Does nothing unless the clicked ListBoxItem holds a TrackInfo and the music store is
        /// available. Region "KR" raises an event carrying the title; other regions open a browser
        /// URL.
        /// </summary>
        private void ui_btnBuy_Click(object sender, RoutedEventArgs e)
        {
            ListBoxItem item = (ListBoxItem)(VisualTreeSearch.FindParentControlOfType(sender, typeof(ListBoxItem)));
            TrackInfo data = item.Content as TrackInfo;
            
            if (data != null && RegistryManager.IsMusicStoreAvailable())
            {
                if(RegistryManager.Region == "KR")	//한국인 경우 음원사이트 call.
                {

                    SpecialPageNavigateEventArgs args = new SpecialPageNavigateEventArgs();

                    args.EventName = WidgetEventName.MyAlbum_LaunchMusicStore;
                    args.Destination = WidgetEventDestination.ROOT;

                    args.SongTitle = data.Title;
                    WidgetEventAgent.CallEvent(this, args);
                }
                else
                {


                    string url = ContentsManagerData.MusicStoreURL;

                    if (!string.IsNullOrEmpty(data.Title))
                    {
                        url += "&title=" + Uri.EscapeDataString(data.Title);
                    }

                    //듣고 싶은 앨범 페이지 역시 앨범 정보에 앨범명이 있으므로 해당 정보가 있을 경우 key encoing
                    TabControl albumDemon = (TabControl)VisualTreeSearch.FindParentControlByName(item, "ui_tblMusicInfo");
                    if (albumDemon != null)
                    {
                        TextBlock tbkAlbumTitle = (TextBlock)VisualTreeSearch.GetDescendantByName(albumDemon, "ui_tbkAlbumTitle");
                        if (tbkAlbumTitle != null)
                        {
                            if (!string.IsNullOrEmpty(tbkAlbumTitle.Text))
                            {
                                url += "&album=" + Uri.EscapeDataString(tbkAlbumTitle.Text);
                            }
                        }
                    }

                    //artistID, trackID는 하나도 유효한게 없다는건 거의 발생하지 않으므로, 그냥 encoding, 또 이 정보가 없어도 브라우저는 띄워지니 그냥 진행

                    if (!string.IsNullOrEmpty(data.ArtistName))
                    {
                        url += "&singer=" + Uri.EscapeDataString(data.ArtistName);
                    }

                    if (!string.IsNullOrEmpty(data.TrackId))
                    {
                        url += "&t_id=" + Uri.EscapeDataString(data.TrackId);
                    }

                    if (!string.IsNullOrEmpty(data.ArtistId))
                    {
                        url += "&a_id=" + Uri.EscapeDataString(data.ArtistId);
                    }

                    //윈도우 형상이라는 것을 명시
                    url += "&redirect=Y";
                    // Example of a finished URL: base + "&title=...&singer=...&redirect=Y".
                    // redirect=Y is always appended last.
                    Process.Start(url);
                }
            }
        }
    }
}
