/*
 * Declares delegate shapes for Dispatcher calls: one with no arguments and three taking a message
 * string, one adding a flag and one adding a count and total count.
 */
using System.Windows.Threading;
using CabLib;
using Kies.Update.Properties;

using Microsoft.Win32;
using System.Security.Principal;

namespace Kies.Update
{
    internal delegate void DispatcherDelegate();
    internal delegate void DispatcherDelegateEx(string msg);
    internal delegate void DispatcherDelegateEx2(string msg, bool isTrue);
    internal delegate void DispatcherDelegateEx3(string msg, int count, int totalCount);
}
