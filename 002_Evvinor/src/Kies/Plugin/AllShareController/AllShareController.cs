/*
 * Wraps one AllShare device as a host plugin. The constructor builds the view model around the
 * device and binds a new view to it through DataContext. It then publishes that view as the
 * plugin's main view, and takes the plugin name and tree icon from the device. DeviceID forwards
 * to the view model. The Player member always returns null.
 */
using Kies.Interface.Framework;
using Kies.MVVM;
using Kies.Interface.AllShare;
using Kies.Plugin.AllShareController.ViewModel;
using Kies.Plugin.AllShareController.View;

namespace Kies.Plugin.AllShareController
{
    public class AllShareController : PluginBase, IPlayerControlFramework, IAllShareController
    {
        private ASCMainViewModel _mainVM;
        private ASCMainView _mainView;
        /// <summary>
        /// Returns an empty string when no view model is held, so callers never get null.
        /// </summary>
        public string DeviceID {
            get {
                if (_mainVM == null)
                    return string.Empty;

                return _mainVM.DeviceID;
            }
        }

        public AllShareController(IPluginHost pluginHost, IAllShareDevice device) : base(pluginHost)
        {
            _mainVM = new ASCMainViewModel(pluginHost, device);
            _mainView = new ASCMainView();
            _mainView.DataContext = _mainVM;
            this.MainView = _mainView;

            this.PluginName = device.ModelName;
            this.PluginTreeIconPath = device.IconPath;
        }

        #region IPlayerControlFramework 멤버

        public Kies.Interface.MainUI.IPlayerControl Player
        {
            // Always null, so this plugin hands no player control to the framework.
            get { return null; }
        }

        #endregion
    }
}
