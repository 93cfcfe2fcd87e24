/*
 * Connects one audio/video player device to a native control library. Commands such as play, stop,
 * seek or set volume copy their arguments into unmanaged UTF-8 buffers, call the native function,
 * then free those buffers. The results arrive later through two shared static callbacks.
 * avplayeResponseCB handles replies to commands and avplayerEventCB handles state events. Both
 * find the target instance again by looking up the device id in DeviceFinderImpl. Each instance
 * keeps its last known player state, which the callbacks update and getPlayerStateSync returns
 * without calling native code.
 */
using System;
using System.Collections.Generic;
using com.elrotor.pc.allshare.media;

using System.Runtime.InteropServices;

namespace com.elrotor.pc.allshare.media
{
    /// <summary>
    /// One instance stands for one player device, identified by getID(). The native callbacks are
    /// static and shared by every instance, so any per-device behaviour has to start from the
    /// device id carried in each native reply.
    /// </summary>
    internal class AVPlayerImpl : AVPlayer
    {
        /// <summary>
        /// The native reply for GET_MUTE and SET_MUTE. Sequential layout means field order and
        /// types must match the native struct exactly, because PtrToStructure reads the fields by
        /// position. The same holds for every response struct below.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct mute_control_response
        {
            public IntPtr device_id;
            public int mute;

        };
        /// <summary>
        /// The native reply for PLAY. Only device_id and position are read from it; the url pointer
        /// is never dereferenced here.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct play_response
        {
            public IntPtr device_id;
            public IntPtr url;
            public int position;
        };
        /// <summary>
        /// Shared by the SEEK and GET_PLAY_POSITION replies, which both carry a device id and a
        /// single integer position.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct position_control_response
        {
            public IntPtr device_id;
            public int position;
        };
        /// <summary>
        /// Shared by the SET_VOLUME and GET_VOLUME replies. volume_channel is laid out in the
        /// struct but never read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct volume_control_response
        {
            public IntPtr device_id;
            public IntPtr volume_channel;
            public int volume_level;
        };
        /// <summary>
        /// The reply for STOP, PAUSE and RESUME, which carry nothing beyond the device id.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct common_action_response
        {
            public IntPtr device_id;
        };
        /// <summary>
        /// Used both for GET_PLAY_STATE replies and for asynchronous event callbacks. AVPlayerState
        /// is marshalled as its underlying integer, so its values must match the native state
        /// codes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct get_play_state_response
        {
            public IntPtr device_id;
            public AVPlayerState state;
        };
        /// <summary>
        /// Passed by value to and from native code, so the implicit numbering from 0 and the order
        /// of these members must stay in step with the native enum. Inserting or reordering a
        /// member would make the callback dispatch to the wrong case.
        /// </summary>
        private enum avplayer_control_action_e
        {
            AVPLAYER_ACTION_PLAY = 0,           /**< Request to play a particular content (with starting time) */
            AVPLAYER_ACTION_STOP,               /**< Stop the current player activity */
            AVPLAYER_ACTION_PAUSE,              /**< Pause the current player activity */
            AVPLAYER_ACTION_RESUME,             /**< Resume the current player activity */
            AVPLAYER_ACTION_SEEK,               /**< Seek the player to a particular time */
            AVPLAYER_ACTION_SET_VOLUME,         /**< Set the volume of the player */
            AVPLAYER_ACTION_SET_MUTE,           /**< Set the mute property of the player */
            AVPLAYER_ACTION_GET_VOLUME,         /**< Get the volume of the player */
            AVPLAYER_ACTION_GET_MUTE,           /**< Get the mute property of the player */
            AVPLAYER_ACTION_GET_PLAY_STATE,     /**< Get the player's state */
            AVPLAYER_ACTION_GET_PLAY_POSITION,  /**< Get the current play position */
        };

        /// <summary>
        /// Holds the identity and description data written by the internal setters, presumably
        /// while the device is being discovered. Every getter below reads from it.
        /// </summary>
        private device_info deviceInfo;
        /// <summary>
        /// The cached player state. It starts as UNKNOWN and changes only inside the two static
        /// callbacks.
        /// </summary>
        private AVPlayerState state;
        /// <summary>
        /// The signature native code calls for player events. It receives a pointer to a
        /// get_play_state_response and an error code.
        /// </summary>
        private delegate void avplayerEvent(IntPtr state_response, ERROR err);
        /// <summary>
        /// A static field keeps this delegate reachable for as long as the class is loaded. The
        /// function pointer handed to native code in subscribe therefore stays valid even after
        /// that call returns.
        /// </summary>
        private static avplayerEvent avplayerEventCBRef = new avplayerEvent(avplayerEventCB);

