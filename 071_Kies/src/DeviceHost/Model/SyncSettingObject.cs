/*
 * A serializable bag of sync preferences, one group of public auto-properties per content
 * category. Each group holds check flags, folder paths, selection indexes and ArrayList sources.
 * The class has no logic beyond its constructor, which fills in a default for almost every
 * property. Other code reads and writes the properties directly, so any values it needs on a new
 * object come from the constructor. Serialization writes the whole object, including every list's
 * contents.
 */
using System;
using System.Linq;
using System.Collections;

namespace DeviceHost.Model
{
    /// <summary>
    /// With [Serializable], formatter-based serialization writes each auto-property's backing
    /// field. Any object placed in one of the ArrayList properties must therefore also be
    /// serializable, or serializing the whole settings object fails.
    /// </summary>
    [Serializable]
    public class SyncSettingObject
    {
        #region Settings
        // Sync Settings
        public bool SYNC_IsCheckAll { get; set; }
        /// <summary>
        /// SYNC_IsCheckAuto and SYNC_MemorySelectIndex default to false and 0. No range is enforced
        /// on the index, so any int a caller assigns is kept as is.
        /// </summary>
        public bool SYNC_IsCheckAuto { get; set; }
        public int SYNC_MemorySelectIndex { get; set; }

        // Music
        public bool MUSIC_IsCheck { get; set; }
        public bool MUSIC_IsCheckAll { get; set; }
        public bool MUSIC_IsCheckPlayList { get; set; }
        public bool MUSIC_IsCheckFolder { get; set; }
        public string MUSIC_FolderPath { get; set; }
        /// <summary>
        /// ArrayList is untyped, so these sources can hold any mix of objects, and readers must
        /// cast each element themselves. Each instance starts with its own empty list.
        /// </summary>
        public ArrayList MUSIC_PlayListSource { get; set; }
        public ArrayList MUSIC_FolderSource { get; set; }

        /// <summary>
        /// These four selected-folder paths are kept apart from each category's FolderPath
        /// property. The constructor sets all four to string.Empty, so a fresh object never holds
        /// null in them.
        /// </summary>
        public string MUSIC_SelectedFolderPath { get; set; }
        public string PHOTO_SelectedFolderPath { get; set; }
        public string VIDEO_SelectedFolderPath { get; set; }
        public string PODCAST_SelectedFolderPath { get; set; }
        // Photo
        public bool PHOTO_IsCheck { get; set; }
        public bool PHOTO_IsCheckAll { get; set; }
        public bool PHOTO_IsCheckPlayList { get; set; }
        public bool PHOTO_IsCheckFolder { get; set; }
        public string PHOTO_FolderPath { get; set; }
        public ArrayList PHOTO_PlayListSource { get; set; }
        public ArrayList PHOTO_FolderSource { get; set; }
        // Movie
        public bool VIDEO_IsCheck { get; set; }
        public bool VIDEO_IsCheckAll { get; set; }
        public bool VIDEO_IsCheckPlayList { get; set; }
        public bool VIDEO_IsCheckFolder { get; set; }
        public string VIDEO_FolderPath { get; set; }
        public ArrayList VIDEO_PlayListSource { get; set; }
        public ArrayList VIDEO_FolderSource { get; set; }
        // Podcast
        public bool PODCAST_IsCheck { get; set; }
        public bool PODCAST_IsCheckAll { get; set; }
        public bool PODCAST_IsCheckPlayList { get; set; }
        /// <summary>
        /// Podcasts use an episode flag and episode index where other media groups use a folder
        /// flag and folder path. This group has no FolderSource list.
        /// </summary>
        public bool PODCAST_IsCheckEpisode { get; set; }
        public int PODCAST_EpisodeSelectIndex { get; set; }
        public ArrayList PODCAST_PlayListSource { get; set; }
        /// <summary>
        /// Stored as a plain int with a default of 0. No value set is defined or checked in this
        /// class.
        /// </summary>
        public int PODCAST_SyncDirection { get; set; }
        // Contacts
        public bool CONTACTS_IsCheck { get; set; }
        public bool CONTACTS_IsCheckAll { get; set; }
        public bool CONTACTS_IsCheckBase { get; set; }
        public bool CONTACTS_IsCheckFolder { get; set; }
        public bool CONTACTS_IsCheckGroupSync { get; set; }
        public int CONTACTS_FolderIndex { get; set; }
        public string CONTACTS_FolderPath { get; set; }
        public int CONTACTS_ItemSelectIndex { get; set; }
        public string CONTACTS_ItemSelectText { get; set; }
        public ArrayList CONTACTS_FolderListSource { get; set; }
        public ArrayList CONTACTS_LastSync_FolderListSource { get; set; }
        public bool CONTACTS_Outlookloadfail { get; set; }
        /// <summary>
        /// The constructor never assigns this property, so a new object holds the int default 0.
        /// </summary>
        public int CONTACTS_SyncItemSelectedindex { get; set; }
        // Sync info
        public string SYNC_Google_ID { get; set; }
        public string SYNC_Google_Auth { get; set; }
        
