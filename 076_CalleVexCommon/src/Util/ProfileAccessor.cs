/*
 * Finds and loads device profile XML files for a connection, using the device-management and
 * device-data services resolved from ServiceManager and paths under the common application data
 * DeviceProfile folder. GetDeviceProfile chooses a lookup by the connected device's SDP state: it
 * asks the device manager first and falls back to Cache or Static files.
 * GetDeviceProfilePathByModelName and GetStoredDeviceProfile resolve paths from a model name
 * without needing a live profile. Methods that read _con need a connection, from the constructor
 * or SetConnection, before they are called.
 */
using System;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Markup;

namespace CalleVex.Common.Util
{
    public class ProfileAccessor
    {
        private IDeviceManagement _dm;

        private IDeviceDataService _ds;

        /// <summary>
        /// This stays null until the constructor or SetConnection sets it. GetDeviceProfile and
        /// GetCacheDeviceProfile dereference it without a check, while
        /// GetDeviceProfilePathByModelName tests it first.
        /// </summary>
        private IDeviceConnection _con;

        public ProfileAccessor()
        {
            _dm = (IDeviceManagement)ServiceManager.Resolve<IDeviceManagement>();
            _ds = (IDeviceDataService)ServiceManager.Resolve<IDeviceDataService>();
        }

        public ProfileAccessor(IDeviceConnection connection)
        {
            _dm = (IDeviceManagement)ServiceManager.Resolve<IDeviceManagement>();
            _ds = (IDeviceDataService)ServiceManager.Resolve<IDeviceDataService>();
            _con = connection;
        }

        public void SetConnection(IDeviceConnection connection)
        {
            _con = connection;
        }

        /// <summary>
        /// Passes the profile's version to ProfileConstant.GetPath, so the same ePath can map to
        /// different strings for different profile versions.
        /// </summary>
        public string GetProfileConstant(IDeviceProfile dp, Int32 ePath)
        {
            ProfileConstant pc = new ProfileConstant();
            string rstrConstant = pc.GetPath(dp.Version, ePath);

            return rstrConstant;
        }

        /// <summary>
        /// The GetPath result is used as a format string: {0} gets "Bluetooth" or "USB" and {1}
        /// gets arg. For example, "X\{0}\{1}" with arg "A" over Bluetooth gives "X\Bluetooth\A". A
        /// stray brace throws FormatException, and every mode other than BLUETOOTH counts as USB.
        /// </summary>
        public string GetProfileConstantArgs(IDeviceProfile dp, Int32 ePath, string arg, IDeviceConnection connection)
        {
            ProfileConstant pc = new ProfileConstant();

            string str = pc.GetPath(dp.Version, ePath);

            string rstrPath = str;

            string strConnectionMode = "";
            if (connection.ConnectionMode == ConnectionMode.BLUETOOTH)
            {
                strConnectionMode = "Bluetooth";
            }
            else
            {
                strConnectionMode = "USB";
            }

            string sPath = string.Format(rstrPath, strConnectionMode, arg);

            return sPath;
        }

