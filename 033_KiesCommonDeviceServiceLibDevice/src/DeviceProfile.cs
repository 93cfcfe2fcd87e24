/*
 * Wraps a DeviceManagerLib profile document and answers lookups either by numeric id or by path. A
 * numeric id becomes a path through ProfileConstant and the document version, and GetXmlPath then
 * turns that path into an XML path. Property, attribute, field and enum lookups are memoized in
 * three per-instance dictionaries, and null or partly built results are stored as well. A property
 * whose stored value is "DynamicRequest" is rebuilt from its item's attributes: phone-info
 * sections or records are read through the PhoneInfoParser passed to SetPhoneInfoHelper, then a
 * type converter and a default are applied. DeviceProfileCore must be set before any lookup that
 * reaches the document, and the parser must be set before dynamic phone-info values can resolve.
 */
using System;
using System.Text;
using System.Collections.Generic;
using DeviceManagerLib;
using Kies.Interface.Device;
using System.Windows;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using System.Diagnostics;
using Kies.Common.DeviceServiceLib.DeviceManagement.TypeConverter;
using Kies.Common.DeviceServiceLib.Util;
using IDeviceProfile = Kies.Interface.Device.IDeviceProfile;
using IProfileItem = Kies.Interface.Device.IProfileItem;

namespace Kies.Common.DeviceServiceLib.DeviceManagement
{
    public class DeviceProfile : IDeviceProfile
    {
        /// <summary>
        /// Underlying document, reached through its DeviceManagerLib.IDeviceProfile interface by
        /// every path lookup; it is assigned only through DeviceProfileCore.
        /// </summary>
        DeviceManagerLib.DeviceProfile _DeviceProfile = null;
        /// <summary>
        /// Filled together with _category by the DeviceProfileCore setter; ConvProfilePath uses it
        /// to pick the path table for numeric ids.
        /// </summary>
        string _version = null;
        string _category = null;
        private PhoneInfoParser _phoneInfo;
        /// <summary>
        /// Keys are the path, or path + ":" + attribute. GetPropertyValue(p, a) and
        /// GetAttributeValue(p, a) build the same key, so whichever runs first supplies the cached
        /// answer for both.
        /// </summary>
        private Dictionary<string, object> _profileCache = null;
        private Dictionary<string, DataFieldInfo> _fieldInfoCache = null;
        private Dictionary<string, EnumInfo> _enumInfoCache = null;
        /// <summary>
        /// Changes three things: which paths GetXmlPath leaves unprefixed, whether
        /// GetAttributeValue falls back to child elements, and whether GetFieldInfo gives top-level
        /// Applications entries special handling.
        /// </summary>
        private bool _SupportUpgradeModel = false;

        public DeviceProfile()
        {
            this._profileCache = new Dictionary<string, object>();
            this._fieldInfoCache = new Dictionary<string, DataFieldInfo>();
            this._enumInfoCache = new Dictionary<string, EnumInfo>();
        }

        /// <summary>
        /// Write-only. Setting it also reads version and category from the document, which
        /// overwrites any Category assigned earlier.
        /// </summary>
        public DeviceManagerLib.DeviceProfile DeviceProfileCore
        {
            set
            {
                this._DeviceProfile = value;
                ((DeviceManagerLib.IDeviceProfile)_DeviceProfile).GetDocumentInfo(out _version, out _category);
            }
        }

        public bool SupportUpgradeModel
        {
            get { return _SupportUpgradeModel; }
            set { _SupportUpgradeModel = value; }
        }

        public string Version
        {
            get
            {
                return _version;
            }
        }

        public string Category
        {
            get
            {
                return _category;
            }
            set
            {
                this._category = value;
            }
        }

