using System;
using CmdAgentLib;

namespace FirmwareUpdate.Agent.Common
{
    /// <summary>
    /// Hands work that needs administrator rights to the administrator command agent.
    /// </summary>
    public static class AdminDelegator
    {
        /// <summary>
        /// Starts the administrator command agent; false when it can't be started (the user
        /// refused the rights).
        /// </summary>
        public static bool GetAuthorityAsAdmin()
        {
            try
            {
                new AdminCmdAgent();
                return true;
            }
            catch (Exception ex)
            {
                FUSDebug.WriteTrace("GetAuthorityAsAdmin False : " + ex.Message);
                return false;
            }
        }
    }
}
