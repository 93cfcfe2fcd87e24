using System.ComponentModel;
using System.Windows.Controls;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;

namespace Kies.Plugin.DeviceCommonLib
{
    /// <summary>
    /// A playlist kept on the device, as the plug-in tree shows it under its device plug-in.
    /// </summary>
    public class DevicePlaylist : IPluginPlaylist
    {
        private string _name;

        public DevicePlaylist(string name, string fullPath)
        {
            _name = name;
            FullPath = fullPath;
            // Every playlist built here starts as a user playlist; the public setter lets callers
            // change that afterwards.
            PlaylistType = EPlaylistType.User;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                // Only Name raises PropertyChanged, and it does so even when the value is
                // unchanged. Setting FullPath, the icons or the other properties gives bound views
                // no notice.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Name"));
            }
        }

        public string FullPath { get; set; }
        public EPlaylistType PlaylistType { get; set; }
        public ContextMenu ContextMenu { get; set; }
        public PlaylistProperty PlaylistProperty { get; set; }
        public string TreeIconPath { get; set; }
        public string TreeIconSelectedPath { get; set; }
    }
}
