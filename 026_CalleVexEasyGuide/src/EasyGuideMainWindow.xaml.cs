/*
 * Shows the help page in an embedded browser and opens a local IPC remoting channel through which
 * other processes can redirect it. The constructor registers the channel and a singleton
 * RemotableObject service, attaches the window to Cache as an observer, and then navigates to a
 * help URL built from the language, region and optional widget namespace. Notify, the observer
 * callback, loads a given URL on the UI thread and brings the window forward. Closing the window
 * unregisters the channel and shuts down the application.
 */
using System;
using System.Windows;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using System.Globalization;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using System.Collections;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;

namespace CalleVex.EasyGuide
{
    public partial class EasyGuideMainWindow : System.Windows.Window, IObserver
    {
        RemotableObject remotableObject = null;
        IpcChannel channel = null;

        public EasyGuideMainWindow()
        {
        }

        public EasyGuideMainWindow(string language, string region, string widgetNamespace)
        {
            InitializeComponent();

            this.SetResourceCulture();

            //-- Register Service (remote)
            try
            {
                remotableObject = new RemotableObject();

                IDictionary channelProperties = new Hashtable();
                // portName names the IPC pipe that clients open, together with the
                // "RemoteObject.rem" URI registered below.
                channelProperties["portName"] = "localhost:9090";
                using (WindowsIdentity currentIdentity = WindowsIdentity.GetCurrent())
                {
                    // authorizedGroup limits connections to the pipe to the current Windows
                    // account.
                    channelProperties["authorizedGroup"] = currentIdentity.Name;
                }

                BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
                serverProvider.TypeFilterLevel = TypeFilterLevel.Low;

                channel = new IpcChannel(channelProperties, null, serverProvider);
                ChannelServices.RegisterChannel(channel, false);
                // In Singleton mode remoting creates one shared RemotableObject for all clients,
                // separate from the remotableObject field above.
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(RemotableObject), "RemoteObject.rem", WellKnownObjectMode.Singleton);

                Cache.Attach(this);
            }
            catch (Exception ex)
            {
                // Setup failures are only logged, so the help page still loads but the window
                // cannot be redirected remotely.
                OBRARENLogger.Log(string.Format("IpcChannel Create Error: {0}", ex.Message.ToString()));
            }


            string url = string.Empty;

            // The widgetNamespace parameter is appended only when it is non-empty. For example,
            // language "en" and region "" produce "...?lang=en&region=".
            if (widgetNamespace.Length > 0)
                url ="http://help.example/help_115.jsp?lang=" + language + "&region=" + region+"&widgetNamespace="+widgetNamespace;
            else
                url ="http://help.example/help_115.jsp?lang=" + language + "&region=" + region;

            this.Title = Res.CMN_Help;
            this.Width = 960;
            this.Height = 650;

            Uri webUri = new Uri(@url);
            this.ui_wbrSimple.Navigate(webUri);
        }

        public void Notify(string refreshUrl)
        {
            var webUri = new Uri(@refreshUrl);

            // Dispatcher.Invoke runs the navigation on the UI thread whichever thread calls
            // Notify, and it blocks the caller until the navigation finishes.
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
            delegate()
            {
                ui_wbrSimple.Navigate(webUri);

                if (IsActive == false)
                {
                    Activate();
                }
            }));
        }

        private void WbrSimple_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs args)
        {
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            //-- Unregister Service (remote)
            ChannelServices.UnregisterChannel(channel);
            channel = null;

            Close();
            // Ending the application exits the process, which releases the mutex that App holds.
            App.Current.Shutdown();
        }

        private void SetResourceCulture()
        {
            // Resource strings such as the title use the full registry culture, not the language
            // argument.
            Res.Culture = new System.Globalization.CultureInfo(RegistryManager.LanguageCulture);
        }
    }
}
