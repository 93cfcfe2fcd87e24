/*
 * Carries device identity strings and two callbacks for a store-service exchange. RasingEvent
 * turns an incoming event object into a call to one of the callbacks. Dispose clears the strings
 * and detaches every subscribed handler. ResponseEventArgs and NotifyLoginEventArgs are the event
 * objects RasingEvent recognises.
 */
using System;
using System.Windows;

namespace Kies.Interface.StoreService
{
    public class DeviceRegistryInfo : IDisposable
    {
        public string ServiceTypeValue { get; set; }

        public string DeviceTypeValue { get; set; }

        public string DeviceName { get; set; }

        public string DeviceUID { get; set; }

        public Action<bool> ResponseAction;

        public Action NotifyLoginAction;

        /// <summary>
        /// Dispatches by runtime type. NotifyLoginEventArgs calls NotifyLoginAction, while
        /// ResponseEventArgs or a boxed bool calls ResponseAction with a success flag. Any other
        /// object, including null, is ignored, and an unset callback is skipped.
        /// </summary>
        public void RasingEvent(object obj)
        {
            if(obj is NotifyLoginEventArgs)
            {
                if (NotifyLoginAction != null)
                {
                    NotifyLoginAction();
                }
                return;
            }
            else if(obj is ResponseEventArgs)
            {
                ResponseEventArgs args = (ResponseEventArgs)obj;
                // A null IsSuccess counts as failure, so ResponseEventArgs(null) leads to
                // ResponseAction(false).
                bool success = (args.IsSuccess != null) && (bool)args.IsSuccess;
                if (ResponseAction != null)
                {
                    ResponseAction(success);
                }
            }
            else if(obj is bool)
            {
                bool success = (bool)obj;
                if (ResponseAction != null)
                {
                    ResponseAction(success);
                }
            }
        }

        public void Dispose()
        {
            this.ServiceTypeValue = null;
            this.DeviceTypeValue = null;
            this.DeviceName = null;
            this.DeviceUID = null;

            if(ResponseAction != null)
            {
                // GetInvocationList returns a snapshot, so removing handlers inside the loop is
                // allowed; after the last removal the field becomes null.
                foreach (Action<bool> eachHandler in ResponseAction.GetInvocationList())
                {
                    this.ResponseAction -= eachHandler;
                }
            }

            if (NotifyLoginAction != null)
            {
                foreach (Action eachHandler in NotifyLoginAction.GetInvocationList())
                {
                    this.NotifyLoginAction -= eachHandler;
                }
            }
        }
    }

    public class ResponseEventArgs : EventArgs
    {
        public bool? IsSuccess { get; private set; }
        public ResponseEventArgs(bool? b)
        {
            IsSuccess = b;
        }
    }

    public class NotifyLoginEventArgs : EventArgs
    {

    }
}
