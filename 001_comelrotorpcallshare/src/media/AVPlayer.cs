/*
 * Abstract base for a media player device. Each control or query method returns nothing, and its
 * outcome arrives later through a matching event. Subclasses implement the abstract request
 * methods. When a reply comes in, they call the protected On* method for that operation. That
 * method logs, checks for subscribers and invokes the listener. Callers must subscribe to the
 * event before issuing the request, because a reply that arrives with no subscriber is dropped
 * without being stored.
 */
namespace com.elrotor.pc.allshare.media
{
    /// <summary>
    /// AVPlayer contains content playback methods and listeners.<br></br><br>A AVPlayer contains these items.
    /// <list type="bullet">
    /// <item>DeviceChanged Listener</item>
    /// <item>Play method</item>
    /// <item>Stop method</item>
    /// <item>Seek method</item>
    /// <item>Pause method</item>
    /// <item>Resume method</item>
    /// <item>GetVolume method</item>
    /// <item>SetVolume method</item>
    /// <item>GetMute method</item>
    /// <item>SetMute method</item>
    /// <item>GetPlayposition method</item>
    /// </list></summary>
    public abstract class AVPlayer : Device
    {
        //Listener
        public delegate void EventListener(AVPlayerState e, ERROR err);
        /// <summary>
        /// Carries only an error code, so one delegate type serves the stop, pause and resume
        /// replies.
        /// </summary>
        public delegate void ResponseListener(ERROR err);
        /// <summary>
        /// The play reply passes back a Content object together with the error, so a caller can
        /// tell which content the result belongs to.
        /// </summary>
        public delegate void PlayResponseListener(Content content, ERROR err);
        /// <summary>
        /// Used for both the seek reply and the play-position reply, so one handler can be attached
        /// to both events.
        /// </summary>
        public delegate void PositionResponseListener(long position, ERROR err);
        public delegate void VolumeResponseListener(int level, ERROR err);
        public delegate void MuteResponseListener(bool onoff, ERROR err);
        /// <summary>
        /// Backing fields for the events below; each is null until a handler is added and becomes
        /// null again when the last one is removed.
        /// </summary>
        private EventListener deviceChangedListener;
        private PlayResponseListener playResponseListener;
        private ResponseListener stopResponseListener;
        private ResponseListener pauseResponseListener;
        private ResponseListener resumeResponseListener;
        private PositionResponseListener seekResponseListener;
        private PositionResponseListener getPlayPositionResponseListener;
        private VolumeResponseListener getVolumeResponseListener;
        private VolumeResponseListener setVolumeResponseListener;
        private MuteResponseListener getMuteResponseListener;
        private MuteResponseListener setMuteResponseListener;

        /// <summary>
        /// Explicit accessors are declared so that add and remove can carry the Synchronized
        /// attribute, which a field-like event cannot.
        /// </summary>
        public event EventListener DeviceChanged
        {
            // On an instance accessor, MethodImplOptions.Synchronized locks on the AVPlayer object
            // itself, so concurrent subscriptions do not lose a combined delegate.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { deviceChangedListener += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { deviceChangedListener -= value; }
        }

        /// <summary>
        /// Raised through OnPlayResponseReceived once the subclass has the play result; the same
        /// accessor pattern is repeated for every event below.
        /// </summary>
        public event PlayResponseListener PlayResponseReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { playResponseListener += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { playResponseListener -= value; }
        }

        /// <summary>
        /// Stop, pause and resume each have their own field, so a handler on one of them never
        /// fires for another.
        /// </summary>
        public event ResponseListener StopResponseReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { stopResponseListener += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { stopResponseListener -= value; }
        }

        public event ResponseListener PauseResponseReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { pauseResponseListener += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { pauseResponseListener -= value; }
        }

        public event ResponseListener ResumeResponseReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { resumeResponseListener += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { resumeResponseListener -= value; }
        }

