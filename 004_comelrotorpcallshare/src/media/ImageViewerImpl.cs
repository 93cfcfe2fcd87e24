using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace com.elrotor.pc.allshare.media
{
	/// <summary>
	/// ImageViewer implementation.
	/// </summary>
	class ImageViewerImpl:ImageViewer
	{
		#region ASF API

		/// <summary>
		/// Mirrors the native response layout; the field order must match the native struct, and
		/// only the leading device_id is read.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		struct common_response
		{
			// common
			public IntPtr device_id; // char *device_id;
		};

		/// <summary>
		/// The first field must stay device_id so the layout lines up with common_response for the
		/// shared prefix.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		struct show_response
		{
			// common
			public IntPtr device_id; // char *device_id;

			public IntPtr url; // char *url;
		};

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		struct get_state_response
		{
			// common
			public IntPtr device_id; // char *device_id;

			public ImageViewerState state; // imageviewer_state_e state;
		};

		/// <summary>
		/// Called from native code with a pointer to a get_state_response; the pointer is not freed
		/// here.
		/// </summary>
		private delegate void imageviewerEvent(IntPtr state_response, ERROR err);

		/// <summary>
		/// Values are passed across the boundary as integers, so the order must match the native
		/// enum: SHOW is 0, ROTATE is 4.
		/// </summary>
		private enum imageviewer_control_action_e
		{
			IMAGEVIEWER_ACTION_SHOW,
			IMAGEVIEWER_ACTION_STOP,
			IMAGEVIEWER_ACTION_GET_VIEWER_STATE,
			IMAGEVIEWER_ACTION_ZOOM,
			IMAGEVIEWER_ACTION_ROTATE
		};//imageviewer_control_action_e

		private delegate void imageviewerResponse(imageviewer_control_action_e action, IntPtr control_rsp, ERROR err);

		[DllImportAttribute("ASFAPI")]
		private static extern ERROR asf_image_viewer_show(IntPtr device_id,
			IntPtr ai);

		[DllImportAttribute("ASFAPI")]
		private static extern ERROR asf_image_viewer_show_local_content(IntPtr device_id, IntPtr filepath);

		[DllImportAttribute("ASFAPI")]
		private static extern ERROR asf_image_viewer_show_web_content(IntPtr device_id,
		    IntPtr url, IntPtr meta);

		[DllImportAttribute("ASFAPI")]
		private static extern ERROR asf_image_viewer_stop(IntPtr device_id);

		//State Response

		[DllImportAttribute("ASFAPI")]
		private static extern ERROR asf_image_viewer_get_viewer_state(IntPtr device_id);

		/**
		 * Checks if a slide is zoomable or not.
		 *
		 * @param[in] device_id AllShare Play device ID.
		 * @param[out] is_zoomable to determine whether the slide is zoomable or not; if value is true, the slide is zoomable; else, the slide is not zoomable.
		 * @retval TRUE If invoke UPnP action to AV Player successfully.
		 * @retval FALSE If fail to invoke UPnP action to AV Player.
		 */
		[DllImportAttribute("ASFAPI")]
		private static extern ERROR asf_image_viewer_is_zoomable(IntPtr device_id,
		    ref int is_zoomable);

		/**
		 * Zooms a slide in or out.
		 *
		 * @param[in] device_id AllShare Play device ID.
		 * @param[in] zoom_percent is percentage to zoom. The scope of this parameter is 0% to 100%. If the value is smaller than 100%, the slide zooms out. If the value is greater than 100%, the slide zooms in. If the value is 100%, the slide won't be zoomed in or out.
		 * @param[in] center_x The X-Axis location on the slide where the zoom in or zoom out happened.
		 * @param[in] center_y The Y-Axis location on the slide where the zoom in or zoom out happened.
		 * @retval TRUE If invoke UPnP action to AV Player successfully.
		 * @retval FALSE If fail to invoke UPnP action to AV Player.
		 */
		[DllImportAttribute("ASFAPI")]
		private static extern ERROR asf_image_viewer_zoom(IntPtr device_id,
		    double zoom_percent,
		    int center_x,
		    int center_y);

		/**
		 * Check if the slide is rotatable or not.
		 *
		 * @param[in] device_id AllShare Play device ID.
		 * @param[out] is_rotatable To get the result. If value is true, the slide is rotatable; else, the slide is not rotatable.
		 * @retval TRUE If invoke UPnP action to AV Player successfully.
		 * @retval FALSE If fail to invoke UPnP action to AV Player.
		 */
		[DllImportAttribute("ASFAPI")]
		private static extern ERROR asf_image_viewer_is_rotatable(IntPtr device_id,
		    ref int is_rotatable);

		/**
		 * Rotates a slide.
		 *
		 * @param[in] device_id AllShare Play device ID.
		 * @param[in] degrees Rotates the slide by 90 degrees different for each method invoke.
		 * @retval TRUE If invoke UPnP action to AV Player successfully.
		 * @retval FALSE If fail to invoke UPnP action to AV Player.
		 */
		[DllImportAttribute("ASFAPI")]
		private static extern ERROR asf_image_viewer_rotate(IntPtr device_id,
		    int degrees);

		/**
		 * Free the response pointer "control_rsp" which is allocated by ASF internally..
		 *
		 * @param[in] action Action type, such as SHOW, STOP, GETVIEWERSTATE.
		 * @param[in] control_rsp Response pointer to be freed by ASF..
		 * @retval TRUE If invoke UPnP action to AV Player successfully.
		 * @retval FALSE If fail to invoke UPnP action to AV Player.
		 */
		[DllImportAttribute("ASFAPI")]
		private static extern ERROR asf_image_viewer_free_control_response(imageviewer_control_action_e action,
		    IntPtr control_rsp);

		/**
		 * Sets control respond callback for image viewer.
		 *
		 * @param[in] cb Callback for image viewer control
		 */
		[DllImportAttribute("ASFAPI")]
		private static extern void asf_image_viewer_set_control_respnose_callback(imageviewerResponse cb);

		[DllImportAttribute("ASFAPI")]
		private static extern void asf_image_viewer_set_event_callback(IntPtr device_id,
		    imageviewerEvent cb);

		/// <summary>
		/// The delegate is kept in a static field so the garbage collector cannot reclaim it while
		/// native code still holds the callback pointer.
		/// </summary>
		private static imageviewerEvent imageviewerEventCBRef = new imageviewerEvent(imageviewerEventCB);

		/// <summary>
		/// Held statically for the same reason as the event delegate: native code calls it after
		/// registration, at any time.
		/// </summary>
		private static imageviewerResponse imageviewerResponseCBRef = new imageviewerResponse(imageviewerResponseCB);
		#endregion

		//Image Viewer event callback
		private static void imageviewerEventCB(IntPtr state_response, ERROR err)
		{
			// Copies the native struct into managed memory; strings are still native pointers and
			// are read next.
			get_state_response __get_state_response = (get_state_response)Marshal.PtrToStructure(state_response, typeof(get_state_response));

			string deviceID = Utilities.Marshal_PtrToStringUTF8(__get_state_response.device_id);

			// Devices are looked up by ID under the AV player type, so a viewer must be registered
			// under that type to receive events.
			ImageViewer imageviewer = (ImageViewer)DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceID);

			// Events for devices no longer known to the finder are dropped silently.
			if (null == imageviewer)
			{
				return;
			}

			((ImageViewerImpl)imageviewer).state = __get_state_response.state;

			// The cached state is updated before listeners are notified, so getViewerStateSync
			// already reflects the new state inside the handler.
			imageviewer.OnDeviceChanged(__get_state_response.state, err);
		}

		//Image Viewer response callback
		private static void imageviewerResponseCB(imageviewer_control_action_e action, IntPtr control_rsp, ERROR err)
		{
			// Each case copies what it needs out of control_rsp before the shared free at the end;
			// nothing may keep the pointer.
			switch (action)
			{
				case (imageviewer_control_action_e.IMAGEVIEWER_ACTION_SHOW):
				{
					show_response __show_response = (show_response)Marshal.PtrToStructure(control_rsp, typeof(show_response));

					string deviceID = Utilities.Marshal_PtrToStringUTF8(__show_response.device_id);

					ImageViewer imageviewer = (ImageViewer)DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceID);

					if (null != imageviewer)
					{
						Content content = new Content();

						// The URL string is parsed by System.Uri; an empty or malformed value
						// leaves the URL unset.
						System.Uri __url;
						if (System.Uri.TryCreate(Utilities.Marshal_PtrToStringUTF8(__show_response.url), UriKind.Absolute, out __url))
						{
							content.resp.url = __url;
						}

						// The cached state moves to SHOWING only on success; listeners are told of
						// failures without changing it.
						if (ERROR.SUCCESS == err)
						{
							((ImageViewerImpl)imageviewer).state = ImageViewerState.SHOWING;
						}

						imageviewer.OnShowResponseReceived(content, err);
					}
					break;
				}
            case (imageviewer_control_action_e.IMAGEVIEWER_ACTION_STOP) :
                {
                    common_response __common_response = (common_response)Marshal.PtrToStructure(control_rsp, typeof(common_response));

					string deviceID = Utilities.Marshal_PtrToStringUTF8(__common_response.device_id);

					ImageViewer imageviewer = (ImageViewer)DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceID);

					if (null != imageviewer)
					{
						if (ERROR.SUCCESS == err)
						{
							((ImageViewerImpl)imageviewer).state = ImageViewerState.STOPPED;
						}

						imageviewer.OnStopResponseReceived(err);
					}
					break;
                }
            case (imageviewer_control_action_e.IMAGEVIEWER_ACTION_GET_VIEWER_STATE) :
                {
                    get_state_response __get_state_response = (get_state_response)Marshal.PtrToStructure(control_rsp, typeof(get_state_response));

					string deviceID = Utilities.Marshal_PtrToStringUTF8(__get_state_response.device_id);

					ImageViewer imageviewer = (ImageViewer)DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceID);

					if (null != imageviewer)
					{
						if (ERROR.SUCCESS == err)
						{
							((ImageViewerImpl)imageviewer).state = __get_state_response.state;
						}

						imageviewer.OnDeviceChanged(__get_state_response.state, err);
					}
					break;
                }
            case (imageviewer_control_action_e.IMAGEVIEWER_ACTION_ZOOM) :
                {
                    common_response __common_response = (common_response)Marshal.PtrToStructure(control_rsp, typeof(common_response));

					string deviceID = Utilities.Marshal_PtrToStringUTF8(__common_response.device_id);

					ImageViewer imageviewer = (ImageViewer)DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceID);

					break;
                }
            case (imageviewer_control_action_e.IMAGEVIEWER_ACTION_ROTATE) :
                {
                    common_response __common_response = (common_response)Marshal.PtrToStructure(control_rsp, typeof(common_response));

					string deviceID = Utilities.Marshal_PtrToStringUTF8(__common_response.device_id);

					ImageViewer imageviewer = (ImageViewer)DeviceFinderImpl.findDevice(DeviceType.DEVICE_TYPE_AVPLAYER, deviceID);

					break;
                }
			}

			// The native response is released once for every action, after all fields have been
			// copied; a case that returned early would skip this.
			asf_image_viewer_free_control_response(action, control_rsp);
		}

		public ImageViewerImpl()
		{
			state = ImageViewerState.UNKNOWN;
		}

		/// <summary>
		/// Returns INVALID_ARGUMENT for a content type with no case below; the device ID buffer is
		/// still released.
		/// </summary>
		public override ERROR show(Content content)
		{
			ERROR err = ERROR.INVALID_ARGUMENT;

			IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());

			switch (content.contentType)
			{
				case (ContentType.LOCAL_CONTENT):
				{
					IntPtr filepath = Utilities.Marshal_StringToHGlobalUTF8(content.filepath);

					err = asf_image_viewer_show_local_content(device_id, filepath);

					Marshal.FreeHGlobal(filepath);
					break;
				}
			case (ContentType.REMOTE_CONTENT):
				{
					// The item struct is marshalled into this unmanaged block; every string it
					// points to is a separate UTF-8 allocation freed after the call.
					IntPtr ai = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(item)));

					item __item_info_t = new item();

					audio_info __audio_info = new audio_info();
					folder_info __folder_info = new folder_info();
					image_info __image_info = new image_info();
					video_info __video_info = new video_info();

					__item_info_t.date = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.date);
					__item_info_t.device_id = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.device_id);
					__item_info_t.file_size = content.remoteContent.file_size;
					__item_info_t.object_id = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.object_id);
					__item_info_t.title = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.title);
					__item_info_t.type = content.remoteContent.type;
					__item_info_t.url = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.url.ToString());

					switch (content.remoteContent.type)
					{
					case item_type_e.ITEM_TYPE_AUDIO:
						__audio_info.album_art_url = Utilities.Marshal_UriToHGlobalUTF8(content.remoteContent.audioInfo.album_art_url);
						__audio_info.album_title = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.audioInfo.album_title);
						__audio_info.artist = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.audioInfo.artist);
						__audio_info.duration = content.remoteContent.audioInfo.duration;
						__audio_info.extension = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.audioInfo.extension);
						__audio_info.mime_type = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.audioInfo.mime_type);

						// more_meta is set only for the four known item types; for any other type
						// it keeps its default value and is not freed.
						__item_info_t.more_meta = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(audio_info)));
						Marshal.StructureToPtr(__audio_info, __item_info_t.more_meta, false);
						break;
					case item_type_e.ITEM_TYPE_FOLDER:
						__folder_info.is_root_folder = content.remoteContent.folderInfo.is_root_folder;

						__item_info_t.more_meta = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(folder_info)));
						Marshal.StructureToPtr(__folder_info, __item_info_t.more_meta, false);
						break;
					case item_type_e.ITEM_TYPE_IMAGE:
						__image_info.extension = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.imageInfo.extension);
						__image_info.location = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.imageInfo.location);
						__image_info.mime_type = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.imageInfo.mime_type);
						__image_info.resolution = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.imageInfo.resolution);
						__image_info.thumbmail_url = Utilities.Marshal_UriToHGlobalUTF8(content.remoteContent.imageInfo.thumbmail_url);

						__item_info_t.more_meta = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(image_info)));
						Marshal.StructureToPtr(__image_info, __item_info_t.more_meta, false);
						break;
					case item_type_e.ITEM_TYPE_VIDEO:
						__video_info.duration = content.remoteContent.videoInfo.duration;
						__video_info.extension = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.videoInfo.extension);
						__video_info.mime_type = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.videoInfo.mime_type);
						__video_info.resolution = Utilities.Marshal_StringToHGlobalUTF8(content.remoteContent.videoInfo.resolution);
						__video_info.subtitle_url = Utilities.Marshal_UriToHGlobalUTF8(content.remoteContent.videoInfo.subtitle_url);
						__video_info.thumbmail_url = Utilities.Marshal_UriToHGlobalUTF8(content.remoteContent.videoInfo.thumbmail_url);

						__item_info_t.more_meta = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(video_info)));
						Marshal.StructureToPtr(__video_info, __item_info_t.more_meta, false);
						break;
					default:
						break;
					}

					// fDeleteOld is false because ai is fresh memory with no earlier structure to
					// release.
					Marshal.StructureToPtr(__item_info_t, ai, false);

					// The call is synchronous with respect to the buffers: everything passed in is
					// freed right after it returns.
					err = asf_image_viewer_show(device_id, ai);

					Marshal.FreeHGlobal(__item_info_t.date);
					Marshal.FreeHGlobal(__item_info_t.device_id);
					Marshal.FreeHGlobal(__item_info_t.object_id);
					Marshal.FreeHGlobal(__item_info_t.title);
					Marshal.FreeHGlobal(__item_info_t.url);

					// This switch must mirror the allocation switch above so each per-type string
					// and block is freed exactly once.
					switch (content.remoteContent.type)
					{
					case item_type_e.ITEM_TYPE_AUDIO:
						Marshal.FreeHGlobal(__audio_info.album_art_url);
						Marshal.FreeHGlobal(__audio_info.album_title);
						Marshal.FreeHGlobal(__audio_info.artist);
						Marshal.FreeHGlobal(__audio_info.extension);
						Marshal.FreeHGlobal(__audio_info.mime_type);
						Marshal.FreeHGlobal(__item_info_t.more_meta);
						break;
					case item_type_e.ITEM_TYPE_FOLDER:
						Marshal.FreeHGlobal(__item_info_t.more_meta);
						break;
					case item_type_e.ITEM_TYPE_IMAGE:
						Marshal.FreeHGlobal(__image_info.extension);
						Marshal.FreeHGlobal(__image_info.location);
						Marshal.FreeHGlobal(__image_info.mime_type);
						Marshal.FreeHGlobal(__image_info.resolution);
						Marshal.FreeHGlobal(__image_info.thumbmail_url);
						Marshal.FreeHGlobal(__item_info_t.more_meta);
						break;
					case item_type_e.ITEM_TYPE_VIDEO:
						Marshal.FreeHGlobal(__video_info.extension);
						Marshal.FreeHGlobal(__video_info.mime_type);
						Marshal.FreeHGlobal(__video_info.resolution);
						Marshal.FreeHGlobal(__video_info.subtitle_url);
						Marshal.FreeHGlobal(__video_info.thumbmail_url);
						Marshal.FreeHGlobal(__item_info_t.more_meta);
						break;
					default:
						break;
					}

					Marshal.FreeHGlobal(ai);
					break;
				}
			case (ContentType.WEB_CONTENT):
				{
					web_content_meta __web_content_meta = new web_content_meta();

					IntPtr meta = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(web_content_meta)));

					IntPtr url = Utilities.Marshal_StringToHGlobalUTF8(content.webContent.url.ToString());

					__web_content_meta.mime_type = Utilities.Marshal_StringToHGlobalUTF8(content.webContent.mime_type);
					__web_content_meta.title = Utilities.Marshal_StringToHGlobalUTF8(content.webContent.title);

					Marshal.StructureToPtr(__web_content_meta, meta, false);

					err = asf_image_viewer_show_web_content(device_id, url, meta);

					Marshal.FreeHGlobal(__web_content_meta.mime_type);
					Marshal.FreeHGlobal(__web_content_meta.title);
					Marshal.FreeHGlobal(meta);
					Marshal.FreeHGlobal(url);
					break;
				}
			}

			Marshal.FreeHGlobal(device_id);

			return err;
		}

		public override ERROR stop()
		{
			ERROR err;

			IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());

			err = asf_image_viewer_stop(device_id);

			Marshal.FreeHGlobal(device_id);

			return err;
		}

		public override ERROR getViewerState()
		{
			ERROR err;

			IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());

			err = asf_image_viewer_get_viewer_state(device_id);

			Marshal.FreeHGlobal(device_id);

			return err;
		}

		public override ImageViewerState getViewerStateSync()
		{
		    return state;
		}

		public override ERROR isZoomable(ref bool is_zoomable)
		{
			ERROR err;

			int __is_zoomable = 0;

			IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());

			err = asf_image_viewer_is_zoomable(device_id, ref __is_zoomable);

			// Any non-zero native value counts as true.
			is_zoomable = (__is_zoomable == 0 ? false : true);

			Marshal.FreeHGlobal(device_id);

			return err;
		}

		public override ERROR zoom(double zoom_percent, int center_x, int center_y)
		{
			ERROR err;

			IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());

			err = asf_image_viewer_zoom(device_id, zoom_percent, center_x, center_y);

			Marshal.FreeHGlobal(device_id);

			return err;
		}

		public override ERROR isRotatable(ref bool is_rotatable)
		{
			ERROR err;

			int __is_rotatable = 0;

			IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());

			err = asf_image_viewer_is_rotatable(device_id, ref __is_rotatable);

			is_rotatable = (__is_rotatable == 0 ? false : true);

			Marshal.FreeHGlobal(device_id);

			return err;
		}

		public override ERROR rotate(int degrees)
		{
			ERROR err;

			IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());

			err = asf_image_viewer_rotate(device_id, degrees);

			Marshal.FreeHGlobal(device_id);

			return err;
		}

		/// <summary>
		/// Always reports SUCCESS, since the native registration call returns nothing.
		/// </summary>
		public override ERROR subscribe()
		{
			ERROR err = ERROR.SUCCESS;

			IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());

			asf_image_viewer_set_event_callback(device_id, imageviewerEventCBRef);

			Marshal.FreeHGlobal(device_id);

			return err;
		}

		public override ERROR unsubscribe()
		{
			ERROR err = ERROR.SUCCESS;

			IntPtr device_id = Utilities.Marshal_StringToHGlobalUTF8(getID());

			// Passing null clears the native event callback for this device.
			asf_image_viewer_set_event_callback(device_id, null);

			Marshal.FreeHGlobal(device_id);

			return err;
		}

		public override PlaylistPlayer getPlaylistPlayer()
		{
			return PlaylistPlayerImpl.getPlaylistPlayer(this);
		}

		#region Device implementation

		public override string getModelName()
		{
			return deviceInfo.model_name;
		}

		public override DeviceType getDeviceType()
		{
			return deviceInfo.type;
		}

		public override string getIPAdress()
		{
			return deviceInfo.ipv4;
		}

		public override string getName()
		{
			return deviceInfo.name;
		}

		public override List<icon_info> getIconInfo()
		{
			return deviceInfo.iconInfoList;
		}

		public override string getID()
		{
			return deviceInfo.id;
		}

		public override DeviceDomain getDeviceDomain()
		{
			return deviceInfo.domain;
		}

		public override string getUDN()
		{
		    return deviceInfo.udn;
		}

		internal override void setModelName(string modelName)
		{
			deviceInfo.model_name = modelName;
		}

		internal override void setDeviceType(DeviceType deviceType)
		{
			deviceInfo.type = deviceType;
		}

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

		internal override void setIconInfo(icon_info iconInfo)
		{
			if(null == deviceInfo.iconInfoList)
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

		#endregion

		private device_info deviceInfo;

		/// <summary>
		/// Cached viewer state, written from native callbacks and read by getViewerStateSync;
		/// UNKNOWN until the first state arrives.
		/// </summary>
		private ImageViewerState state;
    }//ImageViewerImpl
} // com.elrotor.pc.allshare.media
