namespace Kies.Common.Util
{
    /// <summary>
    /// What the update server says about the newest build of the plug-in host, of a plug-in or of
    /// the silent update: an XML file (root LiveUpdateInfo) with these four elements.
    /// </summary>
    public class LiveUpdateInfo
    {
        public string Version { get; set; }
        public string SDKVersion { get; set; }
        public string UpdateURL { get; set; }
        public string UpdateDesc { get; set; }
    }
}
