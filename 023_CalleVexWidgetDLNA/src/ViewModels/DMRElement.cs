/*
 * Holds the playlist, play index and play state of one renderer identified by UDN, and drives it
 * through the DAPI calls of DmcManager.Instance. PlayMedia, StopMedia, PlayNext, PlayPrev and
 * PlaySelectedMedia send play, pause, resume and stop commands and turn the returned error codes
 * into PlayState changes or message boxes. Every PlayState assignment runs SetStatus and
 * CheckPlayTimer. SetStatus starts a background polling thread that feeds the renderer's state and
 * position back through setDMRState and SetPosition. CheckPlayTimer arms a one-shot timer that
 * calls PlayNext 4 seconds later. Dropped items are queued by AddPlayListItem and added to the
 * playlist one at a time by a BackgroundWorker, and UI work from these threads is marshalled with
 * Application.Current.Dispatcher.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using CalleVex.UI.Dialogs;
using System.Collections;
using System.Threading;
using CalleVex.UI.Events;
using CalleVex.Common;
using System.Xml.Serialization;
using System.Security.Principal;
using System.Windows.Threading;
using CalleVex.Common.Resources;
using CalleVex.Widget.DLNA.View;
using System.ServiceProcess;
using CalleVex.Media;
using System.IO;

namespace CalleVex.Widget.DLNA.ViewModels
{
    // 內聯用類別模型
    [Serializable]
    public class DMRElement : INotifyPropertyChanged
    {

        #region Interfaces

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name when a handler is attached. The setters of
        /// NAME, UDN, PlayList, PlayIndex and isSeeking do not call it, so bindings are not told
        /// about changes to those values.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

        #region 宣告
        //播放清單

        private MediaList playList = new MediaList();
        //播放清單之索引值
        private int playIndex = -1;
        //此DMR專屬播放元件
        [XmlIgnore]
        private DMRPlayer _dmrPlayer = null;
        //此DMR專屬ListBox
        [XmlIgnore]
        private System.Windows.Controls.ListBox _listBox = null;
        //每個DMR專屬PlayState
        private Global._enumPlayState _playState = Global._enumPlayState.StateStop;
        //進度條目前是否啟動Seeking狀態
        private bool _isSeeking = false;
        //每個DMR專屬OldPlayState
        private Global._enumPlayState _oldPlayState = Global._enumPlayState.StateStop;
        //此DMR專屬Expander
        private System.Windows.Controls.Expander _expander = null;
        /// <summary>
        /// Holds the last command that succeeded on this element (play, pause or stop).
        /// CheckPlayTimer reads it so that a stop reported after a pause does not arm auto-advance.
        /// RemovePlayListItems treats any value other than ActionIdle as active playback.
        /// </summary>
        private Global._enumDMRAction _enDMRAction = Global._enumDMRAction.ActionIdle;
        private object dmrLock = new object();

        /// <summary>
        /// Display strings bound through CurrentTime and TotalTime. SetPosition writes CurrentTime
        /// as mm:ss, or as hh:mm:ss once the position reaches an hour.
        /// </summary>
        private string _currentTime = "00:00";
        private string _totalTime = "00:00";
        /// <summary>
        /// Polling thread that runs ThreadProc. SetThread creates it and KillThread aborts it and
        /// sets the field back to null.
        /// </summary>
        private System.Threading.Thread _statusThread = null;
        private string name;
        private string strToolTip;
        private string udn;


        //PlayTimer用來變更目前播放到此DMR播放清單的那個項目
        //把它另外獨立以避免與另一個Thread產生卡死的問題
        public System.Windows.Threading.DispatcherTimer _timerStatus;
		/// <summary>
		/// One-shot System.Threading.Timer. InitTimer creates it disarmed, and SetTimer and
		/// CheckPlayTimer arm it with a 4000 ms due time and no period, so each arming fires
		/// TimerDmrPlay once on a thread-pool thread. KillTimer, SetTimer and CheckPlayTimer use it
		/// without a null check, so InitTimer has to run before PlayState is first set or a play
		/// command is issued.
		/// </summary>
		public System.Threading.Timer _timerPlay;

		//DMR是否已被初始化過Timer
		private bool _bInitTimer = false;

        //紀錄PlayList目前索引值
		private int _playTimerIndex = 0;
		

        //紀錄目前已播放過之PlayList項目值, 避免與PlayList尚未播到的項目發生衝突的問題
		private int _oldPlayIndex = -1;
		

        /// <summary>
        /// Counts SetPosition calls made while isSeeking is set and the slider is not held. Once
        /// the count exceeds 10, seeking is ended even if the renderer never reports a position
        /// near the slider.
        /// </summary>
        private int _checkCount = 0;
		public string DeviceIconUri { get; set; }

        /// <summary>
        /// Created in the constructor with this element as its argument and exposed as PlayerVM.
        /// PlayMedia(MediaElement) toggles its VolumeIsEnabled flag after a successful DAPI_PLAY.
        /// </summary>
        private DMRPlayerViewModel _dmrPlayerViewModel = null;


        #endregion

        #region Constructor

        /// <summary>
        /// Only the player view model is created here. _timerPlay, the player, the list box and the
        /// expander stay null until InitTimer and the DmrPlayer, DMRListBox and DMRExpander setters
        /// provide them.
        /// </summary>
        public DMRElement()
        {
            _dmrPlayerViewModel = new DMRPlayerViewModel(this);
            
        }
        #endregion 

        /// <summary>
        /// Creates the play timer once, with infinite due time and period so it starts disarmed;
        /// the KillTimer call disarms it again. Exceptions are swallowed, so a failure leaves
        /// _timerPlay null.
        /// </summary>
        public void InitTimer()
        {
            try
            {
                if(this._timerPlay == null)
                {
                    System.Threading.TimerCallback timerCB = new System.Threading.TimerCallback(this.TimerDmrPlay);
                    this._timerPlay = new System.Threading.Timer(timerCB, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                    KillTimer((int)Global._enumTimerIndex.INDEX_PLAYTIMER);
                }
            }
            catch (System.Exception)
            {
                
            }
        }

        /// <summary>
        /// Maps an event value read by the polling thread to PlayState. Play, transitioning and
        /// pause are assigned only when they differ from the current state, because each assignment
        /// reruns SetStatus and CheckPlayTimer. Stop and no-media reach the setter on every poll
        /// that reports them. Values without a case leave the state as it is.
        /// </summary>
        public void setDMRState(dapi_event_t state)
        {
            switch (state)
            {
                case dapi_event_t.DAPI_DMR_NO_MEDIA_PRESENT:
                    Global.DebugLog("SET DMR STATE:" + state);
                    PlayState = Global._enumPlayState.StateStop;
                    break;

                case dapi_event_t.DAPI_DMR_PLAYING:
                    if (this.PlayState != Global._enumPlayState.StatePlay)
                    {
                        Global.DebugLog("SET DMR STATE:" + state);
                        PlayState = Global._enumPlayState.StatePlay;
                    }
                    break;

                case dapi_event_t.DAPI_DMR_TRANSITIONING:
                    if (this.PlayState != Global._enumPlayState.StateTransitioning)
                    {
                        Global.DebugLog("SET DMR STATE:" + state);
                        PlayState = Global._enumPlayState.StateTransitioning;
                    }
                    break;
                case dapi_event_t.DAPI_DMR_STOPPED:
                    Global.DebugLog("SET DMR STATE:" + state);
                    PlayState = Global._enumPlayState.StateStop;
                    break;

                case dapi_event_t.DAPI_DMR_PAUSED_PLAYBACK:
                    if (this.PlayState != Global._enumPlayState.StatePause)
                    {
                        Global.DebugLog("SET DMR STATE:" + state);
                        PlayState = Global._enumPlayState.StatePause;
                    }
                    break;

                default:
                    break;
            }
        }
   
        #region 成員
        public string NAME
        {
            get { return this.name; }
            set
            {
                this.name = value;
            }
        }

        public string StrToolTip
        {
            get { return this.strToolTip; }
            set
            { this.strToolTip = value; Notify("StrToolTip"); }
        }

        public string UDN
        {
            get { return this.udn; }
            set
            {
                this.udn = value;
            }
        }

        public MediaList PlayList
        {
            get { return this.playList; }
            set
            {
                this.playList = value;
            }
        }

        /// <summary>
        /// Each assignment first copies the previous value into _oldPlayIndex, even when the value
        /// is unchanged. -1 means nothing is selected, and the readers here check 0 &lt;= PlayIndex
        /// &lt; PlayList.Count before indexing.
        /// </summary>
        public int PlayIndex
        {
            get { return this.playIndex; }
            set
            {
                this._oldPlayIndex = this.playIndex;
                this.playIndex = value;
            }
        }

        [XmlIgnore]
        public DMRPlayer DmrPlayer
        {
            get { return this._dmrPlayer; }
            set
            {
                this._dmrPlayer = value;
            }
        }

        [XmlIgnore]
        public System.Windows.Controls.ListBox DMRListBox
        {
            get { return this._listBox; }
            set { this._listBox = value; }
        }

        /// <summary>
        /// The setter runs SetStatus and then CheckPlayTimer before the field is stored. SetStatus
        /// may start the polling thread or stop both timers, and CheckPlayTimer arms or disarms
        /// auto-advance for the new state. PropertyChanged is raised even when the value is
        /// unchanged.
        /// </summary>
        public Global._enumPlayState PlayState
        {
            get
            {
                return _playState;
            }
            set
            {
                this.SetStatus(value);
                this.CheckPlayTimer(value);
                this._playState = value;
                Notify("PlayState");
            }

        }

        /// <summary>
        /// While this is true, SetPosition leaves the slider and CurrentTime untouched. SetPosition
        /// clears it once the reported position comes within 3 seconds of the slider, or after its
        /// retry count runs out.
        /// </summary>
        public bool isSeeking
        {
            get { return this._isSeeking; }
            set
            {
                this._isSeeking = value;
            }
        }

        public Global._enumPlayState OldPlayState
        {
            get { return this._oldPlayState; }
            set
            {
                this._oldPlayState = value;
                Notify("OldPlayState");
            }
        }

        public System.Windows.Controls.Expander DMRExpander
        {
            get { return this._expander; }
            set
            {
                this._expander = value;
                Notify("DMRExpander");
            }
        }

        public Global._enumDMRAction DMRAction
        {
            get
            {
                return this._enDMRAction; ;
            }
            set
            {
                this._enDMRAction = value;
                Notify("DMRAction");

            }
        }

        public object DmrLock
        {
            get { return this.dmrLock; }
        }

        #endregion

        #region METHOD

        #region Media Control

        /// <summary>
        /// 播放目前DMR中所選擇的播放清單
        /// </summary>
        /// <returns></returns>
        public dapi_err_code PlayMedia()
        {
            // Acts as a play/pause toggle. When the state is play it pauses the renderer. When the
            // state is transitioning it only shows an information box. Otherwise it queries the
            // renderer and either resumes it or starts PlayList[PlayIndex] through
            // PlayMedia(MediaElement).
            Global.DebugLog("DMRElement.PlayMedia(ENTER)");
            dapi_err_code result = dapi_err_code.DERR_NO_ERROR;
            try
            {
                //若狀態為Play則執行暫停
                if (this.PlayState == Global._enumPlayState.StatePlay)
                {
                    // Auto-advance is disarmed before pausing, so the one-shot timer cannot start
                    // the next item while the renderer is paused.
                    KillTimer((int)Global._enumTimerIndex.INDEX_PLAYTIMER);
                    result = DmcManager.Instance.getDAPI().DAPI_PAUSE(this.UDN);
                    if (result != dapi_err_code.DERR_NO_ERROR)
                    {
                        Global.DebugLog("ERR:" + result);
                        // DERR_NO_RESPONSE becomes State_DMR_GONE, whose SetStatus branch resets
                        // the slider, shows the disconnect message and stops both timers. Any
                        // other error does similar cleanup here on the UI thread and shows a
                        // play-failure box.
                        if (result == dapi_err_code.DERR_NO_RESPONSE)
                        {
                            PlayState = Global._enumPlayState.State_DMR_GONE;
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                            {
                                WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Error, Res.CMN_Fail_play, Res.CMN_Fail_play, MessageBoxOption.OK);
                                // SetPosition(10000, 0) resets the display. A position of 0 fails
                                // the nPosition <= 0 test, so the slider value and MediaPosition
                                // go to 0 and CurrentTime to 00:00, and 10000 becomes the slider
                                // maximum if it differs.
                                SetPosition(10000, 0);

                                if (this.PlayIndex >= 0 && this.PlayIndex < this.PlayList.Count)
                                {
                                    this.PlayList[this.playIndex].IsPlaying = false;
                                }
                                KillTimer((int)Global._enumTimerIndex.INDEX_STATUSTIMER);
                                KillTimer((int)Global._enumTimerIndex.INDEX_PLAYTIMER);
                            }));
                        }
                        return result;
                    }
                    // Recorded only after DAPI_PAUSE succeeds. A stop the renderer reports later
                    // will then not arm auto-advance in CheckPlayTimer.
                    this.DMRAction = Global._enumDMRAction.ActionPause;
                }
                else
                {
                    // While an earlier play request is still transitioning, a new press is refused
                    // with a message and reported as DERR_NO_ERROR.
                    if (this.PlayState == Global._enumPlayState.StateTransitioning)
                    {
                        string caption = Res.CMN_Information;
                        string strMessage = Res.CHW_Msg_ReadyForPlaying;
                        WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), strMessage, caption);

                        return dapi_err_code.DERR_NO_ERROR;
                    }

                    int playState;

                    // The renderer is asked for its live state instead of relying on PlayState,
                    // which changes only through polling and this element's own commands.
                    result = DmcManager.Instance.getDAPI().DAPI_GET_PLAY_STATE(this.UDN, out playState, 1);
                    if (result != dapi_err_code.DERR_NO_ERROR)
                    {
                        Global.DebugLog("ERR:" + result);
                        if (result == dapi_err_code.DERR_NO_RESPONSE)
                        {
                            PlayState = Global._enumPlayState.State_DMR_GONE;
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                            {
                                WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Error, Res.CMN_Fail_play, Res.CMN_Fail_play, MessageBoxOption.OK);
                                SetPosition(10000, 0);

                                if (this.PlayIndex >= 0 && this.PlayIndex < this.PlayList.Count)
                                {
                                    this.PlayList[this.playIndex].IsPlaying = false;
                                }
                                KillTimer((int)Global._enumTimerIndex.INDEX_STATUSTIMER);
                                KillTimer((int)Global._enumTimerIndex.INDEX_PLAYTIMER);
                            }));
                        }
                        return result;
                    }


                    //暫停時則繼續播放
                    if (playState == 9)
                    {
                        // For state 9 the current item is resumed with DAPI_RESUME instead of
                        // being sent again with DAPI_PLAY, so PlayIndex stays as it is. Failures
                        // are handled the same way as in the pause branch.
                        Global.DebugLog("CALL DAPI_RESUME()");
                        result = DmcManager.Instance.getDAPI().DAPI_RESUME(this.UDN);
                        if (result != dapi_err_code.DERR_NO_ERROR)
                        {
                            Global.DebugLog("ERR:" + result);
                            if (result == dapi_err_code.DERR_NO_RESPONSE)
                            {
                                PlayState = Global._enumPlayState.State_DMR_GONE;
                            }
                            else
                            {
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                                {
                                    WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Error, Res.CMN_Fail_play, Res.CMN_Fail_play, MessageBoxOption.OK);
                                    SetPosition(10000, 0);

                                    if (this.PlayIndex >= 0 && this.PlayIndex < this.PlayList.Count)
                                    {
                                        this.PlayList[this.playIndex].IsPlaying = false;
                                    }
                                    KillTimer((int)Global._enumTimerIndex.INDEX_STATUSTIMER);
                                    KillTimer((int)Global._enumTimerIndex.INDEX_PLAYTIMER);
                                }));
                            }
                            return result;
                        }
                    }
                    else
                    {
                        //如果DMR清單中沒有選擇清單時, 則預設選擇第一首來播放
                        if (playState == 6)
                        {
                            // For state 6, the list box selection chooses the item if there is
                            // one; with several rows selected, SelectedIndex is the first of them.
                            // With no selection the first item is used.
                            if (this.DMRListBox.SelectedItems.Count > 0)
                            {
                                this.PlayIndex = this.DMRListBox.SelectedIndex;
                            }
                            else
                            {
                                this.PlayIndex = 0;
                            }
                        }

                        // Any other out-of-range index falls back to 0. For example, PlayIndex 5
                        // with 3 items fails the > 2 test and becomes 0.
                        if (this.PlayIndex < 0 || this.PlayIndex > this.PlayList.Count - 1)
                        {
                            this.PlayIndex = 0;
                        }

                        this.PlayMedia(this.PlayList[PlayIndex]);
                    }
                }
            }
            catch (Exception err)
            {
                // Exceptions are only logged, and the method returns the last result it obtained.
                Global.DebugLog(err.ToString());
            }
            Global.DebugLog("DMRElement.PlayMedia(EXIT)");
            return result;
        }

        /// <summary>
        /// 將傳入的媒體進行播放
        /// </summary>
        /// <param name="playItem"></param>
        /// <returns></returns>
        public dapi_err_code PlayMedia(MediaElement playItem)

        {
            // Starts one item on this renderer. It reads the current state, then resumes, or stops
            // and waits for the renderer to settle. It sizes the slider from the item's Duration,
            // sets PlayState to transitioning and sends DAPI_PLAY with the item's dmsUdn and Id.
            // The result is then turned into PlayIndex, DMRAction and volume settings, or into an
            // error box.
            Global.DebugLog("DMRElement.PlayMedia(ENTER)");
            dapi_err_code result = dapi_err_code.DERR_NO_ERROR;
            try
            {
                int nPlayState = 0;
                result = DmcManager.Instance.getDAPI().DAPI_GET_PLAY_STATE(this.UDN, out nPlayState, 1);
                if (result != dapi_err_code.DERR_NO_ERROR)
                {
                    Global.DebugLog("ERR" + result);
                    if (result == dapi_err_code.DERR_NO_RESPONSE)
                    {
                        // Here State_DMR_GONE is assigned on the UI thread. Other DAPI errors
                        // return without a message.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                        {
                            this.PlayState = Global._enumPlayState.State_DMR_GONE;
                        }));
                    }
                    return result;
                }
                Global.DebugLog("PLAY_STATE (BEFOR SET PLAY)=" + (dapi_event_t)nPlayState);

                //還在暫停中, 則先resume
                if (nPlayState == 9)
                {
                    // With state 9 the renderer is resumed and the method returns DAPI_RESUME's
                    // result. playItem is never sent, and the slider and PlayIndex are left as
                    // they are.
                    result = DmcManager.Instance.getDAPI().DAPI_RESUME(this.UDN);
                }
                else
                {
                    // States 6 and 12 are played over directly, and any other state is stopped
                    // first. StopMedia returns an error only when its own state query fails, so
                    // the early return covers only that case. StopMedia's StateStop assignment may
                    // arm auto-advance, but the StateTransitioning assignment below disarms it
                    // again.
                    if (nPlayState != 6 && nPlayState != 12)
                    {
                        result = this.StopMedia(false);

                        if (result != dapi_err_code.DERR_NO_ERROR)
                        {
                            return result;
                        }

                        // Polls at most 7 times with 6 sleeps of 500 ms between them, about 3
                        // seconds, and leaves as soon as the state reads 6. The query's error code
                        // is ignored, and playback goes ahead even if state 6 is never reached.
                        int i = 0;
                        for (; ; )
                        {
                            DmcManager.Instance.getDAPI().DAPI_GET_PLAY_STATE(this.UDN, out nPlayState, 1);
                            //超過次數或已停止則跳離
                            ++i;
                            if (i > 6 || nPlayState == 6)
                            {
                                break;
                            }

                            System.Threading.Thread.Sleep(500);
                        }                                                
                    }

                    // Runs synchronously on the UI thread and writes Duration to the slider
                    // maximum only when it differs. DmrPlayer must be assigned before anything is
                    // played, since this code and SetPosition dereference it.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                    {
                        //初始化時間, resume時，則不需做
                        if (this.DmrPlayer.sl_Time.Maximum != playItem.Duration)
                        this.DmrPlayer.sl_Time.Maximum = playItem.Duration;
                    }));
                    // Set before DAPI_PLAY so that PlayMedia() refuses new presses during the
                    // request. SetStatus also starts the polling thread here if it is not running,
                    // and CheckPlayTimer's default branch disarms auto-advance.
                    this.PlayState = Global._enumPlayState.StateTransitioning;
                    result = DmcManager.Instance.getDAPI().DAPI_PLAY(playItem.dmsUdn, this.UDN, playItem.Id);
                    switch (result)
                    {
                        case dapi_err_code.DERR_NO_ERROR:
                            
                            //儲存目前正在播的項目之索引值, 供更新PlayTimer時可參考
                            int nItemIndex = 0;
                            // Finds playItem's position by ItemPath, or else by ItemUri, comparing
                            // each only when the list item's value is non-empty. With items [a, b,
                            // c] and playItem equal to b by path, nItemIndex ends at 1. When
                            // nothing matches, it ends at Count and PlayIndex falls back to 0.
                            foreach (MediaElement item in this.PlayList)
                            {
                                if (item.ItemPath.Length > 0 && item.ItemPath.Equals(playItem.ItemPath))
                                {
                                    break;
                                }
                                else if (item.ItemUri.Length > 0 && item.ItemUri.Equals(playItem.ItemUri))
                                {
                                    break;
                                }

                                nItemIndex++;
                            }

                            // nItemIndex starts at 0 and only increments, so only the upper bound
                            // can fail here.
                            if(nItemIndex >= 0 && nItemIndex < this.playList.Count)
                                this.PlayIndex = nItemIndex;
                            else this.PlayIndex = 0;
                            
                            // Recorded only after DAPI_PLAY succeeds. CheckPlayTimer later uses it
                            // to tell a stop after playback from a stop after a pause.
                            this.DMRAction = Global._enumDMRAction.ActionPlay;

                            // Volume control is disabled for eWeb items and enabled for every
                            // other media type.
                            if (playItem.MediaType == EMediaType.eWeb)
                            { this.PlayerVM.VolumeIsEnabled = false; }
                            else
                            { this.PlayerVM.VolumeIsEnabled = true; }
                
                            break;
                        // For these three transport errors DAPI_PLAY is sent once more. If the
                        // retry fails, NO_RESPONSE becomes State_DMR_GONE and anything else shows
                        // the failure box. If it succeeds, PlayIndex, DMRAction and the volume
                        // flag are left unchanged.
                        case dapi_err_code.DERR_AVT_TRANSITION_NOT_AVAILABLE:
                        case dapi_err_code.DERR_AVT_READ_ERROR:
                        case dapi_err_code.DERR_AVT_TRANSPORT_IS_LOCKED:
                            result = DmcManager.Instance.getDAPI().DAPI_PLAY(playItem.dmsUdn, this.UDN, playItem.Id);
                            if (result != dapi_err_code.DERR_NO_ERROR)
                            {
                                if (result == dapi_err_code.DERR_NO_RESPONSE)
                                {
                                    PlayState = Global._enumPlayState.State_DMR_GONE;
                                }
                                else
                                {
                                    System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                                    {
                                        WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Error, Res.CMN_Fail_play, Res.CMN_Fail_play, MessageBoxOption.OK);
                                    }));
                                }
                                return result;
                            }
                            break;
                        // These errors show the failure box and return their code. PlayState stays
                        // at StateTransitioning until the polling thread reads another state.
                        case dapi_err_code.DERR_AVT_FORMAT_NOT_SUPPORTED_FOR_PLAYBACK:
                        case dapi_err_code.DERR_AVT_ILLEGAL_MIME_TYPE:
                        case dapi_err_code.DERR_AVT_RESOURCE_NOT_FOUND:
                            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                            {
                                WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Error, Res.CMN_Fail_play, Res.CMN_Fail_play, MessageBoxOption.OK);
                            }));
                            return result;

                        // DERR_AVT_CONTENT_BUSY is returned to the caller with no message and no
                        // further state change.
                        case dapi_err_code.DERR_AVT_CONTENT_BUSY:
                            break;

                        // Any other code clears playItem's IsPlaying, shows the failure box and is
                        // returned after the exit log line.
                        default:
                            Global.DebugLog("ERR:" + result);
                            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                            {
                                playItem.IsPlaying = false;
                                WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Error, Res.CMN_Fail_play, Res.CMN_Fail_play, MessageBoxOption.OK);
                            }));
                            break;
                    }
                }
            }
            catch (Exception err)
            {
                Global.DebugLog(err.ToString());
            }
            Global.DebugLog("DMRElement.PlayMedia(EXIT)");
            return result;
        }

        /// <summary>
        /// 停止目前此DMR正在播放的項目
        /// </summary>
        /// <returns></returns>
        public dapi_err_code StopMedia(bool bStopTimer)
        {
            // Stops the renderer unless its state reads 6. When bStopTimer is true it also forces
            // StateStop, sets PlayIndex to -1 and stops both the polling thread and the play
            // timer. The result is DERR_NO_ERROR unless the first state query fails, including
            // when DAPI_STOP itself fails.
            Global.DebugLog("DMRElement.StopMedia(ENTER)");
            try
            {
                int nPlayState;


                dapi_err_code nResult = DmcManager.Instance.getDAPI().DAPI_GET_PLAY_STATE(this.UDN, out nPlayState, 1);
                if (nResult != dapi_err_code.DERR_NO_ERROR)
                {
                    Global.DebugLog("ERR" + nResult);
                    return nResult;
                }

                //狀態非為NO_MEDIA_PRESENT則始能執行stop功能, 否則會出現錯誤
                if (nPlayState != 6)
                {
                    // DMRAction is set to ActionStop before PlayState. The CheckPlayTimer run by
                    // the StateStop assignment therefore sees a non-pause action and arms the 4 s
                    // auto-advance for the still-valid PlayIndex. Callers that go on to play
                    // something, or that pass bStopTimer, disarm it again.
                    nResult = DmcManager.Instance.getDAPI().DAPI_STOP(this.UDN);
                    if (nResult == dapi_err_code.DERR_NO_ERROR)
                    {
                        this.DMRAction = Global._enumDMRAction.ActionStop;

                        if (this.PlayIndex >= 0 && this.PlayIndex < this.PlayList.Count)
                        {
                            MediaElement item = this.PlayList[this.PlayIndex];
                            item.IsPlaying = false;
                        }

                        this.PlayState = Global._enumPlayState.StateStop;

                    }
                    else if (nResult == dapi_err_code.DERR_NO_RESPONSE)
                    {
                        PlayState = Global._enumPlayState.State_DMR_GONE;
                    }
                    else
                    {
                        Global.DebugLog("ERR=" + nResult);
                    }
                }

                // PlayState is assigned while PlayIndex is still valid, so its CheckPlayTimer can
                // arm the timer once more. The two KillTimer calls that follow stop the polling
                // thread and disarm the timer.
                if (bStopTimer == true)
                {
                    this.PlayState = Global._enumPlayState.StateStop;
                    this.PlayIndex = -1;

                    KillTimer((int)Global._enumTimerIndex.INDEX_STATUSTIMER);
                    KillTimer((int)Global._enumTimerIndex.INDEX_PLAYTIMER);
                }
            }
            catch (Exception err)
            {
                Global.DebugLog(err.ToString());
            }
            Global.DebugLog("DMRElement.StopMedia(END)");
            return dapi_err_code.DERR_NO_ERROR;
        }

        /// <summary>
        /// 播放上一首
        /// </summary>
        /// <returns></returns>
        public dapi_err_code PlayPrev()
        {
            // Steps back one item and wraps from the first item, or from -1, to the last. With 4
            // items, PlayIndex 2 gives 1 and PlayIndex 0 gives 3. The current item is stopped only
            // when PlayIndex is in range, and an empty list returns DERR_NO_ERROR without doing
            // anything.
            dapi_err_code result = dapi_err_code.DERR_NO_ERROR;
            try
            {
                // Disarmed first so the one-shot timer cannot fire a PlayNext while this method is
                // switching items.
                KillTimer((int)Global._enumTimerIndex.INDEX_PLAYTIMER);

                if (this.PlayList.Count == 0) return result;

                if (this.PlayIndex >= 0 && this.PlayIndex < this.PlayList.Count)
                {
                    result = StopMedia(false);

                    if (result != dapi_err_code.DERR_NO_ERROR)
                    {
                        return result;
                    }
                }


                int prevIndex = this.PlayList.Count - 1;
                if (this.PlayIndex > 0)
                {
                    prevIndex = this.PlayIndex - 1;
                }

                this.PlayIndex = prevIndex;

                MediaElement nextItem = this.PlayList[this.PlayIndex];
                result = PlayMedia(nextItem);
            }
            catch (Exception err)
            {
                Global.DebugLog(err.ToString());
            }
            return result;
        }

        /// <summary>
        /// 播放下一首
        /// </summary>
        /// <returns></returns>
        public dapi_err_code PlayNext(bool bLoof)
        {
            // Advances one item. Below the last index the target is PlayIndex + 1, so -1 gives 0.
            // At the last index the method returns unless bLoof is true, in which case the target
            // stays at its initial 0 and playback wraps. With 3 items, 1 gives 2, and 2 gives 0
            // only when bLoof is true.
            dapi_err_code result = dapi_err_code.DERR_NO_ERROR;
            try
            {
                KillTimer((int)Global._enumTimerIndex.INDEX_PLAYTIMER);

                if (this.PlayList.Count == 0) return result;

                // This local shadows the field of the same name, and the else-if reads the field
                // directly. An index beyond the end, for example after items were removed, matches
                // neither branch and plays item 0 without stopping first.
                int playIndex = 0;
                if (this.PlayIndex < this.PlayList.Count - 1)
                {
                    playIndex = this.PlayIndex + 1;
                }
                else if (this.playIndex == this.PlayList.Count - 1)
                {
                    if (bLoof == false)
                    {
                        KillTimer((int)Global._enumTimerIndex.INDEX_PLAYTIMER);
                        return result;
                    }
                }


                if (this.PlayIndex >= 0 && this.PlayIndex < this.PlayList.Count)
                {
                    result = StopMedia(false);

                    if (result != dapi_err_code.DERR_NO_ERROR)
                    {
                        return result;
                    }
                }

                this.PlayIndex = playIndex;
                MediaElement nextItem = this.PlayList[this.PlayIndex];
                result = PlayMedia(nextItem);
            }
            catch (Exception err)
            {
                Global.DebugLog(err.ToString());
            }
            return result;
        }

        /// <summary>
        /// 播放在ListBox中所選擇之項目
        /// </summary>
        /// <returns></returns>
        public dapi_err_code PlaySelectedMedia()
        {
            // Plays the list box's selected row, or item 0 when nothing is selected. The StopMedia
            // result is ignored here and playback goes ahead.
            dapi_err_code result = dapi_err_code.DERR_NO_ERROR;
            try
            {
                KillTimer((int)Global._enumTimerIndex.INDEX_PLAYTIMER);
                
                if (this.PlayIndex >= 0 && this.PlayIndex < this.PlayList.Count)
                {
                    StopMedia(false);
                }

                // The selection is checked against the list box's item count but then used
                // directly as a PlayList index, so the rows have to be in PlayList order.
                if (this.DMRListBox.SelectedIndex >= 0 && this.DMRListBox.SelectedIndex < this.DMRListBox.Items.Count)
                    this.PlayIndex = DMRListBox.SelectedIndex;
                else this.PlayIndex = 0;

                MediaElement item = this.PlayList[this.PlayIndex];
                result = PlayMedia(item);
            }
            catch (Exception err)
            {
                Global.DebugLog(err.ToString());
            }
            return result;
        }

        /// <summary>
        /// 設定靜音
        /// </summary>
        /// <returns></returns>
        public dapi_err_code Mute(int muteValue)
        {
            // Sends muteValue with DAPI_SET_MUTE and returns its code. Only DERR_NO_RESPONSE shows
            // a message, exceptions become DERR_UNKNOWN, and PlayState is not changed.
            dapi_err_code result = dapi_err_code.DERR_NO_ERROR;
            try
            {
                result = DmcManager.Instance.getDAPI().DAPI_SET_MUTE(this.UDN, muteValue);
                if (result == dapi_err_code.DERR_NO_RESPONSE)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                    {
                        WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Res.CHW_Msg_VolumeControlFailed, Res.CHW_Title_DisconnectedDevice, MessageBoxOption.OK);
                    }));
                }
            }
            catch (Exception err)
            {
                Global.DebugLog(err.ToString());
                result = dapi_err_code.DERR_UNKNOWN;
            }
            return result;
        }

        #endregion

        #region TIMER

        /// <summary>
        /// DMR計時器 - 用來更新進度條和目前播放時間
        /// </summary>
        /// <param name="nTimerIndex"></param>
        public void SetTimer(int nTimerIndex)
        {
            // The status index starts the polling thread. Any other index arms _timerPlay for a
            // single callback in 4000 ms, and calling it again before the callback fires restarts
            // the wait.
            if (nTimerIndex == (int)Global._enumTimerIndex.INDEX_STATUSTIMER)
            {
                SetThread();
            }
            else
            {
                Global.DebugLog("START DMR PLAY TIMER");
                this._timerPlay.Change(4000, System.Threading.Timeout.Infinite);
            }
        }

        /// <summary>
        /// 停止Timer
        /// </summary>
        /// <param name="nTimerIndex"></param>
        public void KillTimer(int nTimerIndex)
        {
            // For the status index it clears _bInitTimer, so the next non-stop PlayState starts a
            // new polling thread, and then aborts the current one. Any other index disarms the
            // play timer.
            if (nTimerIndex == (int)Global._enumTimerIndex.INDEX_STATUSTIMER)
            {
                this._bInitTimer = false;
                KillThread();
            }
            else
            {
                Global.DebugLog("STOP DMR PLAY TIMER");
                this._timerPlay.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            }
        }

        public void KillThread()
        {
            if (this._statusThread != null)
            {

                // Thread.Abort ends ThreadProc through a ThreadAbortException, which ThreadProc's
                // catch logs. Clearing the field lets SetThread create a fresh thread later.
                this._statusThread.Abort();
                this._statusThread = null;
            }
        }

        private void SetThread()
        {
            try
            {
                // A thread is created only when none exists or the previous one has ended, for
                // example after ThreadProc returned on a long run of stop polls. It is a
                // background thread, so it does not keep the process alive.
                if (this._statusThread == null || !this._statusThread.IsAlive)
                {
                    this._statusThread = new System.Threading.Thread(this.ThreadProc);
                    this._statusThread.IsBackground = true;
                    this._statusThread.Start();
                    Global.DebugLog("Create DMR Thread");
                }
            }
            catch (Exception err)
            {
                Global.DebugLog(err.ToString());
            }
        }

        /// <summary>
        /// Applies the side effects of a new state before it is stored. The first state that is
        /// neither stop nor gone since the last status-timer kill starts the polling thread.
        /// StateStop resets the slider and clears IsPlaying on the current item. State_DMR_GONE
        /// does the same, shows the disconnect message and stops both timers, and StatePlay marks
        /// the current item as playing.
        /// </summary>
        public void SetStatus(Global._enumPlayState nState)
        {
            try
            {
                //非STOP狀態時則開啟Timer
                if (this._bInitTimer == false && nState != Global._enumPlayState.State_DMR_GONE && nState != Global._enumPlayState.StateStop)
                {
                    this._bInitTimer = true;
                    this.SetTimer((int)Global._enumTimerIndex.INDEX_STATUSTIMER);
                }

                if (nState == Global._enumPlayState.StateStop)
                {
                     this.SetPosition(10000, 0);
                    if (this.PlayIndex >= 0 && this.PlayIndex < this.PlayList.Count)
                    {
                        this.PlayList[this.playIndex].IsPlaying = false;
                    }

                }
                else if (nState == Global._enumPlayState.State_DMR_GONE)
                {
                    Global.DebugLog("STATE.....=" + nState);
                    this.SetPosition(10000, 0);
                    if (this.PlayIndex >= 0 && this.PlayIndex < this.PlayList.Count)
                    {
                        this.PlayList[this.playIndex].IsPlaying = false;
                    }
                    System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                    {
                        WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Res.CHW_Msg_CannotPlayByDisconnect, Res.CMN_Fail_play, MessageBoxOption.OK);
                    }));

                    KillTimer((int)Global._enumTimerIndex.INDEX_STATUSTIMER);
                    KillTimer((int)Global._enumTimerIndex.INDEX_PLAYTIMER);
                }
                else if (nState == Global._enumPlayState.StatePlay)
                {
                    if (this.PlayIndex >= 0 && this.PlayIndex < this.PlayList.Count)
                    {
                        if (this.PlayList[this.playIndex].IsPlaying == false)
                            this.PlayList[this.playIndex].IsPlaying = true;
                    }
                }

            }
            catch (Exception err)
            {
                Global.DebugLog(err.ToString());
            }
        }

        /// <summary>
        /// Decides whether the one-shot play timer is armed for the state being set. StatePlay arms
        /// it only for an in-range eWeb item and disarms it otherwise. StateStop with a valid
        /// PlayIndex arms it unless DMRAction is ActionPause, so the next item starts 4 s later
        /// through TimerDmrPlay and PlayNext(false). Every other state, and a stop with no valid
        /// index, disarms it.
        /// </summary>
        public void CheckPlayTimer(Global._enumPlayState nState)
        {
            if (nState == Global._enumPlayState.StatePlay)
            {
                MediaElement me = (this.PlayIndex >= 0 && this.PlayIndex < this.PlayList.Count) ? this.PlayList[this.PlayIndex] : null;
                if (me != null && me.MediaType == EMediaType.eWeb)
                {
                    // _playTimerIndex is set to 1 here and to 2 on the stop path. Apart from
                    // logging, only TimerDmrPlay uses it, by incrementing it.
                    this._playTimerIndex = 1;
                    Global.DebugLog("_playTimerIndex=" + this._playTimerIndex);
                    this.SetTimer((int)Global._enumTimerIndex.INDEX_PLAYTIMER);
                }
                else
                    this.KillTimer((int)Global._enumTimerIndex.INDEX_PLAYTIMER);
            }
            else if (nState == Global._enumPlayState.StatePause)
            {
                this.KillTimer((int)Global._enumTimerIndex.INDEX_PLAYTIMER);
            }
            else if (nState == Global._enumPlayState.StateStop)
            {
                if (this.PlayIndex >= 0 && this.PlayIndex < this.PlayList.Count)
                {
                    if (this.DMRAction != Global._enumDMRAction.ActionPause)
                    {
                        //自動播下一首            
                        this._playTimerIndex = 2;
                        // Arms the timer directly rather than through SetTimer, with the same 4000
                        // ms one-shot due time but without SetTimer's log line.
                        this._timerPlay.Change(4000, System.Threading.Timeout.Infinite);
                    }
                    
                }
                else this.KillTimer((int)Global._enumTimerIndex.INDEX_PLAYTIMER);
            }
            else
            {
                this.KillTimer((int)Global._enumTimerIndex.INDEX_PLAYTIMER);
            }
        }

        #endregion

        #region Thearding Method
        /// <summary>
        /// Polling loop for one renderer. Each pass reads the play state into setDMRState, then
        /// reads duration and position to update the slider, and sleeps 500 ms after a pass that
        /// got both. It returns after setting State_DMR_GONE on the UI thread when the renderer is
        /// gone or does not respond. It also returns after more than 20 consecutive passes that
        /// start in stop or gone state, about 10 s when the queries succeed, clearing _bInitTimer.
        /// </summary>
        private void ThreadProc()
        {
            int total_duration_sec;
            int playState;
            dapi_err_code result;

            try
            {
                int nTryCount = 0;
                while (true)
                {

                    // The counter grows only across consecutive passes that begin in stop or gone
                    // state, and any other state resets it to 0.
                    if (_playState == Global._enumPlayState.StateStop || _playState == Global._enumPlayState.State_DMR_GONE)
                    {
                        nTryCount++;
                    }
                    else
                    {
                        nTryCount = 0;
                    }


                    if (nTryCount > 20)
                    {
                        this._bInitTimer = false;
                        nTryCount = 0;
                        return;
                    }

                    result = DmcManager.Instance.getDAPI().DAPI_GET_PLAY_STATE(this.UDN, out playState, 1);
                    if (result == dapi_err_code.DERR_DMR_GONE)
                    {

                        // The State_DMR_GONE setter runs on the UI thread, where SetStatus shows
                        // the message and stops both timers, including this polling thread. The
                        // loop also returns by itself after the Invoke.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                        {
                            PlayState = Global._enumPlayState.State_DMR_GONE;
                        }));

                        return;
                    }


                    // Other error codes are logged and the loop polls again at once, without the
                    // 500 ms sleep.
                    if (result != dapi_err_code.DERR_NO_ERROR)
                    {
                        Global.DebugLog("DERR CODE:" + result);
                        if (result == dapi_err_code.DERR_NO_RESPONSE)
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                            {
                                PlayState = Global._enumPlayState.State_DMR_GONE;
                            }));
                            return;
                        }
                    }
                    else
                    {
                        // The raw state code is cast to dapi_event_t, and setDMRState ignores
                        // values it has no case for.
                        setDMRState((dapi_event_t)playState);

                        int nPosition;
                        result = DmcManager.Instance.getDAPI().DAPI_GET_PLAY_POSITIONINFO(this.UDN, out total_duration_sec, out nPosition, 1);
                        if (result == dapi_err_code.DERR_NO_ERROR)
                        {             
							// A duration of 0 or less leaves the slider alone for this pass. In
							// stop or gone state the slider is reset. While transitioning only the
							// maximum is updated and the position is left as is; otherwise
							// position and time text follow the renderer.
							if (total_duration_sec > 0)
							{
								if (this.PlayState == Global._enumPlayState.StateStop || this.PlayState == Global._enumPlayState.State_DMR_GONE)
								{
									this.SetPosition(10000, 0);
								}
								else
								{
                                    if (this.PlayState != Global._enumPlayState.StateTransitioning)
                                    {
                                        
                                        this.SetPosition(total_duration_sec, nPosition);
                                    }
                                    else
                                    {
                                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                                        {
                                            //更新進度條的時間總長度
                                            if (this.DmrPlayer.sl_Time.Maximum != total_duration_sec && total_duration_sec > 0)
                                                this.DmrPlayer.sl_Time.Maximum = total_duration_sec;
                                        }));
                                    }
								}
							}
						}
                        else
                        {
                            if (result == dapi_err_code.DERR_NO_RESPONSE)
                            {
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                                {
                                    PlayState = Global._enumPlayState.State_DMR_GONE;
                                }));

                                return;
                            }

                            // A failed position query other than NO_RESPONSE skips the sleep and
                            // the loop polls again immediately.
                            continue;
                        }                        

                        //更新進度條
                       System.Threading.Thread.Sleep(500);
                    }
                }
            }
            catch (Exception err)
            {
                Global.DebugLog(err.ToString());
            }
        }

		/// <summary>
		/// Callback of the one-shot play timer, running on a thread-pool thread. It calls
		/// PlayNext(false), so auto-advance stops after the last item instead of wrapping. PlayNext
		/// disarms the timer first, and the PlayState changes it causes may arm it again.
		/// </summary>
		public void TimerDmrPlay(object o)
		{
			Global.DebugLog("TimerDmrPlay(START)");
			try
			{
                Global.DebugLog("_playTimerIndex=" + this._playTimerIndex);
                this._playTimerIndex++;

                this.PlayNext(false);
			}
			catch (Exception err)
			{
                Global.DebugLog(err.ToString());
			}
			Global.DebugLog("TimerDmrPlay(EXIT)");
		}
        #endregion

        /// <summary>
        /// 用來刪除選取項目
        /// </summary>
        /// <param name="Items"></param>
        public void RemovePlayListItems(MediaList Items)
        {
            // Removes the given items from PlayList. If the item at PlayIndex is among them and
            // the renderer is active (PlayState not stop, or DMRAction not idle), it is first
            // stopped with StopMedia(true). That call also sets PlayIndex to -1 and stops both
            // timers. PlayIndex is not otherwise adjusted.
            MediaElement oldItem = null;
            try
            {
                if (this.playIndex >= 0 && this.playIndex < this.playList.Count)
                {
                    oldItem = this.playList[this.playIndex];
                }

                if (oldItem != null)
                {
                    foreach (MediaElement item in Items)
                    {
                        MediaElement me = item as MediaElement;

                        if (oldItem.Equals(me))
                        {
                            if (this.PlayState != Global._enumPlayState.StateStop || this.DMRAction != Global._enumDMRAction.ActionIdle)
                            {
                                //停止播放此項目
                                this.StopMedia(true);
                            }
                        }
                    }
                }

                foreach (MediaElement item in Items)
                {
                    MediaElement me = item as MediaElement;
                    this.PlayList.Remove(me);
                }
            }
            catch (Exception err)
            {
                Global.DebugLog(err.ToString());
            }
        }

        /// <summary>
        /// 用來將拖曳的項目放到此DMR的播放清單中
        /// </summary>
        /// <param name="me"></param>
        public void AddPlayListItem(MediaElement me)
        {
            // Starts the add worker if none is running, then queues the item and signals the
            // worker. Duplicate checks, file checks and auto-play all run on the worker thread.
            this.SetAddPlayListThread();
            this.EnqueueMediaList(me);
        }

        #region AddItem相關Thread
        /// <summary>
        /// The queue is shared between callers and the worker and guarded by its SyncRoot.
        /// QueueItemEvent wakes the worker once per Set, and ThreadAddPlayList is null whenever no
        /// worker is running.
        /// </summary>
        private Queue _mediaListQueue = new Queue();
        private AutoResetEvent QueueItemEvent = new AutoResetEvent(false);
        private System.ComponentModel.BackgroundWorker ThreadAddPlayList = null;
        /// <summary>
        /// Set is called after the lock is released. Several Sets made before the worker waits
        /// produce only one wake-up, which is why the worker sets the event again while the queue
        /// is not empty.
        /// </summary>
        private void EnqueueMediaList(MediaElement me)
        {
            lock (this._mediaListQueue.SyncRoot)
            {
                this._mediaListQueue.Enqueue(me);
            }
            QueueItemEvent.Set();
        }

        private void SetAddPlayListThread()
        {
            // Creates at most one worker. RunWorkerCompleted and KillAddPlayThread set the field
            // back to null, so the next AddPlayListItem starts a fresh worker.
            if (ThreadAddPlayList == null)
            {
                ThreadAddPlayList = new BackgroundWorker();
                ThreadAddPlayList.DoWork += new DoWorkEventHandler(AddPlayListThread_DoWork);
                ThreadAddPlayList.Disposed += ThreadAddPlayList_Disposed;
                ThreadAddPlayList.RunWorkerCompleted += ThreadAddPlayList_RunWorkerCompleted;
                ThreadAddPlayList.WorkerSupportsCancellation = true;
                ThreadAddPlayList.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs after DoWork returns, whether through cancellation, a stopped service, a
        /// disconnected renderer or an exception, so that SetAddPlayListThread can create a new
        /// worker.
        /// </summary>
        void ThreadAddPlayList_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ThreadAddPlayList = null;
        }

        /// <summary>
        /// CancelAsync alone does not wake a worker blocked in WaitOne. Setting the event lets it
        /// see CancellationPending, clear the queue and return. Dispose raises Disposed, whose
        /// handler also clears the queue.
        /// </summary>
        public void KillAddPlayThread()
        {
            if (this.ThreadAddPlayList != null)
            {
                this.ThreadAddPlayList.CancelAsync();
                this.QueueItemEvent.Set();
                this.ThreadAddPlayList.Dispose();
                this.ThreadAddPlayList = null;
            }
        }

        /// <summary>
        /// Drops any items still queued when the worker is disposed.
        /// </summary>
        void ThreadAddPlayList_Disposed(object sender, EventArgs e)
        {
            this._mediaListQueue.Clear();
        }

        /// <summary>
        /// Worker loop. Each wake-up takes one queued item and skips it when PlayList already holds
        /// the same ItemPath, or the same ItemUri for items without a path. Items with a path also
        /// need the service to be running, an existing file and a DMS match, while URI-only items
        /// are added directly. The first item added in a batch triggers a device check and possibly
        /// playback, and when the queue drains one summary message is shown for each kind of
        /// failure.
        /// </summary>
        private void AddPlayListThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // Marks a batch. It is set by the first item actually added and cleared when the queue
            // is empty after an add, so only that one item can start playback.
            MediaElement firstItem = null;
            try
            {
                bool bUriNotFound = false;
                bool bFileNotFound = false;
                // Blocks with no timeout until EnqueueMediaList or KillAddPlayThread sets the
                // event.
                while (QueueItemEvent.WaitOne())
                {
                    // Cancellation is checked only after a wake-up, which is why KillAddPlayThread
                    // sets the event after CancelAsync.
                    if (((BackgroundWorker)sender).CancellationPending == true)
                    {
                        this._mediaListQueue.Clear();
                        return;
                    }

                    MediaElement me;
                    lock (this._mediaListQueue.SyncRoot)
                    {
                        // If the queue is empty at this point, Dequeue throws and the outer catch
                        // ends the worker.
                        me = this._mediaListQueue.Dequeue() as MediaElement;
                    }

                    //避免重複作加入播放清單
                    bool bExist = false;
                    foreach (MediaElement item in this.PlayList)
                    {
                        if (me.ItemPath.Length > 0)
                        {
                            if (me.ItemPath.Equals(item.ItemPath))
                            {
                                bExist = true;
                                break;
                            }
                        }
                        else
                        {
                            if (me.ItemUri.Equals(item.ItemUri))
                            {
                                bExist = true;
                                break;
                            }
                        }

                    }

                    if (bExist == false)
                    {
                        bool bIsRun;
                        if (me.ItemPath.Length > 0)
                        {
                            bIsRun = false;
                            // If the named service is not running, the worker cancels itself,
                            // drops the whole queue and returns before the item is added.
                            ServiceControllerStatus statustmp = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
                            if (statustmp != ServiceControllerStatus.Running)
                            {
                                this.ThreadAddPlayList.CancelAsync();
                                this._mediaListQueue.Clear();
                                return;
                            }

                            //先檢查檔案是否存在
                            bool bExistFile = false;
                            bool bUriExist = false;
                            // Both checks run synchronously on the UI thread. A missing file, or
                            // an element FindMediaElementFromDMS does not find, sets a flag for
                            // the summary message and keeps the item out of the list.
                            // CheckFileExist gets bShowMsg false, so no per-item box appears.
                            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                            {
                                bExistFile = this.CheckFileExist(me, false);

                                //不存在則不進行播放項目的加入
                                if (bExistFile == false)
                                {
                                    bFileNotFound = true;
                                }



                                //檢查是否可以轉換Uri
                                bUriExist = ContentListViewModel.Instance.FindMediaElementFromDMS(me);

                                //不存在則不進行播放項目的加入
                                if (bUriExist == false)
                                {
                                    bUriNotFound = true;
                                }
                            }));

                            System.Threading.Thread.Sleep(2);

                            bIsRun = bExistFile && bUriExist;
                            if (bIsRun)
                            {
                                // A copy is added on the UI thread while the queued element me is
                                // what gets played. PlayMedia(MediaElement) matches list items by
                                // ItemPath or ItemUri, so playing me still finds the copy's index.
                                MediaElement addItem = new MediaElement();
                                addItem.Copy(me);

                                //將項目加入DMR播放清單中
                                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                                {
                                    this.PlayList.Add(addItem);
                                }));
                                System.Threading.Thread.Sleep(1);


                                if (firstItem == null)
                                {

                                    // PlayMedia runs on this worker thread, so later queued items
                                    // wait until it returns, which can include its wait of about 3
                                    // s for the renderer to stop.
                                    firstItem = me;

                                    //確認此DMR必須為連線中
                                    dapi_err_code nCheck = DmcManager.Instance.getDAPI().DAPI_CHECK_DEVICE(this.UDN, 1, 0);
                                    if (nCheck == dapi_err_code.DERR_DEVICE_GONE)
                                    {
                                        System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                                        {
                                            WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Error, Res.CHW_Msg_dmr_disconnect, Res.CMN_Error, MessageBoxOption.OK);

                                        }));
                                        return;
                                    }
                                    
                                    //當尚未播放或DMR正處於停止狀態時自動播放
                                    if (PlayIndex == -1 || this.PlayState == Global._enumPlayState.StateStop)
                                    {
                                        //play item
                                        this.PlayMedia(firstItem);
                                    }
                                }
                            }
                            else
                            {
                                Global.DebugLog("Fail to get URI info from DMS - " + me.ItemPath);
                            }
                        }
                        else
                        {
                            //不存在本機檔案, 記錄加入此串列


                            MediaElement addItem = new MediaElement();
                            // Items without a local path skip the service, file and DMS checks and
                            // are added as copies. The batch's first one goes through the same
                            // device check and auto-play as above.
                            addItem.Copy(me);

                            //將項目加入DMR播放清單中
                            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                            {
                                this.PlayList.Add(addItem);
                            }));
                            System.Threading.Thread.Sleep(1);

                            if (firstItem == null)
                            {
                                firstItem = me;
                                

                                //確認此DMR必須為連線中
                                dapi_err_code nCheck = DmcManager.Instance.getDAPI().DAPI_CHECK_DEVICE(this.UDN, 1, 0);
                                if (nCheck == dapi_err_code.DERR_DEVICE_GONE)
                                {
                                    System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                                    {
                                        WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Error, Res.CHW_Msg_dmr_disconnect, Res.CMN_Error, MessageBoxOption.OK);

                                    }));
                                    return;
                                }

                               
                                if (PlayIndex == -1 || this.PlayState == Global._enumPlayState.StateStop)
                                {
                                    //play item
                                    this.PlayMedia(firstItem);
                                }
                            }

                        }

                        // Clearing firstItem once the queue is empty lets the next batch start
                        // playback again.
                        if (this._mediaListQueue.Count == 0)
                        {
                            firstItem = null;
                        }
                    }

                    if (_mediaListQueue.Count > 0)
                    {
                        // Needed because several enqueue signals may have been merged into this
                        // one wake-up. Without it, leftover items would wait for the next
                        // AddPlayListItem.
                        QueueItemEvent.Set(); //使用QueueItemEvent.Set()來持續循環列管程序
                    }
                    else
                    {
                        // Summary boxes appear once per drained queue rather than once per item,
                        // and each flag is reset after its message.
                        if (bUriNotFound == true)
                        {
                            string strCaption = Res.CMN_Unknown_media;
                            string strMsg = string.Format(Res.CMN_Msg_cant_media_info, Res.CTM_Media);

                            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                            {
                                WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), strMsg, strCaption);
                            }));

                            bUriNotFound = false;
                        }

                        if (bFileNotFound == true)
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(()=>
                                {
                                    WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Warning, Res.CHW_NoExistFiles, Res.CHW_ExcuteFail, MessageBoxOption.OK);
                                }));
                            bFileNotFound = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception ends the worker, drops queued items and clears the field so
                // SetAddPlayListThread can start a new worker.
                ThreadAddPlayList = null;
                this._mediaListQueue.Clear();
            }
        }
        #endregion

        /// <summary>
        /// 檢查是否有存在的媒體檔案
        /// </summary>
        /// <param name="me"></param>
        public bool CheckFileExist(MediaElement me, bool bShowMsg)
        {
            // Returns true only for a non-null element whose ItemPath is non-empty and names an
            // existing file, and records that result in FileExist. A null element or an empty path
            // returns false and leaves FileExist unchanged. With bShowMsg true, a missing file
            // also shows a warning box.
            bool bResult = false;
            try
            {
                if (me != null)
                if (!String.IsNullOrEmpty(me.ItemPath) && me.ItemPath != null)
                {
                    if (System.IO.File.Exists(me.ItemPath))
                    {
                        me.FileExist = true;
                        bResult = true;
                    }
                    else
                    {
                        me.FileExist = false;
                        bResult = false;
                        if (bShowMsg == true)
                        {
                            WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Warning, Res.CHW_NoExistFiles, Res.CHW_ExcuteFail, MessageBoxOption.OK);
                        }
                    }
                }



            }
            catch (Exception err)
            {
                Global.DebugLog(err.ToString());
            }
            return bResult;
        }

        /// <summary>
        /// Updates the slider and CurrentTime synchronously on the UI thread from a renderer
        /// position in seconds. An invalid pair (duration or position not positive, or position
        /// past duration) first resets everything to 0, and the maximum follows any positive
        /// duration. While seeking, the slider is left alone until the position is within 3 s of it
        /// or the check count passes 10. Otherwise, unless the slider is being held, the slider
        /// follows nPosition, and CurrentTime follows it regardless.
        /// </summary>
        public void SetPosition(int nDuration, int nPosition)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                try
                {
                    //如果位置不合理，則把值改成0
                    /* 必須用ChangedByExternal屬性重寫sl_time的value改變事件，
                     * 使其在只有使用slider.Value = xx
                     * 不會觸發事件，導致媒體被更改播放位置
                     */
                    this.DmrPlayer.isChangedByExternal = true;
                    if (nDuration <= 0 || nPosition <= 0 || nDuration < nPosition )
                    {                    
                        this.DmrPlayer.isChangedByExternal = true;
                        this.DmrPlayer.MediaPosition = 0;
                        this.DmrPlayer.sl_Time.Value = 0;
                        this.DmrPlayer.isChangedByExternal = false;
                        this.CurrentTime = "00:00";
                    }


                    //更新進度條的時間總長度
                    if (this.DmrPlayer.sl_Time.Maximum != nDuration && nDuration > 0)
                        this.DmrPlayer.sl_Time.Maximum = nDuration;


                    //當開啟Seeking狀態時
                    if (this.isSeeking == true)
                    {
                        //不為Drag時，以找到setpostion為止
                        if (this.DmrPlayer.IsPreviewDown == false)
                        {
                            if (this._checkCount > 10)
                            {
                                this._checkCount = 0;
                                this.isSeeking = false;
                            }
                            // For example, a slider at 95 and a reported position of 93 give 2,
                            // which is under 3, so seeking ends and the next call moves the slider
                            // again.
                            int sec = Math.Abs(nPosition - (int)this.DmrPlayer.sl_Time.Value);
                            if (sec < 3)
                            {
                                this.isSeeking = false;
                            }
                            this._checkCount++;
                        }
                    }
                    else
                    {
                        this._checkCount = 0;
                        //不為Drag時，才更新進度條
                        if (this.DmrPlayer.IsPreviewDown == false)
                        {
                            this.DmrPlayer.isChangedByExternal = true;
                            this.DmrPlayer.MediaPosition = nPosition;
                            this.DmrPlayer.sl_Time.Value = nPosition;
                            this.DmrPlayer.isChangedByExternal = false;
                        }

                        // 75 seconds formats as 01:15 and 3725 seconds as 01:02:05; the 00 format
                        // pads each field to two digits.
                        TimeSpan t1 = TimeSpan.FromSeconds(nPosition);
                        if (t1.Hours > 0)
                        {
                            this.CurrentTime = string.Format("{0,2:00}:{1,2:00}:{2,2:00}", t1.Hours, t1.Minutes, t1.Seconds);
                        }
                        else
                        {
                            this.CurrentTime = string.Format("{0,2:00}:{1,2:00}", t1.Minutes, t1.Seconds);
                        }
                    }
                }
                catch (Exception err)
                {
                    // Errors inside the dispatched action are shown in a plain MessageBox rather
                    // than logged.
                    System.Windows.MessageBox.Show(err.ToString());
                }
            }
            ));//end Invoke

        } //end SetPosition


        public string CurrentTime
        {
            get
            {
                return _currentTime;
            }
            set
            {
                _currentTime = value;
                Notify("CurrentTime");
            }
        }
        public string TotalTime
        {
            get
            {
                return _totalTime;
            }
            set
            {
                _totalTime = value;
                Notify("TotalTime");
            }
        }
        public DMRPlayerViewModel PlayerVM { get { return _dmrPlayerViewModel; } }

        #endregion

    }


}
