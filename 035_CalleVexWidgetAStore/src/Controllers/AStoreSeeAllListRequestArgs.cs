/*
 * Product list arguments tagged with a see-all type. The class adds no query pairs of its own, so
 * the query text is whatever the product list base builds. The one-argument constructor leaves
 * paging, status and sort to the base parameterless constructor.
 */
using System;

namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreSeeAllListRequestArgs : AStoreProductListRequestArgs
    {
        private String _seeAllType;

        public String SeeAllType
        {
            get { return _seeAllType; }
            set { _seeAllType = value; }
        }


        public AStoreSeeAllListRequestArgs(String seeAllType)
        {
            this.SeeAllType = seeAllType;
        }

        public AStoreSeeAllListRequestArgs(String seeAllType, string pageNo, string status, string sortby)
            : base(pageNo, status, sortby)
        {
            this.SeeAllType = seeAllType;
        }
    }
}