        /// <summary>
        /// Seek and play position share a delegate type but use separate fields, so each reply
        /// reaches only its own event's handlers.
        /// </summary>
        public event PositionResponseListener SeekResponseReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { seekResponseListener += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { seekResponseListener -= value; }
        }

        public event PositionResponseListener GetPlayPositionResponseReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { getPlayPositionResponseListener += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { getPlayPositionResponseListener -= value; }
        }

        public event VolumeResponseListener GetVolumeResponseReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { getVolumeResponseListener += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { getVolumeResponseListener -= value; }
        }

        /// <summary>
        /// Get and set volume also have separate fields: a handler on SetVolumeResponseReceived
        /// receives only the level reported by a set request.
        /// </summary>
        public event VolumeResponseListener SetVolumeResponseReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { setVolumeResponseListener += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { setVolumeResponseListener -= value; }
        }

        public event MuteResponseListener GetMuteResponseReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { getMuteResponseListener += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { getMuteResponseListener -= value; }
        }

        public event MuteResponseListener SetMuteResponseReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { setMuteResponseListener += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { setMuteResponseListener -= value; }
        }



        //AVPlayer Methods
        /// <summary>
        /// Play method is for playing contents on AVPlayer.
        /// </summary>
        /// <param name="content">Content object to play</param>
        public abstract void play(Content content);

        /// <summary>
        /// Stop method is stopping playback.<br></br>
        /// </summary>
        public abstract void stop();

        /// <summary>
        /// Seek method for seeking playback position.<br></br>
        /// </summary>
        /// <param name="targetTime">Seeking position in miliseconds.</param>
        public abstract void seek(long targetTime);

        /// <summary>
        /// Pause method is pausing playback.<br></br>
        /// </summary>
        public abstract void pause();

        /// <summary>
        /// Resume method is resuming playback.<br></br>
        /// </summary>
        public abstract void resume();

        /// <summary>
        /// GetVolume method, gets current device volume.
        /// </summary>
        /// 
        public abstract void getVolume();

        /// <summary>
        /// SetVolume method, sets current device volume.
        /// </summary>
        /// <param name="level">Level to set.</param>
        public abstract void setVolume(int level);

        /// <summary>
        /// GetMute method, gets current Mute status.
        /// </summary>
        /// 
        public abstract void getMute();

        /// <summary>
        /// SetMute method, sets current Mute status.
        /// </summary>
        /// <param name="m">Mute Status to set </param>
        /// 
        public abstract void setMute(bool m);

        /// <summary>
        /// GetPlayPosition method, gets current playback position.
        /// </summary>
        /// 
        public abstract void getPlayPosition();

        /// <summary>
        /// Gets current AVPlayer state.<br></br>
        /// </summary>
        /// <returns>AVPlayer state. <see cref="com.sec.pc.allshare.media.AVPlayerState" /></returns>
        public abstract AVPlayerState getPlayerState();

        /// <summary>
        /// Subclasses call this when the device reports a new player state; it forwards the state
        /// and the error to every DeviceChanged subscriber.
        /// </summary>
        protected void OnDeviceChanged(AVPlayerState e, ERROR err)
        {
            Logger.Log("Start (OnDeviceChanged) : APP callback");

            // With no subscriber the notification is dropped; nothing is queued for handlers that
            // subscribe later.
            if (null != deviceChangedListener)
            {
                // A multicast delegate calls its handlers in subscription order; if one throws,
                // later handlers are skipped and the exception reaches the subclass caller.
                deviceChangedListener(e, err);
            }

            // Reached only when every handler returned normally, so a missing "End" entry in the
            // log points to a handler that threw.
            Logger.Log("End (OnDeviceChanged) : APP callback");
        }

        /// <summary>
        /// Called by a subclass when a play reply arrives; content is whatever object the subclass
        /// associates with that reply.
        /// </summary>
        protected void OnPlayResponseReceived(Content content, ERROR err)
        {
            Logger.Log("Start (OnPlayResponseReceived) : APP callback");

            if (null != playResponseListener)
            {
                playResponseListener(content, err);
            }

            Logger.Log("End (OnPlayResponseReceived) : APP callback");
        }

