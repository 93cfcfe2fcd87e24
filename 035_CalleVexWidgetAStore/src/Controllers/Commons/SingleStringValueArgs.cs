/*
 * Event data pairing a plain string result with inherited request status fields.
 */
namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class SingleStringValueArgs : DataRequestResultArgs
    {
        public string Result { get; set; }
    }
}
