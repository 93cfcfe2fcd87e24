/*
 * Holds error text, error code and Cancle as plain strings, with no base type and no behavior.
 */
using System;

using Microsoft.Win32;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class ResultDataVerification
    {
        public String Error { get; set; }
        public String ErrorCode { get; set; }

        public String Cancle { get; set; }

        public ResultDataVerification()
        {
        }
    }
}