        /// <summary>
        /// Adds the "SDP/" prefix unless the path belongs at the document root. Without the upgrade
        /// model, paths starting with Applications, Devconinfo or Deviceinfo (ignoring case) stay
        /// unprefixed; with it, only Devconinfo and Deviceinfo do. Example: "Contacts/Name" becomes
        /// "SDP/Contacts/Name", and in the upgrade model "Applications:Foo" becomes
        /// "SDP/Applications:Foo".
        /// </summary>
        protected string GetXmlPath(string path)
        {
            if (!_SupportUpgradeModel)
            {
                if (path.ToUpperInvariant().StartsWith("Applications".ToUpperInvariant())
                   || path.ToUpperInvariant().StartsWith("Devconinfo".ToUpperInvariant())
                   || path.ToUpperInvariant().StartsWith("Deviceinfo".ToUpperInvariant()))
                {
                    return path;
                }
            }
            else
            {
                if (path.ToUpperInvariant().StartsWith("Devconinfo".ToUpperInvariant()) || path.ToUpperInvariant().StartsWith("Deviceinfo".ToUpperInvariant()))
                {
                    return path;
                }
            }

            // Reached only when no prefix test matched. In the upgrade model a path containing
            // "Deviceinfo" further in (case-sensitive), such as "X/Deviceinfo/Y", is still
            // returned unchanged.
            if (_SupportUpgradeModel)
            {
                if (path.Contains("Deviceinfo"))
                {
                    return String.Format("{0}", path);
                }

            }
            else
            {
                return String.Format("SDP/{0}", path);
            }

            return String.Format("SDP/{0}", path);
        }

        public void SetPhoneInfoHelper(PhoneInfoParser phoneInfo)
        {
            _phoneInfo = phoneInfo;
        }

        /// <summary>
        /// Every int overload below resolves its id here, using the path table that matches the
        /// document's version.
        /// </summary>
        public string ConvProfilePath(int ePath)
        {
            return new Kies.Interface.Device.ProfileConstant().GetPath(this._version, ePath);
        }

        public IProfileItem GetProfileItem(int ePath)
        {
            return this.GetProfileItem(this.ConvProfilePath(ePath));
        }

        public string GetPropertyValue(int ePath)
        {
            return this.GetPropertyValue(this.ConvProfilePath(ePath));
        }

        /// <summary>
        /// Returns true for any value containing "true", ignoring case; a missing value or any
        /// other value returns defaultvalue. So with defaultvalue true, even a "false" value yields
        /// true.
        /// </summary>
        public bool GetPropertyValueBoolean(int ePath, bool defaultvalue)
        {
            string result = this.GetPropertyValue(this.ConvProfilePath(ePath));

            if (result != null && result.ToLower().Contains("true"))
            {
                return true;
            }
            else
            {
                return defaultvalue;
            }
        }

        public string GetAttributeValue(int ePath, string attr)
        {
            return this.GetAttributeValue(this.ConvProfilePath(ePath), attr);
        }

        public DataFieldInfo GetFieldInfo(int ePath)
        {
            return this.GetFieldInfo(this.ConvProfilePath(ePath));
        }

        /// <summary>
        /// The uint overloads cast to int and reuse the int path; under the default unchecked cast,
        /// values above int.MaxValue become negative ids.
        /// </summary>
        public bool CheckItem(uint ePath)
        {
            return this.CheckItem((int)ePath);
        }

        public DataFieldInfo GetFieldInfo(uint ePath)
        {
            return this.GetFieldInfo((int)ePath);
        }

        /// <summary>
        /// The resolved path acts as a format string: a path containing {0} gets param substituted
        /// there, and a path without placeholders ignores param.
        /// </summary>
        public DataFieldInfo GetFieldInfo(int ePath, string param)
        {
            return this.GetFieldInfo(String.Format(this.ConvProfilePath(ePath), param));
        }

        public EnumInfo GetEnumInfo(int ePath)
        {
            return this.GetEnumInfo(this.ConvProfilePath(ePath));
        }

        /// <summary>
        /// Unlike the field overload, this one appends param to the path instead of formatting it
        /// in.
        /// </summary>
        public EnumInfo GetEnumInfo(int ePath, string param)
        {
            return this.GetEnumInfo(this.ConvProfilePath(ePath) + param);
        }

