/*
 * Builds the arguments of a request that lists the items a coupon can be used on. couponId,
 * sortby, pageNo and perPage are appended to the argument string, and AStoreDeviceInfoRequstArgs
 * finishes the result. Only the coupon id is fixed at construction; the sort order and the paging
 * can be changed before the string is built.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public class AStoreEligibleCouponListRequestArgs : AStoreDeviceInfoRequstArgs
    {
        private string _couponId;
        private string _sortby;
        private string _pageNo;
        private string _perPage;


        /// <summary>
        /// CouponID has no setter, unlike the three properties below, so the coupon id cannot
        /// change after construction.
        /// </summary>
        public string CouponID { get { 
            return _couponId; 
        } }
        public string SortBy { get { return _sortby; } set { _sortby = value; } }
        public string PageNo { get { return _pageNo; } set { _pageNo = value; } }
        public string PerPage { get { return _perPage; } set { _perPage = value; } }

        /// <summary>
        /// Uses sortby "03", page "1" and "10" per page.
        /// </summary>
        public AStoreEligibleCouponListRequestArgs(string couponID)
            : this(couponID, "03", "1", "10")
        {
        }
        /// <summary>
        /// The items of the coupon for the phone deviceId.
        /// </summary>
        public AStoreEligibleCouponListRequestArgs(string couponID, string deviceId)
            : this(couponID)
        {
            // DeviceId is assigned after the constructor chain has run, which goes through the
            // single-argument constructor and then the four-argument one.
            DeviceId = deviceId;
        }

        public AStoreEligibleCouponListRequestArgs(string couponId, string sortby, string pageNo, string perPage)
        {
            _couponId = couponId;
            _sortby = sortby;
            _pageNo = pageNo;
            _perPage = perPage;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Example: args "s=1" with coupon "C9" and the defaults give
            // "s=1&couponId=C9&sortby=03&pageNo=1&perPage=10".
            var categoryIdArgs = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}", 
                args,
                "couponId", _couponId,
                "sortby", _sortby,
                "pageNo", _pageNo, 
                "perPage", _perPage);
            return base.GenerateArgumentStrings(categoryIdArgs);
        }
    }
}
