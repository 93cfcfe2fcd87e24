/*
 * Drives the backup, restore and device-to-device transfer screens of the device view model. Each
 * public ICommand is a RelayCommand that is usually created on first read and forwards to an
 * execute method, which starts a backup, restore or transfer, switches tabs or opens a popup.
 * Restore alert texts are worked out from the items currently in BatchImportVM. Two device indices
 * stay linked: picking a position in _transferToDeviceList finds that device's position in
 * _connectedDeviceItemsList, which rebuilds the transfer list. FUS backup repeats its popup and
 * StartBackup until the result is not Retry, then records the device in device DB properties and
 * the registry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.Common.DeviceServiceLib.FirmwareUpdate;
using Kies.Common.DeviceServiceLib.Interface;
using Kies.Common.MainUI;
using Kies.Common.Util;
using Kies.Interface.Sync;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.DeviceHost.BatchImportExport;
using Kies.UI.Dialogs;
using Kies.Interface.Device;
using DeviceHost.Popup;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using System.Windows.Threading;
using Microsoft.Win32;

namespace Kies.Plugin.DeviceHost
{
	public partial class DeviceHostVM : ViewModelBase, IDisposable, IMultimediaSync, IHasChildContextMenu, IShowLoadingAnimation
	{

		/// <summary>
		/// Rebuilds both restore alert strings from the current restore selection, then raises
		/// change notifications for both. Example: a reboot-type item plus a Ready S Health item
		/// gives message 1 as the delete alert naming S Health and message 2 as the reboot notice.
		/// With none of the three conditions true and nothing for GetAlertMessage to name, both
		/// stay empty.
		/// </summary>
		private void UpdateRestoreAlertMessage()
		{
			// Both are cleared first, so a branch that sets only one string, or none, never leaves
			// text from an earlier selection behind.
			_RestoreMessage_1 = string.Empty;
			_RestoreMessage_2 = string.Empty;

			if (IsRebootItemSelected)
			{
				if (IsSHealthSelected || IsBnRMessageSelected)
				{
					_RestoreMessage_1 = string.Format(Res.MSG_Restore_DeleteAlert, GetAlertMessage());
					_RestoreMessage_2 = Res.MSG_RestoreCompleteDeviceReboot;//Restore completed. The device will restart
				}
				else
				{
					_RestoreMessage_1 = Res.MSG_RestoreCompleteDeviceReboot;//Restore completed. The device will restart
				}
			}
			else if (IsBnRMessageSelected)
			{
				_RestoreMessage_1 = string.Format(Res.MSG_Restore_DeleteAlert, GetAlertMessage());
				_RestoreMessage_2 = Res.MSG_Restore_RebootAlert2;
			}
			else
			{
				// In this branch the message case is already false, so the alert can only name S
				// Health. The delete alert appears only when S Health is Ready.
				if (GetAlertMessage().Length > 0)
				{
					_RestoreMessage_1 = string.Format(Res.MSG_Restore_DeleteAlert, GetAlertMessage());
				}
			}
			OnPropertyChanged("RestoreMessage_1");
			OnPropertyChanged("RestoreMessage_2");
		}

		/// <summary>
		/// Joins the localized names with "/", with the message name first and S Health second.
		/// With both selected the result is message name, a slash, then the S Health name. With
		/// neither selected it returns an empty string.
		/// </summary>
		private string GetAlertMessage()
		{
			string alert = string.Empty;
			if (IsBnRMessageSelected)
			{
				//Message
				alert = Res.MNU_Message;
			}
			if (IsSHealthSelected)
			{
				//s health
				if (alert.Length > 0)
				{
					alert = alert + "/" + Res.MNU_SHealth;
				}
				else
				{
					alert = Res.MNU_SHealth;
				}
			}

			return alert;
		}

		/// <summary>
		/// True when any item that is not a background service and is in neither Pass nor
		/// CanNotTransfer state has type Configuration, MiniDiary or PenMemo. These are the types
		/// that trigger the reboot wording.
		/// </summary>
		private bool IsRebootItemSelected
		{
			get
			{
				return BatchImportVM.InfomationItem.ItemsInfo.Where(item => (item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)
									.Where(item => item.State != BatchServiceState.CanNotTransfer)
									.Where(item => item.State != BatchServiceState.Pass && item.State != BatchServiceState.CanNotTransfer)
									.Where(item => item.Type == BatchServiceType.Configuration || item.Type == BatchServiceType.MiniDiary || item.Type == BatchServiceType.PenMemo).Any();

			}
		}

		private bool IsSHealthSelected
		{
			get
			{
				// S Health counts as selected only while its item is in the Ready state.
				return BatchImportVM.InfomationItem.ItemsInfo.Any(item => item.Type == BatchServiceType.SHealth && item.State == BatchServiceState.Ready);
			}
		}

		/// <summary>
		/// Needs two things: a BnRMessage item in Pass state and a Message item in Ready state. If
		/// either is missing, the result is false.
		/// </summary>
		private bool IsBnRMessageSelected
		{
			get
			{
				var selected = false;

				if (BatchImportVM.InfomationItem.ItemsInfo.Any(item => item.Type == BatchServiceType.BnRMessage && item.State == BatchServiceState.Pass))
				{
					selected = BatchImportVM.InfomationItem.ItemsInfo.Any(item => item.Type == BatchServiceType.Message && item.State == BatchServiceState.Ready);
				}
				return selected;
			}
		}

		/// <summary>
		/// Returns false when the transfer view model, its information item or its item list is
		/// null. Otherwise it is true if any non-background item is still in a state other than
		/// Pass or CanNotTransfer.
		/// </summary>
		public bool AnyDataForTransfer
		{
			get
			{
				if (this.BatchTransferVM != null && this.BatchTransferVM.InfomationItem != null
					&& this.BatchTransferVM.InfomationItem.ItemsInfo != null)
				{
					return ((IEnumerable<BatchInformation>)this.BatchTransferVM.InfomationItem.ItemsInfo).Where<BatchInformation>((BatchInformation item) => (item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)
						.Any((BatchInformation item) => item.State != BatchServiceState.Pass && item.State != BatchServiceState.CanNotTransfer);
				}
				return false;
			}
		}

		public bool HasConfigurationAirPlain { get; private set; }
		public bool IsOrginNetworkBookmark { get; private set; }
		public bool HasNetworkBookmark { get; private set; }
		/// <summary>
		/// Calls GetSupportDic again on every read. Nothing is cached here.
		/// </summary>
		public Dictionary<BatchServiceType, string> RestoreSupportDic
		{
			get
			{
				return this.GetSupportDic(DeviceHostVM.SupportType.Restore);
			}
		}

		private ResoreMenuViewModel _BatchImportVM;
		/// <summary>
		/// Created on first read, which is also the only point where the bundle-changed handler is
		/// attached. There is no setter, so this instance stays in place afterwards.
		/// </summary>
		public ResoreMenuViewModel BatchImportVM
		{
			get
			{
				if (_BatchImportVM == null)
				{
					_BatchImportVM = new ResoreMenuViewModel();
					_BatchImportVM.SelectedBundleChangedHandle += new CustomTaskFunc(_BatchImportVM_SelectedBundleChangedHandle);
				}
				return _BatchImportVM;
			}
		}

		private ResoreMenuViewModel _BatchImportVM1;
		/// <summary>
		/// The getter creates the instance and attaches the same handler as BatchImportVM. An
		/// instance assigned through the setter is stored as given and raises a change
		/// notification, but no handler is attached to it here.
		/// </summary>
		public ResoreMenuViewModel BatchImportVM1
		{
			get
			{
				if (_BatchImportVM1 == null)
				{
					_BatchImportVM1 = new ResoreMenuViewModel();
					_BatchImportVM1.SelectedBundleChangedHandle += new CustomTaskFunc(_BatchImportVM_SelectedBundleChangedHandle);
				}
				return _BatchImportVM1;
			}
			set
			{
				this._BatchImportVM1 = value;
				OnPropertyChanged("BatchImportVM1");
			}
		}

		private TransferToOtherDeviceMenuViewModel _BatchTransferVM;
		public TransferToOtherDeviceMenuViewModel BatchTransferVM
		{
			get
			{
				if (_BatchTransferVM == null)
				{
					_BatchTransferVM = new TransferToOtherDeviceMenuViewModel();
				}
				return _BatchTransferVM;
			}
		}

		/// <summary>
		/// -1 means no target device is selected.
		/// </summary>
		private int _selectedTargetDeviceIndex = -1;
		public int SelectedTargetDeviceIndex
		{
			get
			{
				return _selectedTargetDeviceIndex;
			}
			set
			{
				// The order matters. The index is stored first, so MakeTransferList and
				// GetTransferInformation work from the new device. The change notifications and
				// the refresh come after the new information item is in place, because
				// AllDataForTransferChecked depends on it.
				_selectedTargetDeviceIndex = value;
				MakeTransferList();
				BatchTransferVM.InfomationItem = GetTransferInformation(_selectedTargetDeviceIndex);
				OnPropertyChanged("SelectedTargetDeviceIndex");
				OnPropertyChanged("AllDataForTransferChecked");
				BatchTransferVM.RefreshAllProperties();
			}
		}

		private int _selectedTransferToDeviceIndex = -1;
		/// <summary>
		/// An index into _transferToDeviceList. It is translated into the matching position in
		/// _connectedDeviceItemsList.
		/// </summary>
		public int SelectedTransferToDeviceIndex
		{
			get
			{
				// The first read with a non-empty list and no selection defaults to the first
				// device.
				if (_selectedTransferToDeviceIndex == -1 && _transferToDeviceList.Count > 0)
				{
					_selectedTransferToDeviceIndex = 0;
				}
				if (_transferToDeviceList != null && _transferToDeviceList.Count > 0)
				{

					// Counts positions in the connected list up to the first matching GUID.
					// Example: with connected devices [A, B, C] and B chosen, A gives 0 and B
					// gives 1, then the loop stops, so the result is 1. With no match the count
					// ends at the last index, and with an empty connected list it stays -1.
					int deviceListCount = -1;
					foreach (var deviceinfo in _connectedDeviceItemsList)
					{
						if (deviceinfo.DeviceGUID == _transferToDeviceList[_selectedTransferToDeviceIndex].DeviceGUID)
						{
							deviceListCount += 1;
							break;
						}
						deviceListCount += 1;
					}
					// The getter writes the backing field directly and does not go through the
					// setter. The transfer list and information item are therefore not rebuilt on
					// a read.
					_selectedTargetDeviceIndex = deviceListCount;
					OnPropertyChanged("SelectedTargetDeviceIndex");
				}
				return _selectedTransferToDeviceIndex;
			}
			set
			{
				_selectedTransferToDeviceIndex = value;
				if (_transferToDeviceList != null && _transferToDeviceList.Count > 0)
				{
					int deviceListCount = -1;
					foreach (var deviceinfo in _connectedDeviceItemsList)
					{
						if (deviceinfo.DeviceGUID == _transferToDeviceList[_selectedTransferToDeviceIndex].DeviceGUID)
						{
							deviceListCount += 1;
							break;
						}
						deviceListCount += 1;
					}

					// The setter goes through the SelectedTargetDeviceIndex property, so a new
					// choice rebuilds the transfer list and its information item.
					SelectedTargetDeviceIndex = deviceListCount;
				}
			}
		}

		private ICommand _StartBatchExportCommand;
		public ICommand StartBatchExportCommand
		{
			get
			{
				if (_StartBatchExportCommand == null)
				{
					_StartBatchExportCommand = new RelayCommand(
						p => this.StartBatchExportCommand_Executed()
					, p => this.StartBatchExportCommand_CanExecuted());
				}
				return _StartBatchExportCommand;
			}
		}

		public bool StartBatchExportCommand_CanExecuted()
		{
			// Always true, so this command never disables its button.
			return true;
		}

		public void StartBatchExportCommand_Executed()
		{
			// The flag is set before the work starts: true here for backup, and false before
			// restore in StartBatchImportCommand_Executed.
			IsBackUpData = true;
			StartBackup(BatchServiceWorkMode.Basic);
		}

		public string EachRestoreFilter
		{
			get
			{
				return _EachRestoreFilter;
			}
			// The assigned value is ignored. Any assignment, even null, recomputes the text from
			// the restore support dictionary, so the setter acts as a refresh trigger.
			set
			{
				_EachRestoreFilter = GetEachRestoreFilter(GetSupportDic(DeviceHostVM.SupportType.Restore));
				OnPropertyChanged("EachRestoreFilter");
			}
		}

		public string EachRestoreFilterExtension
		{
			get
			{
				return _EachRestoreFilterExtension;
			}
			// The assigned value is ignored here as well. The text is rebuilt as the file-format
			// label, a colon, and the list of extensions.
			set
			{
				_EachRestoreFilterExtension = string.Format("{0} : {1}", Res.MNU_FileFormat, GetRestoreFilterExtension());
				OnPropertyChanged("EachRestoreFilterExtension");
			}
		}

		/// <summary>
		/// Reads a filter written as description|patterns and takes the ';'-separated patterns
		/// after the first '|'. It drops any pattern already contained in the text built so far,
		/// joins the rest with ", " and removes the final comma. Example: "Backup|*.a;*.b;*.a"
		/// gives "*.a, *.b". A filter with no '|' makes arrFilter[1] throw.
		/// </summary>
		private string GetRestoreFilterExtension()
		{
			string extension = "";
			Dictionary<BatchServiceType, string> SupDic = GetSupportDic(DeviceHostVM.SupportType.Restore);
			string filter = GetSupportFileFilter(SupDic);
			string[] arrFilter = filter.Split(new[] { '|' });
			string[] arrFilterCount = arrFilter[1].Split((new[] { ';' }));

			foreach (string str in arrFilterCount)
			{
				if (!extension.Contains(str))
				{
					extension += string.Format("{0}, ", str);
				}
			}
			return extension.Remove(extension.LastIndexOf(','));
		}

		/// <summary>
		/// Builds a comma-separated list of localized names for the supported restore types, in
		/// dictionary order, and always ends it with the backup-file name. Types not handled here
		/// add nothing. TMemo2 uses the Memo name, and SNote3 and SNote both use the SNote name.
		/// </summary>
		private string GetEachRestoreFilter(Dictionary<BatchServiceType, string> SupDic)
		{
			string EachRestoreFilter = "";

			foreach (var item in SupDic)
			{
				if (item.Key == BatchServiceType.Contacts)
				{
					EachRestoreFilter += string.Format("{0}, ", Res.MSG_Phonebook);
				}
				else if (item.Key == BatchServiceType.Calendar)
				{
					EachRestoreFilter += string.Format("{0}, ", Res.MNU_Calendar);
				}
				else if (item.Key == BatchServiceType.SPlanner)
				{
					EachRestoreFilter += string.Format("{0}, ", Res.MNU_SPlanner);
				}
				else if (item.Key == BatchServiceType.Task)
				{
					EachRestoreFilter += string.Format("{0}, ", Res.MNU_Task);
				}
				else if (item.Key == BatchServiceType.Message)
				{
					EachRestoreFilter += string.Format("{0}, ", Res.MNU_Message);
				}
				else if (item.Key == BatchServiceType.Memo)
				{
					EachRestoreFilter += string.Format("{0}, ", Res.MNU_Memo);
				}
				else if (item.Key == BatchServiceType.SMemo)
				{
					EachRestoreFilter += string.Format("{0}, ", Res.MNU_SMemo);
				}
				else if (item.Key == BatchServiceType.SMemo2)
				{
					// SMemo2 adds the SMemo name only when SMemo itself is absent, so that name is
					// not listed twice.
					if (!SupDic.ContainsKey(BatchServiceType.SMemo))
					{
						EachRestoreFilter += string.Format("{0}, ", Res.MNU_SMemo);
					}
				}
				else if (item.Key == BatchServiceType.TMemo2)
				{
					EachRestoreFilter += string.Format("{0}, ", Res.MNU_Memo);
				}
				else if (item.Key == BatchServiceType.SNote3)
				{
					EachRestoreFilter += string.Format("{0}, ", Res.MNU_SNote);
				}
				else if (item.Key == BatchServiceType.SNote)
				{
					EachRestoreFilter += string.Format("{0}, ", Res.MNU_SNote);
				}
			}
			//backupFile
			EachRestoreFilter += string.Format("{0} ", Res.MNU_BackupFile);
			return EachRestoreFilter;
		}

		private ICommand _RefreshInternalMemoryCommand;
		public ICommand RefreshInternalMemoryCommand
		{
			get
			{
				if (_RefreshInternalMemoryCommand == null)
				{
					_RefreshInternalMemoryCommand = new RelayCommand(
						execute => this.RefreshInternalMemoryCommand_Execute()
						, canexecute => { return true; }
						);
				}
				return _RefreshInternalMemoryCommand;
			}
		}

		public void RefreshInternalMemoryCommand_Execute()
		{
			// The bool result is discarded. The visible effect is the updated memory properties.
			this.GetMemoryStatus();
		}

		private ICommand _StartBatchImportCommand;
		public ICommand StartBatchImportCommand
		{
			get
			{
				if (_StartBatchImportCommand == null)
				{
					_StartBatchImportCommand = new RelayCommand(
						p => this.StartBatchImportCommand_Executed()
					, p => this.StartBatchImportCommand_CanExecuted());
				}
				return _StartBatchImportCommand;
			}
		}

		public bool StartBatchImportCommand_CanExecuted()
		{
			return true;
		}

		public void StartBatchImportCommand_Executed()
		{
			// Marks the run as a restore before StartRestore, the opposite of the export command.
			IsBackUpData = false;
			StartRestore();
		}

		private ICommand _StartBatchTransferCommand;
		public ICommand StartBatchTransferCommand
		{
			get
			{
				if (_StartBatchTransferCommand == null)
				{
					_StartBatchTransferCommand = new RelayCommand(
						p => this.StartBatchTransferCommand_Executed()
					, p => this.StartBatchTransferCommand_CanExecuted());
				}
				return _StartBatchTransferCommand;
			}
		}

		public bool StartBatchTransferCommand_CanExecuted()
		{
			return true;
		}

		public void StartBatchTransferCommand_Executed()
		{
			StartBatchTransfer();
		}

		private ICommand _OpenBnRnotSupportCommand;
		public ICommand OpenBnRnotSupportCommand
		{
			get
			{
				if (_OpenBnRnotSupportCommand == null)
				{
					_OpenBnRnotSupportCommand = new RelayCommand(
						execute => this.OpenBnRnotSupportCommand_Execute()
						, canexecute => { return true; }
						);
				}
				return _OpenBnRnotSupportCommand;
			}
		}

		private void OpenBnRnotSupportCommand_Execute()
		{
			OpenBnRnotSupportPopup();
		}

		private bool OpenBnRnotSupportPopup()
		{
			// The notice is shown only for the USBAOAP connection mode, and true is returned only
			// then. The command that calls this ignores the result.
			if (DeviceHelper.Device.DeviceConnectionMode == DeviceConnectMode.USBAOAP)
			{
				Kies.UI.Dialogs.KiesMessageBox.Show(Res.MSG_ConnectedDevicdBnRFunction, Kies.Locale.Resources.Res.MNU_Notify);
				return true;
			}
			return false;

		}

		private ICommand _BackupTabSelectCommand;
		public ICommand BackupTabSelectCommand
		{
			get
			{
				if (_BackupTabSelectCommand == null)
				{
					_BackupTabSelectCommand = new RelayCommand(
						execute => this.BackupTabSelectCommand_Execute()
						, canexecute => { return true; }
						);
				}
				return _BackupTabSelectCommand;
			}
		}

		public void BackupTabSelectCommand_Execute()
		{

			// Navigation is posted at ContextIdle, so it runs after the current input and layout
			// work. The flags below are set right away, before that navigation runs.
			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
			{
				this.DeviceHost.PluginHost.PluginTree.GotoPluginNotExpanded(this.DeviceHost);
			}));
			ShowBnRChecked = true;
			ShowBackUpTabChecked = true;
		}

		private ICommand _RestoreTabSelectCommand;
		public ICommand RestoreTabSelectCommand
		{
			get
			{
				if (_RestoreTabSelectCommand == null)
				{
					_RestoreTabSelectCommand = new RelayCommand(
						execute => this.RestoreTabSelectCommand_Execute()
						, canexecute => { return true; }
						);
				}
				return _RestoreTabSelectCommand;
			}
		}

		public void RestoreTabSelectCommand_Execute()
		{
			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
			{
				this.DeviceHost.PluginHost.PluginTree.GotoPluginNotExpanded(this.DeviceHost);
			}));
			// Same pattern as the backup tab, except that the restore tab flag is the one set.
			ShowBnRChecked = true;
			ShowRestoreTabChecked = true;
		}

		private ICommand _addHistoryCommand;
		public ICommand AddHistoryCommand
		{
			get
			{
				if (_addHistoryCommand == null)
				{
					_addHistoryCommand = new RelayCommand(
						execute => this.AddHistoryCommand_Execute()
					);
				}
				return _addHistoryCommand;
			}
		}

		public void AddHistoryCommand_Execute()
		{
			this.AddHistory();
		}

		private ICommand _browseBackupFolderCommand;
		public ICommand BrowseBackupFolderCommand
		{
			get
			{
				if (_browseBackupFolderCommand == null)
				{
					_browseBackupFolderCommand = new RelayCommand(
						execute => this.BrowseBackupFolderCommand_Execute()
					);
				}
				return _browseBackupFolderCommand;
			}
		}

		private void BrowseBackupFolderCommand_Execute()
		{
			IOpenFolderDialog dialog = this.DeviceHost.PluginHost.CommonDialog.OpenFolderDlg;
			bool? result = true;
			result = dialog.ShowDialog();
			// BackupPath changes only when the dialog returns true. Cancelling keeps the old path.
			if (!(bool)result)
			{
				return;
			}
			this.BackupPath = dialog.SelectedPath;
		}


		private ICommand _otherDeviceBackupFileSelectorPopupOpenCommand;
		public ICommand OtherDeviceBackupFileSelectorPopupOpenCommand
		{
			get
			{
				if (_otherDeviceBackupFileSelectorPopupOpenCommand == null)
				{
					_otherDeviceBackupFileSelectorPopupOpenCommand = new RelayCommand(
						execute => this.OtherDeviceBackupFileSelectorPopupOpenCommand_Execute()
					);
				}
				return _otherDeviceBackupFileSelectorPopupOpenCommand;
			}
		}

		private void OtherDeviceBackupFileSelectorPopupOpenCommand_Execute()
		{
			// Lists the bundles from BatchImportVM's manager in a popup over the main window. The
			// popup is keyed by this view model's hash code. It differs from the delete popup only
			// in the false flag passed to BackupFileManagePopupVM.
			BackupFileManagePopup BackupFileManagePopupControl = new BackupFileManagePopup();
			BackupFileManagePopupControl.DataContext = new BackupFileManagePopupVM(this.BatchImportVM.Manager.ItemsList, false);

			KiesPopupFrame.Show(Application.Current.MainWindow, BackupFileManagePopupControl, Res.MNU_SelectAnotherDeviceBackupFile, false, false, true, false, this.GetHashCode().ToString());
		}


		private ICommand _deleteBackupFilePopupOpenCommand;
		public ICommand DeleteBackupFilePopupOpenCommand
		{
			get
			{
				if (_deleteBackupFilePopupOpenCommand == null)
				{
					_deleteBackupFilePopupOpenCommand = new RelayCommand(
						execute => this.DeleteBackupFilePopupOpenCommand_Execute()
					);
				}
				return _deleteBackupFilePopupOpenCommand;
			}
		}

		private void DeleteBackupFilePopupOpenCommand_Execute()
		{
			BackupFileManagePopup BackupFileManagePopupControl = new BackupFileManagePopup();
			// Same popup and title as the other-device selector, but with the flag set to true.
			BackupFileManagePopupControl.DataContext = new BackupFileManagePopupVM(this.BatchImportVM.Manager.ItemsList, true);

			KiesPopupFrame.Show(Application.Current.MainWindow, BackupFileManagePopupControl, Res.MNU_SelectAnotherDeviceBackupFile, false, false, true, false, this.GetHashCode().ToString());
		}

		private ICommand _deleteAllBackupFilesCommand;
		public ICommand DeleteAllBackupFilesCommand
		{
			get
			{
				if (_deleteAllBackupFilesCommand == null)
				{
					_deleteAllBackupFilesCommand = new RelayCommand(
						execute => this.DeleteAllBackupFilesCommand_Execute()
					);
				}
				return _deleteAllBackupFilesCommand;
			}
		}

		private void DeleteAllBackupFilesCommand_Execute()
		{
		}

		private ICommand _backupItemCheckedCommand;
		public ICommand BackupItemCheckedCommand
		{
			get
			{
				if (_backupItemCheckedCommand == null)
				{
					_backupItemCheckedCommand = new RelayCommand(
						execute => this.BackupItemCheckedCommand_Execute(execute)
					);
				}
				return _backupItemCheckedCommand;
			}
		}

		private void BackupItemCheckedCommand_Execute(object param)
		{
			// Only a BatchInformation parameter has any effect. Any other value, or null, is
			// ignored. A checked item marks its service type as selected.
			BatchInformation backupEachInformation = param as BatchInformation;
			if (backupEachInformation != null)
			{
				this.SettingBackupSelectedService(true, backupEachInformation.Type);
			}
		}

		private ICommand _backupItemUncheckedCommand;
		public ICommand BackupItemUncheckedCommand
		{
			get
			{
				if (_backupItemUncheckedCommand == null)
				{
					_backupItemUncheckedCommand = new RelayCommand(
						execute => this.BackupItemUncheckedCommand_Execute(execute)
					);
				}
				return _backupItemUncheckedCommand;
			}
		}

		private void BackupItemUncheckedCommand_Execute(object param)
		{
			BatchInformation backupEachInformation = param as BatchInformation;
			if (backupEachInformation != null)
			{
				// An unchecked item clears its service type's selection through the same helper,
				// with false.
				this.SettingBackupSelectedService(false, backupEachInformation.Type);
			}
		}

		public ICommand OpenBatchBackupSelectionPopupCommand
		{
			get
			{
				// No field holds this command, so each read of the property builds a new
				// RelayCommand.
				return new RelayCommand((arg) =>
				{
					StartFUSBackup();
				});
			}
		}

		/// <summary>
		/// Returns true on Success or Skip. Returns false when the popup is cancelled, on Fail or
		/// any other result, and when an exception is caught and logged.
		/// </summary>
		public bool StartFUSBackup()
		{
			try
			{
				Kies.Common.Util.OBRARENLogger.Log("StartFUSBackup(+)");
				FusBatchExportResult fusBatchExportResult = FusBatchExportResult.Fail;

				do
				{
					// The information item is rebuilt from the FUS support dictionary on every
					// pass, so a Retry starts from a fresh selection.
					BatchInfomationItem batchInfomationItem = this.GetEnableBatchInfoItem(this.GetSupportDic(DeviceHostVM.SupportType.FUSBackup)
																	, DeviceHostVM.SupportType.FUSBackup);
					Kies.Plugin.DeviceHost.BatchImportExport.BatchBackupSelectionPopup view = new Kies.Plugin.DeviceHost.BatchImportExport.BatchBackupSelectionPopup();
					view.DataContext = new DeviceHostVM.FusBackupPopupViewModel(
						batchInfomationItem
						, new Func<BatchInfomationItem, bool>(AllDataForBackupCheckedGetStatic)
						, new Action<BatchInfomationItem, bool>(AllDataForBackupCheckedSetStatic)
						, new Func<BatchInfomationItem, string>(SelectedDataforBackupDisplayStatic)
						, new Func<BatchInfomationItem, bool>(AnyDataforBackupDisplayStatic)
						, new Action<object>(this.BRAppShowCommand_Execute)
						, BackupPath
					);
					// Closing the popup without confirming ends the whole backup at once and
					// returns false.
					if (!KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, view, Res.MNU_DataBackUp))
					{
						return false;
					}

					MenuViewModel menuViewModel = new MenuViewModel();
					// The MenuViewModel only wraps the item. StartBackup receives the same
					// batchInfomationItem back through it.
					menuViewModel.InfomationItem = batchInfomationItem;
					fusBatchExportResult = this.StartBackup(BatchServiceWorkMode.FUS, menuViewModel.InfomationItem);

				} while (fusBatchExportResult == FusBatchExportResult.Retry);

				switch (fusBatchExportResult)
				{
					case FusBatchExportResult.Success:
						{
							// Records the success only when a PC link connection exists; without
							// one, Success still returns true. The device is marked in the device
							// DB, the current HIDSWVER is stored as the restore version, and the
							// encrypted IMEI is written under this device's registry key.
							IDeviceConnectionInfo deviceConnectionInfo = this.DeviceHelper.Device.GetPCLinkConnection();
							if (deviceConnectionInfo != null)
							{
								OBRARENLogger.Log(string.Format("FusBackup Completed: DeviceID {0}, HideVer {1} ", deviceConnectionInfo.DeviceConnectionID.ToString(), deviceConnectionInfo.GetDeviceDBProperty("HIDSWVER")));
								deviceConnectionInfo.SetDeviceDBProperty("FUSMustBackup_Async", "true");
								deviceConnectionInfo.SetDeviceDBProperty("FUSRestoreHideVer", deviceConnectionInfo.GetDeviceDBProperty("HIDSWVER"));
								string FusID = AES.Encrypt(this.DeviceHelper.Device.IMEI);
								// If this key does not exist, OpenSubKey returns null and the next
								// call throws. The catch below logs that, and the method returns
								// false.
								RegistryKey subKeyForDeviceID = Registry.CurrentUser.OpenSubKey(string.Format("Software\\Quavilor\\Kies\\DeviceDB\\{0}", deviceConnectionInfo.DeviceConnectionID.ToString()), true);
								subKeyForDeviceID.SetValue("FusID", FusID, RegistryValueKind.String);

								RegistryKey subKeyWithErrorRetry = Registry.CurrentUser.OpenSubKey(string.Format("Software\\Quavilor\\Kies2.0\\{0}", "FUS"), true);
								// Registry.GetValue returns the "" default when the value is
								// missing and null when the key is missing. IsNullOrEmpty treats
								// both cases as an empty list.
								string regKeyValue = (string)Registry.GetValue(string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies2.0\\{0}", "FUS"), "FUSDevice", "");
								if (String.IsNullOrEmpty(regKeyValue))
								{
									subKeyWithErrorRetry.SetValue("FUSDevice", deviceConnectionInfo.DeviceConnectionID.ToString(), RegistryValueKind.String); // Kies2.0\FUS
								}
								else
								{
									// Appends this device ID to the comma-separated list without
									// checking whether it is already there. Example: "id1" becomes
									// "id1,id2".
									subKeyWithErrorRetry.SetValue("FUSDevice", regKeyValue + "," + deviceConnectionInfo.DeviceConnectionID.ToString(), RegistryValueKind.String); // Kies2.0\FUS
								}
							}
						}
						return true;
					case FusBatchExportResult.Skip:
						return true;
				}
			}
			catch (Exception ex)
			{
				Kies.Common.Util.OBRARENLogger.Log("StartFUSBackup : " + ex.ToString());
			}

			return false;
		}

		public void StartFUSRestore()
		{
			// The history is refreshed first, so the bundle lookup below sees the current backup
			// list.
			this.BackUpHistoryRefresh();
			BatchRestoreSelectionPopup view = new BatchRestoreSelectionPopup();
			view.DataContext = this;
			try
			{
				// Preselects the first bundle made in FUS mode, or null if there is none. Any
				// exception from the selection is swallowed, and the popup still opens.
				this.BatchImportVM.SelectedBundle = BatchImportVM.Manager.ItemsList.FirstOrDefault(item => item.BundleInfo.Mode == BatchServiceWorkMode.FUS);
			}
			catch
			{
			}
			// The popup is bound to this view model itself. Restore starts only when the popup
			// returns true.
			if (KiesPopupFrame.Show(Application.Current.MainWindow, view, Res.MNU_RestoreStep3Title))
			{
				StartRestore();
			}
		}
		public ICommand OpenBatchRestoreSelectionPopupCommand
		{
			get
			{
				return new RelayCommand((arg) =>
				{
					StartFUSRestore();
				});
			}
		}

		/// <summary>
		/// Returns false when there is no device or no PC link connection. Otherwise it checks
		/// every connection of the parent device, and each internal, browsable drive with a nonzero
		/// total overwrites the memory properties, so the last such drive wins. It returns true
		/// even when no drive matched.
		/// </summary>
		private bool GetMemoryStatus()
		{
			long availableFreeSpace = 0;
			long totalNumberBytes = 0;

			if (DeviceHelper == null || DeviceHelper.Device == null)
			{
				return false;
			}

			IDeviceConnectionInfo deviceConnectionInfo = DeviceHelper.Device.GetPCLinkConnection();

			if (deviceConnectionInfo == null)
			{
				return false;
			}

			foreach (IDeviceConnectionInfo onlyDrive in deviceConnectionInfo.Parent.DeviceConnectionList)
			{
				if (onlyDrive.VolumeInfo == VolumeInfo.INTERNAL && onlyDrive.CanBeBrowsed)
				{
					// Both values are reset before each query, so figures from an earlier drive
					// are not carried over.
					availableFreeSpace = totalNumberBytes = 0;
					DeviceHelper.GetMemorySize(onlyDrive, ref availableFreeSpace, ref totalNumberBytes);
					if (totalNumberBytes > 0)
					{
						// Converts bytes to MB by dividing by 1048576. Example: 34359738368 bytes
						// total gives 32768, and 8589934592 bytes free gives 8192, so
						// InnerMemoryValue becomes 24576.
						InnerMemoryMaximum = totalNumberBytes > 0 ? totalNumberBytes / 1048576 : 0;
						long usedBytes = availableFreeSpace > 0 ? availableFreeSpace / 1048576 : 0; //availableFreeSpace

						InnerMemoryValue = InnerMemoryMaximum - usedBytes;
						if (InnerMemoryMaximum > 0)
						{
							InnerMemoryValue = InnerMemoryMaximum - usedBytes;
						}
						// The capacity text is formatted from the raw byte counts, as used bytes
						// (total minus free) over total bytes, not from the MB figures.
						InnerMemoryCapacity = string.Format("{0} / {1}", FormatBytes(totalNumberBytes - availableFreeSpace), FormatBytes(totalNumberBytes));
					}
				}
			}
			return true;
		}
	}
}
