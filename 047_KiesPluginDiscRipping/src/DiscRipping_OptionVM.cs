using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Kies.Interface.Framework;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DiscRipping
{
    /// <summary>
    /// The ripping options dialog: which parts make the file name and in what order, the
    /// delimiter between them and the save folder. Confirm stores them in the settings that
    /// Setting reads; Cancel leaves them as they were.
    /// </summary>
    public class DiscRipping_OptionVM : ViewModelBase
    {
        private DiscRippingVM _owner;
        private Setting _config;
        private IPlugin _plugin;
        private IPopupFrame _dialog;
        private RelayCommand _confirmCommand;
        private RelayCommand _cancelCommand;

        public AlbumInfo AlbumInfo { get; private set; }
        public RippingItem Item { get; set; }

        /// <summary>
        /// Copies of the file-name parts, in their order; edits reach the settings on Confirm only.
        /// </summary>
        public List<FileNameTypeItem> FileNameTypeList { get; private set; }

        /// <summary>
        /// The delimiters offered: none, space, dash, period and underscore, in the order of the
        /// Delimiter enum.
        /// </summary>
        public static readonly string[] Delimiters = { string.Empty, " ", "-", ".", "_" };

        public string[] DelimiterList
        {
            get { return Delimiters; }
        }

        public string Delimiter { get; set; }
        public string SaveFolderPath { get; set; }

        public DiscRipping_OptionVM(DiscRippingVM owner, Setting config, IPlugin plugin, IPopupFrame dialog, AlbumInfo albumInfo)
        {
            _owner = owner;
            _config = config;
            _plugin = plugin;
            _dialog = dialog;
            AlbumInfo = albumInfo;

            FileNameTypeList = config.FileNameTypeList.Select(i => new FileNameTypeItem(i.Type, i.DisplayName, i.Index, i.IsChecked)).ToList();
            Delimiter = config.Delimiter;
            SaveFolderPath = Kies.Plugin.Properties.Settings.Default.SaveFolderPath;
        }

        public ICommand ConfirmCommand
        {
            get
            {
                if (_confirmCommand == null)
                    _confirmCommand = new RelayCommand((execute) => { ConfirmCommand_Execute(); }, (canexecute) => { return true; });
                return _confirmCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                    _cancelCommand = new RelayCommand((execute) => { CloseDialog(false); }, (canexecute) => { return true; });
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Stores the options, renumbering the parts 0, 1, ... in the list's order; an empty save
        /// folder means the host's music folder.
        /// </summary>
        public void ConfirmCommand_Execute()
        {
            var settings = Kies.Plugin.Properties.Settings.Default;
            for (int index = 0; index < FileNameTypeList.Count; index++)
            {
                FileNameTypeItem item = FileNameTypeList[index];
                item.Index = index;
                string value = item.ToSettingValue();
                switch (item.Type)
                {
                    case FileNameType.AlbumArtist: settings.AlbumArtist = value; break;
                    case FileNameType.TrackArtist: settings.TrackArtist = value; break;
                    case FileNameType.AlbumTitle: settings.AlbumTitle = value; break;
                    case FileNameType.TrackNo: settings.TrackNo = value; break;
                    case FileNameType.Title: settings.Title = value; break;
                    case FileNameType.Genre: settings.Genre = value; break;
                    case FileNameType.Bitrate: settings.Bitrate = value; break;
                }
            }
            settings.Delimiter = Delimiter ?? string.Empty;
            settings.IsUseFolderSelect = !string.IsNullOrEmpty(SaveFolderPath);
            settings.SaveFolderPath = SaveFolderPath ?? string.Empty;
            settings.Save();
            _config.Refresh();
            CloseDialog(true);
        }

        private void CloseDialog(bool result)
        {
            if (_dialog == null)
                return;
            _dialog.DialogResult = result;
            _dialog.Close();
        }
    }
}
