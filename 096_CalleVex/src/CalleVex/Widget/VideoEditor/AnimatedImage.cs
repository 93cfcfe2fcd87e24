/*
 * Shows a System.Drawing bitmap, animated by ImageAnimator, inside a WPF Image. Setting
 * AnimatedBitmap stops the old animation, shows the current frame and starts the new one.
 * Frame-change callbacks can arrive off the UI thread, so OnFrameChanged queues ShowFrame on the
 * Dispatcher, which advances the frame and converts it to a BitmapSource.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Image = System.Windows.Controls.Image;

namespace CalleVex.Widget.VideoEditor
{
    /// <summary>
    /// Shows a transition's animated picture (a GIF bitmap) frame by frame until StopAnimate.
    /// </summary>
    public class AnimatedImage : Image
    {
        private Bitmap _bitmap;

        public Bitmap AnimatedBitmap
        {
            get { return _bitmap; }
            set
            {
                // Stopping before the field changes detaches OnFrameChanged from the old bitmap,
                // not the new one.
                StopAnimate();
                _bitmap = value;
                if (_bitmap == null)
                {
                    Source = null;
                    return;
                }
                ShowFrame();
                StartAnimate();
            }
        }

        public void StartAnimate()
        {
            if (_bitmap != null && ImageAnimator.CanAnimate(_bitmap))
                ImageAnimator.Animate(_bitmap, OnFrameChanged);
        }

        public void StopAnimate()
        {
            if (_bitmap != null && ImageAnimator.CanAnimate(_bitmap))
                ImageAnimator.StopAnimate(_bitmap, OnFrameChanged);
        }

        private void OnFrameChanged(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(ShowFrame));
        }

        private void ShowFrame()
        {
            Bitmap bitmap = _bitmap;
            if (bitmap == null)
                return;
            ImageAnimator.UpdateFrames(bitmap);
            // GetHbitmap makes a new GDI bitmap for every frame; the finally frees it even when
            // the conversion throws, so a GDI handle is not left behind per frame.
            IntPtr hBitmap = bitmap.GetHbitmap();
            try
            {
                Source = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                Pannels.PlayerControl.DeleteObject(hBitmap);
            }
        }
    }
}
