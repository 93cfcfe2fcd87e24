// Stand-in for DevFileServicePoolClass, the coclass of the native device file service (it lists,
// copies and converts files on a phone's drives) that DevFileServiceLib (085) imports; 085's
// project compiles this file in place of the [ComImport] class. No phone is connected here: no
// drive has a file service, no device is found, no job runs and no event is raised. Images and
// album art are resized here into the temporary folder; a phone's own image size is unknown
// without it, so an image for a phone stays as it is. The DRM encryption and the music service's
// certificate check need the maker's server: each is refused with its certificate error.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DevFileServiceLib
{
    public class DevFileServicePoolClass : IDevFileServicePool, DevFileServicePool, _IDevFileServiceEvents_Event, IDevFileServiceEvents_Event
    {
        /// <summary>The certificate error of the DRM server, which is not here.</summary>
        public const int CertificateRefused = 401028;

        public virtual event _IDevFileServiceEvents_ListedEventHandler Listed;
        public virtual event _IDevFileServiceEvents_CreatedEventHandler Created;
        public virtual event _IDevFileServiceEvents_DeletedEventHandler Deleted;
        public virtual event _IDevFileServiceEvents_NameChangedEventHandler NameChanged;
        public virtual event _IDevFileServiceEvents_AttributeChangedEventHandler AttributeChanged;
        public virtual event _IDevFileServiceEvents_ProgressChangedEventHandler ProgressChanged;
        public virtual event _IDevFileServiceEvents_JobStartEventHandler JobStart;
        public virtual event _IDevFileServiceEvents_JobEndEventHandler JobEnd;
        public virtual event _IDevFileServiceEvents_JobReadyEventHandler JobReady;
        public virtual event _IDevFileServiceEvents_JobIdleEventHandler JobIdle;
        public virtual event _IDevFileServiceEvents_SyncListedEventHandler SyncListed;
        public virtual event _IDevFileServiceEvents_SyncAcquiredEventHandler SyncAcquired;

        // The events of the second source interface; none is raised, so no handler is kept.
        public virtual void add_Listed(IDevFileServiceEvents_ListedEventHandler handler) { }
        public virtual void remove_Listed(IDevFileServiceEvents_ListedEventHandler handler) { }
        public virtual void add_Created(IDevFileServiceEvents_CreatedEventHandler handler) { }
        public virtual void remove_Created(IDevFileServiceEvents_CreatedEventHandler handler) { }
        public virtual void add_Deleted(IDevFileServiceEvents_DeletedEventHandler handler) { }
        public virtual void remove_Deleted(IDevFileServiceEvents_DeletedEventHandler handler) { }
        public virtual void add_NameChanged(IDevFileServiceEvents_NameChangedEventHandler handler) { }
        public virtual void remove_NameChanged(IDevFileServiceEvents_NameChangedEventHandler handler) { }
        public virtual void add_AttributeChanged(IDevFileServiceEvents_AttributeChangedEventHandler handler) { }
        public virtual void remove_AttributeChanged(IDevFileServiceEvents_AttributeChangedEventHandler handler) { }
        public virtual void add_ProgressChanged(IDevFileServiceEvents_ProgressChangedEventHandler handler) { }
        public virtual void remove_ProgressChanged(IDevFileServiceEvents_ProgressChangedEventHandler handler) { }
        public virtual void add_JobStart(IDevFileServiceEvents_JobStartEventHandler handler) { }
        public virtual void remove_JobStart(IDevFileServiceEvents_JobStartEventHandler handler) { }
        public virtual void add_JobEnd(IDevFileServiceEvents_JobEndEventHandler handler) { }
        public virtual void remove_JobEnd(IDevFileServiceEvents_JobEndEventHandler handler) { }
        public virtual void add_JobReady(IDevFileServiceEvents_JobReadyEventHandler handler) { }
        public virtual void remove_JobReady(IDevFileServiceEvents_JobReadyEventHandler handler) { }
        public virtual void add_JobIdle(IDevFileServiceEvents_JobIdleEventHandler handler) { }
        public virtual void remove_JobIdle(IDevFileServiceEvents_JobIdleEventHandler handler) { }
        public virtual void add_SyncListed(IDevFileServiceEvents_SyncListedEventHandler handler) { }
        public virtual void remove_SyncListed(IDevFileServiceEvents_SyncListedEventHandler handler) { }
        public virtual void add_SyncAcquired(IDevFileServiceEvents_SyncAcquiredEventHandler handler) { }
        public virtual void remove_SyncAcquired(IDevFileServiceEvents_SyncAcquiredEventHandler handler) { }

        public virtual IDevFileService QueryDevFileService(uint deviceID, uint driveIndex, uint connectionModeIndex, object pProfileInfo) { return null; }
        public virtual IDevFileService QueryDevFileService(uint deviceID, uint driveIndex, uint connectionModeIndex) { return null; }
        public virtual void RemoveDevFileService(uint deviceID, uint driveIndex) { }
        public virtual void RegisterEventHandler(uint hWnd) { }
        public virtual void RegisterFileEvent(uint deviceID, uint driveIndex, uint modemIndex) { }
        public virtual void NotifyDeviceStatus(uint deviceID, uint driveIndex, DeviceStatus status) { }
        public virtual void FindWPDDevice(string hardwareID, int volumeCount) { }
        public virtual void ExecuteBrowser(string path) { }

        /// <summary>The image sized for the phone nDeviceID: with no phone, the source stays.</summary>
        public virtual string ResizeImageFile(string lpSrcPath, int nDeviceID) { return lpSrcPath; }

        /// <summary>The image scaled down to fit nWidth by nHeight, as targetName in the temporary folder.</summary>
        public virtual string ResizeImageFile(string lpSrcPath, string targetName, int nWidth, int nHeight)
        {
            return Resize(lpSrcPath, Path.Combine(Path.GetTempPath(), targetName), nWidth, nHeight);
        }

        public virtual string ResizeAlbumArt(string lpSrcPath, int nWidth, int nHeight)
        {
            string target = Path.GetFileNameWithoutExtension(lpSrcPath) + "_" + nWidth + "x" + nHeight + Path.GetExtension(lpSrcPath);
            return Resize(lpSrcPath, Path.Combine(Path.GetTempPath(), target), nWidth, nHeight);
        }

        private static string Resize(string source, string target, int width, int height)
        {
            using (Image image = Image.FromFile(source))
            {
                double scale = Math.Min(1.0, Math.Min((double)width / image.Width, (double)height / image.Height));
                ImageFormat format = image.RawFormat.Guid == ImageFormat.MemoryBmp.Guid ? ImageFormat.Jpeg : image.RawFormat;
                using (Bitmap scaled = new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale))))
                    scaled.Save(target, format);
            }
            return target;
        }

        public virtual int EncryptionMP3(string sourcePath, string targetPath, string devicePath, string beginTime, string expireTime, int type) { return CertificateRefused; }
        public virtual int EncryptionNetSyncFile(string sourcePath, string targetPath, string devicePath, string beginTime, string expireTime, int type, byte[] deviceInfo, string password, int communityUse) { return CertificateRefused; }
        public virtual int UpdateTimeTable(long currentTime, long startLimit, long limitCount, byte[] deviceInfo, string uid) { return CertificateRefused; }
        public virtual int UpdateTimeTable2(long currentTime, long startLimit, long limitCount, byte[] deviceInfo, string uid, string path) { return CertificateRefused; }
    }
}
