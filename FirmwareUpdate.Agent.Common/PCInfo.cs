using System.Security.Principal;

namespace FirmwareUpdate.Agent.Common
{
    public static class PCInfo
    {
        /// <summary>
        /// Whether this process runs with administrator rights.
        /// </summary>
        public static bool IsAdministrator()
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
