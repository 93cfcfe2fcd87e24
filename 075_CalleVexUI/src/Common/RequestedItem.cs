using System;


namespace CalleVex.UI.Common
{
    /// <summary>
    /// 요청 들어온 이벤트 아이템. Pending List 를 구성하기 위해 만듬.
    /// </summary>
    public struct RequestedItem
    {
        /// <summary>
        /// Sender and arguments of a request, kept so the event can be handled later from a pending
        /// list.
        /// </summary>
        public object requestSender;
        public EventArgs requestArgs;
    }
}
