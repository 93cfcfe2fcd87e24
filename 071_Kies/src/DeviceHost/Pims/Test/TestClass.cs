using System.Windows;
using Kies.MVVM;
using Kies.MVVM.Commands;
using Kies.MVVM.ViewModelInterface;
using Dispatcher = Kies.MVVM.Util.Dispatcher;
using DeviceHost.Popup;
using Kies.PIMSManager;
using Kies.PIMS;
using DeviceHost.Popup;
using Wintegrationlib;
using Kies.SCodeTypes;
using Kies.Interface.Pims;
using Kies.Interface;
using Kies.Log;
using Microsoft.Win32;
using System.Windows.Threading;

namespace DeviceHost.Pims.Test
{
}
