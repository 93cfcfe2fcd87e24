/*
 * Shows a list of albums in a list box and lets each entry expand or collapse its own track list.
 * Assigning AlbumList triggers Refresh, which wraps each album in an AlbumTemplateData. Each
 * wrapper gets display-ready labels and visibility flags, and when the music store is available
 * every track of the album is marked IsBuy first. The album image click and the show and hide
 * buttons all go through ShowTracks. ShowTracks finds the clicked item's nested track ListBox and
 * resizes a Border found under the album list. A track's buy button either raises a widget event
 * (region "KR") or opens a store URL with escaped query parameters. Album artwork is fetched
 * asynchronously as each image loads.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using CalleVex.Common.Data;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// MusicInfoAreaAlbumList.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MusicInfoAreaAlbumList : UserControl
    {
        /// <summary>
        /// Backing list for AlbumList; while it is null, Refresh returns at once and the list box
        /// keeps whatever it showed before.
        /// </summary>
        IList<AlbumInfo> _albumList;

        public MusicInfoAreaAlbumList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter calls Refresh right away, so every assignment rebuilds all wrappers, even
        /// when the same list is assigned again.
        /// </summary>
        public IList<AlbumInfo> AlbumList
        {
            get
            {
                return _albumList;
            }
            
            set
            {
                _albumList = value;
                Refresh();
            }
        }

        /// <summary>
        /// Read only inside Refresh when each wrapper is built, so it should be set before
        /// AlbumList; a later change takes effect on the next Refresh.
        /// </summary>
        public bool IsUseArtwork { get; set; }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }


        /// <summary>
        /// Builds one AlbumTemplateData per album in list order and swaps the whole ItemsSource at
        /// the end. Any expanded or collapsed ShowTracks state from the previous wrappers is
        /// therefore not carried over.
        /// </summary>
        public void Refresh()
        {
            if (_albumList == null)
            {
                return;
            }


            try
            {

                // A fresh list on every call, so the list box is handed a new source rather than
                // an edited one.
                IList<AlbumTemplateData> destList = new List<AlbumTemplateData>();
                for (int i = 0; i < _albumList.Count; ++i )
                {
                    // Checked once per album. When true, IsBuy is set on each TrackInfo of that
                    // album before the wrapper takes the Tracks list, so the buy buttons can show.
                    // Albums with null Tracks are skipped here but still listed.
                    if (RegistryManager.IsMusicStoreAvailable())
                    {
                        //음원 스토어 링크가 있는 상황이면 구매 버튼 보이겠끔 백업.
                        IList<TrackInfo> trackList = _albumList[i].Tracks;
                        if (trackList != null)
                        {
                            for (int j = 0; j < trackList.Count; ++j)
                            {
                                TrackInfo info = trackList[j];
                                info.IsBuy = true;
                            }
                        }                      
                    } 
                    AlbumTemplateData mediaItem = new AlbumTemplateData(_albumList[i], IsUseArtwork);

                    destList.Add(mediaItem);
                }

                // Assigned only after every album is wrapped. If anything above throws, the catch
                // shows the message and the previous ItemsSource stays in place.
                ui_lbxAlbum.ItemsSource = destList;
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void ui_lbxAlbum_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Toggles the ShowTracks flag of the currently selected album and expands or collapses its
        /// tracks to match; albums with no tracks are ignored. This uses SelectedItem, not the
        /// clicked item, and any exception, including one from an empty selection, is only logged.
        /// </summary>
        private void ui_imgAlbum_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (((AlbumTemplateData)(ui_lbxAlbum.SelectedItem)).Tracks != null && ((AlbumTemplateData)(ui_lbxAlbum.SelectedItem)).Tracks.Count > 0)
                {
                    if (((AlbumTemplateData)(ui_lbxAlbum.SelectedItem)).ShowTracks)
                    {
                        ((AlbumTemplateData)(ui_lbxAlbum.SelectedItem)).ShowTracks = false;
                        ShowTracks(false, sender);
                    }
                    else
                    {
                        ((AlbumTemplateData)(ui_lbxAlbum.SelectedItem)).ShowTracks = true;
                        ShowTracks(true, sender);
                    }
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("ui_imgAlbum_PreviewMouseLeftButtonUp() Error = " + ex.Message);
            }
        }
        /// <summary>
        /// Expands the track list, then hides the show button and reveals the hide button. Both
        /// buttons are looked up by name inside the enclosing ListBoxItem, so the item template
        /// must keep the names ui_btnTrackShow and ui_btnTrackHide.
        /// </summary>
        private void ui_btnTrackShow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowTracks(true, sender);

                ListBoxItem item = VisualTreeSearch.FindByParentType((DependencyObject)sender, typeof(ListBoxItem)) as ListBoxItem;
                Button btnTrackShow = (Button)VisualTreeSearch.GetDescendantByName(item, "ui_btnTrackShow");
                Button btnTrackHide = (Button)VisualTreeSearch.GetDescendantByName(item, "ui_btnTrackHide");

                btnTrackHide.Visibility = Visibility.Visible;
                btnTrackShow.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("ui_btnTrackShow_Click() Error = " + ex.Message);
            }
        }

        /// <summary>
        /// Mirror of the show handler: collapses the tracks first, then restores the show button
        /// and hides the hide button in the same ListBoxItem.
        /// </summary>
        private void ui_btnTrackHide_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowTracks(false, sender);
                ListBoxItem item = VisualTreeSearch.FindByParentType((DependencyObject)sender, typeof(ListBoxItem)) as ListBoxItem;
                Button btnTrackShow = (Button)VisualTreeSearch.GetDescendantByName(item, "ui_btnTrackShow");
                Button btnTrackHide = (Button)VisualTreeSearch.GetDescendantByName(item, "ui_btnTrackHide");

                btnTrackShow.Visibility = Visibility.Visible;
                btnTrackHide.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("ui_btnTrackHide_Click() Error = " + ex.Message);
            }
        }

        /// <summary>
        /// Shared by the image click and both buttons. The sender must sit inside an album
        /// ListBoxItem whose template holds a ListBox named ui_lbxTrack, and the Border is located
        /// by type under ui_lbxAlbum. Failures are logged, not rethrown.
        /// </summary>
        private void ShowTracks(bool isShow, Object sender)
        {
            try
            {
                if (isShow)
                {
                    ListBoxItem item = VisualTreeSearch.FindByParentType((DependencyObject)sender, typeof(ListBoxItem)) as ListBoxItem;

                    ListBox lbxTrack = (ListBox)VisualTreeSearch.GetDescendantByName(item, "ui_lbxTrack");
                    lbxTrack.Visibility = Visibility.Visible;

                    Border mainBorder = VisualTreeSearch.GetDescendantByType(ui_lbxAlbum, typeof(Border)) as Border;
                    if (mainBorder.Height != double.NaN)
                    {
                        // In WPF a NaN Height means automatic sizing, so the Border grows to fit
                        // the expanded track list.
                        mainBorder.Height = double.NaN;

                    }
                    // Writes the album list height to trace output; it does not affect layout.
                    Trace.WriteLine(ui_lbxAlbum.ActualHeight.ToString());
                }
                else
                {
                    ListBoxItem item = VisualTreeSearch.FindByParentType((DependencyObject)sender, typeof(ListBoxItem)) as ListBoxItem;

                    ListBox lbxTrack = (ListBox)VisualTreeSearch.GetDescendantByName(item, "ui_lbxTrack");
                    // The track list height is read before collapsing it, because that height is
                    // subtracted from the Border. Example: Border ActualHeight 400 and track list
                    // 150 give a fixed Height of 250.
                    double trackHeight = lbxTrack.ActualHeight;
                    lbxTrack.Visibility = Visibility.Collapsed;

                    Border mainBorder = VisualTreeSearch.GetDescendantByType(ui_lbxAlbum, typeof(Border)) as Border;                    
                    mainBorder.Height = mainBorder.ActualHeight - trackHeight;
                    Trace.WriteLine(ui_lbxAlbum.ActualHeight.ToString());
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("ShowTracks() Error = " + ex.Message);
            }
        }

        /// <summary>
        /// The sender's ListBoxItem must hold a TrackInfo. With any other content, or when the
        /// store is unavailable, the click does nothing.
        /// </summary>
        private void ui_btnBuy_Click(object sender, RoutedEventArgs e)
        {
            ListBoxItem item = (ListBoxItem)(VisualTreeSearch.FindParentControlOfType(sender, typeof(ListBoxItem)));
            TrackInfo data = item.Content as TrackInfo;
            if (data != null && RegistryManager.IsMusicStoreAvailable())
            {
                // For region "KR", a MyAlbum_LaunchMusicStore event carrying only the song title
                // is sent to ROOT. Otherwise a browser URL is assembled below.
                if (RegistryManager.Region == "KR")	//한국인 경우 음원사이트 call.
                {
                    SpecialPageNavigateEventArgs args = new SpecialPageNavigateEventArgs();

                    args.EventName = WidgetEventName.MyAlbum_LaunchMusicStore;
                    args.Destination = WidgetEventDestination.ROOT;

                    args.SongTitle = data.Title;
                    WidgetEventAgent.CallEvent(this, args);
                }
                else
                {


                    // Every parameter is appended with "&", so each one follows whatever query the
                    // base store URL already carries. The order is title, album, singer, t_id,
                    // a_id, and finally redirect=Y.
                    string url = ContentsManagerData.MusicStoreURL;

                    if (!string.IsNullOrEmpty(data.Title))
                    {
                        // EscapeDataString percent-encodes the value. For example, the title "Let
                        // It Be" becomes "&title=Let%20It%20Be".
                        url += "&title=" + Uri.EscapeDataString(data.Title);
                    }

                    //듣고 싶은 앨범 페이지 역시 앨범 정보에 앨범명이 있으므로 해당 정보가 있을 경우 key encoing
                    StackPanel sp = (StackPanel)VisualTreeSearch.FindParentControlOfType(item, typeof(StackPanel));			
				
                    // The album name comes from a TextBlock found by type in the nearest
                    // StackPanel ancestor of the track item. A missing panel, a missing block or
                    // empty text just leaves out the album parameter.
                    if(sp != null)
                    {
                        TextBlock tbkAlbumName = (TextBlock)VisualTreeSearch.GetDescendantByType(sp, typeof(TextBlock));					
                        if (tbkAlbumName != null)
                        {
                            if (!string.IsNullOrEmpty(tbkAlbumName.Text))
                            {
                                url += "&album=" + Uri.EscapeDataString(tbkAlbumName.Text);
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

                    // Process.Start hands the finished URL to the shell, which opens it with the
                    // default handler.
                    Process.Start(url);
                }
            }
        }
        
        /// <summary>
        /// Starts an asynchronous artwork download for each album image as it loads, using the
        /// ImageUrl of the item's AlbumTemplateData. Every exception is swallowed, so a failed
        /// lookup simply leaves the image empty.
        /// </summary>
        private void ui_imgAlbum_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Image imgMBS = (Image)sender;
                if (imgMBS != null)
                {
                    ListBoxItem item = (ListBoxItem)(VisualTreeSearch.FindParentControlOfType(sender, typeof(ListBoxItem)));
                    AlbumTemplateData data = item.Content as AlbumTemplateData;

                    AsyncDraw drawAlbum = new AsyncDraw();
                    drawAlbum.DrawUrl(imgMBS, data.ImageUrl, Dispatcher);                
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Display wrapper bound by the item template. Each optional text is filled only together
        /// with its matching is...Show flag, so unset fields stay null and their flags stay false.
        /// </summary>
        private class AlbumTemplateData
        {

            public string Title
            {
                get;
                set;
            }

            public string ImageUrl
            {
                get;
                set;
            }

            public string Performer
            {
                get;
                set;
            }

            public string ReleaseDate
            {
                get;
                set;
            }

            public string LabelText
            {
                get;
                set;
            }

            public string Rating
            {
                get;
                set;
            }

            public string Genre
            {
                get;
                set;
            }

            public string Credits
            {
                get;
                set;
            }
            
            public bool ShowTracks
            {
                get;
                set;
            }
            public IList<TrackInfo> Tracks
            {
                get;
                set;
            }

            public bool isPerformerShow { get; set; }
            public bool isReleaseDateShow { get; set; }
            public bool isLabelTextShow { get; set; }
            public bool isRatingShow { get; set; }
            public bool isGenreShow { get; set; }
            public bool isCreditsShow { get; set; }
            public bool isAMGArtworkShow { get; set; }


            /// <summary>
            /// Labels join a resource prefix and the value. For example, Performer "X" becomes
            /// CTM_AlbumArtist + ": X", and Rating 4 becomes CTM_AlbumRatingEx + " 4". A rating of
            /// 0 or less is not shown.
            /// </summary>
            public AlbumTemplateData(AlbumInfo info, bool isArtwork)
            {
                this.Title = info.Title;
                this.ImageUrl = info.ImageUrl;

                if (info.Performer != null && info.Performer != "")
                {
                    Performer = Res.CTM_AlbumArtist + ": " + info.Performer;
                    isPerformerShow = true;
                }

                if (info.ReleaseDate != null && info.ReleaseDate != "")
                {
                    ReleaseDate = Res.CTM_ReleaseDate + " " + info.ReleaseDate;
                    isReleaseDateShow = true;
                }

                if (info.LabelText != null && info.LabelText != "")
                {
                    LabelText = Res.CTM_Label + " " + info.LabelText;
                    isLabelTextShow = true;
                }

                if (info.Rating.ToString() != "" && info.Rating > 0)
                {
                    Rating = Res.CTM_AlbumRatingEx + " " + info.Rating.ToString();
                    isRatingShow = true;
                }

                if (info.Genre != null && info.Genre != "")
                {
                    Genre = Res.CTM_GenreColon + " " + info.Genre;
                    isGenreShow = true;
                }

                if (info.Credits != null && info.Credits != "")
                {
                    Credits = Res.CTM_Credits + " " + info.Credits;
                    isCreditsShow = true;
                }
                
                // isAMGArtworkShow mirrors IsUseArtwork as it was when Refresh ran. Tracks keeps
                // the same list reference as the album, including any IsBuy marks set in Refresh.
                this.isAMGArtworkShow = isArtwork;
                this.Tracks = info.Tracks;
            }
        }
    }
}