        /// <summary>
        /// Stop, pause and resume each carry only an error code, so their handlers learn success or
        /// failure but receive no data.
        /// </summary>
        protected void OnStopResponseReceived(ERROR err)
        {
            Logger.Log("Start (OnStopResponseReceived) : APP callback");

            if (null != stopResponseListener)
            {
                stopResponseListener(err);
            }

            Logger.Log("End (OnStopResponseReceived) : APP callback");
        }

        protected void OnPauseResponseReceived(ERROR err)
        {
            Logger.Log("Start (OnPauseResponseReceived) : APP callback");

            if (null != pauseResponseListener)
            {
                pauseResponseListener(err);
            }

            Logger.Log("End (OnPauseResponseReceived) : APP callback");
        }

        protected void OnResumeResponseReceived(ERROR err)
        {
            Logger.Log("Start (OnResumeResponseReceived) : APP callback");

            if (null != resumeResponseListener)
            {
                resumeResponseListener(err);
            }

            Logger.Log("End (OnResumeResponseReceived) : APP callback");
        }

        /// <summary>
        /// Position is passed through unchanged from the subclass; this method does no range or
        /// unit conversion.
        /// </summary>
        protected void OnSeekResponseReceived(long position, ERROR err)
        {
            Logger.Log("Start (OnSeekResponseReceived) : APP callback");

            if (null != seekResponseListener)
            {
                seekResponseListener(position, err);
            }

            Logger.Log("End (OnSeekResponseReceived) : APP callback");
        }

        /// <summary>
        /// Same null check and logging as the other On* methods, but it feeds only
        /// GetPlayPositionResponseReceived.
        /// </summary>
        protected void OnGetPlayPositionResponseReceived(long position, ERROR err)
        {
            Logger.Log("Start (OnGetPlayPositionResponseReceived) : APP callback");

            if (null != getPlayPositionResponseListener)
            {
                getPlayPositionResponseListener(position, err);
            }

            Logger.Log("End (OnGetPlayPositionResponseReceived) : APP callback");
        }

        /// <summary>
        /// The level is whatever the subclass parsed from the device reply; no bounds are enforced
        /// here.
        /// </summary>
        protected void OnGetVolumeResponseReceived(int level, ERROR err)
        {
            Logger.Log("Start (OnGetVolumeResponseReceived) : APP callback");

            if (null != getVolumeResponseListener)
            {
                getVolumeResponseListener(level, err);
            }

            Logger.Log("End (OnGetVolumeResponseReceived) : APP callback");
        }

        /// <summary>
        /// Handlers of SetVolumeResponseReceived receive the level reported with the reply,
        /// together with the error.
        /// </summary>
        protected void OnSetVolumeResponseReceived(int level, ERROR err)
        {
            Logger.Log("Start (OnSetVolumeResponseReceived) : APP callback");

            if (null != setVolumeResponseListener)
            {
                setVolumeResponseListener(level, err);
            }

            Logger.Log("End (OnSetVolumeResponseReceived) : APP callback");
        }

        /// <summary>
        /// onoff is the mute status reported by the get-mute reply.
        /// </summary>
        protected void OnGetMuteResponseReceived(bool onoff, ERROR err)
        {
            Logger.Log("Start (OnGetMuteResponseReceived) : APP callback");

            if (null != getMuteResponseListener)
            {
                getMuteResponseListener(onoff, err);
            }

            Logger.Log("End (OnGetMuteResponseReceived) : APP callback");
        }

        /// <summary>
        /// Last of the relays; like the others it logs start and end around the optional listener
        /// call.
        /// </summary>
        protected void OnSetMuteResponseReceived(bool onoff, ERROR err)
        {
            Logger.Log("Start (OnSetMuteResponseReceived) : APP callback");

            if (null != setMuteResponseListener)
            {
                setMuteResponseListener(onoff, err);
            }

            Logger.Log("End (OnSetMuteResponseReceived) : APP callback");
        }
    }
}
