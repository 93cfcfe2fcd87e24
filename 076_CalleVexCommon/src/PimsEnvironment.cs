/*
 * Builds per-widget folder and file paths under the user's Documents and application data folders.
 * It saves and loads the most recently opened file path through RegistryManager.
 */
using System;
using CalleVex.Common.Util;

namespace CalleVex.Common
{
    [Serializable]
    public class PimsEnvironment
    {
        /// <summary>
        /// These static paths are shared by every instance, and each widget constructor assigns
        /// them again.
        /// </summary>
        public static string _rootPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies";
        public static string _appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies";
        public static string _addedPath = "\\Quavilor\\Kies";
        public string _widgetName;
        public string _widgetDataPath;
        public string _configFilePath;
        public string _recentFilePath;

        public PimsEnvironment()
        {
        }

        public PimsEnvironment(string widgetName)
        {
            // A widget named "Calendar" is stored under "Scheduler", so its data path ends in
            // "\Scheduler". Any other name is used as given.
            _widgetName = widgetName == "Calendar" ? "Scheduler" : widgetName;
            _rootPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies";
            _widgetDataPath = _rootPath + "\\" + _widgetName;
            // For the widget "Memo", this gives <Documents>\<fixed
            // subfolder>\Memo\Configurations.dat.
            _configFilePath = _widgetDataPath + "\\" + "Configurations" + ".dat";
            _appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies";
        }

        public static void Save(PimsEnvironment obj)
        {
            try
            {
                // A null argument is replaced by a default instance, so the registry call receives
                // a null widget name and a null path.
                if (obj == null)
                    obj = new PimsEnvironment();

                RegistryManager.SetLastestOpenedFilePath(obj._widgetName, obj._recentFilePath);
            }
            catch
            {

                System.Diagnostics.Trace.WriteLine("[PimsEnvironment] Save Fail..Exception");


            }
        }

        public static PimsEnvironment Load(PimsEnvironment obj)
        {
            try
            {
                // Load fills in the same object it was given and returns it. If any exception
                // occurs, it returns null instead.
                obj._recentFilePath = RegistryManager.GetLastestOpenedFilePath(obj._widgetName);

                return obj;
            }
            catch (Exception e)
            {
                e.ToString();
                return null;

            }
        }
    }
}
