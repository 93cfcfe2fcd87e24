/*
 * Carries error details for an event, either a caught exception or a result code with a message
 * and optional extra text. The constructor used decides which fields are set, and the others keep
 * their defaults. The read-only properties expose the same public fields.
 */
using RocketDivision.StarBurnX;

namespace CalleVex.Widget.CDBurn
{
    public class ErrorEventArgs : System.EventArgs
    {
        public System.Exception ex;
        public STARBURN_RESULT_CODES errorCode;
        public string errorStr;
        public string extraStr = string.Empty;

        /// <summary>
        /// With this constructor, errorCode keeps its enum default and errorStr stays null.
        /// </summary>
        public ErrorEventArgs(System.Exception ex)
        {
            this.ex = ex;
        }

        /// <summary>
        /// Here extraStr stays an empty string, not null.
        /// </summary>
        public ErrorEventArgs(STARBURN_RESULT_CODES errorCode, string errorStr)
        {
            this.errorCode = errorCode;
            this.errorStr = errorStr;
        }

        public ErrorEventArgs(STARBURN_RESULT_CODES errorCode, string errorStr, string extraStr)
        {
            this.errorCode = errorCode;
            this.errorStr = errorStr;
            this.extraStr = extraStr;
        }

        public System.Exception e
        {
            get { return ex; }
        }

        public STARBURN_RESULT_CODES ResultCode
        {
            get { return errorCode; }
        }

        public string ResultString
        {
            get { return errorStr; }
        }

        public string ExtraString
        {
            get { return extraStr; }
        }
    }
}
