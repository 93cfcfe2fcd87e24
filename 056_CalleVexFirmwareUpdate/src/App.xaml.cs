using System;
using System.Windows;

namespace CalleVex.FirmwareUpdate
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private static System.Threading.Mutex singleMutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            string mutexName = "MSFirmwareUpdate(8E0296DE-53D2-4c8b-ADB0-D1C442846F76)"; //custom unique

            try
            {
                singleMutex = new System.Threading.Mutex(false, mutexName);

                // A zero timeout tests ownership without blocking; failing means another instance
                // holds the mutex.
                if (!singleMutex.WaitOne(0, false))
                {
                    //already running
                    Application.Current.Shutdown();
                    return;
                }
            }
            catch (Exception)
            {
            }

            // With no argument the window opens for device index 0; a non-numeric argument makes
            // Parse throw.
            int idx = 0;

            if (e.Args.Length > 0)
            {
                idx = Int32.Parse(e.Args[0].ToString());
            }

            // This window is created and shown only when no other instance holds the mutex.
            FirmwareUpdateMainWindow fwuw = new FirmwareUpdateMainWindow(idx);
            fwuw.Show();

            base.OnStartup(e);
        }
    }
}
