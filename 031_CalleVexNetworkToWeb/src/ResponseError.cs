using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CalleVex.Network.ToWeb
{
    /// <summary>
    /// Describes the error xml structure that represents an API error.
    /// </summary>
    [Serializable()]
    public class ResponseError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseError"/> class.
        /// </summary>
        public ResponseError()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseError"/> class.
        /// </summary>
        /// <param name="code">The error code.</param>
        /// <param name="message">The error message.</param>
        public ResponseError(int code, string message)
        {
            // XmlSerializer maps Code and Message to the unqualified code and msg attributes of
            // the error element. It also needs the public parameterless constructor.
            Code = code;
            Message = message;
        }

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>The error code.</value>
        [XmlAttribute("code", Form = XmlSchemaForm.Unqualified)]
        public int Code;

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        [XmlAttribute("msg", Form = XmlSchemaForm.Unqualified)]
        public string Message;
    }
}
