/*
 * Provides the commands for batch backup, batch restore, single-file import and device-to-device
 * transfer on the device-host view model. The transfer, export and batch import commands first
 * call CheckAsyncSupportForBatch. If that returns any types, AsyncCmdType records which command to
 * resume and the device host checks those types; otherwise the matching _DO method runs at once.
 * Each _DO method builds a BatchServiceBundle, shows its popups and starts the job from the
 * progress popup's Loaded handler. The transfer and single-file flows attach a disconnect handler
 * that closes their popups and cancels the bundle, and remove it once the popup calls return.
 * Single-file import picks a service from the file's extension and the device's app profiles, and
 * hands .sbu files to the device host's restore.
 */
using Kies.Interface.Device;
using Kies.Interface.Sync;
using Kies.Locale;
using Kies.Locale.Resources;
using Kies.Plugin.DeviceHost.BatchImportExport;
using Kies.UI.Dialogs;
using Kies.UI.Util;
using DeviceHost.Model;
using DeviceHost.Pims;
using Kies.Interface;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.MVVM;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;

namespace Kies.Plugin.DeviceHost
{
    public partial class DeviceHostVM : ViewModelBase, IDisposable, IMultimediaSync, IHasChildContextMenu, IShowLoadingAnimation
    {
        /// <summary>
        /// Creates the phonebook workspace view model on the first call and reuses it afterwards,
        /// so the EndAllTasksEvent handler is attached only once. In BAT test mode the import runs
        /// from the given path. Otherwise Import is called, and only a true result marks the import
        /// tab as processing and disables the phonebook button.
        /// </summary>
        public void PhonebookImportCommand_Execute_Main(bool supportAsyncObex, string path)
        {
            if (PhonebookVM == null)
            {
                PhonebookVM = new PhonebookWorkspaceViewModel(this.DeviceHost);
                PhonebookVM.IsWifiAutoBackup = false;
                PhonebookVM.TaskManager.EndAllTasksEvent += new EventHandler(PhonebookTaskManager_EndAllTasksEvent);
            }
            // These flags are set again on every call because the view model is reused, so each
            // import sees the current async OBEX support and test-mode state.
            PhonebookVM.IsSupportAsyncObex = supportAsyncObex;

            PhonebookVM.IsInBATTest = this.DeviceHost.isBAT_TestMode;

            if (PhonebookVM.IsInBATTest)
            {
                // The method ends after this call whether it succeeds or fails; the return only
                // makes the success path explicit.
                if (PhonebookVM.BATTest_Import(path, string.Empty, null))
                {
                    return;
                }
            }
            else
            {
                if (PhonebookVM.Import())
                {
                    SetIsProcessing(CurrentImportExportTransferTab.IMPORT_TAB, Res.MNU_Phonebook, true, true, true);
                    IsEnablePhonebookButton = false;
                }
            }
        }

        /// <summary>
        /// Each command is created on the first get and cached in its backing field, so every
        /// binding receives the same instance.
        /// </summary>
        public ICommand EachItemsImportCommand
        {
            get
            {
                return _eachItemsImportCommand ?? (_eachItemsImportCommand = new RelayCommand(execute => EachItemsImportCommand_Execute()));
            }
        }

        public ICommand BatchTransferItemsCommand
        {
            get
            {
                return _batchTransferItemsCommand ?? (_batchTransferItemsCommand = new RelayCommand(execute => BatchTransferItemsCommand_Execute()));
            }
        }

        public ICommand BatchExportCommand
        {
            get
            {
                return _batchExportCommand ?? (_batchExportCommand = new RelayCommand(execute => BatchExportCommand_Execute()));
            }
        }

