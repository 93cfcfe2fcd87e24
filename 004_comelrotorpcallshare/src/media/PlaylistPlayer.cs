using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using com.elrotor.pc.allshare;

namespace com.elrotor.pc.allshare.media
{
    /// <summary>
    /// PlaylistPlayer does not extend Device; an instance is obtained from
    /// ImageViewer.getPlaylistPlayer. Its request methods return void, so the outcome of each
    /// request is known only through the events below.
    /// </summary>
    public abstract class PlaylistPlayer
    {
        /**
         * @brief This is a delegate type to be used for DeviceChanged event.
         * This delegate can be not only handled when the state of the device changes,
         * but also used to resume when the delegate was disconnected.
         * @see Device::PlaylistPlayer::OnDevicedChanged
         */
        public delegate void EventListener(PlaylistPlayerState e, ERROR err);
        /// <summary>
        /// Like the other listener fields, this one is null until a handler is added and is written
        /// only by the event accessors.
        /// </summary>
        private EventListener deviceChangedListener;

        /**
        * @brief This is a delegate type to be used for PlayResponseReceived event.
        * @see Device::PlaylistPlayer::OnPlayResponseReceived
        */
        public delegate void PlayResponseListener(Playlist playlist, int trackNumber, ERROR err);
        /// <summary>
        /// Play responses report the Playlist and the zero-based track number that were requested,
        /// so a handler can check which start point was acted on.
        /// </summary>
        private PlayResponseListener playResponseListener;

        /**
        * @brief This is a delegate type to be used for stopResponseReceived event.
        * @see Device::PlaylistPlayer::OnStopResponseReceived
        */
        public delegate void ResponseListener(ERROR err);
        /// <summary>
        /// A single ResponseListener delegate type is used for the stop, pause and resume fields.
        /// Their handlers have the same signature but are kept in separate lists.
        /// </summary>
        private ResponseListener stopResponseListener;

        /**
         * @brief This is a delegate type to be used for PauseResponseReceived event.
         * @see Device::PlaylistPlayer::OnPauseResponseReceived
         */
        private ResponseListener pauseResponseListener;

        /**
         * @brief This is a delegate type to be used for ResumeResponseReceived event.
         * @see Device::PlaylistPlayer::OnResumeResponseReceived
         */
        private ResponseListener resumeResponseListener;

        /**
         * @brief This is a delegate type to be used for SeekResponseReceived event.
         * @see Device::PlaylistPlayer::OnSeekResponseReceived
         */
        public delegate void PositionResponseListener(int trackNumber, ERROR err);
        /// <summary>
        /// Seek, previous, next and getPlayPosition all report a track number as an int. This
        /// differs from AVPlayer, whose position is a long time value.
        /// </summary>
        private PositionResponseListener seekResponseListener;

        /**
         * @brief This is a delegate type to be used for PreviousResponseReceived event.
         * @see Device::PlaylistPlayer::OnPreviousResponseReceived
         */
        private PositionResponseListener previousResponseListener;

        /**
         * @brief This is a delegate type to be used for NextResponseReceived event.
         * @see Device::PlaylistPlayer::OnNextResponseReceived
         */
        private PositionResponseListener nextResponseListener;

        /**
         * @brief This is a delegate type to be used for GetPlayPositionResponseReceived event.
         * @see Device::PlaylistPlayer::OnGetPlayPositionResponseReceived
         */
        private PositionResponseListener getPlayPositionResponseListener;


        /**
         * @brief This enumeration specifies the state of the PlaylistPlayer.
         */
        public enum PlaylistPlayerState
        {
            /// <summary>
            /// Each member has an explicit value, so reordering the members keeps the integer of
            /// each state the same.
            /// </summary>
            STOPPED = 0,
            BUFFERING = 1,
            PLAYING = 2,
            PAUSED = 3,
            /// <summary>
            /// UNKNOWN is the last value. It covers a state that cannot be mapped to the four
            /// above.
            /// </summary>
            UNKNOWN = 4
        }

        /**
         * @brief This method request to play an image Playlist.
         * @param playlist The image Playlist to be played
         * @param trackNumber Track number to be played, This starts with 0.
         * @see Device::PlaylistPlayer::OnPlayResponseReceived
         */
        public abstract void play(Playlist playlist, int trackNumber);

        /**
        * @brief This method stops the playlist being played.
        * @see Device::PlaylistPlayer::OnStopResponseReceived
        */
        public abstract void stop();

        /**
        * @brief This method moves to the requested track.
        * @param targetTrack Target track Number
        * @see Device::PlaylistPlayer::OnSeekResponseReceived
        */
        public abstract void seek(int targetTrack);

        /**
        * @brief This method pauses the playlist being played.
        * @see Device::PlaylistPlayer::OnPauseResponseReceived
        */
        public abstract void pause();

        /**
        * @brief This method resume the playlist being played.
        * @see Device::PlaylistPlayer::OnResumeResponseReceived
        */
        public abstract void resume();

        /**
        * @brief This method moves to the previous track of the current track.
        * @see Device::PlaylistPlayer::OnPreviousResponseReceived
        */
        public abstract void previous();

