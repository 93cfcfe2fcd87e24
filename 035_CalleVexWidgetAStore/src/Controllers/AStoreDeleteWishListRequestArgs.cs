/*
 * Holds a list of wish item ids in a settable property. It has no GenerateArgumentStrings
 * override, so GetArgumentStrings returns an empty string and the list travels only as an object.
 */
using System.Collections.Generic;

namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreDeleteWishListRequestArgs : AStoreRequestArgs
    {
        private System.Collections.Generic.List<string> _wishItemIdList;
        public System.Collections.Generic.List<string> WishItemIdList
        {
            get { return _wishItemIdList; }
            set { _wishItemIdList = value; }
        }

        public AStoreDeleteWishListRequestArgs(System.Collections.Generic.List<string> wishItemIdList)
        {
            _wishItemIdList = wishItemIdList;
        }
    }
}
