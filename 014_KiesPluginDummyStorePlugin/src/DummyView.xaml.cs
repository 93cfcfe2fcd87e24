/*
 * Code-behind of the placeholder view. Its download handler asks the bound DummyStorePlugin to
 * download the store for its DllType. It then scans each folder under the relative Plugins
 * directory for XML files whose names contain that type, loads each match through the plugin, and
 * after each one unloads the placeholder's own configuration.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Kies.UI.Controls;

namespace Kies.Plugin.DummyStorePlugin
{
    /// <summary>
    /// View for DummyStorePlugin Plugin.
    /// </summary>
    public partial class DummyView : UserControl
    {
        /// <summary>
        /// Path of the last configuration file that was matched and loaded.
        /// </summary>
        string exstr = "";
        string currnentPlugin = "";
        /// <summary>
        /// Constructor.
        /// </summary>
        public DummyView()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// The scan runs as soon as DownLoadDll returns, whatever it returned, so it sees the XML
        /// files present in Plugins at that moment.
        /// </summary>
        private void DowLoadDll(object sender, RoutedEventArgs e)
        {

            currnentPlugin = (this.DataContext as DummyStorePlugin).DllType;
            (this.DataContext as DummyStorePlugin).DownLoadDll(currnentPlugin);

            // The relative Plugins path resolves against the current working directory, and
            // GetDirectories lists only its direct subfolders.
            DirectoryInfo info = new DirectoryInfo(@"Plugins");
            string[] plugindir = Directory.GetDirectories(info.FullName);
            foreach (string dir in plugindir)
            {
                if (dir.ToLower().Contains(currnentPlugin))
                {
                    string[] filenames = Directory.GetFiles(dir, "*.dll");

                }
                string[] pfilenames = Directory.GetFiles(dir, "*.xml");
                foreach (string filename in pfilenames)
                {
                    // The type match is case-insensitive, while the "DummyStorePlugin" exclusion
                    // is case-sensitive and keeps the placeholder's own file from being loaded.
                    if (filename.ToLower().Contains(currnentPlugin.ToLower()) && !filename.Contains("DummyStorePlugin"))
                    {
                        exstr = filename;
                        (this.DataContext as DummyStorePlugin).LoadPluginConfiguration(filename);
                        UnloadPlugin();
                    }
                    else if (currnentPlugin == "AppStore" && filename.ToLower().Contains("astore"))
                    {
                        exstr = filename;
                        (this.DataContext as DummyStorePlugin).LoadPluginConfiguration(filename);
                        UnloadPlugin();
                    }
                }
            }



        }

        /// <summary>
        /// Searches every subfolder of Plugins for XML files whose names contain "DummyStorePlugin"
        /// and asks the host to unload that dummy configuration for this plugin's name and type; it
        /// runs once for each configuration file matched above.
        /// </summary>
        private void UnloadPlugin()
        {
            DirectoryInfo info = new DirectoryInfo(@"Plugins");
            string[] plugindir = Directory.GetDirectories(info.FullName);
            foreach (string dir in plugindir)
            {
                if (dir.Contains("DummyStorePlugin"))
                {
                    string[] filenames = Directory.GetFiles(dir, "*.dll");

                }
                string[] pfilenames = Directory.GetFiles(dir, "*.xml");
                foreach (string filename in pfilenames)
                {
                    if (filename.Contains("DummyStorePlugin"))
                    {
                        (this.DataContext as DummyStorePlugin).UnLoadDummyPluginConfiguration(filename, (this.DataContext as DummyStorePlugin).PluginName, (this.DataContext as DummyStorePlugin).DllType);
                    }
                }
            }
        }

    }

}
