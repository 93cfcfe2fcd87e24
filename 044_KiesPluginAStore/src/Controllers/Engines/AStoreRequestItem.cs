using System;

using System.Xml.Linq;

using System.Net;

namespace Kies.Plugin.AStore.Controllers.Engines
{
    /// <summary>
    /// Pairs an HttpWebRequest with what the caller needs when its response arrives; subclasses add
    /// the callback and payload for each kind of request.
    /// </summary>
    abstract class AStoreRequestItemBase
    {
        private HttpWebRequest _request;
        public HttpWebRequest Request
        {
            get { return _request; }
            set { _request = value; }
        }

        public AStoreRequestItemBase(HttpWebRequest request)
        {
            _request = request;
        }

    }

    /// <summary>
    /// Request whose response is handed to Callback as an int and an XDocument; Body stays null
    /// when the two-argument constructor is used.
    /// </summary>
    sealed class AStoreXmlRequestItem : AStoreRequestItemBase
    {
        private Action<int, XDocument> _callback;
        public Action<int, XDocument> Callback
        {
            get { return _callback; }
            set { _callback = value; }
        }

        private string _body;
        public string Body
        {
            get { return _body; }
            set { _body = value; }
        }

        public AStoreXmlRequestItem(HttpWebRequest request, Action<int, XDocument> callback)
            : base(request)
        {
            _callback = callback;
        }

        public AStoreXmlRequestItem(HttpWebRequest request, string body, Action<int, XDocument> callback)
            : base(request)
        {
            _callback = callback;
            _body = body;
        }
    }

    /// <summary>
    /// Download request that reports progress to Callback as DownArgs plus an int; Path is where
    /// the download is meant to go.
    /// </summary>
    sealed class AStoreDownRequestItem : AStoreRequestItemBase
    {
        private Action<DownArgs, int> _callback;
        public Action<DownArgs, int> Callback
        {
            get { return _callback; }
            set { _callback = value; }
        }

        private string _path;
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        public AStoreDownRequestItem(HttpWebRequest request, Action<DownArgs, int> callback, string path)
            : base(request)
        {
            _callback = callback;
            _path = path;
        }
    }

    /// <summary>
    /// Carries only the request, with no callback or body.
    /// </summary>
    sealed class AStoreAppRequestItem : AStoreRequestItemBase
    {
        public AStoreAppRequestItem(HttpWebRequest request)
            : base(request)
        {

        }
    }
}
