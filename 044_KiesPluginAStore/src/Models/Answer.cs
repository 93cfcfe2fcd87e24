/*
 * Holds one answer's date, title, AnswerRegister and content as plain strings, without change
 * notifications.
 */
namespace Kies.Plugin.AStore.Models
{
    public class Answer : AStoreModelBase
    {
        public string AnswerDate { set; get; }

        public string AnswerTitle { set; get; }

        public string AnswerRegister { set; get; }

        public string AnswerContent { set; get; }
        
    }
}
