using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using com.elrotor.pc.allshare;

namespace com.elrotor.pc.allshare.media
{
    /// <summary>
    /// AVPlayer extends Device and controls audio and video playback. Each request returns an ERROR
    /// telling whether it was sent, and the device's answer comes later through the matching event.
    /// </summary>
    public abstract class AVPlayer : Device
    {
        /**
         * @brief This is a delegate type to be used for DeviceChanged event.
         * This delegate can be not only handled when the state of the device changes,
         * but also used to resume when the delegate was disconnected.
         * @see Device::AVPlayer::OnDeviceChanged
         */
        public delegate void EventListener(AVPlayerState e, ERROR err);
        /// <summary>
        /// This field is null until a handler is attached. Only the synchronized accessors below
        /// write it.
        /// </summary>
        private EventListener deviceChangedListener;

        /**
         * @brief This is a delegate type to be used for PlayResponseReceived event.
         * @see Device::AVPlayer::OnPlayResponseReceived
         */
        public delegate void PlayResponseListener(Content content, ERROR err);
        /// <summary>
        /// Play responses return the Content that was requested, so a handler can match a response
        /// to a play call.
        /// </summary>
        private PlayResponseListener playResponseListener;

        /**
         * @brief This is a delegate type to be used for StopResponseReceived event.
         * @see Device::AVPlayer::OnStopResponseReceived
         */
        public delegate void ResponseListener(ERROR err);
        /// <summary>
        /// Stop, pause and resume share ResponseListener but are kept in three separate handler
        /// lists.
        /// </summary>
        private ResponseListener stopResponseListener;

        /**
         * @brief This is a delegate type to be used for PauseResponseReceived event.
         * @see Device::AVPlayer::OnPauseResponseReceived
         */
        private ResponseListener pauseResponseListener;

        /**
         * @brief This is a delegate type to be used for ResumeResponseReceived event.
         * @see Device::AVPlayer::OnResumeResponseReceived
         */
        private ResponseListener resumeResponseListener;

        /**
         * @brief This is a delegate type to be used for SeekResponseReceived event.
         * @see Device::AVPlayer::OnSeekResponseReceived
         */
        public delegate void PositionResponseListener(long position, ERROR err);
        /// <summary>
        /// Position here is a long, matching seek(long). Seek and getPlayPosition share this
        /// delegate type but keep separate lists.
        /// </summary>
        private PositionResponseListener seekResponseListener;

        /**
         * @brief This is a delegate type to be used for GetPlayPositionResponseReceived event.
         * @see Device::AVPlayer::OnGetPlayPositionResponseReceived
         */
        private PositionResponseListener getPlayPositionResponseListener;

        /**
         * @brief This is a delegate type to be used for GetVolumeResponseReceived event.
         * @see Device::AVPlayer::OnGetVolumeResponseReceived
         */
        public delegate void VolumeResponseListener(int level, ERROR err);
        /// <summary>
        /// Volume responses carry an int level for both the get and set requests. The set response
        /// carries the level the device reports.
        /// </summary>
        private VolumeResponseListener getVolumeResponseListener;

        /**
         * @brief This is a delegate type to be used for SetVolumeResponseReceived event.
         * @see Device::AVPlayer::OnSetVolumeResponseReceived
         */
        private VolumeResponseListener setVolumeResponseListener;

        /**
         * @brief This is a delegate type to be used for GetMuteResponseReceived event.
         * @see Device::AVPlayer::OnGetMuteResponseReceived
         */
        public delegate void MuteResponseListener(bool onoff, ERROR err);
        /// <summary>
        /// Mute responses carry a bool for both get and set, kept in separate lists.
        /// </summary>
        private MuteResponseListener getMuteResponseListener;

        /**
         * @brief This is a delegate type to be used for SetMuteResponseReceived event.
         * @see Device::AVPlayer::OnSetMuteResponseReceived
         */
        private MuteResponseListener setMuteResponseListener;

        /**
         * @brief This method requests to play a video file.
         * @param content The video to be played
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to VideoPlayer.
         * @see Device::AVPlayer::OnPlayResponseReceived
         */
        public abstract ERROR play(Content content);


        /**
         * @brief This method stops the video being played.
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to VideoPlayer.
         * @see Device::AVPlayer::OnStopResponseReceived
         */
        public abstract ERROR stop();

        /**
         * @brief This method moves to the requested playtime.
         * @param targetTime The target playtime
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to VideoPlayer.
         * @see Device::AVPlayer::OnSeekResponseReceived
         */
        public abstract ERROR seek(long targetTime);

        /**
         * @brief This method pauses the video being played.
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to VideoPlayer.
         * @see Device::AVPlayer::OnPauseResponseReceived
         */
        public abstract ERROR pause();


        /**
         * @brief This method resumes the video being played.
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to VideoPlayer.
         * @see Device::AVPlayer::OnResumeResponseReceived
         */
        public abstract ERROR resume();


        /**
         * @brief This method gets VideoPlayer's volume level.
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to VideoPlayer.
         * @see Device::AVPlayer::OnGetVolumeResponseReceived
         */
        public abstract ERROR getVolume();


