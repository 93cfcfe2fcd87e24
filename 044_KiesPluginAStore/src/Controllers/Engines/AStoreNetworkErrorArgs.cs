/*
 * Event data for a network failure, pairing a WebExceptionStatus with message text, both fixed at
 * construction in readonly fields.
 */
namespace Kies.Plugin.AStore.Controllers.Engines
{
    using System;
    using System.Net;

    internal sealed class AStoreNetworkErrorArgs : EventArgs
    {
        public readonly WebExceptionStatus NetworkErrorStatus;
        public readonly string ErrorMessage;
        /// <summary>
        /// Stores both arguments as given without checks, so a null message reaches handlers as
        /// null.
        /// </summary>
        public AStoreNetworkErrorArgs(WebExceptionStatus networkErrorStatus, string errorMessage)
        {
            NetworkErrorStatus = networkErrorStatus;
            ErrorMessage = errorMessage;

        }
    }
}
