/*
 * Shows modal ClosePopupWindow dialogs with one of three button layouts on the UI thread and
 * returns the user's answer. Each call blocks until its dialog closes. All three methods share one
 * suppression flag: while it is set they return false without showing anything, and only
 * ResetNoMorePopup clears it.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using CalleVex.Common;
using CalleVex.Common.Resources;

namespace CalleVex.FirmwareUpdate
{
    public static class ErrorMessage
    {
        /// <summary>
        /// Set only by PopUp; once true, every popup method returns false at once until
        /// ResetNoMorePopup runs.
        /// </summary>
        private static bool _noMorePopup;

        private delegate void NoArgFunc();
        /// <summary>
        /// The flag is stored before the dialog opens, so a call with noMorePopup true still shows
        /// its own message and suppresses only the calls after it.
        /// </summary>
        public static bool PopUp(string desc, bool noMorePopup)
        {
            if(_noMorePopup)
            {
                return false;
            }
            bool ret = true;
            _noMorePopup = noMorePopup;
            ClosePopupWindow Wind = null;
            // Dispatcher.Invoke is synchronous, so a caller on a worker thread waits here until
            // the dialog closes, and ret holds the dialog result when it is returned.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                (Action)(() =>
                {
                    Wind = new ClosePopupWindow("", desc, ButtonState.Confirm);
                    Wind.Topmost = true;
                    ret = Wind.ShowDialog().Value;
                }));

            return ret;

        }

        public static bool PopUpYesNo(string desc)
        {
            if (_noMorePopup)
            {
                return false;
            }
            bool ret = true;
            ClosePopupWindow Wind = null;
            // Same UI-thread dispatch as PopUp, but this method never changes the suppression
            // flag.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                (Action)(() =>
                {
                    Wind = new ClosePopupWindow("", desc, ButtonState.YesOrNo);
                    Wind.Topmost = true;
                    ret = Wind.ShowDialog().Value;
                }));

            return ret;

        }

        public static bool PopUpConfirmCancel(string desc)
        {
            if (_noMorePopup)
            {
                return false;
            }
            bool ret = true;
            ClosePopupWindow Wind = null;
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                (Action)(() =>
                {
                    Wind = new ClosePopupWindow("", desc, ButtonState.ConfirmAndCancel);
                    Wind.Topmost = true;
                    ret = Wind.ShowDialog().Value;
                }));

            return ret;
        }

        /// <summary>
        /// Re-enables popups after an earlier PopUp call with noMorePopup true.
        /// </summary>
        public static void ResetNoMorePopup()
        {
            _noMorePopup = false;
        }
    }
}
