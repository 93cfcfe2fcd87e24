/*
 * Declares a one-method contract that maps an input string to a string.
 */
namespace Kies.Common.DeviceServiceLib.DeviceManagement.TypeConverter
{
    interface ITypeConverter
    {
        string Convert(string input);
    }
}