        /**
         * @brief This method sets VideoPlayer's volume level as specified by the parameter.
         * @param level The volume level
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to VideoPlayer.
         * @see Device::AVPlayer::OnSetVolumeResponseReceived
         */
        public abstract ERROR setVolume(int level);


        /**
         * @brief This method gets whether the audio of VideoPlayer is muted.
         *  
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to VideoPlayer.
         * @see Device::AVPlayer::OnGetMuteResponseReceived
         */
        public abstract ERROR getMute();


        /**
         * @brief This method sets the VideoPlayer's audio to be muted as specified by the parameter.
         * @param m Whether to mute or not
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to VideoPlayer.
         * @see Device::AVPlayer::OnSetMuteResponseReceived
         */
        public abstract ERROR setMute(bool m);


        /**
         * @brief This method gets currently playing time.
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to VideoPlayer.
         * @see Device::AVPlayer::OnGetPlayPositionResponseReceived
         */
        public abstract ERROR getPlayPosition();

        /**
         * @brief This method gets VideoPlayer's current state.
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to VideoPlayer.
         * @see Device::AVPlayer::OnDeviceChanged
         */
        public abstract ERROR getPlayerState();

        /// <summary>
        /// getPlayerStateSync returns the state directly, unlike getPlayerState, whose result comes
        /// through DeviceChanged.
        /// </summary>
        public abstract AVPlayerState getPlayerStateSync();

        /**
         * @brief This method is used to subscribe as an observer of VideoPlayer's state change.
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request failed to request service since the device had been already renting this device service.<BR>
         * @see Device::AVPlayer::OnDevicedChanged
         */
        public abstract ERROR subscribe();

        /**
         * @brief This method unsubscribes the request asking observation of change of VideoPlayer's state.
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to VideoPlayer.
         */
        public abstract ERROR unsubscribe();


        /**
         * @brief This event is raised for the state change observation request established by subscribe().
         * Through this event, the observer will be notified of the changed state actively.
         * This event is also raised for notifying the termination of control right
         * when the monitoring continues for a certain time and connection becomes broken in disconnection scnarios.
         * @see Device::AVPlayer::OnDeviceChanged
         */
        public event EventListener DeviceChanged 
        {
            // Synchronized on an instance accessor locks this object, so adding and removing
            // handlers from several threads does not lose updates.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Combine onto null gives value itself. Adding a handler twice makes it run twice.
                deviceChangedListener = (EventListener) Delegate.Combine(deviceChangedListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Remove drops the last matching entry; the field becomes null once it is empty.
                deviceChangedListener = (EventListener) Delegate.Remove(deviceChangedListener, value);
            }
        }


        /**
         * @brief This event is raised for giving notice of the response of the request called play().
         * @see Device::AVPlayer::OnPlayResponseReceived
         */
        public event PlayResponseListener PlayResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Handlers get the played Content and its ERROR.
                playResponseListener = (PlayResponseListener) Delegate.Combine(playResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                playResponseListener = (PlayResponseListener) Delegate.Remove(playResponseListener, value);
            }
        }


