/*
 * Lets the user choose automatic or manual DNS for a connection setting held by the owning
 * Settings object. On load it reads that owner's stored DNS strings to pick a radio button and
 * fill the two address inputs, and the radio Checked handlers enable or disable those inputs. OK
 * validates manual addresses and writes them into the owner's current setting, or writes blank
 * strings for automatic DNS, then closes the enclosing SubFrame. Cancel only closes it.
 * _MainWindow must be assigned before the control loads.
 */
#region Usings

using System;
using System.Diagnostics;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

#endregion Usings

namespace CalleVex.Widget.InternetConnector
{
    public partial class AdvancedSetting : UserControl
    {
        public SubFrame SubFrameInstance
        {
            set;
            get;
        }
        /// <summary>
        /// Owner whose _currentSetting receives the DNS choice. Loaded and OK dereference it
        /// without a null check, so it must be set before either runs.
        /// </summary>
        public Settings _MainWindow;
       
        public AdvancedSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Walks up the visual tree to the hosting SubFrame and closes it. Any exception, including
        /// one raised when no SubFrame is found, is only traced and leaves the control open.
        /// </summary>
        private void CloseWindow()
        {
            try
            {
                SubFrame sf = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
                sf.Close();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message + e.StackTrace);
            }
        }

        private bool ValidateIPAddress(string ip) // returns true if valid
        {
            bool result = false;
            try
            {

                string[] splitValues = ip.Split('.');
                if (splitValues[0] != null && splitValues[1] != null
                   && splitValues[2] != null
                   && splitValues[3] != null)
                {
                    int p1 = int.Parse(splitValues[0]);
                    int p2 = int.Parse(splitValues[1]);
                    int p3 = int.Parse(splitValues[2]);
                    int p4 = int.Parse(splitValues[3]);
                    if (p1 > 0 && p1 < 256 &&
                        p2 >= 0 && p2 < 256 &&
                        p3 >= 0 && p3 < 256 &&
                        p4 >= 0 && p4 < 256)
                        result = true;
                }
                else result = false;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message + e.StackTrace);
                result = false;
                return result;
            }

            return result;
        }


        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (ui_rdManualDNS.IsChecked == true)
            {
                string ppp = ui_ipPrim.ToString();
                string sss = ui_ipSecond.ToString();
                if (ppp.Length > 6 && sss.Length > 6)
                {
                    bool isValid = ValidateIPAddress(ppp);
                    bool isValid2 = ValidateIPAddress(sss);
                    if (isValid == true && isValid2 != false)
                    {
                        if (_MainWindow._currentSetting != null)
                        {
                            _MainWindow._currentSetting.FirstDNS = ppp;
                            _MainWindow._currentSetting.SecondDNS = sss;
                        }
                    }
                    else
                    {
                        // Invalid input shows a message and returns before CloseWindow, so the
                        // dialog stays open for correction.
                        MessageBoxPopupSayOk(TypedMessagePanel.MessageType.NORMAL, Res.ICW_MSG_INVALID_IP);
                        return;
                    }
                }
                else
                {
                    MessageBoxPopupSayOk(TypedMessagePanel.MessageType.NORMAL, Res.ICW_MSG_INVALID_IP);
                    return;
                }
            }
            else
            {
                // Automatic DNS is stored as empty strings in both fields.
                if (_MainWindow._currentSetting != null)
                {
                    _MainWindow._currentSetting.FirstDNS = "";
                    _MainWindow._currentSetting.SecondDNS = "";
                }
            }
            this.CloseWindow();
        }

         private void MessageBoxPopupSayOk(TypedMessagePanel.MessageType msgType, string msg)
        {
            WidgetEventAgent.MessageBoxPopup(this, msgType, msg,
                Res.CDR_MainTitle, MessageBoxOption.OK);

        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.CloseWindow();
        }

        private void ui_rdAutoDNS_Checked(object sender, RoutedEventArgs e)
        {
            ui_ipPrim.IsEnabled = false;
            ui_ipSecond.IsEnabled = false;
        }

        private void ui_rdManualDNS_Checked(object sender, RoutedEventArgs e)
        {
            ui_ipPrim.IsEnabled = true;
            ui_ipSecond.IsEnabled = true;
        }
           

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Manual mode is assumed when both stored DNS strings are longer than six characters.
            // Checking a radio button fires its Checked handler, which decides whether the inputs
            // are enabled.
            if (_MainWindow._primaryDNS.Length > 6 && _MainWindow._secondaryDNS.Length > 6)
            {
                ui_rdManualDNS.IsChecked = true;
                if (_MainWindow._currentSetting !=null)
                {
                    ui_ipPrim.SetIPFromFormatted(_MainWindow._currentSetting.FirstDNS);
                    ui_ipSecond.SetIPFromFormatted(_MainWindow._currentSetting.SecondDNS);
                }

            }
            else
                ui_rdAutoDNS.IsChecked = true;

        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
           
        }
    }
}
