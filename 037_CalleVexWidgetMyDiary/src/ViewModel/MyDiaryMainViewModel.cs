/*
 * Drives the diary widget's main view: it builds a device workspace and a PC workspace, links each
 * to the other, and reacts to their change and response events. When a workspace reports a
 * finished transfer, OnWorkSpaceResponse packs the success and failure counts per category into a
 * TransferResult. It then chooses a result popup, if any, from whether the service has a device
 * connection and whether the current workspace is the device one. Depending on the popup's answer,
 * it may hand the service to the sending workspace and activate that workspace, or dispose the
 * service. DeleteTempFolder separately clears subdirectories of the Receive and Send folders under
 * the widget data path, deferring the deletion to the UI dispatcher.
 */
using System;
using CalleVex.UI.Common;
using CalleVex.Common.Resources;
using System.IO;
using System.Security.AccessControl;
using System.Diagnostics;
using CalleVex.Common.Interfaces.DeviceDataService;
using System.Windows.Threading;
using CalleVex.Common.Data;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;
using System.Windows;
using System.ComponentModel;

namespace CalleVex.Widget.MyDiary.ViewModel
{
    /// <summary>
    /// CurrentWorkspace event arguments class
    /// </summary>
    public class WorkspaceArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets workspace
        /// </summary>
        /// <value>PimsWorkspaceViewModel instance</value>
        public PimsWorkspaceViewModel Workspace { get; set; }
    }

    /// <summary>
    /// My Diary main ViewModel class
    /// </summary>
    public class MyDiaryMainViewModel : PimsMainViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the MyDiaryMainViewModel class.
        /// </summary>
        /// <param name="pimsWidget">PIMS Widget</param>
        public MyDiaryMainViewModel(IPimsWidget pimsWidget)
            : base(pimsWidget)
        {
            // The device tab is created first and made active, and the PC tab is added inactive.
            // Each workspace is then given the other through _theOther.
            var workspaceForDevice = this.CreateWorkSpaces(Res.CTM_Device, true, true);
            var workspaceForPC = this.CreateWorkSpaces(Res.SCH_PC, false, false);

            workspaceForDevice._theOther = workspaceForPC;
            workspaceForPC._theOther = workspaceForDevice;
        }

        /// <summary>
        /// Delete Temp folder
        /// </summary>
        public void DeleteTempFolder()
        {
            // Both paths sit under MyDiaryWidget._env._widgetDataPath; CheckPath skips a missing
            // folder without error.
            string receivePath = string.Format(@"{0}\Receive", MyDiaryWidget._env._widgetDataPath);
            string sendPath = string.Format(@"{0}\Send", MyDiaryWidget._env._widgetDataPath);
            CheckPath(receivePath);
            CheckPath(sendPath);
        }

        private void CheckPath(string path)
        {
            try
            {
                DirectoryInfo di = null;

                // Nothing happens when the directory does not exist. Otherwise the ReadOnly
                // attribute is cleared first, and the contents are removed only when the
                // directory's access rules are not protected, that is, when it inherits rules from
                // its parent.
                if (Directory.Exists(path))
                {
                    FileAttributes attributes = File.GetAttributes(path);
                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(path, attributes & ~FileAttributes.ReadOnly);
                    }
                    di = new DirectoryInfo(path);
                    DirectorySecurity ds = di.GetAccessControl();
                    if (ds.AreAccessRulesProtected == false)
                    {
                        // The deletion is queued on the application dispatcher, so
                        // DeleteTempFolder returns before any subdirectory is removed, and
                        // exceptions raised there are not caught by the handlers below.
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                        {
                            CheckLocalFolder(path);
                        }));
                    }
                }

            }
            catch (System.UnauthorizedAccessException e)
            {
                // Access errors and any other failure are only written to the trace;
                // DeleteTempFolder gives the caller no result.
                Trace.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        private void CheckLocalFolder(string path)
        {
            // Each subdirectory is deleted recursively in its own try block, so one failure is
            // traced and the rest are still tried; files directly inside path are left in place.
            if (Directory.Exists(path))
            {
                string[] subDirs = Directory.GetDirectories(path);
                foreach (string dir in subDirs)
                {
                    try
                    {
                        Directory.Delete(dir, true);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes each file directly inside path, tracing any that fail, and returns true in every
        /// case.
        /// </summary>
        private bool CheckLocalSubFolder(string path)
        {
            string[] subDirs = Directory.GetFiles(path);
            foreach (string dir in subDirs)
            {
                try
                {
                    File.Delete(dir);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
            }

            return true; ;
        }

        /// <summary>
        /// CreateWorkSpaces
        /// </summary>
        /// <param name="tabDisplayName">Tab display name</param>
        /// <param name="isDevice">Device</param>
        /// <param name="isActive">Active</param>
        /// <returns>PimsWorkspaceViewModel instance</returns>
        public PimsWorkspaceViewModel CreateWorkSpaces(string tabDisplayName, bool isDevice, bool isActive)
        {
            // Sets the main view model's PimsType as well as the new workspace's, so every call
            // leaves both at PIMS_MYDIARY.
            this.PimsType = CalleVex.UI.Dialogs.ePIMSAppType.PIMS_MYDIARY;

            MyDiaryWorkspaceViewModel localworkspace;

            localworkspace = new MyDiaryWorkspaceViewModel(this._widget, tabDisplayName, isDevice)
            {
                PimsType = CalleVex.UI.Dialogs.ePIMSAppType.PIMS_MYDIARY,
            };

            // Every workspace made here reports changes to localworkspace_OnWorkspaceChanged,
            // which expects WorkspaceArgs.
            localworkspace.OnWorkspaceChanged += new EventHandler(localworkspace_OnWorkspaceChanged);

            this.Workspaces.Add(localworkspace);

            // Only a workspace created with isActive true is activated here; in the constructor
            // that is the device one.
            if (isActive)
                SetActiveWorkspace(localworkspace);

            return localworkspace;
        }

        void localworkspace_OnWorkspaceChanged(object sender, EventArgs e)
        {
            // Casts the arguments to WorkspaceArgs and the workspace to MyDiaryWorkspaceViewModel,
            // so any other argument or workspace type throws InvalidCastException. The new current
            // workspace then gets its own current ItemType passed back through ChangeItemType.
            this.CurrentWorkspace = ((WorkspaceArgs)e).Workspace;
            MyDiaryWorkspaceViewModel mws = (MyDiaryWorkspaceViewModel)this.CurrentWorkspace;
            mws.ChangeItemType(mws.ItemType);
        }

        /// <summary>
        /// Event function when OnWorkspaceResponse occured.
        /// </summary>
        /// <param name="sender">object instance</param>
        /// <param name="e">EventArgs instance</param>
        protected override void OnWorkSpaceResponse(object sender, EventArgs e)
        {
            PimsWorkspaceViewModel senderWorkspace = sender as PimsWorkspaceViewModel;
            GetTheOtherOne(senderWorkspace);
            PimsWorkspaceViewModel.LocalEventArgs le = (PimsWorkspaceViewModel.LocalEventArgs)e;

            // Two independent flags steer the branches below: isDeviceWorkspace comes from the
            // current workspace, and isDevice from whether the reporting service has a device
            // connection.
            bool isDeviceWorkspace = this.CurrentWorkspace.IsDevice;
            bool isDevice = le.service.DeviceConnection != null ? true : false;

            string message = string.Empty;
            string phoneNumber = string.Empty;

            ProgressDlgResult popResult = ProgressDlgResult.None;

            // Only TransferDone is handled here; every other action goes straight to the base
            // handler at the end.
            if (le.action == PimsWorkspaceViewModel.ActionType.TransferDone)
            {
                // 동기화 전송 자체에서 문제가 있을 때 결과 팝업창 뜨지 않게
                if (le.serviceResponse == ServiceResponseType.NothingSended)
                {
                    // The event is passed to the base handler, and none of the result handling
                    // below runs.
                    base.OnWorkSpaceResponse(sender, e);
                    return;
                }

                // le.service.DiaryResult must be a DiarySavedEventArgs; its Today, Diary, Anylog
                // and Mission counts fill the TransferResult.
                DiarySavedEventArgs result = (DiarySavedEventArgs)le.service.DiaryResult;

                // The response type starts as Completed, and each branch that shows a
                // ResultWindowView sets its own response type before showing it.
                TransferResult transferData = new TransferResult(ServiceResponseType.Completed
                                                                , result.Today.Success
                                                                , result.Today.Failed
                                                                , result.Diary.Success
                                                                , result.Diary.Failed
                                                                , result.Anylog.Success
                                                                , result.Anylog.Failed
                                                                ,result.Mission.Success
                                                                ,result.Mission.Failed);

                transferData.IsDevice = isDevice;
                transferData.IsDeviceWorkspace = isDeviceWorkspace;
                // Without a device connection, the model name and phone number are empty strings.
                transferData.ModelName = isDevice ? le.service.DeviceConnection.ModelName : "";
                transferData.PhoneNumber = isDevice ? le.service.DeviceConnection.PhoneNumber : "";

                if (le.serviceResponse == ServiceResponseType.Completed)
                {
                    // With a device connection the message is a single resource; otherwise two
                    // resources are joined by a CRLF line break.
                    message = isDevice ? Res.MYD_Transfer_Result_Complete : string.Format("{0}\r\n{1}", Res.CMN_TransferDlg_MyDiary_PC_Transferring_Completed, Res.CMN_Result_Confirm);

                    phoneNumber = isDevice ? le.service.PhoneNumber : "";

                    if (isDevice)
                    {
                        //디바이스- 워크 스페이스의 래파지터리로 옮겨오기 때문에 필요없음
                        if (isDeviceWorkspace) return;
                    }

                    // A device service on the PC workspace gets its result shown in a
                    // ResultWindowView inside a MessageBoxFrame, and the view's BoxResult decides
                    // what happens to the service.
                    if (isDevice && !isDeviceWorkspace)
                    {
                        transferData.Message = Res.MYD_Transfer_Result_Complete;
                        transferData.ResponseType = ServiceResponseType.Completed;

                        ResultWindowView resultView = new ResultWindowView(transferData);
                        MessageBoxFrame subFrame = new MessageBoxFrame(resultView, "");
                        resultView.subFrame = subFrame;
                        resultView.Result = transferData;

                        WidgetEventAgent.PopupSubFrame(MyDiaryWidget.GetMainView(), subFrame);
                        popResult = resultView.BoxResult;
                    }
                    else if (!isDevice && isDeviceWorkspace)
                    {
                        // A service without a device on the device workspace: isDevice is false
                        // here, so the target passed is always SavingTargetType.ToComputer.
                        popResult = senderWorkspace.CompletePopup(ePIMSAppType.PIMS_MYDIARY, WorkType.TransferCompleted,
                                    isDevice ? SavingTargetType.ToDevice : SavingTargetType.ToComputer,
                                    message, le.service.DisplayName, phoneNumber,
                                    null, null, true, null, le.service.MergedNumber);
                    }
                    else
                    {
                        // With neither a device service nor the device workspace, no popup is
                        // shown and the base handler takes the event.
                        base.OnWorkSpaceResponse(sender, e);
                        return;
                    }

                    // CheckResult hands the service to the sending workspace and activates it. Any
                    // other answer disposes the service and clears le.service, but only when the
                    // sending workspace is not a device workspace.
                    if (popResult == ProgressDlgResult.CheckResult)
                    {
                        senderWorkspace.SetService(le.service);

                        this.SetActiveWorkspace(sender as PimsWorkspaceViewModel);
                    }
                    else
                    {
                        if (!senderWorkspace.IsDevice) ((IDisposable)le.service).Dispose();

                        if(!senderWorkspace.IsDevice) le.service = null;
                    }
                }
                else if (le.serviceResponse == ServiceResponseType.CanceldUnderStorageAmount)
                {
                    // Low storage is reported only for a device connection; without one, nothing
                    // is shown and the service is kept as it is.
                    if (isDevice)
                    {
                        // le.data must be a MyDiaryData here; its TargetMemory selects the
                        // internal or external memory resource passed to the format call.
                        MyDiaryData data = (MyDiaryData)le.data;
                        transferData.Message = string.Format("{0}"
                                                            , Res.MYD_DontSend_Not_Enough_Memory
                                                            , data.TargetMemory == MemoryType.InternalMemory ? Res.DLS_INTERNAL_MEMORY : Res.DLS_EXTERNAL_MEMORY);
                        transferData.ResponseType = ServiceResponseType.CanceldUnderStorageAmount;

                        ResultWindowView resultView = new ResultWindowView(transferData);
                        MessageBoxFrame subFrame = new MessageBoxFrame(resultView, "");
                        resultView.subFrame = subFrame;
                        resultView.Result = transferData;

                        WidgetEventAgent.PopupSubFrame(MyDiaryWidget.GetMainView(), subFrame);
                        popResult = resultView.BoxResult;

                        // Unlike the completed case, an answer other than CheckResult leaves the
                        // service undisposed.
                        if (popResult == ProgressDlgResult.CheckResult)
                        {
                            senderWorkspace.SetService(le.service);

                            this.SetActiveWorkspace(sender as PimsWorkspaceViewModel);
                        }
                    }
                }
                else if (le.serviceResponse == ServiceResponseType.CanceldByUser)
                {
                    if (!isDevice)
                    {
                        // Without a device, the cancellation is reported in a plain message box
                        // that names the service.
                        WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.SCH_CanceledSaving, le.service.DisplayName);

                        // The service counts as in use if the same reference appears in the
                        // sending workspace's Services; only an unused one is disposed and
                        // cleared.
                        bool isUsed = false;
                        foreach (IService service in senderWorkspace.Services)
                        {
                            if (service == le.service)
                            {
                                isUsed = true;
                                break;
                            }
                        }

                        if (!isUsed)
                        {
                            //다른 서비스에서 서비스가 사용되고 있는지 확인 후 삭제.(linked의 서비스가 같을 수 있음)
                            ((IDisposable)le.service).Dispose();
                            le.service = null;
                        }

                    }
                    else
                    {
                        MyDiaryData data = (MyDiaryData)le.data;
                        //사용자에게 몇 개 저장되었는지 보여주기
                        transferData.TodaySended = result.Today.Success;
                        transferData.DiarySended = result.Diary.Success;
                        transferData.AnylogSended = result.Anylog.Success;
                        // The message depends on whether the current workspace is the device one.
                        transferData.Message = isDeviceWorkspace ? Res.MYD_SaveToDeviceCanceled : Res.MYD_TrasferfingCanceled;
                        transferData.ResponseType = ServiceResponseType.CanceldByUser;

                        ResultWindowView resultView = new ResultWindowView(transferData);
                        MessageBoxFrame subFrame = new MessageBoxFrame(resultView, "");
                        resultView.subFrame = subFrame;
                        resultView.Result = transferData;

                        WidgetEventAgent.PopupSubFrame(MyDiaryWidget.GetMainView(), subFrame);
                        popResult = resultView.BoxResult;

                        // As in the completed case, CheckResult hands the service to the sending
                        // workspace; otherwise it is disposed only for a sending workspace that is
                        // not a device workspace.
                        if (popResult == ProgressDlgResult.CheckResult)
                        {
                            senderWorkspace.SetService(le.service);

                            this.SetActiveWorkspace(sender as PimsWorkspaceViewModel);
                        }
                        else
                        {
                            if (!senderWorkspace.IsDevice)
                            {
                                ((IDisposable)le.service).Dispose();
                                le.service = null;
                            } 
                        }
                    }
                }
            }
            else
            {
                base.OnWorkSpaceResponse(sender, e);
            }
        }
    }
}
