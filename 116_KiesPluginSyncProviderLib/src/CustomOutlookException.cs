using System;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Description: This is Custom Exception (when Outlook or its folders can't be opened)
    /// </summary>
    public class CustomOutlookException : Exception
    {
        public CustomOutlookException(string sMessage) : base(sMessage)
        { }
    }
}
