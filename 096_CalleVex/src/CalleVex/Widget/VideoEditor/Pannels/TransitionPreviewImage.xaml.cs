/*
 * Plays a short animated preview of a transition between two still images inside a WPF control.
 * ShowTransitionPreview stores the two image paths and a numeric effect id, and has
 * InitializeImage load both files scaled to a 270 by 200 frame. It then picks the effect, a
 * starting progress counter and a timer interval (a base millisecond count times nSec) and starts
 * a DispatcherTimer. On each tick, effectTimer_Tick moves the counter, has an effect object from
 * the TransitionPreview namespace render into curBitmap, and shows that bitmap in image1 through
 * BitmapToBitmapSource. When the counter passes the effect's bound, TimerEnd stops the timer and,
 * while m_bRootine is true, starts the same preview again.
 */
using CalleVex.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Drawing;
using TransitionPreview;
using System.Drawing.Imaging;
using Rectangle = System.Drawing.Rectangle;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace CalleVex.Widget.VideoEditor.Pannels
{
    /// <summary>
    /// TransitionPreviewImage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TransitionPreviewImage : UserControl
    {
        /// <summary>
        /// Scaled copy of the first image at IMAGESIZEX by IMAGESIZEY, rebuilt by InitializeImage;
        /// every effect reads it as the outgoing picture.
        /// </summary>
        private Bitmap prevBitmap = null;
        /// <summary>
        /// Scaled copy of the second image; page peel and the last six wipe branches (from Swish
        /// on) pass it straight to the effect, the others pass a fresh per-frame copy held in
        /// m_nextTemp.
        /// </summary>
        private Bitmap nextBitmap = null;
        /// <summary>
        /// Output frame: starts as a 24bpp clone of prevBitmap, is passed as the third argument to
        /// every effect call, and is the bitmap image1 shows after each tick.
        /// </summary>
        private Bitmap curBitmap = null;

        /// <summary>
        /// Per-frame copies handed to effects in place of prevBitmap and nextBitmap; each tick
        /// disposes the previous copy before drawing a new one. Only the two dissolve branches fill
        /// m_prevTemp.
        /// </summary>
        private Bitmap m_prevTemp = null;
        private Bitmap m_nextTemp = null;

        /// <summary>
        /// Releases a GDI object handle; BitmapToBitmapSource needs it because Bitmap.GetHbitmap
        /// allocates an HBITMAP that the caller owns.
        /// </summary>
        [DllImportAttribute("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Drives the animation. ShowTransitionPreview replaces it with a new instance on every
        /// call, after InitializeImage has stopped the old one and detached its Tick handler.
        /// </summary>
        private DispatcherTimer effectTimer = null;
        /// <summary>
        /// Progress of the running effect. Start value and direction depend on the effect: most
        /// count up from 0 to a bound, others count down from 100, 200, 500 or IMAGESIZEX toward
        /// zero or a negative bound.
        /// </summary>
        private int timercount;
        /// <summary>
        /// Secondary counter reset to 0 by InitializeImage. The warping branches use it as a
        /// growing step for timercount, and page peel, spin, spin-in-zoom-out and turner pass it to
        /// their effect.
        /// </summary>
        private int nVal1;
        /// <summary>
        /// Second counter, reset to 0 by InitializeImage; spin-in-zoom-out raises it by 4 per tick
        /// and passes it to SpinInZoomOut.
        /// </summary>
        private int nVal2;
        /// <summary>
        /// Chooses which branch of effectTimer_Tick runs; set only from the numeric id in
        /// ShowTransitionPreview.
        /// </summary>
        private TRANSITION_EFFECT transitionname;

        /// <summary>
        /// Last arguments given to ShowTransitionPreview, kept so TimerEnd can replay the same
        /// preview when m_bRootine is set.
        /// </summary>
        private string m_strPrevPath, m_strNextPath;
        private int m_ntransitionID;

        /// <summary>
        /// Size of the working frame that every bitmap here shares. Several end conditions derive
        /// from it, for example the clock wipe ends at 270 * 2 + 200 * 2 = 940.
        /// </summary>
        private int IMAGESIZEX = 270; // actual image width
        private int IMAGESIZEY = 200; // actual image height

        /// <summary>
        /// Multiplier on every timer interval. With 1 the base values apply (20 ms per tick for
        /// page peel); 2 doubles each tick's delay and so the length of the preview.
        /// </summary>
        private int m_nSec = 1; // nSec

        /// <summary>
        /// When true, each finished preview restarts itself through TimerEnd. It is public and is
        /// only read in this class.
        /// </summary>
        public bool m_bRootine = false;

        public TransitionPreviewImage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Draws originBit into a new bitmap of the same size in 24bpp RGB. Drawing instead of
        /// cloning converts any source pixel format, for example 32bpp ARGB, to 24bpp. The caller
        /// owns the returned bitmap and must dispose it.
        /// </summary>
        public static Bitmap MakeCopyBitmap(Bitmap originBit)
        {
            Bitmap aniBitmap = new Bitmap(((Bitmap)originBit).Width, ((Bitmap)originBit).Height, PixelFormat.Format24bppRgb);
            Graphics g;
            g = Graphics.FromImage(aniBitmap);
            g.DrawImage((Bitmap)originBit, new System.Drawing.Rectangle(0, 0, originBit.Width, originBit.Height));
            g.Dispose();
            return aniBitmap;
        }

        /// <summary>
        /// Loads both image files, scales each to IMAGESIZEX by IMAGESIZEY, seeds curBitmap from
        /// the first one and stops any running timer. It also resets timercount, nVal1, nVal2 and
        /// m_nSec. ShowTransitionPreview calls it before choosing an effect, so any start value
        /// that effect needs must be set after this returns.
        /// </summary>
        private void InitializeImage(string strPrevPath, string strNextPath)
        {
            // The bitmaps from a previous preview are released before new ones replace them; each
            // replay through TimerEnd comes back here.
            if (prevBitmap != null)
            {
                prevBitmap.Dispose();
            }
            if (curBitmap != null)
            {
                curBitmap.Dispose();
            }
            if (nextBitmap != null)
            {
                nextBitmap.Dispose();
            }

            // prev image initializer
            Bitmap tempPrevBitmap = new Bitmap(strPrevPath);
            // The file bitmap is only a source; prevBitmap is a new bitmap of the fixed frame
            // size, in the default 32bpp ARGB format.
            prevBitmap = new Bitmap(IMAGESIZEX, IMAGESIZEY);
            Graphics g = Graphics.FromImage(prevBitmap);

            double originWidth = tempPrevBitmap.Width;
            double originHeight = tempPrevBitmap.Height;

            // The whole source rectangle is stretched into the fixed frame without keeping its
            // aspect ratio. A 1920 by 1080 photo is scaled by about 0.14 horizontally and 0.19
            // vertically to fill 270 by 200.
            g.DrawImage(tempPrevBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
            // curBitmap starts as a 24bpp copy of the scaled first image, and every effect renders
            // into it.
            curBitmap = prevBitmap.Clone(new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), PixelFormat.Format24bppRgb);
            g.Dispose();
            // Disposing the file-backed bitmap releases the lock GDI+ holds on the image file, so
            // the file is not kept open for the life of the preview.
            tempPrevBitmap.Dispose();

            // next image initializer
            Bitmap tempNextBitmap = new Bitmap(strNextPath);
            nextBitmap = new Bitmap(IMAGESIZEX, IMAGESIZEY);
            g = Graphics.FromImage(nextBitmap);

            originWidth = tempNextBitmap.Width;
            originHeight = tempNextBitmap.Height;

            // The second image is scaled the same way into nextBitmap; unlike the first, nothing
            // else is derived from it here.
            g.DrawImage(tempNextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
            g.Dispose();
            tempNextBitmap.Dispose();

            // Stopping the old timer and detaching the handler before ShowTransitionPreview
            // creates the next one keeps a previous timer from ticking into the freshly loaded
            // bitmaps and reset counters.
            if (effectTimer != null)
            {
                effectTimer.Stop();
                effectTimer.Tick -= new EventHandler(effectTimer_Tick);
            }
            // Neutral starting values; ShowTransitionPreview overwrites timercount for every id it
            // knows, and nVal1 for the door-close and twin effects.
            timercount = 0;
            nVal1 = 0;
            nVal2 = 0;

            // Reset to the default multiplier; ShowTransitionPreview assigns the caller's nSec
            // right after this method returns.
            m_nSec = 1;
        }


        /// <summary>
        /// Converts a GDI+ bitmap into a WPF BitmapSource for image1. It creates a GDI HBITMAP from
        /// the bitmap, has WPF build a BitmapSource from it with default size options, and then
        /// deletes the handle. Called once per tick with curBitmap.
        /// </summary>
        public BitmapSource BitmapToBitmapSource(Bitmap bitmap)
        {
            BitmapSource bs;

            IntPtr ip = bitmap.GetHbitmap();
            bs = Imaging.CreateBitmapSourceFromHBitmap(ip,
                          IntPtr.Zero, Int32Rect.Empty,
                          System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            // The HBITMAP belongs to the caller, so it is deleted once WPF has built its own image
            // from it; without this every frame would leave one GDI handle behind.
            DeleteObject(ip);

            return bs;
        }

        /// <summary>
        /// Ends one run of the animation. It stops the timer and, when m_bRootine is set, replays
        /// the stored preview from the start.
        /// </summary>
        private void TimerEnd()
        {
            effectTimer.Stop();
            if (m_bRootine)
            {
                // Replays through the full setup path with the stored paths, id and m_nSec: both
                // images are reloaded from disk and all counters are reset. bVisible is false so
                // the control's visibility stays as it is.
                ShowTransitionPreview(m_strPrevPath, m_strNextPath, m_ntransitionID, false, m_nSec);
            }
        }

        /// <summary>
        /// Renders one animation frame for the chosen effect. Each branch moves timercount (and
        /// sometimes nVal1 and nVal2), compares it with the effect's end bound, and either calls
        /// TimerEnd or has a fresh effect object render prevBitmap and next image into curBitmap.
        /// Most branches then show curBitmap in image1 even on the ending tick, which repeats the
        /// last frame.
        /// </summary>
        void effectTimer_Tick(object sender, EventArgs e)
        {
            if (transitionname == TRANSITION_EFFECT.PAGEPEEL_ROLLING)
            {
                // From 100, two units per tick: frames are drawn at 98, 96 ... 0, while nVal1 runs
                // 1 ... 50 alongside. Tick 51 reaches -2 and ends the run.
                timercount -= 2;
                nVal1++;

                // This branch checks and returns before drawing, so the ending tick does not touch
                // image1.
                if (timercount < 0)
                {
                    TimerEnd();
                    return;
                }
                // A new effect object of the frame size is built on every tick; no effect instance
                // is kept between frames.
                TransImgPagePeel transPagePeel = new TransImgPagePeel(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                transPagePeel.Rolling(prevBitmap, nextBitmap, curBitmap, timercount, nVal1);
                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            else if (transitionname == TRANSITION_EFFECT.IMGWARPING_DOOROPEN)
            {
                // timercount grows by 10 * nVal1 while nVal1 rises by one, so the steps
                // accelerate: 0, 10, 30, 60 ... After k ticks it equals 5k(k-1). Tick 45 draws at
                // 9900; tick 46 reaches 10350 and ends the run.
                timercount += (10 * nVal1);

                if (timercount > 10000)
                {
                    // On the ending tick the else part is skipped, but image1 is still assigned
                    // below and nVal1 still moves.
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    // Each frame starts from an untouched 1:1 copy of nextBitmap in m_nextTemp,
                    // and the copy from the previous tick is disposed first. nextBitmap itself
                    // stays as loaded for the whole run. The other branches that pass m_nextTemp
                    // repeat this block.
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion

                    TransImgWarper transWarp = new TransImgWarper(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY), 2, 2);
                    // Door open and door open 2 share the same counting; they differ only in the
                    // last argument, 0 here and 1 in the second variant.
                    transWarp.DoorOpen(prevBitmap, m_nextTemp, curBitmap, timercount, 0);
                }
                image1.Source = BitmapToBitmapSource(curBitmap);
                nVal1++;
            }
            else if (transitionname == TRANSITION_EFFECT.IMGWARPING_ROTATE)
            {
                // nVal1 goes 0, 4, 8 ..., so timercount adds 0, 20, 40 ... and equals 10k(k-1)
                // after k ticks. Tick 32 draws at 9920; tick 33 reaches 10560 and ends the run.
                timercount += (5 * nVal1);

                if (timercount > 10000)
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion

                    TransImgWarper transWarp = new TransImgWarper(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY), 2, 2);
                    transWarp.Rotate(prevBitmap, m_nextTemp, curBitmap, timercount, 0);
                }
                image1.Source = BitmapToBitmapSource(curBitmap);
                nVal1 += 4;
            }
            else if (transitionname == TRANSITION_EFFECT.IMGWARPING_TUMBLE)
            {
                // Same growth as rotate, 32 frames up to 9920, but driven by a 10 ms base interval
                // and passing 1 as the last argument.
                timercount += (5 * nVal1);

                if (timercount > 10000)
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion

                    TransImgWarper transWarp = new TransImgWarper(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY), 2, 2);
                    transWarp.Tumble(prevBitmap, m_nextTemp, curBitmap, timercount, 1);
                }
                image1.Source = BitmapToBitmapSource(curBitmap);
                nVal1 += 4;
            }
            else if (transitionname == TRANSITION_EFFECT.IMGWARPING_DOORCLOSE)
            {
                // From 200, down by 10 per tick: frames at 190 ... 0 (20 frames), and tick 21
                // reaches -10 and ends the run.
                timercount -= 10;

                if (timercount < 0)
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion

                    TransImgWarper transWarp = new TransImgWarper(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY), 2, 2);
                    transWarp.DoorClose(prevBitmap, m_nextTemp, curBitmap, timercount);
                }
                image1.Source = BitmapToBitmapSource(curBitmap);
                nVal1--;
                if (nVal1 <= 0)
                {
                    nVal1 = 1;
                }
            }
            else if (transitionname == TRANSITION_EFFECT.IMGWARPING_DOOROPEN2)
            {
                // Same counting as door open, 45 frames up to 9900, with 1 as the effect's last
                // argument.
                timercount += (10 * nVal1);

                if (timercount > 10000)
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion

                    TransImgWarper transWarp = new TransImgWarper(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY), 2, 2);
                    transWarp.DoorOpen(prevBitmap, m_nextTemp, curBitmap, timercount, 1);
                }
                image1.Source = BitmapToBitmapSource(curBitmap);
                nVal1++;
            }
            else if (transitionname == TRANSITION_EFFECT.IMGWARPING_ROTATE2)
            {
                // Same counting as rotate, 32 frames up to 9920, with 1 as the last argument to
                // Rotate.
                timercount += (5 * nVal1);

                if (timercount > 10000)
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion

                    TransImgWarper transWarp = new TransImgWarper(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY), 2, 2);
                    transWarp.Rotate(prevBitmap, m_nextTemp, curBitmap, timercount, 1);
                }
                image1.Source = BitmapToBitmapSource(curBitmap);
                nVal1 += 4;
            }
            else if (transitionname == TRANSITION_EFFECT.IMGWARPING_TWIN)
            {
                // nVal1 starts at 1 and rises by 2, so timercount adds 5, 15, 25 ... and equals
                // 5k² after k ticks. Tick 44 draws at 9680; tick 45 reaches 10125 and ends the
                // run.
                timercount += (5 * nVal1);

                if (timercount > 10000)
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion

                    // Unlike the other warping branches, this effect object is built with 2 and 10
                    // as its last constructor arguments.
                    TransImgWarper transWarp = new TransImgWarper(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY), 2, 10);
                    transWarp.Twin(prevBitmap, m_nextTemp, curBitmap, timercount, 1);
                }
                image1.Source = BitmapToBitmapSource(curBitmap);
                nVal1 += 2;
            }
            else if (transitionname == TRANSITION_EFFECT.ZOOM_CROSSZOOM)
            {
                // Up by 5 until it exceeds twice the frame width (540): frames at 5 ... 540 (108
                // frames), and tick 109 at 545 ends the run.
                timercount += 5;

                if (timercount > (IMAGESIZEX * 2))
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion

                    TransImgZoom transZoom = new TransImgZoom(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transZoom.CrossZoom(prevBitmap, m_nextTemp, curBitmap, timercount);
                }
                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            else if (transitionname == TRANSITION_EFFECT.ZOOM_ZOOMTRAILS)
            {
                // One step per tick: 20 frames at 1 ... 20, and tick 21 ends the run.
                timercount++;

                if (timercount > 20)
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion

                    TransImgZoom transZoom = new TransImgZoom(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transZoom.ZoomTrails(prevBitmap, m_nextTemp, curBitmap, timercount);
                }
                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            //----Iris effect
            else if (transitionname == TRANSITION_EFFECT.IRIS_TUNNEL)
            {
                // From 100, down by 2: frames at 98 ... 0 (50 frames). Like page peel, the ending
                // tick returns before touching image1.
                timercount -= 2;

                if (timercount < 0)
                {
                    TimerEnd();
                    return;
                }

                #region Next Bitmap Reset
                if (m_nextTemp != null)
                {
                    m_nextTemp.Dispose();
                }
                m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                Graphics g = Graphics.FromImage(m_nextTemp);

                double originWidth = nextBitmap.Width;
                double originHeight = nextBitmap.Height;

                g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                g.Dispose();

                #endregion

                TransImgIris transIris = new TransImgIris(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                transIris.Tunnel(prevBitmap, m_nextTemp, curBitmap, timercount);

                image1.Source = BitmapToBitmapSource(curBitmap);

            }
            else if (transitionname == TRANSITION_EFFECT.IRIS_REVEAL)
            {
                // Up by 10 to 500: 50 frames at 10 ... 500, and tick 51 at 510 ends the run.
                timercount += 10;

                if (timercount > 500)
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion

                    TransImgIris transIris = new TransImgIris(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transIris.Reveal(prevBitmap, m_nextTemp, curBitmap, timercount);
                }

                image1.Source = BitmapToBitmapSource(curBitmap);

            }
            else if (transitionname == TRANSITION_EFFECT.IRIS_TWOSTEP)
            {
                // Same counting as reveal (50 frames up to 500) with a 30 ms base interval instead
                // of 20.
                timercount += 10;

                if (timercount > 500)
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion

                    TransImgIris transIris = new TransImgIris(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transIris.TwoStep(prevBitmap, m_nextTemp, curBitmap, timercount);
                }

                image1.Source = BitmapToBitmapSource(curBitmap);

            }
            else if (transitionname == TRANSITION_EFFECT.DISSOLVE_DIFFUSION)
            {
                // Counts down from 0 by 30: frames at -30 ... -480 (16 frames), and tick 17 at
                // -510 passes the -500 bound and ends the run.
                timercount -= 30;

                if (timercount < -500)
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    // The dissolve branches copy both images each frame, so neither prevBitmap nor
                    // nextBitmap is passed to the effect.
                    if (m_prevTemp != null)
                    {
                        m_prevTemp.Dispose();
                    }
                    m_prevTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_prevTemp);

                    double originWidth = prevBitmap.Width;
                    double originHeight = prevBitmap.Height;

                    g.DrawImage(prevBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    g = Graphics.FromImage(m_nextTemp);

                    originWidth = nextBitmap.Width;
                    originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();
                    #endregion

                    TransImgDissolve transDiss = new TransImgDissolve(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    // Diffusion takes an extra argument, passed as 10 on every frame.
                    transDiss.Diffusion(m_prevTemp, m_nextTemp, curBitmap, timercount, 10);
                }
                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            else if (transitionname == TRANSITION_EFFECT.DISSOLVE_COLORFADE)
            {
                // Same countdown as diffusion: 16 frames from -30 to -480, with FadeOutIn
                // rendering them.
                timercount -= 30;

                if (timercount < -500)
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_prevTemp != null)
                    {
                        m_prevTemp.Dispose();
                    }
                    m_prevTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_prevTemp);

                    double originWidth = prevBitmap.Width;
                    double originHeight = prevBitmap.Height;

                    g.DrawImage(prevBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    g = Graphics.FromImage(m_nextTemp);

                    originWidth = nextBitmap.Width;
                    originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();
                    #endregion

                    TransImgDissolve transDiss = new TransImgDissolve(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transDiss.FadeOutIn(m_prevTemp, m_nextTemp, curBitmap, timercount);
                }
                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            //-------Motion effect
            else if (transitionname == TRANSITION_EFFECT.MOTION_SPIN)
            {
                // Up by 40 to 1800: 45 frames at 40 ... 1800, and tick 46 at 1840 ends the run.
                timercount += 40;

                if (timercount > 1800)
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion
                    TransImgMotion transMotion = new TransImgMotion(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transMotion.Spin(prevBitmap, m_nextTemp, curBitmap, timercount, nVal1);
                }

                // nVal1 moves after drawing, so Spin receives 0, 2, 4 ... with timercount 40, 80,
                // 120 ...
                nVal1 += 2;
                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            else if (transitionname == TRANSITION_EFFECT.MOTION_SPININZOOMOUT)
            {
                // All three counters move before the bound check. Frames are drawn at timercount
                // 30 ... 1080 (36 frames), with nVal1 at -2, -4 ... and nVal2 at 4, 8 ... Tick 37
                // at 1110 ends the run.
                nVal1 -= 2;
                nVal2 += 4;
                timercount += 30;

                if (timercount > 1080)
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion
                    TransImgMotion transMotion = new TransImgMotion(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transMotion.SpinInZoomOut(prevBitmap, m_nextTemp, curBitmap, timercount, nVal1, nVal2);
                }

                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            //-------Slide effect
            else if (transitionname == TRANSITION_EFFECT.SLIDE_FOURSIDES)
            {
                // From 500, down by 10: frames at 490 ... 0 (50 frames), and tick 51 at -10 ends
                // the run.
                timercount -= 10;

                if (timercount < 0)
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion
                    TransImgSlide transSlide = new TransImgSlide(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transSlide.FourSides(prevBitmap, m_nextTemp, curBitmap, timercount);
                }

                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            //----Stretch effect
            else if (transitionname == TRANSITION_EFFECT.STRETCH_EXPANDSHOWCOVER)
            {
                // From 100, down by 2: frames at 98 ... 0 (50 frames). Unlike tunnel, the ending
                // tick still reassigns image1.
                timercount -= 2;

                if (timercount < 0)
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion
                    TransImgStretch transStretch = new TransImgStretch(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transStretch.ExpandShowCover(prevBitmap, m_nextTemp, curBitmap, timercount);
                }

                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            //----Wipe effect
            else if (transitionname == TRANSITION_EFFECT.WIPE_CLOCKWIPE)
            {
                // The step is IMAGESIZEY / 10 = 20 and the bound is the frame's perimeter, 940.
                // Frames are drawn at 20 ... 920 (46 frames); tick 47 reaches 940 and ends the
                // run.
                timercount += (IMAGESIZEY / 10);

                if (timercount >= (IMAGESIZEX * 2 + IMAGESIZEY * 2))
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion
                    TransImgWipe transWipe = new TransImgWipe(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transWipe.ClockWipe(prevBitmap, m_nextTemp, curBitmap, timercount);
                }

                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            else if (transitionname == TRANSITION_EFFECT.WIPE_DOUBLESWEEP)
            {
                // Step 20 up to 2 * 270 + 200 = 740: frames at 20 ... 720 (36 frames), and tick 37
                // reaches 740 and ends the run.
                timercount += (IMAGESIZEY / 10);

                if (timercount >= (IMAGESIZEX * 2 + IMAGESIZEY))
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion
                    TransImgWipe transWipe = new TransImgWipe(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transWipe.DoubleSweep(prevBitmap, m_nextTemp, curBitmap, timercount);
                }

                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            else if (transitionname == TRANSITION_EFFECT.WIPE_DIAGONAL)
            {
                // Starts at IMAGESIZEX (270) and falls by 20: frames at 250, 230 ... -470 (37
                // frames). Tick 38 at -490 reaches the -480 bound and ends the run.
                timercount -= (IMAGESIZEY / 10);

                if (timercount <= -480)
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion
                    TransImgWipe transWipe = new TransImgWipe(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transWipe.Diagonal(prevBitmap, m_nextTemp, curBitmap, timercount);
                }

                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            else if (transitionname == TRANSITION_EFFECT.WIPE_WHIRLER)
            {
                // Step 20 up to width plus height (470): frames at 20 ... 460 (23 frames), and
                // tick 24 at 480 ends the run.
                timercount += (IMAGESIZEY / 10);

                if (timercount >= (IMAGESIZEX + IMAGESIZEY))
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion
                    TransImgWipe transWipe = new TransImgWipe(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transWipe.Whirler(prevBitmap, m_nextTemp, curBitmap, timercount);
                }

                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            else if (transitionname == TRANSITION_EFFECT.WIPE_TURNER)
            {
                // Same counting as whirler, 23 frames from 20 to 460.
                timercount += (IMAGESIZEY / 10);

                if (timercount >= (IMAGESIZEX + IMAGESIZEY))
                {
                    TimerEnd();
                }
                else
                {
                    #region Next Bitmap Reset
                    if (m_nextTemp != null)
                    {
                        m_nextTemp.Dispose();
                    }
                    m_nextTemp = new Bitmap(IMAGESIZEX, IMAGESIZEY);

                    Graphics g = Graphics.FromImage(m_nextTemp);

                    double originWidth = nextBitmap.Width;
                    double originHeight = nextBitmap.Height;

                    g.DrawImage(nextBitmap, new Rectangle(0, 0, IMAGESIZEX, IMAGESIZEY), new Rectangle(0, 0, (int)originWidth, (int)originHeight), GraphicsUnit.Pixel);
                    g.Dispose();

                    #endregion
                    TransImgWipe transWipe = new TransImgWipe(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    // Post-decrement passes nVal1's current value and then lowers it, so Turner
                    // receives 0, -1, -2 ... on successive frames.
                    transWipe.Turner(prevBitmap, m_nextTemp, curBitmap, timercount, nVal1--);
                }

                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            else if (transitionname == TRANSITION_EFFECT.WIPE_SWISH)
            {
                // Up by 10 until it exceeds 270 + 100 + 10 = 380: frames at 10 ... 380 (38
                // frames), and tick 39 at 390 ends the run.
                timercount += 10;
                nVal1 += 30;
                nVal2 += 40;

                if (timercount > (IMAGESIZEX + (int)(IMAGESIZEY / 2) + 10))
                {
                    TimerEnd();
                }
                else
                {
                    // From here on the wipe branches make no per-frame copy and pass nextBitmap
                    // itself to the effect.
                    TransImgWipe transWipe = new TransImgWipe(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transWipe.Swish(prevBitmap, nextBitmap, curBitmap, timercount);
                }

                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            else if (transitionname == TRANSITION_EFFECT.WIPE_PROPELLER)
            {
                // Up by 4 to 470: frames at 4 ... 468 (117 frames), and tick 118 at 472 ends the
                // run.
                timercount += 4;

                if (timercount >= (IMAGESIZEX + IMAGESIZEY))
                {
                    TimerEnd();
                }
                else
                {
                    TransImgWipe transWipe = new TransImgWipe(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transWipe.Propeller(prevBitmap, nextBitmap, curBitmap, timercount);
                }

                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            else if (transitionname == TRANSITION_EFFECT.WIPE_BLINDVERTICAL)
            {
                // Up by 2 to 30: 15 frames at 2 ... 30, and tick 16 at 32 ends the run.
                timercount += 2;

                if (timercount > 30)
                {
                    TimerEnd();
                }
                else
                {
                    TransImgWipe transWipe = new TransImgWipe(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transWipe.BlindVertical(prevBitmap, nextBitmap, curBitmap, timercount);
                }

                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            else if (transitionname == TRANSITION_EFFECT.WIPE_BLINDHORIZONTAL)
            {
                // Same counting as the vertical blind: 15 frames from 2 to 30.
                timercount += 2;

                if (timercount > 30)
                {
                    TimerEnd();
                }
                else
                {
                    TransImgWipe transWipe = new TransImgWipe(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transWipe.BlindHorizontal(prevBitmap, nextBitmap, curBitmap, timercount);
                }

                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            else if (transitionname == TRANSITION_EFFECT.WIPE_MULTICIRCLE)
            {
                // One step per tick with an inclusive bound of 10: frames at 1 ... 9, and tick 10
                // ends the run.
                timercount ++;

                if (timercount >= 10)
                {
                    TimerEnd();
                }
                else
                {
                    TransImgWipe transWipe = new TransImgWipe(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transWipe.MultiCircle(prevBitmap, nextBitmap, curBitmap, timercount);
                }

                image1.Source = BitmapToBitmapSource(curBitmap);
            }
            else if (transitionname == TRANSITION_EFFECT.WIPE_ZOOMBOXES)
            {
                // One step per tick up to 12: frames at 1 ... 11, and tick 12 ends the run.
                timercount ++;

                if (timercount >= (12) )
                {
                    TimerEnd();
                }
                else
                {
                    TransImgWipe transWipe = new TransImgWipe(new System.Drawing.Point(IMAGESIZEX, IMAGESIZEY));
                    transWipe.ZoomBoxes(prevBitmap, nextBitmap, curBitmap, timercount);
                }

                image1.Source = BitmapToBitmapSource(curBitmap);
            }
        }

        /// <summary>
        /// Starts a preview for transitionID using the two image files. It stores the arguments for
        /// replays and loads the images via InitializeImage. It then maps the id (200 to 229) to an
        /// effect, start counter and interval and starts a new timer. With an id outside that range
        /// no branch runs, so the timer starts with its default interval and whatever effect and
        /// counters remain set.
        /// </summary>
        public void ShowTransitionPreview(string strPrevPath, string strNextPath, int transitionID, bool bVisible, int nSec)
        {
            m_strPrevPath = strPrevPath;
            m_strNextPath = strNextPath;
            m_ntransitionID = transitionID;

            // Only shows the control. false leaves its visibility unchanged, which is how TimerEnd
            // replays without reopening a collapsed control.
            if (bVisible)
            {
                this.Visibility = Visibility.Visible;
            }
            // Must come before the effect setup below, because it resets timercount, nVal1, nVal2
            // and m_nSec and stops the previous timer.
            InitializeImage(strPrevPath, strNextPath);
            // Assigned after InitializeImage, which resets m_nSec to 1; TimerEnd reads it when it
            // replays.
            m_nSec = nSec;

            // Created on the calling thread, normally the UI thread, so its Tick runs there and
            // can set image1 directly.
            effectTimer = new DispatcherTimer();
            effectTimer.Tick += new EventHandler(effectTimer_Tick);

            // Each id sets its own interval base, start counter and effect; the number of ticks
            // until each effect ends is fixed by the matching branch in effectTimer_Tick.
            if (transitionID == 200)
            {
                // The TimeSpan arguments are days, hours, minutes, seconds and milliseconds, so
                // the interval is 20 * nSec ms: 20 ms for nSec 1, 60 ms for nSec 3.
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 20 * nSec);
                timercount = 100;
                transitionname = TRANSITION_EFFECT.PAGEPEEL_ROLLING;
            }
            else if (transitionID == 201)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 20 * nSec);
                timercount = 200;
                // Set after InitializeImage zeroed it; door close starts its nVal1 at 20.
                nVal1 = 20;
                transitionname = TRANSITION_EFFECT.IMGWARPING_DOORCLOSE;
            }
            else if (transitionID == 202)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 20 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.IMGWARPING_DOOROPEN;
            }
            else if (transitionID == 203)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 20 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.IMGWARPING_DOOROPEN2;
            }
            else if (transitionID == 204)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 40 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.IMGWARPING_ROTATE;
            }
            else if (transitionID == 205)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 40 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.IMGWARPING_ROTATE2;
            }
            else if (transitionID == 206)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 10 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.IMGWARPING_TUMBLE;
            }
            else if (transitionID == 207)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 10 * nSec);
                timercount = 0;
                // Twin needs nVal1 to start at 1, so that its first step is 5 rather than 0.
                nVal1 = 1;
                transitionname = TRANSITION_EFFECT.IMGWARPING_TWIN;
            }
            else if (transitionID == 208)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 40 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.ZOOM_CROSSZOOM;
            }
            else if (transitionID == 209)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 20 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.ZOOM_ZOOMTRAILS;
            }
            //----Iris effect
            else if (transitionID == 210)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 10 * nSec);
                timercount = 100;
                transitionname = TRANSITION_EFFECT.IRIS_TUNNEL;
            }
            else if (transitionID == 211)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 20 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.IRIS_REVEAL;
            }
            else if (transitionID == 212)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 30 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.IRIS_TWOSTEP;
            }
            //-----Dissolve effect
            else if (transitionID == 213)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 50 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.DISSOLVE_DIFFUSION;
            }
            else if (transitionID == 214)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 30 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.DISSOLVE_COLORFADE;
            }
            //------Moiton effect
            else if (transitionID == 215)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 20 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.MOTION_SPIN;
            }
            else if (transitionID == 216)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 20 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.MOTION_SPININZOOMOUT;
            }
            //----Slide effect           
            else if (transitionID == 217)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 30 * nSec);
                // Four-sides counts down, starting at 500.
                timercount = 500;
                transitionname = TRANSITION_EFFECT.SLIDE_FOURSIDES;
            }
            //----Stretch effect
            else if (transitionID == 218)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 10 * nSec);
                timercount = 100;
                transitionname = TRANSITION_EFFECT.STRETCH_EXPANDSHOWCOVER;
            }
            //----Wipe effect
            else if (transitionID == 219)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 10 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.WIPE_CLOCKWIPE;
            }
            else if (transitionID == 220)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 20 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.WIPE_DOUBLESWEEP;
            }
            else if (transitionID == 221)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 20 * nSec);
                // Diagonal wipe counts down from the frame width, 270, to its -480 bound.
                timercount = IMAGESIZEX;
                transitionname = TRANSITION_EFFECT.WIPE_DIAGONAL;
            }
            else if (transitionID == 222)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 20 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.WIPE_WHIRLER;
            }
            else if (transitionID == 223)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 20 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.WIPE_TURNER;
            }
            else if (transitionID == 224)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 10 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.WIPE_SWISH;
            }
            else if (transitionID == 225)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 20 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.WIPE_PROPELLER;
            }
            else if (transitionID == 226)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 50 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.WIPE_BLINDVERTICAL;
            }
            else if (transitionID == 227)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 50 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.WIPE_BLINDHORIZONTAL;
            }
            else if (transitionID == 228)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 70 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.WIPE_MULTICIRCLE;
            }
            else if (transitionID == 229)
            {
                effectTimer.Interval = new TimeSpan(0, 0, 0, 0, 50 * nSec);
                timercount = 0;
                transitionname = TRANSITION_EFFECT.WIPE_ZOOMBOXES;
            }

            // The first frame is drawn only after one full interval, when the first Tick fires.
            effectTimer.Start();
        }

        /// <summary>
        /// Only collapses the control. effectTimer is not stopped and m_bRootine is left as it is,
        /// so a running or looping preview keeps ticking while hidden.
        /// </summary>
        public void CloseTransitionPreview()
        {
            this.Visibility = Visibility.Collapsed;
        }
    }
}
