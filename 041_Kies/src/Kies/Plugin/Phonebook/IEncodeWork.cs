/*
 * Contract with two parameterless void methods, IsEncodeValue and IsDecodeValue.
 */
namespace Kies.Plugin.Phonebook
{
    public interface IEncodeWork
    {
        void IsEncodeValue();
        void IsDecodeValue();
    }
}
