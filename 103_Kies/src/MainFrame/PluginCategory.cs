using System.Collections.Generic;
using Kies.Interface.Framework;

namespace Kies.MainFrame
{
    /// <summary>
    /// One category of the plug-in tree: its name, its kind and its plug-ins in tree order.
    /// </summary>
    public class PluginCategory
    {
        public PluginCategory(string name, PluginCategoryEnum type)
        {
            Name = name;
            Type = type;
            PluginList = new List<IPlugin>();
        }

        public string Name { get; private set; }
        public PluginCategoryEnum Type { get; private set; }
        public List<IPlugin> PluginList { get; private set; }
    }
}
