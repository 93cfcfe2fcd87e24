/*
 * Holds the state behind the lyrics search popup for one music library row. The constructor copies
 * the row's path, title, artist and other fields, then starts an asynchronous search through
 * LyricsCommunicator. When the search completes, SetSearchList parses the reply into LyricsInfo
 * entries, fetching each entry's text from the lyrics helper, and IsLoading switches the status
 * message shown to the user. A marking completion handler writes the HasLyrics flag back to the
 * music database, reports the outcome and closes the view that MarkingCommand stored. Search and
 * marking outcomes are both logged as CRM actions.
 */
using System.Windows.Input;
using System;
using System.Collections.Generic;
using Kies.Interface.Framework;
using Kies.MVVM;
using System.Data;
using Kies.Interface.Util;
using System.Windows.Threading;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using System.Windows;
using Kies.Interface.Database;
using System.Runtime.InteropServices;

namespace Kies.Plugin.MusicManager
{
    public class LyricsSearchPopupVM : ViewModelBase
    {
        private LyricsSearchPopup _view = null;

        private IPlugin Plugin = null;
        private DataRow dr;

        public string FilePath { get; set; }
        public string FileName { get; set; }
        public string Title { get; set; }
        public string Artist { get; set; }
        public string PlayLength { get; set; }
        public string Bitrate { get; set; }

        /// <summary>
        /// The getter is derived from the list count rather than from _isLyricsHas; the
        /// LyricsInfoList setter raises the change notification for this name so bindings re-read
        /// it.
        /// </summary>
        public bool isLyricsHas
        {
            get
            {
                if (LyricsInfoList.Count > 0)
                {
                    return true;
                }
                return false;
            }
            set
            {
                _isLyricsHas = value;
                OnPropertyChanged("LyricsSearchPopupVM");
            }
        }

        private bool _isLyricsHas;
        private LyricsCommunicator _lyricsCommunicator;
        private bool _isLoading;

        /// <summary>
        /// Each assignment also rewrites LyricksState: true shows the searching message, false the
        /// message for no searched lyrics.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                if (!_isLoading)
                {
                    LyricksState = Res.MSG_NoSearchedLyrics2;
                }
                else
                {
                    LyricksState = Res.MSG_SearchLyrics;
                }

