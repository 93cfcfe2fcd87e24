using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace com.elrotor.pc.allshare.media
{
    /// <summary>
    /// One instance is kept per player object through getPlaylistPlayer; every call marshals the
    /// device ID to a UTF-8 buffer in unmanaged memory and frees it after the native call.
    /// </summary>
    internal class PlaylistPlayerImpl : PlaylistPlayer
    {
		/// <summary>
		/// Registry of players looked up by reference equality on the wrapped object.
		/// </summary>
		private static List<PlaylistPlayer> PlaylistPlayerList = new List<PlaylistPlayer>();
		private object player = null;

		private PlaylistPlayerImpl(object obj)
		{
			player = obj;
		}

		/// <summary>
        /// This method play the content sequentially from the current point using the remote renderer.
        /// The result of this method is notified by playCompleted delegate.
        /// e.g. if the number of the items in the play list is 10, after finish the 10, 
        /// 1. If repeat option is false, playCompleted(COMPLETED) delegate is called
        /// 2. If repeat option is true, play the 1 again.
        /// </summary>
        /// 
		public override void play(Playlist playlist, int trackNumber)
        {
			// Get the list
			List<Content> allContentList = playlist.getPlaylist();

			// Freed only after the lock is released, at the end of the method. If an exception is
			// thrown before that point, this buffer and the others allocated here are not freed.
			IntPtr deviceIdPtr = Utilities.Marshal_StringToHGlobalUTF8(((Device)player).getID());

			// Locks the list returned by getPlaylist, so other code that also locks it cannot
			// change it during marshalling. A count change would otherwise break the index-based
			// arrays below.
			lock(allContentList)
			{
				// Fill the Play List structure from cs to c0
				play_list play_list_cs = new play_list();
				play_list_cs.total = allContentList.Count;
				// An array of pointers. With 10 items and 8-byte pointers this is 80 bytes. With
				// an empty list the size is 0 and the native call gets total 0.
				play_list_cs.item_array = Marshal.AllocHGlobal((play_list_cs.total) * Marshal.SizeOf(typeof(IntPtr)));

				// Declares and allocates the variables
				IntPtr[] itemPtrs = new IntPtr[play_list_cs.total];
				// Each kind of metadata has its own parallel array indexed by j. The free loop
				// reads the same slots to find the pointers it must release, so the two loops must
				// visit the items in the same order.
				item[] item_cs = new item[play_list_cs.total];
				audio_info[] audio_cs= new audio_info[play_list_cs.total];
				folder_info[] folder_cs = new folder_info[play_list_cs.total];
				image_info[] image_cs = new image_info[play_list_cs.total];
				video_info[] video_cs = new video_info[play_list_cs.total];
				web_content_meta[] web_metat = new web_content_meta[play_list_cs.total];

		
				int j = 0;  // Index

				// Looping at each item
				foreach(Content content_cs in allContentList)
				{
					Content content_cs1 = content_cs as Content;
					switch(content_cs1.contentType)
					{
						// Only url is set; all the other item fields keep their default zero
						// value.
						case ContentType.LOCAL_CONTENT:  // Only url is valid
							item_cs[j].url = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.filepath);
							break;
						case ContentType.REMOTE_CONTENT:	// Set common information to the all structures
							
							item_cs[j].date = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.remoteContent.date);
							item_cs[j].device_id = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.remoteContent.device_id);
							item_cs[j].file_size = content_cs1.remoteContent.file_size;
							item_cs[j].object_id = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.remoteContent.object_id);
							item_cs[j].title = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.remoteContent.title);
							item_cs[j].type = content_cs1.remoteContent.type;
							// ToString is called on url here, so a null url throws before the
							// native call. Optional URL fields that are null stay zero.
							item_cs[j].url = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.remoteContent.url.ToString());
							
							switch(content_cs1.remoteContent.type)
							{
								case item_type_e.ITEM_TYPE_AUDIO:
									audio_cs[j].album_art_url = Utilities.Marshal_UriToHGlobalUTF8(content_cs1.remoteContent.audioInfo.album_art_url);
									audio_cs[j].album_title = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.remoteContent.audioInfo.album_title);
									audio_cs[j].artist = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.remoteContent.audioInfo.artist);
									audio_cs[j].duration = content_cs1.remoteContent.audioInfo.duration;
									audio_cs[j].extension = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.remoteContent.audioInfo.extension);
									audio_cs[j].mime_type = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.remoteContent.audioInfo.mime_type);
									// more_meta points to a separate native copy of the metadata
									// struct. The copy holds the same string pointers as
									// audio_cs[j], which are freed through audio_cs[j] below.
									item_cs[j].more_meta = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(audio_info)));
									Marshal.StructureToPtr(audio_cs[j], item_cs[j].more_meta, false);
									break;
								case item_type_e.ITEM_TYPE_FOLDER:
									folder_cs[j].is_root_folder = content_cs1.remoteContent.folderInfo.is_root_folder;
									item_cs[j].more_meta = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(folder_info)));
									Marshal.StructureToPtr(folder_cs[j], item_cs[j].more_meta, false);
									break;
								case item_type_e.ITEM_TYPE_IMAGE:
									image_cs[j].extension = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.remoteContent.imageInfo.extension);
									image_cs[j].location = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.remoteContent.imageInfo.location);
									image_cs[j].mime_type = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.remoteContent.imageInfo.mime_type);
									image_cs[j].resolution = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.remoteContent.imageInfo.resolution);
									image_cs[j].thumbmail_url = Utilities.Marshal_UriToHGlobalUTF8(content_cs1.remoteContent.imageInfo.thumbmail_url);
									item_cs[j].more_meta = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(image_info)));
									Marshal.StructureToPtr(image_cs[j], item_cs[j].more_meta, false);
									break;
								case item_type_e.ITEM_TYPE_VIDEO:
									video_cs[j].duration = content_cs1.remoteContent.videoInfo.duration;
									video_cs[j].extension = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.remoteContent.videoInfo.extension);
									video_cs[j].mime_type = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.remoteContent.videoInfo.mime_type);
									video_cs[j].resolution = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.remoteContent.videoInfo.resolution);
									video_cs[j].subtitle_url = Utilities.Marshal_UriToHGlobalUTF8(content_cs1.remoteContent.videoInfo.subtitle_url);
									video_cs[j].thumbmail_url = Utilities.Marshal_UriToHGlobalUTF8(content_cs1.remoteContent.videoInfo.thumbmail_url);
									item_cs[j].more_meta = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(video_info)));
									Marshal.StructureToPtr(video_cs[j], item_cs[j].more_meta, false);
									break;
								// An unknown item has no more_meta, so it stays zero.
								case item_type_e.ITEM_TYPE_UNKNOWN:
									break;
							}
							break;
						case ContentType.WEB_CONTENT:
							item_cs[j].url = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.webContent.url.ToString());
							web_metat[j].mime_type = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.webContent.mime_type);
							web_metat[j].title = Utilities.Marshal_StringToHGlobalUTF8(content_cs1.webContent.title); 
							item_cs[j].more_meta = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(web_content_meta)));
							Marshal.StructureToPtr(web_metat[j], item_cs[j].more_meta, false);
							break;
					}

					// Assign the item to the list
					itemPtrs[j] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(item)));
					Marshal.StructureToPtr(item_cs[j], itemPtrs[j], false);
					// Pointer arithmetic is done as Int64, so it also works on 32-bit builds. Slot
					// j is at item_array + j * pointer size.
					Marshal.WriteIntPtr((IntPtr)((Int64)(play_list_cs.item_array) + (j * Marshal.SizeOf(typeof(IntPtr)))), itemPtrs[j]);
				
					++j;
				}

				// The C API does the deep copy
				IntPtr playlsit_ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(play_list)));
				Marshal.StructureToPtr(play_list_cs, playlsit_ptr, false);

				// The native side copies the list, so every buffer can be freed right after this
				// call returns.
				asf_playlist_player_play_with_track_number(deviceIdPtr, playlsit_ptr, trackNumber);
				
				// The second loop must decide which pointers to free from the same contentType and
				// type values the first loop used.
				j = 0;
				foreach(Content content_cs in allContentList)
				{
					Content content_cs1 = content_cs as Content;
					// Free the memory
					switch(content_cs1.contentType)
					{
						case ContentType.LOCAL_CONTENT:  // Only url is valid
							// FreeHGlobal ignores a zero pointer, so fields that were never set
							// are harmless to free.
							Marshal.FreeHGlobal(item_cs[j].url);
							break;
						case ContentType.REMOTE_CONTENT:  // Common information
							Marshal.FreeHGlobal(item_cs[j].date);
							Marshal.FreeHGlobal(item_cs[j].device_id);
							Marshal.FreeHGlobal(item_cs[j].object_id);
							Marshal.FreeHGlobal(item_cs[j].title);
							Marshal.FreeHGlobal(item_cs[j].url);

							switch(content_cs1.remoteContent.type)  // Item type -specific free
							{
								case item_type_e.ITEM_TYPE_AUDIO:
									Marshal.FreeHGlobal(audio_cs[j].album_art_url);
									Marshal.FreeHGlobal(audio_cs[j].album_title);
									Marshal.FreeHGlobal(audio_cs[j].artist);
									Marshal.FreeHGlobal(audio_cs[j].extension);
									Marshal.FreeHGlobal(audio_cs[j].mime_type);
									Marshal.FreeHGlobal(item_cs[j].more_meta);
									break;
								// The folder metadata holds only a flag and no strings, so only
								// the struct itself is freed.
								case item_type_e.ITEM_TYPE_FOLDER:
									Marshal.FreeHGlobal(item_cs[j].more_meta);
									break;
								case item_type_e.ITEM_TYPE_IMAGE:
									Marshal.FreeHGlobal(image_cs[j].extension);
									Marshal.FreeHGlobal(image_cs[j].location);
									Marshal.FreeHGlobal(image_cs[j].mime_type);
									Marshal.FreeHGlobal(image_cs[j].resolution);
									Marshal.FreeHGlobal(image_cs[j].thumbmail_url);
									Marshal.FreeHGlobal(item_cs[j].more_meta);
									break;
								case item_type_e.ITEM_TYPE_VIDEO:
									Marshal.FreeHGlobal(video_cs[j].extension);
									Marshal.FreeHGlobal(video_cs[j].mime_type);
									Marshal.FreeHGlobal(video_cs[j].resolution);
									Marshal.FreeHGlobal(video_cs[j].subtitle_url);
									Marshal.FreeHGlobal(video_cs[j].thumbmail_url);
									Marshal.FreeHGlobal(item_cs[j].more_meta);
									break;
								case item_type_e.ITEM_TYPE_UNKNOWN:
									break;
							}
							break;
						case ContentType.WEB_CONTENT:
							Marshal.FreeHGlobal(web_metat[j].mime_type);
							Marshal.FreeHGlobal(web_metat[j].title);
							Marshal.FreeHGlobal(item_cs[j].more_meta);
							Marshal.FreeHGlobal(item_cs[j].url);
							break;
					}
					Marshal.FreeHGlobal(itemPtrs[j]);
					++j;
				}

				// Only the outer struct is freed here; the item pointers were already freed in the
				// loop above.
				Marshal.FreeHGlobal(playlsit_ptr);
				Marshal.FreeHGlobal(play_list_cs.item_array);
			}

			Marshal.FreeHGlobal(deviceIdPtr);
        }
		
		
		/// <summary>
		/// This method stops the contents playback that is currently being played. The result of this method is notified by playCompleted delegate.
		/// </summary>
		public override void stop()
		{
			IntPtr deviceIdPtr = Utilities.Marshal_StringToHGlobalUTF8(((Device)player).getID());
			asf_playlist_player_stop(deviceIdPtr);
			Marshal.FreeHGlobal(deviceIdPtr);
		}

		/// <summary>
		/// This method seeks the track that you want to play from the current item.
		/// The result of this method is notified by playCompleted delegate.
		/// e.g. When you call seek method with 3, the renderer plays the content
		/// from the third track.
		/// </summary>
		public override void seek(int targetTrack)
		{
			IntPtr deviceIdPtr = Utilities.Marshal_StringToHGlobalUTF8(((Device)player).getID());
			asf_playlist_player_seek(deviceIdPtr, targetTrack);
			Marshal.FreeHGlobal(deviceIdPtr);
		}
        /// <summary>
        /// This method pauses the playback of the current track.
        /// If applications call pause method and then, call stop method at once,
        /// the renderer does not send a response to you. In this case applications
        /// should check current state of renderer to know whether the renderer
        /// is executing pause method or stop method.
        /// </summary>
		public override void pause()
		{
			IntPtr deviceIdPtr = Utilities.Marshal_StringToHGlobalUTF8(((Device)player).getID());
			asf_playlist_player_pause(deviceIdPtr);
			Marshal.FreeHGlobal(deviceIdPtr);
		}

        /// <summary>
        /// This method resumes the content playback from the point at which you
        /// have stopped the current playback.The result of this method is notified by playCompleted delegate.
        /// </summary>
		public override void resume()
		{
			IntPtr deviceIdPtr = Utilities.Marshal_StringToHGlobalUTF8(((Device)player).getID());
			asf_playlist_player_resume(deviceIdPtr);
			Marshal.FreeHGlobal(deviceIdPtr);
		}
		/// <summary>
        /// This method plays the previous contents in the Arraylist.
        /// The result of this method is notified by playCompleted delegate.
        /// </summary>
		public override void previous()
		{
			IntPtr deviceIdPtr = Utilities.Marshal_StringToHGlobalUTF8(((Device)player).getID());
			asf_playlist_player_previous(deviceIdPtr);
			Marshal.FreeHGlobal(deviceIdPtr);
		}
        /// <summary>
        /// This method plays the next contents in the Arraylist.
        /// The result of this method is notified by playCompleted delegate.
        /// </summary>
		public override void next()
		{
			IntPtr deviceIdPtr = Utilities.Marshal_StringToHGlobalUTF8(((Device)player).getID());
			asf_playlist_player_next(deviceIdPtr);
			Marshal.FreeHGlobal(deviceIdPtr);
		}
        /// <summary>
        /// This method gets the playback position of the content that is being played.
        /// The result (track and duration) of this method is notified by playProgressed delegate.
        /// </summary>
		public override void getPlayPosition()
		{
			IntPtr deviceIdPtr = Utilities.Marshal_StringToHGlobalUTF8(((Device)player).getID());
			asf_get_playlist_player_position(deviceIdPtr);
			Marshal.FreeHGlobal(deviceIdPtr);
		}

		/// <summary>
		/// This method returns the state of the player.
		/// </summary>
		public override PlaylistPlayerState getPlayerState()
		{
			// Always returns UNKNOWN; the state is not queried from the device.
			return PlaylistPlayerState.UNKNOWN;
		}

		/// <summary>
		/// Declared but not called; play always uses the track-number variant.
		/// </summary>
		[DllImport("ASFAPI",CallingConvention=CallingConvention.StdCall)]
		private static extern void asf_playlist_player_play(IntPtr device_id, IntPtr play_list);

		[DllImport("ASFAPI",CallingConvention=CallingConvention.StdCall)]
		private static extern void asf_playlist_player_play_with_track_number(IntPtr device_id, IntPtr play_list, int track_number);

		[DllImport("ASFAPI",CallingConvention=CallingConvention.StdCall)]
		private static extern void asf_playlist_player_stop(IntPtr device_id);

		[DllImport("ASFAPI",CallingConvention=CallingConvention.StdCall)]
        private static extern void asf_playlist_player_seek(IntPtr device_id, int target_track);
 
		[DllImport("ASFAPI",CallingConvention=CallingConvention.StdCall)]
        private static extern void asf_playlist_player_pause(IntPtr device_id);

		[DllImport("ASFAPI",CallingConvention=CallingConvention.StdCall)]
        private static extern void asf_playlist_player_resume(IntPtr device_id);
		
		[DllImport("ASFAPI",CallingConvention=CallingConvention.StdCall)]
        private static extern void asf_playlist_player_previous(IntPtr device_id);

		[DllImport("ASFAPI",CallingConvention=CallingConvention.StdCall)]
        private static extern void asf_playlist_player_next(IntPtr device_id);

		[DllImport("ASFAPI",CallingConvention=CallingConvention.StdCall)]
        private static extern void asf_get_playlist_player_position(IntPtr device_id);


		/// <summary>
		///	This method creates or returns the PlaylistPlayer object
		///	</summary>
		internal static PlaylistPlayer getPlaylistPlayer(object Obj)
		{
			PlaylistPlayer PLPlayer = null;

			// Only the lookup is locked. The add below runs outside the lock, so two threads can
			// both miss and each create a player for the same object.
			lock(PlaylistPlayerList)
			{
				PLPlayer = PlaylistPlayerList.Find(delegate(PlaylistPlayer pp)
				                     {
				                         // Compares by reference, so equal but distinct device
				                         // objects get separate players.
				                         return Obj == ((PlaylistPlayerImpl)pp).player;
				                     }
				                    );
			}

			if(null == PLPlayer)
			{
				PLPlayer = new PlaylistPlayerImpl(Obj);
				PlaylistPlayerList.Add(PLPlayer);
			}

			return PLPlayer;
		}

    }
}
