/*
 * Code-behind for the full-screen player view, which reads and writes the shared PlayerManager and
 * its PlayerInfo instead of holding playback state itself. The constructor routes the player
 * commands to the manager's bindings and makes PlayerInfo the layout's data context. Once the
 * control has loaded, changes to the inner seek slider become SetPosition calls, unless a seek is
 * already under way or the change came from playback. Repeat, shuffle, caption and equalizer state
 * live in PlayerInfo, and the repeat and shuffle buttons swap their template and tooltip to match.
 */
namespace CalleVex.Widget.DLNA.Player
{
    using Global = CalleVex.Widget.DLNA.Global;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using CalleVex.UI.Common;
    using CalleVex.Common.Util;
    using System.Windows.Media.Effects;
    using CalleVex.UI.Controls;
    using CalleVex.Common.Resources;
    using CalleVex.Common;

    public partial class FullScreenPlayerControl : UserControl
    {
        /// <summary>
        /// Holds the last value sent to SetPosition so that a repeated value can be skipped; it
        /// starts at 0.
        /// </summary>
        private double SeekPosition = 0;
        public FullScreenPlayerControl()
        {
            InitializeComponent();

            // Adding the manager's bindings lets commands raised inside this control reach the
            // handlers held by PlayerManager.
            this.CommandBindings.Add(PlayerManager.Instance.cb_DLNA_PLAYER_PAUSE);
            this.CommandBindings.Add(PlayerManager.Instance.cb_DLNA_PLAYER_STOP);
            this.CommandBindings.Add(PlayerManager.Instance.cb_DLNA_PLAYER_MUTE);
            this.CommandBindings.Add(PlayerManager.Instance.cb_DLNA_PLAYER_PLAY_PAUSE);
            this.CommandBindings.Add(PlayerManager.Instance.cb_DLNA_PLAYER_PREV);
            this.CommandBindings.Add(PlayerManager.Instance.cb_DLNA_PLAYER_NEXT);
            this.CommandBindings.Add(PlayerManager.Instance.cb_CMD_DLNA_PLAYER_TEXT);
            this.CommandBindings.Add(PlayerManager.Instance.cb_CMD_DLNA_PLAYER_EQUALIZER);
            this.CommandBindings.Add(PlayerManager.Instance.cb_CMD_DLNA_PLAYER_REPEAT);
            LayoutRoot.DataContext = PlayerManager.Instance.PlayerInfo;

            // Positions are fractions of the duration, so the slider runs from 0 to 1.
            PlayerSlider.Maximum = 1.0;
            PlayerSlider.MouseLeftButtonDown += new MouseButtonEventHandler(PlayerSliderPreviewMouseLeftButtonDown);
            PlayerSlider.MouseLeftButtonUp += new MouseButtonEventHandler(PlayerSliderPreviewMouseLeftButtonUp);

            ui_sldFullScreenVolumeSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(ui_sldFullScreenVolumeSlider_ValueChanged);

            this.Loaded += new RoutedEventHandler(FullScreenPlayerControl_Loaded);
        }

        private void FullScreenPlayerControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The inner slider named ui_sldEventPlayer is looked up in PlayerSlider's visual tree
            // after loading, when its template exists. If it is not found, moving the slider never
            // seeks.
            Slider sld = VisualTreeSearch.GetDescendantByName(PlayerSlider, "ui_sldEventPlayer") as Slider;
            if (sld != null)
                sld.ValueChanged += new RoutedPropertyChangedEventHandler<double>(PlayerSliderValueChanged);
        }