        /// <summary>
        /// Builds a Basic-mode bundle with one service for each list entry whose title matches a
        /// known resource title. Entries with other titles add nothing, and an entry listed twice
        /// adds its service twice. Memo and S Memo choose the newer service when the device reports
        /// the matching app profile. Example: a PIMS list holding phonebook and memo, on a device
        /// without LITE_MEMO2, and an empty multimedia list give contacts, memo and then the five
        /// fixed services, seven in all.
        /// </summary>
        public BatchServiceBundle GetEnableBundle(bool isImportItem)
        {
            BatchServiceBundle item = new BatchServiceBundle(this._ModelName, "", BatchServiceWorkMode.Basic);
            foreach (ImportOrExportPimsModel m in this.ImportExportPimsItemsList)
            {
                if (m.Title == Res.MNU_Phonebook)
                {
                    item.Add(new ContactsBatchService(this.DeviceHost));
                }
                else if (m.Title == Res.MNU_Schedule)
                {
                    item.Add(new CalendarBatchService(this.DeviceHost));
                }
                else if (m.Title == Res.MNU_TodoString)
                {
                    item.Add(new TaskIBatchService(this.DeviceHost));
                }
                else if (m.Title == Res.MNU_Message)
                {
                    item.Add(new MessageBatchService(this.DeviceHost));
                }
                else if (m.Title == Res.MNU_Memo)
                {
                    // The newer memo services also get the internal DC and default note folder,
                    // which the older ones do not take.
                    if (DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.LITE_MEMO2))
                    {
                        item.Add(new TMemo2BatchService(this.DeviceHost, _internalDC, this._SNoteDefaultFolder));
                    }
                    else
                    {
                        item.Add(new MemoBatchService(this.DeviceHost));
                    }
                }
                else if (m.Title == Res.MNU_SMemo)
                {
                    if (DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.SMEMO))
                    {
                        item.Add(new SMemo2BatchService(this.DeviceHost, _internalDC, this._SNoteDefaultFolder));
                    }
                    else
                    {
                        item.Add(new SMemoBatchService(this.DeviceHost));
                    }
                }
                else if (m.Title == Res.MNU_SNote)
                {
                    item.Add(new SNoteBatchService(this.DeviceHost, _internalDC, _SNoteDefaultFolder));
                }
                else if (m.Title == Res.MNU_SPlanner)
                {
					item.Add(new SPlannerBatchService(this.DeviceHost));
				}
			}
            foreach (ImportOrExportMultimediaModel m in this.ImportExportMultimediaItemsList)
            {
                if (m.Title == Res.MNU_Video)
                {
                    item.Add(new VideoBatchService(this.DeviceHost));
                }
                else if (m.Title == Res.MNU_Music)
                {
                    // && binds tighter than ||, so music is added when importing with import
                    // support, or when exporting with export support; isImportItem affects no
                    // other entry.
                    if(isImportItem && m.IsImportSupported || !isImportItem && m.IsExportSupported)
                        item.Add(new MusicBatchService(this.DeviceHost));
                }
                else if (m.Title == Res.MNU_Photo)
                {
                    item.Add(new PhotoBatchService(this.DeviceHost));
                }
            }
            // These five services are appended to every bundle after the list-driven ones, so they
            // always come last in the bundle order.
            item.Add(new OthersService(this.DeviceHost));
            item.Add(new ApplicationService(this.DeviceHost));
            item.Add(new EMailService(this.DeviceHost));
			item.Add(new NetworkService(this.DeviceHost));
            item.Add(new ConfigureService(this.DeviceHost));

