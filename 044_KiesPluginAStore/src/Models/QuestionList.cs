/*
 * Holds a set of questions and their total count, kept as a string.
 */
using System.Collections.Generic;

namespace Kies.Plugin.AStore.Models
{
    public class QuestionList : AStoreModelBase
    {
        public IEnumerable<Question> Questions { set; get; }
        public string TotalCount { set; get; }
    }
}
