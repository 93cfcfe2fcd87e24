/*
 * Declares nested types used by DeviceHelper for device transfers, plus a two-phase counter that
 * starts update transfers once every expected event has arrived. mc counts incoming job events;
 * when the count matches targetFiles.Length, it resets the counter and starts one transfer job per
 * file pair. Each of those jobs reports to OnUpdateJobEnd, which counts again and, once all of
 * them have ended, shows a licence message for two particular result codes.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using System.Xml.Serialization;
using System.IO.Packaging;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Common.DeviceServiceLib.FileService;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using Kies.Interface.Util;
using Kies.Interface.Framework;
using Kies.UI;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using ProgressBar = System.Windows.Controls.ProgressBar;
using Kies.Common.DeviceServiceLib.Interface;
using System.IO.IsolatedStorage;
using Kies.Interface.Multimedia;
using System.Windows.Interop;
using Res = Kies.Locale.Resources.Res;
using System.Management;
using System.ServiceProcess;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Net.NetworkInformation;
using System.Timers;

namespace Kies.Common.DeviceService
{
    public partial class DeviceHelper : IDeviceHelper
    {
        private sealed partial class ax
        {
            /// <summary>
            /// nCount is shared with OnUpdateJobEnd and must reach targetFiles.Length before any
            /// job starts. For example, with three target files, the third call starts all three
            /// jobs.
            /// </summary>
            public void mc(object obj, JobEventArgs e)
            {
                nCount++;
                if (nCount == targetFiles.Length)
                {
                    // Resetting before the jobs begin lets OnUpdateJobEnd count job ends from
                    // zero. Without it, the first end would push the count past the target, so the
                    // check would never match.
                    nCount = 0;
                    // sourceFiles and targetFiles are read at the same index, so sourceFiles needs
                    // at least as many entries as targetFiles.
                    for (int i = 0; i < targetFiles.Length; i++)
                    {
                        IFileJob_ job = new FileJob_();
                        mb.ma.FileService.TransferToDevice(sourceFiles[i], targetFiles[i], ref job);
                        job.OldCurrent = 0d;
                        job.SourcePath = mb.desPath;
                        job.TargetPath = mb.orgPath;
                        job.IsUploadJob = false;
                        ((IDeviceJob)job).JobTitle = "NED_UPDATE";
                        ((IDeviceJob)job).JobEnd += OnUpdateJobEnd;
                        ((IDeviceJob)job).Begin();
                    }
                }
            }

            public void OnUpdateJobEnd(object sender, JobEventArgs e)
            {
                nCount++;
                if (nCount == targetFiles.Length)
                {
                    // Only the end of the last job is checked. Only the result values -2000 and
                    // -1997 produce a message; any other non-zero value passes without one.
                    if (result != 0)
                    {
                        if (result == -2000 || result == -1997)
                        {
                            string message = string.Format("{0}\r\n{1}", Res.MSG_NetSyncLicence1, Res.MSG_NetSyncLicence2);
                            KiesMessageBox.Show(message, mb.con.Parent.DisplayName, MessageBoxButton.OK);
                        }
                    }
                }
            }
        }

        public enum DeviceToDeviceMsgType
        {
            Transfer = 0,
            Canceled = 1,
            Completed = 2
        }

        private enum FileSizeUnit : byte
        {
            B, KB, MB, GB, TB, PB, EB, ZB, YB
        }

        private struct TransferDeviceToDeviceInfo
        {
            public IDeviceConnectionInfo conSrc;
            public string[] sourcePath;
            public IDeviceConnectionInfo conDst;
            public ExecCallback callback;
            public bool useTaskProvider;
            public bool IsShowFailMsgBox;
        }
    }
}