            return item;
        }

        /// <summary>
        /// Closes the common dialog first, then the message boxes and popup frames registered under
        /// the given key. Exceptions from the popup close calls are swallowed, so disconnect
        /// cleanup carries on to cancel the bundle.
        /// </summary>
        private void CloseAllDialog(string currentPluginHashCode)
        {
            CommonDialogHelper.CloseCommonDialog();

            try
            {
                KiesMessageBox.ClosePopups(currentPluginHashCode);
                KiesPopupFrame.ClosePopups(currentPluginHashCode);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The list returned by CheckAsyncSupportForBatch is discarded here, so this command always
        /// goes straight to the file picker rather than deferring to the device host.
        /// </summary>
        public void EachItemsImportCommand_Execute()
        {
            CheckAsyncSupportForBatch();
            EachItemsImportCommand_Execute_DO();
        }

        /// <summary>
        /// When any type needs the async OBEX check, the _DO method is not called here;
        /// AsyncCmdType tells the device host to resume a batch transfer.
        /// </summary>
        public void BatchTransferItemsCommand_Execute()
        {
            List<AsyncObexType> typelist = CheckAsyncSupportForBatch();
            if (typelist.Count > 0)
            {
                this.DeviceHost.AsyncCmdType = AsyncCommandType.BatchTransfer;
                this.DeviceHost.CheckAsyncObexMulti(DeviceHelper, typelist);
            }
            else
            {
                BatchTransferItemsCommand_Execute_DO();
            }
        }
        /// <summary>
        /// Same deferral pattern as the transfer command, with AsyncCmdType set to BatchExport.
        /// </summary>
        public void BatchExportCommand_Execute()
        {
            List<AsyncObexType> typelist = CheckAsyncSupportForBatch();
            if (typelist.Count > 0)
            {
                this.DeviceHost.AsyncCmdType = AsyncCommandType.BatchExport;
                this.DeviceHost.CheckAsyncObexMulti(DeviceHelper, typelist);
            }
            else
            {
                BatchExportCommand_Execute_DO();
            }
        }

        /// <summary>
        /// Returns without doing anything unless at least one connected device exists and a target
        /// is selected. A true result from the preparation popup opens the progress popup, whose
        /// Loaded handler attaches the finished handler and then starts the transfer to the target
        /// device.
        /// </summary>
        public void BatchTransferItemsCommand_Execute_DO()
        {
            if ((ConnectedDeviceItemsList == null) || (ConnectedDeviceItemsList.Count < 1) || SelectedTargetDeviceIndex == -1)
                return;

            // false selects export support for music, since this flow sends data from this device
            // to another.
            BatchServiceBundle targetbundle = GetEnableBundle(false);
            BatchExportMenuViewModel BEMVM = new BatchExportMenuViewModel(this.DeviceHost, targetbundle);
            BatchPreExportPopup BPEP = new BatchPreExportPopup();
            BPEP.DataContext = BEMVM;
            BEMVM.IsJobEnd = false;
            BatchExportPopup BEP = null;

            // Declared before it is assigned so the same delegate can be removed at the end. The
            // lambda captures BEP and BPEP as variables, so it closes whichever popup exists when
            // the disconnect arrives; BPEP is set to null once the preparation step ends.
            DeviceEventHandler disconnectedHandler = null;
            this.DeviceHost.PluginHost.DeviceCenter.OnDeviceDisconnected += disconnectedHandler = new DeviceEventHandler((IDeviceHelper deviceHelper) =>
            {
                // Only the disconnect of this view model's own device triggers cleanup; other
                // devices disconnecting are ignored.
                if (deviceHelper.Device.DeviceGUID == this.DeviceHelper.Device.DeviceGUID)
                {
                    try
                    {
                        if (BEP != null)
                        {
                            BEP.Close();
                        }
                        if (BPEP != null)
                        {
                            BPEP.Close();
                        }

                        CloseAllDialog("PimsImportExport");
                        if (targetbundle != null)
                        {
                            targetbundle.Cancel();
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
            });

            // A true result leads into the transfer; any other result skips straight to removing
            // the disconnect handler.
            if (KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, BPEP, Res.MSG_AllExport))
            {
                // CleanUpTheList is called before initProgressManager, so the progress manager is
                // set up from the list as it stands after cleanup.
                BEMVM.TargetBundle.CleanUpTheList();
                BEMVM.initProgressManager(BEMVM.TargetBundle);
                // Clearing the data context and the reference releases the preparation popup and
                // makes the disconnect handler skip closing it.
                BPEP.DataContext = null;
                BPEP = null;

                BEP = new BatchExportPopup();
                BEP.DataContext = BEMVM;

                // Starting the work from Loaded means the progress window exists before the bundle
                // runs, and the finished handler is attached before the export starts.
                BEP.Loaded += (loadedSender, eargs) =>
                {
                    targetbundle.BatchItemImportExport_Finished += (sender, saveFailReason) =>
                    {
                        BEMVM.IsJobEnd = true;
                        BEMVM.Jobdate = targetbundle.SavedTime;
                        BEMVM.TransTotalSize = targetbundle.FileSize;

                        // The bundle is recorded with the bundle manager only if items remain
                        // after cleanup; a job that leaves an empty list is not saved.
                        targetbundle.CleanUpTheList();
                        if (targetbundle.ItemList.Count != 0)
                        {
                            BatchServiceBundleManager tbundlemanager = BatchServiceBundleManagerHelper.LoadManager(this.DeviceHost);
                            tbundlemanager.Add(targetbundle);
                            BatchServiceBundleManagerHelper.SaveInformation(tbundlemanager);
                        }
                    };

                    // SelectedTargetDeviceIndex is read again here, so the target is the device
                    // selected when the progress popup loads, not necessarily when the command
                    // started.
                    IDeviceHelper targetdevicehelper = this.DeviceHost.PluginHost.DeviceCenter.GetDeviceHelper(ConnectedDeviceItemsList[SelectedTargetDeviceIndex]);
                    targetbundle.ExportToOtherDevice(targetdevicehelper);
                };

                // A false result from the progress popup cancels the bundle; a true result leaves
                // it to finish.
                if (!KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, BEP, Res.MSG_AllExport, false))
                {
                    BEMVM.TargetBundle.Cancel();
                }
            }
            // The handler is removed only after both popup calls have returned, so it covers the
            // whole dialog flow.
            this.DeviceHost.PluginHost.DeviceCenter.OnDeviceDisconnected -= disconnectedHandler;
        }

        /// <summary>
        /// Builds an OpenFileDialog filter string of description|pattern pairs. The first pair,
        /// under the all-files title, gathers the patterns of every supported type plus *.sbu. Then
        /// comes one pair per supported type in dictionary enumeration order, and last the
        /// backup-file pair. Only the dictionary keys are read. Example: keys Contacts and Message
        /// give the all-files title, "*.spb;*.spba;*.npf;*.mdb;*.lef;*.csv;*.vcf;*.sme;*.sbu", then
        /// the phonebook pair, the message pair "*.sme" and the backup pair "*.sbu".
        /// </summary>
        public static string GetSupportFileFilter(Dictionary<BatchServiceType, string> SupDic)
        {
            string tempfilter = String.Empty;

            // Every pattern added in the loop below ends with a semicolon, so appending *.sbu
            // afterwards closes the all-files group correctly.
            tempfilter += string.Format("{0}|", Res.MNU_AllFiles);
            foreach (KeyValuePair<BatchServiceType, string> item in SupDic)
            {
                if (item.Key == BatchServiceType.Contacts)
                {
                    tempfilter += "*.spb;*.spba;*.npf;*.mdb;*.lef;*.csv;*.vcf;";
                }
                else if (item.Key == BatchServiceType.Calendar)
                {
                    tempfilter += "*.ssc;*.nsf;";
                }
                else if (item.Key == BatchServiceType.SPlanner)
                {
                    tempfilter += "*.ssc;*.std;*.nsf;*.ntf;";
                }
                else if (item.Key == BatchServiceType.Task)
                {
                    tempfilter += "*.std;*.ntf;";
                }
                else if (item.Key == BatchServiceType.Message)
                {
                    tempfilter += "*.sme;";
                }
                else if (item.Key == BatchServiceType.Memo)
                {
                    tempfilter += "*.smm;*.nmf;";
                }
                else if (item.Key == BatchServiceType.SMemo)
                {
                    // When SMemo2 is also supported, its branch adds *.smm, so the SMemo branch
                    // leaves it out of the all-files group.
                    if (SupDic.ContainsKey(BatchServiceType.SMemo2))
                        tempfilter += "*.ssm;*.nmf;";
                    else
                        tempfilter += "*.ssm;*.smm;*.nmf;";
                }
                else if (item.Key == BatchServiceType.SMemo2)
                {
                    tempfilter += "*.smm;*.ssn;";
                }
                else if (item.Key == BatchServiceType.TMemo2)
                {
                    tempfilter += "*.smm;*.ssn;*.nmf;";
                }
                else if (item.Key == BatchServiceType.SNote)
                {
                    tempfilter += "*.ssn;";
                }
                else if (item.Key == BatchServiceType.SNote3)
                {
                    tempfilter += "*.ssn;*.sn3;";
                }
            }
            tempfilter += "*.sbu|";
            foreach (KeyValuePair<BatchServiceType, string> item in SupDic)
            {
                if (item.Key == BatchServiceType.Contacts)
                {
                    tempfilter += string.Format("{0}|*.spb;*.spba;*.npf;*.mdb;*.lef;*.csv;*.vcf|", Res.MSG_Phonebook);
                }
                else if (item.Key == BatchServiceType.Calendar)
                {
                    tempfilter += string.Format("{0}|*.ssc;*.nsf|", Res.MNU_Calendar);
                }
                else if (item.Key == BatchServiceType.SPlanner)
                {
                    tempfilter += string.Format("{0}|*.ssc;*.std;*.nsf;*.ntf|", Res.MNU_SPlanner);
                }
                else if (item.Key == BatchServiceType.Task)
                {
                    tempfilter += string.Format("{0}|*.std;*.ntf|", Res.MNU_Task);
                }
                else if (item.Key == BatchServiceType.Message)
                {
                    tempfilter += string.Format("{0}|*.sme|", Res.MNU_Message);
                }
                else if (item.Key == BatchServiceType.Memo)
                {
                    tempfilter += string.Format("{0}|*.smm;*.nmf|", Res.MNU_Memo);
                }
                else if (item.Key == BatchServiceType.SMemo)
                {
                    // When both SMemo and SMemo2 are present, the SMemo entry also covers *.ssn
                    // and the SMemo2 branch below adds nothing, so only one entry carries the S
                    // Memo title.
                    if (SupDic.ContainsKey(BatchServiceType.SMemo2))
                        tempfilter += string.Format("{0}|*.ssm;*.smm;*.nmf;*.ssn|", Res.MNU_SMemo);
                    else
                        tempfilter += string.Format("{0}|*.ssm;*.smm;*.nmf|", Res.MNU_SMemo);
                }
                else if (item.Key == BatchServiceType.SMemo2)
                {
                    if (!SupDic.ContainsKey(BatchServiceType.SMemo))
                        tempfilter += string.Format("{0}|*.smm;*.ssn|", Res.MNU_SMemo);
                }
                else if (item.Key == BatchServiceType.TMemo2)
                {
                    tempfilter += string.Format("{0}|*.smm;*.ssn;*.nmf|", Res.MNU_Memo);
                }
                else if (item.Key == BatchServiceType.SNote)
                {
                    tempfilter += string.Format("{0}|*.ssn|", Res.MNU_SNote);
                }
                else if (item.Key == BatchServiceType.SNote3)
                {
                    tempfilter += string.Format("{0}|*.ssn;*.sn3|", Res.MNU_SNote);
                }
            }
            // The last pair has no trailing bar, which keeps the whole string a well-formed list
            // of bar-separated pairs.
            tempfilter += string.Format("{0}|*.sbu", Res.MNU_BackupFile);

            return tempfilter;
        }

        /// <summary>
        /// Maps the file's extension, upper-cased so the match ignores case, to a service built
        /// from the folder and file name. Where several services share an extension, the device's
        /// app profiles decide which one is used. Returns null for an unknown extension, for a path
        /// with no extension, or when no required app is supported.
        /// </summary>
        private BatchService GetBatchServiceByExtention(string filePath)
        {
            string FileName = Path.GetFileName(filePath);
            string FolderName = Path.GetDirectoryName(filePath);
            string ExtentionName = Path.GetExtension(filePath);
            BatchService service = null;

            if (ExtentionName.ToUpper().Equals(".SPB") || ExtentionName.ToUpper().Equals(".SPBA") || ExtentionName.ToUpper().Equals(".NPF") ||
                                 ExtentionName.ToUpper().Equals(".MDB") || ExtentionName.ToUpper().Equals(".LEF") || ExtentionName.ToUpper().Equals(".CSV") || ExtentionName.ToUpper().Equals(".VCF"))
            {
                service = new ContactsBatchService(FolderName, FileName);
            }
            else if (ExtentionName.ToUpper().Equals(".SSC") || ExtentionName.ToUpper().Equals(".SSCA") || ExtentionName.ToUpper().Equals(".NSF"))
            {
                // Calendar files use the S Planner service when the device supports the lite
                // calendar app and its Calendar profile passes this CheckItem test. Lite calendar
                // alone gives the plain calendar service, and no lite calendar gives no service.
                if (DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.LITE_CALENDAT) && DeviceHost.DeviceHelper.Device.GetDeviceProfile("Calendar") != null && DeviceHost.DeviceHelper.Device.GetDeviceProfile("Calendar").CheckItem(589934))
                {
                    service = new SPlannerBatchService(FolderName, FileName);
                }
                else if (DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.LITE_CALENDAT))
                {
                    service = new CalendarBatchService(FolderName, FileName);
                }
            }
            else if (ExtentionName.ToUpper().Equals(".STD") || ExtentionName.ToUpper().Equals(".NTF"))
            {
                // These two checks run one after the other, so when both hold, the task service
                // assigned second replaces the S Planner service.
                if (DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.LITE_CALENDAT) && DeviceHost.DeviceHelper.Device.GetDeviceProfile("Calendar") != null && DeviceHost.DeviceHelper.Device.GetDeviceProfile("Calendar").CheckItem(589934))
                {
                    service = new SPlannerBatchService(FolderName, FileName);
                }

                if (DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.LITE_TASK))
                {
                    service = new TaskIBatchService(FolderName, FileName);
                }
            }
            else if (ExtentionName.ToUpper().Equals(".SME"))
            {
                service = new MessageBatchService(FolderName, FileName);
            }
            else if (ExtentionName.ToUpper().Equals(".SMM"))
            {
                // .smm always maps to the plain memo service, with no device check.
                service = new MemoBatchService(FolderName, FileName);
            }
            else if (ExtentionName.ToUpper().Equals(".NMF"))
            {
                // For .nmf the memo apps are checked before the S Memo apps, so a device reporting
                // both gets the memo service.
                if (DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.LITE_MEMO) || DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.LITE_MEMO2))
                {
                    service = new MemoBatchService(FolderName, FileName);
                }
                else if (DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.LITE_SMEMO) || DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.SMEMO))
                {
                    service = new SMemoBatchService(FolderName, FileName);
                }
            }
            else if (ExtentionName.ToUpper().Equals(".SSM"))
            {
                service = new SMemoBatchService(FolderName, FileName);
            }
            else if (ExtentionName.ToUpper().Equals(".SSN"))
            {
                // For .ssn the first matching profile wins, in the order S Note, LITE_MEMO2,
                // SMEMO, then S Note 3.
                if (DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.LITE_SNOTE))
                {
                    service = new SNoteBatchService(FolderName, FileName);
                }
                else if (DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.LITE_MEMO2))
                {
                    service = new TMemo2BatchService(FolderName, FileName);
                }
                else if (DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.SMEMO))
                {
                    service = new SMemo2BatchService(FolderName, FileName);
                }
                else if (DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.LITE_SNOTE3))
                {
                    service = new SNote3BatchService(FolderName, FileName);
                }
            }
            else if (ExtentionName.ToUpper().Equals(".SN3"))
            {
                if (DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.LITE_SNOTE3))
                {
                    service = new SNote3BatchService(FolderName, FileName);
                }
            }

            return service;
        }
        /// <summary>
        /// The filter is built from the types supported for restore. The picker allows one file and
        /// does not check that it exists, so existence is tested below and a missing path is
        /// skipped. .sbu backups go to the device host's full restore, and every other file goes to
        /// StartEachBatchService. Cancelling the picker does nothing.
        /// </summary>
        public void EachItemsImportCommand_Execute_DO()
        {
            Dictionary<BatchServiceType, string> SupDic = GetSupportDic(SupportType.Restore);
            string tempfilter = GetSupportFileFilter(SupDic);

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = false;
            openFileDialog.CheckFileExists = false;
            openFileDialog.CheckPathExists = false;
            openFileDialog.Filter = tempfilter;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string[] filelist = openFileDialog.FileNames;
                foreach (string filetest in filelist)
                {
                    if (System.IO.File.Exists(filetest))
                    {
                        string ExtentionName = Path.GetExtension(filetest);
                        if (ExtentionName.ToUpper().ToUpper().Equals(".SBU"))
                        {
                            // The restore is queued on the dispatcher, so it runs after this
                            // command handler has returned.
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.DeviceHost.SBUPath = filetest;
                                this.DeviceHost.StartRestore();

                            }));
                        }
                        else
                        {
                            StartEachBatchService(filetest);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the single matched service in a Basic-mode bundle whose folder is the file's
        /// directory, and shows it in the lite popup. The Loaded handler sets up progress, attaches
        /// the finished handler and queues the import. A file with no matching service returns
        /// early and shows nothing.
        /// </summary>
        private void StartEachBatchService(string filetest)
        {
            BatchService mediaService = GetBatchServiceByExtention(filetest);
            if (mediaService == null)
            {
                return;
            }

            BatchServiceBundle targetbundle = new BatchServiceBundle(this._ModelName, "", BatchServiceWorkMode.Basic);
            targetbundle.FolderPath = Path.GetDirectoryName(filetest);
            String ExtentionName = Path.GetExtension(filetest);
            targetbundle.Add(mediaService);

            BatchExportMenuViewModel BEMVM = new BatchExportMenuViewModel(this.DeviceHost, targetbundle);
            var BEP = new BatchExportLitePopup();
            BEP.SetUIForRestore(false);
            BEP.DataContext = BEMVM;

            DeviceEventHandler disconnectedHandler = null;
            // The handler cancels the bundle through the view model, so a disconnect during the
            // import stops it and closes the popup.
            this.DeviceHost.PluginHost.DeviceCenter.OnDeviceDisconnected += disconnectedHandler = new DeviceEventHandler((IDeviceHelper deviceHelper) =>
            {
                if (deviceHelper.Device.DeviceGUID == this.DeviceHelper.Device.DeviceGUID)
                {
                    try
                    {
                        if (BEP != null)
                        {
                            BEP.Close();
                        }

                        CloseAllDialog("PimsImportExport");
                        if (BEMVM != null && BEMVM.TargetBundle != null)
                        {
                            BEMVM.TargetBundle.Cancel();
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
            });

            BEP.Loaded += (loadedSender, eargs) =>
            {
                BEMVM.initProgressManager(BEMVM.TargetBundle);
                // The shared progress manager, internal DC and default note folder are passed to
                // the bundle here, because services built from a file path receive none of them.
                BEMVM.TargetBundle.SetProgressManager(this.DeviceHost.PluginHost.BatChExportImportProgressManager);
                BEMVM.TargetBundle.SetInternalDCAndSnoteDefaultFolder(this._internalDC, this._SNoteDefaultFolder);

                BEMVM.TargetBundle.BatchItemImportExport_Finished += (sender, saveFailReason) =>
                {
                    if (BEMVM == null)
                    {
                        return;
                    }
                    
                    if (BEMVM.TargetBundle == null)
                    {
                        return;
                    }

                    // When any service failed, the popup switches to its unstable-complete layout,
                    // but the job is still marked ended and the import date is still saved.
                    if (!BEMVM.TargetBundle.AllServicesSuccess)
                    {
                        BEP.SetUIForBatchUnstableComplete();
                    }
                    BEMVM.IsJobEnd = true;
                    BEMVM.Jobdate = DateTime.Now;
                    BEMVM.TransTotalSize = BEMVM.TargetBundle.FileSize;

                    // The last-imported date is saved on every completion, partial ones included.
                    Kies.Plugin.DeviceHost.Properties.Settings.Default.LastImportedDate = DateTime.Now;
                    Kies.Plugin.DeviceHost.Properties.Settings.Default.Save();
                };
                // The import is queued, so it starts after the Loaded handler returns. The device
                // host is assigned to the bundle first because the services were created from the
                // file path alone.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    BEMVM.TargetBundle.DeviceHost = this.DeviceHost;
                    BEMVM.TargetBundle.Import();
                }));
            };

            // Unlike the export flows, the result of Show is not checked, so closing the popup
            // does not cancel the bundle here.
            KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, BEP, Res.MNU_RestoreStep3Title, false, false, true, false, this.GetHashCode().ToString());
            this.DeviceHost.PluginHost.DeviceCenter.OnDeviceDisconnected -= disconnectedHandler;
        }

        /// <summary>
        /// Runs a backup. The bundle comes from the types supported for backup, in FUS mode with
        /// the backup purpose. After the preparation popup is confirmed, the progress popup is
        /// bound to a separate BatchBackupViewModel that shares the same bundle. When the job
        /// finishes, its information is saved if items remain.
        /// </summary>
        public void BatchExportCommand_Execute_DO()
        {
            Dictionary<BatchServiceType, string> SupDic = GetSupportDic(SupportType.BackUp);
            BatchInfomationItem item = GetEnableBatchInfoItem(SupDic, SupportType.BackUp);
            BatchServiceBundle targetbundle = BatchServiceBundleManagerHelper.GetSelectedBundle(item, BatchServiceWorkMode.FUS, BundlePurpose.BackUp, this.DeviceHost, this._internalDC, this._SNoteDefaultFolder);
            BatchExportMenuViewModel BEMVM = new BatchExportMenuViewModel(this.DeviceHost, targetbundle);

            var BPEP = new BatchPreExportPopup();
            BPEP.DataContext = BEMVM;
            BEMVM.IsJobEnd = false;

            if (KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, BPEP, Res.MSG_AllExport))
            {
                BEMVM.TargetBundle.CleanUpTheList();
                BEMVM.initProgressManager(BEMVM.TargetBundle);
                BPEP.DataContext = null;
                BPEP = null;

                var BEP = new BatchExportPopup();
                BatchBackupViewModel BackupPopUpVM = new BatchBackupViewModel();
                BackupPopUpVM.DeviceHost = this.DeviceHost;
                BackupPopUpVM.TargetBundle = BEMVM.TargetBundle;

                // When cleanup leaves no items, the method returns before the progress popup is
                // shown and before the export starts.
                if (BackupPopUpVM.TargetBundle.ItemList.Count == 0)
                {
                    return;
                }

                BackupPopUpVM.initProgressManager(BackupPopUpVM.TargetBundle);

                BEP.DataContext = BackupPopUpVM;
                BEP.Loaded += (loadedSender, eargs) =>
                {
                    // targetbundle and BackupPopUpVM.TargetBundle are the same object, passed in
                    // through BEMVM, so the handler watches the bundle that Export runs.
                    targetbundle.BatchItemImportExport_Finished += (sender, saveFailReason) =>
                    {
                        BackupPopUpVM.IsJobEnd = true;
                        BackupPopUpVM.Jobdate = targetbundle.SavedTime;
                        BackupPopUpVM.TransTotalSize = targetbundle.FileSize;

                        targetbundle.CleanUpTheList();
                        if (targetbundle.ItemList.Count != 0)
                        {
                            // The stored list is loaded before the new item is appended, so the
                            // saved list keeps earlier backups. The new item is also saved on its
                            // own before the list is saved.
                            BatchInfomationData Info = BatchServiceBundleManagerHelper.LoadInformation();
                            var NewItem = BatchServiceBundleManagerHelper.GetBatchInfomationItemFromBatchServiceBundle(BackupPopUpVM.TargetBundle);

                            BatchServiceBundleManagerHelper.SaveInformation(NewItem);
                            Info.Add(NewItem);
                            BatchServiceBundleManagerHelper.SaveInformation(Info);
                        }
                    };
                    BackupPopUpVM.TargetBundle.Export();
                };

                // The popup is registered under this view model's hash code. A false result
                // cancels the backup.
                if (!KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, BEP, Res.MNU_DataBackUp, false, false, true, false, this.GetHashCode().ToString()))
                {
                    BackupPopUpVM.TargetBundle.Cancel();
                }
            }
        }

        public ICommand BatchimportCommand
        {
            get
            {
                return _batchimportCommand ?? (_batchimportCommand = new RelayCommand(execute => BatchimportCommand_Execute()));
            }
        }
        /// <summary>
        /// Same deferral pattern as the other batch commands, with AsyncCmdType set to BatchImport.
        /// </summary>
        public void BatchimportCommand_Execute()
        {
            List<AsyncObexType> typelist = CheckAsyncSupportForBatch();
            if (typelist.Count > 0)
            {
                this.DeviceHost.AsyncCmdType = AsyncCommandType.BatchImport;
                this.DeviceHost.CheckAsyncObexMulti(DeviceHelper, typelist);
            }
            else
            {
                BatchimportCommand_Execute_DO();
            }
        }
    }
}
