/*
 * Loads artwork bytes for a URL on a background thread and shows them in a WPF Image. DrawUrl
 * bundles the target control, the URL and the owning Dispatcher into an AsyncDrawParam and starts
 * one thread per call. That thread fetches the bytes, then hands decoding and assignment to the
 * dispatcher, so the BitmapImage is built on the control's own thread. The static isStop flag is
 * shared by every instance and is checked before the fetch and again before the image is assigned.
 */
using CalleVex.Common;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Media.Imaging;
using CalleVex.Common.Util;
using System.Windows.Threading;

namespace CalleVex.Widget.ContentsManager
{
    public class AsyncDraw
    {
        public struct AsyncDrawParam
        {
            public System.Windows.Controls.Image uiImage;
            public String url;
            public Dispatcher ownerDispatcher;
        }

        /// <summary>
        /// Shared by all instances and threads; once true, it skips new fetches and keeps already
        /// fetched images from being assigned.
        /// </summary>
        public static bool isStop = false;

        public void DrawUrl(System.Windows.Controls.Image uiImage, string url,Dispatcher dispatcher)
        {
            AsyncDrawParam param = new AsyncDrawParam();
            param.uiImage = uiImage;
            param.url     = url;
            param.ownerDispatcher = dispatcher;

            Thread t = new Thread(DownloadNDrawThread);
            // Background, so pending downloads don't keep the process alive at exit.
            t.IsBackground = true;
            t.Start(param);
        }

        private void DownloadNDrawThread(object param)
        {
            AsyncDrawParam drawParam = (AsyncDrawParam)param;

            try
            {
                if (!isStop && (drawParam.url != null) && (drawParam.url != ""))
                {
                    // Disk에 먼저 있는지 검사 후 꺼내온다.
                    byte[] imgBuffer = AMGCommunicatorEx.Instance.CheckExistAndDownloadArtwork(drawParam.url);

                    // Invoke blocks this worker until the UI thread has run the lambda; a null
                    // buffer means nothing is assigned and the Image keeps its current Source.
                    drawParam.ownerDispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
                    {
                        if (imgBuffer != null)
                        {
                            BitmapImage myImage = null;
                            try
                            {
                                myImage = new BitmapImage();
                                MemoryStream imgStream = new MemoryStream(imgBuffer);
                                myImage.BeginInit();
                                myImage.StreamSource = imgStream;
                                myImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;   //  To Improve Performance..!!
                                myImage.EndInit();

                                 // Checked again because isStop may have been set while the
                                 // download ran.
                                 if (!isStop)
                                    drawParam.uiImage.Source = myImage;
                                 else
                                     Trace.WriteLine("Image thread draw Stop");

                            }
                            catch (Exception ex)
                            {
                              OBRARENLogger.Log("[CTM] DownloadNDrawThread drawParam.ownerDispatcher BitmapImage Decode Error:" + ex.ToString());
                            }
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Image thread draw err : " + ex.Message);
            }
        }
    }
}