        private void ui_sldFullScreenVolumeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value forwarded is MediaVolume from PlayerInfo rather than e.NewValue, so the
            // call sends whatever volume PlayerInfo holds at that moment.
            PlayerManager.Instance.SetVolume(PlayerManager.Instance.PlayerInfo.MediaVolume);
        }

        private void PlayerSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // IsSeeking blocks new seeks while one is in progress, and IsChangedInPlay blocks
            // changes written by the player itself, such as those made by the seek message
            // handler. A value equal to SeekPosition is dropped, so moving to 0.25 and then
            // reporting 0.25 again seeks only once.
            if (!PlayerManager.Instance.IsSeeking && !PlayerManager.Instance.PlayerInfo.IsChangedInPlay)
            {
                if (SeekPosition != e.NewValue)
                {
                    PlayerManager.Instance.SetPosition(e.NewValue);
                    SeekPosition = e.NewValue;
                }
            }
        }

        private void PlayerSliderPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void PlayerSliderPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }


        /// <summary>
        /// Flips IsCaptionOn in the shared PlayerInfo.
        /// </summary>
        private void BtnCaption_Click(object sender, RoutedEventArgs e)
        {
            if (PlayerManager.Instance.PlayerInfo.IsCaptionOn)
            {
                PlayerManager.Instance.PlayerInfo.IsCaptionOn = false;
            }
            else
            {
                PlayerManager.Instance.PlayerInfo.IsCaptionOn = true;
            }
        }

        /// <summary>
        /// Each of the three known modes sets the button's content, tooltip and template inside
        /// Dispatcher.Invoke, which runs the change on the control's UI thread and returns when it
        /// is done. Any other mode leaves the button unchanged apart from the layout pass.
        /// </summary>
        public void SetRepeatMode(Global._enumRepeatMode nRepeatMode)
        {
            if (nRepeatMode == Global._enumRepeatMode.RepeatNone)
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    ui_btnRepeat.Content = "None";
                    ui_btnRepeat.ToolTip = Res.VPW_All;
                    ui_btnRepeat.Template = this.FindResource("ui_ctpRepeatXButton") as System.Windows.Controls.ControlTemplate;
                }));
            }
            else if (nRepeatMode == Global._enumRepeatMode.RepeatOne)
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    ui_btnRepeat.Content = "One";
                    ui_btnRepeat.ToolTip = Res.CHW_RepeatOne;
                    ui_btnRepeat.Template = this.FindResource("ui_ctpRepeatOnceButton") as System.Windows.Controls.ControlTemplate;
                }));
            }
            else if (nRepeatMode == Global._enumRepeatMode.RepeatAll)
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    ui_btnRepeat.Content = "All";
                    ui_btnRepeat.ToolTip = Res.VPW_Repeat;
                    ui_btnRepeat.Template = this.FindResource("ui_ctpRepeatForeverButton") as System.Windows.Controls.ControlTemplate;
                }));
            }
            ui_btnRepeat.UpdateLayout();
        }

        /// <summary>
        /// Only true is written to IsEqualizer; passing false leaves the current value unchanged.
        /// </summary>
        public void SetVisualization(bool bEqualizer)
        {
            if (bEqualizer)
            {
                PlayerManager.Instance.PlayerInfo.IsEqualizer = bEqualizer;
            }
        }

        public void EnableControls()
        {
        }
            
        private void ui_btnShuffle_Click(object sender, RoutedEventArgs e)
        {
            // The flag is flipped first, and the button's tooltip and template are then chosen
            // from its new value.
            PlayerManager.Instance.PlayerInfo.ShufflePlayIndex = !PlayerManager.Instance.PlayerInfo.ShufflePlayIndex;
            if (PlayerManager.Instance.PlayerInfo.ShufflePlayIndex)
            {
                ui_btnShuffle.ToolTip = Res.VPW_Random;
                ui_btnShuffle.Template = this.FindResource("ui_ctpShuffleButton") as System.Windows.Controls.ControlTemplate; 
            }
            else
            {
                ui_btnShuffle.ToolTip = Res.MPW_OrderSequence;
                ui_btnShuffle.Template = this.FindResource("ui_ctpShuffleNormalButton") as System.Windows.Controls.ControlTemplate;
            }
        }
    }
}
