/*
 * Holds a settable list of qna ids. It adds no query pairs, so GetArgumentStrings returns an empty
 * string.
 */
using System.Collections.Generic;

namespace CalleVex.Widget.AStore.Controllers
{
    public sealed class AStoreMyQnaDeleteRequestArgs : AStoreRequestArgs
    {
        private List<string> _qnaIdList;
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
