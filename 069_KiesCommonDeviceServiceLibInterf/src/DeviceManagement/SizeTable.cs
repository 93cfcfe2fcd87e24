/*
 * A mutable pair of int values for width and height.
 */
#region

using System.Windows;

#endregion

namespace Kies.Common.DeviceServiceLib.Interface.DeviceManagement
{
    public class SizeTable
    {
        public int width;
        public int height;
    }
}