        public bool CheckItem(int ePath)
        {
            return this.CheckItem(this.ConvProfilePath(ePath));
        }

        /// <summary>
        /// Builds a new wrapper on each call with Parent set to this profile; returns null when the
        /// document has no item at the mapped path. The result is not cached.
        /// </summary>
        public IProfileItem GetProfileItem(string path)
        {
            DeviceManagerLib.IProfileItem item;

            ((DeviceManagerLib.IDeviceProfile)_DeviceProfile).GetProfileItem(this.GetXmlPath(path), out item);

            if (item != null)
            {
                return new ProfileItem { ProfileItemCore = item, Parent = this };
            }
            else
            {
                return null;
            }
        }

        public string GetPropertyValue(string path)
        {
            return GetPropertyValue(path, null);
        }

        /// <summary>
        /// The cache is checked first, so a value resolved once, even a null one, never reaches the
        /// document again. A stored value of "DynamicRequest" is replaced by data from the source
        /// named in the item's attributes, then converted, then given its Default. attrib only
        /// matters for PhoneInfoData items that have their own DataPath.
        /// </summary>
        public string GetPropertyValue(string path, string attrib)
        {
            string result = null;
            // Example: path "A/B" with attrib "Color" gives the key "A/B:Color"; a null attrib
            // gives just "A/B".
            string key = path + (attrib == null ? string.Empty : ":" + attrib);

            try
            {
                if (this._profileCache.ContainsKey(key))
                {
                    return this._profileCache[key] as string;
                }

                ((DeviceManagerLib.IDeviceProfile)_DeviceProfile).GetPropertyValue(this.GetXmlPath(path),
                                                                                   out result);

                // The item's attributes drive resolution: Source picks the origin, DataPath and
                // Field locate the data, and TypeConverter and Default finish it.
                if (result == "DynamicRequest")
                {
                    IProfileItem item = this.GetProfileItem(path);
                    string dataSource = item.GetAttribute("Source");
                    string field = null;

                    // This early return skips the cache write, so an item without Source is looked
                    // up again on the next call.
                    if (dataSource == null)
                    {
                        return null;
                    }

                    field = item.GetAttribute("Field");

                    // A Source other than the two handled here leaves result as the literal
                    // "DynamicRequest" going into conversion.
                    switch (dataSource)
                    {
                        case "PhoneInfoData":
                            string dataPath = item.GetAttribute("DataPath");

                            // Without its own DataPath, the item's children each supply a DataPath
                            // and Field. Their converted values are joined with "&", and "(null)"
                            // stands in for a null one. Example: children yielding "a", null and
                            // "c" give "a&(null)&c".
                            if (dataPath == null)
                            {
                                StringBuilder combination = new StringBuilder();

                                try
                                {
                                    IProfileItem phoneInfoChilditem = item.FirstChild;

                                    if (phoneInfoChilditem != null)
                                    {
                                        dataPath = phoneInfoChilditem.GetAttribute("DataPath");
                                        field = phoneInfoChilditem.GetAttribute("Field");
                                        result = GetPhoneInfoDataPathValue(dataPath, field);

                                        string converterType1 =
                                            phoneInfoChilditem.GetAttribute("TypeConverter");

                                        // A child without a TypeConverter attribute uses the
                                        // "PrioritySelect" converter.
                                        result =
                                            ConverterFactory.QueryConverter(
                                                converterType1 == null ? "PrioritySelect" : converterType1).Convert(result);

                                        if (result == null)
                                        {
                                            result = "(null)";
                                        }

                                        combination.Append(result);

                                        while ((phoneInfoChilditem = phoneInfoChilditem.NextSibling) != null)
                                        {
                                            dataPath = phoneInfoChilditem.GetAttribute("DataPath");
                                            field = phoneInfoChilditem.GetAttribute("Field");
                                            result = GetPhoneInfoDataPathValue(dataPath, field);

                                            string converterType2 =
                                                phoneInfoChilditem.GetAttribute("TypeConverter");

                                            result =
                                                ConverterFactory.QueryConverter(
                                                    (converterType2 == null ? "PrioritySelect" : converterType2)).Convert(result);

                                            if (result == null)
                                            {
                                                result = "(null)";
                                            }

                                            combination.AppendFormat("&{0}", result);
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }

                                // The catch above swallows any failure while walking the children,
                                // so the result holds whatever was joined before the failure, or
                                // an empty string if nothing was.
                                result = combination.ToString();

                                // This break skips the attrib handling below, but the item's own
                                // TypeConverter and Default are still applied after the switch.
                                break;
                            }
                            
                            // attrib replaces the key part of a "section:key" DataPath. Example:
                            // "Info:Model" with attrib "Serial" becomes "Info:Serial"; a DataPath
                            // without a colon is left unchanged.
                            if (attrib != null)
                            {
                                string[] records = dataPath.Split(new[] { ':' });
                            
                                if (records.Length >= 2)
                                {
                                    dataPath = string.Format("{0}:{1}", records[0], attrib);
                                }
                            }
                            
                            result = GetPhoneInfoDataPathValue(dataPath, field);

                            break;

                        // ReadFromDeviceRegistry returns null, so for this source the outcome
                        // depends only on TypeConverter and Default.
                        case "DeviceRegistry":
                            result = ReadFromDeviceRegistry(item.GetAttribute("dataPath"));
                            break;
                    }

                    string converterType =
                        item.GetAttribute("TypeConverter");

                    if (converterType != null)
                    {
                        result =
                            ConverterFactory.QueryConverter(converterType).Convert(result);
                    }

                    // Default is used only when both the source and the converter produced null.
                    if (result == null)
                    {
                        result = item.GetAttribute("Default");
                    }
                }
            }
            
            catch (Exception e)
            {
                // The error is logged, and whatever result held at that moment is cached and
                // returned, for example the raw document value if dynamic resolution threw.
                Trace.WriteLine("[KIESDM] " + e.StackTrace);
            }

            this._profileCache[key] = result;

            return result;
        }

        /// <summary>
        /// Reads attribute attr of the item at path, sharing the cache with GetPropertyValue. In
        /// the upgrade model a missing attribute is looked for instead as a child element of the
        /// same name (ignoring case), and that child's text becomes the value. A missing item
        /// caches null, while an exception caches an empty string.
        /// </summary>
        public string GetAttributeValue(string path, string attr)
        {
            string result = null;
            string key = path + (attr == null ? string.Empty : ":" + attr);

            try
            {
                DeviceManagerLib.IProfileItem item = null;

                if (this._profileCache.ContainsKey(key))
                {
                    return this._profileCache[key] as string;
                }

                ((DeviceManagerLib.IDeviceProfile)_DeviceProfile).GetProfileItem(this.GetXmlPath(path), out item);

                if (item != null)
                {
                    item.GetAttribute(attr, out result);

                    if (SupportUpgradeModel && result == null)
                    {
                        ProfileItem temp = new ProfileItem();
                        temp.ProfileItemCore = item;
                        temp.Parent = this;

                        IProfileItem child = ((IProfileItem)temp).FirstChild;

                        // "type" is redirected to the Compatibility child, and its codes are
                        // translated to Type names. Example: attr "Type" with child text "model"
                        // yields "Custom", and unlisted text yields an empty string.
                        if (attr.ToLower().Equals("type"))
                        {
                            attr = "Compatibility";
                        }

                        // The loop keeps going after a match, so when several children match, the
                        // last one wins.
                        while (child != null)
                        {
                            if (child.name != null && child.name != "" && child.name.ToLower().Equals(attr.ToLower()))
                            {
                                result = child.GetText();

                                if (attr.Equals("Compatibility"))
                                {
                                    switch(result)
                                    {
                                        case "all":
                                            result = "Standard";
                                            break;
                                        case "platform":
                                            result = "Platform";
                                            break;
                                        case "model":
                                            result = "Custom";
                                            break;
                                        case "device":
                                            result = "Device";
                                            break;
                                        default:
                                            result = string.Empty;
                                            break;
                                    }
                                }
                            }

                            child = child.NextSibling;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.StackTrace);
                
                result = string.Empty;
            }

            this._profileCache[key] = result;

            return result;
        }
        /// <summary>
        /// Builds the same fields as the item branch of GetFieldInfo(string) but returns only the
        /// value text; flag does nothing except select this overload. Nothing is cached. It returns
        /// null for a null path or a missing item. The upgrade-model Applications branch uses it to
        /// read child elements such as path + "/Count".
        /// </summary>
        public string GetFieldInfo(string path, bool flag)
        {
            if (path == null)
            {
                return null;
            }
            DataFieldInfo info = null;

            try
            {
                IProfileItem item = this.GetProfileItem(path);
                string str;

                if (item != null)
                {
                    info = new DataFieldInfo();
                    info.tagType = TagType.ELEMENT;
                    str = item.GetAttribute("Name");
                    info.name = str == null ? string.Empty : str;
                    str = item.GetAttribute("Count");
                    // Count and MaxLength go through int.Parse, so a non-numeric attribute throws,
                    // and the exception is logged by the catch below.
                    info.count = str == null ? 0 : int.Parse(str);
                    str = item.GetAttribute("Type");
                    info.dataType = str == null ? string.Empty : str;
                    str = item.GetAttribute("Value");
                    if (str == "DynamicRequest")
                        str = this.GetPropertyValue(path);
                    info.value = str == null ? string.Empty : str;

                    // Charset is tried in three spellings, and the first one present wins.
                    str = item.GetAttribute("Charset");
                    if (str == null)
                    {
                        str = item.GetAttribute("charset");
                    }
                    if (str == null)
                    {
                        str = item.GetAttribute("CharSet");
                    }
                    info.charset = str == null ? string.Empty : str;
                    str = item.GetAttribute("MaxLength");
                    info.maxLength = str == null ? 0 : int.Parse(str);
                    str = item.GetAttribute("version");
                    info.version = str == null ? string.Empty : str;
                    str = item.GetAttribute("supportVersion");
                    info.supportVersion = str == null ? string.Empty : str;
                    str = item.GetAttribute("Detail");
                    info.detail = str == null ? string.Empty : str;
                    // When the Value attribute is absent or empty, the element's own text becomes
                    // the value.
                    if (string.IsNullOrEmpty(info.value))
                    {
                        str = item.GetText();
                        info.value = str == null ? string.Empty : str;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.StackTrace);
            }

            return info.value;
        }

        /// <summary>
        /// Returns the cached entry when present, including a cached null. Otherwise the info is
        /// built either from child elements (upgrade-model top-level Applications entries) or from
        /// the item's attributes. The result is cached under path even if it is null or partly
        /// filled after an exception.
        /// </summary>
        public DataFieldInfo GetFieldInfo(string path)
        {
            if (path == null)
            {
                return null;
            }

            DataFieldInfo info = null;

            try
            {
                if (this._fieldInfoCache.ContainsKey(path))
                {
                    return this._fieldInfoCache[path];
                }

                IProfileItem item = this.GetProfileItem(path);
                string str;

                // Top-level means there is no '/' after the first ':'. Example:
                // "Applications:Contacts" qualifies, while "Applications:Contacts/Name" does not.
                // A qualifying entry gets info only if its Category text contains "Sync";
                // otherwise null is cached.
                if (SupportUpgradeModel && path.ToUpperInvariant().StartsWith("Applications".ToUpperInvariant())
                    && path.Substring(path.IndexOf(':') + 1).IndexOf('/') < 0)
                {
                    if (GetFieldInfo(path + "/Category", true).IndexOf("Sync") >= 0)
                    {
                        info = new DataFieldInfo();
                        info.tagType = TagType.ELEMENT;
                        str = GetFieldInfo(path + "/Name", true);
                        // name comes from the path after the colon, so "Applications:Contacts"
                        // gives "Contacts".
                        info.name = path.Substring(path.IndexOf(':') + 1);
                        str = GetFieldInfo(path + "/Count", true);
                        info.count = str == null ? 0 : int.Parse(str);
                        // Compatibility codes map to the same Type names as in GetAttributeValue;
                        // a missing child gives an empty type.
                        str = GetFieldInfo(path + "/Compatibility", true);
                        if (str != null)
                        {
                            switch (str)
                            {
                                case "all":
                                    info.dataType = "Standard";
                                    break;
                                case "platform":
                                    info.dataType = "Platform";
                                    break;
                                case "model":
                                    info.dataType = "Custom";
                                    break;
                                case "device":
                                    info.dataType = "Device";
                                    break;
                                default:
                                    info.dataType = string.Empty;
                                    break;
                            }
                        }
                        else
                        {
                            info.dataType = string.Empty;
                        }
                        str = GetFieldInfo(path + "/Value", true);
                        // A "DynamicRequest" value is resolved through GetPropertyValue on the
                        // entry path itself, not on the Value child.
                        if (str == "DynamicRequest")
                            str = this.GetPropertyValue(path);
                        info.value = str == null ? string.Empty : str;
                        str = GetFieldInfo(path + "/Charset", true);
                        if (str == null)
                        {
                            str = GetFieldInfo(path + "/charset", true);
                        }
                        if (str == null)
                        {
                            str = GetFieldInfo(path + "/CharSet", true);
                        }
                        info.charset = str == null ? string.Empty : str;
                        str = GetFieldInfo(path + "/MaxLength", true);
                        info.maxLength = str == null ? 0 : int.Parse(str);
                        str = GetFieldInfo(path + "/version", true);
                        info.version = str == null ? string.Empty : str;
                        str = GetFieldInfo(path + "/SupportVersion", true);
                        info.supportVersion = str == null ? string.Empty : str;
                        str = GetFieldInfo(path + "/Detail", true);
                        info.detail = str == null ? string.Empty : str;
                    }
                }
                else if (item != null)
                {
                    info = new DataFieldInfo();
                    info.tagType = TagType.ELEMENT;
                    str = item.GetAttribute("Name");
                    info.name = str == null ? string.Empty : str;
                    str = item.GetAttribute("Count");
                    info.count = str == null ? 0 : int.Parse(str);
                    str = item.GetAttribute("Type");
                    info.dataType = str == null ? string.Empty : str;
                    str = item.GetAttribute("Value");
                    if (str == "DynamicRequest")
                        str = this.GetPropertyValue(path);
                    info.value = str == null ? string.Empty : str;
                    str = item.GetAttribute("Charset");
                    if (str == null)
                    {
                        str = item.GetAttribute("charset");
                    }
                    if (str == null)
                    {
                        str = item.GetAttribute("CharSet");
                    }
                    info.charset = str == null ? string.Empty : str;
                    str = item.GetAttribute("MaxLength");
                    info.maxLength = str == null ? 0 : int.Parse(str);
                    str = item.GetAttribute("version");
                    info.version = str == null ? string.Empty : str;
                    str = item.GetAttribute("supportVersion");
                    info.supportVersion = str == null ? string.Empty : str;
                    str = item.GetAttribute("Detail");
                    info.detail = str == null ? string.Empty : str;
                    if (string.IsNullOrEmpty(info.value))
                    {
                        str = item.GetText();
                        info.value = str == null ? string.Empty : str;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.StackTrace);
            }

            // Written even for a null result, so a missing item is not looked up again on later
            // calls.
            this._fieldInfoCache[path] = info;

            return info;
        }

        /// <summary>
        /// Reads a property under the current category's Links. Example: category "Phonebook" with
        /// link "Count" reads "Phonebook/Links/Count"; with a null category the path becomes
        /// "/Links/Count".
        /// </summary>
        public String GetLinkedValue(String link)
        {
            return GetPropertyValue(String.Format("{0}/Links/{1}", this._category, link));
        }

        /// <summary>
        /// Only items implementing IEnumItem produce info, and their elements' name, value and type
        /// are copied by index. A missing item, a non-enum item or an exception all cache null
        /// under path.
        /// </summary>
        public EnumInfo GetEnumInfo(string path)
        {
            if (path == null)
            {
                return null;
            }
            EnumInfo info;
            DeviceManagerLib.IProfileItem item = null;

            try
            {
                if (this._enumInfoCache.ContainsKey(path))
                {
                    return this._enumInfoCache[path];
                }

                ((DeviceManagerLib.IDeviceProfile)_DeviceProfile).GetProfileItem(this.GetXmlPath(path), out item);

                if (item != null)
                {
                    var nitem = item as DeviceManagerLib.IEnumItem;
                    if (nitem != null)
                    {
                        var count = nitem.GetElementCount();

                        info = new EnumInfo(count) {count = count, name = nitem.GetName()};
                        for (var i = 0; i < count; i++)
                        {
                            string strName, strValue, strType;
                            nitem.GetElement(i, out strName, out strValue, out strType);

                            info.elements[i].name = strName;
                            info.elements[i].value = strValue;
                            info.elements[i].type = strType;
                        }

                    }
                    else
                    {
                        info = null;
                    }
                }
                else
                {
                    info = null;
                }
            }
            catch (Exception e)
            {
                info = null;

                Trace.WriteLine("[KIESDM] " + e.StackTrace);
            }

            this._enumInfoCache[path] = info;

            return info;
        }

        /// <summary>
        /// True when the document has an item at the mapped path; a thrown error is logged and
        /// reported as false. Nothing is cached.
        /// </summary>
        public bool CheckItem(string path)
        {
            DeviceManagerLib.IProfileItem item = null;

            try
            {
                ((DeviceManagerLib.IDeviceProfile)_DeviceProfile).GetProfileItem(this.GetXmlPath(path), out item);

                if (item != null)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// Returns null for every path.
        /// </summary>
        public CommunicationInfo GetCommunicationInfo(string path)
        {
            return null;
        }

        private void CreatePhoneInfoParser()
        {
        }

        /// <summary>
        /// Splits "section:key" at the first colon and asks the parser for key within "[section]".
        /// Example: "Info:Model" asks for Model in "[Info]". Returns null when there is no parser,
        /// no colon, an empty or null value, or any exception.
        /// </summary>
        private String ReadFromPhoneInfoData(string dataPath)
        {
            try
            {
                if (_phoneInfo == null)
                {
                    Trace.WriteLine("[KIESDM] _device is null, Isn't it problem?");
                }
                else
                {
                    CreatePhoneInfoParser();

                    int index = dataPath.IndexOf(':');

                    if (index != -1)
                    {
                        string section = dataPath.Substring(0, index);
                        string key = dataPath.Substring(index + 1);
                        string value = _phoneInfo.GetProperty(string.Format("[{0}]", section), key);

                        if (value.Length > 0)
                        {
                            return value;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Searches the record section "[dataPath]" for field. An empty or null value, a missing
        /// parser or any exception gives null.
        /// </summary>
        private String QueryRecordFromPhoneInfoData(string dataPath, string field)
        {
            try
            {
                if (_phoneInfo == null)
                {
                    Trace.WriteLine("[KIESDM] _device is null, Isn't it problem?");
                }
                else
                {
                    CreatePhoneInfoParser();

                    string value = _phoneInfo.SearchDBField(String.Format("[{0}]", dataPath), field);

                    if (value.Length > 0)
                    {
                        return value;
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns null for any path.
        /// </summary>
        private String ReadFromDeviceRegistry(string dataPath)
        {
            return null;
        }

        /// <summary>
        /// A null dataPath throws at Contains; both callers in GetPropertyValue run inside try
        /// blocks that catch it.
        /// </summary>
        private String GetPhoneInfoDataPathValue(string dataPath, string field)
        {
            // a "section:key" path is read from the phoneinfo, 
            // otherwise query a db 
            if (dataPath.Contains(":"))
            {
                return ReadFromPhoneInfoData(dataPath);
            }

            return QueryRecordFromPhoneInfoData(dataPath, field);
        }
    }
}
