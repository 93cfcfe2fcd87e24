/*
 * Carries one question id; the override appends it as a qnaId pair and passes the longer string to
 * the base builder.
 */
namespace Evvinor.Plugin.AStore.Controllers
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
            string append = string.Format("{0}&{1}={2}", args, "qnaId", QnaId);
            return base.GenerateArgumentStrings(append);
        }
    }
}