        /// <summary>
        /// Every construction registers the same static response delegate again. This means any
        /// single instance is enough to route replies for all players.
        /// </summary>
        public AVPlayerImpl()
        {
            // The registration has to happen before any command is sent, or its reply would have
            // no managed handler to reach.
            asf_avplayer_set_respnose_callback(avplayeResponseCBRef);
            state = AVPlayerState.UNKNOWN;
        }

        /// <summary>
        /// Runs on whichever thread native code uses. It assigns the state even when err is not
        /// SUCCESS, unlike the command replies, and it does not free state_response.
        /// </summary>
        private static void avplayerEventCB(IntPtr state_response, ERROR err)
        {
            get_play_state_response response =
               (get_play_state_response)Marshal.PtrToStructure(state_response, typeof(get_play_state_response));

            // The native device id is copied into a managed string. A zero pointer yields an empty
            // string, which the lookup then receives.
            string deviceId = Utilities.Marshal_PtrToStringUTF8(response.device_id);

            // Resolves the shared callback back to a specific instance. Replies for devices the
            // finder no longer knows return null and are dropped silently.
            AVPlayer player = (AVPlayer)(DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceId));

            if (null != player)
            {
                ((AVPlayerImpl)player).state = response.state;
                // Listeners get the state from the event itself, the same value that was just
                // cached.
                player.OnDeviceChanged(response.state, err);
            }
        }


        /// <summary>
        /// The signature for every command reply. The action tells which response struct
        /// control_rsp points to.
        /// </summary>
        private delegate void avplayeResponse(avplayer_control_action_e action, IntPtr control_rsp, ERROR err);
        /// <summary>
        /// Static for the same reason as avplayerEventCBRef: the native side keeps this pointer
        /// from the constructor onward.
        /// </summary>
        private static avplayeResponse avplayeResponseCBRef = new avplayeResponse(avplayeResponseCB);


        /// <summary>
        /// Each case follows the same steps. It reads the struct that matches the action, copies
        /// the device id into a managed string, finds the instance and calls its listener. Where a
        /// command changes playback, it also updates the cached state, but only when err is
        /// SUCCESS.
        /// </summary>
        private static void avplayeResponseCB(avplayer_control_action_e action, IntPtr control_rsp, ERROR err)
        {

            // Writes every reply action to the console before it is dispatched.
            Console.WriteLine("CSharp response : " + action);

            switch (action)
            {
                case avplayer_control_action_e.AVPLAYER_ACTION_PLAY:
                    {
                        // PtrToStructure copies the fields into a managed value. They stay usable
                        // after control_rsp is freed at the end of this method.
                        play_response response =
                            (play_response)Marshal.PtrToStructure(control_rsp, typeof(play_response));

                        string deviceId = Utilities.Marshal_PtrToStringUTF8(response.device_id);

                        AVPlayer player = (AVPlayer)(DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceId));

                        if (null != player)
                        {
                            // A new Content is built for the listener with only resp.position
                            // filled from the reply. Nothing from the Content passed to play is
                            // reused.
                            Content content = new Content();
                            content.resp.position = response.position;

                            // A failed play leaves the cached state as it was, but the listener is
                            // still told about the failure.
                            if (ERROR.SUCCESS == err)
                            {
                                ((AVPlayerImpl)player).state = AVPlayerState.PLAYING;
                            }

                            player.OnPlayResponseReceived(content, err);
                        }
                    }
                    break;
                // A successful STOP sets the cached state to STOPPED. PAUSE and RESUME below
                // follow the same pattern, setting PAUSED and PLAYING.
                case avplayer_control_action_e.AVPLAYER_ACTION_STOP:
                    {
                        common_action_response response =
                            (common_action_response)Marshal.PtrToStructure(control_rsp, typeof(common_action_response));
                        string deviceId = Utilities.Marshal_PtrToStringUTF8(response.device_id);

                        AVPlayer player = (AVPlayer)(DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceId));

                        if (null != player)
                        {
                            if (ERROR.SUCCESS == err)
                            {
                                ((AVPlayerImpl)player).state = AVPlayerState.STOPPED;
                            }

                            player.OnStopResponseReceived(err);
                        }
                    }
                    break;
                case avplayer_control_action_e.AVPLAYER_ACTION_PAUSE:
                    {
                        common_action_response response =
                            (common_action_response)Marshal.PtrToStructure(control_rsp, typeof(common_action_response));
                        string deviceId = Utilities.Marshal_PtrToStringUTF8(response.device_id);

                        AVPlayer player = (AVPlayer)(DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceId));

