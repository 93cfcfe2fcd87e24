/*
 * Arguments for deleting one question by id. The id is fixed at construction and appended as
 * qnaId, so args "a" with id "7" gives "a&qnaId=7" before the base class runs.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public partial class AStoreMyQnaDeleteItemRequestArgs : AStoreRequestArgs
    {
        public readonly string QnaId;

        public AStoreMyQnaDeleteItemRequestArgs(string qnaId)
        {
            QnaId = qnaId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            string resultArgs = string.Format("{0}&{1}={2}",
                                              args,
                                              "qnaId",
                                              QnaId);

            return base.GenerateArgumentStrings(resultArgs);
        }
    }
}
