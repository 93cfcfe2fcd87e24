/*
 * Runs a phone-book copy from one connected device to another inside a popup. StartDtoDTransfer
 * builds a workspace view model, binds it to a PhonebookDtoDTransferView, selects the source
 * device's service and shows the popup. From then on the view model calls AfterServiceStateChanged
 * on state changes. That method reads the service state together with the view's PresentState and
 * advances through the steps: load the source, switch to the target service, load it, merge the
 * source data into it, save, and finish. StartDtoDTransfer sets the workspace, view and popup
 * fields that the callback shares, so it must run first.
 */
using System;
using System.Windows;
using CalleVex.UI.Common;
using CalleVex.Widget.PhoneBook.ViewModel;
using CalleVex.Widget.PhoneBook.View;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.Common.Util;
using CalleVex.UI.Controls.PIMs;
using CalleVex.Common.Data;
using System.Windows.Threading;

namespace CalleVex.Widget.PhoneBook.View {
    public class DtoDTransfer {

        IPimsWidget _widget;
        PhonebookWorkSpaceViewModel workspace;
        PhonebookDtoDTransferView view;
        /// <summary>
        /// Frame hosting the view. The callback closes it on cancel or when the merge returns null,
        /// and hands it to the view model for the merge.
        /// </summary>
        PimsEzStartMessageBoxFrame _popup;



         public void StartDtoDTransfer(IDeviceConnection srcConn, IDeviceConnection dstConn, IPimsWidget widget)
        {
            _widget = widget;
            string displayName = null;
            // A source with a phone number is labelled "Model (number)"; for example model "X1"
            // and number "0101" give "X1 (0101)". An empty number leaves just the model name.
            if (srcConn.PhoneNumber.Length > 0)
            {
                displayName = string.Format("{0} ({1})", srcConn.ModelName, srcConn.PhoneNumber);
            }
            else
            {
                displayName = srcConn.ModelName;
            }



            WidgetEventArgs args = new WidgetEventArgs();
            args.Destination = WidgetEventDestination.WIDGETIM;
            args.EventName = WidgetEventName.SRC_AS_DST_OTHER_ORIGINALMESSENGER;
            WidgetEventAgent.CallEvent(this, args);
                        
            workspace = new PhonebookWorkSpaceViewModel(_widget, displayName,true);

            // The callback is hooked before InitializeManualy and SetService run, so state changes
            // after this point reach it.
            workspace._afterStateChanged = AfterServiceStateChanged;

            view = new PhonebookDtoDTransferView();
            view.dstConnection = dstConn;
            view.DataContext = workspace;

            // The transfer view becomes the widget's main content as well as the popup's content.
            _widget.Main = view;

            workspace.InitializeManualy();

            // Picks the source connection's service and skips WINDOWS_MOBILE storage. The loop
            // does not stop at a match, so if several qualify, the last one stays selected.
            foreach (IService service in workspace.Services)
            {
                if (srcConn.DeviceConnectionID == service.DeviceConnectionID)
                {
                    if (service.StorageLocation != StorageLocationType.WINDOWS_MOBILE) // WINDOWS_MOBILE 백업 디바이스는 제하고....
                    {
                        workspace.SetService(service);
                    }
                }
            }
            // Static mode flag on the widget; the view's DisposeWorkSpace resets it to None when
            // the popup closes.
            PhoneBookWidget._mode = ModeType.DtoDTransfer;

            _popup = new PimsEzStartMessageBoxFrame(view, Res.CMN_SEND_TO_OTHER);

            // The view needs its frame before it loads, because its Loaded handler subscribes to
            // ParentFrame.Closed and its buttons close through it.
            view.ParentFrame = _popup;
            _popup.Show();
            WidgetEventAgent.PopupSubFrame(null, _popup,true);
        }


