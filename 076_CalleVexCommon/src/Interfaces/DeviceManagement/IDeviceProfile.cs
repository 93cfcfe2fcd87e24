/*
 * Defines read access to a device profile laid out as a tree of items, addressed either by string
 * path or by int ePath. IProfileItem walks the tree through FirstChild and NextSibling, and most
 * lookups on IDeviceProfile come in one overload per addressing form.
 */
namespace CalleVex.Common.Interfaces.DeviceManagement
{
    public interface IProfileItem
    {
        IProfileItem FirstChild { get; }
        IProfileItem NextSibling { get; }
        string GetAttribute(string attr);

        int ChildItemCount { get; }
        string name { get; }
    }
    public interface IDeviceProfile
    {
        string Version { get; }
        string Category { get; set; }

        IDeviceConnection Connection { get; set; }

        /// <summary>
        /// ConvProfilePath returns a string for an int ePath, linking the two ways of addressing an
        /// item.
        /// </summary>
        string ConvProfilePath(int ePath);
        IProfileItem GetProfileItem(string path);

        string GetPropertyValue(string path);
        /// <summary>
        /// This overload adds an attribute name to the path lookup.
        /// </summary>
        string GetPropertyValue(string path, string attrib);
        string GetAttributeValue(string path, string attr);        

        DataFieldInfo GetFieldInfo(string path);

        EnumInfo GetEnumInfo(string path);
        bool CheckItem(string path);

        IProfileItem GetProfileItem(int ePath);

        string GetPropertyValue(int ePath);
        string GetAttributeValue(int ePath, string attr);

        DataFieldInfo GetFieldInfo(int ePath);
        /// <summary>
        /// The extra string param is passed along with the ePath, as in the matching GetEnumInfo
        /// overload.
        /// </summary>
        DataFieldInfo GetFieldInfo(int ePath, string param);

        EnumInfo GetEnumInfo(int ePath);
        EnumInfo GetEnumInfo(int ePath, string param);

        bool CheckItem(int ePath);
    }
}
