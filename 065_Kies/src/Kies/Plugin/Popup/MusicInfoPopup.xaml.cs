/*
 * Hosts a popup that shows information about a music track in tabs, and implements IPopupFrame so
 * its host can close it and change its title through events. The constructor stores the file path
 * and search title and wires the tab and scroll handlers. Selecting the third tab asks the view
 * model, taken from DataContext, to load media. The video and news scroll viewers move with the
 * mouse wheel.
 */
using System.Windows.Controls;
using System.Windows.Input;

using Kies.UI.Dialogs;

namespace Kies.Plugin.Popup
{
    /// <summary>
    /// MusicInfoPopup.xaml의 상호 작용 논리
    /// </summary>
    public partial class MusicInfoPopup : UserControl, IPopupFrame
    {
        public string MusicFilePath { get; set; }
        public string MusicSearchTitle { get; set; }

        /// <summary>
        /// Null when DataContext is unset or is not a MusicInfoPopupVM, so the tab handler checks
        /// it before use.
        /// </summary>
        public MusicInfoPopupVM ViewModel { get { return DataContext as MusicInfoPopupVM; } }

        public MusicInfoPopup(string filePath, string searchTitle)
        {
            InitializeComponent();

            MusicFilePath    = filePath;
            MusicSearchTitle = searchTitle;

            ui_tclMusicInfo.SelectionChanged     += ui_tclMusicInfo_SelectionChanged;
            ui_scvVideo.PreviewMouseWheel        += ScrollViewerVideo_PreviewMouseWheel;
            ui_scvNews.PreviewMouseWheel         += ScrollViewerNews_PreviewMouseWheel;
        }

        private void ui_tclMusicInfo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (ui_tclMusicInfo.SelectedIndex)
            {
                case 0:
                case 1:
                    break;
                // Index 2 is the only tab that starts loading; the view model skips feeds that
                // already finished, so switching back later fetches only unfinished feeds.
                case 2:
                    if (ViewModel != null)
                    {
                        ViewModel.ActiveMediaTab();
                    }
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// 마우스 휠 입력으로 스크롤 뷰를 스크롤함.
        /// 동영상, 뉴스 스크롤에 사용
        /// </summary>
        private void ScrollViewerVideo_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Delta is positive when the wheel turns away from the user, commonly 120 per notch,
            // so an offset of 300 becomes 180 and the view moves up.
            ui_scvVideo.ScrollToVerticalOffset(ui_scvVideo.VerticalOffset - e.Delta);
        }

        private void ScrollViewerNews_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ui_scvNews.ScrollToVerticalOffset(ui_scvNews.VerticalOffset - e.Delta);
        }

        #region IPopupFrame members

        public event Close Closed;
        public void Close()
        {
            // With no subscriber the event is null and Close does nothing.
            if (Closed != null) Closed();
        }

        public bool DialogResult
        {
            get;
            set;
        }

        public event SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (TitleChange != null) TitleChange(title);
        }

        #endregion
    }
}
