using Kies.Interface.Framework;

namespace Kies.MainFrame
{
    /// <summary>
    /// A device host (a connected device, a disc or the device connection guide) in the tree;
    /// the plug-ins of its device are its children.
    /// </summary>
    public class DeviceHostVM : PluginVM
    {
        public DeviceHostVM(IPlugin deviceHost, PluginTreeItemVM parent)
            : base(deviceHost, parent)
        {
        }

        public IDeviceHost DeviceHost { get { return Plugin as IDeviceHost; } }

        public void AddDevicePlugin(IDevicePlugin devicePlugin)
        {
            int index = 0;
            foreach (PluginTreeItemVM child in Children)
            {
                PluginVM pluginVM = child as PluginVM;
                if (pluginVM != null && devicePlugin.OrderInCategory < pluginVM.Plugin.OrderInCategory)
                    break;
                index++;
            }
            Children.Insert(index, new PluginVM(devicePlugin, this));
        }
    }
}