                OnPropertyChanged("IsLoading");
            }
        }

        private List<LyricsInfo> _LyricsInfoLIst = null;
        /// <summary>
        /// Never returns null: a null assignment, as SetSearchList returns on a bad reply, reads
        /// back as a new empty list, so isLyricsHas becomes false.
        /// </summary>
        public List<LyricsInfo> LyricsInfoList
        {
            get
            {
                if (_LyricsInfoLIst == null)
                    _LyricsInfoLIst = new List<LyricsInfo>();
                return _LyricsInfoLIst;
            }
            set
            {
                _LyricsInfoLIst = value;
                OnPropertyChanged("LyricsInfoList");
                OnPropertyChanged("isLyricsHas");
            }
        }

        private LyricsInfo _currentLyricsInfo = null;
        public LyricsInfo CurrentLyricsInfo
        {
            get
            {
                return _currentLyricsInfo;
            }
            set
            {
                _currentLyricsInfo = value;
                OnPropertyChanged("CurrentLyricsInfo");
            }
        }

        private string _LyricksState = "";
        public string LyricksState
        {
            get { return _LyricksState; }
            set { _LyricksState = value; OnPropertyChanged("LyricksState"); }
        }

        private RelayCommand _SearchCommand;
        public ICommand SearchCommand
        {
            get
            {
                if (_SearchCommand == null)
                    _SearchCommand = new RelayCommand(param => this.SearchCommand_Execute(param), canexecute => { return true; });
                return _SearchCommand;
            }
        }

        public void SearchCommand_Execute(object sender)
        {
            RequestSearchLyrics();
        }
        #region MarkingCommand private void MarkingCommand_Execute(object sender)
        private RelayCommand _MarkingCommand;
        public ICommand MarkingCommand
        {
            get
            {
                if (_MarkingCommand == null)
                    _MarkingCommand = new RelayCommand(param => this.MarkingCommand_Execute(param), canexecute => { return true; });
                return _MarkingCommand;
            }
        }

        /// <summary>
        /// Keeps the view passed as the command parameter so the marking completion handler can
        /// close it later, and shows the searching state meanwhile.
        /// </summary>
        public void MarkingCommand_Execute(object sender)
        {
            _view = sender as LyricsSearchPopup;
            IsLoading = true;
        }
        #endregion
        #region CloseCommand private void CloseCommand_Execute(object sender)
        private RelayCommand _CloseCommand;
        public ICommand CloseCommand
        {
            get
            {
                if (_CloseCommand == null)
                    _CloseCommand = new RelayCommand(param => this.CloseCommand_Execute(param), canexecute => { return true; });
                return _CloseCommand;
            }
        }

        public void CloseCommand_Execute(object sender)
        {
            LyricsSearchPopup lyricsSearchPopup = sender as LyricsSearchPopup;
            if (lyricsSearchPopup != null)
            {
                lyricsSearchPopup.Close();
            }
        }
        #endregion

        /// <summary>
        /// data must be a DataRowView whose row has FilePath, FileName, Title, Artist, PlayLength
        /// and Bitrate columns; anything else makes the as-cast yield null and the Row access throw
        /// a NullReferenceException.
        /// </summary>
        public LyricsSearchPopupVM(IPlugin Plugin, object data)
        {
            this.Plugin = Plugin;

            this.dr = (data as DataRowView).Row;

            this.FilePath = dr["FilePath"].ToString();
            this.FileName = dr["FileName"].ToString();
            this.Title = dr["Title"].ToString();
            this.Artist = dr["Artist"].ToString();
            this.PlayLength = dr["PlayLength"].ToString();
            this.Bitrate = dr["Bitrate"].ToString();

            this._lyricsCommunicator = new LyricsCommunicator(this.Plugin.PluginHost);
            // Both completion handlers are attached before the first search request, so that
            // request's completion reaches this instance.
            this._lyricsCommunicator.RequestSearchLyricsCompleted += new Action<LyricsParameter, string>(_lyricsCommunicator_RequestSearchLyricsCompleted);
            this._lyricsCommunicator.RequestMarkingLyricsCompleted += new Action<LyricsParameter, bool>(_lyricsCommunicator_RequestMarkingLyricsCompleted);
            RequestSearchLyrics();
        }

        /// <summary>
        /// Clears the loading state, then runs the database update, message box, CRM logging and
        /// closing through Plugin.Dispatcher.Invoke, which runs them synchronously on that
        /// dispatcher's thread. A true result gives the success message and a successful GetLyrics
        /// action, false the failure message and a failed one; either way a stored view is closed.
        /// </summary>
        private void _lyricsCommunicator_RequestMarkingLyricsCompleted(LyricsParameter response, bool result)
        {
            this.IsLoading = false;
            this.Plugin.Dispatcher.Invoke(new Action(() =>
            {
                this.Plugin.PluginHost.MusicDB.SetDataRowValue(response.FilePath, "HasLyrics", result);
                if (result)
                {
                    KiesMessageBox.Show(Application.Current.MainWindow, Res.MSG_UpdateLyrics, Res.MNU_CompleteInput);
                    this.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.GetLyrics, true);
                }
                else
                {
                    KiesMessageBox.Show(Application.Current.MainWindow, Res.MSG_FailedUpdateLyrics, Res.MNU_FailedInput);
                    this.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.GetLyrics, false);
                }

                if (_view != null)
                {
                    _view.Close();
                }
            }));
        }

        /// <summary>
        /// The list is replaced, possibly by null, which the getter turns into an empty list,
        /// before IsLoading is cleared.
        /// </summary>
        void _lyricsCommunicator_RequestSearchLyricsCompleted(LyricsParameter response, string result)
        {
            this.LyricsInfoList = SetSearchList(result);
            
            this.IsLoading = false;
        }

        private void RequestSearchLyrics()
        {
            _lyricsCommunicator.RequestSearchLyricsAsync(new LyricsParameter(this.Artist, this.Title, this.FilePath));
            IsLoading = true;
        }

        /// <summary>
        /// Parses the search reply, where fields are separated by "@#" and the single character
        /// just before the first separator gives the entry count. For example
        /// "x2@#m1@#a1@#t1@#0345@#m2@#..." gives a count of 2, and each entry then yields its MUID,
        /// artist, title and time in turn. A null reply, or one with no separator or a separator at
        /// the very start, logs a failed search and returns null; otherwise a successful search is
        /// logged even when the loop stops early.
        /// </summary>
        private List<LyricsInfo> SetSearchList(string listData)
        {
            if (listData == null)
            {
                Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.SearchLyrics, false);
                return null;
            }

            int u = listData.IndexOf("@#");
            if (u == 0 || u < 0)
            {
                Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.SearchLyrics, false);
                return null;
            }

            // Only one character is read, so the count ranges from 0 to 9; int.Parse throws a
            // FormatException if that character is not a digit.
            int nSearchCount = int.Parse(listData.Substring(u - 1, 1));

            List<LyricsInfo> list = new List<LyricsInfo>();
            for (int i = 0; i < nSearchCount; i++)
            {
                // Mid drops everything up to and including the previous separator, so each step
                // leaves listData starting at the next field.
                listData = Mid(listData, u + 2, listData.Length);
                u = listData.IndexOf("@#");
                if (u == -1)
                    break;
                string strMuid = Left(listData, u);
                listData = Mid(listData, u + 2, listData.Length);
                u = listData.IndexOf("@#");
                if (u == -1)
                    break;
                string strArtist = Left(listData, u);
                listData = Mid(listData, u + 2, listData.Length);
                u = listData.IndexOf("@#");
                if (u == -1)
                    break;
                string strTitle = Left(listData, u);
                listData = Mid(listData, u + 2, listData.Length);
                u = listData.IndexOf("@#");
                string time = "";
                // With no further separator the whole remainder is the time; with a separator
                // right at the start the time is empty.
                if (u == -1)
                {
                    // SIZE를 마지막으로 끝났는데도 @#이 없는 경우가 있음
                    time = listData;
                }
                else if (u == 0)
                {
                    time = "";
                }
                else
                {
                    time = Left(listData, u);
                }
                // A four-digit time such as "0345" becomes "03:45"; a non-empty time shorter than
                // four characters makes Substring throw.
                if(time != "")
                    time = time.Substring(0, 2) + ":" + time.Substring(2, 2);

                int size1 = 0;
                IntPtr str = default(IntPtr);
                // The helper returns a native string pointer for this title, artist and MUID,
                // which firstSelect copies and releases.
                str = Plugin.PluginHost.LyricsHelper.LyricsSearch.View(strTitle, strArtist, strMuid, ref size1);

                string listItem = firstSelect(str);
                // No is the one-based position within the reply, and the fetched text becomes the
                // entry's Lyrics.
                list.Add(new LyricsInfo(i + 1, strMuid, strArtist, strTitle, time, listItem));
            }

            if (list.Count > 0)
            {
                CurrentLyricsInfo = list[0];
            }
            
            Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.SearchLyrics, true);
            return list;
        }

        /// <summary>
        /// Copies the native UTF-16 string into a managed one and releases the native buffer
        /// through the helper at once, so the pointer must not be used afterwards. A zero pointer
        /// gives null from PtrToStringUni, which, like an empty string, returns string.Empty.
        /// </summary>
        private string firstSelect(IntPtr str)
        {
            string temp = string.Empty;
            string listItemText = Marshal.PtrToStringUni(str);
            Plugin.PluginHost.LyricsHelper.LyricsSearch.Release(str);

            if (listItemText == null)
                return temp;
            if (listItemText.Length > 0)
            {
                temp = listItemText;
            }
            return temp;
        }

        /// <summary>
        /// Returns the characters from index up to length, exclusive; with length equal to
        /// param.Length, Mid("ab@#cd", 4, 6) gives "cd".
        /// </summary>
        private string Mid(string param, int index, int length)
        {
            return param.Substring(index, length - index);
        }

        /// <summary>
        /// Returns the first index characters, e.g. Left("m1@#a1", 2) gives "m1".
        /// </summary>
        private string Left(string param, int index)
        {
            return param.Substring(0, index);
        }
    }
    /// <summary>
    /// One lyrics search result as listed in the popup; the parameterized constructor leaves
    /// Position unset.
    /// </summary>
    public class LyricsInfo
    {
        public int No { get; set; }
        public string MUID { get; set; }
        public string Artist { get; set; }
        public string Title { get; set; }
        public string Time { get; set; }
        public string Position { get; set; }
        public string Lyrics { get; set; }

        public LyricsInfo()
        {
        }
        public LyricsInfo(int no, string muid, string artist, string title, string time, string lyrics)
        {
            this.No = no;
            this.MUID = muid;
            this.Time = time;
            this.Artist = artist;
            this.Title = title;
            this.Lyrics = lyrics;
        }
    }
}
