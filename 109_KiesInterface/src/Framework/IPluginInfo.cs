/*
 * Describes one plug-in: its version strings, DLL name, category, device service and order within
 * the category, all settable, plus its loaded Assembly and Type, which are get-only. ICloneable
 * means copies come from Clone, which returns object and must be cast back.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Xml.Serialization;

namespace Kies.Interface.Framework
{
    public interface IPluginInfo : ICloneable
    {
        string PluginVersion { get; set; }
        string SDKVersion { get; set; }
        string DllName { get; set; }
        string PluginName { get; set; }
        PluginCategoryEnum CategoryType { get; set; }
        DeviceServiceEnum DeviceServiceType { get; set; }
        int OrderInCategory { get; set; }
        string ServerURL { get; set; }
        Assembly PluginAssembly { get; }
        PluginTypeEnum PluginTypeEnum { get; set; }
        Type PluginType { get; }

        /// <summary>
        /// Plugin, UpdateFullURL and UpdateDesc carry [XmlIgnore], marking them apart from the
        /// other, XML-described members.
        /// </summary>
        [XmlIgnore]
        IPlugin Plugin { get; set; }
        [XmlIgnore]
        string UpdateFullURL { get; set;}
        [XmlIgnore]
        string UpdateDesc { get; set;}
    }
}
