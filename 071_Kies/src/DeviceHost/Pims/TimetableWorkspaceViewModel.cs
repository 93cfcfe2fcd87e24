/*
 * Adds timetable handling on top of PimsWorkspaceViewModel: it builds the open and save filters
 * for timetable files, and it creates a local file service for saving through a save dialog that
 * proposes an unused numbered name. Before that service is created, it checks PC storage and
 * applies the dialog's password. Merge turns a source timetable into a change log on the
 * destination that deletes every non-empty destination item, adds every non-empty source item and
 * carries over the source time setting. The state-change handler can show a missing-file message
 * for an open device connection, then always defers to the base handler.
 */
using System;
using System.ComponentModel;
using Kies.Plugin.DeviceHost;
using Kies.Interface.Device;
using Kies.UI;
using Kies.Locale.Resources;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Interface.Framework;
using System.Windows;
using Microsoft.Win32;
using System.IO;
using Kies.UI.Dialogs;

namespace DeviceHost.Pims
{
    public class TimetableWorkspaceViewModel : PimsWorkspaceViewModel
    {


        public TimetableWorkspaceViewModel()
            : base()
        {

        }

        /// <summary>
        /// Passes the timetable profile category and the timetable menu text to the base workspace.
        /// </summary>
        public TimetableWorkspaceViewModel(IDeviceHost deviceHost)
            : base(deviceHost, deviceHost.DeviceHelper, PROFILECATEGORY_DEVICE.PC_TIMETABLE_DATA, Res.MNU_TimeTable, "Test")
        {
        }

        private bool OnAfterStateChanged()
        {
            return true;
        }

        /// <summary>
        /// Returns false if the dialog is not confirmed or no service is created; otherwise keeps
        /// the previous CurrentService in _currentService before switching to the new local file
        /// service.
        /// </summary>
        private bool GetLocalFileService()
        {
            OpenFileDialog openfileDialog = new OpenFileDialog();
            if (true != openfileDialog.ShowDialog(PluginHost as Window))
            {
                return false;
            }

            string sourcePath = openfileDialog.FileName;
            IService localService = _serviceProvider.CreateLocalFileService(this._deviceProfileCategory, sourcePath, true, "");
            if (localService != null)
            {
                _currentService = CurrentService;
                CurrentService = localService;
                return true;
            }
            return false;
        }


        private IService GetLocalService(PROFILECATEGORY_DEVICE category, string filePath, string password)
        {
            IService localService = null;

            FileInfo file = new FileInfo(filePath);
            string ext = file.Extension.ToUpper();
            localService = _serviceProvider.CreateLocalFileService(category, filePath, true, password);

            // Any exception while setting the password is swallowed, so the service (or null) is
            // still returned; with a null service the InputPassword assignment throws and null
            // comes back.
            try
            {
                if (!string.IsNullOrEmpty(password))
                {
                    Password = password;
                    localService.InputPassword = password;
                }
                else
                {
                    password = string.Empty;
                    localService.InputPassword = string.Empty;
                }
            }
            catch
            {
            }
            return localService;
        }

