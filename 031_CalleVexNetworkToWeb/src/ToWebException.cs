/*
 * Carries the stage of a web operation at which it failed; ApiDaum turns that stage into a result
 * error code.
 */
using System;

namespace CalleVex.Network.ToWeb
{
    internal class ToWebException : Exception
    {
        public ToWebException(ToWebExceptionState state, string auxMessage, Exception inner)
            : base(GetMessage(state, auxMessage), inner)
        {
            State = state;
        }

        public ToWebExceptionState State { get; set; }

        /// <summary>
        /// Prefixes the detail text with the stage name for WriteStream, GetResponse, ParseResult
        /// and Etc. Any other stage, such as GetRequest or FileStream, uses the detail text alone.
        /// </summary>
        private static string GetMessage(ToWebExceptionState state, string auxMessage)
        {
            string msg = "";

            switch (state)
            {
                case ToWebExceptionState.WriteStream:
                    msg = string.Format("ToWeb WriteStream Fail : {0}", auxMessage);
                    break;
                    
                case ToWebExceptionState.GetResponse:
                    msg = string.Format("ToWeb GetResponse Fail : {0}", auxMessage);
                    break;

                case ToWebExceptionState.ParseResult:
                    msg = string.Format("ToWeb ParseResult Fail : {0}", auxMessage);
                    break;

                case ToWebExceptionState.Etc:
                    msg = string.Format("ToWeb Fail : {0}", auxMessage);
                    break;
                default:
                    msg = auxMessage;
                    break;
            }

            return msg;
        }
    }
}
