/*
 * Wraps a DeviceManagerLib profile document and answers lookups for items, property values,
 * attributes, field descriptions and enum descriptions, all addressed by paths relative to the
 * "SDP/" root. The integer overloads turn a path code into a string path through ProfileConstant
 * for the document's version, then call the string overloads. DeviceProfileCore must be set first,
 * because it supplies the document and the version and category that later lookups depend on.
 * Property and attribute values, field infos and enum infos are stored per key in dictionaries,
 * including null results, and this class never clears them. Property values marked
 * "DynamicRequest" are resolved from the connected device's phone info data, passed through type
 * converters, and fall back to a Default attribute.
 */
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Services.DeviceManagementImpl.TypeConverter;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace CalleVex.Services.DeviceManagementImpl
{
    /// <summary>
    /// Each lookup casts the stored core to DeviceManagerLib.IDeviceProfile and prefixes the
    /// relative path with "SDP/".
    /// </summary>
    public class DeviceProfile : IDeviceProfile
    {
        /// <summary>
        /// Core document read by every lookup; it is empty until DeviceProfileCore is assigned.
        /// </summary>
        private DeviceManagerLib.DeviceProfile _DeviceProfile;
        /// <summary>
        /// Read from the document when the core is set; ConvProfilePath uses it to pick the path
        /// for a code.
        /// </summary>
        private string _version;
        /// <summary>
        /// Also read from the document, and prepended to link paths by GetLinkedValue.
        /// </summary>
        private string _category;
        /// <summary>
        /// Source of phone info data and model properties for dynamic values; it starts as null and
        /// the phone info readers test its device sort before use.
        /// </summary>
        private IDeviceConnection _connection;


        // 2012-02-06 키값 없을 때 parsing 하지 않도록 cache 도입
        private Dictionary<string, object> _profileCache;
        /// <summary>
        /// Keyed by the plain path; a null result is stored too, so a missing item is not looked up
        /// again.
        /// </summary>
        private Dictionary<string, DataFieldInfo> _fieldInfoCache;
        /// <summary>
        /// Keyed by the plain path; a null result is stored so that items that are missing or are
        /// not enums are not read again.
        /// </summary>
        private Dictionary<string, EnumInfo> _enumInfoCache;

        public DeviceProfile()
        {
            _connection = null;
            // Keys are the path, or "path:attr" when an attribute is given; GetPropertyValue and
            // GetAttributeValue build keys the same way in this one dictionary, so whichever runs
            // first for a pair sets the cached value both will return.
            _profileCache = new System.Collections.Generic.Dictionary<string, object>();
            _fieldInfoCache = new Dictionary<string, DataFieldInfo>();
            _enumInfoCache = new Dictionary<string, EnumInfo>();
        }

        public DeviceManagerLib.DeviceProfile DeviceProfileCore
        {
            set
            {
                // Storing the core and reading its document info in one step keeps Version and
                // Category matched to the document; there is no getter, so the core cannot be read
                // back.
                _DeviceProfile = value;
                ((DeviceManagerLib.IDeviceProfile)_DeviceProfile).GetDocumentInfo(out _version, out _category);
            }
        }

        public string Version
        {
            get { return _version; }
        }

        /// <summary>
        /// Setting Category replaces the value read from the document and so changes the paths
        /// GetLinkedValue builds.
        /// </summary>
        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }

        public IDeviceConnection Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }

        /// <summary>
        /// Maps a numeric path code to a relative path through a new ProfileConstant for the
        /// current version, so the result depends on DeviceProfileCore having been set.
        /// </summary>
        public string ConvProfilePath(int ePath)
        {
            string path;
            ProfileConstant profileConstant = new ProfileConstant();

            path = profileConstant.GetPath(_version, ePath);

            return path;
        }

        //path=SDP/[category]/

        #region IDeviceProfile 멤버

        public IProfileItem GetProfileItem(int ePath)
        {
            string szPath = ConvProfilePath(ePath);
            return GetProfileItem(szPath);
        }

        public string GetPropertyValue(int ePath)
        {
            string szPath = ConvProfilePath(ePath);
            return GetPropertyValue(szPath);
        }

        public string GetAttributeValue(int ePath, string attr)
        {
            string szPath = ConvProfilePath(ePath);
            return GetAttributeValue(szPath, attr);
        }

        public DataFieldInfo GetFieldInfo(int ePath)
        {
            string szPath = ConvProfilePath(ePath);
            return GetFieldInfo(szPath);
        }

        /// <summary>
        /// The resolved path is used as a composite format string, so a "{0}" in it receives param;
        /// for example "A/{0}/B" with param "2" gives "A/2/B".
        /// </summary>
        public DataFieldInfo GetFieldInfo(int ePath, string param)
        {
            string szPath = ConvProfilePath(ePath);
            return GetFieldInfo(String.Format(szPath, param));
        }

        public EnumInfo GetEnumInfo(int ePath)
        {
            string szPath = ConvProfilePath(ePath);
            return GetEnumInfo(szPath);
        }

        /// <summary>
        /// Here param is appended straight onto the resolved path, with no separator and no
        /// formatting.
        /// </summary>
        public EnumInfo GetEnumInfo(int ePath, string param)
        {
            string szPath = ConvProfilePath(ePath);
            return GetEnumInfo(szPath + param);
        }

        public bool CheckItem(int ePath)
        {
            string szPath = ConvProfilePath(ePath);
            return CheckItem(szPath);
        }

        /// <summary>
        /// Not cached: each call queries the core and wraps a found item in a ProfileItem whose
        /// Parent is this profile; a missing item gives null.
        /// </summary>
        public IProfileItem GetProfileItem(string path)
        {
            DeviceManagerLib.IProfileItem pi = null;

            string sz = "SDP/" + path;
            ((DeviceManagerLib.IDeviceProfile)_DeviceProfile).GetProfileItem(sz, out pi);
            if (pi != null)
            {
                return new ProfileItem()
                {
                    ProfileItemCore = pi,
                    Parent = this
                };
            }

            return null;
        }

        public string GetPropertyValue(string path)
        {
            return GetPropertyValue(path, null);
        }
        /// <summary>
        /// For path "X/Y" and attrib "Port" the cache key is "X/Y:Port", and with no attrib it is
        /// just "X/Y"; a cached entry is returned as it is, even when it is null.
        /// </summary>
        public string GetPropertyValue(string path, string attrib)
        {
            string value = null;
            string key = path + (attrib == null ? "" : ":" + attrib);

            try
            {
                if (_profileCache.ContainsKey(key))
                {
                    return _profileCache[key] as string;
                }

                string sz = "SDP/" + path;
                ((DeviceManagerLib.IDeviceProfile)_DeviceProfile).GetPropertyValue(sz, out value);

                // Only items whose stored value is "DynamicRequest" are resolved at run time; any
                // other value is cached and returned as read.
                if (value == "DynamicRequest")
                {
                    IProfileItem pi = GetProfileItem(path);

                    string source = pi.GetAttribute("Source");
                    string field = pi.GetAttribute("Field");
                    String multiValue = "";
                    // A dynamic item without a Source returns null straight away, so this outcome
                    // is never cached and is worked out again on each call.
                    if (source == null)
                        return null;

                    if (source == "PhoneInfoData")
                    {
                        string dataPath = pi.GetAttribute("DataPath");
                        // With no DataPath on the item, each child gives its own DataPath and
                        // Field, and the converted values are joined with "&".
                        if(dataPath == null)
                        {
                            for(IProfileItem item = pi.FirstChild; item != null; item = item.NextSibling)
                            {
                                try
                                {
                                    dataPath = item.GetAttribute("DataPath");
                                    field = item.GetAttribute("Field");
                                    value = GetPhoneInfoDataPathValue(dataPath, field);
                                    string tClassName = item.GetAttribute("TypeConverter");
                                    if (tClassName != null)
                                    {
                                        ITypeConverter tAssembly = TypeConverter.ConverterFactory.QueryConverter(tClassName);
                                        value = tAssembly.Convert(value);

                                        // The "(null)" placeholder keeps positions aligned;
                                        // converted values "1", null and "3" join to "1&(null)&3".
                                        if (value == null)
                                            value = "(null)";
                                    }
                                    else
                                    {
                                        // Children without their own TypeConverter go through the
                                        // converter registered as "PrioritySelect".
                                        ITypeConverter tAssembly = TypeConverter.ConverterFactory.QueryConverter("PrioritySelect");
                                        value = tAssembly.Convert(value);
                                        if (value == null)
                                            value = "(null)";
                                    }
                                    // The first value has no leading separator; a child whose
                                    // lookup throws adds nothing to the joined string.
                                    if (multiValue == "")
                                    {
                                        multiValue = value;
                                    }
                                    else
                                    {
                                        multiValue += "&";
                                        multiValue += value;
                                    }
                                }
                                catch (Exception e)
                                {
                                }
                            }
                            value = multiValue;
                        }
                        else
                        {
                            try
                            {
                                // When an attrib is given and DataPath has the "table:column"
                                // form, the column is replaced; for example "Net:Port" with attrib
                                // "Speed" becomes "Net:Speed". Any text after a second colon is
                                // dropped.
                                if(attrib != null)
                                {
                                    string [] splits = dataPath.Split(':');
                                    if(splits.Length >= 2)
                                    {
                                        dataPath = splits[0] + ":" + attrib;
                                    }
                                }
                            }
                            catch(Exception e)
                            {
                            }
                            value = GetPhoneInfoDataPathValue(dataPath, field);
                        }

                    }
                    else if (source == "DeviceRegistry")
                    {
                        string dataPath = pi.GetAttribute("dataPath");
                        value = ReadFromDeviceRegistry(dataPath);
                    }

                    // The item-level converter runs after the source has been resolved, so a
                    // joined multi-value string reaches it as one whole string.
                    string className = pi.GetAttribute("TypeConverter");
                    if (className != null)
                    {
                        ITypeConverter assembly = TypeConverter.ConverterFactory.QueryConverter(className);
                        value = assembly.Convert(value);
                    }

                    // The Default attribute is used only when the result is null; an empty string
                    // is kept.
                    if (value == null)
                    {
                        value = pi.GetAttribute("Default");
                    }
                }
            }
            catch (Exception e)
            {
                // After an exception the value reached so far, often null, is still cached below,
                // so the failed lookup is not retried.
                Trace.WriteLine(e.StackTrace);
            }

            _profileCache[key] = value;
            return value;
        }

        /// <summary>
        /// Reads one named attribute straight from the core item, with no dynamic resolution; a
        /// missing item caches null, while an exception caches "".
        /// </summary>
        public string GetAttributeValue(string path, string attr)
        {
            string value = null;
            string key = path + (attr == null ? "" : ":" + attr);

            try
            {
                DeviceManagerLib.IProfileItem item = null;

                // 2012-02-06
                if (_profileCache.ContainsKey(key))
                {
                    // 2012-02-06 키값 없을 때 parsing 하지 않도록 cache 도입
                    return _profileCache[key] as string;
                }


                string sz = "SDP/" + path;
                ((DeviceManagerLib.IDeviceProfile)_DeviceProfile).GetProfileItem(sz, out item);
                if (item != null)
                {
                    item.GetAttribute(attr, out value);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
                value = "";
            }

            _profileCache[key] = value;
            return value;
        }

        /// <summary>
        /// Builds a DataFieldInfo from the item's attributes, where missing text attributes become
        /// "" and missing numbers 0; a missing item gives a cached null.
        /// </summary>
        public DataFieldInfo GetFieldInfo(string path)
        {
            DataFieldInfo di = null;
            try
            {
                // 2012-02-06
                if (_fieldInfoCache.ContainsKey(path))
                {
                    // 2012-02-06 키값 없을 때 parsing 하지 않도록 cache 도입
                    return _fieldInfoCache[path];
                }

                IProfileItem item = GetProfileItem(path);
                string val;
                if (item != null)
                {
                    di = new DataFieldInfo();
                    di.tagType = TagType.field;

                    val = item.GetAttribute("Name");
                    di.name = (val == null) ? "" : val;

                    val = item.GetAttribute("Count");
                    // A non-numeric Count or MaxLength makes int.Parse throw; the catch below then
                    // caches and returns the partly filled di, with later fields left at their
                    // defaults.
                    di.count = (val == null) ? 0 : int.Parse(val);

                    val = item.GetAttribute("Type");
                    di.dataType = (val == null) ? "" : val;

                    val = item.GetAttribute("Value");
                    if (val == "DynamicRequest")
                    {
                        // A dynamic Value is resolved through GetPropertyValue, which caches it
                        // apart from the field info cache used here.
                        val = GetPropertyValue(path);
                    }
                    di.value = (val == null) ? "" : val;

                    val = item.GetAttribute("Charset");
                    di.charset = (val == null) ? "" : val;

                    val = item.GetAttribute("MaxLength");
                    di.maxLength = (val == null) ? 0 : int.Parse(val);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            _fieldInfoCache[path] = di;
            return di;
        }

        /// <summary>
        /// With category "Phone" and link "Dial" this resolves "Phone/Links/Dial", which is read as
        /// "SDP/Phone/Links/Dial" with full dynamic resolution and caching.
        /// </summary>
        public string GetLinkedValue(string link)
        {
            string sPath = _category + "/" + "Links/" + link;
            string sValue = GetPropertyValue(sPath);
            return sValue;
        }

        /// <summary>
        /// Only core items that implement IEnumItem produce an EnumInfo, with each element's name,
        /// value and type copied by index; anything else, including an exception, caches null.
        /// </summary>
        public EnumInfo GetEnumInfo(string path)
        {
            EnumInfo ei;
            DeviceManagerLib.IProfileItem pi = null;
            try
            {
                // 2012-02-06
                if (_enumInfoCache.ContainsKey(path))
                {
                    // 2012-02-06 키값 없을 때 parsing 하지 않도록 cache 도입
                    return _enumInfoCache[path];
                }

                string sz = "SDP/" + path;
                ((DeviceManagerLib.IDeviceProfile)_DeviceProfile).GetProfileItem( sz , out pi);

                if (pi != null)
                {
                    DeviceManagerLib.IEnumItem igue = pi as DeviceManagerLib.IEnumItem;

                    if (igue != null)
                    {
                        int nCount = igue.GetElementCount();
                        ei = new EnumInfo(nCount);
                        ei.count = nCount;
                        ei.name = igue.GetName();
                        for (int i = 0; i < nCount; i++)
                        {
                            string name, value, type;

                            igue.GetElement(i, out name, out value, out type);

                            ei.elements[i].name = name;
                            ei.elements[i].value = value;
                            ei.elements[i].type = type;
                        }
                    }
                    else
                    {
                        ei = null;
                    }
                }
                else
                {
                    ei = null;
                }
            }
            catch (Exception e)
            {
                ei = null;
                Trace.WriteLine(e.StackTrace);
            }

            _enumInfoCache[path] = ei;
            return ei;
        }

        /// <summary>
        /// Not cached, so each call queries the core; an exception is traced and reported as false.
        /// </summary>
        public bool CheckItem(string path)
        {
            DeviceManagerLib.IProfileItem pi = null;
            try
            {
                string sz = "SDP/" + path;
                ((DeviceManagerLib.IDeviceProfile)_DeviceProfile).GetProfileItem(sz, out pi);
                if (pi != null)
                {
                    return true;
                }

            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return false;
        }
        public CommunicationInfo GetCommunicationInfo(string path)
        {
            return null;
        }

        private void CreatePhonInfoParser()
        {
        }

        /// <summary>
        /// Splits "table:column" at the first colon and brackets the table, so "Net:Port" becomes
        /// GetProperty("[Net]", "Port"); only connections of sort SORT_DEVICE are queried, and an
        /// empty result or an exception gives null.
        /// </summary>
        private string ReadFromPhoneInfoData(string dataPath)
        {
            try
            {
                if (_connection == null)
                {
                    System.Diagnostics.Trace.WriteLine("_connection is null, Isn't it problem?");
                }
                else if (_connection.Parent.DeviceSort == SortOfDevice.SORT_DEVICE)
                {
                    CreatePhonInfoParser();

                    int split = dataPath.IndexOf(':');
                    string table = dataPath.Substring(0, split);
                    string column = dataPath.Substring(split + 1);

                    string result = _connection.Parent.PhoneInfoHelper.GetProperty("[" + table + "]", column);
                    if (result.Length > 0)
                    {
                        return result;
                    }
                }
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Brackets the whole dataPath as the table and searches it for field; there is no null
        /// check on _connection here, so a missing connection throws inside the try and gives null.
        /// </summary>
        private string QueryRecordFromPhoneInfoData(string dataPath, string field)
        {
            try
            {
                if (_connection.Parent.DeviceSort == SortOfDevice.SORT_DEVICE)
                {
                    CreatePhonInfoParser();

                    string result = _connection.Parent.PhoneInfoHelper.SearchDBField("[" + dataPath + "]", field);

                    if (result.Length > 0)
                    {
                        return result;
                    }
                }
            }
            catch (Exception e)
            {
            }

            return null;
        }

        private string ReadFromDeviceRegistry(string dataPath)
        {
            string DCAProgID = _connection.GetModelDBProperty("DCAProgID");
            if (DCAProgID == "Quavilor.DeviceService.DCA.DeviceDataWM") {
            }
            return null;
        }

        /// <summary>
        /// A colon in dataPath selects a single property read, and otherwise a record search by
        /// field; a null dataPath throws, and the callers' exception handlers deal with it.
        /// </summary>
        private string GetPhoneInfoDataPathValue(string dataPath, string field)
        {
            string value = null;
            if (dataPath.Contains(":"))
            {
                value = ReadFromPhoneInfoData(dataPath);
            }
            else
            {
                value = QueryRecordFromPhoneInfoData(dataPath, field);
            }

            return value;
        }

        #endregion
    }
}
