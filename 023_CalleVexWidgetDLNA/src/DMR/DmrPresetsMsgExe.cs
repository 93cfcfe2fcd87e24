namespace CalleVex.Widget.DLNA.DMR
{ 
    /// <summary>
    /// DMR Presets Changed Event Handler.
    /// </summary>
    public class DmrPresetsMsgExe : IDmrMsgExe
    {
        /// <summary>
        /// Presets-changed events are accepted and ignored. The method always returns 0.
        /// </summary>
        int IDmrMsgExe.Execute()
        {
            return 0;
        }
    }
}
