/*
 * Decides, for each file queued for transfer to a connected device, which conversion filters must
 * run and what name the converted file will get on the device. MakeFilter reads the source path
 * and device file from the job's parameter list, picks a media type, and passes the job to a
 * per-type builder: the music, image and ebook builders may append filters to a shared list, while
 * the video path only validates. DoFilter then runs that list in order, feeding each filter the
 * previous filter's output parameters. The public GetAfterConverted...Name methods repeat the same
 * decisions without building filters, returning the device file name a conversion would produce or
 * an empty string when none would happen. A job that cannot proceed is cancelled with an error,
 * and when no filter chain will carry a job it is handed back through the transferFile callback
 * with a null second argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using Kies.Interface.Device;
using Kies.Interface.Multimedia;
using Kies.Interface.MainUI;
using Kies.Interface.Framework;
using Kies.Common.Metadata.DRM;
using Kies.Common.Metadata;
using Kies.Common.Util;

namespace Kies.Common.DeviceServiceLib.FileService
{
    public class FilterMgr
    {
        public delegate void TranferVideoToDevice();

        /// <summary>
        /// Set in the constructor to a new FileFormat; MakeFilter uses it to turn a file name into
        /// media-type flags.
        /// </summary>
        private IFileFormatManager FileFormatManager
        {
            get;
            set;
        }

        /// <summary>
        /// Supplies the progress manager, photo database, environment settings, device helpers and
        /// codec checks used throughout; only RegisterProvider and DeRegisterProvider test it for
        /// null.
        /// </summary>
        private IPluginHost PluginHost
        {
            get;
            set;
        }

        public FilterMgr(IPluginHost pluginHost)
        {
            FileFormatManager = new FileFormat();
            this.PluginHost = pluginHost;
        }

        /// <summary>
        /// Registers a task provider with the host's progress manager, passing false as the second
        /// argument; nothing happens when either the host or the provider is null.
        /// </summary>
        public void RegisterProvider(TaskProvider provider)
        {
            if ((this.PluginHost != null) &&
                (provider != null))
            {
                this.PluginHost.ProgressManager.RegisterTask((ITaskProvider)provider, false);
            }
        }

        /// <summary>
        /// Counterpart of RegisterProvider; it skips the call when the host or the provider is
        /// null.
        /// </summary>
        public void DeRegisterProvider(TaskProvider provider)
        {
            if ((this.PluginHost != null) &&
                (provider != null))
            {
                this.PluginHost.ProgressManager.DeRegisterTask((ITaskProvider)provider);
            }
        }

        /// <summary>
        /// Returns true only when the device's DCAProgID contains one of two fixed identifiers,
        /// compared case-insensitively, and its lower-cased platform equals one of two values. A
        /// null device or an empty DCAProgID gives false. Callers use a true result on MDG-called
        /// jobs to skip photo resizing and to leave movie clips unconverted.
        /// </summary>
        private bool IsForceTransferForMDG(IDeviceInfo devInfo)
        {
            bool isForce = false;

            if ((devInfo != null) &&
                (!string.IsNullOrEmpty(devInfo.DCAProgID)))
            {
                if (devInfo.DCAProgID.ToLowerInvariant().Contains("DeviceDataParagonObex".ToLowerInvariant()) ||
                    devInfo.DCAProgID.ToLowerInvariant().Contains("DeviceDataKoreaFenriliaObex".ToLowerInvariant()))
                {
                    if (devInfo.Platform.ToLowerInvariant() == "slp" ||
                        devInfo.Platform.ToLowerInvariant() == "android")
                    {
                        isForce = true;
                    }
                }
            }

            return isForce;
        }

        /// <summary>
        /// Decides whether DRM-protected music may go to this device: any Netsync-capable device
        /// qualifies, as does a device with at least one phone-info element whose upper-cased
        /// operator string does not contain a specific operator code. Everything else returns
        /// false, which makes the music paths cancel the job or return an empty name.
        /// </summary>
        private bool IsSupportDRMDevice(IDeviceConnectionInfo deviceInfo)
        {
            if (deviceInfo.Parent.IsSupportNetsync)
            {
                return true;
            }

            if (((Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)deviceInfo.Parent).PhoneInfoHelper.PhoneInfoElements.Count > 0 &&
                    !deviceInfo.Parent.Operator.ToUpper().Contains("SKT"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Marks the job with the given error, cancels it and, when a callback is supplied, reports
        /// the job through transferFile with a null second argument. The list is returned unchanged
        /// so a builder can cancel and return in one statement.
        /// </summary>
        private List<FileFilter> CancelFileJob(List<FileFilter> filterlist, FileJob_ fileJob, DoTransferFile transferFile, DeviceJobError error)
        {
            fileJob.JobError = error;
            fileJob.Cancel();
            if (transferFile != null)
                transferFile(fileJob, null);

            return filterlist;
        }

        /// <summary>
        /// Same as the other overload but without the transfer callback; MakeFilter then calls the
        /// callback itself when the list comes back empty and the error is not DRM_NOT_SUPPORT.
        /// </summary>
        private List<FileFilter> CancelFileJob(List<FileFilter> filterlist, FileJob_ fileJob, DeviceJobError error)
        {
            fileJob.JobError = error;
            fileJob.Cancel();

            return filterlist;
        }

        /// <summary>
        /// Predicts the device file name a video would get after transcoding, or returns an empty
        /// string when no transcoding would happen. It reuses the checks of the real filter path:
        /// file size, DRM type, the swf exception, MDG rules, the transfer option and
        /// IsNeededConvertMovie. reName, when given, replaces filePath for the extension check and
        /// for the produced name, while DRM and media probing still read filePath.
        /// </summary>
        public string GetAfterConvertedVideoName(string filePath, IDeviceConnectionInfo deviceConnectionInfo, FileJob_ fileJob, File_ deviceFile, bool IgnoreConvertChecked, EMediaType type, string reName)
        {
            FileInfo fileInfo;

            try
            {
                fileInfo = new FileInfo(filePath);
                // Files under 1024 bytes, or files whose length cannot be read, never get a
                // converted name.
                if (fileInfo.Length < 1024)
                {
                    return string.Empty;
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.Message);
                return string.Empty;
            }

            int drmType = 0;

            // A DRM type of 1 blocks conversion on portable devices without Netsync; the DRM
            // manager is closed on both paths.
            DRMManager drmManager = new DRMManager();
            drmType = drmManager.GetDRMType(filePath);
            if (deviceConnectionInfo.Parent != null &&
                (deviceConnectionInfo.Parent.Type == DeviceType.Portable) &&
                (drmType == 1) &&
                !deviceConnectionInfo.Parent.IsSupportNetsync)
            {
                drmManager.Close();
                return string.Empty;
            }

            drmManager.Close();

            string tempPath = string.Empty;
            if (!string.IsNullOrEmpty(reName))
                tempPath = reName;
            else
                tempPath = filePath;

            // exception for the swf file
            if (Path.GetExtension(tempPath).ToLower() != ".swf")
            {
                // forceConvert bypasses both the transfer-option check and the
                // IsNeededConvertMovie result: an MDG-called music video is always given a
                // converted name, while an MDG-called movie clip on a device accepted by
                // IsForceTransferForMDG never is.
                bool forceConvert = false;

                if (fileJob.IsMDGCalled)
                {
                    if (type == EMediaType.MusicVideo)
                    {
                        forceConvert = true;
                    }
                    else if ((IsForceTransferForMDG(deviceConnectionInfo.Parent)) &&
                            (type == EMediaType.MovieClip))
                    {
                        return string.Empty;
                    }
                }

                // A DRM type of 1 alone is enough to reach the probe and produce a converted name,
                // whatever the device's transfer option says.
                if ((drmType == 1) ||
                   (CheckTransferVideoOption(deviceConnectionInfo, fileJob, IgnoreConvertChecked) == true) ||
                    (forceConvert))
                {
                    MediaFileInfo minfo = new MediaFileInfo();
                    VideoInfo inputVideoInfo = new VideoInfo(filePath);

                    // If the video cannot be probed, no name is predicted.
                    if (minfo.GetVideoInfo(ref inputVideoInfo) == false)
                    {
                        OBRARENLogger.OutputDebugString("[dana]<FilterMgr> GetVideoInfo failed!");
                        return string.Empty;
                    }

                    // encodingInfo starts from the input video's own parameters and the
                    // device-type defaults; IsNeededConvertMovie may tighten it, but only its
                    // boolean result is used here.
                    DevicePhysicalInfo encodingInfo = GetDefaultVideoEncodingInfo(deviceConnectionInfo, inputVideoInfo);

                    if ((drmType == 1) ||
                        (IsNeededConvertMovie(deviceConnectionInfo, tempPath, inputVideoInfo, minfo, ref encodingInfo)) ||
                        forceConvert)
                    {
                        // The name comes from GetFileNameForDevice with EMediaType.Movie, so the
                        // extension follows the operator or the device's video transfer type
                        // rather than the passed media type.
                        return GetFileNameForDevice(deviceConnectionInfo, tempPath, EMediaType.Movie);
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Predicts the device file name for a music file by mirroring the encoding decision in
        /// MakeMusicFilter. An empty string means no renaming: MDG-called jobs outside storage
        /// mode, DRM files that cannot be opened or whose device is rejected by IsSupportDRMDevice,
        /// devices that are not portable with phone info and a music transfer type, and devices
        /// with no usable phone number.
        /// </summary>
        public string GetAfterConvertedMusicName(string filePath, IDeviceConnectionInfo deviceConnectionInfo, FileJob_ fileJob, File_ deviceFile)
        {
            if (fileJob.IsMDGCalled &&
                deviceConnectionInfo.ConnectionMode != ConnectionMode.StorageMode)
            {
                return string.Empty;
            }

            string targetFileName = string.Empty;
            bool isSMP = false;
            long startTime = 0;
            long endTime = 0;
            DRMManager drmManager = new DRMManager();
            // Only DRM type 1 files are opened and checked; other files go straight to the naming
            // step.
            if (drmManager.GetDRMType(filePath) == 1)
            {
                if (drmManager.Open(filePath) == -1 ||
                        !IsSupportDRMDevice(deviceConnectionInfo))
                {
                    drmManager.Close();
                    return string.Empty;
                }

                // IsSubScription also fills startTime and endTime, but only the boolean is used
                // here; it picks .sap over .smp below.
                isSMP = drmManager.IsSubScription(filePath, ref startTime, ref endTime);
            }

            drmManager.Close();

            if (deviceConnectionInfo.Parent.Type == DeviceType.Portable &&
                        ((Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)deviceConnectionInfo.Parent).PhoneInfoHelper.PhoneInfoElements.Count > 0 &&
                        !string.IsNullOrEmpty(deviceConnectionInfo.Parent.MusicInfo.transferType))
            {
                // The first phone number is preferred and the second is the fallback; dashes are
                // removed, so 12-34-56 becomes 123456.
                string phoneNumber = deviceConnectionInfo.Parent.PhoneNumber;

                if (string.IsNullOrEmpty(phoneNumber))
                    phoneNumber = deviceConnectionInfo.Parent.PhoneNumber2;

                if (!string.IsNullOrEmpty(phoneNumber))
                {
                    string[] splitNumber = phoneNumber.Split(new char[] { '-' });
                    if (splitNumber != null)
                    {
                        phoneNumber = string.Empty;
                        for (int i = 0; i < splitNumber.Length; i++)
                        {
                            phoneNumber += splitNumber[i];
                        }
                    }
                }

                // A transfer type containing dcf yields name.dcf; any other type yields name.sap
                // for subscription files and name.smp otherwise, each built from the source file
                // name without its extension.
                if (deviceConnectionInfo.Parent.MusicInfo.transferType.ToLower().Contains("dcf"))
                {
                    if (string.IsNullOrEmpty(phoneNumber))
                    {
                        return string.Empty;
                    }

                    targetFileName = string.Format("{0}.dcf", Path.GetFileNameWithoutExtension(filePath));
                }
                else
                {
                    if (string.IsNullOrEmpty(phoneNumber))
                    {
                        return string.Empty;
                    }

                    if (isSMP)
                    {
                        targetFileName = string.Format("{0}.sap", Path.GetFileNameWithoutExtension(filePath));
                    }
                    else
                    {
                        targetFileName = string.Format("{0}.smp", Path.GetFileNameWithoutExtension(filePath));
                    }
                }
            }

            return targetFileName;
        }

        /// <summary>
        /// Fills the image's width and height, preferring the values cached in the host's photo
        /// database. The cached values are kept only when a database row exists and its FileSize
        /// column equals the file's current length; otherwise, including when parsing or reading
        /// throws, the finally block reads the dimensions from the file through
        /// GetPhotoMinimalInfo.
        /// </summary>
        private void GetImageResolution(string filePath, out int nWidth, out int nHeight)
        {
            DataRow photoInfo = PluginHost.PhotoDB.GetPCPhotoDBInfo(filePath, out nWidth, out nHeight);
            bool bGetInfoFromFile = true;

            try
            {
                if (photoInfo != null)
                {
                    FileInfo fInfo = new FileInfo(filePath);
                    // Modify it if file is changed!
                    long dbFileSize = long.Parse(photoInfo["FileSize"].ToString());
                    if (fInfo.Length == dbFileSize)
                        bGetInfoFromFile = false;
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.OutputDebugString("[dana] FilterMgr there is an error " + e.Message);
            }
            finally
            {
                if (bGetInfoFromFile)
                {
                    MediaFileInfo minfo = new MediaFileInfo();
                    PhotoInfo pInfo = new PhotoInfo(filePath);

                    minfo.GetPhotoMinimalInfo(ref pInfo);
                    if (pInfo != null)
                    {
                        nWidth = pInfo.Width;
                        nHeight = pInfo.Height;
                    }
                }
            }
        }


        /// <summary>
        /// Predicts the converted image name with the same checks as MakePhotoFilter: auto-resize
        /// must be on in the environment, MDG jobs on force-transfer devices are left alone, and
        /// IsNeededConvertImage must ask for a conversion. The name is the source base name with
        /// the device photo transfer type as extension; an empty string means no conversion.
        /// </summary>
        public string GetAfterConvertedPhotoName(string filePath, IDeviceConnectionInfo deviceConnectionInfo, FileJob_ fileJob, File_ deviceFile)
        {
            if (PluginHost.EnvironVar.IsAutoResizeImage)
            {
                if (fileJob.IsMDGCalled &&
                        IsForceTransferForMDG(deviceConnectionInfo.Parent))
                {
                    return string.Empty;
                }

                int nWidth = 0;
                int nHeight = 0;
                GetImageResolution(filePath, out nWidth, out nHeight);

                // The target path's file name is passed so IsNeededConvertImage can take the
                // extension from it when the source path has none.
                string strFileName = Path.GetFileName(fileJob.TargetPath);

                if (IsNeededConvertImage(deviceConnectionInfo, filePath, strFileName, deviceConnectionInfo.Parent.PhotoInfo.ForceConvertLCD, ref nWidth, ref nHeight))
                {
                    return GetFileNameForDevice(deviceConnectionInfo, filePath, EMediaType.Image);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates a video for transfer but adds no filter: files under 1024 bytes or with an
        /// unreadable length are cancelled with Wrong_Length, missing files with FileNotFound, and
        /// DRM type 1 files on portable devices without Netsync with DRM_NOT_SUPPORT. Only the DRM
        /// case notifies transferFile here; the other cancellations rely on MakeFilter's empty-list
        /// handling.
        /// </summary>
        private List<FileFilter> MakeVideoFilter(string filePath, string deviceFileName, IDeviceConnectionInfo deviceConnectionInfo, FileJob_ fileJob, List<FileFilter> filterList, EMediaType type, DoTransferFile transferFile)
        {
            FileInfo fileInfo;
            try
            {
                fileInfo = new FileInfo(filePath);
                if (fileInfo.Length < 1024)
                {
                    return CancelFileJob(filterList, fileJob, DeviceJobError.Wrong_Length);
                }
            }
            catch (FileNotFoundException fnfe)
            {
                OBRARENLogger.Log(fnfe.Message);
                return CancelFileJob(filterList, fileJob, DeviceJobError.FileNotFound);
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.Message);
                return CancelFileJob(filterList, fileJob, DeviceJobError.Wrong_Length);
            }

            int drmType = 0;

            DRMManager drmManager = new DRMManager();
            drmType = drmManager.GetDRMType(filePath);
            if (deviceConnectionInfo.Parent != null &&
                (deviceConnectionInfo.Parent.Type == DeviceType.Portable) &&
                (drmType == 1) &&
                    !deviceConnectionInfo.Parent.IsSupportNetsync)
            {
                drmManager.Close();
                return CancelFileJob(filterList, fileJob, transferFile, DeviceJobError.DRM_NOT_SUPPORT);
            }

            drmManager.Close();

            return filterList;
        }

        /// <summary>
        /// Builds the music chain in order: a decoding filter for DRM files, a lyric filter for
        /// media extenders when lyrics exist, then at most one encoding filter chosen by device.
        /// Portable devices with phone info and a music transfer type get a DCF or SMP/SAP encoding
        /// filter keyed by the phone number; otherwise a Netsync device gets a
        /// NetSyncEncodingFilter, but only for a DRM source on a device that reports a
        /// netSync_NedVer. MDG-called jobs outside storage mode get the list back untouched.
        /// </summary>
        private List<FileFilter> MakeMusicFilter(string filePath, IDeviceConnectionInfo deviceConnectionInfo, DoTransferFile transferFile, FileJob_ fileJob, List<FileFilter> filterList, EMediaType mediaType)
        {
            if (fileJob.IsMDGCalled &&
                   deviceConnectionInfo.ConnectionMode != ConnectionMode.StorageMode)
            {
                return filterList;
            }

            DRMManager drmManager = new DRMManager();
            bool isSMP = false;
            long startTime = 0;
            long endTime = 0;
            string beginTime = string.Empty;
            string expireTime = string.Empty;
            bool bIsDCF = false;

            if (drmManager.GetDRMType(filePath) == 1)
            {
                // DRM files that cannot be opened, or that target a device rejected by
                // IsSupportDRMDevice, cancel the job with DRM_NOT_SUPPORT and notify transferFile.
                if (drmManager.Open(filePath) == -1 ||
                        !IsSupportDRMDevice(deviceConnectionInfo))
                {
                    drmManager.Close();
                    return CancelFileJob(filterList, fileJob, transferFile, DeviceJobError.DRM_NOT_SUPPORT);
                }

                isSMP = drmManager.IsSubScription(filePath, ref startTime, ref endTime);

                // For subscription files on non-Netsync devices the rights window is rebuilt from
                // startTime and endTime, taken as seconds after the Unix epoch and written as
                // yyyyMMdd followed by T000000Z for the start and T235959Z for the end, so the
                // window covers whole days. Netsync devices leave both strings empty.
                if (isSMP)
                {
                    if (!deviceConnectionInfo.Parent.IsSupportNetsync)
                    {
                        DateTime dt_start = (new DateTime(1970, 1, 1)).AddSeconds(startTime);
                        DateTime dt_end = (new DateTime(1970, 1, 1)).AddSeconds(endTime);

                        beginTime = string.Format("{0:D4}{1:D2}{2:D2}T000000Z", dt_start.Year, dt_start.Month, dt_start.Day);
                        expireTime = string.Format("{0:D4}{1:D2}{2:D2}T235959Z", dt_end.Year, dt_end.Month, dt_end.Day);
                    }
                }
                else
                {
                    // Non-subscription DRM files get a fixed expiry string and an empty begin
                    // time.
                    expireTime = "21991231T235959Z";
                }

                // The decoding filter goes first and takes the source path; later filters read its
                // output through DoFilter rather than the source file.
                SytebexDecodingFilter sytebexDecodingFilter = new SytebexDecodingFilter();
                sytebexDecodingFilter.TransferFile = transferFile;
                sytebexDecodingFilter._FileJob = fileJob;
                sytebexDecodingFilter.AddParam(new FilterParam(ParamType.eSyteBexFile, filePath));

                // bIsDCF is set only inside this DRM branch, so the NetSync encoding filter below
                // is built only for DRM sources.
                if (deviceConnectionInfo.Parent.IsSupportNetsync &&
                    (!string.IsNullOrEmpty(((Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)deviceConnectionInfo.Parent).DevInfo.netSync_NedVer)))
                {
                    bIsDCF = true;
                }
                filterList.Add(sytebexDecodingFilter);
            }

            drmManager.Close();
            // Lyric conversion is added only for media extender devices and only when the source
            // has lyrics; it receives the source path, the model name and the media type as three
            // parameters.
            if (deviceConnectionInfo.Parent.Type == DeviceType.MediaExtender)
            {
                // append lyrics file into sap||smp||mp3 file.
                Lyrics lrc = new Lyrics();
                if (lrc.HasLyrics(filePath))
                {
                    LyricConvertFilter lrcConvertFilter = new LyricConvertFilter();
                    lrcConvertFilter.TransferFile = transferFile;
                    lrcConvertFilter._FileJob = fileJob;
                    lrcConvertFilter.AddParam(new FilterParam(ParamType.eMp3File, filePath));
                    lrcConvertFilter.AddParam(new FilterParam(ParamType.eMp3File, deviceConnectionInfo.Parent.ModelName));
                    lrcConvertFilter.AddParam(new FilterParam(ParamType.eMp3File, mediaType));

                    filterList.Add(lrcConvertFilter);
                }
            }

            // The condition matches the one in GetAfterConvertedMusicName, so the predicted
            // extension and the encoder chosen here agree.
            if (deviceConnectionInfo.Parent.Type == DeviceType.Portable &&
                    (((Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)deviceConnectionInfo.Parent).PhoneInfoHelper.PhoneInfoElements.Count > 0) &&
                    !string.IsNullOrEmpty(deviceConnectionInfo.Parent.MusicInfo.transferType))
            {
                string phoneNumber = deviceConnectionInfo.Parent.PhoneNumber;

                if (string.IsNullOrEmpty(phoneNumber))
                    phoneNumber = deviceConnectionInfo.Parent.PhoneNumber2;

                if (!string.IsNullOrEmpty(phoneNumber))
                {
                    string[] splitNumber = phoneNumber.Split(new char[] { '-' });
                    if (splitNumber != null)
                    {
                        phoneNumber = string.Empty;
                        for (int i = 0; i < splitNumber.Length; i++)
                        {
                            phoneNumber += splitNumber[i];
                        }
                    }
                }

                // With no phone number the job is cancelled and reported but no filter is added,
                // so the list may still hold earlier filters. The source path is added only when
                // nothing precedes this filter; otherwise its input arrives from the previous
                // filter's OutParams in DoFilter.
                if (deviceConnectionInfo.Parent.MusicInfo.transferType.ToLower().Contains("dcf"))
                {
                    DCFEncodingFilter dcfEncodingFilter = new DCFEncodingFilter();
                    dcfEncodingFilter.beginTime = beginTime;
                    dcfEncodingFilter.expireTime = expireTime;
                    dcfEncodingFilter.AddParam(new FilterParam(ParamType.eMp3File, deviceConnectionInfo));
                    if (string.IsNullOrEmpty(phoneNumber))
                    {
                        fileJob.Cancel();
                        transferFile(fileJob, null);
                    }
                    else
                    {
                        dcfEncodingFilter.AddParam(new FilterParam(ParamType.eMp3File, phoneNumber));
                        if (filterList.Count == 0)
                        {
                            dcfEncodingFilter.AddParam(new FilterParam(ParamType.eMp3File, filePath));
                        }
                        dcfEncodingFilter.TransferFile = transferFile;
                        dcfEncodingFilter._FileJob = fileJob;
                        dcfEncodingFilter.IsLastFilter = true;
                        filterList.Add(dcfEncodingFilter);
                    }
                }

                else
                {
                    // IsSMPDecoding is set to false for subscription sources and otherwise left at
                    // the filter's own default; the parameter order of device info, phone number,
                    // then optional source path matches the DCF branch.
                    SMPSAPEncodingFilter encodingFilter = new SMPSAPEncodingFilter();
                    if (isSMP)
                    {
                        encodingFilter.IsSMPDecoding = false;
                    }
                    encodingFilter.beginTime = beginTime;
                    encodingFilter.expireTime = expireTime;
                    encodingFilter.AddParam(new FilterParam(ParamType.eMp3File, deviceConnectionInfo));
                    if (string.IsNullOrEmpty(phoneNumber))
                    {
                        fileJob.Cancel();
                        transferFile(fileJob, null);
                    }
                    else
                    {
                        encodingFilter.AddParam(new FilterParam(ParamType.eMp3File, phoneNumber));
                        if (filterList.Count == 0)
                        {
                            encodingFilter.AddParam(new FilterParam(ParamType.eMp3File, filePath));
                        }
                        encodingFilter.TransferFile = transferFile;
                        encodingFilter._FileJob = fileJob;
                        encodingFilter.IsLastFilter = true;
                        filterList.Add(encodingFilter);
                    }
                }
            }
            else if (deviceConnectionInfo.Parent.IsSupportNetsync && bIsDCF)
            {
                // create NetSyncEncodingFilter
                NetSyncEncodingFilter netSyncEncodingFilter = new NetSyncEncodingFilter();
                // The Netsync filter takes the begin and expiry strings computed above, the
                // device's DevInfo, its UID in lower case and the subscription flag.
                netSyncEncodingFilter.beginTime = beginTime;
                netSyncEncodingFilter.expireTime = expireTime;
                Common.DeviceServiceLib.Interface.DeviceManagement.DeviceInfo info = ((Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)deviceConnectionInfo.Parent).DevInfo;
                netSyncEncodingFilter.AddParam(new FilterParam(ParamType.eMp3File, info));

                string id = deviceConnectionInfo.Parent.UID.ToLower();
                netSyncEncodingFilter.AddParam(new FilterParam(ParamType.eMp3File, id));
                netSyncEncodingFilter.AddParam(new FilterParam(ParamType.eMp3File, isSMP));
                netSyncEncodingFilter.TransferFile = transferFile;
                netSyncEncodingFilter._FileJob = fileJob;
                netSyncEncodingFilter.IsLastFilter = true;
                filterList.Add(netSyncEncodingFilter);
            }

            return filterList;
        }

        /// <summary>
        /// Adds an image encoding filter when auto-resize is on and IsNeededConvertImage asks for
        /// it; the filter receives the source path, the target name, and the width and height that
        /// IsNeededConvertImage chose.
        /// </summary>
        private List<FileFilter> MakePhotoFilter(string filePath, IDeviceConnectionInfo deviceConnectionInfo, DoTransferFile transferFile, FileJob_ fileJob, List<FileFilter> filterList, File_ deviceFile)
        {
            if (PluginHost.EnvironVar.IsAutoResizeImage)
            {
                if (fileJob.IsMDGCalled &&
                    IsForceTransferForMDG(deviceConnectionInfo.Parent))
                {
                    return filterList;
                }

                int nWidth = 0;
                int nHeight = 0;
                GetImageResolution(filePath, out nWidth, out nHeight);
                string strFileName = Path.GetFileName(fileJob.TargetPath);

                if (IsNeededConvertImage(deviceConnectionInfo, filePath, strFileName, deviceConnectionInfo.Parent.PhotoInfo.ForceConvertLCD, ref nWidth, ref nHeight))
                {
                    ImageEncodingFilter imageEncodingFilter = new ImageEncodingFilter();
                    imageEncodingFilter.TransferFile = transferFile;
                    imageEncodingFilter._FileJob = fileJob;

                    string original_filename = deviceFile.Name;
                    string new_filename = GetFileNameForDevice(deviceConnectionInfo, filePath, EMediaType.Image);

                    // The target keeps the device file's base name and takes only the new
                    // extension, so a device file IMG_1.bmp with a photo transfer type of jpg
                    // becomes IMG_1.jpg even when the source path is named differently.
                    string target_filename = Path.GetFileNameWithoutExtension(original_filename) + Path.GetExtension(new_filename);

                    imageEncodingFilter.AddParam(new FilterParam(ParamType.eImageFile, filePath));
                    imageEncodingFilter.AddParam(new FilterParam(ParamType.eImageFile, target_filename));
                    imageEncodingFilter.AddParam(new FilterParam(ParamType.eImageFile, nWidth));
                    imageEncodingFilter.AddParam(new FilterParam(ParamType.eImageFile, nHeight));
                    imageEncodingFilter.IsLastFilter = true;

                    filterList.Add(imageEncodingFilter);
                }
            }

            return filterList;
        }

        /// <summary>
        /// Adds an ebook encoding filter for .txt sources when the device already has a default
        /// ebook folder; the target keeps the device file's base name with the epub extension from
        /// GetFileNameForDevice.
        /// </summary>
        private List<FileFilter> MakeEbookFilter(string filePath, IDeviceConnectionInfo deviceConnectionInfo, DoTransferFile transferFile, FileJob_ fileJob, List<FileFilter> filterList, File_ deviceFile)
        {
            if (IsNeededConvertEbook(deviceConnectionInfo, filePath))
            {
                EbookEncodingFilter ebookEncodingFilter = new EbookEncodingFilter();
                ebookEncodingFilter.TransferFile = transferFile;
                ebookEncodingFilter._FileJob = fileJob;

                string original_filename = deviceFile.Name;
                string new_filename = GetFileNameForDevice(deviceConnectionInfo, filePath, EMediaType.eBook);

                string target_filename = Path.GetFileNameWithoutExtension(original_filename) + Path.GetExtension(new_filename);

                ebookEncodingFilter.AddParam(new FilterParam(ParamType.eEbookFile, filePath));
                ebookEncodingFilter.AddParam(new FilterParam(ParamType.eEbookFile, target_filename));
                ebookEncodingFilter.IsLastFilter = true;

                filterList.Add(ebookEncodingFilter);
            }
            return filterList;
        }

        /// <summary>
        /// Builds the filter chain for one file job. The job's ParameterList must hold the source
        /// path at index 0 and the device File_ at index 1. When the resulting list is empty the
        /// job is handed back through transferFile, except after a DRM_NOT_SUPPORT cancellation; a
        /// non-empty list has its last filter marked final.
        /// </summary>
        public List<FileFilter> MakeFilter(IDeviceConnectionInfo deviceConnectionInfo, FileJob_ fileJob, DoTransferFile transferFile)
        {
            IDeviceHelper deviceHelper = null;
            if (deviceConnectionInfo != null)
            {
                deviceHelper = this.PluginHost.DeviceCenter.GetDeviceHelper(deviceConnectionInfo.Parent);
                if (deviceHelper != null)
                {
                    bool isCheckVideoTranscoding = deviceHelper.IsEnableCheckVideoTranscodeing;
                    bool isCheckPhotoTranscoding = deviceHelper.IsEnableCheckPhotoTranscodeing;
                }
            }

            string sourceFile = (string)fileJob.ParameterList[0];
            File_ deviceFile = (File_)fileJob.ParameterList[1];

            if (!File.Exists(sourceFile))
            { 
                transferFile(fileJob, null); 
            }

            List<FileFilter> filterList = new List<FileFilter>();

            // The media type comes from the source name when it equals the device file name,
            // ignoring case; otherwise the device file name decides, since the source may carry a
            // different, generated name.
            EMediaType mediaType = EMediaType.Unknown; ;
            // in the conversion process, the source file name appear as hashed name from 2012B
            if (Path.GetFileName(sourceFile).ToLower() == deviceFile.Name.ToLower())
            {
                mediaType = FileFormatManager.RetrieveFileMediaType(sourceFile);
            }
            else
            {
                mediaType = FileFormatManager.RetrieveFileMediaType(deviceFile.Name);
            }

            // The checks are ordered, so music wins over image, image over movie and movie over
            // ebook; each test needs every bit of the category flag to be present.
            if ((mediaType & EMediaType.Music) == EMediaType.Music)
            {
                // Music whose flags all lie inside EMediaType.PlayList gets no filter.
                if ((mediaType & EMediaType.PlayList) != mediaType)
                {
                    filterList = MakeMusicFilter(sourceFile, deviceConnectionInfo, transferFile, fileJob, filterList, mediaType);
                }
            }
            else if ((mediaType & EMediaType.Image) == EMediaType.Image)
            {
                filterList = MakePhotoFilter(sourceFile, deviceConnectionInfo, transferFile, fileJob, filterList, deviceFile);
            }
            else if ((mediaType & EMediaType.Movie) == EMediaType.Movie)
            {
                // A movie job that neither shows codec installation nor was MDG-called skips
                // filtering: it is reported through transferFile unless it has a SubJob, and the
                // empty list returns before the final empty-list handling runs.
                if (fileJob.IsShowCodecInstall == false && fileJob.IsMDGCalled == false)
                {
                    if (fileJob.SubJob == null)
                    {
                        if (transferFile != null)
                        {
                            transferFile(fileJob, null);
                        }
                    }
                    return filterList;
                }

                // MakeVideoFilter adds no filters, so a movie reaching here ends in the empty-list
                // branch below.
                filterList = MakeVideoFilter(sourceFile, deviceFile.Name, deviceConnectionInfo, fileJob, filterList, mediaType, transferFile);
            }
            else if ((mediaType & EMediaType.eBook) == EMediaType.eBook)
            {
                filterList = MakeEbookFilter(sourceFile, deviceConnectionInfo, transferFile, fileJob, filterList, deviceFile);
            }

            // Skipping the callback for DRM_NOT_SUPPORT avoids a second notification, because each
            // builder that sets that error uses the CancelFileJob overload that has already called
            // transferFile.
            if (filterList == null || filterList.Count == 0)
            {
                if (fileJob.JobError != DeviceJobError.DRM_NOT_SUPPORT)
                {
                    if (transferFile != null)
                    {
                        transferFile(fileJob, null);
                    }
                }
            }
            else
            {
                // Marking the last filter here covers chains that end in a decoding or lyric
                // filter, which the builders do not mark themselves.
                filterList[filterList.Count - 1].IsLastFilter = true;
            }

            return filterList;
        }

        /// <summary>
        /// Runs the filters in list order. Before each filter after the first, every output
        /// parameter of the previous filter is appended to its parameters, so a decoder followed by
        /// an encoder passes the decoded result forward; this is why encoders get the source path
        /// only when they start the chain. Returns the last filter run, or null for an empty list.
        /// </summary>
        public FileFilter DoFilter(List<FileFilter> filterList)
        {
            FileFilter fileFilter = null;

            foreach (FileFilter filter in filterList)
            {
                if (fileFilter != null)
                {
                    foreach (FilterParam param in fileFilter.OutParams)
                    {
                        filter.AddParam(param);
                    }
                }

                filter.Do();
                fileFilter = filter;
            }

            return fileFilter;
        }

        #region Transcoding

        #region Video
        /// <summary>
        /// Takes the format's maximum resolution, substituting 320 for a non-positive width and 240
        /// for a non-positive height.
        /// </summary>
        private void GetSupportResolution(VideoFormatInfo info, ref int nSupportWidth, ref int nSupportHeight)
        {
            nSupportWidth = info.maxWidth;
            nSupportHeight = info.maxHeight;

            if (nSupportWidth <= 0)
                nSupportWidth = 320;

            if (nSupportHeight <= 0)
                nSupportHeight = 240;
        }

        /// <summary>
        /// Picks the entry of a comma-separated width*height table nearest the input video. A first
        /// pass keeps each entry whose width difference is no larger than the smallest seen so far,
        /// and a second pass over those keeps the last with the smallest height difference. For
        /// 320*240,400*240,640*480 and input 420x250, the first pass keeps 320*240 (diff 100) and
        /// 400*240 (diff 20), and the height pass ties at 10 and ends on 400*240.
        /// </summary>
        private void GetResolutionFromSizetable(string sizeTable, VideoInfo inputVideoInfo, ref int nWidth, ref int nHeight)
        {
            string[] sizes = sizeTable.Split(',');
            string sizeStr = string.Empty;

            // choose Near width
            if (sizeTable != null && sizes.Length > 1)
            {
                int tempDiff = 0;
                int minWidthDiff = 100000;
                int minHeightDiff = 100000;

                List<string> orgsizeStrList = new List<string>();

                // first, Select width
                foreach (string strSize in sizes)
                {
                    string[] splitSize = strSize.Split('*');
                    int width = 0;
                    int.TryParse(splitSize[0], out width);
                    tempDiff = Math.Abs(inputVideoInfo.Width - width);
                    if (tempDiff <= minWidthDiff)
                    {
                        orgsizeStrList.Add(strSize);
                        minWidthDiff = tempDiff;
                    }
                }

                //2nd, Select height
                foreach (string strOrgSize in orgsizeStrList)
                {
                    string[] orgSplitSize = strOrgSize.Split('*');
                    int height = 0;
                    int.TryParse(orgSplitSize[1], out height);
                    tempDiff = Math.Abs(inputVideoInfo.Height - height);
                    if (tempDiff <= minHeightDiff)
                    {
                        sizeStr = strOrgSize;
                        minHeightDiff = tempDiff;
                    }
                }
            }
            else
            {
                // A single-entry table is used as it is.
                sizeStr = sizeTable;
            }

            // The outputs change only when the chosen entry has exactly two parts; an unparsable
            // width becomes 320 and an unparsable height 240.
            string[] tempstr = sizeStr.Split('*');
            if ((tempstr != null) && (tempstr.Length == 2))
            {
                if (!int.TryParse(tempstr[0], out nWidth))
                { 
                    nWidth = 320; 
                }
                if (!int.TryParse(tempstr[1], out nHeight))
                { 
                    nHeight = 240; 
                }
            }
        }

        /// <summary>
        /// Decides from settings alone whether a video should be considered for transcoding. Auto
        /// transcoding must be on either globally or for the job, and IgnoreChecked must be true.
        /// Then the device option decides: auto or force, or a disable or all-ignore flag with a
        /// non-empty option, gives true; preserve gives true only for DRM type 1 sources on media
        /// extenders; an empty option with either flag gives false; any other case is true only
        /// when the device lists video formats.
        /// </summary>
        private bool CheckTransferVideoOption(IDeviceConnectionInfo conInfo, FileJob_ fileJob, bool IgnoreChecked)
        {
            if (!PluginHost.EnvironVar.IsVideoAutoTranscoding && !fileJob.EnableAutoTransCoding)
            {
                return false;
            }

            if (!IgnoreChecked)
            {
                return false;
            }

            SupportVideoInfo info = conInfo.Parent.VideoInfo;

            if (string.IsNullOrEmpty(info.videoTrasferOption))
            {
                if (info.isDisable || info.isAllIgnore)
                {
                    return false;
                }
            }
            else if (info.videoTrasferOption.ToLower().Contains("auto") ||
                        info.videoTrasferOption.ToLower().Contains("force") ||
                        info.isDisable ||
                        info.isAllIgnore)
            {
                return true;
            }
            else if (info.videoTrasferOption.ToLower().Contains("preserve"))
            {
                if (conInfo.Parent.Type == DeviceType.MediaExtender)
                {
                    int drmType = 0;
                    DRMManager drmManager = new DRMManager();
                    drmType = drmManager.GetDRMType(fileJob.SourcePath);
                    if (drmType == 1)
                    {
                        return true;
                    }
                }

                return false;
            }
            if (info.FormatInfos.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false when the device's photo transfer option contains preserve, ignoring case,
        /// and true otherwise.
        /// </summary>
        private bool CheckTransferPhotoOption(IDeviceConnectionInfo conInfo)
        {
            if (conInfo.Parent.PhotoInfo.photoTrasferOption.ToLower().Contains("preserve"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Walks the device's video formats to decide whether the input must be transcoded,
        /// adjusting encodingInfo toward the device limits on the way. Files whose audio codec the
        /// host reports as DTS or AC3 are never converted. The first format matching the source
        /// extension settles the answer; a format matching only the target media format tightens
        /// encodingInfo and the loop goes on; if no format settles it, the result is true.
        /// </summary>
        private bool IsNeededConvertMovie(IDeviceConnectionInfo connectionInfo, string source, VideoInfo inputVideoInfo, MediaFileInfo mediaFileInfo, ref DevicePhysicalInfo encodingInfo)
        {
            if (PluginHost.IsDTSAudioCodecFile(inputVideoInfo.AudioCodec) ||
                    PluginHost.IsAC3AudioCodecFile(inputVideoInfo.AudioCodec))
            {
                OBRARENLogger.OutputDebugString("[dana]<FilterMgr> Audio Codec is null or not supported");
                return false;
            }

            SupportVideoInfo info = connectionInfo.Parent.VideoInfo;

            foreach (VideoFormatInfo formatInfo in connectionInfo.Parent.VideoInfo.FormatInfos)
            {
                bool isformatTypeFound = false;
                bool isFormatSupported = false;
                // For devices that use phone info and have a video size table, formatType is a
                // comma-separated list: an item found in the source extension marks the format as
                // the source's, and an item containing the target media format marks it as a
                // usable output.
                if ((connectionInfo.Parent.IsUsedPhoneinfo())
                    && !string.IsNullOrEmpty(connectionInfo.Parent.VideoInfo.sizeTable))
                {
                    string[] temp = formatInfo.formatType.Split(',');

                    foreach (string strTemp in temp)
                    {
                        if (Path.GetExtension(source).ToLower().Contains(strTemp.ToLower()))
                        {
                            isformatTypeFound = true;
                        }
                        if (strTemp.ToLower().Contains(encodingInfo.szMediaFormat.ToLower()))
                        {
                            isFormatSupported = true;
                        }
                    }
                }

                string formatInfoTypeString = formatInfo.formatType;
                // A format type containing _3gp loses its first character before the extension
                // comparison, so _3gp compares as 3gp.
                if (formatInfo.formatType.ToLower().Contains("_3gp"))
                {
                    formatInfoTypeString = formatInfo.formatType.Substring(1).ToString();
                }

                if ((!connectionInfo.Parent.IsUsedPhoneinfo()
                    && Path.GetExtension(source).ToLower().Contains(formatInfoTypeString.ToLower()))
                    || (connectionInfo.Parent.IsUsedPhoneinfo() && isformatTypeFound != false))
                {
                    int nSupportWidth = 0;
                    int nSupportHeight = 0;

                    // The supported resolution starts from the format maximums and is replaced by
                    // the nearest size-table entry when the device has one.
                    GetSupportResolution(formatInfo, ref nSupportWidth, ref nSupportHeight);

                    if (!string.IsNullOrEmpty(info.sizeTable))
                    {
                        GetResolutionFromSizetable(info.sizeTable, inputVideoInfo, ref nSupportWidth, ref nSupportHeight);
                    }

                    // A source within the supported size is converted only if its codecs, bitrate
                    // or frame rate fail IsDeviceSupportedFormat; for phone-info devices an exact
                    // size match returns false at once, and a smaller source is scaled up to the
                    // table size.
                    if (inputVideoInfo.Width <= nSupportWidth && inputVideoInfo.Height <= nSupportHeight)
                    {
                        // check the resolution is exactly same or not
                        if (connectionInfo.Parent.IsUsedPhoneinfo())
                        {
                            if (inputVideoInfo.Width == nSupportWidth &&
                               inputVideoInfo.Height == nSupportHeight)
                            {
                                // same resolution
                                return false;
                            }

                            // needd Encoding for reconition
                            if (inputVideoInfo.Width < nSupportWidth)
                            {
                                encodingInfo.nLCDWidth = nSupportWidth;
                            }

                            if (inputVideoInfo.Height < nSupportHeight)
                            {
                                encodingInfo.nLCDHeight = nSupportHeight;
                            }
                        }

                        if (!IsDeviceSupportedFormat(formatInfo, inputVideoInfo, mediaFileInfo, ref encodingInfo))
                        {
                            // When the codec check fails, the frame rate is raised to at least 15.
                            if (encodingInfo.nFrames < 15)
                            {
                                encodingInfo.nFrames = 15;
                            }

                            return true;
                        }

                        return false;
                    }

                    // An oversized source is scaled to the supported size, with the bitrate scaled
                    // by the pixel ratio in 64-bit arithmetic so the product cannot overflow. For
                    // 640x480 at 1,000,000 scaled to 320x240, the result is
                    // 320*240*1,000,000/(640*480) = 250,000.
                    encodingInfo.nLCDWidth = nSupportWidth;
                    encodingInfo.nLCDHeight = nSupportHeight;
                    encodingInfo.nVideoBitrate = (int)((long)nSupportWidth * (long)nSupportHeight *
                                             (long)encodingInfo.nVideoBitrate / ((long)inputVideoInfo.Width * (long)inputVideoInfo.Height));

                    // add limited values
                    if (encodingInfo.nFrames > formatInfo.maxFrameRate)
                    {
                        encodingInfo.nFrames = formatInfo.maxFrameRate;

                        if (encodingInfo.nFrames < 15)
                        {
                            encodingInfo.nFrames = 15;
                        }
                    }
                    if (formatInfo.maxVideoBitrate > 0 && encodingInfo.nVideoBitrate > formatInfo.maxVideoBitrate)
                    {
                        encodingInfo.nVideoBitrate = formatInfo.maxVideoBitrate;
                    }

                    return true;
                }
                else if ((!connectionInfo.Parent.IsUsedPhoneinfo()
                        && encodingInfo.szMediaFormat.ToLower().Equals(formatInfoTypeString.ToLower()))
                        || (connectionInfo.Parent.IsUsedPhoneinfo() && isFormatSupported != false))
                {
                    // For a format that matches only the target media format, the output size
                    // comes from the size table when present, otherwise the current size is
                    // clamped to the format maximums; the frame rate is capped at the format
                    // maximum and then raised to at least 15, so 15 wins when that maximum is
                    // lower.
                    if (!string.IsNullOrEmpty(info.sizeTable))
                    {
                        int nWidthResize = 320;
                        int nHeightResize = 240;
                        GetResolutionFromSizetable(info.sizeTable, inputVideoInfo, ref nWidthResize, ref nHeightResize);
                        encodingInfo.nLCDWidth = nWidthResize;
                        encodingInfo.nLCDHeight = nHeightResize;
                    }
                    else
                    {
                        if (encodingInfo.nLCDWidth > formatInfo.maxWidth)
                        {
                            encodingInfo.nLCDWidth = formatInfo.maxWidth;
                        }

                        if (encodingInfo.nLCDHeight > formatInfo.maxHeight)
                        {
                            encodingInfo.nLCDHeight = formatInfo.maxHeight;
                        }
                    }

                    // add limited values
                    if (encodingInfo.nFrames > formatInfo.maxFrameRate)
                    {
                        encodingInfo.nFrames = formatInfo.maxFrameRate;
                    }

                    if (encodingInfo.nFrames < 15)
                    {
                        encodingInfo.nFrames = 15;
                    }

                    if (formatInfo.maxVideoBitrate > 0 && encodingInfo.nVideoBitrate > formatInfo.maxVideoBitrate)
                    {
                        encodingInfo.nVideoBitrate = formatInfo.maxVideoBitrate;
                    }
                }
            }

            // Reached when no format matched the source extension, so an unlisted source format is
            // always converted.
            return true;
        }

        /// <summary>
        /// Builds the starting encoder settings from the input video and the device type: container
        /// and codecs by type and operator, audio at a 128000 bitrate and 44100 sampling rate with
        /// at most two channels, key interval 30, and the input's size, frame rate and bitrate. A
        /// device type outside the listed cases keeps the struct's defaults for format, codecs and
        /// device type number.
        /// </summary>
        private DevicePhysicalInfo GetDefaultVideoEncodingInfo(IDeviceConnectionInfo conInfo, VideoInfo videoInfo)
        {
            DevicePhysicalInfo info = new DevicePhysicalInfo();

            info.bRotate = false;
            info.bUseCation = false;
            info.dwPlayTime = 0;

            // for passing information, initialized with input video parameter.
            info.nLCDWidth = videoInfo.Width;
            info.nLCDWidth &= 0xFFFE;
            info.nLCDHeight = videoInfo.Height;
            info.nLCDHeight &= 0xFFFE;

            info.bMDGMode = false;
            // Portable devices with phone info get an operator-specific container, chosen by
            // matching fixed operator codes in the upper-cased operator string; other portable
            // devices use mp4. GetFileNameForDevice repeats the same choice for the extension.
            switch (conInfo.Parent.Type)
            {
                case DeviceType.Portable:
                    if (((Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)conInfo.Parent).PhoneInfoHelper.PhoneInfoElements.Count > 0 &&
                        conInfo.Parent.Operator.ToUpper().Contains("SKT"))
                    {
                        info.szMediaFormat = "skm";
                    }
                    else if (((Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)conInfo.Parent).PhoneInfoHelper.PhoneInfoElements.Count > 0 &&
                        conInfo.Parent.Operator.ToUpper().Contains("RENLENIX"))
                    {
                        info.szMediaFormat = "mp4";
                    }
                    else if (((Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)conInfo.Parent).PhoneInfoHelper.PhoneInfoElements.Count > 0 &&
                       conInfo.Parent.Operator.ToUpper().Contains("LGT"))
                    {
                        info.szMediaFormat = "k3g";
                    }
                    else
                    {
                        info.szMediaFormat = "mp4";
                    }
                    info.nDeviceType = 1;
                    info.szVideoCodec = "mpeg4";
                    info.szAudioCodec = "aac";
                    break;
                case DeviceType.MediaExtender:
                    // Media extenders use mp4 only when their video transfer type is exactly mp4,
                    // ignoring case; anything else selects svi with xvid and mp3.
                    if (conInfo.Parent.VideoInfo.transferType.ToLower() == "mp4")
                    {
                        info.nDeviceType = 1;
                        info.szMediaFormat = "mp4";
                        info.szVideoCodec = "mpeg4";
                        info.szAudioCodec = "aac";
                    }
                    else
                    {
                        info.nDeviceType = 0;
                        info.szMediaFormat = "svi";
                        info.szVideoCodec = "xvid";
                        info.szAudioCodec = "mp3";
                    }
                    break;
                case DeviceType.TV:
                    info.nDeviceType = 2;
                    info.szMediaFormat = "mp4";
                    info.szVideoCodec = "mpeg4";
                    info.szAudioCodec = "aac";
                    break;
                case DeviceType.Removable:
                case DeviceType.WirelessStorage:
                    info.nDeviceType = 4;
                    info.szMediaFormat = "mp4";
                    info.szVideoCodec = "mpeg4";
                    info.szAudioCodec = "aac";
                    break;
            }

            info.nAudioBitrates = 128000;
            // A channel count of 0 or above 2 becomes 2; one or two channels are kept.
            if (videoInfo.AudioChannel > 2 || videoInfo.AudioChannel == 0)
                info.nAudioChannel = 2;
            else
                info.nAudioChannel = videoInfo.AudioChannel;

            info.nAudioSamplingRate = 44100;

            // Integer division by 100, so a stored FrameRate of 2997 gives 29.
            info.nFrames = videoInfo.FrameRate / 100;
            info.nKeyInterval = 30;
            // Without a known bitrate, one is estimated as width*height*fps/3, using 15 fps when
            // the rate is zero; a 320x240 input without a frame rate gives 320*240*15/3 = 384000.
            if (videoInfo.Bitrate > 0)
            {
                info.nVideoBitrate = videoInfo.Bitrate;
            }
            else
            {
                int temp = 15;
                if (info.nFrames > 0)
                {
                    temp = info.nFrames;
                }
                info.nVideoBitrate = videoInfo.Width * videoInfo.Height * temp / 3;
            }

            return info;
        }

        /// <summary>
        /// Check device spec and input video capability format and Resized resolution and bit rate for devices .
        /// </summary>
        /// <param name="info">VideoFormatStruct, device capability</param>
        /// <param name="inputVideoInfo">VideoFileInfo, input video parameter</param>
        /// <param name="encodingInfo">DevicePhysicalInfo, [in]input video resolution, [out]output video resolution</param>
        /// <returns>true if device supports input video formats</returns>
        private bool IsDeviceSupportedFormat(VideoFormatInfo info, VideoInfo inputVideoInfo, MediaFileInfo mediaFileInfo, ref DevicePhysicalInfo encodingInfo)
        {
            // A format without any video or audio codec list is treated as supported, skipping
            // every limit check.
            if (info.videoCodecInfos == null || info.audioCodecInfos == null)
                return true;

            if (info.videoCodecInfos.Count == 0 || info.audioCodecInfos.Count == 0)
                return true;

            bool bSupported = false;
            VideoCodecInfo videoCodecInfo = new VideoCodecInfo();

            // Each video codec the file matches replaces videoCodecInfo, and the search stops at
            // the first one whose audio list also matches; with no such pair bSupported stays
            // false and the limits come from the last video match, or from an empty codec entry.
            foreach (VideoCodecInfo supportedVideoCodec in info.videoCodecInfos)
            {
                if (mediaFileInfo.CheckVideoCodec(supportedVideoCodec.videoCodec, inputVideoInfo))
                {
                    videoCodecInfo = supportedVideoCodec;
                    foreach (AudioCodecInfo supportedAudioCodec in info.audioCodecInfos)
                    {
                        if (mediaFileInfo.CheckAudioCodec(supportedAudioCodec.audioCodec, inputVideoInfo.AudioCodec))
                        {
                            bSupported = true;
                            break;
                        }
                    }

                    if (bSupported)
                    { 
                        break; 
                    }
                }
            }

            // if video codec parameters are zero, no more check anymore
            if (videoCodecInfo.width == 0 && encodingInfo.nLCDHeight == 0)
                return true;

            // modify resolution data to decoding
            if (videoCodecInfo.width > 0 && encodingInfo.nLCDWidth > videoCodecInfo.width)
            {
                encodingInfo.nLCDWidth = videoCodecInfo.width;
                bSupported = false;
            }

            if (videoCodecInfo.height > 0 && encodingInfo.nLCDHeight > videoCodecInfo.height)
            {
                encodingInfo.nLCDHeight = videoCodecInfo.height;
                bSupported = false;
            }

            // modify bit rate data to decoding
            if (videoCodecInfo.bitrates > 0 && encodingInfo.nVideoBitrate > videoCodecInfo.bitrates)
            {
                encodingInfo.nVideoBitrate = videoCodecInfo.bitrates;
                bSupported = false;
            }
            else if (info.maxVideoBitrate > 0 && encodingInfo.nVideoBitrate > info.maxVideoBitrate)
            {
                encodingInfo.nVideoBitrate = info.maxVideoBitrate;
                bSupported = false;
            }

            // modify fps data to decoding
            if (videoCodecInfo.framerates > 0 && encodingInfo.nFrames > videoCodecInfo.framerates)
            {
                encodingInfo.nFrames = videoCodecInfo.framerates;
                bSupported = false;
            }
            else if (encodingInfo.nFrames > info.maxFrameRate)
            {
                if (encodingInfo.nFrames <= 30)
                {
                    bSupported = false;
                }

                encodingInfo.nFrames = videoCodecInfo.framerates;
            }

            // Each clamp to a codec or format limit also clears bSupported, so any adjustment
            // makes IsNeededConvertMovie request a transcode.
            return bSupported;
        }
        #endregion

        #region Photo


        /// <summary>
        /// Splits a comma-separated width*height table and keeps the entries whose orientation
        /// matches: width at least height for landscape, width below height otherwise. An
        /// unparsable number counts as 0. If no entry matches, the whole table is returned, so
        /// orientation only narrows the choice when it can.
        /// </summary>
        private IList<string> GetSizetable(bool isLandScape, string table)
        {
            string[] table2 = table.Split(',');
            if (table2.Length > 0)
            {
                IList<string> strings = new List<string>();
                foreach (string str in table2)
                {
                    string[] str2 = str.Split(new char[] { '*' });
                    int width = 0;
                    int height = 0;
                    if (!int.TryParse(str2[0], out width))
                    {
                        width = 0;
                    }
                    if (!int.TryParse(str2[1], out height))
                    {
                        height = 0;
                    }
                    if (isLandScape)
                    {
                        if (width >= height)
                        {
                            strings.Add(str);
                        }
                    }
                    else if (width < height)
                    {
                        strings.Add(str);
                    }
                }
                if (strings.Count() == 0)
                {
                    strings = table2;
                }
                return strings;
            }
            return null;
        }

        /// <summary>
        /// Snaps the image size to the nearest size-table entry of the same orientation, width
        /// first and then height, writing the result into width and height. It returns false when
        /// the table gives no list or a width-pass candidate equals the current size exactly,
        /// meaning no resize from the table; otherwise true. For 1000x700 and table
        /// 800*600,1024*768,600*800, the portrait entry is dropped, widths keep 800*600 and
        /// 1024*768, and the height pass picks 1024*768.
        /// </summary>
        private bool CheckSizeTable(IDeviceConnectionInfo connectionInfo, ref int width, ref int height)
        {
            List<string> sizes = new List<string>();
            bool isLandScape = (width >= height) ? true : false;

            IList<string> sizeList = GetSizetable(isLandScape, connectionInfo.Parent.PhotoInfo.sizeTable);

            if (sizeList == null)
                return false;
            
            string sizeStr = string.Empty;
            int minDiff = int.MaxValue;

            foreach (string size in sizeList)
            {
                string[] strSize = size.Split('*');
                int compareWidth = 0;
                int.TryParse(strSize[0], out compareWidth);
                int tempDiff = Math.Abs(compareWidth - width);
                if (tempDiff <= minDiff)
                {
                    sizeStr = size;
                    minDiff = tempDiff;
                    sizes.Add(sizeStr);
                }
            }

            int l = 0;
            minDiff = int.MaxValue;
            int nCurrent = -1;
            foreach (string size in sizes)
            {
                string[] strSize2 = size.Split('*');
                if (strSize2 != null && strSize2.Length > 1)
                {
                    int compareWidth = 0;
                    int compareHeight = 0;
                    int.TryParse(strSize2[0], out compareWidth);
                    int.TryParse(strSize2[1], out compareHeight);
                    if (compareHeight == height && compareWidth == width)
                        return false;

                    int nHeight = 0;
                    int.TryParse(strSize2[1], out nHeight);
                    int tempDiff = Math.Abs(nHeight - height);
                    if (tempDiff <= minDiff)
                    {
                        minDiff = tempDiff;
                        nCurrent = l;
                    }
                }

                l++;
            }

            if (nCurrent > -1 && sizes.Count > 0)
            {
                if (sizes.Count <= nCurrent)
                    nCurrent = sizes.Count - 1;

                string[] bestSize = sizes[nCurrent].Split('*');
                if (bestSize != null && bestSize.Length > 1)
                {
                    int nWidth = 0;
                    int nHeight = 0;
                    int.TryParse(bestSize[0], out nWidth);
                    int.TryParse(bestSize[1], out nHeight);
                    width = nWidth;
                    height = nHeight;
                }
            }

            return true;
        }

        /// <summary>
        /// Decides whether an image must be re-encoded and sets width and height to the target size
        /// when it returns true. The checks run in order: images carrying audio are never
        /// converted; phone-info devices with a size table use CheckSizeTable; otherwise the target
        /// is the LCD size turned to the image's orientation, raised when forceConvertLCD is set,
        /// or the matching format's size limits.
        /// </summary>
        private bool IsNeededConvertImage(IDeviceConnectionInfo connectionInfo, string source, string targetFileName, bool forceConvertLCD, ref int width, ref int height)
        {
            string extension = Path.GetExtension(source);

            if (string.IsNullOrEmpty(extension))
            {
                extension = Path.GetExtension(targetFileName);
            }

            // A .jpeg extension is compared as .JPG; later comparisons lower-case it, so format
            // entries written as jpg match.
            if (extension != null && extension.ToLower().Equals(".jpeg"))
            {
                extension = ".JPG";
            }

            if (SoundAndShotImageHelper.HasAudio(source))
                return false;

            if (!string.IsNullOrEmpty(connectionInfo.Parent.PhotoInfo.sizeTable))
            {
                if (connectionInfo.Parent.IsUsedPhoneinfo())
                {
                    bool bconvert = CheckSizeTable(connectionInfo, ref width, ref height);

                    // When the table gives no new size, the image is converted only if its
                    // extension matches none of the device photo formats.
                    if (!bconvert)
                    {
                        foreach (PhotoFormatInfo format in connectionInfo.Parent.PhotoInfo.FormatInfos)
                        {
                            if (extension.ToLower().Contains(format.formatType.ToLower()))
                                return false;
                        }
                        bconvert = true;
                    }

                    return bconvert;
                }
            }

            bool isLandScape = (width >= height) ? true : false;
            PhotoFormatInfo convertInfo = new PhotoFormatInfo();
            bool bFind = false;
            int nSupportWidth = 0;
            int nSupportHeight = 0;

            // The LCD's long side goes with the image's long side: on a 240x320 screen a landscape
            // image gets 320x240 and a portrait image 240x320.
            if (connectionInfo.Parent.LCDWidth > connectionInfo.Parent.LCDHeight)
            {
                nSupportWidth = isLandScape ? connectionInfo.Parent.LCDWidth : connectionInfo.Parent.LCDHeight;
                nSupportHeight = isLandScape ? connectionInfo.Parent.LCDHeight : connectionInfo.Parent.LCDWidth;
            }
            else
            {
                nSupportWidth = isLandScape ? connectionInfo.Parent.LCDHeight : connectionInfo.Parent.LCDWidth;
                nSupportHeight = isLandScape ? connectionInfo.Parent.LCDWidth : connectionInfo.Parent.LCDHeight;
            }

            foreach (PhotoFormatInfo format in connectionInfo.Parent.PhotoInfo.FormatInfos)
            {
                if (extension.ToLower().Contains(format.formatType.ToLower()))
                {
                    convertInfo = format;
                    bFind = true;
                    break;
                }
            }

            // With forceConvertLCD the target is at least 640x480, turned to the image's
            // orientation; an unknown format is always converted to that size, and a known one
            // only when it exceeds it.
            if (forceConvertLCD)
            {
                if (isLandScape)
                {
                    if (nSupportWidth < 640)
                        nSupportWidth = 640;
                    if (nSupportHeight < 480)
                        nSupportHeight = 480;
                }
                else
                {
                    if (nSupportHeight < 640)
                        nSupportHeight = 640;
                    if (nSupportWidth < 480)
                        nSupportWidth = 480;
                }

                if (!bFind)
                {
                    width = nSupportWidth;
                    height = nSupportHeight;
                    return true;
                }
                else
                {
                    if (width <= nSupportWidth && height <= nSupportHeight)
                        return false;

                    width = nSupportWidth;
                    height = nSupportHeight;
                    return true;
                }
            }
            else
            {
                // With SizeIgnore set, size is not checked: known formats stay, unknown formats
                // convert with width and height unchanged.
                if (connectionInfo.Parent.PhotoInfo.SizeIgnore)
                {
                    if (bFind)
                        return false;
                    else
                        return true;
                }
            }

            // An unknown extension borrows the first format whose type contains the photo transfer
            // type; if none matches, the unmatched convertInfo is used, and zero limits become
            // 320x240.
            if (connectionInfo.Parent.PhotoInfo.FormatInfos.Count > 0)
            {
                if (!bFind)
                {
                    foreach (PhotoFormatInfo format in connectionInfo.Parent.PhotoInfo.FormatInfos)
                    {
                        if (format.formatType.ToLower().Contains(connectionInfo.Parent.PhotoInfo.transferType.ToLower()))
                        {
                            convertInfo = format;
                            break;
                        }
                    }
                }

                if (convertInfo.width == 0)
                {
                    convertInfo.width = 320;
                }
                if (convertInfo.height == 0)
                {
                    convertInfo.height = 240;
                }

                // An image larger than the format limits in either direction is resized to those
                // limits.
                if (convertInfo.width < width || convertInfo.height < height)
                {
                    width = convertInfo.width;
                    height = convertInfo.height;
                    return true;
                }

                // forceConvertLCD is false here, because that branch returns above, so a known
                // format within its limits stays as it is.
                if (width <= convertInfo.width && height <= convertInfo.height && (bFind && !forceConvertLCD))
                {
                    return false;
                }

                // An image reaching this point is an unknown format within the limits; it is
                // converted in each case, and when the file is larger than a non-zero maxFileSize
                // the size is also set to the format limits. A file that cannot be opened returns
                // false.
                FileStream fileStream = null;
                ulong u64_size = 0;

                try
                {
                    fileStream = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read);
                    u64_size = (ulong)fileStream.Length;
                    fileStream.Close();
                }
                catch (Exception)
                {
                    return false;
                }

                if (convertInfo.maxFileSize != 0)
                {
                    if (u64_size > convertInfo.maxFileSize)
                    {
                        width = convertInfo.width;
                        height = convertInfo.height;
                        return true;
                    }
                }

                return true;
            }

            // With no size-table result and no listed photo format, the LCD size chosen above is
            // the target.
            width = nSupportWidth;
            height = nSupportHeight;
            return true;
        }

        /// <summary>
        /// Only .txt sources are converted, ignoring case, and only when the device's file system
        /// reports an existing default ebook folder.
        /// </summary>
        private bool IsNeededConvertEbook(IDeviceConnectionInfo connectionInfo, string source)
        {
            string extension = Path.GetExtension(source);

            if (extension.ToLower() == ".txt")
            {
                // If the folder is  exited
                if (connectionInfo.Parent.DevFileSystemInfo.IsExitDefaultFolder(EMediaType.eBook, connectionInfo.Parent))
                    return true;
            }

            return false;
        }
        #endregion

        //get the name about converting to File
        private string GetFileNameForDevice(IDeviceConnectionInfo connection, string source, EMediaType mediaType)
        {
            // Builds the converted file name from the source base name plus an extension: the
            // photo transfer type for images, the operator or video transfer type for movies, or
            // epub for ebooks. Other media types, or an empty extension, keep the source file name
            // unchanged; clip.avi with a video transfer type of mp4 gives clip.mp4.
            string targetExtension = string.Empty;

            if (mediaType == EMediaType.Image)
            {
                targetExtension = connection.Parent.PhotoInfo.transferType;
            }
            else if (mediaType == EMediaType.Movie)
            {
                if (((Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)connection.Parent).PhoneInfoHelper.PhoneInfoElements.Count > 0 &&
                        connection.Parent.Operator.ToUpper().Contains("SKT"))
                {
                    targetExtension = "skm";
                }
                else if (((Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)connection.Parent).PhoneInfoHelper.PhoneInfoElements.Count > 0 &&
                        connection.Parent.Operator.ToUpper().Contains("RENLENIX"))
                {
                    targetExtension = "mp4";
                }
                else if (((Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)connection.Parent).PhoneInfoHelper.PhoneInfoElements.Count > 0 &&
                        connection.Parent.Operator.ToUpper().Contains("LGT"))
                {
                    targetExtension = "k3g";
                }
                else
                {
                    targetExtension = connection.Parent.VideoInfo.transferType;
                }
            }
            else if (mediaType == EMediaType.eBook)
            {
                targetExtension = "epub";
            }
            string targetFileName = Path.GetFileName(source);

            if (!string.IsNullOrEmpty(targetExtension))
            {
                targetFileName = Path.GetFileNameWithoutExtension(source) + "." + targetExtension;
            }
            return targetFileName;
        }

        #endregion
    }
}
