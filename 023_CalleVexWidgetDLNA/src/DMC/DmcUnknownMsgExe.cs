/*
 * Accepts a message of an unrecognised kind and ignores its argument.
 */
namespace CalleVex.Widget.DLNA.DMC
{
    using System;

    public class DmcUnknownMsgExe : IDmcMsgExe
    {

        #region IDmcMsgExe Members

        public override void Execute(IntPtr arg)
        {
        }

        #endregion
    }
}
