/*
 * Popup event data that names a product and carries a callback taking a bool and a string. The
 * handler uses the callback to report its choice back to the sender.
 */
using System;

namespace CalleVex.Widget.AStore.Controllers {
    public class AStorePopupKillProcessEventArgs : AStorePopupBaseEventArgs {
        public readonly Action<bool, string> CallbackIsKillToSender;
        public readonly string ProductName;
        public AStorePopupKillProcessEventArgs(AStorePopupIs popupIs, Action<bool, string> callbackIsKillToSender, string productName) : base(popupIs) {
            CallbackIsKillToSender = callbackIsKillToSender;
            ProductName = productName;
        }
    }
}
