/*
 * Describes a device job for converting a file. ParentJob links it back to an IFileJob_, which in
 * turn holds it as SubJob. It also carries a task provider through create, register and deregister
 * calls.
 */
using System.Collections.Generic;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;

namespace Kies.Common.DeviceServiceLib.Interface.FileService
{
    public interface IConvertJob : IDeviceJob
    {
        bool JobEnded { get; set;}
        IFileJob_ ParentJob { get; set; }
        List<object> ParameterList { get; }

        string ConvertedPath { get; set; }

        void CreateProvider(IPluginHost pluginHost);


        void RegistConvertProvider();
        void DeRegistConvertProvider();
        ITaskProvider ConvertProvider { get; set; }
    }
}
