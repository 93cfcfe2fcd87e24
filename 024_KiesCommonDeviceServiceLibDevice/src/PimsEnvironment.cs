/*
 * Keeps per-widget settings for the PIM views and stores the last opened file path of each widget
 * through the registry helper. Static fields give default folders under the user's Documents and
 * roaming AppData folders. IsDebugViewEnabled rereads its registry flag on every access. A caller
 * creates an instance with a widget name, calls Load to fill _recentFilePath from the registry,
 * and later calls Save to write it back.
 */
using System;
using Kies.Common.Util;
using System.Diagnostics;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    [Serializable]
    public class PimsEnvironment
    {
        public static string _rootPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies";
        public static string _appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies";
        public static string _defaultPIMSPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\PIMS";
        public static string _defaultTempFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies\\TempFiles";
        public static string _addedPath = "\\Quavilor\\Kies";
        public static bool IsDebugViewEnabled
        {
            get
            {
                string Value = Kies.Common.Util.RegistryManager.GetValue("\\Debug", "PimsDebugView", "false");
                // Only the exact lowercase string true turns the view on; any other stored value,
                // such as True, counts as off.
                return Value == "true";
            }
        }

        /// <summary>
        /// Also the registry key name for the recent path, so the name given to the constructor
        /// decides which entry Load and Save use.
        /// </summary>
        public string _widgetName; //Phonebook, Scheduler, Memo, Message
        public string _recentFilePath;

        public static Debug_OnTableLoadedHandler _onDataStoreTableLoaded;

        public PimsEnvironment()
        {
        }

        public PimsEnvironment(string widgetName)
        {
            // Calendar is stored as Scheduler, so both names read and write the same registry
            // entry.
            _widgetName = (widgetName =="Calendar" ) ? "Scheduler" : widgetName;
            // Resets the shared static paths, overwriting anything a caller assigned to them after
            // type initialisation.
            _rootPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies";
            _appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies";
        }
        public static void Save(PimsEnvironment obj)
        {
            try
            {
                // A null argument saves a fresh instance, whose widget name and path are both
                // null.
                if (obj == null) obj = new PimsEnvironment();
                RegistryManager.SetLastestOpenedFilePath(obj._widgetName, obj._recentFilePath);
            }
            catch
            {
                // Failures are only traced, never rethrown, so a caller cannot tell whether the
                // path was saved.
                Trace.WriteLine("[PimsEnvironment] Save Fail..Exception");
            }
        }
        public static PimsEnvironment Load(PimsEnvironment obj)
        {        
            try
            {
                // Fills in the given instance and returns that same object.
                obj._recentFilePath = RegistryManager.GetLastestOpenedFilePath(obj._widgetName);
                return obj;
            }
            catch (Exception ee)
            {
                ee.ToString();
                // Any failure, including a null obj, returns null instead of throwing.
                return null;
            }
        }

    }
}
