using System;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Description: This is Custom Exception (when an outside API (Outlook, Redemption) can't be loaded)
    /// </summary>
    public class CustomAPILoadingException : Exception
    {
        public CustomAPILoadingException(string sMessage) : base(sMessage)
        { }
    }
}
