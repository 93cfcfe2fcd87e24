using System;

namespace CalleVex.Network.ToWeb
{
    /// <summary>
    /// Thrown when an exception occurs during a Flickr operation.
    /// </summary>
    [Serializable()]
    public class FlickrException : Exception
    {
        internal FlickrException()
        { }
        internal FlickrException(string message):base(message) { }
        internal FlickrException(string message, Exception innerException):base(message, innerException) { }
    }

    /// <summary>
    /// Thrown when Flickr returns an error message.
    /// </summary>
    public class FlickrApiException : FlickrException
    {
        private int _code;
        private string _message = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlickrApiException"/> class.
        /// </summary>
        /// <param name="code">The error code.</param>
        /// <param name="message">The error message.</param>
        public FlickrApiException(int code, string message)
        {
            // The base constructor receives no message; the Message override supplies the text
            // instead.
            _code = code;
            _message = message;
        }

        /// <summary>
        /// Copies the code and msg parsed from an error element.
        /// </summary>
        internal FlickrApiException(ResponseError error) : this(error.Code, error.Message) {}

        /// <summary>
        /// Gets the error code.
        /// </summary>
        public int Code
        {
            get
            {
                return _code;
            }
        }

        /// <summary>
        /// Gets the error string returned by Flickr.
        /// </summary>
        public string Verbose
        {
            get
            {
                return _message;
            }
        }

        /// <summary>
        /// Gets the message describing the API error.
        /// </summary>
        /// <value>The message with the error code and error text.</value>
        public override string Message
        {
            get
            {
                // For example, code 100 with message "Bad key" gives "Bad key (100)".
                return _message + " (" + _code + ")";
            }
        }
    }
}
