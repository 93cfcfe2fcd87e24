/*
 * Handles a media renderer's device-updated event. It marshals the native pointer into
 * DEVICE_ARG_T, wraps it in DeviceInformation and passes it to AddDMR. AddDMR skips this app's own
 * renderer and any UDN already listed. Otherwise, on the UI thread, it hides the search notice and
 * appends a DMRElement with an icon and a tooltip. Exceptions are logged and never reach the
 * caller.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using CalleVex.Widget.DLNA.ViewModels;

namespace CalleVex.Widget.DLNA.DMC
{
	public class DmcDMRUpdatedMsgExe:IDmcMsgExe
	{
		public override void Execute(IntPtr arg)
		{
			try
			{
				// The pointer's memory is read as a DEVICE_ARG_T; a bad pointer or layout throws
				// into the catch below.
				DEVICE_ARG_T deviceARGT = (DEVICE_ARG_T)System.Runtime.InteropServices.Marshal.PtrToStructure(arg, typeof(DEVICE_ARG_T));

				DeviceInformation devInfo = new DeviceInformation(deviceARGT);
				Global.DebugLog("DMR UPDATED : " + devInfo.DeviceName + "/" + devInfo.UDN);
				AddDMR(devInfo, true);
			}
			catch (Exception e)
			{
				Global.DebugLog(e.ToString());
			}
		}

		private static bool AddDMR(DeviceInformation devInfo, bool withoutNotify)
		{
			char[] charsToTrim = { '\0' };
			try
			{
				Global.DebugLog("DAPI_DMR_ADDED" + devInfo.DeviceName + ":" + devInfo.UDN);

				// The renderer this app exposes itself (MyRenderer) is matched by UDN and never
				// listed.
				if (!string.IsNullOrEmpty(ViewModels.DMSViewModel.Instance.MyRenderer.UDN))
				{
					if (ViewModels.DMSViewModel.Instance.MyRenderer.UDN.Equals(devInfo.UDN))
					{
						Global.DebugLog("MyRender is not added");
						return true;
					}
				}

				// The lock on DMR_LIST is held across the duplicate scan and the synchronous
				// Invoke, so other code locking DMR_LIST cannot interleave between the check and
				// the Add.
				lock (ViewModels.DMRListViewModel.Instance.DMR_LIST)
				{
					foreach (ViewModels.DMRElement DevElement in ViewModels.DMRListViewModel.Instance.DMR_LIST)
					{
						if (devInfo.UDN == DevElement.UDN)
						{
							return true;
						}
					}

					// Invoke blocks this callback thread until the UI thread has run the delegate,
					// because WPF controls and the bound list must be touched there.
					Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
					{
						try
						{
							CalleVex.Widget.DLNA.View.DLNAMainWindow mainView = DLNAWidget.GetMainView();

							if (mainView != null)
							{
								// Search 안내창 안띄우기
								mainView.DMR_LIST_VIEW.Notice_DataSearchDMR.Visibility = Visibility.Collapsed;
								mainView.DMR_LIST_VIEW.Notice_DataSearchDMR.ui_waitProgress.IsBeginStroyBoard = Visibility.Collapsed;
								mainView.DMR_LIST_VIEW.Notice_DataSearchDMR.searchTimer.Stop();

								// While Notice_NotSearchNotDMR is showing, the device is dropped
								// and only logged.
								if (mainView.DMR_LIST_VIEW.Notice_NotSearchNotDMR.Visibility != Visibility.Visible)
								{
									DMRElement element = new DMRElement();

									element.NAME = devInfo.DeviceName;
									element.UDN = devInfo.UDN;

									element.DeviceIconUri = DmcManager.Instance.GetDeviceIconUri(element.UDN);
									try
									{
										string key = "URLBase";
										int val_size = 1024;
										StringBuilder value = new StringBuilder();
										DmcManager.Instance.getDAPI().DAPI_GET_DEVICE_DETAIL(element.UDN, key, val_size, value);
										string urlbase = value.ToString();
										if (urlbase.StartsWith("http://"))
										{
											char[] charsToSplit = new char[2] { '/', ':' };
											string[] urlbaseArr = urlbase.Split(charsToSplit);
											element.StrToolTip = devInfo.DeviceName + "\n(" + urlbaseArr[3] + ")";
										}
										else
											element.StrToolTip = devInfo.DeviceName + "\n(" + urlbase + ")";
									}
									catch (Exception e)
									{
										Global.DebugLog(e.Message);
										// If the detail lookup throws, the tooltip is the device
										// name alone.
										element.StrToolTip = devInfo.DeviceName;
									}

									ViewModels.DMRListViewModel.Instance.DMR_LIST.Add(element);
									// DMRCount is set to the list size after each add.
									ViewModels.ContentListViewModel.Instance.DMRCount = ViewModels.DMRListViewModel.Instance.DMR_LIST.Count;
								}
								else
								{
									Global.DebugLog("기기 검색할 수 없음 안내창이 떠 있음");
								}
							}
							else
							{
								Global.DebugLog("DLNAWidget.GetMainView() is null");
							}
						}
						catch (Exception ex)
						{
							Global.DebugLog(ex.ToString());
						}
					}));
				}

				return true;
			}
			catch (Exception e)
			{
				Global.DebugLog(e.ToString());
				return false;
			}
		}
	}
}
