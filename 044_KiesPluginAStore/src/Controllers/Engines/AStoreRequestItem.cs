/*
 * Partial request-item classes; the XML item passes its HttpWebRequest to the base and keeps a
 * callback taking an int and an XDocument.
 */
using System;

using System.Xml.Linq;

using System.Net;

namespace Kies.Plugin.AStore.Controllers.Engines
{
    abstract partial class AStoreRequestItemBase
    {

    }

    sealed partial class AStoreXmlRequestItem
    {

        public AStoreXmlRequestItem(HttpWebRequest request, Action<int, XDocument> callback)
            : base(request)
        {
            _callback = callback;
        }

        /// <summary>
        /// This overload also keeps a string body beside the same callback.
        /// </summary>
        public AStoreXmlRequestItem(HttpWebRequest request, string body, Action<int, XDocument> callback)
            : base(request)
        {
            _callback = callback;
            _body = body;
        }
    }

    sealed partial class AStoreDownRequestItem
    {
    }

    sealed partial class AStoreAppRequestItem
    {
    }
}
