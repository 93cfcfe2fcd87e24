/*
 * Holds a list of question ids for deletion; it adds no query fields itself and keeps the caller's
 * list reference rather than a copy.
 */
using System.Collections.Generic;

namespace Evvinor.Plugin.AStore.Controllers
{
    public sealed class AStoreMyQnaDeleteRequestArgs : AStoreRequestArgs
    {
        List<string> _qnaIdList;

        public List<string> QnaIdList
        {
            get { return _qnaIdList; }
            set { _qnaIdList = value; }
        }

        public AStoreMyQnaDeleteRequestArgs(List<string> list)
        {
            _qnaIdList = list;
        }
    }
}