        public string SYNC_Yahoo_ID { get; set; }
        public string SYNC_Yahoo_Auth { get; set; }
        public string SYNC_Yahoo_AuthToken { get; set; }
        public string SYNC_Yahoo_AuthTokenSecret { get; set; }
        public string SYNC_Yahoo_AuthSessionHandle { get; set; }
        public string SYNC_Yahoo_AuthUserGuid { get; set; }
        public string SYNC_Yahoo_LastRevisionNumber { get; set; }

        // Calender
        public bool CALENDER_IsCheck { get; set; }
        public bool CALENDER_IsCheckAll { get; set; }
        public bool CALENDER_IsCheckBase { get; set; }
        public bool CALENDER_IsCheckFolder { get; set; }
        public bool CALENDER_IsCheckGroupSync { get; set; }
        public bool CALENDER_IsCheckDate { get; set; }
        public int CALENDER_FolderSelectIndex { get; set; }
        public string CALENDER_FolderPath { get; set; }
        /// <summary>
        /// The dates are stored as short-date strings, not DateTime values. The format follows the
        /// current culture when the object is built, so any code parsing them back must use a
        /// culture that reads the same pattern.
        /// </summary>
        public string CALENDER_StartDate { get; set; }
        public string CALENDER_EndDate { get; set; }
        public ArrayList CALENDER_FolderListSource { get; set; }
        public ArrayList CALENDER_LastSync_FolderListSource { get; set; }
        // Todo
        public bool TODO_IsCheck { get; set; }
        public bool TODO_IsCheckAll { get; set; }
        public bool TODO_IsCheckBase { get; set; }
        public bool TODO_IsCheckFolder { get; set; }
        public bool TODO_IsCheckGroupSync { get; set; }
        public bool TODO_IsCheckDate { get; set; }
        public int TODO_FolderSelectIndex { get; set; }
        public string TODO_FolderPath { get; set; }
        public string TODO_StartDate { get; set; }
        public string TODO_EndDate { get; set; }
        public ArrayList TODO_FolderListSource { get; set; }
        public ArrayList TODO_LastSync_FolderListSource { get; set; }
        // Ebook
        public bool EBOOK_IsCheck { get; set; }
        public bool EBOOK_IsCheckAll { get; set; }
        public bool EBOOK_IsCheckPlayList { get; set; }
        public ArrayList EBOOK_PlayListSource { get; set; }

        // Ringtone
        public bool RINGTONE_IsCheck { get; set; }
        public bool RINGTONE_IsCheckAll { get; set; }
        public bool RINGTONE_IsCheckPlayList { get; set; }
        public ArrayList RINGTONE_PlayListSource { get; set; }
        // Memo
        public bool MEMO_IsCheck { get; set; }
        public bool MEMO_IsCheckAll { get; set; }
        public bool MEMO_IsCheckBase { get; set; }
        /// <summary>
        /// The constructor never assigns MEMO_IsCheckFolder, so it starts at the bool default
        /// false.
        /// </summary>
        public bool MEMO_IsCheckFolder { get; set; }
        public int MEMO_FolderSelectIndex { get; set; }
        public string MEMO_FolderPath { get; set; }
        public ArrayList MEMO_FolderListSource { get; set; }
        public ArrayList MEMO_LastSync_FolderListSource { get; set; }