        /// <summary>
        /// Returns a name without folder or extension; the three-digit counter is padded, so with
        /// prefix P and P001.stt, P002.stt already in the folder the loop stops at "P003", and past
        /// 999 the number simply grows to four digits.
        /// </summary>
        private string GetDefaultFileNameOfCurrentService(string folderPath)
        {
            string filePath = "";

            string filePrefix = Res.MNU_TimeTable;
            // Removes CRLF pairs so the menu text yields a single-line file name.
            filePrefix = filePrefix.Replace("\r\n", "");

            int index = 1;
            filePath = string.Format("{0}{1:d3}", filePrefix, index);

            while (File.Exists(folderPath + @"\" + filePath + ".stt"))
            {
                index++;
                filePath = string.Format("{0}{1:d3}", filePrefix, index);
            }

            return filePath;
        }
        /// <summary>
        /// Returns null on cancel or when CheckPCMemory fails; SaveLastLocation runs before the
        /// storage check, so the chosen folder is remembered even when no service is created.
        /// </summary>
        public override IService CreateLocalService(ref object sourceData)
        {
            
            PimsSaveFileDialog sfd = new PimsSaveFileDialog();          

            sfd.Filter = GetFilter(PimsTask.DataProcessFlowEnum.Save);
            sfd.DefaultExt = "STT";
            sfd.InitialDirectory = DefaultPIMSFolderPath;
            sfd.FileName = GetDefaultFileNameOfCurrentService(DefaultPIMSFolderPath);

            // Only Cancel aborts; any other dialog result continues with the chosen file name.
            if (System.Windows.Forms.DialogResult.Cancel == sfd.ShowDialog())
            {
                return null;
            }
            SaveLastLocation(sfd.FileName);
            if (!CheckPCMemory(typeof(TimetableItems), GetDriveName(sfd.FileName), sourceData))
            {
                return null;
            }
            string password = sfd.Password;

            IService dstService = GetLocalService(_deviceProfileCategory, sfd.FileName, password);

            return dstService;
        }
        public override bool ExportToFile()
        {
            return ExportToFile(null, null);
        }

        /// <summary>
        /// Load offers a combined entry plus separate STT, NTF and DIF entries, Save offers only
        /// STT, and any other flow value gives an empty filter.
        /// </summary>
        protected override string GetFilter(PimsTask.DataProcessFlowEnum type)
        {
            string filter = string.Empty;
            if (PimsTask.DataProcessFlowEnum.Load == type)
            {
                filter += string.Format("{0}|*.stt;*.ntf;*.dif;|", Res.MNU_ExtentionTimetableAll);
                filter += string.Format("{0}|*.stt|", Res.MNU_ExtentionTimetableSTT);
                filter += string.Format("{0}|*.ntf|", Res.MNU_ExtentionTimetableNTF);
                filter += string.Format("{0}|*.dif", Res.MNU_ExtentionTimetableDIF);
            }
            else if (PimsTask.DataProcessFlowEnum.Save == type)
            {
                filter += string.Format("{0}|*.stt", Res.MNU_ExtentionTimetableSTT);
            }
            return filter;
        }
        /// <summary>
        /// Both arguments are cast with as, and any existing ChangeLog on the destination is
        /// replaced, so the result describes a full replacement of the destination's contents.
        /// </summary>
        public override object Merge(object srcData, object dstData, object srcservice, object deviceservice, string displayName)
        {
            var srcContents = srcData as TimetableItems;
            var destContents = dstData as TimetableItems;
            destContents.ChangeLog = new TimetableItems.ChangeLogClass();
            foreach (var item in destContents.Items.NonEmptyItems)
            {
                destContents.ChangeLog.Deleted.Add(item);
            }
            foreach (var item in srcContents.Items.NonEmptyItems)
            {
                destContents.ChangeLog.Added.Add(item);
            }
            destContents.ChangeLog.setting = srcContents.TimeSetting;
            // The destination's record ID is written into the carried-over setting so it targets
            // the destination's existing record.
            destContents.ChangeLog.setting.RecoredID = destContents.TimeSetting.RecoredID;

            return destContents;
        }
        public override bool RefreshContent(object data)
        {
            return RefreshContent(data, false);
        }
        /// <summary>
        /// Ignores its arguments and always reports success.
        /// </summary>
        public override bool RefreshContent(object data, bool forceToCreateContentViewModel)

        {            
            return true;
        }
        public override void OnStateChangedHandler(IService service, ServiceState state, EventArgs e)
        {
            ServiceEventArgs args = e as ServiceEventArgs;
            
            // The message appears only for a device workspace whose event carries a NotExistsFile
            // error while the connection is open.
            if (this.IsDevice)
                if (args != null && args.err == SerivceErrorReason.NotExistsFile && service.DeviceConnection.OpenState == OpenState.Open)
                {
                    KiesMessageBox.Show(Res.MSG_NotExistPimFile + " " +
                        string.Format(Res.MSG_ReconnectAfterTimeSetting, CurrentService.DisplayName));
                }
            base.OnStateChangedHandler(service, state, e);
        }
    }
}
