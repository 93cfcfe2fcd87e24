/*
 * Carries a disc's table of contents into an album lookup and brings the matching album responses
 * back.
 */
using System.Collections.Generic;
using AMG.Lasso;

namespace Kies.Plugin.DiscRipping
{
    public class AMGParam
    {
        public CdToc CDToc { get; set; }
        public IList<AlbumResponse> Response { get; set; }

        public AMGParam(CdToc toc)
        {
            CDToc = toc;
        }
    }
}
