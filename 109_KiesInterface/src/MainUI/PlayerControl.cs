/*
 * Declares the player surface that plug-ins drive. It adds display, repeat, order and mute
 * settings, button-enable flags and a video view on top of media and playlist control. Each
 * setting has a matching event that passes the player and the new value.
 */
using System;
using System.Windows;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia.MediaPlay;

namespace Kies.Interface.MainUI
{
    // Player에 보여질 UI 옵션
    public enum DisplayTypeEnum
    {
        Title, Spectrum, Lyric
    }

    public enum PlayingTimeDisplayTypeEnum
    {
        Normal, Remain
    }

    /// <summary>
    /// Repeat_None and Repeat_One are aliases with the same values as NoRepeat (0) and RepeatOne
    /// (1). A switch cannot list both names of a pair as separate cases, and ToString on 0 may
    /// print either name.
    /// </summary>
    public enum RepeatTypeEnum { NoRepeat, RepeatOne, RepeatAll,
        // Names that the device music plug-in (059) uses for members above.
        Repeat_None = NoRepeat, Repeat_One = RepeatOne }

    public enum PlayOrderTypeEnum { Sequential, Shuffle }

    /// <summary>
    /// Inherits both IMediaPlayControl and IPlayListControl, so one reference gives playback and
    /// playlist operations together.
    /// </summary>
    public interface IPlayerControl : IMediaPlayControl, IPlayListControl
    {
        /// <summary>
        /// Every Changed event passes the player instance first, so one handler can serve several
        /// players and tell them apart.
        /// </summary>
        event Action<IPlayerControl, DisplayTypeEnum> DisplayTypeChanged;
        event Action<IPlayerControl, PlayingTimeDisplayTypeEnum> PlayTimeDisplayTypeChanged; 
        event Action<IPlayerControl, bool> MuteStatusChanged;
        event Action<IPlayerControl, bool> IsRefreshrequired;
        event Action<IPlayerControl, PlayOrderTypeEnum> PlayOrderChanged;
        event Action<IPlayerControl, RepeatTypeEnum> RepeatTypeChanged;
        event Action<IPlayerControl, string> DisplayMessageMainChanged;
        event Action<IPlayerControl, string> DisplayMessageSubChanged;

        string DisplayMessageMain { get; set; }
        string DisplayMessageSub { get; set; }
        bool IsMute { get; set; }
        bool IsRefresh { get; set; }

        PlayingTimeDisplayTypeEnum PlayingTimeDisplayType { get; set; }

        DisplayTypeEnum DisplayType { get; set; }
        RepeatTypeEnum RepeatType { get; set; }
        PlayOrderTypeEnum PlayOrderType { get; set; }

        IPlugin OwnerPlugin { get; set; }

        /// <summary>
        /// Currently active media play control.
        /// </summary>
        IMediaPlayControl CurrentPlayControl { get; }

        Visibility VideoViewVisibility { get; set; }
        FrameworkElement VideoScreenView { get; set; }
        bool IsEnablePrevButton { get; set; }
        bool IsEnableNextButton { get; set; }
        bool EnablePlayPauseButton { get; set; }
        bool IsEnableRepeatButton { get; set; }
        bool IsEnablePlayTypeButton { get; set; }

        /// <summary>
        /// ResetMediaPlayControl and PlayButtonClicked are the only members here without a property
        /// behind them.
        /// </summary>
        void ResetMediaPlayControl();

        event Action PlayButtonClicked;
    }
}
