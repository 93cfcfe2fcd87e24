/*
 * Finds and loads device profile XML files by category. The path comes from a ProfilePath value
 * under the per-connection DeviceDB registry key, or else from the DeviceProfile folder under
 * CommonApplicationData, chosen by SDP state and model name. Lookups fall back from Cache to
 * Static and from the model name to SDPBase. Profiles load through the device's parent
 * IDeviceManagement, either by connection ID and category or by file path. ProfileItem wraps the
 * native profile items as a walkable tree and resolves attribute values that begin with '@'
 * through the owning DeviceProfile.
 */
using System;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using Kies.Interface.Device;
using DeviceManagerLib;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper;
using Microsoft.Win32;
using IDeviceProfile = Kies.Interface.Device.IDeviceProfile;

namespace Kies.Common.DeviceServiceLib.DeviceManagement
{
    public class ProfileAccessor
    {
        /// <summary>
        /// Taken from device.Parent once, in the constructor. All profile loading goes through it.
        /// </summary>
        private IDeviceManagement _dm;
        IDevice _device;

        /// <summary>
        /// Constructor
        /// ProfileAccessor class use IDeviceManagement interfce.
        /// So, we can't use IDevice interface because of this architecture's structure.
        /// In the future, Every functions of IProfile need to IDeivce's functions.
        /// Then, we have to move this class to Device.cs file.
        /// </summary>
        /// <param name="device"></param>
        public ProfileAccessor(IDevice device)
        {
            _device = device;
            _dm = device.Parent;
        }

        /// <summary>
        /// Return Specific Path with given parameter
        /// </summary>
        /// <param name="ePath">Here is path from UIDD Tool.</param>
        /// <returns></returns>
        public string GetProfileConstant(IDeviceProfile dp, int ePath)
        {
            // A new ProfileConstant is made on each call; the path depends only on the profile
            // version and ePath.
            ProfileConstant pc = new ProfileConstant();
            return pc.GetPath(dp.Version, ePath);
        }

        public string GetProfileConstantArgs(IDeviceProfile dp, int ePath, string arg, IDevice device)
        {
            if (dp == null)
            {
                return string.Empty;
            }

            ProfileConstant pc = new ProfileConstant();
            string DescPath = pc.GetPath(dp.Version, ePath);
            string str = DescPath;
            // Bluetooth is tested before the hardware ID, so a Bluetooth device is labelled
            // Bluetooth even if USBHWID contains "WIFI". The WIFI match is case-sensitive.
            string connectionType = "";
            string fullPath = "";
            if (device.IsBluetoothMode)
            {
                connectionType = "Bluetooth";
            }
            else if (device.USBHWID.Contains("WIFI"))
            {
                connectionType = "WIFI";
            }
            else
            {
                connectionType = "USB";
            }

            if (string.IsNullOrEmpty(str) == false)
            {
                // {0} takes the connection type and {1} takes arg. For example, a template
                // "X_{0}_{1}" with a USB device and arg "A" gives "X_USB_A". An empty template
                // gives "".
                fullPath = string.Format(str, connectionType, arg);
            }
            
            return fullPath;
        }

        public IDeviceProfile GetStoredDeviceProfile(string modelName, string category)
        {
            IDeviceProfile idp;
            // checkExist is true, so only an existing file is returned. It is then loaded with ID
            // -1 and the file path in place of a category.
            string filePath = GetDeviceProfilePathByModelName(modelName, category, true);
            if (filePath != null && 
                File.Exists(filePath) && 
                _dm.GetDeviceProfile(-1, filePath, out idp))
            {
                return idp;
            }
            else
            {
                return null;
            }
        }

