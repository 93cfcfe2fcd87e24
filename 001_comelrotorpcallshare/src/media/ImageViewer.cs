namespace com.elrotor.pc.allshare.media
{
	//! Abstract class for ImageViewer
	public abstract class ImageViewer : Device
	{
		//! Device Changed Event Listener
		public delegate void EventListener(ImageViewerState e, ERROR err);
		/// <summary>
		///	Event that is fired when the device state is changed. 
		///	When user registers the event, the one who registers 
		///	the event will be notified how device state is 
		///	changed.
		/// </summary>
		public event EventListener DeviceChanged;

		//! Event response Event Listener of Show API
		public delegate void ShowResponseListener(Content content, ERROR err);
		/// <summary>
		///	Event that is fired when the command that asks 
		///	ImageViewer to show request is processed and 
		///	the result is responsed.
		/// </summary>
		public event ShowResponseListener ShowResponseReceived;

		//! Event response Event Listener of Stop API
		public delegate void ResponseListener(ERROR err);
		/// <summary>
		///	Event that is fired when the command that asks 
		///	ImageViewer to stop request is processed and 
		///	the result is responsed.
		///	When user registers the event, the one who 
		///	registers the event will be notified the 
		///	processing result of the stop request.
		/// </summary>
		public event ResponseListener StopResponseReceived;

		/// <summary>
		/// Each raiser checks for null before invoking, so firing with no subscribers is a no-op
		/// apart from the log lines.
		/// </summary>
		protected void OnDeviceChanged(ImageViewerState e, ERROR err)
		{
			Logger.Log("Start (OnDeviceChanged) : APP callback");
			if(null != DeviceChanged)
			{
				DeviceChanged(e, err);
			}
			Logger.Log("End (OnDeviceChanged) : APP callback");
		}

		/// <summary>
		/// Passes the content that was requested along with the result, so the handler can match a
		/// response to its show call.
		/// </summary>
		protected void OnShowResponseReceived(Content content, ERROR err)
		{
			Logger.Log("Start (OnShowResponseReceived) : APP callback");
			if(null != ShowResponseReceived)
			{
				ShowResponseReceived(content, err);
			}
			Logger.Log("End (OnShowResponseReceived) : APP callback");
		}

		protected void OnStopResponseReceived(ERROR err)
		{
			Logger.Log("Start (OnStopResponseReceived) : APP callback");
			if(null != StopResponseReceived)
			{
				StopResponseReceived(err);
			}
			Logger.Log("End (OnStopResponseReceived) : APP callback");
		}
		
		
		//! Show image on device.
		/*!
		  \param Content content : image to show
		*/
		public abstract void show(Content content);
		//! Stop show image on device.
		public abstract void stop();
		//! Gets Viewer state.
		/*!
		  \return ImageViewerState
		*/
		public abstract ImageViewerState getViewerState();

		/// <summary>
		/// Protected because only concrete viewer implementations are built, by the finder, around
		/// a device it has stored.
		/// </summary>
		protected ImageViewer()
		{
		}
	}
}
