/*
 * Holds two ordered lists: the categories and their view models. They are inserted and removed at
 * the same positions, so index i of one matches index i of the other. Plug-in entries are found by
 * walking each category's children and their direct children in tree order. Navigation works by
 * setting IsExpanded and IsSelected on these view models. Setting CurrentPlugin stores its name in
 * the settings, logs the choice and raises PropertyChanged, which MainWindowVM turns into a change
 * of CurrentView.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Util;
using Kies.Properties;

namespace Kies.MainFrame
{
    /// <summary>
    /// The plug-in tree of the main window: the categories (in PluginCategoryEnum order) with
    /// their plug-ins, device hosts and playlists, and the plug-in now shown. The plug-in shown
    /// is remembered (Settings.CurrentPlugin) for the next start.
    /// </summary>
    public class PluginTree : IPluginTree
    {
        /// <summary>
        /// Sorted by PluginCategoryEnum value and kept aligned with PluginCategoryVMList entry by
        /// entry.
        /// </summary>
        public List<PluginCategory> _pluginCategoryList = new List<PluginCategory>();
        /// <summary>
        /// May be null; selections are then not logged.
        /// </summary>
        private ICRMManager _crmManager;
        private IPlugin _currentPlugin;
        private bool _isPlayListSelected;
        private IPluginTreeItem _lastSelectedPlayListTreeItem;

        public event PropertyChangedEventHandler PropertyChanged;

        public PluginTree(ICRMManager crmManager)
        {
            _crmManager = crmManager;
            PluginCategoryVMList = new ObservableCollection<PluginCategoryVM>();
        }

        public ObservableCollection<PluginCategoryVM> PluginCategoryVMList { get; private set; }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public IPlugin CurrentPlugin
        {
            get { return _currentPlugin; }
            set
            {
                // Choosing the same plug-in again neither saves the settings nor raises the event.
                if (_currentPlugin == value)
                    return;
                _currentPlugin = value;
                if (_currentPlugin != null)
                {
                    // The settings are saved on every change of plug-in; ToString is what is
                    // stored.
                    Settings.Default.CurrentPlugin = _currentPlugin.ToString();
                    Settings.Default.Save();
                    if (_crmManager != null)
                        _crmManager.AddAction(CRM_Category.MainFrame, MainAction.SelectedPlugin, _currentPlugin.ToString(), true);
                }
                // Also raised when the value is set to null, which leaves the settings untouched.
                OnPropertyChanged("CurrentPlugin");
            }
        }

        public bool IsPlayListSelected
        {
            get { return _isPlayListSelected; }
            // Raised on every assignment, even when the value does not change.
            set { _isPlayListSelected = value; OnPropertyChanged("IsPlayListSelected"); }
        }

        public IPluginTreeItem LastSelectedPlayListTreeItem
        {
            get { return _lastSelectedPlayListTreeItem; }
            set { _lastSelectedPlayListTreeItem = value; OnPropertyChanged("LastSelectedPlayListTreeItem"); }
        }

        /// <summary>
        /// Only the category children and their direct children are yielded, each parent before its
        /// children; deeper items and children that are not PluginVM are never found by the Find
        /// methods built on this.
        /// </summary>
        private IEnumerable<PluginVM> AllPluginVMs()
        {
            foreach (PluginCategoryVM categoryVM in PluginCategoryVMList)
            {
                foreach (PluginVM pluginVM in categoryVM.Children.OfType<PluginVM>())
                {
                    yield return pluginVM;
                    foreach (PluginVM childVM in pluginVM.Children.OfType<PluginVM>())
                        yield return childVM;
                }
            }
        }

        private PluginVM FindPluginVM(IPlugin plugin)
        {
            // Matches by reference, so only the same instance is found.
            return AllPluginVMs().FirstOrDefault(vm => vm.Plugin == plugin);
        }

        public PluginVM FindPluginVM(string pluginTypeFullName)
        {
            // With two plug-ins of the same type, the one earlier in tree order wins.
            return AllPluginVMs().FirstOrDefault(vm => vm.Plugin.GetType().FullName == pluginTypeFullName);
        }

        public PluginVM FindPluginVM(PluginCategoryEnum pluginCategoryType, string pluginTypeFullName)
        {
            return AllPluginVMs().FirstOrDefault(vm => vm.Plugin.CategoryType == pluginCategoryType && vm.Plugin.GetType().FullName == pluginTypeFullName);
        }

        public IPluginTreeItem FindPluginTreeItem(PluginCategoryEnum pluginCategoryType, string pluginTypeFullName)
        {
            return FindPluginVM(pluginCategoryType, pluginTypeFullName);
        }

        private IEnumerable<DeviceHostVM> DeviceHostVMs()
        {
            return AllPluginVMs().OfType<DeviceHostVM>();
        }

        public DeviceHostVM FindDeviceHostVM(IDeviceHelper deviceHelper)
        {
            return DeviceHostVMs().FirstOrDefault(vm => vm.DeviceHost != null && vm.DeviceHost.DeviceHelper == deviceHelper);
        }

        public DeviceHostVM FindDiscDeviceHostVM(string driveLetter)
        {
            return DeviceHostVMs().FirstOrDefault(vm => vm.Plugin is IDiscHost && ((IDiscHost)vm.Plugin).DriveLetter == driveLetter);
        }

        /// <summary>
        /// Device hosts in the tree, the device connection guide included.
        /// </summary>
        public int GetDeviceHostVMCount()
        {
            // Counts device and disc host entries whose DeviceHost is not null.
            return DeviceHostVMs().Count(vm => vm.DeviceHost != null);
        }

        public IPlugin GetDeviceConnectionGuidePlugin()
        {
            // The guide is the device host that has no DeviceHelper.
            DeviceHostVM guide = DeviceHostVMs().FirstOrDefault(vm => vm.DeviceHost != null && vm.DeviceHost.DeviceHelper == null);
            return guide != null ? guide.Plugin : null;
        }

        private PluginCategoryVM GetCategoryVM(IPlugin plugin)
        {
            // Each category type has at most one view model, named after the first plug-in that
            // brought it.
            PluginCategoryVM categoryVM = PluginCategoryVMList.FirstOrDefault(vm => vm.CategoryType == plugin.CategoryType);
            if (categoryVM != null)
                return categoryVM;

            PluginCategory category = new PluginCategory(plugin.PluginCategoryName, plugin.CategoryType);
            categoryVM = new PluginCategoryVM(category, this);
            int index = 0;
            // Example: with categories of types 1, 2 and 5, a new type 3 passes 1 and 2, stops at
            // 5 and takes index 2 in both lists.
            while (index < _pluginCategoryList.Count && _pluginCategoryList[index].Type < category.Type)
                index++;
            _pluginCategoryList.Insert(index, category);
            PluginCategoryVMList.Insert(index, categoryVM);
            return categoryVM;
        }

        public void AddPlugin(IPlugin plugin)
        {
            PluginCategoryVM categoryVM = GetCategoryVM(plugin);
            // Device and disc hosts get a DeviceHostVM so the device lookups can find them.
            if (plugin is IDeviceHost || plugin is IDiscHost)
                categoryVM.AddChildren(new DeviceHostVM(plugin, categoryVM));
            else
                categoryVM.AddChildren(new PluginVM(plugin, categoryVM));
        }

        /// <summary>
        /// A device plug-in goes under the device host of its device.
        /// </summary>
        public void AddDevicePlugin(IDevicePlugin devicePlugin)
        {
            // A device plug-in whose host is not in the tree is dropped without notice.
            DeviceHostVM hostVM = DeviceHostVMs().FirstOrDefault(vm => vm.Plugin == devicePlugin.DeviceHost);
            if (hostVM != null)
                hostVM.AddDevicePlugin(devicePlugin);
        }

        public void RemovePlugin(IPlugin plugin)
        {
            PluginVM pluginVM = FindPluginVM(plugin);
            if (pluginVM == null)
                return;
            PluginCategoryVM categoryVM = pluginVM.Parent as PluginCategoryVM;
            // A nested plug-in is only taken from its parent, and its category stays.
            if (categoryVM == null)
            {
                pluginVM.Parent.RemoveChildren(pluginVM);
                return;
            }
            categoryVM.RemoveChildren(pluginVM);
            // When its last child goes, the category leaves both lists, so they stay aligned.
            if (categoryVM.Children.Count == 0)
            {
                _pluginCategoryList.Remove(categoryVM._pluginCategory);
                PluginCategoryVMList.Remove(categoryVM);
            }
        }

        /// <summary>
        /// The dummy entry (its type name holds dummyName) of the plug-in's category gives way
        /// to the plug-in.
        /// </summary>
        public void RemoveDummyPlugin(IPlugin plugin, string dummyName)
        {
            // The match uses ToString and is limited to the plug-in's own category; only the first
            // match is removed, and the plug-in is added even when none is found.
            PluginVM dummyVM = AllPluginVMs().FirstOrDefault(vm => vm.Plugin.CategoryType == plugin.CategoryType && vm.Plugin.ToString().Contains(dummyName));
            if (dummyVM != null)
                RemovePlugin(dummyVM.Plugin);
            AddPlugin(plugin);
        }

        public void DisposeAllPlugin()
        {
            // Works on the PluginList of each category; the view models are left as they are.
            foreach (PluginCategory category in _pluginCategoryList)
            {
                foreach (IPlugin plugin in category.PluginList)
                    plugin.Dispose();
            }
        }

        public bool IsReadyToClose()
        {
            // All is true for an empty tree, and the check stops at the first plug-in that is not
            // ready.
            return _pluginCategoryList.All(category => category.PluginList.All(plugin => plugin.IsReadyToClose()));
        }

        public void GotoPlugin(IPlugin toPlugin)
        {
            PluginVM pluginVM = FindPluginVM(toPlugin);
            if (pluginVM == null)
                return;
            // The parent is expanded first so the selected item can be seen.
            if (pluginVM.Parent != null)
                pluginVM.Parent.IsExpanded = true;
            pluginVM.IsSelected = true;
        }

        public void GotoPluginNotExpanded(IPlugin toPlugin)
        {
            // Selects the plug-in without expanding its parent.
            PluginVM pluginVM = FindPluginVM(toPlugin);
            if (pluginVM != null)
                pluginVM.IsSelected = true;
        }

        public void LiteForGotoPlugin(IPlugin toPlugin)
        {
            // Same as GotoPlugin.
            GotoPlugin(toPlugin);
        }

        public void GotoDevicePlugin(IDeviceInfo Info)
        {
            // Compares the device by reference; the connection guide is skipped because it has no
            // DeviceHelper.
            DeviceHostVM hostVM = DeviceHostVMs().FirstOrDefault(vm => vm.DeviceHost != null && vm.DeviceHost.DeviceHelper != null && vm.DeviceHost.DeviceHelper.Device == Info);
            if (hostVM != null)
                GotoPlugin(hostVM.Plugin);
        }

        public IPluginTreeItem GetPluginPlaylistVM(IPlugin plugin, string playlistName)
        {
            PluginVM pluginVM = FindPluginVM(plugin);
            if (pluginVM == null)
                return null;
            // Only direct children are searched, and the name must match exactly, case included.
            return pluginVM.Children.OfType<PluginPlaylistVM>().FirstOrDefault(vm => vm.PluginPlaylist.Name == playlistName);
        }

        public void SelectPlaylist(IPlugin plugin, string playlistName)
        {
            PluginPlaylistVM playlistVM = GetPluginPlaylistVM(plugin, playlistName) as PluginPlaylistVM;
            if (playlistVM == null)
                return;
            // The playlist's parent is expanded so the selected playlist can be seen.
            playlistVM.Parent.IsExpanded = true;
            playlistVM.IsSelected = true;
        }

        /// <summary>
        /// The first plug-in of the first category is shown.
        /// </summary>
        public void ExpandDefaultPlugin()
        {
            // The first entry in walk order is the first child of the first category; an empty
            // tree selects nothing.
            PluginVM first = AllPluginVMs().FirstOrDefault();
            if (first != null)
                GotoPlugin(first.Plugin);
        }

        public void ExpandDevicePlugin()
        {
            // Every device host is expanded, the connection guide included.
            foreach (DeviceHostVM hostVM in DeviceHostVMs())
                hostVM.IsExpanded = true;
        }

        public void ExpandPlugin(IDeviceHost deviceHost)
        {
            // Matches the host by reference.
            PluginVM pluginVM = FindPluginVM(deviceHost);
            if (pluginVM != null)
                pluginVM.IsExpanded = true;
        }

        public void ExpandPluginCategory(PluginCategoryEnum categoryType, IPlugin plugin)
        {
            PluginCategoryVM categoryVM = PluginCategoryVMList.FirstOrDefault(vm => vm.CategoryType == categoryType);
            // A missing category is skipped, but the plug-in is still selected and its own parent
            // expanded.
            if (categoryVM != null)
                categoryVM.IsExpanded = true;
            GotoPlugin(plugin);
        }
    }
}
