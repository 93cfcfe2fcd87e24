/*
 * Holds view data for a track selection list: a container with two observable collections of track
 * rows plus album-level text fields and flags, and a row type for one track. The row type's two
 * constructors give either a visible row with caller values or a hidden, unchecked, uncheckable
 * row with empty strings. The popup in this document builds its list rows with the six-argument
 * constructor.
 */
using System.Collections.ObjectModel;

namespace CalleVex.Widget.ContentsManager
{
    public class GetMusicsInfoData
    {
        public GetMusicsInfoData()
        {
            // Both collections are created here, so callers can add rows at once without a null
            // check.
            selectedMusics = new ObservableCollection<SelectedMusicsInfo>();
            searchedMusics = new ObservableCollection<SelectedMusicsInfo>();
            IsSearched = true;
        }

        public ObservableCollection<SelectedMusicsInfo> selectedMusics { get; set; }
        public ObservableCollection<SelectedMusicsInfo> searchedMusics { get; set; }

        public bool IsSearched { get; set; }

        public string AlbumArtwork { get; set; }
        public string AlbumName { get; set; }
        public string ArtistName { get; set; }
        public string ReleseDate { get; set; }
        public bool IsUseArtwork { get; set; }
    }

    public class SelectedMusicsInfo
    {
        public SelectedMusicsInfo(bool isChecked, bool isEnableCheck, string trackNo, string title, string artist, bool isAMGLoad)
        {
            // IsShow is not a parameter: rows made through this constructor are always visible,
            // while the parameterless one makes them hidden.
            IsShow = true;
            IsChecked = isChecked;
            IsEnableCheck = isEnableCheck;
            TrackNo = trackNo;
            Title = title;
            Artist = artist;
            IsAMGLoad = isAMGLoad;
        }

        /// <summary>
        /// Text fields get empty strings rather than null, so bindings and string use never see
        /// null here.
        /// </summary>
        public SelectedMusicsInfo()
        {
            IsShow = false;
            IsChecked = false;
            IsEnableCheck = false;
            TrackNo = "";
            Title = "";
            Artist = "";
            IsAMGLoad = false;
        }

        public bool IsShow
        { get; set; }
        public bool IsChecked
        { get; set; }
        public bool IsEnableCheck
        { get; set; }

        public string TrackNo
        { get; set; }
        public string Title
        { get; set; }
        public string Artist
        { get; set; }

        public bool IsAMGLoad
        { get; set; }

        //For Meta
        public string TrackId { get; set; }
    }
}
