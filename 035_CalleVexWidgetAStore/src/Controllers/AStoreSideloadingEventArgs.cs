/*
 * Event data for sideloading progress: an integer progress value, a status and an error code. The
 * two-argument constructor sets the error to AStoreSideloadingError.None, so callers only pass an
 * error on failure.
 */
using System;

namespace CalleVex.Widget.AStore.Controllers {
    public class AStoreSideloadingEventArgs : EventArgs {
        public readonly int Progress;
        public readonly AStoreSideloadingStatus Status;
        public readonly AStoreSideloadingError Error;
        public AStoreSideloadingEventArgs(int progress, AStoreSideloadingStatus status) {
            Progress = progress;
            Status = status;
            Error = AStoreSideloadingError.None;
        }
        public AStoreSideloadingEventArgs(int progress, AStoreSideloadingStatus status, AStoreSideloadingError error) {
            Progress = progress;
            Status = status;
            Error = error;
        }
    }
}