        #endregion

        #region ctor ... Default values for SyncSettingObject
        /// <summary>
        /// The defaults share one pattern. Every category's IsCheck flag starts false, and
        /// IsCheckAll starts true for every category except the general sync and calendar groups.
        /// Each ArrayList is a new empty instance, each string starts empty, and the date strings
        /// are computed from the clock at construction.
        /// </summary>
        public SyncSettingObject()
        {
            //SYNC Setting
            SYNC_IsCheckAll = false;            // From previous Kies, sets false
            SYNC_IsCheckAuto = false;           // From previous Kies, sets false
            SYNC_MemorySelectIndex = 0;         // From previous Kies, sets methods board_or_phone
            //Music
            MUSIC_IsCheck = false;
            // With IsCheckAll true and both the playlist and folder flags false, a new object
            // selects the whole music category rather than a subset. Photo, video, eBook and
            // ringtone follow the same pattern.
            MUSIC_IsCheckAll = true;            // From windows_kies_settings, sets MusicCheckAll "TRUE"
            MUSIC_IsCheckPlayList = false;
            MUSIC_IsCheckFolder = false;        // From previous Kies, sets false
            MUSIC_FolderPath = string.Empty;
            MUSIC_PlayListSource = new ArrayList();
            MUSIC_FolderSource = new ArrayList();
            MUSIC_SelectedFolderPath = string.Empty;
            // Photo
            PHOTO_IsCheck = false;
            PHOTO_IsCheckAll = true;            // From windows_kies_settings, sets PhotoCheckAll "TRUE"
            PHOTO_IsCheckPlayList = false;
            PHOTO_IsCheckFolder = false;        // From previous Kies, sets false
            PHOTO_SelectedFolderPath = string.Empty;
            PHOTO_FolderPath = string.Empty;    // From previous Kies, sets no Value
            PHOTO_PlayListSource = new ArrayList();
            PHOTO_FolderSource = new ArrayList();
            // Video
            VIDEO_IsCheck = false;
            VIDEO_IsCheckAll = true;            // From windows_kies_settings, sets VideoCheckAll "TRUE"
            VIDEO_IsCheckPlayList = false;
            VIDEO_IsCheckFolder = false;        // From previous Kies, sets false
            VIDEO_SelectedFolderPath = string.Empty;
            VIDEO_FolderPath = string.Empty;    // From previous Kies, sets no Value
            VIDEO_PlayListSource = new ArrayList();
            VIDEO_FolderSource = new ArrayList();
            // Podcast
            PODCAST_IsCheck = false;
            // Podcast defaults to all items, with the playlist and episode modes off. The episode
            // index starts at 0.
            PODCAST_IsCheckAll = true;          // From previous Kies, sets "1"
            // From previous Kies, expected_results of podcast runninng from .Net 4.0 is, this is always False.
            //So bool value for PODCAST_IsCheckPlayList replaced by false.
            PODCAST_IsCheckPlayList = false ;   // Value from PC Kies
            PODCAST_IsCheckEpisode = false;     // From previous Kies, sets false
            PODCAST_EpisodeSelectIndex = 0;
            PODCAST_PlayListSource = new ArrayList();
            PODCAST_SyncDirection = 0;
            PODCAST_SelectedFolderPath = string.Empty;
            // eBook
            EBOOK_IsCheck = false;
            EBOOK_IsCheckAll = true;            // From previous Kies, sets "1"
            EBOOK_IsCheckPlayList = false;
            EBOOK_PlayListSource = new ArrayList();
            // Ringtone
            RINGTONE_IsCheck = false;
            RINGTONE_IsCheckAll = true;
            RINGTONE_IsCheckPlayList = false;
            RINGTONE_PlayListSource = new ArrayList();
            // Contacts
            CONTACTS_IsCheck = false;
            CONTACTS_IsCheckAll = true;
            CONTACTS_IsCheckBase = false;
            CONTACTS_IsCheckFolder = false;          // From previous Kies, sets false
            CONTACTS_IsCheckGroupSync = true;
            CONTACTS_FolderIndex = 0;           // From previous Kies, sets "0"
            CONTACTS_FolderPath = string.Empty;
            CONTACTS_ItemSelectIndex = 0;       // From previous Kies, sets "0"
            CONTACTS_ItemSelectText = string.Empty;
            CONTACTS_FolderListSource = new ArrayList();
            CONTACTS_LastSync_FolderListSource = new ArrayList();
            CONTACTS_Outlookloadfail = false;
            // Sync Account
            SYNC_Google_ID = string.Empty;
            SYNC_Google_Auth = string.Empty;
            SYNC_Yahoo_ID = string.Empty;
            SYNC_Yahoo_Auth = string.Empty;
            SYNC_Yahoo_AuthToken = string.Empty;
            SYNC_Yahoo_AuthTokenSecret = string.Empty;
            SYNC_Yahoo_AuthSessionHandle = string.Empty;
            SYNC_Yahoo_AuthUserGuid = string.Empty;
            SYNC_Yahoo_LastRevisionNumber = string.Empty;
            // Calender
            CALENDER_IsCheck = false;           // From Expected Results,set an initial value
            CALENDER_IsCheckAll = false;         // From previous Kies, sets false
            CALENDER_IsCheckBase = false;
            CALENDER_IsCheckFolder = false;
            CALENDER_IsCheckGroupSync = true;
            CALENDER_IsCheckDate = false;       // From previous Kies, sets false
            CALENDER_FolderSelectIndex = 0;
            CALENDER_FolderPath = string.Empty; // From previous Kies, sets value from Windows
            // The window runs from 15 days before construction to one calendar month after it.
            // AddMonths clamps to the last valid day, so an object built on a 31st ends on the
            // 30th when the next month has 30 days.
            CALENDER_StartDate = DateTime.Now.AddDays(-15).ToShortDateString(); // +15 Days Backwards from Now date
            CALENDER_EndDate = DateTime.Now.AddMonths(1).ToShortDateString(); // +1 Month from Now Date
            CALENDER_FolderListSource = new ArrayList();
            CALENDER_LastSync_FolderListSource = new ArrayList();
            // Todo
            TODO_IsCheck = false;               // From previous Kies, sets false
            TODO_IsCheckAll = true;              // From Windows_kies_settings.ini, sets value "1"
            TODO_IsCheckBase = false;
            TODO_IsCheckFolder = false;
            TODO_IsCheckGroupSync = true;
            TODO_IsCheckDate = false;           // From previous Kies, sets "0"
            TODO_FolderSelectIndex = 0;
            TODO_FolderPath = string.Empty;
            TODO_StartDate = DateTime.Now.AddDays(-15).ToShortDateString(); // +15 Days Backwards from Now date
            TODO_EndDate = DateTime.Now.AddMonths(1).ToShortDateString(); // +1 Month from Now Date
            TODO_FolderListSource = new ArrayList();
            TODO_LastSync_FolderListSource = new ArrayList();
            // Memo
            MEMO_IsCheck = false;               // From previous Kies, sets false
            // Memo has no date window or group-sync flag. Only its check flags, folder index, path
            // and the two folder lists get defaults.
            MEMO_IsCheckAll = true;             // From windows_kies_settings, sets MemoCheckAll "TRUE"
            MEMO_IsCheckBase = false;           // From previous Kies, sets false
            MEMO_FolderSelectIndex = 0;
            MEMO_FolderPath = string.Empty;     // From previous Kies, sets no Value
            MEMO_FolderListSource = new ArrayList();
            // Memo's two folder lists are the last values set. The object is fully initialized
            // apart from the two properties that stay at their type defaults.
            MEMO_LastSync_FolderListSource = new ArrayList();
        }
        #endregion
    }
}
