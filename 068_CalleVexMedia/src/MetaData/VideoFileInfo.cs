/*
 * Reads a video's codec, size, bitrate, length and audio details through the native VideoConverter
 * calls into a VideoInfo. For the file manager it also loads a BMP thumbnail, either from the
 * converter or from the Windows shell. A separate static BackgroundWorker walks the video table
 * from DBManager, fills every row whose Image is not yet a byte array, and saves each row as it
 * goes. The static _thumbnailWorker is the shared state: RunThumbnailThread creates it and the
 * completion handler detaches it, so one scan runs at a time.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.VideoConverter;
using Brush = System.Windows.Media.Brush;
using PixelFormat = System.Windows.Media.PixelFormat;

namespace CalleVex.Media.MetaData
{
    public class VideoFileInfo
    {
        private static BackgroundWorker _thumbnailWorker;

        /// <summary>
        /// Returns false when the file is missing or the converter cannot read it, and true
        /// otherwise, whether or not a thumbnail was produced; videoInfo is changed only in the
        /// true case.
        /// </summary>
        public bool GetFileInfo(ref VideoInfo videoInfo, bool addContentsManager)
        {
            if (!File.Exists(videoInfo.FilePath))
                return false;

            VideoConverter.MCL_Init(IntPtr.Zero, null, 1);
            TagContentProperty prop = new TagContentProperty();

            if (VideoConverter.MCL_GetVideoFileInfo(videoInfo.FilePath, ref prop))
            {
                videoInfo.AudioCodec = prop.uc_ACodecName;
                videoInfo.VideoCodec = prop.uc_VCodecName;
                videoInfo.Bitrate = prop.ul_Rate;
                videoInfo.Width = prop.ul_Width;
                videoInfo.Height = prop.ul_Height;
                // The total time is divided by 1000 and truncated, so 125400 becomes 125.
                videoInfo.PlayLength = (long)(prop.ul_TotalTime / 1000);
                videoInfo.AudioBitrates = prop.ul_AudioBitrate;
                videoInfo.AudioSamplingRate = prop.ul_AudioSamplingFrequency;
                videoInfo.AudioChannel = prop.ui_AudioChannel;
                videoInfo.FrameRate = prop.ul_TotalFrames;
                videoInfo.H264Profile = prop.h264Profile;
                videoInfo.VC1Profile = prop.vc1Profile;

                //뷰어 가 아닌 FileManager 에서만.
                if (addContentsManager)
                {
                    //썸네일을 구함. 
                    var thumbPath = Path.GetTempPath();
                    var rnd = new Random();
                    // A temporary BMP path made from the temp folder and a random number, such as
                    // thumbnail12345.bmp; both branches write there and delete the file once it
                    // has been read back.
                    thumbPath = string.Format("{0}thumbnail{1}.bmp", thumbPath, rnd.Next());

                    // A positive MediaProperty selects the converter's 400 by 400 extraction; zero
                    // or below falls back to the shell thumbnail.
                    if (videoInfo.MediaProperty > 0)
                    {
                        try
                        {
                            // Any exception from extraction or reading is swallowed, so a failed
                            // thumbnail still leaves GetFileInfo returning true.
                            if (VideoConverter.MCL_ExtractVideoThumbnail(videoInfo.FilePath, thumbPath, "thumbnail", 400, 400, 1))
                            {
                                var bmp = new FileStream(thumbPath, FileMode.Open);
                                videoInfo.ThumbnailBuffer = new byte[bmp.Length];
                                bmp.Read(videoInfo.ThumbnailBuffer, 0, (int)bmp.Length);
                                bmp.Close();
                                File.Delete(thumbPath);
                            }
                        }
                        catch (Exception)
                        {
                            //취득 실패, 서비스 환경에서..
                        }
                    }
                    else
                    {
                        // The shell branch gets a GDI Bitmap, turns it into a WPF BitmapSource,
                        // encodes that as BMP into the temp file and reads the file back, so
                        // ThumbnailBuffer holds BMP file bytes in both branches.
                        var shellThumbnail = new ShellThumbnail();
                        BitmapSource bitmapSource = null;

                        try
                        {
                            Bitmap shellThumb = shellThumbnail.GetThumbnail(videoInfo.FilePath);

                            if (shellThumb != null)
                            {
                                // Convert releases the GDI handle once the BitmapSource has
                                // been created.
                                bitmapSource = shellThumb.Convert();
                            }
                        }
                        catch (FileNotFoundException fe)
                        {
                            Console.WriteLine(fe.FileName);
                        }
                        catch (Exception)
                        {
                        }


                        // bitmapSource stays null when the shell returned no image or threw; then
                        // no file is written and the buffer is left alone.
                        if (bitmapSource != null)
                        {
                            var bmp = new FileStream(thumbPath, FileMode.Create);
                            BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                            encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                            encoder.Save(bmp);
                            bmp.Close();

                            bmp = new FileStream(thumbPath, FileMode.Open);
                            videoInfo.ThumbnailBuffer = new byte[bmp.Length];
                            bmp.Read(videoInfo.ThumbnailBuffer, 0, (int)bmp.Length);
                            bmp.Close();

                            File.Delete(thumbPath);
                        }
                    }
                }
            }
            else
            {
                return false;
            }
            
            return true;
        }
        /// <summary>
        /// Drops any current worker and starts a new one. While a worker is still running, the
        /// call returns and that scan carries on alone.
        /// </summary>
        public static void RunThumbnailThread()
        {
            if (_thumbnailWorker != null && _thumbnailWorker.IsBusy)
                return;

            // An idle worker still referenced here has its handlers removed before a new one
            // replaces it, so the old instance cannot call back into the shared field.
            if (_thumbnailWorker != null)
            {
                _thumbnailWorker.DoWork -= ThumbnailWorker_DoWork;
                _thumbnailWorker.RunWorkerCompleted -= ThumbnailWorker_RunWorkerCompleted;
                _thumbnailWorker = null;
            }
            
            if (_thumbnailWorker == null)
            {
                _thumbnailWorker = new BackgroundWorker();
                _thumbnailWorker.DoWork += ThumbnailWorker_DoWork;
                _thumbnailWorker.RunWorkerCompleted += ThumbnailWorker_RunWorkerCompleted;
                _thumbnailWorker.RunWorkerAsync();
            }
        }

        private static void ThumbnailWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Each row of the video table whose Image is not a byte array, for example DBNull,
            // gets a 320 by 240 thumbnail. Rows that already have bytes are skipped, so a later
            // run only retries the ones that failed.
            DataTable _fileList = DBManager.Instance.GetTable(DBManager._tableEnum.TableVideo);

            foreach (DataRow row in _fileList.Rows)
            {
                if (!(row["Image"] is byte[]))
                {
                    byte[] thumbBytes;
                    var thumbPath = Path.GetTempPath();
                    var rnd = new Random();
                    thumbPath = string.Format("{0}thumbnail{1}.bmp", thumbPath, rnd.Next());

                    // A failure on one row is swallowed and the loop moves on to the next row.
                    try
                    {
                        thumbBytes = null;
                        if (VideoConverter.MCL_ExtractVideoThumbnail(row["FilePath"].ToString(), thumbPath, "thumbnail", 320, 240, 1))
                        {
                            var bmp = new FileStream(thumbPath, FileMode.Open);
                            thumbBytes = new byte[bmp.Length];
                            bmp.Read(thumbBytes, 0, (int)bmp.Length);
                            bmp.Close();
                            File.Delete(thumbPath);

                            // The row is written back to the database straight away, so thumbnails
                            // made before a failure on a later row are kept.
                            row["Image"] = thumbBytes;

                            DBManager.Instance.UpdateTable(DBManager._tableEnum.TableVideo, row);
                        }
                    }
                    catch (Exception)
                    {
                        //취득 실패
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Runs when DoWork has finished; clearing the field lets the next RunThumbnailThread call
        /// start a fresh worker instead of returning early.
        /// </summary>
        private static void ThumbnailWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_thumbnailWorker != null)
            {
                _thumbnailWorker.DoWork -= ThumbnailWorker_DoWork;
                _thumbnailWorker.RunWorkerCompleted -= ThumbnailWorker_RunWorkerCompleted;
                _thumbnailWorker = null;
            }
        }
    }
}
