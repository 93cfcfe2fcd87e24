using Kies.Interface.Multimedia.DRM;

namespace Kies.Common.Metadata.DRM
{
    /// <summary>
    /// The host's DRM service (IDRMManagement): a DRM manager of its own for each caller, since a
    /// manager holds one open file at a time.
    /// </summary>
    public class DRMManagement : IDRMManagement
    {
        public IDRMManager GetDRMManager()
        {
            return new DRMManager();
        }
    }
}
