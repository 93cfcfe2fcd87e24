using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.UI.Controls.EasyStart
{
    /// <summary>
    /// The easy start page of the MTP sync: once shown it lets the sync engine run the sync with
    /// the device (the engine asks for the playlists and shows the progress itself) and then
    /// closes its frame.
    /// </summary>
    public class MTPSyncWindow : UserControl
    {
        public SubFrame _mainSubFrame;

        private readonly IDeviceConnection _connection;
        private MTPSyncEngine _engine;

        public MTPSyncWindow(IDeviceConnection connection)
        {
            _connection = connection;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnLoaded;
            if (_connection != null)
            {
                _engine = new MTPSyncEngine();
                _engine.SyncStart(_connection, false);
            }
            if (_mainSubFrame != null)
                _mainSubFrame.Close();
        }
    }
}
