/*
 * Holds one question, the list of its answers and the purchased products linked to it.
 */
using System.Collections.Generic;

namespace Kies.Plugin.AStore.Models
{
    public class QnA : AStoreModelBase
    {
        public Question QuestionInfo { set; get; }
        public List<Answer> AnswerInfoList { set; get; }
        public IEnumerable<PurchaseProduct> PurchaseProductInfo { set; get; }
    }
}