        /**
        * @brief This method moves to the next track of the current track.
        * @see Device::PlaylistPlayer::OnNextResponseReceived
        */
        public abstract void next();

        /**
        * @brief This method gets track Number being played.
        * @see Device::PlaylistPlayer::OnGetPlayPositionResponseReceived
        */
        public abstract void getPlayPosition();

        /**
        * @brief This method gets PlaylistPlayer's current state.
        * @return The PlaylistPlayer's state
        */
        public abstract PlaylistPlayerState getPlayerState();

        /// <summary>
        /// The internal constructor keeps subclasses inside this assembly. Applications must get a
        /// player from getPlaylistPlayer and cannot create one.
        /// </summary>
        internal PlaylistPlayer() { }

        /**
        * @brief This event is raised for the state change observation request established by subscribe().
        * Through this event, the observer will be notified of the changed state actively.
        * This event is also raised for notifying the termination of control right
        * when the monitoring continues for a certain time and connection becomes broken in disconnection scenarios.
        * @see Device::PlaylistPlayer::OnDevicedChanged
        */
        public event EventListener OnDeviceChanged 
        {
            // Synchronized on an instance accessor locks this player object. Subscribing from
            // several threads at once therefore keeps every handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Combine onto a null field yields value itself. A handler added twice is called
                // twice.
                deviceChangedListener = (EventListener)Delegate.Combine(deviceChangedListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Remove takes off the last matching entry; the field goes back to null when no
                // handlers are left.
                deviceChangedListener = (EventListener)Delegate.Remove(deviceChangedListener, value);
            }
        }

        /**
        * @brief This event is raised for giving notice of the response of the request called play().
        * @see Device::PlaylistPlayer::OnPlayResponseReceived
        */
        public event PlayResponseListener OnPlayResponseReceived
        {
            // This accessor is locked on the instance like the others. It guards only the handler
            // list, not the play request itself.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Handlers receive the playlist and track number as well as the ERROR.
                playResponseListener = (PlayResponseListener)Delegate.Combine(playResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Removing a handler that was never added leaves the list unchanged.
                playResponseListener = (PlayResponseListener)Delegate.Remove(playResponseListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request called stop().
         * @see Device::PlaylistPlayer::OnStopResponseReceived
         */
        public event ResponseListener OnStopResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Stop, pause and resume share a delegate type, so adding a handler to the wrong
                // one of these events still compiles.
                stopResponseListener = (ResponseListener)Delegate.Combine(stopResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                stopResponseListener = (ResponseListener)Delegate.Remove(stopResponseListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request called pause().
         * @see Device::PlaylistPlayer::OnPauseResponseReceived
         */
        public event ResponseListener OnPauseResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // This field is separate from the stop field even though it has the same type, so
                // pause handlers never fire on stop.
                pauseResponseListener = (ResponseListener)Delegate.Combine(pauseResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                pauseResponseListener = (ResponseListener)Delegate.Remove(pauseResponseListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request called resume().
         * @see Device::PlaylistPlayer::OnResumeResponseReceived
         */
        public event ResponseListener OnResumeResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Resume handlers form a separate list from the pause handlers.
                resumeResponseListener = (ResponseListener)Delegate.Combine(resumeResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                resumeResponseListener = (ResponseListener)Delegate.Remove(resumeResponseListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request called seek().
         * @see Device::PlaylistPlayer::OnSeekResponseReceived
         */
        public event PositionResponseListener OnSeekResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Seek responses carry the track number as an int, matching the int that seek
                // takes.
                seekResponseListener = (PositionResponseListener)Delegate.Combine(seekResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                seekResponseListener = (PositionResponseListener)Delegate.Remove(seekResponseListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request called previous().
         * @see Device::PlaylistPlayer::OnPreviousResponseReceived
         */
        public event PositionResponseListener OnPreviousResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Previous responses report a track number, which lets the caller learn where the
                // move landed.
                previousResponseListener = (PositionResponseListener)Delegate.Combine(previousResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                previousResponseListener = (PositionResponseListener)Delegate.Remove(previousResponseListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request called next().
         * @see Device::PlaylistPlayer::OnNextResponseReceived
         */
        public event PositionResponseListener OnNextResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Next responses use the same PositionResponseListener type as previous and seek,
                // but have their own list.
                nextResponseListener = (PositionResponseListener)Delegate.Combine(nextResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                nextResponseListener = (PositionResponseListener)Delegate.Remove(nextResponseListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request
         * called getPlayPosition().
         * @see Device::PlaylistPlayer::OnGetPlayPositionResponseReceived
         */
        public event PositionResponseListener OnGetPlayPositionResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // getPlayPosition returns void, so this event is the only place the current track
                // number is reported.
                getPlayPositionResponseListener = (PositionResponseListener)Delegate.Combine(getPlayPositionResponseListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Removing the last handler sets the field back to null.
                getPlayPositionResponseListener = (PositionResponseListener)Delegate.Remove(getPlayPositionResponseListener, value);
            }
        }
    }
}
