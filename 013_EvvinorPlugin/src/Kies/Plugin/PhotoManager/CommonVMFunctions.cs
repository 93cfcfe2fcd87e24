/*
 * Static helpers for the photo view models: they open the slide show popup and run rotate,
 * auto-adjust and revert edits in the background. Each Begin method wraps a per-row function in an
 * AsyncJobParameter and hands it to a new AsyncJobHelper, which calls that function once per row
 * on a worker thread. The per-row functions load the file named in the row's FilePath column,
 * change it, save it back and push the new thumbnail, size and file dates through a SetDataRowFunc
 * callback. The Begin methods bind that callback to database.SetDataRowValue, keyed by file path.
 * CheckFileCanEdit decides whether a file can be written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Imaging;
using Kies.Interface.Multimedia.Metadata;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.Plugin.PhotoManager.Util;
using Kies.UI.Dialogs;

using Kies.Interface.MainUI;
using Kies.Interface.Framework;

namespace Kies.Plugin.PhotoManager
{
    #region common functions for VM

    public static class CommonVMFunctions
    {
        /// <summary>
        /// Returns null when the FilePath value is not a string, for example DBNull.
        /// </summary>
        static string GetFilePath(DataRowView item)
        {
            string rFilepath = item.Row["FilePath"] as string;
            return rFilepath;
        }

        /// <summary>
        /// DataContext is set before InitSlideShow, so the view is bound to the view model once it
        /// is initialized. The popup is shown over the application's main window.
        /// </summary>
        public static void ShowSlideShow(IImageHelper helper, PhotoPlayListProvider photolistProvider, IMetadataManager manager, Action closeAction, IPlugin Plugin, PhotoManagerVM photoManagerVM)
        {
            SlideShow pControlSlide = new SlideShow();
            SlideShowVM ssVM = new SlideShowVM(helper, photolistProvider, manager, Plugin, photoManagerVM);

            // The variable is declared first so the lambda can capture it and unsubscribe itself;
            // the close action and Dispose then run at most once per popup.
            RoutedEventHandler closeDelegate = null;
            closeDelegate = (obj, args) =>
            {
                UserControl u = obj as UserControl;
                if (u != null)
                {
                    // remove this event handler after once event raised
                    u.Unloaded -= closeDelegate;

                    if (closeAction != null)
                        closeAction();

                    ssVM.Dispose();
                }
            };

            pControlSlide.Unloaded += closeDelegate;

            pControlSlide.DataContext = ssVM;
            ssVM.InitSlideShow();

            KiesPopupFrame.Show(Application.Current.MainWindow, pControlSlide, string.Empty, false, true);
        }

        /// <summary>
        /// All job settings travel in param, and a new helper is created for each job.
        /// </summary>
        private static void BeginAsycJob<TItem>(AsyncJobParameter<TItem> param, IProgressManager progressManager, IEnumerable<TItem> rows, Action<ITaskProvider, TItem> jobFunction, PhotoManagerVM photoManagerVM)
        {
            AsyncJobHelper<TItem> jobHelper = new AsyncJobHelper<TItem>(progressManager, photoManagerVM);
            jobHelper.BeginAsyncJob(param);
        }

        public static void BeginRotateImage(IImageHelper helper, IMediaDB database, IProgressManager progressManager, IEnumerable<DataRowView> data, Rotation rotation, bool IsClockWise, Action<BitmapSource> finishedCallback, PhotoManagerVM photoManagerVM)
        {
            // Paths are copied into an array now, so the completion step has them after the job
            // has run.
            string[] filePaths = data.Select(d => GetFilePath(d)).ToArray();

            Action<ITaskProvider, DataRowView> job = (tp, e) =>
            {
                BitmapSource rotated = CommonVMFunctions.RotateImage(helper, database, e, rotation, IsClockWise, (file, key, value) =>
                {
                    database.SetDataRowValue(file, key, value);
                });
                // Any row that rotates to null marks the whole batch as failed.
                if (rotated == null && photoManagerVM != null)
                {
                    photoManagerVM.IsRotateSuccess = false;
                }
            };

            Action<ITaskProvider> themeChange = (tp) =>
                {
                    if (photoManagerVM != null && photoManagerVM.IsRotateSuccess == false)
                    {
                        // Invoke runs the message box on the plugin's UI thread and blocks the
                        // worker until the box is closed.
                        photoManagerVM.Plugin.Dispatcher.Invoke(new Action(() =>
                            {
                                KiesMessageBox.Show(Res.MSG_FileWriteError,
                                  Res.MNU_Confirm,
                                  MessageBoxButton.OK);
                            }));
                    }
                    // Runs for every selected file, including those whose rotation failed.
                    foreach (string file in filePaths)
                    {
                        Common.Util.SoundAndShotImageHelper.SaveAudioJPEGImage(file);
                    }
                };

            AsyncJobParameter<DataRowView> param = new AsyncJobParameter<DataRowView>(data, job, themeChange);

            // A single row shows indeterminate progress; two or more rows show percentages.
            param.IsIndeterminate = data.Count() == 1;
            param.IsShowCancelButton = true;
            param.Message = Res.MSG_RotatingImage;
            param.AbortMessage = Res.MSG_RotatingImageCanceled;
            param.EndMessage = Res.MSG_RotatingImageFinished;

            BeginAsycJob<DataRowView>(param, progressManager, data, job, photoManagerVM);
        }

        /// <summary>
        /// No completion callback and no cancel button, unlike rotation.
        /// </summary>
        public static void BeginAdjustImage(IImageHelper helper, IMediaDB database, IProgressManager progressManager, IEnumerable<DataRowView> data, Action<BitmapSource> finishedCallback, PhotoManagerVM photoManagerVM)
        {
            Action<ITaskProvider, DataRowView> job = (tp, e) => CommonVMFunctions.AutoAdjustImage(helper, database, e, (file, key, value) =>
            {
                database.SetDataRowValue(file, key, value);
            });
            AsyncJobParameter<DataRowView> param = new AsyncJobParameter<DataRowView>(data, job, null);

            param.IsIndeterminate = data.Count() == 1;
            param.IsShowCancelButton = false;
            param.Message = Res.MSG_AdjustImage;
            param.EndMessage = Res.MSG_AdjustImageFinished;

            BeginAsycJob<DataRowView>(param, progressManager, data, job, photoManagerVM);
        }

        /// <summary>
        /// Only the row's thumbnail and size are rewritten from originalImage; UpdateImageDB does
        /// not write the image file itself.
        /// </summary>
        public static void BeginRevertImage(IImageHelper helper, IMediaDB database, IProgressManager progressManager, DataRowView row, BitmapSource originalImage, Action<BitmapSource> finishedCallback, PhotoManagerVM photoManagerVM)
        {
            Action<ITaskProvider, DataRowView> job = (tp, e) => CommonVMFunctions.UpdateImageDB(helper, database, e, originalImage, (file, key, value) =>
            {
                database.SetDataRowValue(file, key, value);
            });
            IEnumerable<DataRowView> rows = new DataRowView[] { row };
            AsyncJobParameter<DataRowView> param = new AsyncJobParameter<DataRowView>(rows, job, null);

            param.IsIndeterminate = true;
            param.IsShowCancelButton = false;
            param.Message = Res.MSG_UndoImage;
            param.EndMessage = Res.MSG_UndoImageFinished;

            BeginAsycJob<DataRowView>(param, progressManager, rows, job, photoManagerVM);
        }

        /// <summary>
        /// Returns null when rotation yields no frames or saving fails; otherwise it returns the
        /// first rotated frame after updating the row's thumbnail, size and dates.
        /// </summary>
        public static BitmapSource RotateImage(IImageHelper helper, IMediaDB database, DataRowView data, Rotation rotation, bool IsClockWise, Action<string, string, object> SetDataRowFunc)
        {
            string filePath = GetFilePath(data);

            ImageMetaInfo metaInfo = null;
            BitmapSource[] bmps = ImageHelper.LoadImage(filePath, BitmapCacheOption.OnLoad, BitmapCreateOptions.IgnoreImageCache, out metaInfo);
            BitmapSource[] rotatedBmps = ImageHelper.RotateImage(bmps, rotation, IsClockWise);

            if (rotatedBmps != null && rotatedBmps.Length > 0)
            {
                long type = data.Row.Field<long>("MediaType");

                // MediaType is stored as a long; Enum.Parse accepts its numeric string, so 2
                // becomes the member with value 2.
                EMediaType mediaType = (EMediaType)Enum.Parse(typeof(EMediaType), type.ToString());

                //Orientation 메타데이터가 있을때(Exif data 있을때) SetQuery가 바뀌지 않는 경우가 있는지(특정 사진에)확인하고 0을 넣어준다
                if (metaInfo != null)
                {
                    if (metaInfo.Metadata != null)
                    {
                        try
                        {
                            var metaData = metaInfo.Metadata;
                            if (metaData != null)
                            {
                                // The tag must exist and be non-null before it is parsed. TryParse
                                // leaves 0 for a value that is not numeric, so such a value is
                                // left unchanged.
                                if (metaData.ContainsQuery("/app1/ifd/{ushort=274}") && metaData.GetQuery("/app1/ifd/{ushort=274}") != null)
                                {
                                    int orientation = 0;

                                    int.TryParse(metaData.GetQuery("/app1/ifd/{ushort=274}").ToString(), out orientation);
                                    if (orientation > 0)
                                    {
                                        //Orientation을 없앰
                                        metaData.SetQuery("/app1/ifd/{ushort=274}", 0);
                                    }
                                }
                            }
                        }
                        catch
                        {
                            //로테이팅 실패했을때를 대비해
                        }
                    }
                }

                // Only true counts as success; false or null returns null without touching the
                // row.
                bool? success = ImageHelper.SaveImage(rotatedBmps, filePath, mediaType, metaInfo);

                if (success == true)
                {
                    BitmapSource rotatedBmp = rotatedBmps.FirstOrDefault();

                    // The thumbnail is loaded from the file just saved, scaled from the rotated
                    // frame's pixel size.
                    BitmapSource thumbnail = helper.LoadScaleDownImage(filePath, new Size(rotatedBmp.PixelWidth, rotatedBmp.PixelHeight), ImagingProperties.KiesDefaultThumbnailSize);
                    // set ThumbPath
                    string directory = string.Format(@"{0}\Quavilor\Kies\thumbnail\photo", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                    try
                    {
                        if (!Directory.Exists(directory))
                            Directory.CreateDirectory(directory);

                        string destPath = directory + @"\" + Path.GetFileNameWithoutExtension(filePath) + ".jpg";

                        // On a name clash an underscore goes before the extension until the name
                        // is free: a.jpg, then a_.jpg, then a__.jpg.
                        while (File.Exists(destPath))
                        {
                            string extension = Path.GetExtension(destPath);

                            destPath = destPath.Substring(0, destPath.Length - extension.Length) + '_' + extension;
                        }

                        System.IO.FileStream destStream = new System.IO.FileStream(destPath, System.IO.FileMode.Create);

                        JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                        encoder.QualityLevel = 100;
                        encoder.Frames.Add(BitmapFrame.Create(thumbnail));
                        encoder.Save(destStream);
                        destStream.Close();

                        // The old path is read before the row points at the new file. Deleting it
                        // waits for ApplicationIdle on the UI dispatcher, and any error there is
                        // ignored.
                        string preThumbpath = data.Row.Field<string>("ThumbnailPath");

                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    if (!string.IsNullOrEmpty(preThumbpath) && File.Exists(preThumbpath))
                                        File.Delete(preThumbpath);
                                }
                                catch
                                {
                                }
                            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                        SetDataRowFunc(filePath, "ThumbnailPath", destPath);
                    }
                    catch
                    {
                        SetDataRowFunc(filePath, "ThumbnailPath", string.Empty);
                        SetDataRowFunc(filePath, "Image", helper.ConvertImageToByteArray(thumbnail));
                    }

                    SetDataRowFunc(filePath, "Width", rotatedBmp.PixelWidth);
                    SetDataRowFunc(filePath, "Height", rotatedBmp.PixelHeight);

                    // Dates are read after the save, so they reflect the rewritten file, and are
                    // stored as ticks.
                    DateTime creationTime = File.GetCreationTime(filePath);
                    SetDataRowFunc(filePath, "DateCreated", creationTime.Ticks);

                    DateTime lastWriteTime = File.GetLastWriteTime(filePath);
                    SetDataRowFunc(filePath, "DateModified", lastWriteTime.Ticks);
                }
                else
                {
                    return null;
                }

                return rotatedBmps.FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Unlike rotation, the thumbnail is scaled from the adjusted bitmap in memory and always
        /// stored as bytes in the Image column, and ThumbnailPath is not changed. Returns null when
        /// saving fails.
        /// </summary>
        public static BitmapSource AutoAdjustImage(IImageHelper helper, IMediaDB database, DataRowView data, Action<string, string, object> SetDataRowFunc)
        {
            string filePath = GetFilePath(data);

            ImageMetaInfo metaInfo = null;
            BitmapSource[] bmps = ImageHelper.LoadImage(filePath, BitmapCacheOption.OnLoad, BitmapCreateOptions.IgnoreImageCache, out metaInfo);
            BitmapSource[] adjustedBmps = ImageHelper.AutoLevelImage(bmps);
            BitmapSource result = adjustedBmps.FirstOrDefault();
            if (adjustedBmps != null && adjustedBmps.Length > 0)
            {
                long type = data.Row.Field<long>("MediaType");

                EMediaType mediaType = (EMediaType)Enum.Parse(typeof(EMediaType), type.ToString());

                bool? success = ImageHelper.SaveImage(adjustedBmps, filePath, mediaType, metaInfo);

                if (success == true)
                {
                    BitmapSource thumbnail = helper.LoadScaleDownImage(adjustedBmps.FirstOrDefault(), new Size(result.PixelWidth, result.PixelHeight), ImagingProperties.KiesDefaultThumbnailSize);

                    SetDataRowFunc(filePath, "Image", helper.ConvertImageToByteArray(thumbnail));

                    DateTime creationTime = File.GetCreationTime(filePath);
                    SetDataRowFunc(filePath, "DateCreated", creationTime.Ticks);

                    DateTime lastWriteTime = File.GetLastWriteTime(filePath);
                    SetDataRowFunc(filePath, "DateModified", lastWriteTime.Ticks);
                }
                else
                {
                    return null;
                }
            }

            // Freezing makes the bitmap read-only, so it can be used outside the worker thread
            // that created it.
            if ((result != null) && result.CanFreeze)
                result.Freeze();
            return result;
        }

        /// <summary>
        /// Writes the thumbnail bytes and pixel size of originalImage into the row, and always
        /// returns true.
        /// </summary>
        static bool UpdateImageDB(IImageHelper helper, IMediaDB database, DataRowView data, BitmapSource originalImage, Action<string, string, object> SetDataRowFunc)
        {
            BitmapSource thumbnail = helper.LoadScaleDownImage(originalImage, new Size(originalImage.PixelWidth, originalImage.PixelHeight), ImagingProperties.KiesDefaultThumbnailSize);
            string filePath = GetFilePath(data);

            SetDataRowFunc(filePath, "Image", helper.ConvertImageToByteArray(thumbnail));
            SetDataRowFunc(filePath, "Width", originalImage.PixelWidth);
            SetDataRowFunc(filePath, "Height", originalImage.PixelHeight);

            return true;
        }

        /// <summary>
        /// Returns true only when the file exists, write access passes both the ACL and IO
        /// permission checks, and the file is not WBMP; a missing file returns false.
        /// </summary>
        public static bool CheckFileCanEdit(string filePath)
        {
            var fileCheck = File.Exists(filePath);
            if (fileCheck)
            {
                var acl = FileSecurityUtility.CheckFileACLPermission(eFileAccess.Write, filePath);
                var ioperm = FileSecurityUtility.CheckFileIOPermission(filePath);
                var wbmpCheck = (Kies.Interface.Multimedia.Imaging.WBMP.WBMPBitmap.IsWBMP(filePath));
                return acl && ioperm && !wbmpCheck;
            }
            return false;
        }
    }

    #endregion common functions for VM
}
