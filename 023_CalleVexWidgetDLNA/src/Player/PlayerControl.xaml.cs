/*
 * Hosts the DLNA player controls and connects them to the shared PlayerManager singleton. The
 * constructor copies the manager's command bindings onto this control and sets the layout's data
 * context to the manager's PlayerInfo. Slider and button events then become calls on the manager
 * (SetPosition, SetVolume) or flag changes on PlayerInfo. Seeking is wired in Loaded, once the
 * inner slider can be found in the visual tree. SetRepeatMode and SetVisualization are public so
 * other code can push repeat and equalizer state into the buttons.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CalleVex.Widget.DLNA.Player;
using CalleVex.Widget.DLNA;
using System.Windows.Markup;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;



namespace CalleVex.Widget.DLNA.Player
{
    public partial class PlayerControl : UserControl
    {
        /// <summary>
        /// Last position sent to SetPosition, used to drop repeated values; because it starts at
        /// 0.0, a first change to 0 is not sent.
        /// </summary>
        double SeekPosition = 0.0;
        public PlayerControl()
        {
            InitializeComponent();

            // The bindings are shared objects owned by PlayerManager, so commands raised inside
            // this control run the manager's handlers.
            this.CommandBindings.Add(PlayerManager.Instance.cb_DLNA_PLAYER_PAUSE);
            this.CommandBindings.Add(PlayerManager.Instance.cb_DLNA_PLAYER_STOP);
            this.CommandBindings.Add(PlayerManager.Instance.cb_DLNA_PLAYER_MUTE);
            this.CommandBindings.Add(PlayerManager.Instance.cb_DLNA_PLAYER_PLAY_PAUSE);
            this.CommandBindings.Add(PlayerManager.Instance.cb_DLNA_PLAYER_PREV);
            this.CommandBindings.Add(PlayerManager.Instance.cb_DLNA_PLAYER_NEXT);
            this.CommandBindings.Add(PlayerManager.Instance.cb_CMD_DLNA_PLAYER_TEXT);
            this.CommandBindings.Add(PlayerManager.Instance.cb_CMD_DLNA_PLAYER_EQUALIZER);
            this.CommandBindings.Add(PlayerManager.Instance.cb_CMD_DLNA_PLAYER_REPEAT);

            // XAML bindings under LayoutRoot read the singleton's PlayerInfo, so state changed
            // through the manager shows up here.
            LayoutRoot.DataContext = PlayerManager.Instance.PlayerInfo;
            // The bar's value tops out at 1.0, whatever the XAML sets.
            sl_playerBar.Maximum = 1.0;

            sl_playerBar.MouseLeftButtonDown += new MouseButtonEventHandler(sl_playerBar_PreviewMouseLeftButtonDown);
            sl_playerBar.MouseLeftButtonUp += new MouseButtonEventHandler(sl_playerBar_PreviewMouseLeftButtonUp);
            sl_volume.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sl_volume_ValueChanged);
            this.Loaded += new RoutedEventHandler(PlayerControl_Loaded);
        }

        void PlayerControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The title view is checked by default until SetVisualization or a radio click changes
            // it.
            ui_rdbTitle.IsChecked = true;
            // The slider whose changes drive seeking is a named descendant inside sl_playerBar's
            // tree; if the lookup returns null, no seek handler is attached.
            Slider slider = (VisualTreeSearch.GetDescendantByName(sl_playerBar, "ui_sldEventPlayer") as Slider);
           
            if (slider != null)
            {
                // The value is reset before the handler is subscribed, so this reset does not
                // trigger SetPosition.
                slider.Value = 0;
                slider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sl_playerBar_ValueChanged);
            }
        }

        void sl_volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // This passes PlayerInfo.MediaVolume rather than e.NewValue, so the player gets
            // whatever value PlayerInfo holds when the slider fires.
            PlayerManager.Instance.SetVolume(PlayerManager.Instance.PlayerInfo.MediaVolume);
        }

        void sl_playerBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // A value is sent only if the manager is not seeking, IsChangedInPlay is false and the
            // value differs from the last one sent. For example, with SeekPosition 0.4, a change
            // to 0.6 calls SetPosition(0.6) and stores 0.6, and a second 0.6 is dropped.
            if (PlayerManager.Instance.IsSeeking == false)
                if (PlayerManager.Instance.PlayerInfo.IsChangedInPlay == false)
                    if (SeekPosition != e.NewValue)
                    {
                        PlayerManager.Instance.SetPosition(e.NewValue);
                        SeekPosition = e.NewValue;
                    }
            

        }

        private void sl_playerBar_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void sl_playerBar_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
           
        }


        private void BtnCaption_Click(Object sender, RoutedEventArgs e)
        {
            // Inverts IsCaptionOn on the shared PlayerInfo; the UI follows through its bindings.
            if (PlayerManager.Instance.PlayerInfo.IsCaptionOn)
            {
                PlayerManager.Instance.PlayerInfo.IsCaptionOn = false;
            }
            else
            {
                PlayerManager.Instance.PlayerInfo.IsCaptionOn = true;
            }
        }
        #region Player Utility
        /// <summary>
        /// Each of the three repeat modes sets the button's text, a tooltip from Res and a
        /// ControlTemplate looked up by key. Any other value leaves the button as it is.
        /// </summary>
        public void SetRepeatMode(Global._enumRepeatMode nRepeatMode)
        {
            if (nRepeatMode == Global._enumRepeatMode.RepeatNone)
            {
                ui_btnRepeat.Content = "None";
                ui_btnRepeat.ToolTip = Res.VPW_All;
                ui_btnRepeat.Template = this.FindResource("ui_ctpRepeatXButton") as ControlTemplate;
            }
            else if (nRepeatMode == Global._enumRepeatMode.RepeatOne)
            {
                ui_btnRepeat.Content = "One";
                ui_btnRepeat.ToolTip = Res.CHW_RepeatOne;
                ui_btnRepeat.Template = this.FindResource("ui_ctpRepeatOnceButton") as ControlTemplate;
            }
            else if (nRepeatMode == Global._enumRepeatMode.RepeatAll)
            {
                ui_btnRepeat.Content = "All";
                ui_btnRepeat.ToolTip = Res.VPW_Repeat;
                ui_btnRepeat.Template = this.FindResource("ui_ctpRepeatForeverButton") as ControlTemplate;
            }
        }

        /// <summary>
        /// Sets IsEqualizer and checks exactly one of the title or spectrum radio buttons, matching
        /// the flag.
        /// </summary>
        public void SetVisualization(Boolean bEqualizer)
        {
            if (bEqualizer)
            {
                PlayerManager.Instance.PlayerInfo.IsEqualizer = bEqualizer;
                ui_rdbTitle.IsChecked = false; ;
                ui_rdbSpectrum.IsChecked = true;
            }
            else
            {
                PlayerManager.Instance.PlayerInfo.IsEqualizer = false;
                ui_rdbTitle.IsChecked = true;
                ui_rdbSpectrum.IsChecked = false;
            }

        }

        public void EnableControls()
        {
        }

        /// <summary>
        /// Clears IsEqualizer on the PlayerInformation taken from the clicked button's DataContext;
        /// any exception is logged through Global.DebugLog, not rethrown.
        /// </summary>
        private void ui_rdbTitle_Click(object sender, RoutedEventArgs e)
        {
           
            try
            {
                RadioButton btn = sender as RadioButton;

                if (btn == null)
                {
                    Global.DebugLog("ui_rdbTitle_Click() : Fail to get RadioButton");
                    
                }

                PlayerInformation data = btn.DataContext as PlayerInformation;
                if (data == null)
                {
                    Global.DebugLog("ui_rdbTitle_Click() : Fail to get PlayerInformation");
                    
                }

                data.IsEqualizer = false;

            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Same as the title handler, but sets IsEqualizer to true, and it logs the same message
        /// text.
        /// </summary>
        private void ui_rdbSpectrum_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                RadioButton btn = sender as RadioButton;

                if (btn == null)
                {
                    Global.DebugLog("ui_rdbTitle_Click() : Fail to get RadioButton");
                }

                PlayerInformation data = btn.DataContext as PlayerInformation;
                if (data == null)
                {
                    Global.DebugLog("ui_rdbTitle_Click() : Fail to get PlayerInformation");
                }
                data.IsEqualizer = true;
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        private void ui_btnShuffle_Click(object sender, RoutedEventArgs e)
        {
            // The flag is flipped first, so the branch below picks the tooltip and template for
            // the new state.
            PlayerManager.Instance.PlayerInfo.ShufflePlayIndex = !PlayerManager.Instance.PlayerInfo.ShufflePlayIndex;

            if (PlayerManager.Instance.PlayerInfo.ShufflePlayIndex)
            {
                ui_btnShuffle.ToolTip = Res.MPW_OrderRandom;
                ui_btnShuffle.Template = this.FindResource("ui_ctpShuffleButton") as ControlTemplate;
            }
            else
            {
                ui_btnShuffle.ToolTip = Res.MPW_OrderSequence;
                ui_btnShuffle.Template = this.FindResource("ui_ctpShuffleNormalButton") as ControlTemplate;
            }
        }

        private void MuteButton_Click(object sender, RoutedEventArgs e)
        {
            
            // Only the tooltip changes here. An IsChecked of null (indeterminate) takes the else
            // branch and shows the mute-on tip.
            ToggleButton button = sender as ToggleButton;
            if (button != null)
            {
                if (button.IsChecked == true)
                {
                    button.ToolTip = Res.CTM_TIP_Mute_Off;
                }
                else
                {
                    button.ToolTip = Res.CTM_TIP_Mute_On;
                }
            }
        }
        #endregion
    }
}
