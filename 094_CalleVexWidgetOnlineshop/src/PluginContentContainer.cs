/*
 * Carries the data for one store content request to StorePluginLib. It holds a list of content
 * IDs, filled by AddContent and emptied by ClearContent, and billing, DRM, album, resolution and
 * type values set through properties. Each Get method returns one value through an out parameter.
 * Callers read GetContentCount and then call GetContentID for indices 0 through count minus 1.
 */
using System.Collections.Generic;
using StorePluginLib;

namespace CalleVex.Widget.Onlineshop
{
    public class PluginContentContainer : StorePluginLib.ContentContainer
    {
        /// <summary>
        /// Keeps IDs in the order AddContent received them, duplicates included.
        /// </summary>
        private readonly List<string> _contentID = new List<string>();

        public string BillingWay { get; set; }

        public string IsDrm { get; set; }

        public string DrmFileType { get; set; }

        public string ContentResolution { get; set; }

        public string IsSavebox { get; set; }

        public int IsAlbum { get; set; }

        public int IsNonDrmPack { get; set; }

        public int ContentType { get; set; }

        public void GetContentCount(out int pcContent)
        {
            pcContent = _contentID.Count;
        }

        public void GetContentID(int idxContent, out string pContentID)
        {
            // An index outside the list throws ArgumentOutOfRangeException; for example, after two
            // AddContent calls, index 2 throws.
            pContentID = _contentID[idxContent];
        }

        public void GetBillingWay(out string pbstrBillingWay)
        {
            // Returns null when BillingWay was never set, and the other string getters behave the
            // same way.
            pbstrBillingWay = BillingWay;
        }

        public void GetIsDrm(out string pbstrIsDrm)
        {
            pbstrIsDrm = IsDrm;
        }

        public void GetDrmFileType(out string pbstrDrmFileType)
        {
            pbstrDrmFileType = DrmFileType;
        }

        public void GetIsAlbum(out int pIsAlbum)
        {
            // Int-valued properties read as 0 until assigned.
            pIsAlbum = IsAlbum;
        }

        public void GetIsSavebox(out string pIsSavebox)
        {
            pIsSavebox = IsSavebox;
        }

        public void GetIsNonDrmPackage(out int pIsNonDrmPack)
        {
            pIsNonDrmPack = IsNonDrmPack;
        }

        public void GetContentType(out int pContentType)
        {
            pContentType = ContentType;
        }

        public void GetContentResolution(out string pResolution)
        {
            pResolution = ContentResolution;
        }

        public void AddContent(string id)
        {
            _contentID.Add(id);
        }

        public void ClearContent()
        {
            // Clears only the ID list; the billing, DRM and type properties keep their values for
            // the next request.
            _contentID.Clear();
        }
    }
}
