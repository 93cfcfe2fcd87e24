/*
 * Event data pairing a Models.ScreenShot result with the inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class ScreenShotArgs : DataRequestResultArgs
    {
        public CalleVex.Widget.AStore.Models.ScreenShot Result { get; set; }
    }
}
