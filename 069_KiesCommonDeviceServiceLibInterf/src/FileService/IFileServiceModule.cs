/*
 * Module contract that takes a WPF Visual to register as its event window.
 */
using System.Windows.Media;

namespace Kies.Common.DeviceServiceLib.Interface.FileService
{
    public interface IFileServiceModule
    {
        void RegisterEventWindow(Visual visual);
    }

}
