using System.Net;

namespace Kies.Plugin.StoreLib.Models
{
    /// <summary>
    /// The model handed back in place of the requested one when a request or its parsing fails.
    /// </summary>
    public class Error : IContentsStoreModel
    {
        public string ErrorCode { get; set; }

        public string ErrorMsg { get; set; }

        public HttpStatusCode StatusCode { get; set; }
    }
}
