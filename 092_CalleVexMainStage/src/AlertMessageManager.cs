/*
 * Shows short alert windows stacked upward from the bottom-right corner of the working area of the
 * screen that holds the main window. Each new alert takes the lowest slot whose Top no open alert
 * uses. Open alerts are kept in a list and removed when they close, so later alerts reuse the
 * freed slots.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

using CalleVex.Common.Util;
using CalleVex.Common.Resources;

using System.Windows.Forms;
using System.Drawing;

namespace CalleVex.MainStage
{
    public class AlertMessageManager
    {
        /// <summary>
        /// Alerts that are open now. PopupAlertMessage adds to it and Window_Closed removes from
        /// it, and it is the only record of which slots are taken.
        /// </summary>
        private List<AlertWindow> _popupedAlertWindow = new List<AlertWindow>();

        public AlertMessageManager()
        {
        }

        public void PopupAlertMessage(string message)
        {
            AlertWindow win = new AlertWindow();

            Window mainWindow = System.Windows.Application.Current.MainWindow;
            Rectangle rect = new Rectangle((int)mainWindow.Left, (int)mainWindow.Top, (int)mainWindow.Width, (int)mainWindow.Height);
            // Screen.GetWorkingArea returns the working area of the display the main window is on,
            // so alerts follow the main window across monitors.
            rect = Screen.GetWorkingArea(rect);

            bool isSetPostion = false;
            // Slot index counted from the bottom: slot n puts the window's top n heights above the
            // working-area bottom. With bottom 1040 and height 100, slot 1 gives Top 940 and slot
            // 2 gives 840.
            int distance = 1;

            while (!isSetPostion)
            {
                win.Left = rect.Right - win.Width;
                win.Top = rect.Bottom - win.Height * distance;

                bool isOverlap = false;

                foreach (AlertWindow popupedWindow in this._popupedAlertWindow)
                {
                    if (popupedWindow.Top == win.Top)
                    {
                        isOverlap = true;
                        break;
                    }
                }

                if (!isOverlap)
                {
                    isSetPostion = true;
                }
                else
                {
                    distance++;
                }
            }

            // The Closed handler frees this slot.
            win.Closed += new EventHandler(Window_Closed);
            win.ui_tbkMessage.Text = message;
            win.Popup(3000);
            _popupedAlertWindow.Add(win);
        }

        void Window_Closed(object sender, EventArgs args)
        {
            if (sender is AlertWindow)
            {
                _popupedAlertWindow.Remove((AlertWindow)sender);
            }
        }
    }
}
