/*
 * Chooses configuration strings by registry checks: a service access key name depending on whether
 * this is the web-install version, and a server base URL depending on the real-server flag.
 */
namespace CalleVex.Common.Util
{
    public class AMGInfo
    {
        public static string GetServiceAccessKey()
        {
            string key = "";

            if (RegistryManager.IsWebInstallVer())
            {
                key = "WEB_INSTALL_SERVICE_ACCESS_KEY";
            }
            else
            {
                key = "OFFLINE_INSTALL_SERVICE_ACCESS_KEY";
            }

            return key;
        }

        public static string GetAMGServerUrl()
        {
            string address = "";

	        // The returned URL has no trailing slash, so callers must add one before appending
	        // paths.
	        if(RegistryManager.IsRealAMGServer()) {
		        address = "http://dmr.allmusic.com";
	        } else {
		        address = "http://dmrdev.allmusic.com";
	        }

            return address;
        }
    }
}
