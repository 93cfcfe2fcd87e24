using System.Windows;
using Kies.MVVM;
using DeviceHost.Popup;
using DeviceHost.Popup;
using Kies.Interface;
using Microsoft.Win32;
using System.Windows.Threading;

namespace DeviceHost.Pims.Test
{
}
