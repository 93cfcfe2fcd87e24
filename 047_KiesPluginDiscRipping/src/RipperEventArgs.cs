using System;

namespace Kies.Plugin.DiscRipping
{
    /// <summary>
    /// Result of one ripped track (Item and Result), or of a whole run (SuccessCount and
    /// FailedCount, with Result FAILED when the library reported an error).
    /// </summary>
    public class ResultEventArgs : EventArgs
    {
        public RipperType Type { get; private set; }
        public RippingItem Item { get; private set; }
        public ResultCode Result { get; private set; }
        public int SuccessCount { get; private set; }
        public int FailedCount { get; private set; }

        /// <summary>
        /// Set when the ripping library reported an error during the run.
        /// </summary>
        public bool IsSDKError { get; private set; }

        public ResultEventArgs(RipperType type, RippingItem item, ResultCode result)
        {
            Type = type;
            Item = item;
            Result = result;
        }

        public ResultEventArgs(RipperType type, int successCount, int failedCount, bool isFail)
        {
            Type = type;
            SuccessCount = successCount;
            FailedCount = failedCount;
            IsSDKError = isFail;
            Result = failedCount == 0 ? ResultCode.SUCCESS : ResultCode.FAILED;
        }
    }

    /// <summary>
    /// An error of the ripper: an exception (System) or the ripping library's code and text
    /// (Library).
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        public RipperType Type { get; private set; }
        public ErrorType ErrorType { get; private set; }
        public Exception Error { get; private set; }
        public object ErrorCode { get; private set; }

        public ErrorEventArgs(RipperType type, Exception error) : this(type, ErrorType.System, error)
        {
        }

        public ErrorEventArgs(RipperType type, ErrorType errorType, Exception error)
        {
            Type = type;
            ErrorType = errorType;
            Error = error;
        }

        public ErrorEventArgs(RipperType type, ErrorType errorType, object errorCode)
        {
            Type = type;
            ErrorType = errorType;
            ErrorCode = errorCode;
        }
    }
}
