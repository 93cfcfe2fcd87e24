using System;

namespace CalleVex.Services.DeviceManagementImpl.TypeConverter
{
    /// <summary>
    /// Convert one type to another type
    /// </summary>
    internal interface ITypeConverter
    {
        /// <summary>
        /// Convert INPUT into OUTPUT
        /// </summary>
        /// <param name="input">The input message</param>
        /// <returns>the output message</returns>
        string Convert(string input);
    }
}