        public string GetDeviceProfilePathByModelName(string modelName, string category, bool checkExist)
        {
            string srcPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            int server_id = -1;

            // The connection ID names the registry subkey. For example, ID 3 reads ...\DeviceDB\3,
            // and with no modem connection the key ends in -1.
            IDeviceConnection mc = _device.GetModemConnection();
            if (mc != null)
            {
                server_id = ((IDeviceConnectionInfo)mc).DeviceConnectionID;
            }

            string nEntry1 = string.Format(
                "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}",
                server_id);

            object nObject1 = Registry.GetValue(nEntry1, "ProfilePath", null);
            string strCache = (string)nObject1;

            //check SDP
            string strSDPSTATE;
            // With no registry path, SDP_ERROR uses the SDP_RUNTIME folder and SDP_DISABLE uses
            // its own folder. Any other state, or an empty model name, returns null.
            if (string.IsNullOrEmpty(strCache))
            {
                strSDPSTATE = string.Empty;

                if (_device.SDP == SDPSTATE.SDP_ERROR)
                {
                    strSDPSTATE = SDPSTATE.SDP_RUNTIME.ToString();
                }
                else if (_device.SDP == SDPSTATE.SDP_DISABLE)
                {
                    strSDPSTATE = SDPSTATE.SDP_DISABLE.ToString();
                }

                if (strSDPSTATE.Length == 0 || modelName.Length == 0)
                {
                    return null;
                }

                strCache = srcPath + "\\Quavilor\\DeviceProfile\\" + strSDPSTATE + "\\" + modelName;
            }

            strCache += "\\";

            string strTmp = "";
            strTmp = strCache;

            strCache += category;
            strCache += ".xml";
            

            if (checkExist)
            {
                // Fallback order: the path as built; then Cache\ changed to Static\; then the
                // model name replaced by SDPBase in that path; then Static\ changed back to
                // Cache\. For example, Cache\M1\Device.xml, then Static\M1\Device.xml, then
                // Static\B1\Device.xml, then Cache\B1\Device.xml.
                if (File.Exists(strCache))
                {
                    return strCache;
                }
                else
                {
                    // Replace changes the path only when it contains Cache\, which a built default
                    // path does not. It also changes every occurrence, not just the folder
                    // segment.
                    strCache = strCache.Replace("Cache\\", "Static\\");
                    if (File.Exists(strCache))
                    {
                        return strCache;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(_device.SDPBase))
                        {
                            strCache = strCache.Replace(modelName, _device.SDPBase);
                            if (File.Exists(strCache))
                            {
                                return strCache;
                            }
                            else
                            {
                                strCache = strCache.Replace("Static\\", "Cache\\");
                                if (File.Exists(strCache))
                                {
                                    return strCache;
                                }
                                else
                                {
                                    return null;
                                }
                            }
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
            }
            else
            {
                // Without the existence check, the method tests only that the folder exists and
                // returns the file path in it, whether or not the file exists. It falls back from
                // Cache to Static only, never to SDPBase.
                if (Directory.Exists(strTmp))
                {
                    strTmp += "\\";
                    strTmp += category;
                    strTmp += ".xml";
                    return strTmp;
                }
                else
                {
                    strTmp = strTmp.Replace("Cache\\", "Static\\");
                    if (Directory.Exists(strTmp))
                    {
                        strTmp += "\\";
                        strTmp += category;
                        strTmp += ".xml";
                        return strTmp;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }


        public IDeviceProfile GetDeviceProfile(string category)
        {
            IDeviceProfile idp;
            string fileName;
            // The PC-link connection's ID is preferred. Otherwise the first connection's ID is
            // used, and with no connections or on any exception the method returns null.
            IDeviceConnection mc = (IDeviceConnection)((IDeviceInfo)_device).GetPCLinkConnection();
            int server_id = -1;
            try
            {
                if (((IDeviceInfo)_device).DeviceConnectionList.Count <= 0)
                {
                    return null;
                }

                if(mc != null)
                {
                    server_id = ((IDeviceConnectionInfo)mc).DeviceConnectionID;
                }
                else
                {
                    server_id = ((IDeviceInfo)_device).DeviceConnectionList[0].DeviceConnectionID;
                }
            }
            catch (Exception)
            {
                return null;
            }

			bool returnValue = false;
			// For SDP on, runtime or error, the parent is asked by connection ID first, with the
			// cached profile file as the fallback.
			if ( _device.SDP == SDPSTATE.SDP_ON || _device.SDP == SDPSTATE.SDP_RUNTIME || _device.SDP == SDPSTATE.SDP_ERROR)
            {
				returnValue = _dm.GetDeviceProfile(server_id, category, out idp);
				if(returnValue==false)
				{
					idp = this.GetCacheDeviceProfile(category);
				}
			}
			else if(_device.SDP == SDPSTATE.SDP_DISABLE)
			{
				// For SDP disabled, if the parent has no profile, the
				// Static\<model>\<category>.xml file is loaded, then the same path with SDPBase in
				// place of the model name.
				returnValue = _dm.GetDeviceProfile(server_id, category, out idp);
				if(returnValue==false)
				{
					string ApName;
					string srcPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
					fileName = srcPath + "\\Quavilor\\DeviceProfile\\Static\\";
					fileName += _device.ModelName;
					fileName += "\\";


					ApName = "";
					ApName += category;
					ApName += ".xml";
					fileName += ApName;
					if (File.Exists(fileName))
					{
						if (_dm.SetDeviceProfile(server_id, category, fileName, out idp) == false)
						{
							return null;
						}
					}
					else
					{
						// Replace swaps every occurrence of the model name in the full path, not
						// only the folder name.
						fileName = fileName.Replace(_device.ModelName, _device.SDPBase);
						if (File.Exists(fileName))
						{
							if (_dm.SetDeviceProfile(server_id, category, fileName, out idp) == false)
							{
								return null;
							}
						}
						else
						{
							return null;
						}
					}
				}
			}
			else
			{
				// Any other SDP state gives no profile.
				idp = null;
			}

			if(idp != null)
			{
				// Every non-null result is stamped with the requested category, whichever path
				// produced it.
				idp.Category = category;
			}
			return idp;
        }

        private IDeviceProfile GetCacheDeviceProfile(string category)
        {
            IDeviceProfile idp = null;
            string ApName;

            string srcPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            int server_id = -1;
            // The registry lookup uses the modem connection's ID, while the load below uses the
            // PC-link connection, or else the first connection, so the two IDs can differ.
            IDeviceConnection mc = _device.GetModemConnection();
            if (mc != null)
            {
                server_id = ((IDeviceConnectionInfo)mc).DeviceConnectionID;
            }

            string nEntry1 = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", server_id);
            object nObject1 = Registry.GetValue(nEntry1, "ProfilePath", null);
            string myProfilePath = (string)nObject1;
            if (string.IsNullOrEmpty(myProfilePath))
            {
                // With no registry path, the SDP_RUNTIME folder for the model is used.
                myProfilePath = srcPath + "\\Quavilor\\DeviceProfile\\" + SDPSTATE.SDP_RUNTIME.ToString() + "\\" + ((IDeviceInfo)_device).ModelName;
            }

            myProfilePath += "\\";

            ApName = "";
            ApName += category;
            ApName += ".xml";
            myProfilePath += ApName;
            if (File.Exists(myProfilePath))
            {
                IDeviceConnectionInfo ici = ((IDeviceInfo)_device).GetPCLinkConnection();
                if (ici == null)
                {
                    ici = ((IDeviceInfo)_device).DeviceConnectionList[0];
                }
                if (ici != null)
                {
                    // If no connection is found, idp stays null and null is returned.
                    if (_dm.SetDeviceProfile(ici.DeviceConnectionID, category, myProfilePath, out idp) == false)
                    {
                        return null;
                    }
                }
            }
            else
            {
                return null;
            }

            return idp;
        }

    }


    /// <summary>
    /// Profile item class
    /// </summary>
    internal class ProfileItem: Kies.Interface.Device.IProfileItem
    {
        /// <summary>
        /// The native item being wrapped. It must be set, through ProfileItemCore or by FirstChild
        /// and NextSibling, before any other member is used.
        /// </summary>
        DeviceManagerLib.IProfileItem _ProfileItem;
        /// <summary>
        /// Used only to resolve '@' links in GetAttribute. Child and sibling wrappers inherit the
        /// same parent.
        /// </summary>
        DeviceProfile _parent;

        public string GetItemValue()
        {
            return _ProfileItem.Value;
        }

        public DeviceManagerLib.IProfileItem ProfileItemCore
        {
            set { _ProfileItem = value; }
        }

        public DeviceProfile Parent
        {
            set { _parent = value; }
        }

        public int ChildItemCount
        {
            // The count is recomputed on every read by walking the sibling chain from the first
            // child; for example, three children give 3.
            get 
            {
                int i = 0;
                DeviceManagerLib.IProfileItem item;
                _ProfileItem.GetFirstChildItem(out item);
                while (item != null)
                {
                    item.NextItem(out item);
                    ++i;
                }

                return i;
            }
        }

        public string name
        {
            get { return _ProfileItem.Name; }
        }

        public Kies.Interface.Device.IProfileItem FirstChild
        {
            // Each read makes a new wrapper, or returns null when there is no child.
            get
            {
                ProfileItem item = null;
                DeviceManagerLib.IProfileItem tmp;
                _ProfileItem.GetFirstChildItem(out tmp);
                if (tmp != null)
                {
                    item = new ProfileItem();
                    item._ProfileItem = tmp;
                    item._parent = _parent;
                }

                return item;
            }
        }

        public Kies.Interface.Device.IProfileItem NextSibling
        {
            // Each read makes a new wrapper, or returns null at the end of the sibling chain.
            get
            {
                ProfileItem item = null;
                DeviceManagerLib.IProfileItem tmp;
                _ProfileItem.NextItem(out tmp);
                if (tmp != null)
                {
                    item = new ProfileItem();
                    item._ProfileItem = tmp;
                    item._parent = _parent;
                }

                return item;
            }
        }

        public string GetAttribute(string attr)
        {
            string attrCore = null;
            _ProfileItem.GetAttribute(attr, out attrCore);
            if (attrCore == null)
                return attrCore;

            // Only a leading '@' marks a link: "@Key" is replaced by the parent's linked value for
            // "Key". An '@' anywhere else is returned as it is.
            if (attrCore.IndexOf('@') == 0)
            {
                string keyString = attrCore.Substring(1);
                if (keyString != null)
                {
                    attrCore = _parent.GetLinkedValue(keyString);
                }
            }
            return attrCore;
        }

        public string GetText()
        {
            string text = null;
            _ProfileItem.GetText(out text);
            return text;
        }
    }
}