        /**
         * @brief This event is raised for giving notice of the response of the request called stop().
         * @see Device::AVPlayer::OnStopResponseReceived
         */
        public event ResponseListener StopResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // A stop handler receives only the ERROR.
                stopResponseListener = (ResponseListener) Delegate.Combine(stopResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                stopResponseListener = (ResponseListener) Delegate.Remove(stopResponseListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request called pause().
         * @see Device::AVPlayer::OnPauseResponseReceived
         */
        public event ResponseListener PauseResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Pause handlers are kept apart from the stop and resume handlers even though the
                // types match.
                pauseResponseListener = (ResponseListener) Delegate.Combine(pauseResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                pauseResponseListener = (ResponseListener) Delegate.Remove(pauseResponseListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request called resume().
         * @see Device::AVPlayer::OnResumeResponseReceived
         */
        public event ResponseListener ResumeResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Resume handlers are kept apart from the pause handlers.
                resumeResponseListener = (ResponseListener) Delegate.Combine(resumeResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                resumeResponseListener = (ResponseListener) Delegate.Remove(resumeResponseListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request called seek().
         * @see Device::AVPlayer::OnSeekResponseReceived
         */
        public event PositionResponseListener SeekResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Handlers receive the position as a long, matching the value passed to seek.
                seekResponseListener = (PositionResponseListener) Delegate.Combine(seekResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                seekResponseListener = (PositionResponseListener)Delegate.Remove(seekResponseListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request called getPlayPosition().
         * @see Device::AVPlayer::OnGetPlayPositionResponseReceived
         */
        public event PositionResponseListener GetPlayPositionResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // getPlayPosition returns only an ERROR, so the actual play time reaches the
                // caller only here.
                getPlayPositionResponseListener = (PositionResponseListener) Delegate.Combine(getPlayPositionResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                getPlayPositionResponseListener = (PositionResponseListener) Delegate.Remove(getPlayPositionResponseListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request called getVolume().
         * @see Device::AVPlayer::OnGetVolumeResponseReceived
         */
        public event VolumeResponseListener GetVolumeResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // getVolume returns only an ERROR, so the volume level is reported only through
                // this event.
                getVolumeResponseListener = (VolumeResponseListener) Delegate.Combine(getVolumeResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                getVolumeResponseListener = (VolumeResponseListener) Delegate.Remove(getVolumeResponseListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request called setVolume().
         * @see Device::AVPlayer::OnSetVolumeResponseReceived
         */
        public event VolumeResponseListener SetVolumeResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // This list is separate from the getVolume list, so a handler added here does not
                // fire for getVolume responses.
                setVolumeResponseListener = (VolumeResponseListener) Delegate.Combine(setVolumeResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                setVolumeResponseListener = (VolumeResponseListener) Delegate.Remove(setVolumeResponseListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request called getMute().
         * @see Device::AVPlayer::OnGetMuteResponseReceived
         */
        public event MuteResponseListener GetMuteResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // The bool tells whether the audio is muted.
                getMuteResponseListener = (MuteResponseListener)Delegate.Combine(getMuteResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                getMuteResponseListener = (MuteResponseListener)Delegate.Remove(getMuteResponseListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request called setMute().
         * @see Device::AVPlayer::OnSetMuteResponseReceived
         */
        public event MuteResponseListener SetMuteResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Set-mute handlers form a separate list from the get-mute handlers.
                setMuteResponseListener = (MuteResponseListener)Delegate.Combine(setMuteResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                setMuteResponseListener = (MuteResponseListener)Delegate.Remove(setMuteResponseListener, value);
            }
        }

        /// <summary>
        /// This raises DeviceChanged on the calling thread. When no handler is attached, the state
        /// change is dropped.
        /// </summary>
        internal void OnDeviceChanged(AVPlayerState state, ERROR err)
        {
            if (deviceChangedListener != null)
            {
                // A handler that throws stops the later handlers and passes the exception to this
                // method's caller.
                deviceChangedListener.Invoke(state, err);
            }
        }

        /// <summary>
        /// This passes the requested Content back with the result.
        /// </summary>
        internal void OnPlayResponseReceived(Content content, ERROR err)
        {
            if (playResponseListener != null)
            {
                playResponseListener.Invoke(content, err);
            }
        }

        /// <summary>
        /// With no handler attached, the stop response is discarded.
        /// </summary>
        internal void OnStopResponseReceived(ERROR err)
        {
            if (stopResponseListener != null)
            {
                stopResponseListener.Invoke(err);
            }
        }

        /// <summary>
        /// This raises PauseResponseReceived and does nothing when no handler is attached.
        /// </summary>
        internal void OnPauseResponseReceived(ERROR err)
        {
            if (pauseResponseListener != null)
            {
                pauseResponseListener.Invoke(err);
            }
        }

        /// <summary>
        /// This raises ResumeResponseReceived and does nothing when no handler is attached.
        /// </summary>
        internal void OnResumeResponseReceived(ERROR err)
        {
            if (resumeResponseListener != null)
            {
                resumeResponseListener.Invoke(err);
            }
        }

        /// <summary>
        /// This passes the position back as a long so a handler can compare it with the seek
        /// target.
        /// </summary>
        internal void OnSeekResponseReceived(long pos, ERROR err)
        {
            if (seekResponseListener != null)
            {
                seekResponseListener.Invoke(pos, err);
            }
        }

        /// <summary>
        /// This reports the current play time to the handlers as a long.
        /// </summary>
        internal void OnGetPlayPositionResponseReceived(long pos, ERROR err)
        {
            if (getPlayPositionResponseListener != null)
            {
                getPlayPositionResponseListener.Invoke(pos, err);
            }
        }

        /// <summary>
        /// This passes the level that getVolume read to the handlers.
        /// </summary>
        internal void OnGetVolumeResponseReceived(int level, ERROR err)
        {
            if (getVolumeResponseListener != null)
            {
                getVolumeResponseListener.Invoke(level, err);
            }
        }

        /// <summary>
        /// This passes the level returned for setVolume to the handlers.
        /// </summary>
        internal void OnSetVolumeResponseReceived(int level, ERROR err)
        {
            if (setVolumeResponseListener != null)
            {
                setVolumeResponseListener.Invoke(level, err);
            }
        }

        /// <summary>
        /// This passes the current mute state to the getMute handlers.
        /// </summary>
        internal void OnGetMuteResponseReceived(bool onof, ERROR err)
        {
            if (getMuteResponseListener != null)
            {
                getMuteResponseListener.Invoke(onof, err);
            }
        }

        /// <summary>
        /// This passes the mute state returned for setMute to the handlers.
        /// </summary>
        internal void OnSetMuteResponseReceived(bool onof, ERROR err)
        {
            if (setMuteResponseListener != null)
            {
                setMuteResponseListener.Invoke(onof, err);
            }
        }
    }

}
