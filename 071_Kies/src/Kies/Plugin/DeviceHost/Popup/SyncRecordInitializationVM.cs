/*
 * Backs the sync-initialization popup. The constructor stores the target, data-store name,
 * direction and sync folder, then builds the title and comment texts from them. The continue
 * command confirms and closes the dialog passed as its parameter. The reset command first asks for
 * OK/Cancel, then deletes the metadata directory derived from the sync folder. Only when that
 * delete succeeds does it set IsInitSync and close the dialog.
 */
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace Kies.Plugin.DeviceHost.Popup
{
    class SyncRecordInitializationVM : ViewModelBase
    {
        string _targetName = string.Empty;
        string _dsName = string.Empty;
        string _sDirect = string.Empty;
        string _sSyncFolder = string.Empty;

        /// <summary>
        /// Becomes true only on the reset path after the metadata delete succeeds. As a plain field
        /// it raises no change notification.
        /// </summary>
        public bool IsInitSync = false;

        #region Properties

        private string _txtTitle1 = "";

        /// <summary>
        /// Each text property raises OnPropertyChanged so the bound view refreshes. All four are
        /// assigned once, in formLoaded.
        /// </summary>
        public string txtTitle1
        {
            get { return _txtTitle1; }
            set
            {
                _txtTitle1 = value;
                base.OnPropertyChanged("txtTitle1");
            }
        }

        private string _txtTitle2 = "";

        public string txtTitle2
        {
            get { return _txtTitle2; }
            set
            {
                _txtTitle2 = value;
                base.OnPropertyChanged("txtTitle2");
            }
        }

        private string _txtComment1 = "";

        public string txtComment1
        {
            get { return _txtComment1; }
            set
            {
                _txtComment1 = value;
                base.OnPropertyChanged("txtComment1");
            }
        }

        private string _txtComment2 = "";

        public string txtComment2
        {
            get { return _txtComment2; }
            set
            {
                _txtComment2 = value;
                base.OnPropertyChanged("txtComment2");
            }
        }

        #endregion
    
        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public SyncRecordInitializationVM(string target, string datastore, string direct, string folder)
        {
            Trace.WriteLine("Popup SyncRecordInitializationVM..");
            this._targetName = target;
            this._dsName = datastore;
            // Upper-casing lets "device", "Device" and "DEVICE" all match the checks in
            // formLoaded. A null direct throws here.
            this._sDirect = direct.ToUpper();
            this._sSyncFolder = folder;

            formLoaded();
        }

        #endregion constructor

        #region Data Initialzing

        private void formLoaded()
        {
            // Make Message
            string strDevice = Res.MNU_Device;

            string strFrom = "";
            string strTo = "";

            // For "DEVICE" the device is the source and the target is the destination; "TARGET"
            // swaps them. Any other value leaves strFrom and strTo empty.
            if (_sDirect == "DEVICE")
            {
                strFrom = strDevice;
                strTo = _targetName;
            }
            else if (_sDirect == "TARGET")
            {
                strFrom = _targetName;
                strTo = strDevice;
            }

            // "BOTH" uses messages that name the device, the target and the data store. Every
            // other direction uses the one-side messages, so an unknown direction formats them
            // with empty names.
            if (_sDirect == "BOTH")
            {
                txtTitle1 = string.Format(Res.MSG_PIMSSyncDeletedBoth, strDevice, _targetName, _dsName);
                txtTitle2 = string.Format(Res.MSG_PIMSSyncWillbeDeletedBoth, strDevice, _targetName, _dsName);
            }
            else
            {
                txtTitle1 = string.Format(Res.MSG_PIMSSyncDeletedOneSide, strFrom, _dsName);
                txtTitle2 = string.Format(Res.MSG_PIMSSyncWillbeDeletedOneSide, strFrom, _dsName, strTo);
            }

            txtComment1 = string.Format(Res.MSG_PIMSSyncInitialComment, _dsName);

            txtComment2 = Res.MSG_PIMSSyncAfterInitialAutoStartSync;
        }


        #endregion

        #region Command

        private RelayCommand _commandContinue;
        public ICommand commandContinue
        {
            get
            {
                if (_commandContinue == null)
                {
                    // The canExecute delegate returns true, so the button is never disabled by
                    // this command.
                    _commandContinue = new RelayCommand((param) => commandContinue_Execute(param),
                        (canExecute) =>
                        {
                            return true;
                        });
                }
                return this._commandContinue;
            }
        }
        /// <summary>
        /// The parameter must be the SyncRecordInitialization view itself; any other object leaves
        /// the dialog open.
        /// </summary>
        public void commandContinue_Execute(object sender)
        {
            SyncRecordInitialization dlg = sender as SyncRecordInitialization;
            if (dlg != null)
            {
                dlg.DialogResult = true;
                dlg.Close();
            }
        }

        private RelayCommand _commandReset;
        public ICommand commandReset
        {
            get
            {
                if (_commandReset == null)
                {
                    _commandReset = new RelayCommand((param) => commandReset_Execute(param),
                        (canexecute) =>
                        {
                            return true;
                        });
                }
                return _commandReset;
            }
        }
        public void commandReset_Execute(object sender)
        {
            SyncRecordInitialization dlg = sender as SyncRecordInitialization;
            if (dlg == null)
                return;

            string strMsg = string.Format(Res.MSG_PIMSSyncNotDelete, _dsName);
            // The warning is separated from the not-deleted message by a blank line.
            strMsg += "\n\n" + Res.MSG_PIMSSyncInitialWarning;
            string strTitle = Res.MSG_PIMSSyncInitial;

            MessageBoxResult result = KiesMessageBox.Show(Application.Current.MainWindow, strMsg, strTitle, MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                // If the delete fails, DeleteMetadata has already shown the error, the dialog
                // stays open and IsInitSync stays false.
                if (!this.DeleteMetadata())
                    return;
                IsInitSync = true;
                dlg.DialogResult = true;
                dlg.Close();
            }
        }

        /// <summary>
        /// Deletes the parent of the sync folder, not the folder itself: for "C:\a\b\sync" it
        /// removes "C:\a\b" and everything under it. Returns false when the delete failed.
        /// </summary>
        bool DeleteMetadata()
        {
            // A folder string with no backslash returns true without deleting anything, so the
            // reset still goes ahead. A trailing backslash, as in "C:\a\sync\", makes the path
            // "C:\a\sync", which is the folder itself.
            int index = _sSyncFolder.LastIndexOf("\\");
            if(index < 0)
                return true;

            string sMetadataPath = _sSyncFolder.Substring(0, index);
           
            try
            {
                // An index of 0, as for "\sync", yields an empty path. Directory.GetFiles then
                // throws ArgumentException, which neither catch handles, so it reaches the
                // command.
                ForceDeleteDirectory(sMetadataPath);
                return true;
            }
            catch (System.IO.IOException ex)
            {
                KiesMessageBox.Show("Res.MMW_MSG_DeleteFail:" + ex.Message);
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                KiesMessageBox.Show("Res.CMN_FileAuthorizeFail");
                return false;
            }
        }

        /// <summary>
        /// Deletes depth-first: files first, then each subdirectory recursively, then the directory
        /// itself. Attributes are reset to Normal because File.Delete refuses read-only files. A
        /// missing directory throws DirectoryNotFoundException, which is an IOException, so
        /// DeleteMetadata reports it.
        /// </summary>
        public static bool ForceDeleteDirectory(string target_dir)
        {
            bool vReturn = false;
            string[] files = Directory.GetFiles(target_dir);
            string[] dirs = Directory.GetDirectories(target_dir);

            foreach (string file in files)
            {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            foreach (string dir in dirs)
            {
                ForceDeleteDirectory(dir);
            }

            // A non-recursive delete works here because everything inside was removed above.
            // Anything created in the meantime makes it throw IOException.
            Directory.Delete(target_dir, false);

            return vReturn;
        }


        #endregion
    }
}
