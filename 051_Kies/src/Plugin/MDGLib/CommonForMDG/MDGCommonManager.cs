/*
 * Shared manager for backup import that registers progress callbacks with the native library
 * matching _backUpType and runs the export on a worker thread. ImportExport2SBU stores the folder
 * in m_backupFolderPath and starts ExportThread. ExportThread reads that field, runs the per-type
 * export and reports a uint status through ExportCompleted. Progress delegates set by SetProgress
 * stay in fields for the manager's lifetime. DeInit and Cancel call only the Apple library.
 */
using System;
using Kies.Interface.Util;

/*
 *	MDG Common Wrapper CommonAPI
 */
namespace Kies.Plugin.MDGLib.CommonForMDG
{
    public class MDGCommonManager
    {
        /// <summary>
        /// Holding the delegates here keeps them reachable by the garbage collector while native
        /// code may still call them.
        /// </summary>
        private CommonForMDG.PROGRESS_NOTIFY _importProgress;
        private CommonForMDG.PROGRESS_NOTIFY _exportProgress;
        public BackupType _backUpType;
        public string m_backupFolderPath = "";
        public string m_sbuFilePath = "";

        public event OnExportCompleted ExportCompleted;

        public bool DeInit()
        {
            KiesLogger.Log("[MDG]Interface Delete");
            return AppleInterface.iPhone_DeleteInterface();
        }

        public bool SetProgress(CommonForMDG.PROGRESS_NOTIFY importProgress, CommonForMDG.PROGRESS_NOTIFY exportProgress)
        {
             KiesLogger.Log("[MDG] SetProgress start");
            // A null import callback rejects the call before anything is stored; a null export
            // callback is accepted and forwarded.
            if (importProgress == null)
                return false;

            _importProgress = importProgress;
            _exportProgress = exportProgress;

            // Only Apple, Nokia and LG forward the callbacks; any other type just stores them and
            // still returns true.
            if (_backUpType == BackupType.Apple)
            {
                AppleInterface.iPhone_SetProgress(_importProgress, _exportProgress);
            }
            else if (_backUpType == BackupType.Nokia)
            {
                NBUInterface.NBU_SetProgress(_importProgress, _exportProgress);
            }
            else if (_backUpType == BackupType.LG)
            {
                LGInterface.SetProgress(_importProgress, _exportProgress);
            }
            KiesLogger.Log("[MDG] SetProgress End");
            return true;
        }

        public void Cancel()
        {
            KiesLogger.Log("[MDG] MDG Cancel");
            AppleInterface.iPhone_Cancel();
        }

        public virtual int GetBackupInfo(string backupFolder, out BackupInfoApple_Import backupInfo)
        {
            BackupInfoApple_Import info = new BackupInfoApple_Import();
            backupInfo = info;
            return 0;
        }

        public bool ImportExport2SBU(string backupFolder, long exportType)
        {
            KiesLogger.Log("[MDG] Export to Memory start");

            if (backupFolder == null || backupFolder.Length == 0)
                return false;

            // ExportThread reads this field after it starts, so a second call before that can
            // change the folder the first export uses.
            m_backupFolderPath = backupFolder;

            // The method returns true as soon as the thread starts; the outcome arrives later
            // through ExportCompleted, raised on this worker thread rather than the caller's.
            System.Threading.Thread _gettingThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(ExportThread));
            _gettingThread.Start(exportType);
            return true;
        }

        private void ExportThread(object obj)
        {
            if (_backUpType == BackupType.Apple)
            {
                AppleInterface.iPhone_ClearDataManger();
            }

            try
            {
                uint result = 0;
                if (_backUpType == BackupType.Apple)
                {
                    // obj must be the boxed long from ImportExport2SBU; unboxing anything else
                    // throws, and the catch below reports 0x80100026.
                    result = AppleInterface.iPhone_ExportData(m_backupFolderPath, (long)obj);
                    KiesLogger.Log("[MDG] iPhone_ExportData End");
                }
                else if (_backUpType == BackupType.Nokia)
                {
                    result = 0;
                    // All five imports run even if an earlier one fails; for example, if only
                    // NBU_ImportSMS returns 1, the result is still 0x80100026.
                    int ret_Phonebooks = NBUInterface.NBU_ImportPhonebooks();
                    int ret_Calendars = NBUInterface.NBU_ImportCalendars();
                    int ret_Memos = NBUInterface.NBU_ImportMemos();
                    int ret_SMS = NBUInterface.NBU_ImportSMS();
                    int ret_Files = NBUInterface.NBU_ImportFiles();

                    if (ret_Phonebooks == 0 && ret_Calendars == 0 && ret_Memos == 0 && ret_SMS == 0 && ret_Files == 0)
                    {
                        result = 0;
                    }
                    else
                    {
                        result = 0x80100026;
                    }
                    KiesLogger.Log("[MDG] Nokia_ExportData End");
                } // For Future use
                else if (_backUpType == BackupType.LG || _backUpType == BackupType.BlackBerry)
                {
                    // These types report 0 without calling any native import.
                    result = 0;
                }

                // A type matched by none of the branches also reports 0, since result starts
                // there.
                if (ExportCompleted != null)
                    ExportCompleted(result);
            }
            catch (Exception e)
            {
                KiesLogger.Log("[MDG]" + e.ToString());
                // Exceptions from the export calls are logged and turned into the same 0x80100026
                // status the Nokia branch uses for failure.
                if (ExportCompleted != null)
                    ExportCompleted(0x80100026);
            }
        }
    }
}
