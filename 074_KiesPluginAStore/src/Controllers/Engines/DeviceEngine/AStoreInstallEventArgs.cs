/*
 * Event data for install progress and results: status, error code, progress, two info strings and
 * an optional application model, set only through the constructors, with a matching handler
 * delegate.
 */
using System;
using Kies.MVVM.Simulator;
using Kies.Plugin.AStore.Controllers;
namespace Kies.Plugin.AStore.Controllers.Engines.DeviceEngine
{
    public class AStoreInstallEventArgs: EventArgs
    {
        public AStoreInstallStatus Status { get; private set; }
        public AStoreInstallError Error { get; private set; }
        /// <summary>
        /// Stored as passed; this class applies no range to it.
        /// </summary>
        public int Progress { get; private set; }
        public string szInstallInfo { get; private set; }
        public string szDiffType { get; private set; }
        public ApplicationModel Model { get; private set; }
        /// <summary>
        /// Leaves Model null; handlers must check it before use when this overload was chosen.
        /// </summary>
        public AStoreInstallEventArgs(AStoreInstallStatus status, AStoreInstallError errorCode, int progress, string szInstallInfo, string szDiffType)
        {
            this.Status = status;
            this.Error = errorCode;
            this.Progress = progress;
            this.szInstallInfo = szInstallInfo;
            this.szDiffType = szDiffType;
        }
        /// <summary>
        /// Same as the overload above, but it also records the application the event refers to.
        /// </summary>
        public AStoreInstallEventArgs(AStoreInstallStatus status, AStoreInstallError errorCode, int progress, string szInstallInfo, string szDiffType, ApplicationModel model)
        {
            this.Status = status;
            this.Error = errorCode;
            this.Progress = progress;
            this.szInstallInfo = szInstallInfo;
            this.szDiffType = szDiffType;
            this.Model = model;
        }
    }
    public delegate void AStoreInstallEventHandler(object sender, AStoreInstallEventArgs args);
}
