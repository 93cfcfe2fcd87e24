/*
 * Declares P/Invoke bindings into one native library that reads iPhone backup folders, exports
 * their data and hands it back item by item, plus a managed overload for registering progress
 * callbacks. The shown managers initialize the interface, register progress callbacks, run an
 * export on a backup folder and delete the interface. After an export, items can be read through
 * per-type count, get and field calls. Every entry point binds to the same relative library path,
 * and every string parameter crosses as a UTF-16 wide string passed in only.
 */
using System;
using System.Runtime.InteropServices;
namespace Kies.Plugin.MDGLib
{
    public class AppleInterface
    {
        /// <summary>
        /// Relative path shared by every import below, so relocating the native library means
        /// changing only this constant; the library is loaded on the first call into any of these
        /// entry points.
        /// </summary>
        private const string DefaultDMGDllPath = @"..\..\External\DeviceModules\DCInterfaceMDG.dll";

        [DllImport(DefaultDMGDllPath)]
        public static extern bool iPhone_InitInterface();

        [DllImport(DefaultDMGDllPath)]
        public static extern bool iPhone_DeleteInterface();

        /// <summary>
        /// Takes the backup folder and a target file path as wide strings plus a 64-bit export
        /// selector; the uint result comes straight from the native side.
        /// </summary>
        [DllImport(DefaultDMGDllPath)]
        public static extern uint iPhone_Export2SBU([In][MarshalAs(UnmanagedType.LPWStr)] string striPhoneBackupFolder, [In][MarshalAs(UnmanagedType.LPWStr)] string strSBUFilePath, long exportType);

        [DllImport(DefaultDMGDllPath)]
        public static extern uint iPhone_ClearDataManger();

        /// <summary>
        /// The delegates are handed to native code, so the caller has to keep them referenced for
        /// as long as they may be called; MDGCommonManager does this by holding them in fields.
        /// ptrUserData is passed through as an opaque pointer.
        /// </summary>
        [DllImport(DefaultDMGDllPath)]
        public static extern void iPhone_SetProgress(CommonForMDG.PROGRESS_NOTIFY importProgress, CommonForMDG.PROGRESS_NOTIFY exportProgress, IntPtr ptrUserData);

        /// <summary>
        /// Registers the same callbacks with no user data by passing IntPtr.Zero.
        /// </summary>
        public static void iPhone_SetProgress(CommonForMDG.PROGRESS_NOTIFY importProgress, CommonForMDG.PROGRESS_NOTIFY exportProgress)
        {
            iPhone_SetProgress(importProgress, exportProgress, IntPtr.Zero);
        }

        /// <summary>
        /// Fills the caller's struct in place through ref; AppleManager.GetBackupInfo initializes
        /// the struct before this call and returns the int result unchanged.
        /// </summary>
        [DllImport(DefaultDMGDllPath)]
        public static extern int iPhone_GetBackupInfo([In][MarshalAs(UnmanagedType.LPWStr)] string striPhoneBackupFolder, ref CommonForMDG.BackupInfoApple_Import info);

        [DllImport(DefaultDMGDllPath)]
        public static extern void iPhone_Cancel();

        /// <summary>
        /// Same 64-bit selector as iPhone_Export2SBU but with no target file; ExportThread calls it
        /// on a worker thread right after iPhone_ClearDataManger.
        /// </summary>
        [DllImport(DefaultDMGDllPath)]
        public static extern uint iPhone_ExportData([In][MarshalAs(UnmanagedType.LPWStr)] string striPhoneBackupFolder, long exportType);

        [DllImport(DefaultDMGDllPath)]
        public static extern int iPhone_ImportContact();

        [DllImport(DefaultDMGDllPath)]
        public static extern int iPhone_ImportCalendars();

        [DllImport(DefaultDMGDllPath)]
        public static extern int iPhone_ImportSMS();

        [DllImport(DefaultDMGDllPath)]
        public static extern int iPhone_ImportMemos();

        [DllImport(DefaultDMGDllPath)]
        public static extern int iPhone_ImportFiles();

        //ContactItem
        [DllImport(DefaultDMGDllPath)]
        public static extern int iPhone_GetContactCount();