        /// <summary>
        /// State-change callback that always returns true. Each branch is keyed on the service
        /// state plus the view's current step, so the same service state, such as LOADING, means
        /// different things at different steps.
        /// </summary>
        private bool AfterServiceStateChanged()
        {
            // Exceptions thrown while building the log text are caught and logged, so they do not
            // stop the state handling below.
            try
            {
                if (workspace != null && workspace.CurrentService != null)
                {
                    Log("AfterServiceStateChanged " + workspace.CurrentService.ModelName);
                }
                else
                {
                    Log("AfterServiceStateChanged " + workspace.ToString());
                }
            }
            catch (Exception ex)
            {
                Log(ex.ToString());
            }

            if (workspace.EzSaveState == ServiceState.LOADED)
            {
                // Source loaded and confirmed: keep its data, release its service and switch the
                // workspace to the target connection's service. Progress notifications are then
                // re-registered and the bar is reset to 0%.
                if (view.PresentState == PresentStateEnum.CONFIRM_SOURCE_AS_TARGET)
                {
                    view.PresentState = PresentStateEnum.LOAD_SOURCE_AS_TARGET;

                    IService srcService = workspace.CurrentService;
                    // The source items are read before the service is disposed on the next line.
                    view.SrcData = workspace.CurrentService.GetItems() as PhoneBookData;
                    srcService.Dispose();

                    foreach (IService service in workspace.Services)
                    {
                        if (view.dstConnection.DeviceConnectionID == service.DeviceConnectionID)
                        {
                            if (service.StorageLocation != StorageLocationType.WINDOWS_MOBILE) // WINDOWS_MOBILE 백업 디바이스는 제하고....
                            {
                                workspace.SetService(service);
                                view.SetOnNotifyHandler();
                                view.InitializeProgressBar();
                                // Unlike the loop in StartDtoDTransfer, this one stops at the
                                // first matching service that is not WINDOWS_MOBILE.
                                break;
                            }
                        }
                    }
                }
                else if (view.PresentState == PresentStateEnum.SAVED_SOURCE_AS_TARGET)
                {
                    if (view != null)
                    {
                        view.PresentState = PresentStateEnum.MERGE_SOURCE_AS_TARGET;
                        PhoneBookData tgtData = workspace.CurrentService.GetItems() as PhoneBookData;

                        int saveCount = 0;
                        // Merge settings are created with name and phone on and email off when
                        // none exist yet.
                        if (PhoneBookMainWindow._info == null)
                        {
                            PhoneBookMainWindow._info = new SettingInfo();
                            PhoneBookMainWindow._info.Name = true;
                            PhoneBookMainWindow._info.Tel = true;
                            PhoneBookMainWindow._info.Email = false;
                        }

                        workspace.IsD2dTransfer = true;
                        workspace.D2DUI = _popup;

                        // MergeDatas fills saveCount. A null result ends the transfer: the
                        // callback is detached and the popup closed.
                        if (workspace.MergeDatas(view.SrcData, tgtData, workspace.CurrentService.PIMSProfile, ref saveCount) != null)
                        {
                            // A non-zero count resets the bar and requests a save of the merged
                            // target data. A zero count makes no save request; SAVED is set and
                            // the DONE step is queued at ApplicationIdle, so the view shows SAVING
                            // first and then DONE with a full bar, as after a real save.
                            if (saveCount != 0)
                            {
                                view.InitializeProgressBar();
                                workspace.CurrentService.RequestSaveData(tgtData);
                                view.PresentState = PresentStateEnum.SAVING_SOURCE_AS_TARGET;
                            }
                            else
                            {
                                workspace.EzSaveState = ServiceState.SAVED;
                                view.PresentState = PresentStateEnum.SAVING_SOURCE_AS_TARGET;
                                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(delegate()
                                    {
                                        view.PresentState = PresentStateEnum.DONE;
                                        workspace.EzSaveState = ServiceState.SAVED_RESULT;
                                        view.SetSaved();
                                    }));
                            }


                        }
                        else
                        {
                            workspace._afterStateChanged = null;
                            _popup.Close();
                        }
                    }
                }

            }
            else if (workspace.EzSaveState == ServiceState.LOADING)
            {            

                if (view != null)
                {
                    if (view.PresentState == PresentStateEnum.INIT || view.PresentState == PresentStateEnum.LOADING)
                    {
                        view.PresentState = PresentStateEnum.CONFIRM_SOURCE_AS_TARGET;
                    }
                    else if (view.PresentState == PresentStateEnum.LOAD_SOURCE_AS_TARGET)
                    {
                        view.PresentState = PresentStateEnum.SAVED_SOURCE_AS_TARGET;
                    }
                }

            }
            else if (workspace.EzSaveState == ServiceState.SAVED_RESULT)
            {
                if (view != null)
                {
                    if (view.PresentState == PresentStateEnum.SAVING_SOURCE_AS_TARGET)
                    {
                        view.PresentState = PresentStateEnum.DONE;
                        view.SetSaved();

                    }
                }

            }
            else if (workspace.EzSaveState == ServiceState.CANCELING)
            {
                if (view != null)
                {
                    if (view.PresentState != PresentStateEnum.LOAD_SOURCE_AS_TARGET)
                    {
                        workspace._afterStateChanged = null;

                        _popup.Close();

                    }
                }
            }
            else if (workspace.EzSaveState == ServiceState.FAIL)
            {
                if (view != null)
                {
                    view.SetFailUI(workspace.EzStateFailReason);
                    workspace._afterStateChanged = null;
                }

            }

            return true;
        }





        /// <summary>
        /// Forwards to the shared logger with a fixed second argument.
        /// </summary>
        public void Log(string msg)
        {

            OBRARENLogger.Log(msg, 3);
        }

        /// <summary>
        /// Applies the same completion steps as the deferred callback in the zero-count branch:
        /// DONE, SAVED_RESULT and a full bar.
        /// </summary>
        private void dd() 
        {
            view.PresentState = PresentStateEnum.DONE;
            workspace.EzSaveState = ServiceState.SAVED_RESULT;
            view.SetSaved();
        }

    }
}
