/*
 * Runs a queue of video conversions one file at a time inside a hosted sub-frame, driven by window
 * messages from the native converter. The constructor hooks WndProc onto the parent's HwndSource
 * and subscribes to widget events. OnLoaded then calls ConvertStart, which pulls the next row from
 * DBManager, picks a destination name, locks the target device and starts MCL_FileToSVI through
 * the dispatcher. WndProc updates the per-file and total progress bars and, on completion or
 * error, calls ConvertComplete, which marks the row done and either starts the next file or closes
 * once _CompleteCnt reaches _TotalCnt. Cancels, device disconnects, bad paths and low disk space
 * all set _CancelConverting and go through KillConvertingWnd. OnClosed undoes the hook, the event
 * subscription, the device lock and the registry flag.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using Microsoft.Win32;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Common.VideoConverter;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;

using CalleVex.UI.Events;

namespace CalleVex.Widget.VideoConverter
{
	using VideoConverter = CalleVex.Common.VideoConverter.VideoConverter;

	public partial class ConvertingWindow : UserControl
	{
		/// <summary>
		/// WndProc matches incoming messages against these ids and acts only when lParam equals
		/// DeviceID, except for the low-space check in the error branch.
		/// </summary>
		private const int WM_MCL_PROGRESS = 0x004D0;
		private const int WM_MCL_ERROR_VALUE = 0x004D1;

		// Control variable
		private string _CurrentTargetPath;
		/// <summary>
		/// Settings shared by every file in the batch; GetTargetItem rewrites _physicalInfo for
		/// each file, and ConvertStart may strip a trailing backslash from _targetPath.
		/// </summary>
		private ConvertSetItem _SettingInfo;
		private ConvertItem _CurrentItem;
		/// <summary>
		/// Counts finished and failed files alike; it drives the "(n/total)" label, the total
		/// progress bar and the point where the batch ends.
		/// </summary>
		private int _CompleteCnt;
		private int _TotalCnt;
		/// <summary>
		/// Id passed to every MCL_ call and compared with lParam in WndProc to pick out this
		/// window's converter messages.
		/// </summary>
		private int DeviceID = 1000;
		/// <summary>
		/// Set by every cancel or abort path before the frame closes, so OnPreviewClose skips its
		/// stop prompt.
		/// </summary>
		private bool _CancelConverting = false;
		/// <summary>
		/// Latched true after the first low-space error so later error messages return at once.
		/// </summary>
		private bool _isNoSpace = false;
		private HwndSource _hWndSource;
		[DllImport("User32.dll")]
		public static extern Int32 ExitWindowsEx(Int32 dwOptions, Int32 dwReserved);

		private WidgetEventHandler _widgetEventHandler;
		/// <summary>
		/// Must be assigned before Loaded fires, because OnLoaded subscribes to its Closed and
		/// PreviewClose events.
		/// </summary>
		public SubFrame SubFrameInstance { get; set; }
		/// <summary>
		/// Must be filled before Loaded fires; ConvertStart looks up the current file here by NID
		/// and marks it as converting.
		/// </summary>
		public ObservableCollection < ConvertListItem > _ListItem;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConvertingWindow" /> class.
		/// </summary>
		public ConvertingWindow(ConvertSetItem setinfo, int totalCnt, Visual parent)
		{
			// Work that needs SubFrameInstance and _ListItem is deferred to OnLoaded.
			Loaded += OnLoaded;

			_CurrentTargetPath = null;
			// The parent must already be shown in an HwndSource; otherwise the cast yields null
			// and AddHook throws.
			_hWndSource = PresentationSource.FromVisual(parent) as HwndSource;
			_hWndSource.AddHook(WndProc);

			// OnClosed writes 0 back to this value.
			RegistryManager.SetValueEx(@"\ConvertInfo", "IsPopupWidget", 1, RegistryValueKind.DWord);	// for restart app operation
			
			_SettingInfo = setinfo;

			// Bitrates above 10,000,000 are cut by 10 percent. For example, 12,000,000 becomes
			// 10,800,000, while 10,000,000 is left as is.
			if (_SettingInfo._physicalInfo.nBitrate > 10000000)
			{
				_SettingInfo._physicalInfo.nBitrate = (int)(_SettingInfo._physicalInfo.nBitrate * 0.9);
			}

			_CurrentItem = new ConvertItem();
			// The delegate is kept so that OnClosed can unsubscribe this same instance.
			_widgetEventHandler = new WidgetEventHandler(OnRefreshTarget);

			WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
			
			_CompleteCnt = 0;
			InitializeComponent();

			// The order fixes the indexes as 0 above, 1 normal and 2 low; ui_comboCPU_Changed
			// sends index + 1 to the converter.
			ui_comboCPU.Items.Add(Res.VCW_CPU_ABOVE);
			ui_comboCPU.Items.Add(Res.VCW_CPU_NORMAL);
			ui_comboCPU.Items.Add(Res.VCW_CPU_LOW);

			SetProgInfo(totalCnt);
		}

		private void OnLoaded(object sender, RoutedEventArgs args)
		{
			SubFrameInstance.Closed += OnClosed;
			SubFrameInstance.PreviewClose += OnPreviewClose;
			ui_comboCPU.SelectedIndex = 1;
			// Starts the first file; later files are started from ConvertComplete.
			ConvertStart();
		}

		private void SetProgInfo(int totalCnt)
		{
			_TotalCnt = totalCnt;
			ui_progressConvert.Maximum = 100;
			ui_progressConvert.Minimum = 0;

			ui_progressTotal.Minimum = 0;
			// Each file gets 100 units on the total bar, so 3 files give a Maximum of 300.
			ui_progressTotal.Maximum = 100 * _TotalCnt;
		}

		/// <summary>
		/// Returns false only when the path's drive is removable and no managed device claims its
		/// letter; fixed, unknown or unmatched drives return true. The path must have at least
		/// three characters for the Substring calls.
		/// </summary>
		private bool CheckTargetPath(string path)
		{
			DriveInfo[] drives = DriveInfo.GetDrives();
			foreach (DriveInfo dInfo in drives)
			{
				// Check drive description
				if (dInfo.RootDirectory.Name == path.Substring(0, 3))
				{
					if (dInfo.DriveType == DriveType.Removable)
					{
						IDeviceManagement deviceMgr = ServiceManager.Resolve<IDeviceManagement>();
						foreach(IDevice device in deviceMgr.DeviceList)
						{
							// A device counts as a CD-ROM by its first connection's type, so its
							// connection list must not be empty; each connection's registry
							// ENTIREDRIVE value is then searched for the drive letter anywhere in
							// the string.
							if (device.DeviceConnectionList[0].TypeOfDevice == ConnectedDeviceType.CDROM)
							{
								foreach (IDeviceConnection connection in device.DeviceConnectionList)
								{
									string strQuery = string.Format("\\DeviceDB\\{0}", connection.DeviceConnectionID);

									string DriveLetter = RegistryManager.GetData(strQuery, "ENTIREDRIVE");
									if (DriveLetter.IndexOf(path.Substring(0, 1)) >= 0)
										return true;
								}
							}
							else
							{
								if (device.DriveLetter == path.Substring(0, 1))
									return true;
							}
						}
						return false;
					}
					// The drive matched but is not removable, so the path is accepted.
					break;
				}
			}
			return true;
		}

		/// <summary>
		/// Loads the next conversion row into _CurrentItem and fills the device fields of
		/// _SettingInfo._physicalInfo. Returns false when no row remains or when CheckTargetPath
		/// rejects the source path.
		/// </summary>
		private bool GetTargetItem()
		{
			DataRow targetData = DBManager.Instance.GetConvertTarget();
			// Clearing FilePath first lets ConvertStart tell "no row left" (empty path) apart from
			// "row with a rejected path" (non-empty).
			_CurrentItem.FilePath = string.Empty;

			if (targetData != null)
			{
				_CurrentItem.FileName		= targetData["FileName"].ToString();
				_CurrentItem.FilePath		= targetData["FilePath"].ToString();
				// int.Parse throws if these columns hold non-numeric text.
				_CurrentItem.PlayTime		= int.Parse(targetData["PlayTime"].ToString());
				_CurrentItem.MediaPropety	= int.Parse(targetData["MediaProperty"].ToString());
				_CurrentItem.NID			= int.Parse (targetData["NID"].ToString());

				ui_txtFileName.Text			= _CurrentItem.FileName;
				// Shows a 1-based position; with 2 of 5 done it reads "(3/5)".
				ui_txtConvertCnt.Text		= string.Format("({0}/{1})", _CompleteCnt + 1, _TotalCnt);

				// A positive MediaProperty takes the serial and drive from the registry entry of
				// the selected device; zero or below is treated as local media.
				if (_CurrentItem.MediaPropety > 0)
				{
					string strDBKey = string.Format(@"\DeviceDB\{0}", _SettingInfo._selectDeviceID);
					string strUID = RegistryManager.GetData(strDBKey, "DEVICE_UID");
					
					_SettingInfo._physicalInfo.szSerial	= strUID;
					
					char[] sDrive	= RegistryManager.GetData(strDBKey, "DRIVE").ToCharArray();
					// Only the first character of the DRIVE value is kept, so an empty value
					// throws here.
					_SettingInfo._physicalInfo.szDrive	= sDrive[0];
										
					_SettingInfo._physicalInfo.uVID		= 0x4E8;
				}
				else		// Local Media
				{
					_SettingInfo._physicalInfo.szSerial	= string.Empty;
					_SettingInfo._physicalInfo.uPID		= 0;
					_SettingInfo._physicalInfo.uVID		= 0;
				}

				// The check uses the source file path, not the target path.
				if (!CheckTargetPath(targetData["FilePath"].ToString()))
					return false;

				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Resets per-file progress and fetches the next row. On success it queues the real start
		/// on the dispatcher; on a rejected path it schedules the error close. When no row remains
		/// it does nothing more.
		/// </summary>
		private void ConvertStart()
		{
			// Reset so that a cancel before the next start does not delete the previous finished
			// output; File.Delete(null) then throws and is only logged.
			_CurrentTargetPath = null;
			ui_progressConvert.Value	= 0;
			ui_txtPercentage.Text		= string.Empty;

			if (GetTargetItem() )
			{
				this.Dispatcher.BeginInvoke((Action)(() =>
				{
					// Removes one trailing backslash, so "D:\Videos\" becomes "D:\Videos" and
					// "D:\" becomes "D:". An empty _targetPath would throw here.
					if (_SettingInfo._targetPath.Substring(_SettingInfo._targetPath.Length - 1, 1) == @"\")
					{
						_SettingInfo._targetPath = _SettingInfo._targetPath.Substring(0, _SettingInfo._targetPath.Length - 1);
					}

					// For example, a target of "D:" and a file named "clip" give "D:\clip."
					// followed by _targetExt.
					string DestinationFile = _SettingInfo._targetPath + @"\" + _CurrentItem.FileName + "." + _SettingInfo._targetExt;
					if (File.Exists(DestinationFile) == true)
					{
						// Unless the user answers Yes, and also when the existing file is the
						// source itself, the name gets "_" plus the copy-name resource and the
						// user is shown the new name.
						if (WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Alert,
							string.Format(Res.VCW_ConvertSameFile, DestinationFile), "", MessageBoxOption.OKCancel) != MessageBoxResult.Yes || DestinationFile == _CurrentItem.FilePath)
						{
							DestinationFile = _SettingInfo._targetPath + @"\" + _CurrentItem.FileName
								+ @"_" + Res.IEW_COPYFILENAME
								+ "." + _SettingInfo._targetExt;
							
							WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Confirm,
								string.Format(Res.VCW_ConvertOtherName, DestinationFile), Res.CMN_Confirm, MessageBoxOption.None);
						}
					}

					//Lock Device
					IDeviceManagement deviceMgr = ServiceManager.Resolve<IDeviceManagement>();
					// Every device whose drive letter equals the target's first character starts a
					// Converting operation on its first connection; OnClosed ends it using the
					// same match.
					foreach(IDevice device in deviceMgr.DeviceList)
					{
						if (device.DriveLetter == _SettingInfo._targetPath.Substring(0, 1))
						{
							if (device.DeviceConnectionList.Count > 0)
								device.DeviceConnectionList[0].StartOperation(DeviceConnectionOperation.Converting);
						}
					}

					SendRefreshGrid(false);

					bool IsMatch = false;
					// If no grid item has the current NID, no conversion starts for this row, and
					// ConvertStart is called again.
					foreach (ConvertListItem item in _ListItem)
					{
						if (item.NID == _CurrentItem.NID)
						{
							item.ConvertState = Res.DTR_MOVIE_CONVERTING;
							IsMatch = true;
							break;
						}
					}

					if (IsMatch == false)
					{
						ConvertStart();
						return;
					}
					else
					{
						// Init and FileToSVI use the same DeviceID that WndProc checks.
						// _CurrentTargetPath is set only here, so a cancel deletes the output of a
						// conversion that actually started.
						VideoConverter.MCL_Init(_hWndSource.Handle, null, DeviceID);
						_CurrentTargetPath = DestinationFile;
						VideoConverter.MCL_FileToSVI(_CurrentItem.FilePath, _CurrentTargetPath,
							_SettingInfo._modelName,  _SettingInfo._physicalInfo, true, 0, DeviceID);
					}
				}), null);				
			}
			else
			{
				// A non-empty FilePath means a row existed but its path was rejected. The 10 ms
				// DispatcherTimer runs CloseConvertingWnd2 later on the dispatcher, outside this
				// call.
				if (_CurrentItem.FilePath != string.Empty)
				{
					System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer ();
					timer.Interval = TimeSpan.FromMilliseconds (10);
					timer.Tick += new EventHandler (CloseConvertingWnd2);
					timer.Start ();
				}
			}
		}
		
		/// <summary>
		/// 잘못된 경로설정으로 변환을 할수 없다면, 에러 팝업 띄우고 변환 종료
		/// </summary>
		private void CloseConvertingWnd2 (object sender, EventArgs e)
		{
			System.Windows.Threading.DispatcherTimer timer = sender as System.Windows.Threading.DispatcherTimer;

			// Stopping the timer and removing the handler makes it a one-shot.
			timer.Stop ();
			timer.Tick -= new EventHandler (CloseConvertingWnd2);

			WidgetEventAgent.MessageBoxPopup(this, Res.VCW_INVALID_PATH);

			// Set before KillConvertingWnd so that OnPreviewClose does not prompt when the frame
			// closes.
			_CancelConverting = true;

			// Passes false because no conversion was started, so MCL_Stop is skipped.
			KillConvertingWnd (false);
		}

		/// <summary>
		/// Ends a batch that ran to the end. It clears completed rows, closes the frame, sends a
		/// closing refresh, optionally shuts Windows down through WMI, and removes the hook.
		/// </summary>
		private void CloseWIndow()
		{
			DBManager.Instance.DeleteConvertCompleteItem();
			// By this point _CompleteCnt is at least _TotalCnt, so OnPreviewClose does not prompt.
			SubFrameInstance.Close();
			SendRefreshGrid(true);

			if (ui_chkboxShutDown.IsChecked == true)
			{
				ManagementBaseObject managementBaseObject = null;
				// Invokes Win32Shutdown with privileges enabled on every Win32_OperatingSystem
				// instance returned.
				ManagementClass sessions = new ManagementClass("Win32_OperatingSystem");
				sessions.Get();
				sessions.Scope.Options.EnablePrivileges = true;
				ManagementBaseObject inParams = sessions.GetMethodParameters("Win32Shutdown");
				inParams["Flags"] = "1";
				inParams["Reserved"] = "0";

				foreach (ManagementObject ManagementObject1 in sessions.GetInstances())
				{
					managementBaseObject = ManagementObject1.InvokeMethod("Win32Shutdown", inParams, null);
				}
			}

			_hWndSource.RemoveHook(WndProc);
		}

		/// <summary>
		/// ItemCount carries the current file's NID, or -1 after KillConvertingWnd, rather than a
		/// count.
		/// </summary>
		private void SendRefreshGrid(bool IsClose)
		{
			ConvertWidgetRefreshEventArgs args = new ConvertWidgetRefreshEventArgs();

			args.Destination = WidgetEventDestination.VideoConverter;
			args.EventName = WidgetEventName.ConvertWidgetRefresh;
			args.IsClose = IsClose;
			args.ItemCount = _CurrentItem.NID;

			WidgetEventAgent.CallEvent(this, args);
		}

		/// <summary>
		/// Called from WndProc after a file finishes or fails. It marks the row complete by NID,
		/// counts it, and either starts the next file or ends the batch. With _TotalCnt 3, the
		/// third call makes _CompleteCnt 3 and closes. The final popup reflects only the last
		/// file's result and is skipped when shutdown is checked.
		/// </summary>
		private void ConvertComplete(bool isConvertComplete)
		{
			DBManager.Instance.UpdateConvertCompleteItem(_CurrentItem.NID);
			SendRefreshGrid(false);

			_CompleteCnt++;

			if (_TotalCnt <= _CompleteCnt)
			{
				if (ui_chkboxShutDown.IsChecked != true)
				{
					if (isConvertComplete)
					{
						WidgetEventAgent.MessageBoxPopup(this, Res.VCW_Converting_Completed, Res.CMN_Ok);
					}
					else
					{
						WidgetEventAgent.MessageBoxPopup(this, Res.VCW_Converting_Failed, Res.CMN_Ok);
					}
				}
                CloseWIndow();
			}
			else
				ConvertStart();
		}

		/// <summary>
		/// True when the current source file's drive letter appears anywhere in driveLetter; an
		/// empty FilePath throws.
		/// </summary>
		private bool FindSourcePath(string driveLetter)
		{
			if (driveLetter.IndexOf(_CurrentItem.FilePath.Substring(0, 1)) >= 0)
				return true;

			return false;
		}

		#region VideoConverter Event
        /// <summary>
        /// Progress messages carry a percent in wParam, with 10000 meaning done. Error messages end
        /// the current file, or end the whole batch when the target drive is nearly full. Messages
        /// it does not act on are left unhandled.
        /// </summary>
        public IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_MCL_PROGRESS)	//Progress
            {
                if (lParam.ToInt32() == DeviceID)
                {
                    handled = true;

                    // The Value < 100 guard turns a repeated 10000 into a no-op, so
                    // ConvertComplete runs once per file; ConvertStart resets Value to 0 before
                    // the next file.
                    if (wParam.ToInt32() == 10000)
                    {
                        if (ui_progressConvert.Value < 100)
                        {
                            ui_progressConvert.Value    = 100;
                            ui_txtPercentage.Text       = string.Format("({0}%)", ui_progressConvert.Value.ToString());

                            try
                            {
                                // A failing stop is only logged, and the file still counts as
                                // complete.
                                VideoConverter.MCL_Stop(DeviceID, false);
                            }
                            catch( Exception e)
                            {
                                OBRARENLogger.Log(e.Message);
                            }
							ConvertComplete(true);
                        }
                    }
                    else
                    {
                        // Only 0 to 99 are applied; 100 and any other value except 10000 are
                        // ignored.
                        if (wParam.ToInt32() < 100 && wParam.ToInt32() >= 0)
                        {
                            // The free-space check runs only when progress advances, for example
                            // from 40 to 41.
                            if (ui_progressConvert.Value < wParam.ToInt32())
                            {
                                // DriveInfo needs a root, so "D:" becomes "D:\" and "D:\Videos"
                                // becomes "D:\".
                                DriveInfo targetInfo;

                                // 변환 대상 파일 경로 정보
                                if (_SettingInfo._targetPath.Length < 3)
                                {
                                    targetInfo = new DriveInfo(_SettingInfo._targetPath + @"\");
                                }
                                else
                                {
                                    targetInfo = new DriveInfo((_SettingInfo._targetPath).Substring(0, 3));
                                }

                                try
                                {
                                    // Under 1024 bytes free stops the conversion and kills the
                                    // batch with isStart false, because MCL_Stop has already been
                                    // called here.
                                    if (targetInfo != null && targetInfo.AvailableFreeSpace < 1024)
                                    {
                                        try
                                        {
                                            VideoConverter.MCL_Stop(DeviceID, false);
                                        }
                                        catch (Exception e)
                                        {
                                            OBRARENLogger.Log(e.Message);
                                        }

                                        string message = string.Format(Res.VCW_Not_Available_Memory, _SettingInfo._targetPath.Substring(0, 3));
                                        WidgetEventAgent.MessageBoxPopup(this, message, Res.CMN_Ok);

                                        _CancelConverting = true;
                                        KillConvertingWnd(false);

                                        return IntPtr.Zero;
                                    }
                                }
                                catch (IOException)
                                {
                                    // An IOException from the free-space query returns without
                                    // updating progress.
                                    return IntPtr.Zero;
                                }
                            }

                            ui_progressConvert.Value = wParam.ToInt32();
                            ui_txtPercentage.Text = string.Format("({0}%)", ui_progressConvert.Value.ToString());

                            // For example, 2 files done at 45 percent gives 245 on a 300 maximum.
                            ui_progressTotal.Value = 100 * _CompleteCnt + ui_progressConvert.Value;
                        }
                    }
                }
            }
            else if (msg == WM_MCL_ERROR_VALUE)	// Error
            {
                if (_isNoSpace == true) return IntPtr.Zero;      // Stability. Prevent error reporting three times

                DriveInfo targetInfo;

                // 변환 대상 파일 경로 정보
                if (_SettingInfo._targetPath.Length < 3)
                {
                    targetInfo = new DriveInfo(_SettingInfo._targetPath + @"\");
                }
                else
                {
                    targetInfo = new DriveInfo((_SettingInfo._targetPath).Substring(0, 3));
                }

                try
                {
					// The low-space check runs for any error message whatever its lParam; only the
					// per-file error path requires a DeviceID match.
					if (targetInfo != null && targetInfo.AvailableFreeSpace < 1024)
                    {
                        try
                        {
                            VideoConverter.MCL_Stop(DeviceID, false);
                        }
                        catch (Exception e)
                        {
                            OBRARENLogger.Log(e.Message);
                        }
                        _isNoSpace = true;

                        string message = string.Format(Res.VCW_Not_Available_Memory, _SettingInfo._targetPath.Substring(0, 3));
                        WidgetEventAgent.MessageBoxPopup(this, message, Res.CMN_Ok);

                        _CancelConverting = true;
                        // Passes false because the converter was stopped just above.
                        KillConvertingWnd(false);
                    }
                    else if (lParam.ToInt32() == DeviceID)
                    {
                        handled = true;

                        try
                        {
                            VideoConverter.MCL_Stop(DeviceID, false);
                        }
                        catch (Exception e)
                        {
                            OBRARENLogger.Log(e.Message);
                        }

                        string fileName = _CurrentItem.FileName;
                        // Names longer than 100 characters are cut to 100 plus "...", so a
                        // 130-character name shows 103.
                        if (_CurrentItem.FileName.Length > 100)
                        {
                            fileName = _CurrentItem.FileName.Substring(0, 100);
                            fileName += "...";
                        }
                        string sErrorMsg = string.Format(Res.DTR_CONVERT_ERROR, fileName);
                        WidgetEventAgent.MessageBoxPopup(this, sErrorMsg, Res.CMN_Ok);

                        // Fills the total bar to the end of this file; with 1 done it becomes 200.
                        ui_progressTotal.Value = 100 * _CompleteCnt + 100;
                        // The failed file is counted like a finished one, and the batch moves on.
                        ConvertComplete(false);
                    }
                }
                catch (IOException)
                {
					return IntPtr.Zero;
                }
            }
            return IntPtr.Zero;
        }

        private void ui_comboCPU_Changed(object sender, EventArgs args)
        {
            // Maps indexes 0, 1 and 2 to priorities 1, 2 and 3.
            VideoConverter.MCL_ChangeCPU_Priority(ui_comboCPU.SelectedIndex + 1, DeviceID);
        }

        void ui_btnCancel_Clicked(object sender, EventArgs args)
        {
            if (WidgetEventAgent.MessageBoxPopup(this, Res.VCW_IS_CONVERT_STOP, MessageBoxOption.OKCancel) == MessageBoxResult.Yes)
            {
                _CancelConverting = true;
                // Passes true so the running conversion is stopped before cleanup.
                KillConvertingWnd(true);
            }
        }
		#endregion
        /// <summary>
        /// Same prompt as the cancel button, for outside callers; returns true only when the user
        /// confirmed and the batch was killed.
        /// </summary>
        public bool CancelConverting()
        {
            if (WidgetEventAgent.MessageBoxPopup(this, Res.VCW_IS_CONVERT_STOP, MessageBoxOption.OKCancel) == MessageBoxResult.Yes)
            {
                _CancelConverting = true;
                KillConvertingWnd(true);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Aborts without asking the user.
        /// </summary>
        public void StopConverting()
        {
            _CancelConverting = true;
            KillConvertingWnd(true);
        }

        /// <summary>
        /// Changes the NID that ConvertComplete marks complete and that SendRefreshGrid reports;
        /// GetTargetItem overwrites it for the next file.
        /// </summary>
        public void ResetConvertingNID(int convertingNID)
        {
            _CurrentItem.NID = convertingNID;
        }

		#region WidgetEvent
		/// <summary>
		/// A ConvertWidgetRefresh addressed to this widget resets _TotalCnt and the total bar from
		/// ItemCount. A DeviceDisconnected event for the selected device or the source drive aborts
		/// the batch.
		/// </summary>
		private void OnRefreshTarget(object sender, WidgetEventArgs args)
		{
			if (args.Destination == WidgetEventDestination.ConvertingWidget)
			{
				if (args.EventName == WidgetEventName.ConvertWidgetRefresh)
				{
					ConvertWidgetRefreshEventArgs argument = args as ConvertWidgetRefreshEventArgs;

					// _CompleteCnt is kept, so with 2 done and a new count of 5 the label shows 3
					// of 5.
					SetProgInfo(argument.ItemCount);
					ui_txtConvertCnt.Text = string.Format(Res.VCW_CONVERTING_FILES + "({0}/{1})", _CompleteCnt + 1, _TotalCnt);
				}
			}
			else if(args.EventName == WidgetEventName.DeviceDisconnected)
			{
				DeviceDisconnectEventArgs dargs = args as DeviceDisconnectEventArgs;

				if (dargs.DeviceID == _SettingInfo._selectDeviceID || FindSourcePath(dargs.DriveLetter))
				{
					// The flag is set first so the later close does not prompt; the timer runs the
					// kill on the dispatcher after this handler returns.
					_CancelConverting = true;
					System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
					timer.Interval = TimeSpan.FromMilliseconds(10);
					timer.Tick += new EventHandler(CloseConvertingWnd);
					timer.Start();
				}
			}
		}

		private void CloseConvertingWnd(object sender, EventArgs e)
		{
			System.Windows.Threading.DispatcherTimer timer = sender as System.Windows.Threading.DispatcherTimer;

			timer.Stop();
			timer.Tick -= new EventHandler(CloseConvertingWnd);
			
			KillConvertingWnd(true);
		}

		/// <summary>
		/// Runs before the frame closes. If no abort path ran and files remain, it asks the user.
		/// Yes repeats KillConvertingWnd's cleanup without closing, and No vetoes the close through
		/// ContinueEvent.
		/// </summary>
		private void OnPreviewClose(object sender, FeedbackEventArgs args)
		{
			if (_CancelConverting == false)
			{
				if (_TotalCnt > _CompleteCnt)
				{
					if (WidgetEventAgent.MessageBoxPopup(this, Res.VCW_IS_CONVERT_STOP, MessageBoxOption.OKCancel) == MessageBoxResult.Yes)
					{
						VideoConverter.MCL_Stop(DeviceID, true);
						DBManager.Instance.DeleteConvertCompleteItem();
						_CurrentItem.NID = -1;
						SendRefreshGrid(true);
						try
						{
							// Blocks the UI thread for 500 ms before deleting the partial output;
							// a failed delete is only logged.
							System.Threading.Thread.Sleep(500);
							File.Delete(_CurrentTargetPath);
						}
						catch(Exception e)
						{
							OBRARENLogger.Log(e.Message);
						}
					}
					else
						args.ContinueEvent = false;
				}
			}
		}

		/// <summary>
		/// Undoes the setup in reverse. It ends the Converting operation on devices matching the
		/// target letter, unsubscribes the widget handler, removes the hook and writes 0 to
		/// IsPopupWidget.
		/// </summary>
		private void OnClosed(object sender, EventArgs args)
		{
			IDeviceManagement deviceMgr = ServiceManager.Resolve<IDeviceManagement>();
			foreach(IDevice device in deviceMgr.DeviceList)
			{
				if (device.DriveLetter == _SettingInfo._targetPath.Substring(0, 1))
				{
					if (device.DeviceConnectionList.Count > 0)
						device.DeviceConnectionList[0].EndOperation(DeviceConnectionOperation.Converting);
				}
			}

			WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
			_hWndSource.RemoveHook(WndProc);

			RegistryManager.SetValueEx(@"\ConvertInfo", "IsPopupWidget", 0, RegistryValueKind.DWord);		// for restart app operation
		}
		#endregion

		/// <summary>
		/// Kill 변환 중인 변환프로세스 및 중지된 프로세스 정리
		/// </summary>
		private void KillConvertingWnd (bool isStart)
		{
			// Every caller sets _CancelConverting first. isStart false is used where MCL_Stop
			// already ran or no conversion started. NID is set to -1 so the closing refresh
			// reports no current item, and the partial target is deleted after 500 ms.
			if (isStart)
				VideoConverter.MCL_Stop(DeviceID, true);
			DBManager.Instance.DeleteConvertCompleteItem();
			_CurrentItem.NID = -1;
			SendRefreshGrid(true);

			try
			{
				System.Threading.Thread.Sleep(500);
				File.Delete(_CurrentTargetPath);
			}
			catch(Exception e)
			{
				OBRARENLogger.Log(e.Message);
			}

			SubFrameInstance.Close ();
		}
	}
}
