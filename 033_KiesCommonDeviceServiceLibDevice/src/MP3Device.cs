/*
 * Handles a portable-player device that may appear as several drive connections.
 * CheckCompleteConnect treats the device as fully connected once the number of connections matches
 * the length of the ENTIREDRIVE property. SetFirmwareInfo reads the software revision from a
 * version file on the device drive, but only for FENLEVEL connections. MakeUseableDevice sets
 * properties, then downloads the profile, then loads profiles, so any files the download copies
 * into the cache already exist when LoadProfiles runs.
 */
using System;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper;
using System.IO;
using DeviceManagerLib;

namespace Kies.Common.DeviceServiceLib.DeviceManagement
{
    /// <summary>
    /// MP3Device class for Gear(YP-??)
    /// </summary>
    class MP3Device : Device
    {
        public MP3Device(int deviceID) : 
            base(deviceID)
        {
            
        }

        public override bool CheckCompleteConnect()
        {
            // With no connections at all the check returns true, as it also does when ENTIREDRIVE
            // is null or empty.
            if (this.DeviceConnectionList.Count > 0)
            {
                string entiredrive = this.DeviceConnectionList[0].GetDeviceDBProperty("ENTIREDRIVE");
                
                if ( string.IsNullOrEmpty(entiredrive) )
                {
                    return true;
                }
                else
                {
                    // Completion needs exactly as many connections as ENTIREDRIVE has characters.
                    // For example, a three-character value needs three connections; two or four
                    // connections return false.
                    if ( this.DeviceConnectionList.Count == entiredrive.Length )
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        protected override void SetFirmwareInfo()
        {
            DeviceConnection conn = GetMainConnection();
            if (conn != null
                && conn.ConnectionMode == ConnectionMode.FENLEVEL)
            {
                // DRIVE is used as the part before ":\", so a value of E gives
                // E:\SYSTEM\SYSTEM.VER.
                string strDRIVE = GetDBProperty("DRIVE");
                string swVersionPath = string.Format("{0}:\\SYSTEM\\SYSTEM.VER", strDRIVE);
                FileInfo file = new FileInfo(swVersionPath);
                if (file.Exists)
                {
                    // Attributes are reset to Normal before the file is opened for reading.
                    File.SetAttributes(swVersionPath, FileAttributes.Normal);
                    FileStream fs = File.OpenRead(swVersionPath);
                    StreamReader sr = new StreamReader(fs);
                    // Only the first line is used, and its "VER " text is stripped, so "VER 1.02"
                    // is stored as SoftwareRevision "1.02".
                    string swVersionStr = sr.ReadLine();
                    swVersionStr = swVersionStr.Replace("VER ", "");
                    fs.Close();
                    conn.SetDeviceDBProperty("SoftwareRevision", swVersionStr);
                }
            }
            // The firmware type is set to "MP3" whatever the connection mode and whether or not
            // the version file was found.
            _firmwareType = "MP3";
        }

        /// <summary>
        /// FENLEVEL devices have Device.xml and Contents.xml copied from the device drive into the
        /// per-model cache. Each copy fails independently and silently, so one missing file does
        /// not stop the other. MTP devices ask the parent to fetch the profile instead.
        /// </summary>
        private void DownloadDeviceProfile()
        {
            DeviceConnection mainConn = GetMainConnection();
            if ( mainConn != null)
            {
                if (mainConn.ConnectionMode == ConnectionMode.FENLEVEL)
                {
                    try
                    {
                        string drive = GetDBProperty("DRIVE");
                        if (drive != null && drive.Length > 0)
                        {
                            string srcPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                            // The target is the DeviceProfile\Cache\<ModelName> folder under
                            // CommonApplicationData. CreateDirectory leaves an existing folder as
                            // it is.
                            string fileName = srcPath + "\\Quavilor\\DeviceProfile\\Cache\\";
                            fileName += this.ModelName;
                            System.IO.Directory.CreateDirectory(fileName);
                            string deviceXMLPath = string.Format("{0}:\\System\\", drive);

                            try
                            {
                                // Passing true as the overwrite flag replaces any copy cached from
                                // an earlier connection.
                                File.Copy(deviceXMLPath + "Device.xml", fileName + "\\Device.xml", true);
                            }
                            catch (Exception ee)
                            {
                                ee.Message.ToString();
                            }
                            try
                            {
                                File.Copy(deviceXMLPath + "Contents.xml", fileName + "\\Contents.xml", true);
                            }
                            catch (Exception ee)
                            {
                                ee.Message.ToString();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        e.ToString();
                    }
                }
                else if (mainConn.ConnectionMode == ConnectionMode.MTP)
                {
                    try
                    {
                        // The request sends the main connection's ID as uint and the SDP state as
                        // text. Any exception is swallowed, so a failed update does not stop
                        // MakeUseableDevice.
                        _parent.UpdateDeviceProfile((uint)GetMainConnection().DeviceConnectionID,
                            true, SDP.ToString());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public override void MakeUseableDevice()
        {
            SetProperties();
            this.DownloadDeviceProfile();
            LoadProfiles();
           
        }
    }
}
