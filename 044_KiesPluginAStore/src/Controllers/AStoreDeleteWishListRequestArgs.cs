/*
 * Carries the ids of several wish items to delete, as a list. The constructor keeps the caller's
 * list object itself, not a copy, so later edits to that list show through WishItemIdList, and a
 * null argument stays null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Kies.Plugin.AStore.Controllers
{
    public partial class AStoreDeleteWishListRequestArgs : AStoreRequestArgs
    {
        #region Private Field
        private List<string> _wishItemIdList;
        #endregion

        #region Property
        public List<string> WishItemIdList
        {
            get { return _wishItemIdList; }
            set { _wishItemIdList = value; }
        }
        #endregion

        public AStoreDeleteWishListRequestArgs(List<string> wishItemIdList)
        {
            _wishItemIdList = wishItemIdList;
        }
    }
}
