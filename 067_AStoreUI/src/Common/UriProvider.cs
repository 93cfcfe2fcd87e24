using System;

namespace AStoreUI.Common
{
    /// <summary>
    /// 각종 URI를 제공해 주는 Provide Class
    /// </summary>
    public class UriProvider
    {
        /// <summary>
        /// Plain holder with no change notification, so bindings to Uri do not see later sets.
        /// </summary>
        private Uri _Uri;
        public Uri Uri
        {
            get { return _Uri;}
            set { _Uri = value;}
        }
        
    }
}
