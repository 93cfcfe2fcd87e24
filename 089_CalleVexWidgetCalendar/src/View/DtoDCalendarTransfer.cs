/*
 * Copies calendar items from one connected device to another inside a popup. StartDtoDTransfer
 * must run first: it fills the shared workspace, view and _popup fields, picks the source service
 * and registers AfterServiceStateChanged as the workspace's state callback. Each workspace state
 * change then advances the view's PresentState: Reading moves it to LoadingSrc, then Loaded reads
 * the source items and switches to the destination service. A second Reading moves it to
 * LoadingDst, Loaded merges the items and requests a save, and Saved ends the run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Data;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Common;
using CalleVex.Widget.Calendar.ViewModel;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Widget.Calendar.View;
using CalleVex.UI.Controls.PIMs;

namespace CalleVex.Widget.Calendar.View
{
	public class DtoDCalendarTransfer
	{
		private IPimsWidget _widget;
		private CalendarWorkSpaceViewModel workspace;
		private CalendarDtoDTransferView view;
		private PimsEzStartMessageBoxFrame _popup = null;

		/// <summary>
		/// srcConn.PhoneNumber must be non-null because its Length is read; with a number the label
		/// is "ModelName (PhoneNumber)", otherwise just ModelName.
		/// </summary>
		public void StartDtoDTransfer(IDeviceConnection srcConn,IDeviceConnection dstConn, IPimsWidget widget)
		{
			_widget = widget;
			string modelName = null;
			if (srcConn.PhoneNumber.Length > 0)
			{
                modelName = string.Format("{0} ({1})", srcConn.ModelName, srcConn.PhoneNumber);
			} 
			else 
			{
                modelName = srcConn.ModelName;
			}

			//Source
			workspace = new CalendarWorkSpaceViewModel(_widget, modelName, true);
			// Registered before InitializeManualy and SetService, so state changes raised while
			// loading reach the handler below.
			workspace._afterStateChanged = new PimsWorkspaceViewModel.ServiceLoadedHandler(AfterServiceStateChanged);

			view = new CalendarDtoDTransferView();
			// Kept on the view so the destination service can be found after the source items are
			// read.
			view.dstConnection = dstConn;
			view.DataContext = workspace;
			_widget.Main = view;

			workspace.InitializeManualy();
			// Every non-SIM service on the source connection is passed to SetService with no
			// break, so if several match, the last one is current.
			foreach (IService srcService in workspace.Services)
			{
				if (srcConn.DeviceConnectionID == srcService.DeviceConnectionID
					&& srcService.StorageLocation != StorageLocationType.SIM)
				{
					workspace.SetService(srcService);
				}
			}

			// Static field, so the mode applies to every CalendarWidget, not only this transfer.
			CalendarWidget._mode = ModeType.DtoDTransfer;
			_popup = new PimsEzStartMessageBoxFrame(view, Res.CMN_SEND_TO_OTHER);	// PIMS에서 UI올라오도록 하자.

			view.ParentFrame = _popup;
			_popup.Show();
			WidgetEventAgent.PopupSubFrame(null, _popup, true);
		}

		/// <summary>
		/// Returns true on every path; state changes that match no branch below leave the view
		/// unchanged.
		/// </summary>
		private bool AfterServiceStateChanged()
		{
			// Logging runs inside try/catch, so an exception while building the message is only
			// logged and state handling still proceeds.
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
			catch(Exception e)
			{
                Log(e.ToString());
			}

            if (workspace.EzSaveState == ServiceState.Loaded)						// 단말로 부터 데이터를 나타낸다.
			{
				if (view.PresentState == PresentStateEnum.LoadingSrc)
				{
					view.PresentState = PresentStateEnum.LoadedSrc;

					IService srcDevice = workspace.CurrentService;
					// The items are taken before the source service is disposed, since they are
					// needed for the later merge.
					view.SrcData = workspace.CurrentService.GetItems() as CalendarItems;
					srcDevice.Dispose();

					// Switches to the first service on the destination connection; its own Reading
					// and Loaded states then drive the LoadingDst branch.
					foreach (IService dst in workspace.Services)
					{
						if ( view.dstConnection.DeviceConnectionID == dst.DeviceConnectionID)
						{
							workspace.SetService(dst);
                            view.SetOnNotifyHandler();
							view.InitializeProgressBar();
							break;
						}
					}
				}
				else if (view.PresentState == PresentStateEnum.LoadingDst)
				{
					if (!ReferenceEquals(view, null))
					{
						view.PresentState = PresentStateEnum.LoadedDst;

						CalendarItems dstCalendar = workspace.CurrentService.GetItems() as CalendarItems;
						// Set by MergeDatas through ref; its sign chooses what gets saved.
						int newItemCount = 0;
                        workspace.IsD2dTransfer = true;
                        workspace.D2DUI = _popup;
						CalendarItems dstUpdateData = workspace.MergeDatas(view.SrcData, dstCalendar, view.WorkSpace.CurrentService.PIMSProfile, ref newItemCount) as CalendarItems;
                        if (!ReferenceEquals(dstUpdateData, null))
						{
                            // For example, 3 saves the merged data, -1 saves the unchanged
                            // destination items, and 0 saves nothing but still shows the saved
                            // outcome.
                            if (newItemCount > 0)
							{
								view.InitializeProgressBar();
								workspace.CurrentService.RequestSaveData(dstUpdateData);
								view.PresentState = PresentStateEnum.DoingDst;
							}
							else if (newItemCount != 0)
							{
								view.InitializeProgressBar();
								workspace.CurrentService.RequestSaveData(dstCalendar);
								view.PresentState = PresentStateEnum.DoingDst;
							}
							else
							{
								workspace.EzSaveState = ServiceState.Writing;
								view.PresentState = PresentStateEnum.DoingDst;
								// The Saved transition is queued at ApplicationIdle priority, so
								// it runs after this handler returns and higher-priority
								// dispatcher work is done.
								System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (System.Action)(() =>
								{
									view.PresentState = PresentStateEnum.Saved;
									workspace.EzSaveState = ServiceState.Saved;
									view.SetSaved();
								}));
							}
						}
						else
						{
							// A null merge result detaches the callback before closing, so no
							// later state change reaches the closed popup.
							workspace._afterStateChanged = null;
							_popup.Close();
						}
						
					}
				}
			}
			else if (workspace.EzSaveState == ServiceState.Reading)
			{
				if (!ReferenceEquals(view, null))
				{
                    if ( view.PresentState == PresentStateEnum.initail  ||  view.PresentState == PresentStateEnum.ReadyToGetSrc)
					{
						view.PresentState = PresentStateEnum.LoadingSrc;
					}
					else if (view.PresentState == PresentStateEnum.LoadedSrc)
					{
						view.PresentState = PresentStateEnum.LoadingDst;
					}
				}
			}
			else if (workspace.EzSaveState == ServiceState.Saved)
			{
				if (!ReferenceEquals(view, null))
				{
					if (view.PresentState == PresentStateEnum.DoingDst)
					{
						view.PresentState = PresentStateEnum.Saved;
						view.SetSaved();
					}
				}
			}
			else if (workspace.EzSaveState == ServiceState.Finished)					// User No exist -> Finished.
			{
				// Finished is ignored while the source has just loaded and the destination read is
				// pending; in any other view state it closes the popup.
				if ((!ReferenceEquals(view, null)) && (view.PresentState != PresentStateEnum.LoadedSrc))
				{
					workspace._afterStateChanged = null;
					_popup.Close();
				}
			}
			else if (workspace.EzSaveState == ServiceState.LoadFailed)
			{
				if (!ReferenceEquals(view, null))
				{
					// The failure reason is shown and the callback detached, but the popup stays
					// open.
					view.SetFailUI(workspace.EzStateFailReason);
					workspace._afterStateChanged = null;
				}
			}
			return true;
		}

		public void Log(string msg)
		{
			// Every message goes out at DEBUG level.
			OBRARENLogger.Log(msg, LOG_LEVEL.DEBUG);
		}
	}
}
