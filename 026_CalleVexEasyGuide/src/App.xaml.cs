/*
 * Starts the help application as a single instance. A named mutex stops a second launch from
 * opening another window. Command-line arguments, or the registry culture when there are none,
 * supply the language, region and widget namespace passed to the main window.
 */
using System;
using System.Windows;
using CalleVex.Common.Util;

namespace CalleVex.EasyGuide
{
    /// <summary>
    /// App.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class App : System.Windows.Application
    {
        private static System.Threading.Mutex mutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            string managedMutexName = "MSEasyGuide(D9DF87E9-7302-440e-9500-0B2246CFF7FA)";

            try
            {
                mutex = new System.Threading.Mutex(false, managedMutexName);

                // A zero timeout makes WaitOne return at once. False means another process already
                // owns the mutex, so this launch shuts down before any window is created.
                if (!mutex.WaitOne(0, false))
                {
                    this.Shutdown();
                    return;
                }
            }
            catch (Exception)
            {
            }

            string widgetNamespace=string.Empty;
            string language=string.Empty;
            string region=string.Empty;

            if (e.Args.Length > 0)
            {
                language = e.Args[0].ToString();
                if (e.Args.Length > 1)
                    region = e.Args[1].ToString();
                if(e.Args.Length>2)
                    widgetNamespace=e.Args[2].ToString();
            }
            else
            {
                // With no arguments only the language is set, from the first two characters of the
                // registry culture ("en-US" gives "en"), and region and namespace stay empty.
                language = RegistryManager.LanguageCulture.Substring(0, 2);
            }

            var activationWindow = new EasyGuideMainWindow(language, region, widgetNamespace);
            activationWindow.Show();

            base.OnStartup(e);
        }
    }
}
