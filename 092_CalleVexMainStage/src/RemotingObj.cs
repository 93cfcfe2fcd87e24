/*
 * Exposes SendAStoreEvent on a MarshalByRefObject so that calls arriving through .NET Remoting act
 * on this live instance. The call is marshalled onto the UI thread, where it reads the type and id
 * values from a per-user registry key. If the AStore widget is already popped up, it clears those
 * values and forwards the nation code, type and id to that widget as an event. Otherwise it just
 * pops the widget up.
 */
using System;
using System.Security;
using System.Runtime.Remoting.Channels;
using System.Windows;
using System.Security.AccessControl;
using System.Security.Principal;
using CalleVex.UI.Controls;
using CalleVex.Common.Util;
using CalleVex.UI.Events;

namespace CalleVex.MainStage
{
    class RemotingObj:  MarshalByRefObject
    {
        #region Consts

        private readonly string _ASTORE_REGKEY_NATION = "nation";
        private readonly string _ASTORE_REGKEY_TYPE = "type";
        private readonly string _ASTORE_REGKEY_ID = "id";
        private readonly string _ASTORE_NAMESPACE = "CalleVex.Widget.AStore";
        private readonly string _ASTORE_REGISTRY_MARKETINGWEB = @"HKEY_CURRENT_USER\SOFTWARE\JavaSoft\Prefs\appket\ms";

        #endregion

        public RemotingObj()
        {
        }

        public void SendAStoreEvent(string nationCode)
        {
            // Invoke blocks the remote caller until the UI-thread work has finished.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
                () =>
                    {
                        MainWindow mainWindow = Application.Current.MainWindow as MainWindow;

                        if (mainWindow != null)
                        {
                            string type = string.Empty;
                            string id = string.Empty;
                            // A failed registry read leaves both values empty. A missing key makes
                            // GetValue return null, and a non-string value also becomes null
                            // through the as cast.
                            try
                            {
                                type = Microsoft.Win32.Registry.GetValue(_ASTORE_REGISTRY_MARKETINGWEB, _ASTORE_REGKEY_TYPE, string.Empty) as string;
                                id = Microsoft.Win32.Registry.GetValue(_ASTORE_REGISTRY_MARKETINGWEB, _ASTORE_REGKEY_ID, string.Empty) as string;
                            }
                            catch
                            {
                                type = string.Empty;
                                id = string.Empty;
                            }

                            if (mainWindow.ui_MainFrame.IsWidgetPopup(_ASTORE_NAMESPACE))
                            {
                                // The event arguments capture the values read above before the
                                // registry entries are reset.
                                AStoreMarketingWebEventArgs agrs = new AStoreMarketingWebEventArgs(nationCode, type, id);

                                // Initial value.
                                try
                                {
                                    // Resetting all three values means a later call sees empty
                                    // type and id unless something writes the key again. Failures
                                    // here are ignored so the event is still sent.
                                    Microsoft.Win32.Registry.SetValue(_ASTORE_REGISTRY_MARKETINGWEB, _ASTORE_REGKEY_NATION, string.Empty);
                                    Microsoft.Win32.Registry.SetValue(_ASTORE_REGISTRY_MARKETINGWEB, _ASTORE_REGKEY_TYPE, string.Empty);
                                    Microsoft.Win32.Registry.SetValue(_ASTORE_REGISTRY_MARKETINGWEB, _ASTORE_REGKEY_ID, string.Empty);
                                }
                                catch
                                { 
                                }

                                // Inform to AStore Widget.
                                agrs.Destination = WidgetEventDestination.AStoreWidget;
                                WidgetEventAgent.CallEvent(this, agrs);
                            }
                            else
                            {
                                // On this branch the nation code is not forwarded and the registry
                                // values are left as they are.
                                mainWindow.ui_MainFrame.PopupWidget(_ASTORE_NAMESPACE);
                            }
                        }
                    }));
        }
    }
}
