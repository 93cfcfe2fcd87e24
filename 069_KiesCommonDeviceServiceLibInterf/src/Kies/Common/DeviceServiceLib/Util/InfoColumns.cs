/*
 * An empty class with no members.
 */
using Kies.Interface.DeviceDataService;
using System.Windows;

namespace Kies.Common.DeviceServiceLib.Util
{
    public class InfoColumns
    {
    }
}
