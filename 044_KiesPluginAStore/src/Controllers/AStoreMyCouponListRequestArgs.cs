/*
 * Builds paged coupon-list arguments from a page size and a page number. The parameterless and
 * one-argument constructors take the page size from the VoucherListCount setting. The
 * parameterless one also starts at page "1".
 */
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.Controllers
{
    public partial class AStoreMyCouponListRequestArgs : AStoreRequestArgs
    {
        private string _perPage;
        private string _pageNo;

        #region Property

        public string PerPage
        {
            get { return _perPage; }
            set { _perPage = value; }
        }

        public string PageNo
        {
            get { return _pageNo; }
            set { _pageNo = value; }
        }

        #endregion

        public AStoreMyCouponListRequestArgs()
            : this(Settings.Default.VoucherListCount, "1")
        {
        }

        public AStoreMyCouponListRequestArgs(string pageNo)
            : this(Settings.Default.VoucherListCount, pageNo)
        {
        }

        /// <summary>
        /// Both values are strings and are written without parsing, so any text passes through as
        /// it is.
        /// </summary>
        public AStoreMyCouponListRequestArgs(string perPage, string pageNo)
        {
            this._perPage = perPage;
            this._pageNo = pageNo;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Reads the properties, not the constructor arguments, so values changed through the
            // setters after construction are sent.
            string arg = string.Format(
                "{0}&{1}={2}&{3}={4}",
                args,
                "perPage", PerPage,
                "pageNo", PageNo);

            return base.GenerateArgumentStrings(arg);
        }
    }
}