        /// <summary>
        /// Each item type here follows one shape: a count call, a getter that takes an index and a
        /// ref itemIndex and returns a native pointer, and a field reader that copies that item
        /// into a managed struct passed by ref.
        /// </summary>
        [DllImport(DefaultDMGDllPath)]
        public static extern IntPtr iPhone_GetContact(System.Int32 index, ref System.Int32 itemIndex, long exportType);

        [DllImport(DefaultDMGDllPath)]
        public static extern void iPhone_GetContactField(IntPtr pContact, ref CommonForMDG.ContactField_Import pContactField);

        //Group
        [DllImport(DefaultDMGDllPath)]
        public static extern int iPhone_GetContGroupCount();

        [DllImport(DefaultDMGDllPath)]
        public static extern IntPtr iPhone_GetContGroup(System.Int32 index, ref System.Int32 itemIndex, long exportType);

        [DllImport(DefaultDMGDllPath)]
        public static extern void iPhone_GetContGrpField(IntPtr pContGrp, ref CommonForMDG.ContGroupField_Import pContGroupField);

        //CalendarItem
        [DllImport(DefaultDMGDllPath)]
        public static extern int iPhone_GetCalendarCount();

        [DllImport(DefaultDMGDllPath)]
        public static extern IntPtr iPhone_GetCalendar(System.Int32 index, ref System.Int32 itemIndex, long exportType);

        [DllImport(DefaultDMGDllPath)]
        public static extern void iPhone_GetCalendarField(IntPtr pCal, ref CommonForMDG.CalendarField_Import pCalendarField);

        ////SMSItem
        [DllImport(DefaultDMGDllPath)]
        public static extern int iPhone_GetSMSCount();

        /// <summary>
        /// Unlike the contact, group, calendar and memo getters, the SMS, MMS and file getters take
        /// no exportType argument.
        /// </summary>
        [DllImport(DefaultDMGDllPath)]
        public static extern IntPtr iPhone_GetSMS(System.Int32 index, ref System.Int32 itemIndex);

        [DllImport(DefaultDMGDllPath)]
        public static extern void iPhone_GetSMSField(IntPtr pSMS, ref CommonForMDG.SMSField_Import pSMSField);

        ////MMSItem
        [DllImport(DefaultDMGDllPath)]
        public static extern int iPhone_GetMMSCount();

        [DllImport(DefaultDMGDllPath)]
        public static extern IntPtr iPhone_GetMMS(System.Int32 index, ref System.Int32 itemIndex);

        [DllImport(DefaultDMGDllPath)]
        public static extern void iPhone_GetMMSField(IntPtr pMMS, ref CommonForMDG.MMSField_Import pMMSField);

        ////FileItem
        [DllImport(DefaultDMGDllPath)]
        public static extern int iPhone_GetFileCount();

        [DllImport(DefaultDMGDllPath)]
        public static extern IntPtr iPhone_GetFile(System.Int32 index, ref System.Int32 itemIndex);

        /// <summary>
        /// Files have two readers over the same pointer: this one fills a DataItem_Import, the next
        /// a FileField_Import.
        /// </summary>
        [DllImport(DefaultDMGDllPath)]
        public static extern void iPhone_GetFileDataItem(IntPtr pFile, ref CommonForMDG.DataItem_Import pStructInfo);

        [DllImport(DefaultDMGDllPath)]
        public static extern void iPhone_GetFileField(IntPtr pFile, ref CommonForMDG.FileField_Import pFileField);

        ////MemoItem
        [DllImport(DefaultDMGDllPath)]
        public static extern int iPhone_GetMemoCount();

        [DllImport(DefaultDMGDllPath)]
        public static extern IntPtr iPhone_GetMemo(System.Int32 index, ref System.Int32 itemIndex, long exportType);

        [DllImport(DefaultDMGDllPath)]
        public static extern void iPhone_GetMemoField(IntPtr pMemo, ref CommonForMDG.MemoField_Import pMemoField);

        /// <summary>
        /// Returns a raw pointer rather than a string, so the caller has to marshal it into a
        /// managed string itself.
        /// </summary>
        [DllImport(DefaultDMGDllPath)]
        public static extern IntPtr iPhone_GetBackupInfoDeviceName([In][MarshalAs(UnmanagedType.LPWStr)] string striPhoneBackupFolder);
    }
}
