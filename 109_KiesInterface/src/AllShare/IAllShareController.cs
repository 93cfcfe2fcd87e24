/*
 * A disposable plug-in with property-change notification that exposes its plug-in info and a
 * device ID.
 */
using System;
using System.ComponentModel;
using Kies.Interface.Framework;

namespace Kies.Interface.AllShare
{
    public interface IAllShareController : IPlugin, INotifyPropertyChanged, IDisposable
    {
        IPluginInfo PluginInfo { get; set; }

        string DeviceID { get;}
    }
}
