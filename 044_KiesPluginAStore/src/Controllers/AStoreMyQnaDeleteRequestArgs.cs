/*
 * Holds a list of question ids to delete in one request. The constructor stores the caller's list
 * itself rather than a copy, and QnaIdList can swap it later.
 */
using System.Collections.Generic;

namespace Kies.Plugin.AStore.Controllers
{
    public sealed partial class AStoreMyQnaDeleteRequestArgs : AStoreRequestArgs
    {
        #region Private Field
        private List<string> _qnaIdList;
        #endregion

        #region Property
        public List<string> QnaIdList
        {
            get { return _qnaIdList; }
            set { _qnaIdList = value; }
        }

        #endregion

        public AStoreMyQnaDeleteRequestArgs(List<string> list)
        {
            _qnaIdList = list;
        }

    }
}
