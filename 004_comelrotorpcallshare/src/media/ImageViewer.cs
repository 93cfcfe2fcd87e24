using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using com.elrotor.pc.allshare;

namespace com.elrotor.pc.allshare.media
{
    /// <summary>
    /// ImageViewer extends Device, so a viewer from the DeviceFinder also carries the device's
    /// name, address, type and UDN. The request methods return right after sending, and their
    /// results arrive later through the events below.
    /// </summary>
    public abstract class ImageViewer : Device
    {
        /**
         * @brief This is a delegate type to be used for DeviceChanged event.
         * This delegate can be not only handled when the state of the device changes but also used
         * to resume when the delegate was disconnected.
         * @see Device::ImageViewer::OnDeviceChanged
         */
        public delegate void EventListener(ImageViewerState e, ERROR err);
        /// <summary>
        /// Each listener field holds a multicast delegate and is null while no handler is attached.
        /// The add and remove accessors are the only code here that writes it.
        /// </summary>
        private EventListener deviceChangedListener;

        /**
         * @brief This is a delegate type to be used for ShowResponseReceived event.
         * @see Device::ImageViewer::OnShowResponseReceived
         */
        public delegate void ShowResponseListener(Content content, ERROR err);
        private ShowResponseListener showResponseListener;

        /**
         * @brief This is a delegate type to be used for StopResponseReceived event.
         * @see Device::ImageViewer::OnStopResponseReceived
         */
        public delegate void ResponseListener(ERROR err);
        private ResponseListener stopResponseListener;

        /**
         * @brief This method displays an image content on the screen.
         * @param content The content to be displayed
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to ImageViewer.
         * @see Device::ImageViewer::OnShowResponseReceived
         */
        public abstract ERROR show(Content content);

        /**
         * @brief This method stops the image content being played.
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to ImageViewer.
         * @see Device::ImageViewer::OnStopResponseReceived
         */
        public abstract ERROR stop();


        /**
         * @brief This method gets ImageViewer's current state.
         * You can get whole ImageViewer's state as synchronous or asynchronous way
         *  1) Synchronous way: see getViewerStateSync() method
         *  2) Asynchronous way: see getViewerState() method and OnDeviceChanged delegate 
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to ImageViewer.
         * @see Device::ImageViewer::OnDeviceChanged
         */
        public abstract ERROR getViewerState();

        /**
         * @brief This method returns the player State.
         * @return The player Sate
         */
        public abstract ImageViewerState getViewerStateSync();

        /**
         * @brief This method queries if zoom operation is available.
         * @param[out] is_zoomable Availability of zoomming
         * @retval ERROR.ERR_NONE The request is well completed.<BR>
         * ERROR.ERR_FAIL The request is failed to send to ImageViewer.
         */
        public abstract ERROR isZoomable(ref bool is_zoomable);

        /**
         * @brief This method zooms in or out the screen as specified by the given parameters.
         * @param zoom_percent Zoom Percentage (on the basis of original width and heigh), 100 is same as original size
         * @param center_x Center position (x)
         * @param center_y Center position (y)
         * @retval ERROR.ERR_NONE The request is well completed.<BR>
         * ERROR.ERR_FAIL The request is failed to send to ImageViewer.
         */
        public abstract ERROR zoom(double zoom_percent, int center_x, int center_y);

        /**
         * @brief This method queries if rotation operation is available.
         * It is possible that the size of the image becomes larger than the screen 
         * size after rotation so that only a part of the whole image is displayed
         * even when the rotation is availble. For example, if the width and height of the 
         * screen is 480 and 800 and the rotation is 90 degrees, a part of the picture
         * which size is e.g. 300 x 600 is displayed on the right side.
         * @param[out] is_rotatable Availability of rotation
         * @retval ERROR.ERR_NONE The request is well completed.<BR>
         * ERROR.ERR_FAIL The request is failed to send to ImageViewer.
         */
        public abstract ERROR isRotatable(ref bool is_rotatable);

