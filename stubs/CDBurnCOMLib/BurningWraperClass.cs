// Stand-in for BurningWraperClass, the coclass of the native CD-burning COM server (a drive
// engine) that CDBurnCOMLib (050) imports; 050's project compiles this file in place of the
// [ComImport] class. There is no optical drive here: the drive watch that Init starts finds
// none, so no drive or disc event is raised, the drive list is empty and every drive, disc or
// burn call fails with NoDrive.
using System;
using System.Security.Principal;

namespace CDBurnCOMLib
{
    public class BurningWraperClass : IBurningWraper, BurningWraper, _IBurningWraperEvents_Event
    {
        /// <summary>The result of a call that needs a drive.</summary>
        public const int NoDrive = -1;

        /// <summary>
        /// None of these events is ever raised here, whereas the real drive engine raises them as
        /// drives, discs and burns change.
        /// </summary>
        public virtual event _IBurningWraperEvents_FinalizeEventEventHandler FinalizeEvent;
        public virtual event _IBurningWraperEvents_BurnDoneEventEventHandler BurnDoneEvent;
        public virtual event _IBurningWraperEvents_ProcessEventEventHandler ProcessEvent;
        public virtual event _IBurningWraperEvents_StartVerifyEventEventHandler StartVerifyEvent;
        public virtual event _IBurningWraperEvents_VerifyFileEventEventHandler VerifyFileEvent;
        public virtual event _IBurningWraperEvents_VerifyErrorEventEventHandler VerifyErrorEvent;
        public virtual event _IBurningWraperEvents_VerifyDoneEventEventHandler VerifyDoneEvent;
        public virtual event _IBurningWraperEvents_CDDetectedEventEventHandler CDDetectedEvent;
        public virtual event _IBurningWraperEvents_CDRemovedEventEventHandler CDRemovedEvent;
        public virtual event _IBurningWraperEvents_EraseDoneEventEventHandler EraseDoneEvent;
        public virtual event _IBurningWraperEvents_CDDeviceDisconnectedEventHandler CDDeviceDisconnected;
        public virtual event _IBurningWraperEvents_CDDeviceConnectedEventHandler CDDeviceConnected;

        /// <summary>Starts the drive watch; no drive is found.</summary>
        public virtual int Init() { return 0; }
        public virtual int DeInit() { return 0; }

        public virtual int GetDevices(out string strAvailDrives) { strAvailDrives = ""; return 0; }
        public virtual int GetDevice(out string strErrors) { strErrors = ""; return NoDrive; }
        public virtual int SetDevice(string strDrive) { return NoDrive; }
        public virtual int IsDeviceReady() { return NoDrive; }
        public virtual int IsWritable(string drive) { return NoDrive; }
        public virtual int IsAdmin() { return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator) ? 1 : 0; }
        public virtual int CloseDevice() { return NoDrive; }
        public virtual int CloseSession() { return NoDrive; }
        public virtual int GetPossibleBurnSpeed(out string burnSpeeds) { burnSpeeds = ""; return NoDrive; }
        public virtual int SetBurnSpeed(int burnSpeed) { return NoDrive; }
        public virtual int GetBurnSpeed(out int SPEED) { SPEED = 0; return NoDrive; }
        public virtual int GetMediumInformation(out string mediumType, out int mediumStatus, out double mediumSize, out double mediumUsedSize, out double mediumFreeSize)
        {
            mediumType = "";
            mediumStatus = 0;
            mediumSize = mediumUsedSize = mediumFreeSize = 0;
            return NoDrive;
        }
        public virtual int CreateBurnProject(int nType) { return NoDrive; }
        public virtual int GetProject(out int projectType) { projectType = 0; return NoDrive; }
        public virtual int DeleteProject() { return NoDrive; }
        public virtual int AddDir(string sourcePath, string destinationPath, string fileWildcard) { return NoDrive; }
        public virtual int AddFile(string fileName, string sourcePath, string destinationPath) { return NoDrive; }
        public virtual int RemoveDir(string destinationPath) { return NoDrive; }
        public virtual int RemoveFile(string fileName, string destinationPath) { return NoDrive; }
        public virtual int SetVolumnLabel(string label) { return NoDrive; }
        public virtual int SetVerify(int nFlag) { return NoDrive; }
        public virtual int SetAudioProperty(string srcfilepath, string title, string performer, string songwriter, string composer, string arranger, string message) { return NoDrive; }
        public virtual int GetPlayTime(string fileName, out int time) { time = 0; return NoDrive; }
        public virtual int Burn() { return NoDrive; }
        public virtual int Abort() { return NoDrive; }
        public virtual int StopVerify() { return NoDrive; }
        public virtual int Erase() { return NoDrive; }
        public virtual int GetText(int strID, out string strText) { strText = ""; return NoDrive; }
        public virtual int TestMethod(out string bstrOut) { bstrOut = ""; return NoDrive; }
        public virtual void TestMethod2() { }
        public virtual void TestDouble(out double size) { size = 0; }
    }
}
