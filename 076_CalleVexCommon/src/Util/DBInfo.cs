/*
 * Declares a table cell kind plus TGUID and TFlags, plain value structs whose fields pack into 8
 * and 4 bytes.
 */
using System;

namespace CalleVex.Common.Util
{
    public enum TableCellType
    {
        Header,
        Item
    } ;

    public struct TGUID
    {
        public UInt16 Reserved;
        public Byte BYTE;
        public Byte DbType;
        public UInt32 UniqueID;
    };

    public struct TFlags
    {
        public Byte Sync1;
        public Byte Sync2;
        public Byte Status;
        public Byte Reserved;
    };
}