        /**
         * @brief This method rotates the image being played.
         * The clockwise direction is positive number, and the counterclockwise direction is negative number.
         * Also, the magnitude of rotation(degree) is multiple of 90; 0, 90, 180 or 270.
         * @param degrees the amount of rotation in terms of degrees
         * @retval ERROR.ERR_NONE The request is well completed.<BR>
         * ERROR.ERR_FAIL The request is failed to send to ImageViewer.
         */
        public abstract ERROR rotate(int degrees);
        
        /**
         * @brief This method is used to subscribe as an observer of ImageViewer's state change
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to ImageViewer.
         */
        public abstract ERROR subscribe();

        /**
         * @brief This method unsubscribes the request asking observation of change of ImageViewer's state.
         * @retval ERROR.ERR_NONE The request is well accepted.<BR>
         * ERROR.ERR_FAIL The request is failed to send to ImageViewer.
         */
        public abstract ERROR unsubscribe();

        /**
         * @brief This method returns a PlaylistPlayer Object. Through PlaylistPlayer API's,
         * user can request to play back image slide show.
         * @return The PlaylistPlayer Object
         */
        public abstract PlaylistPlayer getPlaylistPlayer();

        /**
         * @brief This event is raised for the state change observation request established by subscribe().
         * Through this event, the observer will be notified of the changed state actively.
         * This event is also raised for notifying the termination of control right
         * when the monitoring continues for a certain time and connection becomes broken in disconnection scnarios.
         * @see Device::ImageViewer::subscribe(), Device::ImageViewer::unsubscribe()
         */
        public event EventListener DeviceChanged
        {
            // Synchronized on an instance accessor locks this object. Concurrent += and -= calls
            // on the same viewer therefore cannot lose each other's updates.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Combine with a null field returns value itself, so the first handler needs no
                // special case. Adding the same handler twice makes it run twice per event.
                deviceChangedListener = (EventListener)Delegate.Combine(deviceChangedListener, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Remove takes off the last matching entry and returns null once the list is
                // empty. Removing a handler that was never added leaves the field unchanged.
                deviceChangedListener = (EventListener)Delegate.Remove(deviceChangedListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request called show().
         * @see Device::ImageViewer::show(Content content)
         */
        public event ShowResponseListener ShowResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Handlers here receive the Content from the show request along with its ERROR.
                // One handler list serves every show call, so a handler cannot tell which call a
                // response belongs to.
                showResponseListener = (ShowResponseListener)Delegate.Combine(showResponseListener, value);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // This removes one handler without affecting the other handlers on the list.
                showResponseListener = (ShowResponseListener)Delegate.Remove(showResponseListener, value);
            }
        }

        /**
         * @brief This event is raised for giving notice of the response of the request called stop().
         * @see Device::ImageViewer::stop()
         */
        public event ResponseListener StopResponseReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Stop responses carry only an ERROR, so this event gives no content to match
                // against.
                stopResponseListener = (ResponseListener)Delegate.Combine(stopResponseListener, value);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                stopResponseListener = (ResponseListener)Delegate.Remove(stopResponseListener, value);
            }
        }

        /// <summary>
        /// This raises DeviceChanged on the thread of whoever calls it. The handlers run one by one
        /// in the order they were added.
        /// </summary>
        internal void OnDeviceChanged(ImageViewerState state, ERROR err)
        {
            // With no handler attached the event is simply dropped, not queued, so a state change
            // raised before anyone subscribes is lost.
            if (deviceChangedListener != null)
            {
                // If a handler throws, the handlers after it are not run and the exception passes
                // to the caller of this method.
                deviceChangedListener.Invoke(state, err);
            }
        }

        /// <summary>
        /// This passes the Content back to the handlers so they can tie the response to what was
        /// shown.
        /// </summary>
        internal void OnShowResponseReceived(Content content, ERROR err)
        {
            if (showResponseListener != null)
            {
                showResponseListener.Invoke(content, err);
            }
        }

        /// <summary>
        /// This raises StopResponseReceived. When no handler is attached, nothing happens.
        /// </summary>
        internal void OnStopResponseReceived(ERROR err)
        {
            if (stopResponseListener != null)
            {
                stopResponseListener.Invoke(err);
            }
        }
    }
}
