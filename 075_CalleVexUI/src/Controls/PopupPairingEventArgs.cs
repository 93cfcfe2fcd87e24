using System;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Pairing 완료시에 외부로 Connect 완료 정보를 알려주기 위한 EventArgs
    /// </summary>
    public class PopupPairingEventArgs : EventArgs
    {
        /// <summary>
        /// Null until the sender sets it after pairing completes.
        /// </summary>
        public DeviceConnectionForSearch DeviceConnection;

        public PopupPairingEventArgs()
        { }
    }
}
