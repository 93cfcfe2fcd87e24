/*
 * Gathers the video and image resolutions stored in the registry for each connected device and
 * turns them into combo-box entries. GetDeviceResoultions asks the service manager for the device
 * manager and reads two registry values per device. It builds a DeviceResolutionInfo from each
 * non-empty value. AddDeviceListOption then appends those entries, labelled by ToString, to a
 * collection supplied by the caller. Errors are logged rather than thrown, so callers get whatever
 * entries were built before a failure.
 */
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    class DeviceResolutionInfo
    {
        public string DeviceName { get; set; }
        public System.Drawing.Size Resoultion { get; set; }

        public override string ToString()
        {
            // Produces a label such as "1920 x 1080 | ModelName", which becomes the combo-box
            // text.
            return String.Format("{0} x {1} | {2}", Resoultion.Width, Resoultion.Height, DeviceName);
        }

        public static DeviceResolutionInfo Create(string name, string resolutionInfo)
        {
            System.Drawing.Size size = new System.Drawing.Size();
            // The parse result is ignored, so an unparsable string leaves the size at 0 x 0 and
            // the label reads "0 x 0 | name".
            TryParse(resolutionInfo, out size);
            
            return new DeviceResolutionInfo 
            { 
                DeviceName = name,
                Resoultion = size
            };
        }

        static bool TryParse(string resoultionString, out System.Drawing.Size size)
        {
            // Trims, then splits on lowercase 'x' only. "640 x 480" parses because int.TryParse
            // accepts surrounding spaces. "640X480" yields a single part and fails. With "1x2x3"
            // only the first two parts are used, giving 1 x 2.
            string[] wh = resoultionString.Trim().Split(new char[] { 'x' });

            if (wh.Length > 1)
            {
                int width = 0;
                if (int.TryParse(wh[0], out width))
                {
                    int height = 0;
                    if (int.TryParse(wh[1], out height))
                    {
                        size = new System.Drawing.Size(width, height);
                        return true;
                    }
                }
            }

            // Every failure path returns false with an empty size.
            size = new System.Drawing.Size();
            return false;
        }
    }

    sealed class DeviceInfoHelper
    {
        /// <summary>
        /// The private constructor prevents instances, so the class is used only through its static
        /// members.
        /// </summary>
        private DeviceInfoHelper() { }

        public static List<DeviceResolutionInfo> GetDeviceResoultions()
        {
            List<DeviceResolutionInfo> result = new List<DeviceResolutionInfo>();
            try
            {
                IDeviceManagement deviceManager = ServiceManager.Resolve<IDeviceManagement>();
                // A missing device manager or an empty device list returns an empty result.
                if (deviceManager != null && deviceManager.DeviceList.Count > 0)
                {
                    foreach (IDevice device in deviceManager.DeviceList)
                    {
                        // The per-device try block lets a failing device be logged and skipped
                        // while the remaining devices are still read.
                        try
                        {
                            DeviceMenu deviceMItem = new DeviceMenu();

                            if (device.DeviceConnectionList.Count > 0)
                            {
                                // Only the first connection's ID selects the registry key, and
                                // devices with no connection are skipped.
                                int deviceConnectionID = device.DeviceConnectionList[0].DeviceConnectionID;
                                string deviceName = device.ModelName;

                                // Both values come from the key \DeviceDB\<connection id>\Default.
                                // VideoRes and ImageRes each add at most one entry, so a device
                                // contributes zero, one or two entries.
                                string videoResolution = RegistryManager.GetData("\\DeviceDB\\" + deviceConnectionID.ToString() + "\\Default", "VideoRes");
                                string imageResolution = RegistryManager.GetData("\\DeviceDB\\" + deviceConnectionID.ToString() + "\\Default", "ImageRes");
                                if (videoResolution != string.Empty || imageResolution != string.Empty)
                                {
                                    if (videoResolution != string.Empty)
                                    {
                                        result.Add(DeviceResolutionInfo.Create(deviceName, videoResolution));
                                    }

                                    if (imageResolution != string.Empty)
                                    {
                                        result.Add(DeviceResolutionInfo.Create(deviceName, imageResolution));
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            string strMessage = string.Format("Device Exception Occurred in ImageEditor - ModifyCropView.AddDeviceListOption() \n {0}", e.ToString());
                            OBRARENLogger.Log(strMessage);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string strMessage = string.Format("Device Exception Occurred in ImageEditor - ModifyCropView.AddDeviceListOption() \n {0}", e.ToString());
                OBRARENLogger.Log(strMessage);
            }

            // The result may be partial if an exception interrupted the outer loop.
            return result;
        }

        public static void AddDeviceListOption(System.Collections.ObjectModel.ObservableCollection<ComboBoxItemData> list)
        {
            // Appends without clearing the list first, so calling this twice duplicates entries.
            // Each item is tagged SIZETYPE.DEVICE.
            IList<DeviceResolutionInfo> deviceList = GetDeviceResoultions();

            ComboBoxItemData item;
            foreach (DeviceResolutionInfo info in deviceList)
            {
                item = new ComboBoxItemData(info.ToString(), SIZETYPE.DEVICE);
                list.Add(item);
            }
        }
    }
}
