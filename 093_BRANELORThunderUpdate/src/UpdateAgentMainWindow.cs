/*
 * Declares three delegate shapes in this namespace: one with no arguments, one taking a string,
 * and one taking a string and a bool.
 */
using System.Windows;
using System.Security.Cryptography;
using System.Windows.Interop;

namespace BRANELOR.Thunder.Update
{
    internal delegate void DispatcherDelegate();

    internal delegate void DispatcherDelegateEx(string msg);

    internal delegate void DispatcherDelegateEx2(string msg, bool isTrue);

   
}
