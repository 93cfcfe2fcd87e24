/*
 * View model for the lyrics popup: it takes a media row, shows that row's title, and offers a view
 * mode and an edit mode. The OK, Cancel and Close commands each close the popup, but only when the
 * command parameter is the LyricsView itself; any other parameter is ignored. Whether lyrics may
 * be edited is read live from the plugin host's lyrics helper.
 */
using System.Data;
using System.Windows.Input;
using Kies.Interface.Database;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia.Metadata;
using Kies.MVVM;

namespace Kies.Plugin.MusicManager
{
    public class LyricsViewVM : ViewModelBase
    {
        IMediaDB _mediaDB;
        private DataRowView _data;

        private IPlugin Plugin { get; set; }

        public ILyrics Lyrics { get; set; }

        /// <summary>
        /// Starts as the constructor's isViewMode; EditCommand can only switch it to false.
        /// </summary>
        public bool IsViewMode { get; set; }
        public string ViewTitle { get; set; }
        public string LyricText { get; set; }
        /// <summary>
        /// True only while the host's lyrics service is unavailable; it is recomputed on every read
        /// and raises no change notice of its own.
        /// </summary>
        public bool IsLyricEditable { get => !this.Plugin.PluginHost.LyricsHelper.IsLyricsServiceAvailable; }

        public LyricsViewVM(IPlugin plugin, IMediaDB mediaDB, object data, bool isViewMode)
        {
            this.Plugin = plugin;
            _mediaDB = mediaDB;
            // Anything other than a DataRowView becomes null here, which leaves ViewTitle unset.
            _data = data as DataRowView;

            if (_data != null)
            {
                // The row must have a Title column; a DBNull value becomes an empty string through
                // ToString.
                ViewTitle = _data["Title"].ToString();
            }

            IsViewMode = isViewMode;
        }

        public ICommand OKCommand
        {
            // Created on first read and then cached; the can-execute delegate always returns true,
            // so the command never disables its button.
            get { return _OKCommand ?? (_OKCommand = new RelayCommand(OKCommand_Execute, delegate (object canexecute) { return true; })); }
        }
        private RelayCommand _OKCommand;

        public void OKCommand_Execute(object sender)
        {
            LyricsView lyricsView = sender as LyricsView;
            if (lyricsView != null)
                lyricsView.Close();
        }

        public ICommand CancelCommand
        {
            get { return _CancelCommand ?? (_CancelCommand = new RelayCommand(CancelCommand_Execute, delegate (object canexecute) { return true; })); }
        }
        private RelayCommand _CancelCommand;

        public void CancelCommand_Execute(object sender)
        {
            LyricsView lyricsView = sender as LyricsView;
            if (lyricsView != null)
                lyricsView.Close();
        }

        public ICommand EditCommand
        {
            get { return _EditCommand ?? (_EditCommand = new RelayCommand(EditCommand_Execute, delegate (object canexecute) { return true; })); }
        }
        private RelayCommand _EditCommand;

        public void EditCommand_Execute(object sender)
        {
            // IsViewMode has no notice of its own, so the bound view is told here that it changed.
            IsViewMode = false;
            OnPropertyChanged("IsViewMode");
        }
        public ICommand CloseCommand
        {
            get { return _CloseCommand ?? (_CloseCommand = new RelayCommand(CloseCommand_Execute, delegate (object canexecute) { return true; })); }
        }
        private RelayCommand _CloseCommand;

        public void CloseCommand_Execute(object sender)
        {
            LyricsView lyricsView = sender as LyricsView;
            if (lyricsView != null)
                lyricsView.Close();
        }

        public ICommand IsLyricEditableLeftMouseClickCommand
        {
            get { return _IsLyricEditableLeftMouseClickCommand ?? (_IsLyricEditableLeftMouseClickCommand = new RelayCommand(IsLyricEditableLeftMouseClickCommand_Execute, delegate (object canexecute) { return true; })); }
        }

        void GetLyrics(DataRow item)
        {
        }

        private RelayCommand _IsLyricEditableLeftMouseClickCommand;

        public void IsLyricEditableLeftMouseClickCommand_Execute(object sender)
        {

        }
    }
}
