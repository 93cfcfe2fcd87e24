using System.Windows;
using System.Windows.Media;

namespace CalleVex.Widget.VideoPlayer
{
    /// <summary>
    /// The player's state as the main window tracks it.
    /// </summary>
    public enum PlayingState
    {
        Idle,
        Play,
        Pause,
        Stop
    }

    /// <summary>
    /// Repeat button modes: none, the whole list once more (Repeat), one file, all files.
    /// </summary>
    public enum REPEATMODE
    {
        None,
        Repeat,
        One,
        All
    }

    /// <summary>
    /// The part that has the key focus: 0, the play list, takes the Delete key.
    /// </summary>
    public enum DepthFocusedID
    {
        PlayListItem
    }

    public enum PLAYTYPE
    {
        Normal,
        Random,
        Shuffle
    }

    /// <summary>
    /// The screen ratio in the order of the player's ScreenRatio values 0, 1 and 2.
    /// </summary>
    public enum ScreenRatio
    {
        ScreenDefault,
        ScreenNormal,
        ScreenWide
    }

    /// <summary>
    /// The look of the subtitle text.
    /// </summary>
    public class SubTitleSetting
    {
        public Color fontColor;
        public FontFamily fontFamily;
        public double fontSize;
        public FontWeight fontBold;
    }
}
