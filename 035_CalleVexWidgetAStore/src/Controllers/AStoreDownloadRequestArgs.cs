/*
 * Holds the arguments for a download request together with the key that identifies the download
 * item. The override passes the combined string to the base request arguments. GetItemKey,
 * required by IDownloadStatusItem, returns the key given at construction.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers
{
    public sealed class AStoreDownloadRequestArgs : AStoreRequestArgs, IDownloadStatusItem
    {
        private readonly string _downParam;
        private readonly string _galsaren;
        private readonly string _mnc;
        private readonly string _csc;
        private readonly string _itemKey;

        /// <summary>
        /// The key parameter is stored for GetItemKey and is never written into the query. The
        /// other four values are used by the override.
        /// </summary>
        public AStoreDownloadRequestArgs(string downParam, string key, string galsaren, string mnc, string csc)
        {
            _downParam = downParam;
            _galsaren = galsaren;
            _mnc = mnc;
            _csc = csc;
            _itemKey = key;
        }

        /// <summary>
        /// _downParam is placed between "&amp;" separators without a name. With args "x", downParam
        /// "a=1&amp;b=2" and galsaren "450" this yields
        /// "x&amp;a=1&amp;b=2&amp;galsaren=450&amp;mnc=..&amp;csc=..".
        /// </summary>
        protected override string GenerateArgumentStrings(string args)
        {
            var downParamStrings = string.Format("{0}&{1}&{2}={3}&{4}={5}&{6}={7}", args, _downParam, "galsaren", _galsaren,
                                                    "mnc", _mnc, "csc", _csc);
            // Whatever downParam contains is passed on verbatim, so any pairs it holds come before
            // galsaren in the string the base receives.
            return base.GenerateArgumentStrings(downParamStrings);
        }


        public string GetItemKey
        {
            get { return _itemKey; }
        }
    }
}
