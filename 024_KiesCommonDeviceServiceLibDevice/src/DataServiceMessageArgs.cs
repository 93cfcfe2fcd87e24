/*
 * Carries an engine action response as WPF routed event data; the poped and isOverflown values are
 * passed through unchanged.
 */
using DeviceDataServiceLib;
using System.Windows;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class DataServiceMessageArgs : RoutedEventArgs
    {
        public int poped = 0;
        public int isOverflown = 0;
        public tagACTION_RESPONSE action;
        public bool isSuccessed;
        public uint errorCode;

        public DataServiceMessageArgs(RoutedEvent routedEvent, int poped, int isOverflown,  tagACTION_RESPONSE action)
            : this(routedEvent, poped, isOverflown,  action, 0)
        {
        }

        /// <summary>
        /// isSuccessed is derived once, as errorCode == 0. The four-argument constructor passes 0,
        /// so its events are always marked successful.
        /// </summary>
        public DataServiceMessageArgs(RoutedEvent routedEvent, int poped, int isOverflown,
                                      tagACTION_RESPONSE action, uint errorCode)
            : base(routedEvent)
        {
            this.poped = poped;
            this.isOverflown = isOverflown;
            this.action = action;
            this.errorCode = errorCode;
            isSuccessed = (errorCode == 0);
        }
    }
}