        /// <summary>
        /// Returns null unless a path is found, the file exists and the device manager loads it; -1
        /// is passed in place of a connection ID.
        /// </summary>
        public IDeviceProfile GetStoredDeviceProfile(string modelName, string category)
        {
            IDeviceProfile dp;
            string pathName = GetDeviceProfilePathByModelName(modelName, category, true);

            if (pathName != null)
            {
                if (File.Exists(pathName) == true)
                {
                    if (_dm.GetDeviceProfile(-1, pathName, out dp) == true)
                    {
                        return dp;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Builds &lt;CommonAppData&gt;\...\Cache\&lt;model&gt;\&lt;category&gt;.xml. With
        /// checkExist, it tries Cache, then Static, and then, if a connection has an SDPBase,
        /// Static and Cache again with the model replaced by SDPBase. Without checkExist, it only
        /// checks whether the model directory exists in Cache and then Static.
        /// </summary>
        public string GetDeviceProfilePathByModelName(string modelName, string category, bool checkExist)
        {
            string pstrProFilePath;

            string rstrSubDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            pstrProFilePath = rstrSubDirectory + @"\Quavilor\DeviceProfile\Cache\";
            pstrProFilePath += modelName;

            string rstrProFilePath = "";
            rstrProFilePath = pstrProFilePath;

            pstrProFilePath += @"\";
            pstrProFilePath += category;
            pstrProFilePath += ".xml";

            if (checkExist == true)
            {
                if (File.Exists(pstrProFilePath))
                {
                    return pstrProFilePath;
                }

                pstrProFilePath = pstrProFilePath.Replace(@"Cache\", @"Static\");
                if (File.Exists(pstrProFilePath))
                {
                    return pstrProFilePath;
                }
                if (_con != null && string.IsNullOrEmpty(_con.Parent.SDPBase) == false)
                {
                    // Replace changes every occurrence of the model name in the path: model "M1"
                    // with SDPBase "M0" turns ...\Static\M1\Call.xml into ...\Static\M0\Call.xml.
                    pstrProFilePath = pstrProFilePath.Replace(modelName, _con.Parent.SDPBase);
                    if (File.Exists(pstrProFilePath))
                    {
                        return pstrProFilePath;
                    }
                    pstrProFilePath = pstrProFilePath.Replace(@"Static\", @"Cache\");
                    if (File.Exists(pstrProFilePath))
                    {
                        return pstrProFilePath;
                    }
                }
                // Reached when no candidate exists: the last path tried is returned rather than
                // null, so callers must test File.Exists themselves.
                return pstrProFilePath;
            }
            else
            {
                // Only the directory's existence is checked here, so the returned .xml path may
                // still be missing; null comes back only when neither directory exists.
                if (Directory.Exists(rstrProFilePath) == true)
                {
                    rstrProFilePath += @"\";
                    rstrProFilePath += category;
                    rstrProFilePath += ".xml";
                    return rstrProFilePath;
                }
                rstrProFilePath = rstrProFilePath.Replace(@"Cache\", @"Static\");
                if (Directory.Exists(rstrProFilePath) == true)
                {
                    rstrProFilePath += @"\";
                    rstrProFilePath += category;
                    rstrProFilePath += ".xml";
                    return rstrProFilePath;
                }
                
                return null;
            }
        }


        /// <summary>
        /// A connection is required: with _con null, the reads of _con.Parent throw
        /// NullReferenceException unless _ds.Profile fails first.
        /// </summary>
        public IDeviceProfile GetDeviceProfile(string category)
        {
            _ds.Profile(_con);

            IDeviceProfile dp;

            // DYNAMIC and CACHE are handled identically: ask the device manager by connection and
            // category, then fall back to GetCacheDeviceProfile, which may also return null.
            if (_con.Parent.SDP == SDPSTATE.DYNAMIC)
            {
                if(!_dm.GetDeviceProfile(_con.DeviceConnectionID, category, out dp))
                {
                    dp = GetCacheDeviceProfile(category);
                }
            }
            else if (_con.Parent.SDP == SDPSTATE.CACHE)
            {
                if (!_dm.GetDeviceProfile(_con.DeviceConnectionID, category, out dp))
                {
                    dp = GetCacheDeviceProfile(category);
                }
            }
            else if (_con.Parent.SDP == SDPSTATE.STATIC)
            {
                // STATIC falls back to Static\<model>\<category>.xml and then to the same file
                // under SDPBase, registering the first one found with SetDeviceProfile. If neither
                // file exists or registration fails, the method returns null at once.
                if (!_dm.GetDeviceProfile(_con.DeviceConnectionID, category, out dp))
                {
                    string rstrProFilePath;
                    string rstrXMLFilename = string.Empty;
                    string rstrSubDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    rstrProFilePath = rstrSubDirectory + @"\Quavilor\DeviceProfile\Static\";
                    rstrProFilePath += _con.Parent.ModelName;
                    rstrProFilePath += @"\";
                    rstrXMLFilename += category;
                    rstrXMLFilename += ".xml";

                    rstrProFilePath += rstrXMLFilename;
                    if (File.Exists(rstrProFilePath))
                    {
                        if (!_dm.SetDeviceProfile(_con.DeviceConnectionID, category, rstrProFilePath, out dp))
                        {
                            return null;
                        }
                    }
                    else
                    {
                        rstrProFilePath = rstrProFilePath.Replace(_con.Parent.ModelName, _con.Parent.SDPBase);
                        if (File.Exists(rstrProFilePath))
                        {
                            if (!_dm.SetDeviceProfile(_con.DeviceConnectionID, category, rstrProFilePath, out dp))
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
                // Any other SDP state yields null.
                dp = null;
            }

            // Category and Connection are stamped on every non-null profile, whichever branch
            // produced it.
            if (dp != null)
            {
                dp.Category = category;
                dp.Connection = _con;
            }

            return dp;
        }

        /// <summary>
        /// Uses the device's own ProfilePath when one is set, otherwise Cache\&lt;model&gt;.
        /// Returns null when the XML file is absent or SetDeviceProfile fails.
        /// </summary>
        private IDeviceProfile GetCacheDeviceProfile(string category)
        {
            IDeviceProfile dp = null;

            string rstrProFilePath;
            string rstrXMLFilename = string.Empty;
            string rstrSubDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            if (string.IsNullOrEmpty(_con.Parent.ProfilePath))
            {
                rstrProFilePath = rstrSubDirectory + @"\Quavilor\DeviceProfile\Cache\";
                rstrProFilePath += _con.Parent.ModelName;
            }
            else
            {
                rstrProFilePath = _con.Parent.ProfilePath;
            }

            rstrProFilePath += @"\";
            rstrXMLFilename += category;
            rstrXMLFilename += ".xml";
            rstrProFilePath += "" + rstrXMLFilename;
            if (File.Exists(rstrProFilePath))
            {
                if (!_dm.SetDeviceProfile(_con.DeviceConnectionID, category, rstrProFilePath, out dp))
                {
                    return null;
                }
            }
            else
            {
                return null;
            }

            return dp;
        }
    }
}
