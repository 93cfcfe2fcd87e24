// Stand-in for AddinExpress.Outlook.SecurityManager (Add-in Express's Outlook security manager): it
// switches off Outlook's object-model security warnings for the Outlook application it is connected to.
// Outlook's warnings don't exist here, so it only keeps the connection and the switch.
using System;

namespace AddinExpress.Outlook
{
    public class SecurityManager : IDisposable
    {
        private object _application;
        private bool _disableOOMWarnings;

        /// <summary>Connects to the Outlook application whose warnings are switched.</summary>
        public void ConnectTo(object application)
        {
            if (application == null)
                throw new ArgumentNullException("application");
            _application = application;
        }

        /// <summary>Can be switched only while connected.</summary>
        public bool DisableOOMWarnings
        {
            get { return _disableOOMWarnings; }
            set
            {
                if (_application == null)
                    throw new InvalidOperationException("The security manager is not connected.");
                _disableOOMWarnings = value;
            }
        }

        public void Dispose()
        {
            _disableOOMWarnings = false;
            _application = null;
        }
    }
}
