// Stand-in for the native AStore marshal component (COM class MarshalServiceClass of the same
// native AStore plug-in library as ServicePluginClass), which no registry serves. Only the members
// the AStore plug-in (044, AStoreCryptoUtil) calls are here. The native component holds the store's
// key and computes its session phrase, file hash and block cipher; this stand-in has no such key
// and refuses: it hands out no key and leaves every output buffer as it is (zeros), so no session,
// file or package it would vouch for passes the store's checks.
using System;

namespace AStorePluginLib
{
    public class MarshalServiceClass
    {
        /// <summary>
        /// Would hand out the store's key. Hands out none.
        /// </summary>
        public void GetDiskKey(out string key)
        {
            key = string.Empty;
        }

        /// <summary>
        /// Would write the hash of the dataLength bytes at dataAddress into the hashLength bytes at
        /// hashAddress. Writes nothing.
        /// </summary>
        public void GetDiskSpace(long dataAddress, int dataLength, long hashAddress, int hashLength)
        {
        }

        /// <summary>
        /// Would write the session phrase made of the session id and shop id into the resultLength
        /// bytes at resultAddress. Writes nothing.
        /// </summary>
        public void GetPhraseEx(long sessionAddress, int sessionLength, long shopAddress, int shopLength,
            long resultAddress, int resultLength, string sessionID, string shopID)
        {
        }

        /// <summary>
        /// Would encrypt the length bytes at plainAddress into cipherAddress. Writes nothing.
        /// </summary>
        public void GetBlockSpaceEnc(long plainAddress, int length, long cipherAddress, int option)
        {
        }

        /// <summary>
        /// Would decrypt the length bytes at cipherAddress into plainAddress. Writes nothing.
        /// </summary>
        public void GetBlockSpaceDec(long cipherAddress, int length, long plainAddress, int option)
        {
        }
    }
}
