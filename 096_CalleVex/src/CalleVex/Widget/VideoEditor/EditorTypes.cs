namespace CalleVex.Widget.VideoEditor
{
    /// <summary>
    /// ClipData.Trans of a clip with no transition (0) and of a transition (1).
    /// </summary>
    public enum ETransition
    {
        None = 0,
        Transition = 1
    }

    /// <summary>
    /// The step that SetDisable logs when the editor is blocked or freed.
    /// </summary>
    public enum WIDGET_STATE
    {
        STATE_OPENDEVICE,
        STATE_OPENVIDEO,
        STATE_PLAYERSTART,
        STATE_PREVIEW,
        STATE_OPENTRY,
        STATE_SAVE
    }
}
