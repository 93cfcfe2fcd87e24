/*
 * Carries the WebExceptionStatus and message of a network failure as event arguments, both held in
 * readonly fields set only by the constructor.
 */
using System;
using System.Net;

namespace CalleVex.Widget.AStore.Controllers.Engines
{
    internal sealed class AStoreNetworkErrorArgs : EventArgs
    {
        public readonly WebExceptionStatus NetworkErrorStatus;
        public readonly string ErrorMessage;

        public AStoreNetworkErrorArgs(WebExceptionStatus networkErrorStatus, string errorMessage)
        {
            NetworkErrorStatus = networkErrorStatus;
            ErrorMessage = errorMessage;
        }
    }
}
