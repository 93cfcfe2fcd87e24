using System.Xml.Serialization;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// ATTRIBUTE
    /// </summary>
    public enum AttributeType
    {
        /// <summary>
        /// Members are numbered from 0 in order, so inserting a member would shift stored values.
        /// </summary>
        NORMAL = 0,
        READ_ONRY,
        DISABLE_DEL,
        HIDDEN,
        LOCK,
        // Names that the message viewer uses.
        NONE = NORMAL,
        RO = READ_ONRY,
        // Names that the backup-file converters (051) use.
        READONLY = READ_ONRY,
        READ_ONLY = READ_ONRY
    }
}
