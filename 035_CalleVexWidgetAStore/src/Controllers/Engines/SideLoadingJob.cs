/*
 * Pairs a download status item with the callback to run when its download ends; the engine updates
 * Item's status and then passes the whole job to Callback.
 */
namespace CalleVex.Widget.AStore.Controllers.Engines {
    using System;
    using CalleVex.Widget.AStore.Controllers.Commons;
    using CalleVex.Widget.AStore.Controllers.Utils;
    using CalleVex.Widget.AStore.Models;

    public class SideLoadingJob {
        public DownloadStatusItem Item;
        public readonly Action<SideLoadingJob> Callback;

        public SideLoadingJob(DownloadStatusItem item, Action<SideLoadingJob> callback) {
            this.Item = item;
            this.Callback = callback;
        }
    }
}
