namespace CalleVex.Widget.AStore.Controllers
{
    /// <summary>
    /// Job과 별개로 Job Action이 내부적인 처리를 할때 사용.
    /// 과금 API와 혼돈이 없도록 서버 상태나 Action에 의미 있는건
    /// JobFinished의 결과를 사용하고 아니면 이 열거체를 사용하도록 한다.
    /// </summary>
    public enum AStoreJobResult
    {
        /// <summary>
        /// Used by job actions for internal outcomes, apart from the JobFinished result that
        /// carries server and billing meaning.
        /// </summary>
        OK,

        RequestOK,
        Canceled,
        Failed,
        None,
        // The store init's answer when the chosen store is the current one (it cancels: nothing to change).
        NoChange = Canceled
    }
}
