/*
 * Recommendation result holding a result code, a total count kept as a string, and the Recommend
 * items. The constructor starts with an empty code, a count of "0" and a null ContentList.
 */
using System.Collections.Generic;

namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// 추천 리스트
    /// </summary>
    public class RecommendList : AStoreModelBase
    {
        public string ResultCode { get; set; }
        public string TotalCount { get; set; }
        public IEnumerable<Recommend> ContentList { get; set; }
        
        #region Constructor

        public RecommendList()
        {
            ResultCode = string.Empty;
            TotalCount = "0";
            ContentList = null;
        }

        #endregion
    }
}
