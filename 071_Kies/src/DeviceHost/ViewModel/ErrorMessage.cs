/*
 * Shows a modal message box on the UI thread and turns the user's answer into a bool for callers
 * on any thread. Each method goes through the application dispatcher with Dispatcher.Invoke, which
 * waits until the delegate has finished, so the local result is assigned before it is returned.
 * All three methods use the main window as owner and the same localized caption.
 */
using Kies.UI.Dialogs;
using System;
using System.Windows;
using System.Windows.Threading;

namespace DeviceHost.ViewModel
{
    public static class ErrorMessage
    {
        private delegate void NoArgFunc();

        public static bool PopUp(string desc)
        {
            // Starts as true and is overwritten inside the dispatched delegate. With an OK-only
            // box, true means OK and false means any other result KiesMessageBox returns.
            bool ret = true;

            Application.Current.Dispatcher.Invoke(
                DispatcherPriority.Normal,
                new Action(
                delegate
                {
                    MessageBoxResult result = KiesMessageBox.Show(Application.Current.MainWindow, desc, Kies.Locale.Resources.Res.MSG_AnnouncePopup, MessageBoxButton.OK);
                    if (result == MessageBoxResult.OK)
                    {
                        ret = true;
                        return;
                    }
                    else
                    {
                        ret = false;
                        return;
                    }
                }
            ));

            return ret;
        }
        public static bool PopUpYesNo(string desc)
        {
            // Only Yes gives true; No and any other result give false.
            bool ret = true;

            Application.Current.Dispatcher.Invoke(
                DispatcherPriority.Normal,
                new Action(
                delegate
                {
                    MessageBoxResult result = KiesMessageBox.Show(Application.Current.MainWindow, desc, Kies.Locale.Resources.Res.MSG_AnnouncePopup, MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        ret = true;
                        return;
                    }
                    else
                    {
                        ret = false;
                        return;
                    }
                }
            ));

            return ret;
        }

        public static bool PopUpConfirmCancel(string desc)
        {
            // The box offers Yes, No and Cancel, but only Yes yields true, so callers cannot tell
            // No from Cancel.
            bool ret = true;

            Application.Current.Dispatcher.Invoke(
                DispatcherPriority.Normal,
                new Action(
                delegate
                {
                    MessageBoxResult result = KiesMessageBox.Show(Application.Current.MainWindow, desc, Kies.Locale.Resources.Res.MSG_AnnouncePopup, MessageBoxButton.YesNoCancel);
                    if (result == MessageBoxResult.Yes)
                    {
                        ret = true;
                    }
                    else
                    {
                        ret = false;
                    }
                }
            ));

            return ret;
        }
    }

}
