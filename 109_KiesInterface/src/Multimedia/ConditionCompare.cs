using System;

namespace Kies.Interface.Multimedia
{
    public enum CompareType
    {
        /// <summary>
        /// None is -1 so that 0 remains the first real type.
        /// </summary>
        None = -1,
        IntegerType,
        StringType,
        DateType,
        FilePathType
    }

    public enum ConditionCompare
    {
        None = -1,
        Equal,
        NotEqual,
        Bigger,
        Smaller,
        /// <summary>
        /// Range takes two bounds rather than one value.
        /// </summary>
        Range,
        Include,
        NotInclude,
        // A date within the recent days, weeks or months (Include of a date condition); the music manager's name.
        IN_THE_RECENT = Include
    }
}
