/*
 * Event data for an install step: a status plus an error code, which defaults to
 * AStoreInstallError.None when only a status is given.
 */
using System;

namespace CalleVex.Widget.AStore.Controllers {
    public class AStoreInstallEventArgs : EventArgs {
        public readonly AStoreInstallStatus Status;
        public readonly AStoreInstallError Error;
        public AStoreInstallEventArgs(AStoreInstallStatus status) {
            Status = status;
            Error = AStoreInstallError.None;
        }
        public AStoreInstallEventArgs(AStoreInstallStatus status, AStoreInstallError error) {
            Status = status;
            Error = error;
        }
    }
}
