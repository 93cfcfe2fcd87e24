// Stand-in for BackupRestoreClass, the coclass of the native backup and restore server (it backs a
// Symbian or Windows Mobile phone up to a file and restores it) that BackupRestoreLib (055)
// imports; 055's project compiles this file in place of the [ComImport] class. No phone is
// connected here: the phone offers no contents, and a run cannot start (Start fails as a failing
// COM call does), so no progress event is raised.
using System;
using System.Runtime.InteropServices;

namespace BackupRestoreLib
{
    public class BackupRestoreClass : IBackupRestore, BackupRestore, _IBackupRestoreEvents_Event
    {
        private const int E_FAIL = unchecked((int)0x80004005);

        public virtual event _IBackupRestoreEvents_ProgressEventEventHandler ProgressEvent;
        public virtual event _IBackupRestoreEvents_ProgressInitEventEventHandler ProgressInitEvent;
        public virtual event _IBackupRestoreEvents_ProgressEndEventEventHandler ProgressEndEvent;
        public virtual event _IBackupRestoreEvents_SymbianBackupCompleteEventEventHandler SymbianBackupCompleteEvent;

        // The settings of a run; with no phone no run starts that would use them.
        public virtual void SetMobileInfo(_MOBILE_TYPE eMobileType, _MODE_TASK eModeTask, int lConnectionType, string bstrModelName, string bstrSerialNumber) { }
        public virtual void SetContents(int lContents) { }
        public virtual void SetSymbianContent(_SYM_CONTENTS_TYPE content, int fEnable) { }
        public virtual void SetWMContent(_WM_CONTENTS_TYPE content, int fEnable) { }
        public virtual void SetFilePath(string bstrFilePath) { }

        public virtual void GetAvailableContents(out int lContents) { lContents = 0; }

        public virtual void Start()
        {
            throw new COMException("No phone is connected.", E_FAIL);
        }

        public virtual void Cancel() { }
    }
}
