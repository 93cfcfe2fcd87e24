/*
 * Controls DLNA client work through a lazily created singleton that owns one DAPI instance. It
 * rebuilds the media-server list from DAPI_GET_DMS_LIST and routes native events through
 * DmcEventCallback to IDmcMsgExe handlers. It drives renderers with play, resume, stop and seek
 * calls and mirrors the results into the DMR and DMS view-model lists. Changes to bound lists and
 * notice controls are sent to the UI thread with synchronous Dispatcher.Invoke. Browsing pages
 * through a container in batches and keeps either containers or a chosen kind. Most failures are
 * logged rather than thrown.
 */
using System;
using System.Collections;
using System.Text;
using System.Net.NetworkInformation;
using System.Windows.Input;
using System.Windows;
using System.Windows.Threading;
using System.Net.Sockets;
using System.IO;

using CalleVex.Widget.DLNA.DMC;
using System.Windows.Controls;
using CalleVex.Widget.DLNA.ViewModels;
using CalleVex.Widget.DLNA.Util;

namespace CalleVex.Widget.DLNA
{
	public class DmcManager
	{
		#region PublicMembers
		/// <summary>
		/// Held in a static field, so the delegate wrapping DmcEventCallback stays referenced for
		/// the lifetime of the type.
		/// </summary>
		public static dapi_callback_t callbackDmcEvent = new dapi_callback_t(DmcEventCallback);
		#endregion

		#region PrivateMembers

		private static DmcManager instance = null;
		private DAPI dapi = new DAPI();

		/// <summary>
		/// PlayToDMR sets _playUdn, _playDmsUdn and _playObjectId just before it stops a busy
		/// renderer and resets them to empty when the play attempt ends. The matching getters are
		/// non-empty only during that window.
		/// </summary>
		private string _playUdn = "";
		private string _playDmsUdn = "";
		private string _playObjectId = "";
		#endregion

		#region Instance/Singleton related members
		public static DmcManager Instance
		{
			get
			{
				// The lock makes concurrent first calls agree on one instance; every later call
				// still takes the lock.
				lock (typeof (DmcManager))
				{
					if (instance == null)
					{
						instance = new DmcManager();
					}
					return instance;
				}
			}
		}
		#endregion

		/// <summary>
		/// Hands out the same DAPI object this class uses, so other classes call through it too.
		/// </summary>
		public DAPI getDAPI()
		{
			return dapi;
		}

		public string PlayUdn { get { return _playUdn; } }
		public string PlayDmsUdn { get { return _playDmsUdn; } }
		public string PlayObjectID { get { return _playObjectId; } }

		/*************************************************************/
		/// DAPI Handlers
		public void CMD_HANDLER_DLNA_DAPI_GET_DMS_LIST(object sender, ExecutedRoutedEventArgs e)
		{
			// Command handler that ignores sender and arguments and runs the full rebuild.
			getDmsList();
		}

		/// <summary>
		/// DMS로 자처된 Widget이 Device List안에 있는지 확인
		/// </summary>
		/// <returns></returns>
		public bool IsDmsServer()
		{
			Global.DebugLog("DmcManager.IsDmsServer(ENTER) : " + ViewModels.DMSViewModel.Instance.DmsServer.UDN);
			DEVICE_ARG_T[] devs = new DEVICE_ARG_T[30];
			int size;
			dapi_err_code retVal = dapi.DAPI_GET_DMS_LIST(0, out size, ref devs);
			bool IsDms = false;
			// Only the first size entries of the 30-slot array are read.
			for (int i = 0; i < size; i++)
			{
				char[] charsToTrim = { '\0' };
				DeviceInformation deviceInfo = new DeviceInformation();
				// Names and UDNs arrive as byte arrays. After UTF-8 decoding, leading and trailing
				// NUL characters are trimmed so the UDN can compare equal to stored strings.
				deviceInfo.DeviceName = Encoding.UTF8.GetString(devs[i].deviceName).Trim(charsToTrim);
				deviceInfo.UDN = Encoding.UTF8.GetString(devs[i].UDN).Trim(charsToTrim);
				Global.DebugLog("DmcManager.IsDmsServer() : DeviceName : " + deviceInfo.DeviceName);
				// With no configured DmsServer UDN nothing matches and false is returned. Each
				// match is appended to DMS_LIST in the Loaded state.
				if (ViewModels.DMSViewModel.Instance.DmsServer.UDN != null)
				{
					if (deviceInfo.UDN.Equals(ViewModels.DMSViewModel.Instance.DmsServer.UDN))
					{
						IsDms = true;
						ViewModels.DMSElement dmselement = new ViewModels.DMSElement();
						dmselement.NAME = deviceInfo.DeviceName;
						dmselement.UDN = deviceInfo.UDN;
						dmselement.State = DMSElement.DMSState.DMSState_Loaded;
						ViewModels.DMSListViewModel.Instance.DMS_LIST.Add(dmselement);
						Global.DebugLog("DmcManager.IsDmsServer() : Find Device ----------------------*");
					}
				}
			}
			Global.DebugLog("DmcManager.IsDmsServer(EXIT) : " + IsDms);
			return IsDms;
		}

