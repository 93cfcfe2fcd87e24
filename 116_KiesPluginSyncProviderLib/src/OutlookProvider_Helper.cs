using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Holds the Outlook session of one provider: its MAPI namespace, the folders that hold one kind
    /// of item (keyed by folder path), and the versions that decide whether Redemption is used.
    /// </summary>
    public class OutlookProvider_Helper : IDisposable
    {
        private Application _application;
        private NameSpace _namespace;

        public OutlookProvider_Helper()
        {
            _application = new Application();
            _namespace = _application.GetNamespace("MAPI");
        }

        public NameSpace GetNS()
        {
            return _namespace;
        }

        /// <summary>
        /// Major version of Outlook, e.g. "14" for "14.0.6023.1000".
        /// </summary>
        public string getVersion()
        {
            string version = _application.Version ?? "";
            int dot = version.IndexOf('.');
            return dot < 0 ? version : version.Substring(0, dot);
        }

        public string getOSVersion()
        {
            return Environment.OSVersion.Version.ToString();
        }

        /// <summary>
        /// "x86" or "x64" as Outlook 2010 records it; "" where it records nothing.
        /// </summary>
        public string getOutlook2010Bitness()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\14.0\Outlook"))
            {
                object bitness = (key != null) ? key.GetValue("Bitness") : null;
                return (bitness != null) ? bitness.ToString() : "";
            }
        }

        /// <summary>
        /// Adds every folder of every store, at any depth, whose default items are of itemType.
        /// </summary>
        public void getFolderList(OlItemType itemType, Dictionary<string, MAPIFolder> folders)
        {
            foreach (MAPIFolder store in _namespace.Folders)
                AddFolders(store, itemType, folders);
        }

        private void AddFolders(MAPIFolder folder, OlItemType itemType, Dictionary<string, MAPIFolder> folders)
        {
            if (folder.DefaultItemType == itemType && !folders.ContainsKey(folder.FolderPath))
                folders.Add(folder.FolderPath, folder);
            foreach (MAPIFolder child in folder.Folders)
                AddFolders(child, itemType, folders);
        }

        /// <summary>
        /// The folder at fullFolderPath, or null when the list holds none there.
        /// </summary>
        public MAPIFolder getFolder(Dictionary<string, MAPIFolder> folders, string fullFolderPath)
        {
            MAPIFolder folder = null;
            if (fullFolderPath != null)
                folders.TryGetValue(fullFolderPath, out folder);
            return folder;
        }

        public void Dispose()
        {
            if (_namespace != null && Marshal.IsComObject(_namespace))
                Marshal.ReleaseComObject(_namespace);
            if (_application != null && Marshal.IsComObject(_application))
                Marshal.ReleaseComObject(_application);
            _namespace = null;
            _application = null;
        }
    }
}
