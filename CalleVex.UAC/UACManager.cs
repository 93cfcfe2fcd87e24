using System.Security.Principal;

namespace CalleVex.UAC
{
    /// <summary>
    /// User account control: whether this process runs with administrator rights.
    /// </summary>
    public static class UACManager
    {
        /// <summary>
        /// True when the process's user holds the Administrators role; false where no Windows
        /// identity can be read.
        /// </summary>
        public static bool IsAdministrator()
        {
            try
            {
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
