/*
 * Arguments for a main-page product list tab, extending the see-all list arguments with a tab
 * sequence and a tab title. The short constructors chain to the six-argument one, taking the page
 * size from the CategoryListCount setting and page "1". The longer constructors pass paging,
 * status and sort to the base and store the tab values. When the query is built, tabSeq is
 * appended first and the string then goes down the base chain.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public class AStoreMainProductListRequestArgs : AStoreSeeAllListRequestArgs
    {

        public string TabSeq
        {
            get { return _tabSeq; }
            set { _tabSeq = value; }
        }

        public string TabTitle
        {
            get { return _tabTitle; }
            set { _tabTitle = value; }
        }

        /// <summary>
        /// Example: ("x") becomes ("x", CategoryListCount, "1", "01", "06", "1000"), so the tab
        /// sequence is "1000".
        /// </summary>
        public AStoreMainProductListRequestArgs(string seeAllType)
            : this(seeAllType, Plugin.AStore.Properties.Settings.Default.CategoryListCount, "1", "01", "06","1000")
        {
        }

        public AStoreMainProductListRequestArgs(string seeAllType, string tabSeq)
            : this(seeAllType, Plugin.AStore.Properties.Settings.Default.CategoryListCount, "1", "01", "06", tabSeq)
        {

        }

        public AStoreMainProductListRequestArgs(
                                           string seeAllType,
                                           string perPage,
                                           string pageNo,
                                           string status,
                                           string sortby,
                                           string tabSeq)
            : base(
                   seeAllType,
                   perPage,
                   pageNo,
                   status,
                   sortby)
        {
            TabSeq = tabSeq;
        }

        public AStoreMainProductListRequestArgs(
                                           string seeAllType,
                                           string perPage,
                                           string pageNo,
                                           string status,
                                           string sortby,
                                           string tabSeq,
                                           string tabTitle)
            : base(
                   seeAllType,
                   perPage,
                   pageNo,
                   status,
                   sortby)
        {
            TabSeq = tabSeq;
            TabTitle = tabTitle;
        }

        #region Private Field
        /// <summary>
        /// Every constructor overwrites _tabSeq. _tabTitle keeps this empty value unless the
        /// seven-argument constructor or the TabTitle setter supplies one.
        /// </summary>
        private string _tabSeq = string.Empty;
        private string _tabTitle = string.Empty;
        #endregion

        protected override string GenerateArgumentStrings(string args)
        {
            // With args "a" and TabSeq "3" this yields "a&tabSeq=3". A null TabSeq is formatted as
            // an empty value, giving "a&tabSeq=".
            string resultArgs = string.Format("{0}&{1}={2}", args, "tabSeq", TabSeq);

            return base.GenerateArgumentStrings(resultArgs);
        }
    }
}
