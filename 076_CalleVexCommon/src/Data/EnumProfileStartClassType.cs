using System;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Serialized by ordinal, so new members belong at the end.
    /// </summary>
    [Serializable]
    public enum EnumProfileStartClassType
    {
        STARTCLASS_TYPE_A,

        STARTCLASS_TYPE_B,

        STARTCLASS_TYPE_C,
        // Names that the device data service uses.
        DRIVING,
        // Names that the widgets use.
        System,
        User,
        ONE,
    }
}
