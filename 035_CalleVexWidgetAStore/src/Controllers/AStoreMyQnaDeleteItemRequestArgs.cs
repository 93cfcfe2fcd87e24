/*
 * Holds one qna id in a readonly field and renders it as "?qnaId=<id>" through the base request
 * class.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreMyQnaDeleteItemRequestArgs : AStoreRequestArgs
    {
        public readonly string QnaId;

        public AStoreMyQnaDeleteItemRequestArgs(string qnaId)
        {
            QnaId = qnaId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            string resultString = string.Format("{0}&{1}={2}", args, "qnaId", QnaId);

            return base.GenerateArgumentStrings(resultString);
        }
    }
}
