/*
 * Holds a field name with left-hand and right-hand support text strings.
 */
namespace Kies.Plugin.DeviceHost
{
    public class SupportFieldDataItem
    {
        public string FieldName { get; set; }
        public string LeftSupportContent { get; set; }
        public string RightSupportContent { get; set; }
    }
}