		/// <summary>
		/// DLNA 서버를 찾아서 DMS 프로퍼티에 보여준다.
		/// </summary>
		public void getDmsList()
		{
			try
			{
				Global.DebugLog("getDmsList(ENTER)");
				DEVICE_ARG_T[] devs = new DEVICE_ARG_T[30];
				int size;
				dapi_err_code retVal = dapi.DAPI_GET_DMS_LIST(0, out size, ref devs);
				
				// Each existing element's MEDIA collection is emptied before the list itself is
				// cleared, so the rebuild starts from nothing.
				foreach (ViewModels.DMSElement DevElement in ViewModels.DMSListViewModel.Instance.DMS_LIST)
				{
					DMSElement element = DevElement;
					element.MEDIA.Clear();
				}

				ViewModels.DMSListViewModel.Instance.DMS_LIST.Clear();
				for (int i = 0; i < size; i++)
				{
					char[] charsToTrim = { '\0' };


					DeviceInformation deviceInfo = new DeviceInformation();
					deviceInfo.DeviceName = Encoding.UTF8.GetString(devs[i].deviceName).Trim(charsToTrim);
					deviceInfo.UDN = Encoding.UTF8.GetString(devs[i].UDN).Trim(charsToTrim);

					ViewModels.DMSElement element = new ViewModels.DMSElement();

					element.NAME = deviceInfo.DeviceName;
					element.UDN = deviceInfo.UDN;

					element.DeviceIconUri = GetDeviceIconUri(element.UDN);
				 
					
					// The server matching this app's own DmsServer UDN goes into MyDMS, not into
					// the list.
					if (!string.IsNullOrEmpty(ViewModels.DMSViewModel.Instance.DmsServer.UDN) &&
						ViewModels.DMSViewModel.Instance.DmsServer.UDN.Equals(element.UDN))
					{
						Global.DebugLog("MyDMS is not added");
						ViewModels.DMSListViewModel.Instance.MyDMS = element;
					}
					else
					{
						lock (ViewModels.DMSListViewModel.Instance.DMS_LIST)
						{
							foreach (ViewModels.DMSElement DevElement in ViewModels.DMSListViewModel.Instance.DMS_LIST)
							{
								if (element.UDN == DevElement.UDN)
								{
									return;
								}
							}

							// Invoke runs the delegate on the UI thread and blocks until it
							// finishes, since notice controls and the bound DMS_LIST are touched
							// there.
							Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
							{
								try
								{
									CalleVex.Widget.DLNA.View.DLNAMainWindow mainView = DLNAWidget.GetMainView();
									mainView.DMS_LIST_VIEW.Notice_DataSearch.Visibility = Visibility.Collapsed;
									mainView.DMS_LIST_VIEW.Notice_DataSearch.ui_waitProgress.IsBeginStroyBoard = Visibility.Collapsed;
									mainView.DMS_LIST_VIEW.Notice_DataSearch.searchTimer.Stop();
									// A visible Notice_NotSearchNot suppresses the add. The return
									// below leaves only this delegate, and the loop goes on to the
									// next device.
									if (mainView.DMS_LIST_VIEW.Notice_NotSearchNot.Visibility != Visibility.Visible)
									{
										mainView.DMS_LIST_VIEW.LB_DMS.Visibility = Visibility.Visible;
										ViewModels.DMSListViewModel.Instance.DMS_LIST.Add(element);
									}
									else
									{
										Global.DebugLog("Notice Window is visible, Element will not be added");
										return;
									}
								}
								catch (Exception ex)
								{
									Global.DebugLog(ex.ToString());
								}
							}));
						}
					}
					try
					{
						// Reached after both branches, so the load thread starts for MyDMS as well
						// as for listed servers. An exception here is swallowed and the loop
						// continues.
						element.StartAddDMSThread();
					}
					catch (Exception e5)
					{
						e5.ToString();
					}
				}
				// The content view model's item source is reset only after every device has been
				// processed.
				ViewModels.ContentListViewModel.Instance.ResetItemSource(false);
				Global.DebugLog("getDmsList(EXIT)");
			}
			catch (Exception e)
			{
				Global.DebugLog(e.ToString());
			}
		}

		/// <summary>
		/// Asks DAPI for the device's "url" detail. An empty answer, an answer equal to the URLBase
		/// detail, or any exception yields the packaged icon_hdd.png URI; otherwise the returned
		/// string is used as is.
		/// </summary>
		public string GetDeviceIconUri(string udn)
		{
			try
			{
				string theIcon = "";
				string tmpIcon = "";
				string key = "url";
				int val_size = 1024;
				StringBuilder value = new StringBuilder();

				dapi.DAPI_GET_DEVICE_DETAIL(udn, key, val_size, value);
				theIcon = value.ToString();
				Global.DebugLog("ICON=" + theIcon);

				if (string.IsNullOrEmpty(theIcon))
					return "pack://application:,,,/CalleVex.Widget.DLNA;component/Images/icon_hdd.png";

				// The same StringBuilder is passed again, so tmpIcon is whatever it holds after
				// the URLBase call.
				dapi.DAPI_GET_DEVICE_DETAIL(udn, "URLBase", val_size, value);
				tmpIcon = value.ToString();
				if (tmpIcon.Equals(theIcon))
					return "pack://application:,,,/CalleVex.Widget.DLNA;component/Images/icon_hdd.png";
				return theIcon;
			}
			catch (Exception e)
			{
				Global.DebugLog(e.ToString());
				return "pack://application:,,,/CalleVex.Widget.DLNA;component/Images/icon_hdd.png";
			}
		}
		/// <summary>
		/// Command handler that only requests a network rescan; exceptions are logged.
		/// </summary>
		public void CMD_HANDLER_DLNA_DAPI_REFRESH(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				dapi.DAPI_NETWORK_RESCAN();
			}
			catch (Exception ex)
			{
				Global.DebugLog(ex.ToString());
			}
		}

		/*************************************************************/
		/// DMR HANDLERS

		public static void DmcEventCallback(int nEvent, IntPtr arg)
		{
			// IDmcMsgExe.Create picks an executor for the event code, and the raw pointer is
			// passed on untouched. DmcDMRUpdatedMsgExe, for example, marshals it into
			// DEVICE_ARG_T.
			IDmcMsgExe.Create(nEvent).Execute(arg);
		}



		#region Position Updater
		public void SetPositionToDMR(string dmrUDN, int nDuration, int nCurPosition)
		{
			try
			{
				// A duration of zero or less is ignored. Otherwise the first DMR_LIST entry whose
				// UDN matches gets the duration and position, and null entries are skipped.
				if (nDuration > 0)
				{
					//Find UDN
					foreach (ViewModels.DMRElement dev in ViewModels.DMRListViewModel.Instance.DMR_LIST)
					{
						if (dev != null && dev.UDN.Equals(dmrUDN))
						{
							dev.SetPosition(nDuration, nCurPosition);
							break;
						}
					}
				}
			}
			catch (Exception e)
			{
				Global.DebugLog(e.ToString());
			}
		}

		/// <summary>
		/// nPosition is in seconds and DAPI_SEEK gets milliseconds, so 90 becomes 90000. Only a
		/// vanished renderer or an unsupported seek mode is logged; other error codes pass
		/// silently.
		/// </summary>
		public void PositionChangedDMR(string dmrUDN, int nPosition)
		{
			try
			{
				// time second convert
				dapi_err_code retVal = dapi.DAPI_SEEK(dmrUDN, nPosition * 1000);
				if (dapi_err_code.DERR_DMR_GONE == retVal || dapi_err_code.DERR_AVT_SEEK_MODE_NOT_SUPPORTED == retVal)
				{
					string message = "Seeking에 실패하였습니다.";
					Global.DebugLog(message);
				}
			}
			catch (Exception e)
			{
				Global.DebugLog(e.ToString());
			}
		}
		#endregion

		/// <summary>
		/// The renderer's current state picks the path. Paused resumes without a new play; stopped
		/// or transitioning plays directly; any other state is stopped first and then played.
		/// Returns the first failing DAPI result, or DERR_ACTION_FAILED_RESPONSE if anything
		/// throws.
		/// </summary>
		public dapi_err_code PlayToDMR(string dmsUDN, string dmrUDN, string objectId)
		{
			Global.DebugLog("PlayToDMR(ENTER)");

			dapi_err_code retVal = dapi_err_code.DERR_NO_ERROR;
			try
			{
				// DMR 상태체크
				int state;
				retVal = dapi.DAPI_GET_PLAY_STATE(dmrUDN, out state, 1);
				if (retVal != dapi_err_code.DERR_NO_ERROR)
				{
					Global.DebugLog("ERR" + retVal);
					return retVal;
				}

				Global.DebugLog("PLAY_STATE=" + (dapi_event_t)state);

				if ((int)dapi_event_t.DAPI_PLAY_STATE_PAUSED == state)
				{
					retVal = dapi.DAPI_RESUME(dmrUDN);
				}
				else
				{
					if ((int)dapi_event_t.DAPI_PLAY_STATE_STOPPED != state &&
						(int)dapi_event_t.DAPI_PLAY_STATE_TRANSITIONING != state)
					{
						// Recorded before StopToDMR, so PlayUdn, PlayDmsUdn and PlayObjectID
						// describe the pending play while the stop runs.
						_playUdn = dmrUDN;
						_playDmsUdn = dmsUDN;
						_playObjectId = objectId;

						StopToDMR(dmrUDN);
						
					}
					
					retVal = dapi.DAPI_PLAY(dmsUDN, dmrUDN, objectId);
					Global.DebugLog("DMS:" + dmsUDN);
					Global.DebugLog("DMR:" + dmrUDN);
					Global.DebugLog("ID :" + objectId);
					
					// On success the renderer's DMRElement is marked ActionPlay and its state is
					// read again. PlayState becomes StatePlay only if that read already reports
					// playing.
					if (retVal == dapi_err_code.DERR_NO_ERROR)
					{
						foreach (ViewModels.DMRElement dev in ViewModels.DMRListViewModel.Instance.DMR_LIST)
						{
							if (dev.UDN.Equals(dmrUDN))
							{
								dev.DMRAction = Global._enumDMRAction.ActionPlay;
								retVal = dapi.DAPI_GET_PLAY_STATE(dmrUDN, out state, 1);
								if (retVal == dapi_err_code.DERR_NO_ERROR)
								{
									if ((int)dapi_event_t.DAPI_PLAY_STATE_PLAYING == state)
										dev.PlayState = Global._enumPlayState.StatePlay;
									Global.DebugLog("PLAY_STATE=" + (dapi_event_t)state);
								}
								break;
							}
						}
					}
					else
					{
						// Failure is shown in a message box over the main view, and the error code
						// is still returned.
						CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(),
							CalleVex.Common.Resources.Res.CMN_Fail_play, CalleVex.Common.Resources.Res.CMN_Error);
					}

					// Cleared after both success and failure, but not on the resume path or when
					// an exception skips this line.
					_playUdn="";
					_playDmsUdn = "";
					_playObjectId = "";
				}
			}
			catch (Exception e)
			{
				Global.DebugLog(e.ToString());
				retVal = dapi_err_code.DERR_ACTION_FAILED_RESPONSE;
			}
			Global.DebugLog("PlayToDMR(EXIT)");

			return retVal;
		}

		/// <summary>
		/// Returns an error only when the state query fails. A renderer already stopped is left
		/// alone, and DERR_NO_ERROR comes back even if DAPI_STOP fails or throws.
		/// </summary>
		public dapi_err_code StopToDMR(string dmrUDN)
		{
			Global.DebugLog("StopToDMR(ENTER)");
		
			try
			{
				int state;
				dapi_err_code retVal = dapi.DAPI_GET_PLAY_STATE(dmrUDN, out state, 1);
				if (retVal != dapi_err_code.DERR_NO_ERROR)
				{
					Global.DebugLog("ERR" + retVal);
					return retVal;
				}
				if ((int)dapi_event_t.DAPI_PLAY_STATE_STOPPED != state)
				{
					retVal = dapi.DAPI_STOP(dmrUDN);
					if (retVal == dapi_err_code.DERR_NO_ERROR)
					{
						foreach (ViewModels.DMRElement dev in ViewModels.DMRListViewModel.Instance.DMR_LIST)
						{
							if (dev.UDN.Equals(dmrUDN))
							{
								// Only a successful stop marks the first matching element
								// ActionStop.
								dev.DMRAction = Global._enumDMRAction.ActionStop;
								break;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Global.DebugLog(e.ToString());
			}
			Global.DebugLog("StopToDMR(END)");
			return dapi_err_code.DERR_NO_ERROR;
		}

		/// <summary>
		/// 자동 로드 모드에서 지속적으로 사용할 수 있도록 만든 DABROWSE (택1)
		/// 필터 기능이 없는 Browse
		/// </summary>
		/// <param name="udn"></param>
		/// <param name="elementId"></param>
		/// <param name="outputList"></param>
		/// <returns></returns>
		public dapi_err_code DAPI_BROWSE(string udn, string elementId, ref ArrayList outputList)
		{
			// Pages through elementId's children. Each call starts at startIndex, which grows by
			// returnSize until it reaches totalmatch; with 450 matches returned as 200, 200 and
			// 50, the calls start at 0, 200 and 400. Only containers are kept, and outputList is
			// replaced only after every page succeeds.
			Global.DebugLog("DAPI_BROWSE(ENTER) - " + elementId + " - " + udn);
			ArrayList meList = new ArrayList();

			int totalmatch = 0;
			int returnSize = 0;
			int startIndex = 0;    
			try
			{
				do
				{
					OBJECT_ARG_T[] pObj = new OBJECT_ARG_T[200];

					dapi_err_code retVal = dapi.DAPI_BROWSE(udn, elementId, startIndex, "", out returnSize, ref pObj, out totalmatch, 1);
					startIndex += returnSize;

					if (retVal != dapi_err_code.DERR_NO_ERROR)
					{
						Global.DebugLog("Fail to browse" + retVal + "-" + returnSize);
						return retVal;
					}

					// MediaElement objects are built on the UI thread. Because Invoke waits, pObj
					// and returnSize still hold this batch when the delegate reads them.
					Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
					{
						for (int index = 0; index < returnSize; index++)
						{
							MediaElement me = new MediaElement(pObj[index], udn);
							if (me.IsContainer)
							{
								meList.Add(me);
							}
						}
					}));
				}
				while (totalmatch > startIndex);
				outputList = meList;
			}
			catch (Exception e)
			{
				Global.DebugLog(e.ToString());
				// Any exception maps to DERR_ACTION_FAILED_RESPONSE and leaves outputList
				// untouched.
				return dapi_err_code.DERR_ACTION_FAILED_RESPONSE;
			}
			Global.DebugLog("DAPI_BROWSE(EXIT) - " + elementId + " - " + udn);
			return dapi_err_code.DERR_NO_ERROR;
		}

		/// <summary>
		/// 자동 로드 모드에서 지속적으로 사용할 수 있도록 만든 DABROWSE (택1)
		/// 필터 기능이 있는 Browse
		/// 
		/// </summary>
		/// <param name="udn"></param>
		/// <param name="elementId"></param>
		/// <param name="outputList"></param>
		/// <param name="IsContainer">Container 폴더</param>
		/// <returns></returns>
		public dapi_err_code DAPI_BROWSE(string udn, string elementId, ref ArrayList outputList, bool IsContainer)
		{
			// Pages the same way as the other overload, but keeps elements whose IsContainer
			// equals the flag, so false returns only items and true only containers.
			Global.DebugLog("DAPI_BROWSE2(ENTER) - " + elementId + " - " + udn);
			ArrayList meList = new ArrayList();

			int totalmatch = 0;
			int returnSize = 0;
			int startIndex = 0;
			try
			{
				do
				{
					OBJECT_ARG_T[] pObj = new OBJECT_ARG_T[200];

					dapi_err_code retVal = dapi.DAPI_BROWSE(udn, elementId, startIndex, "", out returnSize, ref pObj, out totalmatch, 1);
					startIndex += returnSize;

					if (retVal != dapi_err_code.DERR_NO_ERROR)
					{
						Global.DebugLog("Fail to browse" + retVal + "-" + returnSize);
						return retVal;
					}

					Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
					{
						for (int index = 0; index < returnSize; index++)
						{
							MediaElement me = new MediaElement(pObj[index], udn);
							if (me.IsContainer == IsContainer)
							{
								meList.Add(me);
							}
						}
					}));

				}
				while (totalmatch > startIndex);
				outputList = meList;
			}
			catch (Exception e)
			{
				Global.DebugLog(e.ToString());
				return dapi_err_code.DERR_ACTION_FAILED_RESPONSE;
			}
			Global.DebugLog("DAPI_BROWSE(EXIT) - " + elementId + " - " + udn);
			return dapi_err_code.DERR_NO_ERROR;
		}		
	}
}
