/*
 * Event data for installing a package from a local file: the package's full path, status, error
 * code, a type string and an optional application model, all set only through the constructors.
 */
using System;
using Kies.MVVM.Simulator;
using Kies.Plugin.AStore.Controllers;
namespace Kies.Plugin.AStore.Controllers.Engines.DeviceEngine
{
    public class AStoreSideloadingEventArgs : EventArgs
    {
        public string szFullPath { get; private set; }
        public AStoreInstallStatus Status { get; private set; }
        public AStoreInstallError Error { get; private set; }
        public string szDiffType { get; private set; }
        public ApplicationModel Model { get; private set; }
        /// <summary>
        /// Leaves Model null, so handlers must allow for events that carry no application.
        /// </summary>
        public AStoreSideloadingEventArgs(AStoreInstallStatus status, string szFullPath, AStoreInstallError errorCode, string szDiffType)
        {
            this.Status = status;
            this.Error = errorCode;
            this.szFullPath = szFullPath;
            this.szDiffType = szDiffType;
        }
        /// <summary>
        /// Same as the overload above, and it also records the related application model.
        /// </summary>
        public AStoreSideloadingEventArgs(AStoreInstallStatus status, string szFullPath, AStoreInstallError errorCode, string szDiffType, ApplicationModel model)
        {
            this.Status = status;
            this.Error = errorCode;
            this.szFullPath = szFullPath;
            this.szDiffType = szDiffType;
            this.Model = model;
        }
    }
    public delegate void AStoreSideloadingEventHandler(object sender, AStoreSideloadingEventArgs args);
}
