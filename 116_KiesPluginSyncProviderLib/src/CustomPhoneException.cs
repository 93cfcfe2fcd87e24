using System;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Description: This is Custom Phone Exception (when Device Connnection error)
    /// </summary>
    public class CustomPhoneException : Exception
    {
        /// <summary>
        /// Message only; no inner exception is kept, so the original cause is lost.
        /// </summary>
        public CustomPhoneException(string sMessage) : base(sMessage)
        { }
    }
}
