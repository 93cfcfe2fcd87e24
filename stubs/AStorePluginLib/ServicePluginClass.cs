// Stand-in for the native AStore service plug-in (COM class AStorePluginLib.ServicePluginClass),
// which no registry serves. Only the member CalleVex.Common calls is here. The native component
// computes the store's hash that marks a downloaded application file as genuine; this stand-in has
// no such key and refuses: it leaves the caller's hash buffer as it is (zeros), so no file passes
// the check.
using System;

namespace AStorePluginLib
{
    public class ServicePluginClass
    {
        /// <summary>
        /// Would write the hash of the dataLength bytes at dataAddress into the hashLength bytes at
        /// hashAddress. Writes nothing: the check stays unpassed.
        /// </summary>
        public void GetDiskSpace(long dataAddress, int dataLength, long hashAddress, int hashLength)
        {
        }
    }
}
