/*
 * Describes one sync account by name, ID and display name, and keeps that account's device profile
 * as Base64 text. Reading DeviceProfile writes that text to a file in the shared TempProfiles
 * folder and asks the IDeviceManagement service from ServiceManager to load it, so each read does
 * file I/O and returns a newly loaded profile. SyncAccountInfos holds the accounts, with lookup by
 * ID or by name and a reset of each account's Count.
 */
using System;
using CalleVex.Common.Interfaces.DeviceManagement;

using System.IO;
using System.Windows;
using System.Xml.Serialization;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;

namespace CalleVex.Common.Data
{
    [Serializable]
    public class SyncAccountInfo : ICloneable
    {

        public const string PHONE_CONTACT_STRING_FOR_ANDROID = @"vnd.sec.contact.phone;vnd.sec.contact.phone";
        
        public string Name { get; set; }
        public int ID { get; set; }
        public string DisplayName { get; set; }
        public bool IsLocal
        {
            get
            {
                // An exact, case-sensitive comparison against the fixed contact string.
                return Name == PHONE_CONTACT_STRING_FOR_ANDROID;
            }
        }
        /// <summary>
        /// Count is not written to XML. SyncAccountInfos.ResetCount sets it back to 0.
        /// </summary>
        [XmlIgnore()]
        public int Count { get; set; }
        [XmlIgnore()]
        public IDeviceProfile DeviceProfile
        {
            get
            {
                // Null or empty content returns null without touching the file system.
                if (string.IsNullOrEmpty(_deviceProfileContent))
                {
                    return null;
                }

                // PhoneBookData.SaveTempProfileFile uses the same folder, so deleting it here can
                // remove a file that method returned earlier. Failures to delete are ignored.
                string deviceProfilePath = Environment.GetFolderPath(Environment.SpecialFolder.Templates) + PimsEnvironment._addedPath + @"\TempProfiles";
                if (Directory.Exists(deviceProfilePath))
                {
                    try
                    {
                        Directory.Delete(deviceProfilePath, true);
                    }
                    catch
                    {
                    }
                }

                if (!Directory.Exists(deviceProfilePath))
                    Directory.CreateDirectory(deviceProfilePath);

                string pcFilename = deviceProfilePath + @"\tempProfile";
                string pcPath = string.Empty;
                int tempFile = 0;
                // Picks the first unused name among tempProfile0, tempProfile1 and so on.
                while (true)
                {
                    pcPath = pcFilename + tempFile;
                    if (File.Exists(pcPath))
                        ++tempFile;
                    else
                        break;
                }

                FileStream fileStream = null;
                try
                {
                    // Invalid Base64 throws here and is caught. No file is written, but the
                    // profile is still requested for pcPath.
                    byte[] contentBytes = Convert.FromBase64String(_deviceProfileContent);
                    fileStream = System.IO.File.Open(pcPath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                    fileStream.Write(contentBytes, 0, contentBytes.Length);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    deviceProfilePath = string.Empty;
                }
                finally
                {
                    if (fileStream != null)
                    {
                        fileStream.Close();
                    }
                }

                IDeviceProfile deviceProfile = null;
                CalleVex.Common.Interfaces.DeviceManagement.IDeviceManagement pbDeviceMgr = ServiceManager.Resolve<CalleVex.Common.Interfaces.DeviceManagement.IDeviceManagement>();
                // The loaded profile comes back through the out parameter and is returned as it
                // is.
                pbDeviceMgr.GetDeviceProfile(-1, pcPath, out deviceProfile);

                return deviceProfile;
            }
        }

        string _deviceProfileContent;
        public string DeviceProfileContent
        {
            get
            {
                return _deviceProfileContent;
            }
            set
            {
                _deviceProfileContent = value;
            }
        }
        public static string PHONE_CONTACT_STRING_FOR_ANDROID_Profile = @"_vnd.sec.contact.phone";




        /// <summary>
        /// Stores the Base64 profile text and leaves DisplayName null.
        /// </summary>
        public SyncAccountInfo(int id, string name, string profileContent)
        {
            this.Name = name;
            this.ID = id;
            this.DeviceProfileContent = profileContent;
        }

        /// <summary>
        /// Leaves DisplayName and DeviceProfileContent null, so DeviceProfile returns null for this
        /// account.
        /// </summary>
        public SyncAccountInfo(int id, string name)
        {
            this.Name = name;
            this.ID = id;
        }

        /// <summary>
        /// Sets ID to -1 and all strings to empty.
        /// </summary>
        public SyncAccountInfo()
        {
            this.Name = string.Empty;
            this.ID = -1;
            this.DisplayName = string.Empty;
            this.DeviceProfileContent = string.Empty;
        }

        /// <summary>
        /// Every field is a string, an int or the content string, so the memberwise copy can be
        /// changed without affecting the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    /// <summary>
    /// SyncAccountInfos is an object collection that contain SyncAccountInfo class.
    /// </summary>
    [Serializable()]
    public class SyncAccountInfos : System.Collections.ObjectModel.ObservableCollection<SyncAccountInfo>
    {
        #region public Method

        /// <summary>
        /// Get item by specific RecordID
        /// </summary>
        /// <param name="ID">Specified RecordID</param>        
        /// <returns>If found the item with the specified ID, then return the item. Otherwise return null</returns>
        public SyncAccountInfo Find(int ID)
        {
            // Returns the first account with that ID, or null.
            foreach (SyncAccountInfo accInfo in this)
            {
                if (accInfo.ID == ID)
                    return accInfo;
            }

            return null;
        }
        public SyncAccountInfo Find(string name)
        {
            foreach (SyncAccountInfo accInfo in this)
            {
                // Equals on the stored Name is an ordinal, case-sensitive comparison, and the
                // first match wins.
                if (accInfo.Name.Equals(name))
                    return accInfo;
            }

            return null;
        }
        public void ResetCount()
        {
            foreach (SyncAccountInfo accInfo in this)
            {
                // Sets Count to 0 on every account and leaves everything else as it is.
                accInfo.Count = 0;
            }
        }
        #endregion // public Method


    }
}
