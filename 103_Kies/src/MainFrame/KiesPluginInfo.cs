/*
 * Describes one plug-in and lazily turns that description into a loaded assembly and a Type.
 * PluginType first checks the plug-in name against types compiled into this program and only
 * otherwise goes through PluginAssembly, which loads DllName from RegistryManager.WorkingFolder.
 * Both getters cache what they find in a private field, so each load or lookup happens at most
 * once after it succeeds. Plugin, UpdateFullURL and UpdateDesc are runtime values left out of XML
 * serialization.
 */
using Kies.Common.Util;
using Kies.Interface;
using Kies.Interface.Framework;
using Kies.UI.Util;
using System;
using System.Reflection;
using System.Xml.Serialization;

namespace Kies.MainFrame
{
    public class KiesPluginInfo : IPluginInfo, ICloneable
    {
        public string PluginVersion { get; set; }
        public string SDKVersion { get; set; }
        public string DllName { get; set; }
        public string PluginName { get; set; }
        public PluginCategoryEnum CategoryType { get; set; }
        public DeviceServiceEnum DeviceServiceType { get; set; }
        public int OrderInCategory { get; set; }
        public string ServerURL { get; set; }

        /// <summary>
        /// Cache for PluginAssembly; it stays null until a load succeeds.
        /// </summary>
        private Assembly _PluginAssembly = null;
        public Assembly PluginAssembly
        {
            get
            {
                if (_PluginAssembly == null)
                {
                    try
                    {
                        // Substring(1) drops DllName's first character before it is appended to
                        // the working folder; a null DllName throws here and is caught below.
                        string pluginFilePath = RegistryManager.WorkingFolder + DllName.Substring(1);
                        _PluginAssembly = Assembly.LoadFrom(pluginFilePath);
                    }
                    catch (Exception ex)
                    {
                        // Any load failure is absorbed, so the getter returns null and the next
                        // read tries the load again.
                        ex.Message.ToString();
                    }
                }
                return _PluginAssembly;
            }
        }

        public PluginTypeEnum PluginTypeEnum { get; set; }
        /// <summary>
        /// Cache for PluginType, filled either by the switch below or by the assembly lookup.
        /// </summary>
        private Type _PluginType=null;
        public Type PluginType {

            get
            {
                // A null result is not cached, so a failed resolution is attempted again on every
                // read.
                if (_PluginType == null)
                {
                    try
                    {
                        // Names listed here resolve to types compiled into this program and never
                        // touch the plugin file; only names not listed fall through to loading
                        // DllName (so do the BAT, story album, podcast, video and device photo,
                        // video and podcast plug-ins, which this program's parts don't hold).
                        switch (PluginName)
                        {
                            case "Kies.Plugin.MusicManager.MusicManager":
                                {
                                    _PluginType = typeof(Kies.Plugin.MusicManager.MusicManager);
                                    break;
                                }
                            case "Kies.Plugin.Phonebook.PhonebookPlugin":
                                {
                                    _PluginType = typeof(Kies.Plugin.Phonebook.PhonebookPlugin);
                                    break;
                                }
                            case "Kies.Plugin.PhotoManager.PhotoManager":
                                {
                                    _PluginType = typeof(Kies.Plugin.PhotoManager.PhotoManager);
                                    break;
                                }

                            case "Kies.Plugin.DeviceHost.DeviceHost":
                                {
                                    _PluginType = typeof(Kies.Plugin.DeviceHost.DeviceHost);
                                    break;
                                }
                            case "Kies.Plugin.DeviceMusic.DeviceMusicPlugin":
                                {
                                    _PluginType = typeof(Kies.Plugin.DeviceMusic.DeviceMusicPlugin);
                                    break;
                                }
                            case "Kies.Plugin.DeviceStoryAlbum.DeviceStoryAlbumPlugin":
                                {
                                    _PluginType = typeof(Kies.Plugin.DeviceStoryAlbum.DeviceStoryAlbumPlugin);
                                    break;
                                }
                            case "Kies.Plugin.DummyStorePlugin.DummyStorePlugin":
                                {
                                    _PluginType = typeof(Kies.Plugin.DummyStorePlugin.DummyStorePlugin);
                                    break;
                                }
                        }



                        // Only names not matched by the switch reach here; Assembly.GetType
                        // returns null for an unknown name, and a null PluginAssembly makes this
                        // throw, which is caught and leaves the type null.
                        if (_PluginType == null)
                        {
                            OBRARENLogger.Log("[Garlania] Assembly Load : " + PluginName);
                            _PluginType = PluginAssembly.GetType(PluginName);
                        }
                            
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                }

                return _PluginType;
            }
        }
        /// <summary>
        /// XmlSerializer neither writes nor reads this property, so a deserialized instance starts
        /// with no plug-in object until one is assigned.
        /// </summary>
        [XmlIgnore]
        public IPlugin Plugin
        {
            get;
            set;
        }

        /// <summary>
        /// Excluded from XML like Plugin, so update details are not kept in the serialized form.
        /// </summary>
        [XmlIgnore]
        public string UpdateFullURL
        {
            get;
            set;
        }

        [XmlIgnore]
        public string UpdateDesc
        {
            get;
            set;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy: the clone shares the same cached Assembly, Type
        /// and Plugin references as the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
