/*
 * Bundles an HttpWebRequest with what is needed to handle its answer. AStoreRequestItemBase holds
 * the request; AStoreXmlRequestItem adds a callback taking an int, an XDocument and an object, an
 * optional Body string and a State object; AStoreDownRequestItem adds a callback taking DownArgs
 * and an int, plus a Path string; AStoreAppRequestItem carries only the request. DownArgs pairs an
 * integer progress with a DownStatus. All members are plain read/write wrappers over fields, so
 * any of them may be replaced after construction.
 */
using System;

namespace Kies.Plugin.AStore.Controllers.Engines
{
    abstract partial class AStoreRequestItemBase
    {
        private System.Net.HttpWebRequest _request;
        public System.Net.HttpWebRequest Request
        {
            get { return _request; }
            set { _request = value; }
        }

        /// <summary>
        /// Stores the request as given; a null request is not rejected here.
        /// </summary>
        public AStoreRequestItemBase(System.Net.HttpWebRequest request)
        {
            _request = request;
        }
    }

    sealed partial class AStoreXmlRequestItem : AStoreRequestItemBase
    {
        /// <summary>
        /// Takes an int, the parsed XDocument and an object; the object slot is where State is
        /// meant to be passed back.
        /// </summary>
        private Action<int, System.Xml.Linq.XDocument, object> _callback;
        public Action<int, System.Xml.Linq.XDocument, object> Callback
        {
            get { return _callback; }
            set { _callback = value; }
        }

        /// <summary>
        /// The caller's object, handed back to Callback with the answer.
        /// </summary>
        public object State { get; set; }

        private string _body;
        public string Body
        {
            get { return _body; }
            set { _body = value; }
        }

        public AStoreXmlRequestItem(System.Net.HttpWebRequest request, Action<int, System.Xml.Linq.XDocument, object> callback)
            : base(request)
        {
            _callback = callback;
        }

        /// <summary>
        /// Same as the two-argument constructor but also sets Body; neither constructor sets State,
        /// so it stays null until assigned.
        /// </summary>
        public AStoreXmlRequestItem(System.Net.HttpWebRequest request, string body, Action<int, System.Xml.Linq.XDocument, object> callback)
            : base(request)
        {
            _callback = callback;
            _body = body;
        }
    }

    sealed partial class AStoreDownRequestItem : AStoreRequestItemBase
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

        /// <summary>
        /// Path is kept as given; nothing here checks that it exists or is writable.
        /// </summary>
        public AStoreDownRequestItem(System.Net.HttpWebRequest request, Action<DownArgs, int> callback, string path)
            : base(request)
        {
            _callback = callback;
            _path = path;
        }
    }

    sealed partial class AStoreAppRequestItem : AStoreRequestItemBase
    {
        public AStoreAppRequestItem(System.Net.HttpWebRequest request)
            : base(request)
        {
        }
    }

    sealed class DownArgs
    {
        private int _progress;
        public int progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        private DownStatus _status;
        public DownStatus status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Both values are mutable afterwards through progress and status.
        /// </summary>
        public DownArgs(int progress, DownStatus status)
        {
            _progress = progress;
            _status = status;
        }
    }
}
