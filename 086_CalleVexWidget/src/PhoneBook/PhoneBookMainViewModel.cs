/*
 * Coordinates two linked phonebook workspaces, one for the device and one for the PC, so that most
 * requests from one tab act on the opposite workspace returned by GetTheOtherOne. The constructor
 * sets the phonebook item language from the registry culture, creates both workspaces and links
 * them to each other. OnWorkspaceRequestAction routes Load, Save and Close requests. While a
 * service is not yet loaded, it parks some of them in RequestedQueue and replays them later.
 * OnWorkSpaceResponse finishes a Save by taking entries from that queue and showing the completion
 * popup. The flag _isCanLoadDeviceData is recomputed on every request and read again when the
 * response arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;

using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

using CalleVex.Widget.PhoneBook.ViewModel;



namespace CalleVex.Widget.PhoneBook
{
    class PhoneBookMainViewModel : PimsMainViewModelBase
    {

        #region [properties]
        /// <summary>
        /// Filter string in the file-dialog form "description|patterns", covering JPG, PNG and BMP
        /// photo files.
        /// </summary>
        public static string SupportPhotoImageFormat = "(*.jpg;*.png;*.bmp) |*.jpg; *.png; *.bmp";

        /// <summary>
        /// True only when the requesting service's state was IsDataLoaded or LoadFileDataSucceeded
        /// at the last request. OnWorkSpaceResponse reads it to decide whether to replay a queued
        /// request.
        /// </summary>
        private bool _isCanLoadDeviceData = false;
        #endregion

        #region [Create]
        public PhoneBookMainViewModel(IPimsWidget pimsWidget, bool isDeviceTabActive)
            : base(pimsWidget)
        {
            Log("");

            // An empty registry culture leaves CurrentLanguage unchanged. Any culture other than
            // the listed Korean, Chinese or English codes maps to Other.
            string language = "";
            if ((language = RegistryManager.LanguageCulture) != string.Empty)
            {
                try
                {
                    if (language == "ko-KR")
                        CalleVex.Common.Data.PhonebookItem.CurrentLanguage = CalleVex.Common.Data.ProgramLanguage.Korean;
                    else if (language == "zh-CN" || language == "zh-TW")
                        CalleVex.Common.Data.PhonebookItem.CurrentLanguage = CalleVex.Common.Data.ProgramLanguage.Chinese;
                    else if (language == "en-US" || language == "en-GB")
                        CalleVex.Common.Data.PhonebookItem.CurrentLanguage = CalleVex.Common.Data.ProgramLanguage.English;
                    else
                        CalleVex.Common.Data.PhonebookItem.CurrentLanguage = CalleVex.Common.Data.ProgramLanguage.Other;
                }
                catch
                {
                    // If the assignment throws, Korean is used as the fallback language.
                    CalleVex.Common.Data.PhonebookItem.CurrentLanguage = CalleVex.Common.Data.ProgramLanguage.Korean;
                }
            }

            // Create Device Workspace
            var workspaceDevice = this.CreateWorkSpaces(Res.CTM_Device, true, true);
            workspaceDevice.IsProgressbarDynamic = true;

            // Create Contents Workspace
            var workspacePC = this.CreateWorkSpaces(Res.SCH_PC, false, false);

            //Tab State 
            if (!isDeviceTabActive)
            {
                Log("isDeviceTabActive == false");

                // The device workspace was already made active when it was created. For a PC
                // start, the active workspace is switched and OnSelectionChanged is raised on it
                // explicitly.
                this.SetActiveWorkspace(workspacePC);
                workspacePC.OnSelectionChanged();

            }
     
            // The workspaces are cross-linked only after both exist, so each one holds the other
            // in _theOther.
            workspaceDevice._theOther = workspacePC;
            workspacePC._theOther = workspaceDevice;
        }

        /// <summary>
        /// Appends a new PhonebookWorkSpaceViewModel to Workspaces in creation order and activates
        /// it when isActive is true. The constructor creates the device workspace first.
        /// </summary>
        public PimsWorkspaceViewModel CreateWorkSpaces(string tabDisplayName, bool isDevice, bool isActive)
        {
            Log("");

            var workspace = new PhonebookWorkSpaceViewModel(_widget, tabDisplayName, isDevice);

            this.Workspaces.Add(workspace);

            if (isActive)
            {
                this.SetActiveWorkspace(workspace);
            }

            return workspace;
        }

        #endregion

        #region [Workspaces]

        /// <param name="sender">PimsWorkSpace</param>
        /// <param name="e">LocalEventArgs</param>
        public override void OnWorkspaceRequestAction(object sender, EventArgs e)
        {
            // The cast throws if e is not a LocalEventArgs. Replayed queue entries pass their
            // stored args back through this method unchanged.
            PimsWorkspaceViewModel.LocalEventArgs args = (PimsWorkspaceViewModel.LocalEventArgs)e;
            var currentService = args.service;

            Log(string.Format("Action({0}/{1})", args.action.ToString(), args.service.DisplayName));

            try
            {
                // Reset on every request. Only the two loaded states set it to true, and an
                // exception while reading State leaves it false.
                _isCanLoadDeviceData = false;
                if (currentService.State == ServiceState.IsDataLoaded || // DeviceDataRequest에서 SimStorage에 대한 Timeout발생으로 LoadData실패시. ="탭에서 명시적으로 '가져오기'를 통해 비동기"            
                    currentService.State == ServiceState.LoadFileDataSucceeded)
                {
                    _isCanLoadDeviceData = true;
                }
            }
            catch
            {
                _isCanLoadDeviceData = false;
            }

            PimsWorkspaceViewModel theOtherOne = GetTheOtherOne(sender as PimsWorkspaceViewModel);

            // A Save that arrives while the service is not loaded and other requests are pending
            // is queued instead of run. It is replayed later, for example when OnWorkSpaceResponse
            // takes it from the queue after a save completes.
            if (_isCanLoadDeviceData == false &&  ( RequestedQueue.Count > 0 && args.action == PimsWorkspaceViewModel.ActionType.Save) )
            {
                RequestedItem requestedItem = new RequestedItem();
                requestedItem.requestArgs = e;
                requestedItem.requestSender = sender;

                RequestedQueue.Enqueue(requestedItem);

                return;

            }

            if (args.action == PimsWorkspaceViewModel.ActionType.Load)
            {
                // Loaded service with nothing pending: the service is handed straight to the
                // opposite workspace.
                if (_isCanLoadDeviceData == true && RequestedQueue.Count == 0)
                {
                    //DataService EventHandler 동작                    
                    theOtherOne.SetService(currentService);
                    return;
                }
                else if (RequestedQueue.Count > 0)
                {
                    // With requests pending, the request taken from the queue is replayed, unless
                    // the opposite workspace's service is in MergeAction. In that case its data is
                    // reloaded instead.
                    if ( theOtherOne.CurrentService != null &&
                        theOtherOne.CurrentService.State != ServiceState.MergeAction)
                    {
                        // Queue에서 마지막에 들어온 Action값으로 조치
                        RequestedItem item = RequestedQueue.Dequeue();
                        // The entry is replayed only if it carries args or a sender; an entry with
                        // both null is dropped.
                        if (item.requestArgs != null || item.requestSender != null)
                        {
                            this.OnWorkspaceRequestAction(item.requestSender, item.requestArgs);
                            return;
                        }
                    }
                    else if (theOtherOne.CurrentService != null)    //다른 보이지 않는 탭이면서 Merge상황에서 탭 선택시
                    {
                        theOtherOne.CurrentService.RequestLoadData();
                        return;
                    }
                }
                else
                {
                    // 하나의 service가 Load된 뒤 다른 service를 load하기 위한 Action
                    RequestedItem item = new RequestedItem();
                    // Nothing is queued and the service is not loaded, so this Load is recorded in
                    // the queue before SetService. The entry stays pending until a later request
                    // or response dequeues it.
                    item.requestArgs = e;
                    item.requestSender = sender;

                    RequestedQueue.Enqueue(item);

                    //DataService Action 동작                    
                    theOtherOne.SetService(currentService);
                    return;
                }
            }
            else if (args.action == PimsWorkspaceViewModel.ActionType.Save)
            {
                // A Save with no opposite workspace is ignored.
                if (theOtherOne == null)
                {
                    return;
                }
                PimsWorkspaceViewModel.Action action = new PimsWorkspaceViewModel.Action();
                action.type = args.action;
                action.data = args.data;
                // The pending Save and its data are stored on the opposite workspace.
                theOtherOne._requestedAction = action;

                // State changes of the current service are delivered to the opposite workspace's
                // handler.
                currentService.OnStateChangedHandler = theOtherOne.OnStateChangedHandler;

                if (theOtherOne.IsDevice)
                {
                    #region []device Save
                    // An uninitialized device service is only asked to load here. The Save remains
                    // stored in _requestedAction on the other workspace.
                    if (currentService.State == ServiceState.ServiceNotInitialized)
                    {
                        currentService.RequestLoadData();
                        return;
                    }
                    else if (currentService.State == ServiceState.MergeAction)
                    {
                        // During a merge, the next queued request is replayed only while this
                        // device connection is still listed in its parent's connection list.
                        // Either way, the Save returns without sending anything.
                        if (RequestedQueue.Count > 0 && currentService.DeviceConnection.Parent.DeviceConnectionList.Contains(currentService.DeviceConnection))
                        {
                            RequestedItem item = RequestedQueue.Dequeue();
                            if (item.requestArgs != null || item.requestSender != null)
                            {
                                this.OnWorkspaceRequestAction(item.requestSender, item.requestArgs);
                            }
                        }
                        return;
                    }
                    int mergedNumber = 0;
                    object srcData = args.data;
                    // The merge runs when the service is loaded or fewer than two requests are
                    // queued. For example, with 3 queued requests and no loaded data, the Save
                    // falls through and sends nothing.
                    if (_isCanLoadDeviceData == true || RequestedQueue.Count < 2)
                    {

                        // The device-side merge input is args.srcData when supplied, otherwise the
                        // service's current items. MergeDatas fills mergedNumber through ref.
                        object itemsFromDevice = (args.srcData == null) ? currentService.GetItems() : args.srcData;

                        object dstData = theOtherOne.MergeDatas(srcData,itemsFromDevice, currentService.PIMSProfile, ref mergedNumber);

                        // A null result means the merge failed, so the pending action is cleared
                        // and nothing is saved.
                        if (dstData == null)
                        {
                            theOtherOne._requestedAction = null;
                            return; // 머지 실패
                        }

                        // IsDataChanged is set for every workspace type except
                        // PIMS_RequireSerialRead.
                        if (theOtherOne.PimsType != ePIMSAppType.PIMS_RequireSerialRead)
                        {
                            theOtherOne.IsDataChanged = true;
                        }

                        // Stored before the save so that OnWorkSpaceResponse can pass it to the
                        // completion popup.
                        currentService.MergedNumber = mergedNumber;
                        currentService.RequestSaveData(dstData);
                        return;
                    } // else로 리턴되는 경우는 Queue에 setService가 Queue에서 꺼내어지는 경우임.
                    #endregion
                }
                else // PC인 경우
                {
                    // The PC target saves args.data as it is, without merging.
                    currentService.RequestSaveData(args.data);
                    return; // Completed에서 SetService처리
                }
            }
            else if (args.action == PimsWorkspaceViewModel.ActionType.Close)
            {
                // Close asks about saving only when the opposite workspace has changes that are
                // not flagged as invalid.
                if (theOtherOne.IsDataChanged && theOtherOne.NotValidDataChange == false)
                {
                    string message;

                    // For a device with a phone number, the label adds the number in parentheses:
                    // DisplayName "Phone" and number "123" give "Phone(123)".
                    string guide = (theOtherOne.IsDevice && theOtherOne.CurrentService.PhoneNumber.Length > 0) ?
                                    string.Format("{0}({1})", theOtherOne.CurrentService.DisplayName, theOtherOne.CurrentService.PhoneNumber) :
                                    theOtherOne.CurrentService.DisplayName;

                    if (theOtherOne.IsDevice == true)
                    {
                        message = string.Format("{0}  {1}", guide, Res.PHB_AskSaveOrNotDataToMobile);
                    }
                    else
                    {
                        message = string.Format("{0}  {1}", guide, Res.PHB_AskSaveOrNotDataToPc);
                    }

                    // Yes applies the pending changes. No falls through and discards them below.
                    MessageBoxResult msgResult = WidgetEventAgent.MessageBoxPopup(_widget.Main, message, Res.PHB_Close, MessageBoxOption.YesNo);

                    if (msgResult == MessageBoxResult.Yes)
                    {
                        PimsWorkspaceViewModel.Action action = new PimsWorkspaceViewModel.Action();
                        action.type = args.action;

                        theOtherOne._requestedAction = action;

                        // ApplyChange runs with a Close action stored on the workspace. Only the
                        // PC default service switches services here; other types return without
                        // switching.
                        theOtherOne.ApplyChange();

                        if (theOtherOne.PimsType == ePIMSAppType.PIMS_DefaultPCService)
                        {
                            //PC파일을 여는 것은 SendData이후에 일어나므로 여기서 서비스 전환처리
                            theOtherOne.CurrentService = args.service;
                        }
                        return;
                    }
                }
                // Reached on No or when nothing changed: the changes are dropped and the opposite
                // workspace takes the requesting service.
                theOtherOne.IsDataChanged = false;
                theOtherOne.CurrentService = args.service; // 상대 탭에 DataLoad. 
            }
        }

        protected override void OnWorkSpaceResponse(object sender, EventArgs e)
        {
            Log("");

            PimsWorkspaceViewModel pimsWorkspace = sender as PimsWorkspaceViewModel;

            PimsWorkspaceViewModel theOther = GetTheOtherOne(pimsWorkspace);

            PimsWorkspaceViewModel.LocalEventArgs args = (PimsWorkspaceViewModel.LocalEventArgs)e;

            // Only Save responses are handled here; every other action goes to the base
            // implementation.
            if (args.action == PimsWorkspaceViewModel.ActionType.Save)
            {
                // If the service was not loaded at request time, a queued request is replayed
                // before the popup is shown.
                if (_isCanLoadDeviceData == false && RequestedQueue.Count > 0)
                {
                    RequestedItem item = RequestedQueue.Dequeue();
                    if (item.requestArgs != null || item.requestSender != null)
                    {
                        this.OnWorkspaceRequestAction(item.requestSender, item.requestArgs);
                    }
                }

                // Device or PC is judged by whether the service has a device connection, not by
                // the workspace's IsDevice flag.
                bool IsDevice = (args.service.DeviceConnection != null) ? true : false;

                string guideMessage = IsDevice ? Res.PHB_GuideText_CompleteSavingPhonebook : Res.PHB_GuideText_CompleteSavingPhonebookToPc;
                string phoneNumber = IsDevice ? args.service.PhoneNumber : "";

                SupportFieldDataItems supportFieldDataItems = new SupportFieldDataItems();
                // Replaces the instance created on the previous line with the result of
                // AnalyzeProfile.
                supportFieldDataItems = SupportFieldDataItems.AnalyzeProfile(args.service.DeviceProfileForApp, null);

                //임시코드 - VCF파일 (PIMS도 비 지원)
                if (!pimsWorkspace.IsDevice && args.service.FileName.ToLower().Contains(".vcf"))
                {
                    // PC-side VCF and CSV files return here with no popup, which also skips the
                    // service disposal and queue cleanup below.
                    return;
                }

                //임시코드 - CSV파일 (PIMS도 비 지원)
                if (!pimsWorkspace.IsDevice && args.service.FileName.ToLower().Contains(".csv"))
                {
                    return;
                }

                // Answering No reattaches the service to this workspace and makes it active. Any
                // other answer disposes a PC service and discards one queued entry.
                if (pimsWorkspace.CompletePopup(ePIMSAppType.PIMS_Phonebook, WorkType.Save,
                                         IsDevice ? SavingTargetType.Device : SavingTargetType.PC, 
                                         guideMessage, args.service.DisplayName, phoneNumber, null, null, true, supportFieldDataItems, args.service.MergedNumber) == ProgressDlgResult.No)
                {
                    pimsWorkspace.SetService(args.service);
                    this.SetActiveWorkspace(pimsWorkspace);
                }
                else
                {
                    // A PC service is disposed and cleared, while device services stay attached.
                    if (!pimsWorkspace.IsDevice)
                    {
                        args.service.Dispose();
                        args.service = null;
                    }

                    //단말일 경우, Merge중 Save때 Queue 처리
                    if (RequestedQueue.Count > 0)
                    {
                        // The discarded entry is not replayed.
                        RequestedQueue.Dequeue();
                    }
                }
            }
            else
            {
                base.OnWorkSpaceResponse(sender, e);
            }

        }

        #endregion
    }
}
