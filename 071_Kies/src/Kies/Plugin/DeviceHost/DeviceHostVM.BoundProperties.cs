/*
 * Exposes the sync page's state as properties for a WPF view. Each getter returns a backing field,
 * and each setter stores the value and then calls OnPropertyChanged with the property's own name
 * as a string literal. No setter compares, validates or clamps, so any assigned value is stored
 * and announced, including a repeat of the current one. Collection properties announce only when
 * the whole collection reference is replaced. No property reads or writes another, so the callers
 * that set the related flags are the only thing that keeps them consistent, such as an "All" check
 * and its "Select" or "Folder" siblings.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Kies.MVVM;
using Kies.UI.Controls;

namespace Kies.Plugin.DeviceHost
{
    // The bound properties of the host view model whose fields stand in DeviceHostVM.cs: the sync
    // page's checks, choices and lists, the memory panel, and the commands whose handlers stand in
    // the other pieces. Each notifies the view when set.
    public partial class DeviceHostVM
    {
        /// <summary>
        /// Accepts any int without a range check. If the paired folder list holds three entries,
        /// assigning 5 stores 5 as given, and a negative value such as -1 is kept too. Callers must
        /// keep the index inside the list it is meant to address.
        /// </summary>
        public int CalendarFolderSelectIndex
        {
            get { return _CalendarFolderSelectIndex; }
            set
            {
                // The field is written before the notification below, so any handler that reads
                // the getter in response sees the new value rather than the old one.
                _CalendarFolderSelectIndex = value;
                // The literal must match the property name exactly. If the property is renamed and
                // this string is left behind, the code still compiles, but bindings to the new
                // name stop refreshing.
                OnPropertyChanged("CalendarFolderSelectIndex");
            }
        }

        /// <summary>
        /// Setting this true leaves CalendarSyncBaseIsChecked, CalendarSyncDateIsChecked and
        /// CalendarSyncFolderIsChecked unchanged. Any exclusion among these choices has to come
        /// from the code or view that sets them.
        /// </summary>
        public bool CalendarSyncAllIsChecked
        {
            get { return _CalendarSyncAllIsChecked; }
            set
            {
                _CalendarSyncAllIsChecked = value;
                // Raised even when the new value equals the old one, because nothing compares them
                // first. A binding that writes true over true still produces one notification
                // here.
                OnPropertyChanged("CalendarSyncAllIsChecked");
            }
        }

        public bool CalendarSyncBaseIsChecked
        {
            get { return _CalendarSyncBaseIsChecked; }
            set
            {
                _CalendarSyncBaseIsChecked = value;
                OnPropertyChanged("CalendarSyncBaseIsChecked");
            }
        }

        public bool CalendarSyncDateIsChecked
        {
            get { return _CalendarSyncDateIsChecked; }
            set
            {
                _CalendarSyncDateIsChecked = value;
                OnPropertyChanged("CalendarSyncDateIsChecked");
            }
        }

        /// <summary>
        /// Stored apart from CalendarFolderSelectIndex. Clearing this flag leaves the chosen folder
        /// index as it was.
        /// </summary>
        public bool CalendarSyncFolderIsChecked
        {
            get { return _CalendarSyncFolderIsChecked; }
            set
            {
                _CalendarSyncFolderIsChecked = value;
                OnPropertyChanged("CalendarSyncFolderIsChecked");
            }
        }

        /// <summary>
        /// Kept apart from CalendarSyncVisibility below, so a calendar section whose visibility is
        /// Collapsed can still report true here.
        /// </summary>
        public bool CalendarSyncIsChecked
        {
            get { return _CalendarSyncIsChecked; }
            set
            {
                _CalendarSyncIsChecked = value;
                OnPropertyChanged("CalendarSyncIsChecked");
            }
        }

        public bool CalendarSyncOutlookGroupIsChecked
        {
            get { return _CalendarSyncOutlookGroupIsChecked; }
            set
            {
                _CalendarSyncOutlookGroupIsChecked = value;
                OnPropertyChanged("CalendarSyncOutlookGroupIsChecked");
            }
        }

        /// <summary>
        /// Holds a WPF Visibility rather than a bool, so a control's Visibility can bind to it
        /// directly. Collapsed frees the layout space, while Hidden keeps it reserved.
        /// </summary>
        public Visibility CalendarSyncVisibility
        {
            get { return _CalendarSyncVisibility; }
            set
            {
                _CalendarSyncVisibility = value;
                OnPropertyChanged("CalendarSyncVisibility");
            }
        }

        /// <summary>
        /// The backing field starts with a lower-case letter, unlike most fields behind the
        /// neighbouring properties. A search for the field under the property's exact casing will
        /// miss it.
        /// </summary>
        public bool CheckSavePassword
        {
            get { return _checkSavePassword; }
            set
            {
                _checkSavePassword = value;
                OnPropertyChanged("CheckSavePassword");
            }
        }

        /// <summary>
        /// Any int is stored as given, the same rule as CalendarFolderSelectIndex. A value past the
        /// end of the contacts folder list is not corrected here.
        /// </summary>
        public int ContactsFolderSelectIndex
        {
            get { return _ContactsFolderSelectIndex; }
            set
            {
                _ContactsFolderSelectIndex = value;
                OnPropertyChanged("ContactsFolderSelectIndex");
            }
        }

        /// <summary>
        /// A null or empty string is stored and announced like any other. The setter supplies no
        /// default text.
        /// </summary>
        public string ContactsParentToolTipText
        {
            get { return _contactsParentToolTipText; }
            set
            {
                _contactsParentToolTipText = value;
                OnPropertyChanged("ContactsParentToolTipText");
            }
        }

        /// <summary>
        /// Stored and announced apart from ContactsFolderSelectIndex above, so changing one of the
        /// two indexes never moves the other.
        /// </summary>
        public int ContactsSelectIndex
        {
            get { return _ContactsSelectIndex; }
            set
            {
                _ContactsSelectIndex = value;
                OnPropertyChanged("ContactsSelectIndex");
            }
        }

        /// <summary>
        /// Nothing links this to ContactsSyncBaseIsChecked, ContactsSyncFolderIsChecked or
        /// ContactsSyncGroupIsChecked. Several of them can be true at once as far as this code is
        /// concerned.
        /// </summary>
        public bool ContactsSyncAllIsChecked
        {
            get { return _ContactsSyncAllIsChecked; }
            set
            {
                _ContactsSyncAllIsChecked = value;
                OnPropertyChanged("ContactsSyncAllIsChecked");
            }
        }

        public bool ContactsSyncBaseIsChecked
        {
            get { return _ContactsSyncBaseIsChecked; }
            set
            {
                _ContactsSyncBaseIsChecked = value;
                OnPropertyChanged("ContactsSyncBaseIsChecked");
            }
        }

        public bool ContactsSyncFolderIsChecked
        {
            get { return _ContactsSyncFolderIsChecked; }
            set
            {
                _ContactsSyncFolderIsChecked = value;
                OnPropertyChanged("ContactsSyncFolderIsChecked");
            }
        }

        public bool ContactsSyncGroupIsChecked
        {
            get { return _ContactsSyncGroupIsChecked; }
            set
            {
                _ContactsSyncGroupIsChecked = value;
                OnPropertyChanged("ContactsSyncGroupIsChecked");
            }
        }

        /// <summary>
        /// Independent of ContactsSyncVisibility. The section can be hidden while this flag still
        /// holds true.
        /// </summary>
        public bool ContactsSyncIsChecked
        {
            get { return _ContactsSyncIsChecked; }
            set
            {
                _ContactsSyncIsChecked = value;
                OnPropertyChanged("ContactsSyncIsChecked");
            }
        }

        public Visibility ContactsSyncVisibility
        {
            get { return _ContactsSyncVisibility; }
            set
            {
                _ContactsSyncVisibility = value;
                OnPropertyChanged("ContactsSyncVisibility");
            }
        }

        /// <summary>
        /// The notification fires only when a different collection, or null, is assigned. Adding or
        /// removing items in the current collection bypasses this setter and reaches the view
        /// through the ObservableCollection's own change events.
        /// </summary>
        public ObservableCollection<GroupingThumnailList> EbookListItemsSource
        {
            get { return _EbookListItemsSource; }
            set
            {
                _EbookListItemsSource = value;
                OnPropertyChanged("EbookListItemsSource");
            }
        }

        /// <summary>
        /// EbookSyncAllIsChecked and EbookSyncSelectIsChecked are separate fields. Setting both
        /// true, or both false, is accepted here without complaint.
        /// </summary>
        public bool EbookSyncAllIsChecked
        {
            get { return _EbookSyncAllIsChecked; }
            set
            {
                _EbookSyncAllIsChecked = value;
                OnPropertyChanged("EbookSyncAllIsChecked");
            }
        }

        /// <summary>
        /// Set independently of EbookListItemsSource, so clearing this flag leaves the ebook list
        /// and its contents untouched.
        /// </summary>
        public bool EbookSyncIsChecked
        {
            get { return _EbookSyncIsChecked; }
            set
            {
                _EbookSyncIsChecked = value;
                OnPropertyChanged("EbookSyncIsChecked");
            }
        }

        public bool EbookSyncSelectIsChecked
        {
            get { return _EbookSyncSelectIsChecked; }
            set
            {
                _EbookSyncSelectIsChecked = value;
                OnPropertyChanged("EbookSyncSelectIsChecked");
            }
        }

        /// <summary>
        /// Any double is accepted, including negative values and NaN. Assigning 150 to a control
        /// whose maximum is 100 stores 150 here, and the bound control alone decides how such a
        /// value is shown.
        /// </summary>
        public double InnerMemoryValue
        {
            get { return _InnerMemoryValue; }
            set
            {
                _InnerMemoryValue = value;
                OnPropertyChanged("InnerMemoryValue");
            }
        }

        /// <summary>
        /// Only stores the flag and notifies. Nothing in this setter saves the choice, so whether
        /// it survives the session rests on whatever reads this property.
        /// </summary>
        public bool IsMDGDonotaskAgainChecked
        {
            get { return _IsMDGDonotaskAgainChecked; }
            set
            {
                _IsMDGDonotaskAgainChecked = value;
                OnPropertyChanged("IsMDGDonotaskAgainChecked");
            }
        }

        /// <summary>
        /// Stored unchecked like the other folder indexes, so -1 or an index beyond the memo folder
        /// list is kept as assigned.
        /// </summary>
        public int MemoFolderSelectIndex
        {
            get { return _MemoFolderSelectIndex; }
            set
            {
                _MemoFolderSelectIndex = value;
                OnPropertyChanged("MemoFolderSelectIndex");
            }
        }

        /// <summary>
        /// Changing this does not touch MemoSyncFolderIsChecked or MemoFolderSelectIndex. Each
        /// keeps its own field and raises its own notification.
        /// </summary>
        public bool MemoSyncAllIsChecked
        {
            get { return _MemoSyncAllIsChecked; }
            set
            {
                _MemoSyncAllIsChecked = value;
                OnPropertyChanged("MemoSyncAllIsChecked");
            }
        }

        public bool MemoSyncFolderIsChecked
        {
            get { return _MemoSyncFolderIsChecked; }
            set
            {
                _MemoSyncFolderIsChecked = value;
                OnPropertyChanged("MemoSyncFolderIsChecked");
            }
        }

        public bool MemoSyncIsChecked
        {
            get { return _MemoSyncIsChecked; }
            set
            {
                _MemoSyncIsChecked = value;
                OnPropertyChanged("MemoSyncIsChecked");
            }
        }

        public Visibility MemoSyncVisibility
        {
            get { return _MemoSyncVisibility; }
            set
            {
                _MemoSyncVisibility = value;
                OnPropertyChanged("MemoSyncVisibility");
            }
        }

        /// <summary>
        /// Holds plain strings, unlike the GroupingList and GroupingThumnailList collections used
        /// by the media lists in this class.
        /// </summary>
        public ObservableCollection<string> MemoryListItemsSource
        {
            get { return _MemoryListItemsSource; }
            set
            {
                _MemoryListItemsSource = value;
                OnPropertyChanged("MemoryListItemsSource");
            }
        }

        /// <summary>
        /// Setting this does not walk MusicFolderListItemsSource. The entries in that collection
        /// keep whatever state they had, so this flag and the list can disagree unless the caller
        /// updates both.
        /// </summary>
        public bool MusicFolderListIsAllChecked
        {
            get { return _MusicFolderListIsAllChecked; }
            set
            {
                _MusicFolderListIsAllChecked = value;
                OnPropertyChanged("MusicFolderListIsAllChecked");
            }
        }

        /// <summary>
        /// Replacing this collection announces only MusicFolderListItemsSource.
        /// MusicPlayListItemsSource below keeps its own reference and stays silent.
        /// </summary>
        public ObservableCollection<GroupingList> MusicFolderListItemsSource
        {
            get { return _MusicFolderListItemsSource; }
            set
            {
                _MusicFolderListItemsSource = value;
                OnPropertyChanged("MusicFolderListItemsSource");
            }
        }

        public ObservableCollection<GroupingList> MusicPlayListItemsSource
        {
            get { return _MusicPlayListItemsSource; }
            set
            {
                _MusicPlayListItemsSource = value;
                OnPropertyChanged("MusicPlayListItemsSource");
            }
        }

        /// <summary>
        /// MusicSyncAllIsChecked, MusicSyncFolderIsChecked and MusicSyncSelectIsChecked are three
        /// unlinked bools. Setting one true never sets the other two false.
        /// </summary>
        public bool MusicSyncAllIsChecked
        {
            get { return _MusicSyncAllIsChecked; }
            set
            {
                _MusicSyncAllIsChecked = value;
                OnPropertyChanged("MusicSyncAllIsChecked");
            }
        }

        public bool MusicSyncFolderIsChecked
        {
            get { return _MusicSyncFolderIsChecked; }
            set
            {
                _MusicSyncFolderIsChecked = value;
                OnPropertyChanged("MusicSyncFolderIsChecked");
            }
        }

        /// <summary>
        /// Independent of VisibilitySyncMusicDeviceFolder, so hiding the device folder area leaves
        /// this check as it was.
        /// </summary>
        public bool MusicSyncIsChecked
        {
            get { return _MusicSyncIsChecked; }
            set
            {
                _MusicSyncIsChecked = value;
                OnPropertyChanged("MusicSyncIsChecked");
            }
        }

        public bool MusicSyncSelectIsChecked
        {
            get { return _MusicSyncSelectIsChecked; }
            set
            {
                _MusicSyncSelectIsChecked = value;
                OnPropertyChanged("MusicSyncSelectIsChecked");
            }
        }

        /// <summary>
        /// Album and folder lists for photos are separate collections. Assigning a new album
        /// collection raises a notification only for PhotoAlbumListItemsSource.
        /// </summary>
        public ObservableCollection<GroupingList> PhotoAlbumListItemsSource
        {
            get { return _PhotoAlbumListItemsSource; }
            set
            {
                _PhotoAlbumListItemsSource = value;
                OnPropertyChanged("PhotoAlbumListItemsSource");
            }
        }

        /// <summary>
        /// Not applied to the entries of PhotoFolderListItemsSource. Setting true here changes this
        /// one field and sends one notification.
        /// </summary>
        public bool PhotoFolderListIsAllChecked
        {
            get { return _PhotoFolderListIsAllChecked; }
            set
            {
                _PhotoFolderListIsAllChecked = value;
                OnPropertyChanged("PhotoFolderListIsAllChecked");
            }
        }

        public ObservableCollection<GroupingList> PhotoFolderListItemsSource
        {
            get { return _PhotoFolderListItemsSource; }
            set
            {
                _PhotoFolderListItemsSource = value;
                OnPropertyChanged("PhotoFolderListItemsSource");
            }
        }

        /// <summary>
        /// No exclusion with PhotoSyncFolderIsChecked or PhotoSyncSelectIsChecked is enforced in
        /// these setters.
        /// </summary>
        public bool PhotoSyncAllIsChecked
        {
            get { return _PhotoSyncAllIsChecked; }
            set
            {
                _PhotoSyncAllIsChecked = value;
                OnPropertyChanged("PhotoSyncAllIsChecked");
            }
        }

        public bool PhotoSyncFolderIsChecked
        {
            get { return _PhotoSyncFolderIsChecked; }
            set
            {
                _PhotoSyncFolderIsChecked = value;
                OnPropertyChanged("PhotoSyncFolderIsChecked");
            }
        }

        public bool PhotoSyncIsChecked
        {
            get { return _PhotoSyncIsChecked; }
            set
            {
                _PhotoSyncIsChecked = value;
                OnPropertyChanged("PhotoSyncIsChecked");
            }
        }

        public bool PhotoSyncSelectIsChecked
        {
            get { return _PhotoSyncSelectIsChecked; }
            set
            {
                _PhotoSyncSelectIsChecked = value;
                OnPropertyChanged("PhotoSyncSelectIsChecked");
            }
        }

        /// <summary>
        /// Only reference replacement is announced here. Changes inside the podcast playlist
        /// collection travel through its own change events.
        /// </summary>
        public ObservableCollection<GroupingList> PodcastPlayListItemsSource
        {
            get { return _PodcastPlayListItemsSource; }
            set
            {
                _PodcastPlayListItemsSource = value;
                OnPropertyChanged("PodcastPlayListItemsSource");
            }
        }

        public bool PodcastSyncAllIsChecked
        {
            get { return _PodcastSyncAllIsChecked; }
            set
            {
                _PodcastSyncAllIsChecked = value;
                OnPropertyChanged("PodcastSyncAllIsChecked");
            }
        }

        /// <summary>
        /// The backing field starts lower-case, and the name ends in "SelectedIndex" where its
        /// neighbours use "SelectIndex". A binding path must match this spelling exactly.
        /// </summary>
        public int PodcastSyncDirectionSelectedIndex
        {
            get { return _podcastSyncDirectionSelectedIndex; }
            set
            {
                _podcastSyncDirectionSelectedIndex = value;
                OnPropertyChanged("PodcastSyncDirectionSelectedIndex");
            }
        }

        public bool PodcastSyncEpisodeIsChecked
        {
            get { return _PodcastSyncEpisodeIsChecked; }
            set
            {
                _PodcastSyncEpisodeIsChecked = value;
                OnPropertyChanged("PodcastSyncEpisodeIsChecked");
            }
        }

        /// <summary>
        /// Not tied to PodcastSyncEpisodeIsChecked. The stored index survives when that flag is
        /// cleared, and any int, including negative ones, is accepted.
        /// </summary>
        public int PodcastSyncEpisodeSelectIndex
        {
            get { return _PodcastSyncEpisodeSelectIndex; }
            set
            {
                _PodcastSyncEpisodeSelectIndex = value;
                OnPropertyChanged("PodcastSyncEpisodeSelectIndex");
            }
        }

        public bool PodcastSyncIsChecked
        {
            get { return _PodcastSyncIsChecked; }
            set
            {
                _PodcastSyncIsChecked = value;
                OnPropertyChanged("PodcastSyncIsChecked");
            }
        }

        public bool PodcastSyncSelectIsChecked
        {
            get { return _PodcastSyncSelectIsChecked; }
            set
            {
                _PodcastSyncSelectIsChecked = value;
                OnPropertyChanged("PodcastSyncSelectIsChecked");
            }
        }

        /// <summary>
        /// A bool rather than a Visibility, unlike the section visibility properties. Driving a
        /// control's Visibility from it needs a converter in the binding.
        /// </summary>
        public bool ShowSyncPage
        {
            get { return _ShowSyncPage; }
            set
            {
                _ShowSyncPage = value;
                OnPropertyChanged("ShowSyncPage");
            }
        }

        /// <summary>
        /// Not pushed down to the per-type flags such as CalendarSyncIsChecked or
        /// MusicSyncIsChecked. Setting this true changes only this field and raises one
        /// notification.
        /// </summary>
        public bool SyncAllIsChecked
        {
            get { return _SyncAllIsChecked; }
            set
            {
                _SyncAllIsChecked = value;
                OnPropertyChanged("SyncAllIsChecked");
            }
        }

        /// <summary>
        /// Stored apart from SyncStartIsCheck and SyncIsEnabled. No combination of the three is
        /// rejected by these setters.
        /// </summary>
        public bool SyncAutoIsChecked
        {
            get { return _SyncAutoIsChecked; }
            set
            {
                _SyncAutoIsChecked = value;
                OnPropertyChanged("SyncAutoIsChecked");
            }
        }

        /// <summary>
        /// Setting this false stores false and notifies. Other properties, such as the per-type
        /// checks, keep their values.
        /// </summary>
        public bool SyncIsEnabled
        {
            get { return _SyncIsEnabled; }
            set
            {
                _SyncIsEnabled = value;
                OnPropertyChanged("SyncIsEnabled");
            }
        }

        /// <summary>
        /// The lower-case "i" in "index" is part of both the name and the literal. A binding
        /// written as SyncItemSelectedIndex would not match.
        /// </summary>
        public int SyncItemSelectedindex
        {
            get { return _syncItemSelectedindex; }
            set
            {
                _syncItemSelectedindex = value;
                OnPropertyChanged("SyncItemSelectedindex");
            }
        }

        /// <summary>
        /// The name ends in "IsCheck" rather than "IsChecked" like its neighbours, and the backing
        /// field starts lower-case. Bindings must use this exact form.
        /// </summary>
        public bool SyncStartIsCheck
        {
            get { return _syncStartIsCheck; }
            set
            {
                _syncStartIsCheck = value;
                OnPropertyChanged("SyncStartIsCheck");
            }
        }

        /// <summary>
        /// Unchecked like the other folder indexes. Assigning 4 when the to-do folder list has two
        /// entries stores 4.
        /// </summary>
        public int TodoFolderSelectIndex
        {
            get { return _TodoFolderSelectIndex; }
            set
            {
                _TodoFolderSelectIndex = value;
                OnPropertyChanged("TodoFolderSelectIndex");
            }
        }

        public bool TodoSyncAllIsChecked
        {
            get { return _TodoSyncAllIsChecked; }
            set
            {
                _TodoSyncAllIsChecked = value;
                OnPropertyChanged("TodoSyncAllIsChecked");
            }
        }

        public bool TodoSyncBaseIsChecked
        {
            get { return _TodoSyncBaseIsChecked; }
            set
            {
                _TodoSyncBaseIsChecked = value;
                OnPropertyChanged("TodoSyncBaseIsChecked");
            }
        }

        public bool TodoSyncDateIsChecked
        {
            get { return _TodoSyncDateIsChecked; }
            set
            {
                _TodoSyncDateIsChecked = value;
                OnPropertyChanged("TodoSyncDateIsChecked");
            }
        }

        public bool TodoSyncFolderIsChecked
        {
            get { return _TodoSyncFolderIsChecked; }
            set
            {
                _TodoSyncFolderIsChecked = value;
                OnPropertyChanged("TodoSyncFolderIsChecked");
            }
        }

        public bool TodoSyncIsChecked
        {
            get { return _TodoSyncIsChecked; }
            set
            {
                _TodoSyncIsChecked = value;
                OnPropertyChanged("TodoSyncIsChecked");
            }
        }

        /// <summary>
        /// Parallels CalendarSyncOutlookGroupIsChecked but has its own field. The two can hold
        /// different values.
        /// </summary>
        public bool TodoSyncOutlookGroupIsChecked
        {
            get { return _TodoSyncOutlookGroupIsChecked; }
            set
            {
                _TodoSyncOutlookGroupIsChecked = value;
                OnPropertyChanged("TodoSyncOutlookGroupIsChecked");
            }
        }

        /// <summary>
        /// Does not change the entries of VideoFolderListItemsSource. It records only the flag, as
        /// the music and photo equivalents do.
        /// </summary>
        public bool VideoFolderListIsAllChecked
        {
            get { return _VideoFolderListIsAllChecked; }
            set
            {
                _VideoFolderListIsAllChecked = value;
                OnPropertyChanged("VideoFolderListIsAllChecked");
            }
        }

        /// <summary>
        /// Folder and playlist collections for video are kept apart. Replacing one announces only
        /// its own property name.
        /// </summary>
        public ObservableCollection<GroupingList> VideoFolderListItemsSource
        {
            get { return _VideoFolderListItemsSource; }
            set
            {
                _VideoFolderListItemsSource = value;
                OnPropertyChanged("VideoFolderListItemsSource");
            }
        }

        public ObservableCollection<GroupingList> VideoPlayListItemsSource
        {
            get { return _VideoPlayListItemsSource; }
            set
            {
                _VideoPlayListItemsSource = value;
                OnPropertyChanged("VideoPlayListItemsSource");
            }
        }

        /// <summary>
        /// No exclusion with VideoSyncFolderIsChecked or VideoSyncSelectIsChecked is applied when
        /// this is set.
        /// </summary>
        public bool VideoSyncAllIsChecked
        {
            get { return _VideoSyncAllIsChecked; }
            set
            {
                _VideoSyncAllIsChecked = value;
                OnPropertyChanged("VideoSyncAllIsChecked");
            }
        }

        public bool VideoSyncFolderIsChecked
        {
            get { return _VideoSyncFolderIsChecked; }
            set
            {
                _VideoSyncFolderIsChecked = value;
                OnPropertyChanged("VideoSyncFolderIsChecked");
            }
        }

        public bool VideoSyncIsChecked
        {
            get { return _VideoSyncIsChecked; }
            set
            {
                _VideoSyncIsChecked = value;
                OnPropertyChanged("VideoSyncIsChecked");
            }
        }

        public bool VideoSyncSelectIsChecked
        {
            get { return _VideoSyncSelectIsChecked; }
            set
            {
                _VideoSyncSelectIsChecked = value;
                OnPropertyChanged("VideoSyncSelectIsChecked");
            }
        }

        /// <summary>
        /// The name puts "Visibility" first, the reverse of CalendarSyncVisibility and its
        /// siblings. The literal follows this order, and bindings must too.
        /// </summary>
        public Visibility VisibilitySyncMusicDeviceFolder
        {
            get { return _VisibilitySyncMusicDeviceFolder; }
            set
            {
                _VisibilitySyncMusicDeviceFolder = value;
                OnPropertyChanged("VisibilitySyncMusicDeviceFolder");
            }
        }

        /// <summary>
        /// Independent of PodcastSyncIsChecked and the podcast lists. Setting Collapsed hides
        /// nothing else and changes no other field.
        /// </summary>
        public Visibility VisibilitySyncPodcastDeviceFolder
        {
            get { return _VisibilitySyncPodcastDeviceFolder; }
            set
            {
                _VisibilitySyncPodcastDeviceFolder = value;
                OnPropertyChanged("VisibilitySyncPodcastDeviceFolder");
            }
        }

        /// <summary>
        /// Stored as given, not counted from any collection in this class. If three items are
        /// selected but 2 is assigned, this property reports 2, and negative values are accepted as
        /// well.
        /// </summary>
        public int WifiSelectedCount
        {
            get { return _WifiSelectedCount; }
            set
            {
                _WifiSelectedCount = value;
                OnPropertyChanged("WifiSelectedCount");
            }
        }
    }
}
