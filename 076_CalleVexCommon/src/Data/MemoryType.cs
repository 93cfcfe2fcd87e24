using System;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Explicit values keep stored data stable.
    /// </summary>
    [Serializable]
    public enum MemoryType
    {
        Internal = 0,
        External = 1,
        Phone = 2,
        // Names that the widgets use.
        Device,
        SD,
        InternalMemory,
    }
}
