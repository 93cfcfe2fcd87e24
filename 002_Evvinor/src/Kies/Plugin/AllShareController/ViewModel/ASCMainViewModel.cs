/*
 * A view model for one AllShare device. Its device properties return empty or null when no device
 * is held. It keeps a list of media file paths that the user picks through the host's open-file
 * dialog, and sends the selected path to the device for playback. Both commands are created the
 * first time they are read and then cached.
 */
using System;
using System.Linq;
using Kies.MVVM;
using System.Windows.Input;
using System.IO;
using System.Collections.ObjectModel;
using Kies.Interface.MainUI;
using Kies.Interface.Framework;
using Kies.Interface.AllShare;

namespace Kies.Plugin.AllShareController.ViewModel
{
    public class ASCMainViewModel : ViewModelBase
    {
        IPluginHost _pluginHost;
        IAllShareDevice _device;
        RelayCommand _addMediaCommandCommand;
        RelayCommand _playMediaCommandCommand;

        public string DeviceID {
            get {
                if (_device == null)
                    return string.Empty;

                return _device.DeviceID;
            }
        }

        public string DeviceName {
            get {
                if (_device == null)
                    return string.Empty;

                return _device.DeviceName;
            }
        }

        public string ModelName {
            get {
                if (_device == null)
                    return string.Empty;

                return _device.ModelName;
            }
        }

        public Uri DeviceIcon {
            get {
                if (_device != null)
                    return _device.OriginalIconUri;

                return null;
            }
        }

        public ObservableCollection<string> MediaList { get; set; }
        public string SelectedMedia { get; set; }

        public ICommand AddMediaCommand {
            get {
                // This command can always run.
                if (_addMediaCommandCommand == null)
                    _addMediaCommandCommand = new RelayCommand(new Action<object>(AddMediaCommand_Execute), (canexecute) => {
                        return true;
                    });

                return _addMediaCommandCommand;
            }
        }

        public ICommand PlayMediaCommand
        {
            get
            {
                if (_playMediaCommandCommand == null)
                    _playMediaCommandCommand = new RelayCommand(new Action<object>(PlayMediaCommandCommand_Execute), (canexecute) =>
                    {
                        // Play is only enabled once a media path is selected.
                        return (!string.IsNullOrEmpty(SelectedMedia));
                    });

                return _playMediaCommandCommand;
            }
        }

        public void PlayMediaCommandCommand_Execute(object sender)
        {
            // The file is checked on disk again at play time because a listed path may no longer
            // exist. A new AllShareMusicMetaData is passed along with the path.
            if (!string.IsNullOrEmpty(SelectedMedia) && File.Exists(SelectedMedia))
                _device.PlayMedia(SelectedMedia, new AllShareMusicMetaData());
        }

        public void AddMediaCommand_Execute(object sender)
        {
            IOpenFileDialog ofd = _pluginHost.CommonDialog.OpenFileDlg;
            ofd.IsMultiSelect = true;

            // When the dialog result is false, the list is left unchanged.
            if (ofd.ShowDialog() == false)
                return;

            foreach (string item in ofd.FileNames) {
                // Duplicates are found by plain string equality, so "C:\a.mp3" and "c:\A.mp3" are
                // both added.
                if (!MediaList.Contains(item))
                    MediaList.Add(item);
            }
        }

        public ASCMainViewModel(IPluginHost pluginHost, IAllShareDevice device)
        {
            _pluginHost = pluginHost;
            _device = device;
            // The list starts empty.
            MediaList = new ObservableCollection<string>();
        }
    }
}
