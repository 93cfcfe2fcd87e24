/*
 * Carries one question's fields, all as strings: its ID, category, title, date, status code, the
 * order, shop and product it concerns, an answered flag and its body.
 */
namespace Kies.Plugin.AStore.Models
{
    public class Question : AStoreModelBase
    {
        public string QuestionID { set; get; }

        public string CategoryName { set; get; }

        public string QuestionTitle { set; get; }

        public string QuestionDate { set; get; }

        public string QaStatusCode { set; get; }

        public string OrderID { set; get; }

        public string ShopID { set; get; }

        public string ProductID { set; get; }

        public string AnswerYN { set; get; }

        public string QuestionContent { set; get; }

    }
}
