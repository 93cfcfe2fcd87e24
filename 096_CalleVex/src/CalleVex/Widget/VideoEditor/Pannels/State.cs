/*
 * Numeric codes for kinds of edit-history entries, fixed as int values from clip deletion (0)
 * through volume change (6).
 */
namespace CalleVex.Widget.VideoEditor.Pannels
{
    /// <summary>
    /// history의 state들
    /// </summary>
    public enum State : int
    {
        HISTORYID_DELETING_CLIP = 0,
        HISTORYID_ADDING_CLIP = 1,
        HISTORYID_CHANGING_EFFECT = 2,
        HISTORYID_MOVING_CLIP = 3,
        HISTORYID_CUTED_CLIP = 4,
        HISTORYID_CHANGING_MUSIC = 5,
        HISTORYID_CHANGE_VOLUME = 6,
    }
}
