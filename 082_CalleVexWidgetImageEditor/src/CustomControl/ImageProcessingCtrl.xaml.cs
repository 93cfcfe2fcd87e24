/*
 * Saves the edited picture by merging the opened photo, the drawing overlays and an optional frame
 * into one GDI+ bitmap and writing it to disk. The caller sets the editor (mainui), a target name,
 * a format and an overwrite flag through public fields. A save starts when the control loads with
 * a non-null savename, or when StartSavingThread is called. A worker thread then queues SaveImage
 * on the canvas dispatcher, so the save runs on that UI thread. SaveImage renders WPF visuals with
 * RenderTargetBitmap and converts them to System.Drawing bitmaps through in-memory PNG. It then
 * rotates and merges the layers and writes the file, either directly or through a temporary file
 * that replaces the target.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Interop;
using System.Threading;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Windows.Media;

using CalleVex.Widget.ImageEditor.EffectGraphic;
using CalleVex.Widget.ImageEditor.Helper;

using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.Common.Resources;


namespace CalleVex.Widget.ImageEditor.CustomControl
{
	public partial class ImageProcessingCtrl : Grid
    {
        #region property

        public SubFrame SubFrameInstance { get; set; }
        #endregion

        #region Field Definition

        /// <summary>
        /// Editor whose canvases supply every image layer; SaveImage returns false when it is null.
        /// </summary>
        public ImageBase mainui;

        /// <summary>
        /// Target path, and a non-null value here is what lets Loaded start a save; in overwrite
        /// mode its extension picks the format when imgFormat is none of JPEG, BMP, PNG or GIF.
        /// </summary>
        public string savename;

        public ImageFormat imgFormat;

        /// <summary>
        /// Selects the route in SaveImage that writes a temporary file, deletes the target and
        /// moves the new file into its place.
        /// </summary>
        public bool boverwrite;

        /// <summary>
        /// This control only asks it to cancel from the Cancel button and disposes it on unload;
        /// SaveImage does not consult it.
        /// </summary>
        public BackgroundWorker bw;

        /// <summary>
        /// Holds the most recently started save thread; starting another replaces the reference
        /// without waiting for the previous one.
        /// </summary>
        private Thread _AddFileThread;

        #endregion

        #region Constructor

        public ImageProcessingCtrl()
		{
			this.InitializeComponent();
			this.textBlock1.Text = Res.IEW_EFFECTMESSAGE;
            // Both handlers are detached again in Unloaded, so loading the control a second time
            // after unload starts no further save.
            this.Loaded += ImageProcessingCtrl_Loaded;
            this.Unloaded += ImageProcessingCtrl_Unloaded;
		}

        #endregion

        #region Private Method

        /// <summary>
        /// Setting bw to null after disposal turns later Cancel clicks into no-ops.
        /// </summary>
        private void ImageProcessingCtrl_Unloaded(object sender, RoutedEventArgs e)
        {
            Loaded -= ImageProcessingCtrl_Loaded;
            Unloaded -= ImageProcessingCtrl_Unloaded;

            if (bw != null) {
                bw.Dispose();
                bw = null;
            }
        }

        /// <summary>
        /// when imageprocessingctrl control is loaded, start save image thread
        /// </summary>
        private void ImageProcessingCtrl_Loaded(object sender, RoutedEventArgs e)
        {
            // Without a target name there is nothing to save, so loading alone does nothing.
            if (savename != null)
            {
                ThreadStart threaddel = new ThreadStart(AddThread);
                _AddFileThread = new Thread(threaddel);
                _AddFileThread.Start();
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Same as the Loaded path but without the savename check, so savename, imgFormat and
        /// boverwrite must be set before calling.
        /// </summary>
        public void StartSavingThread()
        {
            ThreadStart threaddel = new ThreadStart(AddThread);
            _AddFileThread = new Thread(threaddel);
            _AddFileThread.Start();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // BackgroundWorker.CancelAsync throws when cancellation is not supported, hence the
            // check.
            if (bw != null &&bw.WorkerSupportsCancellation)
            {
                bw.CancelAsync();
            }
        }
        /// <summary>
        /// Save captured image to specified location
        /// </summary>
        /// <param name="filename">Full path file name with file extension</param>
        /// <param name="fmt">ImageFormat type</param>
        /// <param name="bOverWrite">if true overwrite, or else don't consider overwrite</param>
        /// <returns>true if the image was written to the filename location, 
        /// false if there is no editor or the file could not be created</returns>
        #endregion

        #region Event Method

        private void AddThread()
        {
            // The thread only posts the work: BeginInvoke queues SaveImage on the canvas's
            // dispatcher and returns at once, so WPF objects are used on their owner thread and
            // SaveImage's return value is discarded.
            this.mainui.detailCanvas.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
            {
                SaveImage(this.savename, this.imgFormat, this.boverwrite);
            }));
        }
        public bool SaveImage(string filename, ImageFormat fmt, bool bOverWrite)
        {
            if (this.mainui == null)
                return false;

            // The selection is cleared before the canvas graphics are rendered below.
            HelperFunctions.UnselectAll(mainui.detailCanvas);

            // Text still open in the rich text editor is committed. The editor is hidden and
            // removed, and its graphic is added to GraphicsList only once, clipped to the canvas
            // bounds, because only GraphicsList items are rendered into the overlay layer.
            if (this.mainui.detailCanvas.richtextContainer.Visibility == Visibility.Visible)
            {
                this.mainui.detailCanvas.richtextContainer.Visibility = Visibility.Hidden;
                this.mainui.detailCanvas.richTextBox.Visibility = Visibility.Hidden;
                this.mainui.detailCanvas.Children.Remove(this.mainui.detailCanvas.richtextContainer);
                if(!this.mainui.detailCanvas.GraphicsList.Contains(this.mainui.detailCanvas.richTextGraphics))
                {
                    this.mainui.detailCanvas.richTextGraphics.Clip = new RectangleGeometry(new Rect(0, 0, mainui.detailCanvas.ActualWidth, mainui.detailCanvas.ActualHeight));
                    this.mainui.detailCanvas.GraphicsList.Add(this.mainui.detailCanvas.richTextGraphics);
                }
                this.mainui.detailCanvas.RefreshGraphicsText();
            }

            double newWidth, newHeight;

            // A framenumber other than -1 means a frame is applied; the output then takes the
            // frame canvas's size, otherwise the drawing canvas's rendered size.
            if (this.mainui.detailCanvas.FrameInfo.framenumber != -1)
            {
                newWidth = this.mainui.framecanvas.Width;
                newHeight = this.mainui.framecanvas.Height;
            }
            else
            {
                newWidth = this.mainui.detailCanvas.ActualWidth;
                newHeight = this.mainui.detailCanvas.ActualHeight;
            }

            Bitmap newFrame = null;
            
            #region DetailCanvas's underlying + OpenImage + ImageLayer

            // Screen DPI read from a desktop Graphics is used for the render targets and for the
            // final bitmap's resolution, so all layers share one scale.
            Graphics gg = Graphics.FromHwnd(IntPtr.Zero);
            float dpix = gg.DpiX;
            float dpiy = gg.DpiY;

            #region FrameCanvas

            if (this.mainui.detailCanvas.FrameInfo.framenumber != -1)
            {
	            RenderTargetBitmap build = new RenderTargetBitmap((int)newWidth,
	            												  (int)newHeight,
	            												  dpix,
	            												  dpiy,
	            												  PixelFormats.Pbgra32);
                if (this.mainui.detailCanvas.FrameInfo.framenumber != -1)
                {
                    // The frame canvas is arranged at the output size only for rendering, then
                    // arranged back to the image canvas's actual size to restore the on-screen
                    // layout.
                    this.mainui.framecanvas.Arrange(new System.Windows.Rect(0, 0, newWidth, newHeight));
                    build.Render(this.mainui.framecanvas);
                    this.mainui.framecanvas.Arrange(new System.Windows.Rect(0, 0, mainui.ImageCanvas.ActualWidth, mainui.ImageCanvas.ActualHeight));

                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(build));

                    // The PNG round trip turns the WPF bitmap into a GDI+ Bitmap; copying it from
                    // tmp gives an image that no longer depends on the stream released at the end
                    // of this block.
                    using (MemoryStream ms = new MemoryStream())
                    {
                        encoder.Save(ms);
                        using (Bitmap tmp = new Bitmap(ms))
                            newFrame = new Bitmap(tmp);
                        ms.Dispose();
                        ms.Close();
                    }
                }
            }

            #endregion

            #region Detail Canvas

            // Every overlay graphic is rendered in list order onto one target, so later graphics
            // cover earlier ones; this layer is always the canvas's actual size, with or without a
            // frame.
            RenderTargetBitmap build1 = new RenderTargetBitmap((int)mainui.detailCanvas.ActualWidth,
            												   (int)mainui.detailCanvas.ActualHeight,
            												   dpix,
            												   dpiy,
            												   PixelFormats.Pbgra32);
            for (int i = 0; i < mainui.detailCanvas.GraphicsList.Count; i++)
            {
                build1.Render(mainui.detailCanvas.GraphicsList[i]);
            }

            // This first Graphics served only to read the DPI; the variable is reused later for
            // drawing on the output bitmap.
            gg.Dispose();

            #endregion

            #region Graphic

            Bitmap bmpimg = null;
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(build1));
                using (MemoryStream ms = new MemoryStream())
                {
                    encoder.Save(ms);
                    using (Bitmap tmp = new Bitmap(ms))
                        bmpimg = new Bitmap(tmp);
                    ms.Dispose();
                    ms.Close();
                }
            }

            #endregion

            #region Image

            // This photo layer is disposed along with the other layers at the end of the save.
            Bitmap bmp = CommonMethods.MakeCopyBitmap(this.mainui.ImageCanvas.OpenImageData);

            #endregion

            #region Image Rotate/Resize

            // A single correction is applied: -90 becomes 270 and 450 becomes 90, while exactly
            // 360 stays 360 and yields the unrotated size, since cos is 1 and sin 0 there.
            int nAngle = (int)this.mainui.ImageCanvas.ImageAngleValue;

            if (nAngle < 0)
                nAngle += 360;
            if (nAngle > 360)
                nAngle %= 360;
            if (nAngle != 0)
            {
                // The output grows to the bounding box of the rotated rectangle; for 400x300 at 90
                // degrees the angle is 270 degrees in radians, where |cos| is 0 and |sin| is 1, so
                // the box becomes 300x400.
                double angle = Math.PI / 180.0 * (360 - nAngle);
                double __tempWidth = newWidth * Math.Abs(Math.Cos(angle)) + newHeight * Math.Abs(Math.Sin(angle));
                double __tempHeight = newHeight * Math.Abs(Math.Cos(angle)) + newWidth * Math.Abs(Math.Sin(angle));
                newWidth = __tempWidth;
                newHeight = __tempHeight;
            }

            #endregion

            #region Merge images

            
            // The output is a premultiplied 32-bit bitmap filled black, so corners the rotated
            // layers leave uncovered come out black.
            var newEditingBitmap = new Bitmap((int) newWidth, (int) newHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            newEditingBitmap.SetResolution(dpix, dpiy);
            gg = Graphics.FromImage(newEditingBitmap);
            SolidBrush blackBrush = new SolidBrush(System.Drawing.Color.Black);
            gg.FillRectangle(blackBrush, new Rectangle(0, 0, (int)newWidth, (int)newHeight));
            // Rotation is about the output centre (translate there, rotate by nAngle degrees,
            // translate back), and every DrawImage below is drawn through it.
            float nX = (float)(newWidth / 2);
            float nY = (float)(newHeight / 2);
            gg.TranslateTransform(nX, nY);
            gg.RotateTransform(nAngle);
            gg.TranslateTransform(-nX, -nY);
            if (this.mainui.detailCanvas.FrameInfo.framenumber != -1)
            {
                // __frYPos is the horizontal and __frXPos the vertical offset that centres the
                // frame bitmap in the possibly enlarged box; both are 0 without rotation, since
                // the box then equals the frame canvas size.
                int __frYPos = ((int)newWidth - newFrame.Width) / 2;
                int __frXPos = ((int)newHeight - newFrame.Height) / 2;
                // The photo and overlay are placed at the frame's image start point plus the
                // centring offset, with the overlay stretched to the photo's size; the frame is
                // drawn last so it covers both.
                gg.DrawImage(bmp, new System.Drawing.Rectangle((int)mainui.detailCanvas.FrameInfo.imagestartpt.X + __frYPos, (int)mainui.detailCanvas.FrameInfo.imagestartpt.Y + __frXPos, bmp.Width, bmp.Height));
                gg.DrawImage(bmpimg, new System.Drawing.Rectangle((int)mainui.detailCanvas.FrameInfo.imagestartpt.X + __frYPos, (int)mainui.detailCanvas.FrameInfo.imagestartpt.Y + __frXPos, bmp.Width, bmp.Height));
                gg.DrawImage(newFrame, new System.Drawing.Rectangle(__frYPos, __frXPos, newFrame.Width, newFrame.Height));
            }
            else
            {
                // Without a frame the photo is centred; an 800-wide box and a 600-wide photo give
                // XPos 100.
                int XPos = ((int)newWidth - bmp.Width) / 2;
                int YPos = ((int)newHeight - bmp.Height) / 2;
                gg.DrawImage(bmp, new System.Drawing.Rectangle(XPos, YPos, bmp.Width, bmp.Height));
                // The overlays are drawn at the drawing canvas's actual size, not at the photo size.
                gg.DrawImage(bmpimg, new System.Drawing.Rectangle(XPos, YPos, (int)mainui.detailCanvas.ActualWidth, (int)mainui.detailCanvas.ActualHeight));
            }
            #endregion

            StringBuilder sb;
            // Overwrite first writes to a separate path built from a special folder, a fixed
            // subfolder, a new file name from the editor and an extension, then swaps that file in
            // for the target.
            if (bOverWrite)
            {
                sb = new StringBuilder(256);
                ShellUtilities.SHGetSpecialFolderPath(IntPtr.Zero, sb, 5, true);
                sb.Append("\\Kies\\");
                sb.Append(this.mainui.MakeNewFileName());

                // The extension follows the requested format when it is one of these four;
                // otherwise both format and extension come from the target name's extension,
                // falling back to JPEG.
                if (fmt == ImageFormat.Jpeg)
                    sb.Append(".JPG");
                else if (fmt == ImageFormat.Bmp)
                    sb.Append(".BMP");
                else if (fmt == ImageFormat.Png)
                    sb.Append(".PNG");
                else if (fmt == ImageFormat.Gif)
                    sb.Append(".GIF");
                else
                {
                    // With no dot, LastIndexOf gives -1, so the whole name is read as the
                    // extension and usually ends in the JPEG fallback.
                    string sExtend = filename.Substring(filename.LastIndexOf('.') + 1);
                    sExtend = sExtend.ToUpper();
                    if (sExtend == "JPG" || sExtend == "JPEG")
                    {
                        fmt = ImageFormat.Jpeg;
                        sb.Append(".JPG");
                    }
                    else if (sExtend == "BMP")
                    {
                        fmt = ImageFormat.Bmp;
                        sb.Append(".BMP");
                    }
                    else if (sExtend == "GIF")
                    {
                        fmt = ImageFormat.Gif;
                        sb.Append(".GIF");
                    }
                    else if (sExtend == "PNG")
                    {
                        fmt = ImageFormat.Png;
                        sb.Append(".PNG");
                    }
                    else
                    {
                        fmt = ImageFormat.Jpeg;
                        sb.Append(".JPG");
                    }
                }

                String temp = sb.ToString();

                System.IO.FileStream fs;
                try
                {
                    fs = new System.IO.FileStream(temp, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                }
                catch (Exception e)
                {
       
                    // If the file cannot be created, the error is shown and the Graphics and every
                    // bitmap made so far are disposed before returning false; newFrame exists only
                    // when a frame was used.
                    WidgetEventAgent.MessageBoxPopup(this, e.Message, Res.IEW_MainTitle);
                    gg.Dispose();
                    if (this.mainui.detailCanvas.FrameInfo.framenumber != -1)
                        newFrame.Dispose();
                    bmpimg.Dispose();
                    bmp.Dispose();
                    newEditingBitmap.Dispose();
                    return false;
                }
 
                if (fmt == null)
                {
                    String ftype = filename.Substring(filename.LastIndexOf('.') + 1);
                    ftype = ftype.ToUpper();
                    if (ftype == "JPG" || ftype == "JPEG")
                        fmt = ImageFormat.Jpeg;
                    else if (ftype == "BMP")
                        fmt = ImageFormat.Bmp;
                    else if (ftype == "GIF")
                        fmt = ImageFormat.Gif;
                    else if (ftype == "PNG")
                        fmt = ImageFormat.Png;
                    else
                        fmt = ImageFormat.Jpeg;
                }

                newEditingBitmap.Save(fs, fmt);
                fs.Dispose();
                gg.Dispose();
                if (this.mainui.detailCanvas.FrameInfo.framenumber != -1)
                    newFrame.Dispose();
                bmpimg.Dispose();
                bmp.Dispose();
                newEditingBitmap.Dispose();

                // Once the composite is written, the canvas's open, current and last-saved image
                // data are disposed, so the editor must not draw from them after an overwrite
                // save.
                this.mainui.ImageCanvas.OpenImageData.Dispose();

                if (this.mainui.ImageCanvas.CurEditingData != null)
                    this.mainui.ImageCanvas.CurEditingData.Dispose();

                if (this.mainui.ImageCanvas.LastSavingImageData != null)
                    if (this.mainui.ImageCanvas.LastSavingImageData.image != null)
                        this.mainui.ImageCanvas.LastSavingImageData.image.Dispose();

                // FileInfo.Delete raises no error when the file is missing, so the move also works
                // when the target did not exist yet.
                FileInfo pathfile = new FileInfo(filename);
                pathfile.Delete();
                FileInfo _tempfile = new FileInfo(temp);
                _tempfile.MoveTo(filename);
            }
            else
            {
                System.IO.FileStream fs;

                try
                {
                    // Without overwrite, FileMode.Create writes straight to the target and
                    // truncates any existing file there.
                    fs = new System.IO.FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                }
                catch (Exception e)
                {
                    WidgetEventAgent.MessageBoxPopup(this, e.Message, Res.IEW_MainTitle);
                    gg.Dispose();
                    if (this.mainui.detailCanvas.FrameInfo.framenumber != -1)
                        newFrame.Dispose();
                    bmpimg.Dispose();
                    bmp.Dispose();
                    newEditingBitmap.Dispose();
                    return false;
                }

                newEditingBitmap.Save(fs, fmt);
                fs.Dispose();
                gg.Dispose();
                if (this.mainui.detailCanvas.FrameInfo.framenumber != -1)
                    newFrame.Dispose();
                bmpimg.Dispose();
                bmp.Dispose();
                newEditingBitmap.Dispose();
            }

            // Both paths reach this point once the file is written; failing to create the file
            // returns false earlier.
            return true;

            #endregion
        }

        #endregion
    }
}