                        if (null != player)
                        {
                            if (ERROR.SUCCESS == err)
                            {
                                ((AVPlayerImpl)player).state = AVPlayerState.PAUSED;
                            }

                            player.OnPauseResponseReceived(err);
                        }
                    }
                    break;
                case avplayer_control_action_e.AVPLAYER_ACTION_RESUME:
                    {
                        common_action_response response =
                            (common_action_response)Marshal.PtrToStructure(control_rsp, typeof(common_action_response));
                        string deviceId = Utilities.Marshal_PtrToStringUTF8(response.device_id);

                        AVPlayer player = (AVPlayer)(DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceId));

                        if (null != player)
                        {
                            if (ERROR.SUCCESS == err)
                            {
                                ((AVPlayerImpl)player).state = AVPlayerState.PLAYING;
                            }

                            player.OnResumeResponseReceived(err);
                        }
                    }
                    break;
                // Seek replies change no cached state. The listener receives the position reported
                // by the device, which may differ from the one that was asked for.
                case avplayer_control_action_e.AVPLAYER_ACTION_SEEK:
                    {
                        position_control_response response =
                            (position_control_response)Marshal.PtrToStructure(control_rsp, typeof(position_control_response));
                        string deviceId = Utilities.Marshal_PtrToStringUTF8(response.device_id);

                        AVPlayer player = (AVPlayer)(DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceId));

                        if (null != player)
                        {
                            player.OnSeekResponseReceived(response.position, err);
                        }
                    }
                    break;
                // The volume level is passed through unchanged. No range check is applied on this
                // side.
                case avplayer_control_action_e.AVPLAYER_ACTION_SET_VOLUME:
                    {
                        volume_control_response response =
                            (volume_control_response)Marshal.PtrToStructure(control_rsp, typeof(volume_control_response));
                        string deviceId = Utilities.Marshal_PtrToStringUTF8(response.device_id);

                        AVPlayer player = (AVPlayer)(DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceId));

                        if (null != player)
                        {
                            player.OnSetVolumeResponseReceived(response.volume_level, err);
                        }
                    }
                    break;
                case avplayer_control_action_e.AVPLAYER_ACTION_SET_MUTE:
                    {
                        mute_control_response response =
                            (mute_control_response)Marshal.PtrToStructure(control_rsp, typeof(mute_control_response));
                        string deviceId = Utilities.Marshal_PtrToStringUTF8(response.device_id);

                        AVPlayer player = (AVPlayer)(DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceId));

                        if (null != player)
                        {
                            // A mute value greater than zero is reported as true, and zero or
                            // less as false. This matches setMute, which sends 1 for
                            // true.
                            player.OnSetMuteResponseReceived(response.mute > 0 ? true : false, err);
                        }
                    }
                    break;
                case avplayer_control_action_e.AVPLAYER_ACTION_GET_VOLUME:
                    {
                        volume_control_response response =
                             (volume_control_response)Marshal.PtrToStructure(control_rsp, typeof(volume_control_response));
                        string deviceId = Utilities.Marshal_PtrToStringUTF8(response.device_id);

                        AVPlayer player = (AVPlayer)(DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceId));

                        if (null != player)
                        {
                            player.OnGetVolumeResponseReceived(response.volume_level, err);
                        }
                    }
                    break;
                case avplayer_control_action_e.AVPLAYER_ACTION_GET_MUTE:
                    {
                        mute_control_response response =
                            (mute_control_response)Marshal.PtrToStructure(control_rsp, typeof(mute_control_response));
                        string deviceId = Utilities.Marshal_PtrToStringUTF8(response.device_id);

                        AVPlayer player = (AVPlayer)(DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceId));

                        if (null != player)
                        {
                            // Same mapping as SET_MUTE: a value greater than zero is
                            // reported as true.
                            player.OnGetMuteResponseReceived(response.mute > 0 ? true : false, err);
                        }
                    }
                    break;
                // The reply to getPlayerState. Unlike an event, the cache is updated only on
                // success, yet the listener is called through the same OnDeviceChanged path either
                // way.
                case avplayer_control_action_e.AVPLAYER_ACTION_GET_PLAY_STATE:
                    {
                        get_play_state_response response =
                            (get_play_state_response)Marshal.PtrToStructure(control_rsp, typeof(get_play_state_response));

                        string deviceId = Utilities.Marshal_PtrToStringUTF8(response.device_id);

                        AVPlayer player = (AVPlayer)(DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceId));

                        if (null != player)
                        {
                            if (ERROR.SUCCESS == err)
                            {
                                ((AVPlayerImpl)player).state = response.state;
                            }

                            player.OnDeviceChanged(response.state, err);
                        }
                    }
                    break;
                // The position is passed through as the device reported it. The cached state is
                // left alone.
                case avplayer_control_action_e.AVPLAYER_ACTION_GET_PLAY_POSITION:
                    {
                        position_control_response response =
                            (position_control_response)Marshal.PtrToStructure(control_rsp, typeof(position_control_response));
                        string deviceId = Utilities.Marshal_PtrToStringUTF8(response.device_id);

                        AVPlayer player = (AVPlayer)(DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceId));

                        if (null != player)
                        {
                            player.OnGetPlayPositionResponseReceived(response.position, err);
                        }
                    }
                    break;
                // Unknown action codes reach no listener, but their reply is still freed below.
                default:
                    break;
            }

            // Runs after every case, including default. This releases the native reply once all of
            // its strings and fields have been copied into managed values. It comes last because
            // reading control_rsp after this call would touch freed memory.
            asf_avplayer_free_control_response(control_rsp, action);
        }

        #region Volume and Mute
        /// <summary>
        /// Like the other commands here, the returned ERROR only reports whether the request was
        /// accepted. The value itself arrives later in avplayeResponseCB.
        /// </summary>
        [DllImport("ASFAPI", EntryPoint = "asf_avplayer_get_volume")]
        private static extern ERROR asf_avplayer_get_volume(IntPtr device_id, IntPtr volume_channel);

        [DllImport("ASFAPI", EntryPoint = "asf_avplayer_set_volume")]
        private static extern ERROR asf_avplayer_set_volume(IntPtr device_id, IntPtr volume_channel, int volume);


        [DllImport("ASFAPI", EntryPoint = "asf_avplayer_get_mute")]
        private static extern ERROR asf_avplayer_get_mute(IntPtr device_id);

        [DllImport("ASFAPI", EntryPoint = "asf_avplayer_set_mute")]
        private static extern ERROR asf_avplayer_set_mute(IntPtr device_id, int mute);
        #endregion

        /// <summary>
        /// Plays a content item described by a native item struct. play uses it for REMOTE_CONTENT.
        /// </summary>
        [DllImport("ASFAPI", EntryPoint = "asf_avplayer_play")]
        private static extern ERROR asf_avplayer_play(IntPtr device_id, IntPtr ai, int starting_time);
        /// <summary>
        /// Plays a file given by path. play uses it for LOCAL_CONTENT.
        /// </summary>
        [DllImport("ASFAPI", EntryPoint = "asf_avplayer_play_local_content")]
        private static extern ERROR asf_avplayer_play_local_content(IntPtr device_id, IntPtr filepath, int starting_time);
        /// <summary>
        /// Plays a URL together with a web_content_meta struct. play uses it for WEB_CONTENT.
        /// </summary>
        [DllImport("ASFAPI", EntryPoint = "asf_avplayer_play_web_content")]
        private static extern ERROR asf_avplayer_play_web_content(IntPtr device_id, IntPtr url, IntPtr meta, int starting_time);
        [DllImport("ASFAPI", EntryPoint = "asf_avplayer_stop")]
        private static extern ERROR asf_avplayer_stop(IntPtr device_id);
        [DllImport("ASFAPI", EntryPoint = "asf_avplayer_seek")]
        private static extern ERROR asf_avplayer_seek(IntPtr device_id, int target_time);
        [DllImport("ASFAPI", EntryPoint = "asf_avplayer_pause")]
        private static extern ERROR asf_avplayer_pause(IntPtr device_id);
        [DllImport("ASFAPI", EntryPoint = "asf_avplayer_resume")]
        private static extern ERROR asf_avplayer_resume(IntPtr device_id);
        [DllImport("ASFAPI", EntryPoint = "asf_avplayer_get_play_position")]
        private static extern ERROR asf_avplayer_get_play_position(IntPtr device_id);
        [DllImport("ASFAPI", EntryPoint = "asf_avplayer_get_player_state")]
        private static extern ERROR asf_avplayer_get_player_state(IntPtr device_id);
        /// <summary>
        /// Releases a reply that native code handed to avplayeResponseCB. The action tells the
        /// native side which struct layout it is freeing.
        /// </summary>
        [DllImport("ASFAPI", EntryPoint = "asf_avplayer_free_control_response")]
        private static extern ERROR asf_avplayer_free_control_response(IntPtr control_rsp, avplayer_control_action_e action);
        /// <summary>
        /// Each device id gets its own registration. Passing null clears it.
        /// </summary>
        [DllImport("ASFAPI", EntryPoint = "asf_avplayer_set_event_callback")]
        private static extern void asf_avplayer_set_event_callback(IntPtr device_id, avplayerEvent cb);
        /// <summary>
        /// The response callback is process-wide; no device id is passed here.
        /// </summary>
        [DllImport("ASFAPI", EntryPoint = "asf_avplayer_set_respnose_callback")]
        private static extern void asf_avplayer_set_respnose_callback(avplayeResponse cb);

        /// <summary>
        /// Builds native arguments for one of three content kinds and sends the play request. Every
        /// buffer is freed right after the native call returns, so the native side can rely on them
        /// only during the call. The result of playback comes back as a PLAY reply in
        /// avplayeResponseCB.
        /// </summary>
        public override ERROR play(Content content)
        {

            // If contentType matches none of the three branches, no native call is made and
            // INVALID_ARGUMENT is returned.
            ERROR returnValue = ERROR.INVALID_ARGUMENT;

            // Allocates the UTF-8 bytes plus a zero terminator. For example, an id "abc" takes
            // four bytes. It is freed at the end of play whatever branch was taken.
            IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());

            // The file path has to be non-null, since the UTF-8 encoder throws on a null string.
            if (content.contentType == ContentType.LOCAL_CONTENT)
            {
                IntPtr filepath = Utilities.Marshal_StringToHGlobalUTF8(content.filepath);

                returnValue = asf_avplayer_play_local_content(device_id, filepath, content.startingTime);
                Marshal.FreeHGlobal(filepath);
            }
            else if (content.contentType == ContentType.REMOTE_CONTENT)
            {
                // Unmanaged memory for the outer item struct. The managed item_meta is filled in
                // first and copied into it just before the native call.
                IntPtr item = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(item)));

                // Only one of the four detail structs is filled, chosen by the item type. The
                // other three stay unused.
                item item_meta = new item();

                audio_info more_meta = new audio_info();
                folder_info more_meta_1 = new folder_info();
                image_info more_meta_2 = new image_info();
                video_info more_meta_3 = new video_info();

                // These strings must all be non-null, because the encoder throws on null. Optional
                // URI fields go through Marshal_UriToHGlobalUTF8 instead, which turns null into a
                // zero pointer.
                item_meta.date = (Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.date));
                item_meta.device_id = (Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.device_id));
                item_meta.file_size = content.remoteContent.file_size;
                item_meta.object_id = (Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.object_id));
                item_meta.title = (Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.title));
                item_meta.type = content.remoteContent.type;
                // Unlike the nested URI fields, url is converted with ToString directly, so it has
                // to be set.
                item_meta.url = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.url.ToString());


                // Each type gets its own detail struct. Its string fields are allocated first,
                // then the struct is copied into a fresh block that item_meta.more_meta points to.
                switch (content.remoteContent.type)
                {
                    case item_type_e.ITEM_TYPE_AUDIO:

                        // A missing album art URI is stored as a zero pointer rather than an empty
                        // string.
                        more_meta.album_art_url = Utilities.Marshal_UriToHGlobalUTF8(content.remoteContent.audioInfo.album_art_url);
                        more_meta.album_title = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.audioInfo.album_title);
                        more_meta.artist = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.audioInfo.artist);
                        more_meta.duration = content.remoteContent.audioInfo.duration;
                        more_meta.extension = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.audioInfo.extension);
                        more_meta.mime_type = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.audioInfo.mime_type);

                        item_meta.more_meta = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(audio_info)));
                        // fDeleteOld is false because the block was just allocated and holds no
                        // earlier structure to release.
                        Marshal.StructureToPtr(more_meta, item_meta.more_meta, false);
                        break;
                    // Folder details hold only a flag, so there are no string buffers to free
                    // later.
                    case item_type_e.ITEM_TYPE_FOLDER:

                        more_meta_1.is_root_folder = content.remoteContent.folderInfo.is_root_folder;
                        item_meta.more_meta = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(folder_info)));
                        Marshal.StructureToPtr(more_meta_1, item_meta.more_meta, false);
                        break;
                    case item_type_e.ITEM_TYPE_IMAGE:

                        more_meta_2.extension = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.imageInfo.extension);
                        more_meta_2.location = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.imageInfo.location);
                        more_meta_2.mime_type = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.imageInfo.mime_type);
                        more_meta_2.resolution = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.imageInfo.resolution);
                        more_meta_2.thumbmail_url = Utilities.Marshal_UriToHGlobalUTF8(content.remoteContent.imageInfo.thumbmail_url);
                        item_meta.more_meta = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(image_info)));
                        Marshal.StructureToPtr(more_meta_2, item_meta.more_meta, false);
                        break;
                    case item_type_e.ITEM_TYPE_VIDEO:

                        more_meta_3.duration = content.remoteContent.videoInfo.duration;
                        more_meta_3.extension = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.videoInfo.extension);
                        more_meta_3.mime_type = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.videoInfo.mime_type);
                        more_meta_3.resolution = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.videoInfo.resolution);
                        more_meta_3.subtitle_url = Utilities.Marshal_UriToHGlobalUTF8(content.remoteContent.videoInfo.subtitle_url);
                        more_meta_3.thumbmail_url = Utilities.Marshal_UriToHGlobalUTF8(content.remoteContent.videoInfo.thumbmail_url);
                        item_meta.more_meta = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(video_info)));
                        Marshal.StructureToPtr(more_meta_3, item_meta.more_meta, false);
                        break;
                    // An unknown type leaves more_meta at its default zero value, and nothing
                    // extra is allocated or freed for it.
                    case item_type_e.ITEM_TYPE_UNKNOWN:
                        break;
                }

                // This copies the pointer values, not the strings they point to. The string
                // buffers must therefore stay allocated until the native call returns.
                Marshal.StructureToPtr(item_meta, item, false);

                // The native call is made while every buffer it can reach is still allocated. All
                // freeing happens after it returns.
                returnValue = asf_avplayer_play(device_id, item, content.startingTime);
                // The pointers are taken from the managed copies, not read back from unmanaged
                // memory. This second switch must release exactly what the first switch allocated
                // for each type.
                Marshal.FreeHGlobal(item_meta.date);
                Marshal.FreeHGlobal(item_meta.device_id);
                Marshal.FreeHGlobal(item_meta.object_id);
                Marshal.FreeHGlobal(item_meta.title);
                Marshal.FreeHGlobal(item_meta.url);
                // Inner strings are freed before the block that holds their pointers.
                switch (content.remoteContent.type)
                {
                    case item_type_e.ITEM_TYPE_AUDIO:
                        Marshal.FreeHGlobal(more_meta.album_art_url);
                        Marshal.FreeHGlobal(more_meta.album_title);
                        Marshal.FreeHGlobal(more_meta.artist);
                        Marshal.FreeHGlobal(more_meta.extension);
                        Marshal.FreeHGlobal(more_meta.mime_type);
                        Marshal.FreeHGlobal(item_meta.more_meta);

                        break;
                    case item_type_e.ITEM_TYPE_FOLDER:
                        Marshal.FreeHGlobal(item_meta.more_meta);

                        break;
                    case item_type_e.ITEM_TYPE_IMAGE:
                        Marshal.FreeHGlobal(more_meta_2.extension);
                        Marshal.FreeHGlobal(more_meta_2.location);
                        Marshal.FreeHGlobal(more_meta_2.mime_type);
                        Marshal.FreeHGlobal(more_meta_2.resolution);
                        Marshal.FreeHGlobal(more_meta_2.thumbmail_url);
                        Marshal.FreeHGlobal(item_meta.more_meta);

                        break;
                    case item_type_e.ITEM_TYPE_VIDEO:
                        Marshal.FreeHGlobal(more_meta_3.extension);
                        Marshal.FreeHGlobal(more_meta_3.mime_type);
                        Marshal.FreeHGlobal(more_meta_3.resolution);
                        Marshal.FreeHGlobal(more_meta_3.subtitle_url);
                        Marshal.FreeHGlobal(more_meta_3.thumbmail_url);
                        Marshal.FreeHGlobal(item_meta.more_meta);
                        break;
                    case item_type_e.ITEM_TYPE_UNKNOWN:
                        break;
                }
                // The outer item block is freed last, after every buffer it pointed to.
                Marshal.FreeHGlobal(item);

            }
            else if (content.contentType == ContentType.WEB_CONTENT)
            {

                // The metadata struct is allocated and filled in the same way as in the remote
                // branch, but with only two string fields.
                web_content_meta meta = new web_content_meta();
                IntPtr meta_ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(web_content_meta)));

                // The URL goes to the native call as a separate argument, not inside meta.
                IntPtr url = Utilities.Marshal_StringToHGlobalUTF8(content.webContent.url.ToString());

                meta.mime_type = Utilities.Marshal_StringToHGlobalUTF8(content.webContent.mime_type);
                meta.title = Utilities.Marshal_StringToHGlobalUTF8(content.webContent.title);
                Marshal.StructureToPtr(meta, meta_ptr, false);

                // meta_ptr and url are released right after this call, so the native side must
                // copy anything it keeps.
                returnValue = asf_avplayer_play_web_content(device_id, url, meta_ptr, content.startingTime);

                Marshal.FreeHGlobal(meta.mime_type);
                Marshal.FreeHGlobal(meta.title);
                Marshal.FreeHGlobal(meta_ptr);
                Marshal.FreeHGlobal(url);
            }
            // Runs on every path through play, including the INVALID_ARGUMENT one.
            Marshal.FreeHGlobal(device_id);
            return returnValue;
        }

        /// <summary>
        /// stop, pause, resume, getMute, getPlayPosition and getPlayerState share one pattern. Each
        /// marshals the device id, makes one native call, frees the id and returns the request
        /// status. The outcome arrives later through avplayeResponseCB.
        /// </summary>
        public override ERROR stop()
        {
            ERROR returnValue;
            IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());
            returnValue = asf_avplayer_stop(device_id);
            Marshal.FreeHGlobal(device_id);
            return returnValue;
        }

        /// <summary>
        /// A successful seek does not change the cached state. Only the reply's position is passed
        /// on.
        /// </summary>
        public override ERROR seek(long targetTime)
        {
            ERROR returnValue;
            IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());
            // The long is narrowed to int for the native call, so target times must fit in 32
            // bits.
            returnValue = asf_avplayer_seek(device_id, (int)targetTime);
            Marshal.FreeHGlobal(device_id);
            return returnValue;
        }

        public override ERROR pause()
        {
            ERROR returnValue;
            IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());
            returnValue = asf_avplayer_pause(device_id);
            Marshal.FreeHGlobal(device_id);
            return returnValue;
        }

        public override ERROR resume()
        {
            ERROR returnValue;
            IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());
            returnValue = asf_avplayer_resume(device_id);
            Marshal.FreeHGlobal(device_id);
            return returnValue;
        }

        /// <summary>
        /// The volume arrives later as a GET_VOLUME reply.
        /// </summary>
        public override ERROR getVolume()
        {
            ERROR returnValue;
            IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());
            // The channel argument is a zero-length string, which is a single terminator byte. It
            // is allocated and freed just like the device id.
            IntPtr volume_channel = Utilities.Marshal_StringToHGlobalUTF8("");
            returnValue = asf_avplayer_get_volume(device_id, volume_channel);
            Marshal.FreeHGlobal(device_id);
            Marshal.FreeHGlobal(volume_channel);
            return returnValue;
        }

        /// <summary>
        /// The level is sent as given. The confirmed level arrives later as a SET_VOLUME reply.
        /// </summary>
        public override ERROR setVolume(int level)
        {
            ERROR returnValue;
            IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());
            IntPtr volume_channel = Utilities.Marshal_StringToHGlobalUTF8("");

            returnValue = asf_avplayer_set_volume(device_id, volume_channel, level);
            Marshal.FreeHGlobal(device_id);
            Marshal.FreeHGlobal(volume_channel);
            return returnValue;
        }
        
        public override ERROR getMute()
        {
            ERROR returnValue;
            IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());

            returnValue = asf_avplayer_get_mute(device_id);
            Marshal.FreeHGlobal(device_id);
            return returnValue;
        }

        /// <summary>
        /// The reply is decoded with the matching rule: any value above zero reads back as true.
        /// </summary>
        public override ERROR setMute(bool mute)
        {
            ERROR returnValue;
            IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());

            // The bool travels as 1 or 0.
            returnValue = asf_avplayer_set_mute(device_id, mute ? 1 : 0);
            Marshal.FreeHGlobal(device_id);
            return returnValue;
        }

        public override ERROR getPlayPosition()
        {
            ERROR returnValue;
            IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());

            returnValue = asf_avplayer_get_play_position(device_id);
            Marshal.FreeHGlobal(device_id);
            return returnValue;
        }

        /// <summary>
        /// The answer arrives as GET_PLAY_STATE. It updates the cached state only on success and
        /// then calls OnDeviceChanged.
        /// </summary>
        public override ERROR getPlayerState()
        {
            ERROR returnValue;
            IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());
            returnValue = asf_avplayer_get_player_state(device_id);
            Marshal.FreeHGlobal(device_id);
            return returnValue;
        }

        /// <summary>
        /// Returns the cached value at once without any native call. Before the first successful
        /// state change or event it is UNKNOWN.
        /// </summary>
        public override AVPlayerState getPlayerStateSync()
        {
            return state;
        }

        /// <summary>
        /// Always returns SUCCESS, because the native setter gives no status. Events then arrive in
        /// avplayerEventCB for this device id.
        /// </summary>
        public override ERROR subscribe()
        {
            ERROR returnValue = ERROR.SUCCESS;
            IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());

            // The static delegate field is passed here, so the registered pointer stays valid
            // after the device id buffer is freed.
            asf_avplayer_set_event_callback(device_id, avplayerEventCBRef);
            Marshal.FreeHGlobal(device_id);
            return returnValue;
        }


        /// <summary>
        /// Also always returns SUCCESS. The null delegate is marshalled as a null function pointer,
        /// which clears the event registration for this device.
        /// </summary>
        public override ERROR unsubscribe()
        {
            ERROR returnValue = ERROR.SUCCESS;
            IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());

            asf_avplayer_set_event_callback(device_id, null);
            Marshal.FreeHGlobal(device_id);
            return returnValue;
        }

        /// <summary>
        /// The getters return whatever the matching internal setter last stored in deviceInfo.
        /// </summary>
        public override string getModelName()
        {
            return (deviceInfo.model_name);
        }

        public override DeviceType getDeviceType()
        {
            return (deviceInfo.type);
        }

        public override string getIPAdress()
        {
            return (deviceInfo.ipv4);
        }

        public override string getName()
        {
            return (deviceInfo.name);
        }

        public override List<icon_info> getIconInfo()
        {
            return (deviceInfo.iconInfoList);
        }

        /// <summary>
        /// Every command marshals this value as its device id, and the callbacks match replies
        /// against it through DeviceFinderImpl. It must be set before any command is sent.
        /// </summary>
        public override string getID()
        {
            return (deviceInfo.id);
        }

        public override DeviceDomain getDeviceDomain()
        {
            return (deviceInfo.domain);
        }

        public override string getUDN()
        {
            return (deviceInfo.udn);
        }



        internal override void setModelName(string modelName)
        {
            deviceInfo.model_name = modelName;
        }
        internal override void setDeviceType(DeviceType deviceType)
        {
            deviceInfo.type = deviceType;
        }
        /// <summary>
        /// This overload stores the string form in a separate field. getDeviceType returns only the
        /// enum stored by the other overload.
        /// </summary>
        internal override void setDeviceType(string deviceType)
        {
            deviceInfo.deviceType = deviceType;
        }

        internal override void setIPAdress(string IPAddress)
        {
            deviceInfo.ipv4 = IPAddress;
        }

        internal override void setName(string name)
        {
            deviceInfo.name = name;
        }

        /// <summary>
        /// Icons accumulate: each call appends one entry and duplicates are kept. getIconInfo
        /// returns this same list object, not a copy.
        /// </summary>
        internal override void setIconInfo(icon_info iconInfo)
        {
            // The list is created lazily on the first icon added.
            if (null == deviceInfo.iconInfoList)
            {
                deviceInfo.iconInfoList = new List<icon_info>();
            }
            deviceInfo.iconInfoList.Add(iconInfo);
        }

        internal override void setID(string id)
        {
            deviceInfo.id = id;
        }

        internal override void setDeviceDomain(DeviceDomain deviceDomain)
        {
            deviceInfo.domain = deviceDomain;
        }

        internal override void setUDN(string udn)
        {
            deviceInfo.udn = udn;
        }
    }
}
