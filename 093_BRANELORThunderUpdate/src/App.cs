/*
 * Runs the WPF app as a single instance and opens the main window. It tries to take a named mutex
 * without waiting, and shuts down if another process already holds it. Otherwise it passes the
 * first command-line argument, if there is one, to the main window as a brand string and shows
 * that window.
 */
using System;
using System.Threading;
using System.Windows;

namespace BRANELOR.Thunder.Update
{
    public class App : Application
    {
        private static Mutex _mutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            string _mutexName = "MSUpdateAgent(9d8fab45-0c11-4995-a8bd-8736cd413370)";
            try
            {
                // The static field keeps the mutex referenced for the life of the process; with
                // initiallyOwned false, ownership comes only from the WaitOne call below.
                _mutex = new Mutex(false, _mutexName);
                if (!_mutex.WaitOne(0, false))
                {
                    Shutdown();
                    return;
                }
            }
            catch (Exception ex)
            {
            }

            string appBrand="";
            try
            {
                // With no arguments, indexing e.Args throws, and the empty catch leaves appBrand
                // as it was initialized.
                if (e.Args[0] != null)
                {
                    appBrand = e.Args[0];
                }
            }
            catch (Exception ex)
            {
                  
            }
            UpdateAgentMainWindow phone = new UpdateAgentMainWindow(appBrand);
            phone.Show();
            base.OnStartup(e);
        }

        [STAThread]
        [System.Diagnostics.DebuggerNonUserCode()]
        public static void Main()
        {
            App app = new App();
            app.Run();
        }

    }
}
