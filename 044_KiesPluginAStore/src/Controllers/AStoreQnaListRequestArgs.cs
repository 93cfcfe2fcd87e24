/*
 * Paging arguments for the question list. The class derives straight from AStoreRequestArgs, so no
 * device id is involved. The parameterless and one-argument constructors take the page size from
 * the QnaListCount setting and chain to the two-argument constructor, which sets both fields.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public partial class AStoreQnaListRequestArgs : AStoreRequestArgs
    {
        #region Private Field
        private string _perPage = string.Empty;
        private string _pageNo = string.Empty;
        #endregion

        #region Property
        /// <summary>
        /// 화면에 표시되는 리스트 목록 수
        /// </summary>
        public string PerPage
        {
            get { return _perPage; }
            set { _perPage = value; }
        }

        /// <summary>
        /// 화면에 표시되는 리스트 목록의 페이지 번호
        /// </summary>
        public string PageNo
        {
            get { return _pageNo; }
            set { _pageNo = value; }
        }

        #endregion

        /// <summary>
        /// Starts at the first page, "1".
        /// </summary>
        public AStoreQnaListRequestArgs()
            : this(Plugin.AStore.Properties.Settings.Default.QnaListCount, "1")
        {
        }

        public AStoreQnaListRequestArgs(string pageNo)
            : this(Plugin.AStore.Properties.Settings.Default.QnaListCount, pageNo)
        {

        }

        public AStoreQnaListRequestArgs(string perPage, string pageNo)
        {
            _perPage = perPage;
            _pageNo = pageNo;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Example: if QnaListCount were "15", a parameterless instance on args "a" gives
            // "a&perPage=15&pageNo=1". A null page number is written as an empty value.
            string resultArgs = string.Format("{0}&{1}={2}&{3}={4}",
                                              args,
                                              "perPage",
                                              PerPage,
                                              "pageNo",
                                              PageNo);

            return base.GenerateArgumentStrings(resultArgs);
        }
    }
}
