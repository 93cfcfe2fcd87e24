/*
 * Enumerations matching native Windows Media values: a three-state stream selection, and the tag
 * that says how an attribute value's bytes are read.
 */
namespace CalleVex.Media.MetaData
{
    public enum WMT_STREAM_SELECTION
    {
        WMT_OFF,
        WMT_CLEANPOINT_ONLY,
        WMT_ON
    }

    public enum WMT_ATTR_DATATYPE
    {
        WMT_TYPE_DWORD = 0,
        WMT_TYPE_STRING = 1,
        WMT_TYPE_BINARY = 2,
        WMT_TYPE_BOOL = 3,
        WMT_TYPE_QWORD = 4,
        WMT_TYPE_WORD = 5,
        WMT_TYPE_GUID = 6,
        WMT_TYPE_BYTE = 7,
        WMT_TYPE_DWORD_2 = 8,
    }
}
