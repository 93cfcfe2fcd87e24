/*
 * Holds a list of wish item ids for a request; it adds no query fields itself, and the constructor
 * keeps the caller's list reference rather than a copy.
 */
using System.Collections.Generic;

namespace Evvinor.Plugin.AStore.Controllers
{
    public class AStoreDeleteWishListRequestArgs : AStoreRequestArgs
    {
        List<string> _wishItemIdList;

        public List<string> WishItemIdList
        {
            get { return _wishItemIdList; }
            set { _wishItemIdList = value; }
        }

        public AStoreDeleteWishListRequestArgs(List<string> wishItemIdList)
        {
            _wishItemIdList = wishItemIdList;
        }
    }
}
