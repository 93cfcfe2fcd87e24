/*
 * Code-behind for a user control that drives playback on a DMR element bound as its DataContext.
 * On load it wires the time slider and the volume popup's slider, and hands itself and the
 * element's PlayerVM to the bound DMRElement. Seeks go through DmcManager when a press on the time
 * slider ends far enough from the last sent position. Volume changes call the DAPI interface
 * directly, mute goes through the element, and failures are reported in a message box. A
 * dispatcher timer closes the mini volume popup, and volume slider changes and mute clicks stop
 * and restart it; play, stop, previous and next buttons forward to methods on the bound element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using CalleVex.Widget.DLNA;
using System.Windows.Threading;

using CalleVex.Widget.DLNA.ViewModels;
using Events = CalleVex.UI.Events;
using Dialogs = CalleVex.UI.Dialogs;

namespace CalleVex.Widget.DLNA.View
{
    /// <summary>
    /// DMR 미디어 재생을 위한 Control
    /// </summary>
    public partial class DMRPlayer : UserControl
    {
        /// <summary>
        /// Only stored and exposed through isChangedByExternal; no handler in this control reads
        /// it.
        /// </summary>
        private bool _isChangedByExternal = false;

        // DMR의 MediaSlider  제어용
        private double mediaPosition      = 0.00;
        /// <summary>
        /// Set when the left button goes down on the time slider and cleared by the release handler
        /// when the element is not stopped; exposed through IsPreviewDown.
        /// </summary>
        private bool _IsPreviewDown       = false;

        public bool isChangedByExternal{
            get { return _isChangedByExternal;}
            set { _isChangedByExternal = value;}
        }

        /// <summary>
        /// Last position sent as a seek; the release handler compares the slider value with it to
        /// decide whether to seek, and outside code can reset it through this setter.
        /// </summary>
        public double MediaPosition
        {
            get { return mediaPosition;}
            set { mediaPosition = value;}
        }

        public bool IsPreviewDown
        {
            get { return _IsPreviewDown;}
            set { _IsPreviewDown = value;}
        }

        #region Construct

        int _volumeWindowTimerValue = 7000; // 7초.
        public DispatcherTimer _volumeWindowTimer; // 볼륨 창 자동 닫기.

        public DMRPlayer()
        {
            InitializeComponent();

            // DispatcherTimer repeats every interval until Stop is called, so once running it
            // calls CloseVolumeWindow on this control's Dispatcher every 7 seconds at Background
            // priority.
            _volumeWindowTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(_volumeWindowTimerValue), DispatcherPriority.Background, CloseVolumeWindow, Dispatcher);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Expects the DataContext to already be a DMRElement when Loaded fires; the hard cast
        /// fails otherwise.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DMRPlayer dmrPlayer = sender as DMRPlayer;
            DMRElement dmr      = (DMRElement)dmrPlayer.DataContext;

            // The seek handler sends this slider's value, truncated to int, as the position, so
            // positions travel on this 0 to 10000 scale.
            dmrPlayer.sl_Time.Maximum = 10000; // 일시 정지 때문에, 값이 혼재한 값.

            dmrPlayer.sl_Time.PreviewMouseLeftButtonUp			+= new MouseButtonEventHandler(sl_Time_PreviewMouseLeftButtonUp);
            dmrPlayer.sl_Time.PreviewMouseLeftButtonDown		+= new MouseButtonEventHandler(sl_Time_PreviewMouseLeftButtonDown);
            dmrPlayer.sl_Time.ValueChanged						+= new RoutedPropertyChangedEventHandler<double>(sl_Time_ValueChanged);
            dmrPlayer.ui_volumePopup.sl_volume.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(sl_volume_PreviewMouseLeftButtonUp);

            // Gives the element a back-reference to this control, and binds the volume popup and
            // button to PlayerVM so their handlers can cast DataContext to DMRPlayerViewModel.
            dmr.DmrPlayer								= dmrPlayer;
            dmrPlayer.ui_popMiniVolumnSilider.DataContext	= dmr.PlayerVM;
            dmrPlayer.ui_btnVolumeControl.DataContext		= dmr.PlayerVM;
        }

        /// <summary>
        /// Pins the time slider to 0 whenever it moves while the element is stopped; the re-entry
        /// triggered by assigning 0 finds the value already 0 and raises no further change.
        /// </summary>
        private void sl_Time_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                Slider s            = (Slider)sender;
                DMRElement dmr      = (DMRElement)s.DataContext;

                if (dmr.PlayState == Global._enumPlayState.StateStop)
                {
                    sl_Time.Value = 0;
                    return;
                }             
            }
            catch (Exception exc)
            {
                Global.DebugLog(exc.ToString());
            }
        }

        /// <summary>
        /// Both flags are raised at press time, so they are already set before the release handler
        /// decides whether to send a seek.
        /// </summary>
        private void sl_Time_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {   
            Slider slider = (Slider)sender;             
            DMRElement dmr = (DMRElement)slider.DataContext;
		    _IsPreviewDown = true;
            dmr.isSeeking = true;
        }

        /// <summary>
        /// Sends a seek on release only when the slider has moved more than 3 units away from the
        /// last sent position.
        /// </summary>
        void sl_Time_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Global.DebugLog("sl_Time_PreviewMouseLeftButtonUp(ENTER)");

                Slider slider = (Slider)sender;
                DMRElement dmr = (DMRElement)slider.DataContext;

                // While stopped the slider snaps back to 0 and no seek is sent; this early return
                // also skips clearing _IsPreviewDown.
                if (dmr.PlayState == Global._enumPlayState.StateStop)
                {
                    slider.Value = 0;
                    return;
                }

                // Both values are truncated to int before subtracting: with mediaPosition 100.0, a
                // slider at 103.9 gives 3 and sends nothing, while 104.2 gives 4 and seeks to 104.
                int dec = Math.Abs((int)mediaPosition - (int)slider.Value);

                if (dec > 3)  // 감도를 낮춤
			    {
                    Global.DebugLog("SEEK:" + slider.Value);      
				    // Recording the target before the call makes the next release compare against
				    // this seek rather than the older position.
				    mediaPosition       = slider.Value;
                    dmr.isSeeking       = true;
                    DmcManager.Instance.PositionChangedDMR(dmr.UDN, (int)slider.Value);
                }
                String str = "LBtnUP_sl_Time pos : " + sl_Time.Value;

                _IsPreviewDown  = false;
                
                Global.DebugLog("sl_Time_PreviewMouseLeftButtonUp(EXIT)");
            }
            catch (Exception exc)
            {
                Global.DebugLog(exc.ToString());
            }
        }

        private void ui_btnVolumeControl_MouseEnter(object sender, MouseEventArgs e)
        {                      
            // Places the popup near the control's right edge: with ActualWidth 400 and a popup
            // Width of 60, the offset is 342.
            ui_popMiniVolumnSilider.HorizontalOffset = this.ActualWidth - ui_popMiniVolumnSilider.Width + 2;
            
            // A disabled button neither opens the popup nor starts the auto-close timer, though
            // the offset above is still updated.
            if (ui_btnVolumeControl.IsEnabled)
            {
                ui_popMiniVolumnSilider.IsOpen = true;
                _volumeWindowTimer.Start();
            }
        }

        private void ui_btnVolumeControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the button stops the countdown and closes the popup at once, whatever the
            // timer state.
            _volumeWindowTimer.Stop();
            ui_popMiniVolumnSilider.IsOpen = false;
        }

        //볼륨 조절
        private void sl_volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // For every value change it pauses the auto-close timer, reads the device's maximum
            // volume, sets mute to 0 and sends a volume scaled from the slider; a failing call
            // shows a message box but the later calls still run.
            try
            {
                _volumeWindowTimer.Stop();

                Slider slider = (Slider)sender;
                 
                DMRPlayerViewModel dmrPlayerVM = (DMRPlayerViewModel)slider.DataContext;
                DMRElement dmr = dmrPlayerVM.DMR;

                int outChannel;
                int maxVol;

                dapi_err_code ret = dapi_err_code.DERR_NO_ERROR;
                // Channel 0 is used throughout; only maxVol is read from the result and outChannel
                // is ignored.
                ret = DmcManager.Instance.getDAPI().DAPI_GET_VOLUME(dmr.UDN, 0, out outChannel, out maxVol);

                if (ret != dapi_err_code.DERR_NO_ERROR)
                {
                    // Invoke is synchronous, so this handler waits for the popup call to return
                    // before moving on to the next DAPI call.
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                    {
                        Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Common.Resources.Res.CHW_Msg_VolumeControlFailed, Common.Resources.Res.CHW_Title_DisconnectedDevice, Dialogs.MessageBoxOption.OK);
                    });
                }

                // Sends 0, the same argument Mute receives when the mute button is unchecked,
                // before the new volume is set.
                ret = DmcManager.Instance.getDAPI().DAPI_SET_MUTE(dmr.UDN, 0);

                if (ret != dapi_err_code.DERR_NO_ERROR)
                {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                    {
                        Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Common.Resources.Res.CHW_Msg_VolumeControlFailed, Common.Resources.Res.CHW_Title_DisconnectedDevice, Dialogs.MessageBoxOption.OK);
                    });
                }
                // Slider 50 of Maximum 100 with maxVol 30 sends 15; here a maxVol of 0 is used as
                // is, so the result is 0.
                int setVol = (int)(slider.Value / slider.Maximum * maxVol);

                ret = DmcManager.Instance.getDAPI().DAPI_SET_VOLUME(dmr.UDN, 0, setVol, 1);

                if (ret != dapi_err_code.DERR_NO_ERROR)
                {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                    {
                        Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Common.Resources.Res.CHW_Msg_VolumeControlFailed, Common.Resources.Res.CHW_Title_DisconnectedDevice, Dialogs.MessageBoxOption.OK);
                    });
                }

                // Start after Stop restarts the countdown from the full 7 seconds, so the popup
                // stays open while the user keeps adjusting.
                _volumeWindowTimer.Start();
            }
            catch (Exception exc)
            {
                Global.DebugLog(exc.ToString());
            }
        }
        // 볼륨 슬라이더가 클릭되었을 때, 처리.
        private void sl_volume_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Commits the volume when the button is released on the popup's slider: the same read,
            // mute-off and set sequence as the value-change handler, but each failure shows a
            // message and stops the sequence.
            try
            {
                Global.DebugLog("sl_volume_PreviewMouseLeftButtonUp(ENTER)");

                Slider slider = (Slider)sender;

                DMRPlayerViewModel dmrPlayerVM = slider.DataContext as DMRPlayerViewModel;
                // A missing view model or element is reported as a failed volume change rather
                // than dereferenced.
                if (dmrPlayerVM == null || dmrPlayerVM.DMR == null)
                {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                    {                        
                        Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Common.Resources.Res.CHW_Msg_VolumeControlFailed, Common.Resources.Res.CHW_Title_DisconnectedDevice, Dialogs.MessageBoxOption.OK);
                    });
                    return;
                }
            
                DMRElement dmr = dmrPlayerVM.DMR;

                int outChannel;
                int maxVol;

                dapi_err_code ret = dapi_err_code.DERR_NO_ERROR;
                ret = DmcManager.Instance.getDAPI().DAPI_GET_VOLUME(dmr.UDN, 0, out outChannel, out maxVol);

                if (ret != dapi_err_code.DERR_NO_ERROR)
                {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                    {
                        Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Common.Resources.Res.CHW_Msg_VolumeControlFailed, Common.Resources.Res.CHW_Title_DisconnectedDevice, Dialogs.MessageBoxOption.OK);
                    });
                    return;
                }

                ret = DmcManager.Instance.getDAPI().DAPI_SET_MUTE(dmr.UDN, 0);

                if (ret != dapi_err_code.DERR_NO_ERROR)
                {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                    {
                        Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Common.Resources.Res.CHW_Msg_VolumeControlFailed, Common.Resources.Res.CHW_Title_DisconnectedDevice, Dialogs.MessageBoxOption.OK);
                    });
                    return;
                }

                // The mute toggle is unchecked only after the get and mute calls have succeeded,
                // so an earlier failure leaves it as it was.
                ui_btnVolumeControl.IsChecked = false;

                // A device reporting 0 or a negative maximum is scaled against 100 instead: slider
                // 40 of Maximum 100 then sends 40.
                if (maxVol <= 0)
                    maxVol = 100; // default  100

                int setVol = (int)(slider.Value / slider.Maximum * maxVol); 

                ret = DmcManager.Instance.getDAPI().DAPI_SET_VOLUME(dmr.UDN, 0, setVol, 1);

                if (ret != dapi_err_code.DERR_NO_ERROR)
                {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                    {
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                        {
                            Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Common.Resources.Res.CHW_Msg_VolumeControlFailed, Common.Resources.Res.CHW_Title_DisconnectedDevice, Dialogs.MessageBoxOption.OK);
                        });
                    });       
                    return;
                }                

                Global.DebugLog("sl_volume_PreviewMouseLeftButtonUp(EXIT)");
            }
            catch (Exception exc)
            {
                Global.DebugLog(exc.ToString());
            }
        }

        /// <summary>
        /// With an empty playlist the toggle is unchecked again and a message asks for content and
        /// a device instead of playing.
        /// </summary>
        private void dmrPlayPause_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Global.DebugLog("dmrPlayPause_Click(ENTER)");

                ToggleButton btnPlayPause = sender as ToggleButton;
                DMRElement di = (DMRElement)btnPlayPause.DataContext;

                if (btnPlayPause != null)
                {
                    if (di.PlayList.Count == 0)
                    {
                        btnPlayPause.IsChecked  = false;

						string title				= CalleVex.Common.Resources.Res.CMN_FilePlayer;
						string msg					= CalleVex.Common.Resources.Res.CHW_ContentPlayDeviceSelect;
						Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), msg, title);
                        return;
                    }
                    else
                    {
                        // The same call runs whether the toggle became checked or unchecked; the
                        // play or pause choice is left to PlayMedia.
                        di.PlayMedia();
                    }
                }
                else
                {
                    Global.DebugLog("Play Button is null");
                }

                Global.DebugLog("dmrPlayPause_Click(EXIT)");
            }
            catch (Exception exc)
            {
                Global.DebugLog(exc.ToString());
            }
        }

        private void dmrPlayerStop_Click(object sender, RoutedEventArgs e)
        {
            // Uses the control's own DataContext rather than the sender's, and no try block wraps
            // StopMedia here.
            DMRElement di = (DMRElement)this.DataContext;
            di.StopMedia(true);

            return;
        }
        //음소거 클릭.
        private void ui_btnVolumeControl_Click(object sender, RoutedEventArgs e)
        {
            // Pauses the auto-close timer and keeps the popup open while the mute call runs, then
            // restarts the countdown at the end.
            try
            {
                _volumeWindowTimer.Stop();
                if (ui_btnVolumeControl.IsEnabled)
                {
                    ui_popMiniVolumnSilider.IsOpen = true;
                }
                dapi_err_code ret = dapi_err_code.DERR_NO_ERROR;

                ToggleButton btnVolCtrl = sender as ToggleButton;

                if (btnVolCtrl != null)
                {
                    DMRPlayerViewModel dmrPlayerVM = btnVolCtrl.DataContext as DMRPlayerViewModel;
                    if (dmrPlayerVM != null)
                    {
                        // Checked means mute: Mute(1) is sent, and on failure the toggle is set
                        // back so it matches the device state.
                        if (btnVolCtrl.IsChecked == true)
                        {
                            ret = dmrPlayerVM.DMR.Mute(1);
                            if (ret != dapi_err_code.DERR_NO_ERROR)
                            {
                                btnVolCtrl.IsChecked = false;
                            }
                            else
                            {
                                dmrPlayerVM.VolumeToolTip = Common.Resources.Res.CTM_TIP_Mute_Off;
                                // Order matters: SavedVolume must take VolumeValue before it is
                                // zeroed, or the unmute branch would restore 0.
                                dmrPlayerVM.SavedVolume = dmrPlayerVM.VolumeValue;
                                dmrPlayerVM.VolumeValue = 0;
                            }
                        }
                        else
                        {
                            ret = dmrPlayerVM.DMR.Mute(0);
                            if (ret != dapi_err_code.DERR_NO_ERROR)
                            {
                                // A failed unmute puts the check back, so the toggle still shows
                                // the device as muted.
                                btnVolCtrl.IsChecked = true;
                            }
                            else
                            {
                                dmrPlayerVM.VolumeToolTip = Common.Resources.Res.CTM_TIP_Mute_On;
                                // Restores the saved level, then clears SavedVolume so the next
                                // mute saves a fresh value.
                                dmrPlayerVM.VolumeValue = dmrPlayerVM.SavedVolume;
                                dmrPlayerVM.SavedVolume = 0;

                            }
                        }

                    }
                }
                _volumeWindowTimer.Start();
            }
            catch (Exception exc)
            {
                Global.DebugLog(exc.ToString());
            }
        }

        private void dmrPlayerPrev_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DMRElement di = this.DataContext as DMRElement;

                // KillTimer(1) runs on the element before it moves to the previous item; a
                // DataContext that is not a DMRElement, or any exception, shows a cannot-play
                // message instead.
                if (di != null)
                {
                    di.KillTimer(1);
                    di.PlayPrev();
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                    {
                        Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Common.Resources.Res.CHW_Msg_CannotPlayPrevMusic, Common.Resources.Res.CMN_Fail_play);
                    });
                }
            }
            catch (Exception exc)
            {
                Global.DebugLog(exc.ToString());
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                {
                    Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Common.Resources.Res.CHW_Msg_CannotPlayPrevMusic, Common.Resources.Res.CMN_Fail_play);
                });
            }
        }

        private void dmrPlayerNext_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DMRElement di = this.DataContext as DMRElement;

                if (di != null)
                {
                    // Same pattern as the previous-item handler, with PlayNext called with true.
                    di.KillTimer(1);
                    di.PlayNext(true);
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                    {
                        Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Common.Resources.Res.CHW_Msg_CannotPlayNextMusic, Common.Resources.Res.CMN_Fail_play);
                    });
                }
            }
            catch (Exception exc)
            {
                Global.DebugLog(exc.ToString());
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                {
                    Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Common.Resources.Res.CHW_Msg_CannotPlayNextMusic, Common.Resources.Res.CMN_Fail_play);
                });
            }
        }

        /// <summary>
        /// Tick handler of _volumeWindowTimer; it only closes the popup and does not stop the
        /// timer, so later ticks repeat the close until a handler calls Stop.
        /// </summary>
        public void CloseVolumeWindow(object sender, EventArgs args)
		{
            ui_popMiniVolumnSilider.IsOpen   = false;
        }
        #endregion
    }	
}
