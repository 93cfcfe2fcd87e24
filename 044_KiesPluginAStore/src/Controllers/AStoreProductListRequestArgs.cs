/*
 * Paging, status and sort arguments shared by product list requests, with the optional device id
 * inherited from the base. Constructors chain from fewest to most arguments: none means sort "06",
 * then page "1" and status "01", then the page size from the CategoryListCount setting. The chain
 * ends in the four-argument constructor, which sets all four properties. GenerateArgumentStrings
 * appends the four values and passes the result to the device-info base, which adds deviceId only
 * when one is set.
 */
using System.Xml.Serialization;

namespace Kies.Plugin.AStore.Controllers
{
    public partial class AStoreProductListRequestArgs : AStoreDeviceInfoRequstArgs
    {
        #region Private Field
        private string _perPage;
        private string _pageNo;
        private string _status;
        private string _sortby;
        #endregion

        #region Property
        /// <summary>
        /// 화면에 표시되는 카테고리 목록 수
        /// </summary>
        public string PerPage
        {
            get { return _perPage; }
            set { _perPage = value; }
        }

        /// <summary>
        /// 화면에 표시되는 카테고리 목록의 페이지 번호
        /// </summary>
        public string PageNo
        {
            get { return _pageNo; }
            set { _pageNo = value; }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string Sortby
        {
            get { return _sortby; }
            set { _sortby = value; }
        }
        #endregion

        /// <summary>
        /// Set while only the product list is reloaded (filter or sort changed), not the page.
        /// </summary>
        public bool IsProductListLoadOnly { get; set; }

        public AStoreProductListRequestArgs()
            : this("06")
        {
        }

        public AStoreProductListRequestArgs(string sortby)
            : this("1", "01", sortby)
        {

        }

        public AStoreProductListRequestArgs(string pageNo, string status, string sortby)
            : this(Plugin.AStore.Properties.Settings.Default.CategoryListCount, pageNo, status, sortby)
        {

        }

        /// <summary>
        /// Every constructor ends here. The base is built with its parameterless constructor, so
        /// DeviceId starts empty and deviceId is left out of the query until a caller sets it.
        /// </summary>
        public AStoreProductListRequestArgs(string perPage, string pageNo, string status, string sortby)
        {
            PerPage = perPage;
            PageNo = pageNo;
            Status = status;
            Sortby = sortby;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Example: if CategoryListCount were "20", a parameterless instance on args "a" yields
            // "a&perPage=20&pageNo=1&status=01&sortby=06".
            string requestUri = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}",
                    args,
                    "perPage",
                    PerPage,
                    "pageNo",
                    PageNo,
                    "status",
                    Status,
                    "sortby",
                    Sortby);

            return base.GenerateArgumentStrings(requestUri);
        }
    }
}
