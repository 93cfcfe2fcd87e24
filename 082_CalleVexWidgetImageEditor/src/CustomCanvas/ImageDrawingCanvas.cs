/*
 * Keeps the edited picture as a GDI+ bitmap inside a WPF Grid and drives the editor views through
 * mainui. OpenNewFileName checks and loads a file, resets history and effects, fits the zoom and
 * snapshots the state into LastSavingImageData. SetImageColorEffect picks a base bitmap, one of
 * two shared static BackgroundWorkers filters a copy of it, and a completion handler swaps the
 * result into OpenImageData. Undo and redo store historyItem snapshots behind menu items, and an
 * item's position sets how many steps a click replays. The scale, angle and flip setters keep
 * zoom, rotation and the navigator in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Ink;
using CalleVex.Widget.ImageEditor.CustomCanvas;
using CalleVex.Widget.ImageEditor.CustomControl;
using CalleVex.Widget.ImageEditor.EffectGraphic;
using CalleVex.Widget.ImageEditor.Helper;
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;

using CalleVex.Widget.ImageEditor.ImageFilters;
using ImgUtils = ImageUtils.ImgUtils;

using System.Windows.Controls.Primitives;
using System.Reflection;

namespace CalleVex.Widget.ImageEditor.CustomCanvas
{
    /// <summary>
    /// Derives from Grid so the editor layout can host it directly. CutImage expects the first
    /// child to be an Image control. Almost every member returns early while mainui is null, so
    /// MainUI has to be assigned before any image work. The class owns OpenImageData,
    /// CurEditingData, the navigator bitmap and the LastSavingImageData snapshot, and releases them
    /// in the Unloaded handler.
    /// </summary>
    internal class ImageDrawingCanvas : Grid
    {   
        /// <summary>
        /// Has the same shape as OpenNewFileName, taking a path and returning success. That lets
        /// ThreadProc pass the method to Dispatcher.Invoke as a typed delegate.
        /// </summary>
        public delegate bool _openfile(string filename);

        /// <summary>
        /// Read through bAutoCutSpace and set by SetAutoCutSpace. When true, SetAutoCutSpace
        /// replaces the zoom with the scale the detail canvas returns.
        /// </summary>
        private bool bautocutspace = false;

        private string openingImageName;
        /// <summary>
        /// Path of the file on screen. OpenNewFileName overwrites it with the path it actually
        /// loaded, which is the writable copy when a read-only file was copied first.
        /// SetImageColorEffect does nothing while it is null.
        /// </summary>
        private string imageName;
        /// <summary>
        /// Clone of the first-loaded image. Edits replace OpenImageData but never this, so
        /// SeeOriginal can show the unedited picture until the canvas unloads.
        /// </summary>
        private BitmapSource originalbitmapSource;
        /// <summary>
        /// Every named colour exposed as a static property of Colors, in the order reflection
        /// returned them. SetColorAccent turns a slider value into a position in this list.
        /// </summary>
        private List<System.Windows.Media.Color> colorList;
        /// <summary>
        /// Bounding box, in pixels, for the small previews built for the colour and filter
        /// thumbnail strips. MakeOriginalthumbNail keeps the aspect ratio inside it.
        /// </summary>
        private readonly int DEFAULTTHUMBWID = 80;
        private readonly int DEFAULTTHUMBHEIGHT = 60;
        /// <summary>
        /// Current zoom factor; 1.0 means one image pixel per layout unit. Writing the
        /// ImageScaleValue property applies it to the canvas through SetImageScale, while writing
        /// this field only records it. OpenNewFileName and MakeNewResizingImage rely on that
        /// difference.
        /// </summary>
        private double imageScaleValue = 1.0;
        /// <summary>
        /// Rotation in degrees applied to the canvas transform; the bitmap itself is never rotated.
        /// The property setter saves the old value in oldAngle before changing it.
        /// </summary>
        private double imageAngleValue;
        /// <summary>
        /// Chooses which zoom mode a double-click switches to. True means the picture is fitted and
        /// the next double-click goes to 100%; false means the next double-click returns to
        /// fit-to-view.
        /// </summary>
        private bool bfittoView = true;
        /// <summary>
        /// Flip flags. The property setters also mirror the pixels of OpenImageData, so a flip is
        /// baked into the bitmap that effects and history copy. Restore paths assign these fields
        /// directly so the bitmap is not mirrored a second time.
        /// </summary>
        private bool bxflip = false;
        private bool byflip = false;
        /// <summary>
        /// True from BeginOpenFile until the queued OpenFileProcess starts. While it is set, mouse
        /// moves over the canvas switch every editor surface to the wait cursor.
        /// </summary>
        public bool bopening = false;
        /// <summary>
        /// Angle before the latest ImageAngleValue assignment. SetImageAngle zeroes it along with
        /// the angle whenever the angle lands on a whole turn.
        /// </summary>
        private double oldAngle;
        /// <summary>
        /// When true, OpenNewFileName skips the save-before-open prompt. It is set through
        /// bReverting and cleared again by InitializeCanvas and by the Unloaded handler.
        /// </summary>
        private bool breverting = false;
        /// <summary>
        /// Raised by OpenNewFileName once the save prompt is past and lowered when the open
        /// completes.
        /// </summary>
        private bool bopeningfile = false;
        /// <summary>
        /// Name of the effect last passed to SetImageColorEffect. Null means no effect has run
        /// since construction; ResetColorValues and InitializeCanvas set it to an empty string.
        /// SetImageColorEffect compares it with the incoming name to decide whether the new value
        /// starts from CurEditingData or from the current image.
        /// </summary>
        private string prevEffectName;
        public bool bOpeningFile
        {
            get
            {
                return bopeningfile;
            }
            // The setter shows the wait cursor whether the value is true or false. The arrow
            // cursor comes back only from the mouse and open handlers.
            set
            {
                this.bopeningfile = value;
                this.Cursor = Cursors.Wait;
            }
        }

        /// <summary>
        /// Write-only switch for the save prompt in OpenNewFileName.
        /// </summary>
        public bool bReverting
        {
            set
            {
                this.breverting = value;
            }
        }

        /// <summary>
        /// Label for the next undo or redo menu entry, naming the action the entry stands for.
        /// </summary>
        public string LastUndoString
        {
            set
            {
                this.lastundoString = value;
            }
        }

        /// <summary>
        /// True only while a left-button drag scroll is in progress. A single click sets it when
        /// the image is larger than the viewport, and button up clears it.
        /// </summary>
        private bool bClickLBtn;

        /// <summary>
        /// Last mouse position relative to ImageScrollView during a drag. MouseMove replaces it
        /// after every step, so each move scrolls by the distance since the previous move rather
        /// than since the click.
        /// </summary>
        private System.Windows.Point clickPt;
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Header text for the next history menu item. OpenNewFileName sets it to the open action,
        /// and Undo and Redo set it to the label of the entry they restore.
        /// </summary>
        private String lastundoString = null;
        /// <summary>
        /// Snapshot of the image and all edit state at the last commit point, built by
        /// MakeLastImageData. AddUndo(true) pushes a copy of it, so an undo entry holds the state
        /// from before the change. ReturntoLastImageData and the ReturntoPrev methods read it to
        /// cancel an edit that was not committed.
        /// </summary>
        public historyItem LastSavingImageData = null;

        // processing with bitmap filtering...
        private int brightval = 0;
        /// <summary>
        /// Last value sent for each adjustment, in slider units. These values are copied into every
        /// history snapshot and written back to the sliders on undo, redo and cancel.
        /// SetImageColorEffect updates the one being changed before it starts that filter.
        /// </summary>
        private int exposureval = 0;
        private int contrastval = 0;
        private int hueval = 0;
        private int saturationval = 0;
        private int temperatureval = 0;
        private int softfilterval = 0;
        private int sharpenval = 0;
        private int coloraccentval = 0;
        private int noiseval = 0;
        private int graphicpenval = 0;
        /// <summary>
        /// Set only by the gray effect and restored from history. It drives the gray item's button
        /// state rather than a slider.
        /// </summary>
        private bool bgray = false;
        public bool bGray
        {
            get
            {
                return bgray;
            }
            set
            {
                this.bgray = value;
            }
        }
        
        private int duotoneval = 0;
        private int paintval = 0;

        /// <summary>
        /// Drag cursors built from embedded resources in the Loaded handler and disposed in
        /// Unloaded. HandCursor is shown when the image can be scrolled; HandShrinkCursor is shown
        /// while a drag is active.
        /// </summary>
        public Cursor HandShrinkCursor;
        public Cursor HandCursor;

        // for navigator view
        private Bitmap zoombit;
        /// <summary>
        /// Editor shell that owns the preview image, scroll viewer, navigator, adjustment views and
        /// history. Every UI update in this class goes through it.
        /// </summary>
        private ImageBase mainui;
        public ImageBase MainUI
        {
            get
            {
                return this.mainui;
            }
            set
            {
                this.mainui = value;
            }
        }

        /// <summary>
        /// DoWork handler attached for the running filter. The completion handlers keep it so they
        /// can detach exactly that handler from the shared worker.
        /// </summary>
        private event DoWorkEventHandler curEvent;

        // For a property that represents a routed event, raise the event in
        /// the appropriate property invalidation callback, or in CoerceValueCallback
        protected virtual void OnMinimumChanged(RoutedPropertyChangedEventArgs<decimal> args)
        {
            RaiseEvent(args);
        }

        public string ImageName
        {
            get
            {
                return this.imageName;
            }
            set
            {
                this.imageName = value;
            }
        }

        public double ImageAngleValue
        {
            get
            {
                return this.imageAngleValue;
            }
            // Records the previous angle, then SetImageAngle applies the new one to the canvas,
            // re-rotates the navigator and re-centres the scroll position. SetImageAngle does
            // nothing while no image is open.
            set
            {
                oldAngle = this.imageAngleValue;
                this.imageAngleValue = value;
                SetImageAngle();
            }
        }
        public double ImageScaleValue
        {
            get
            {
                return this.imageScaleValue;
            }
            // Setting the zoom applies it at once through SetImageScale. That call also re-centres
            // the scroll position and moves the zoom slider.
            set
            {
                this.imageScaleValue = value;
                SetImageScale();
            }
        }
        public bool bFittoView
        {
            get
            {
                return this.bfittoView;
            }
            set
            {
                this.bfittoView = value;
            }
        }

        public bool bXFlip
        {
            get
            {
                return this.bxflip;
            }
            // Every assignment mirrors OpenImageData once through SetImageFlipX, whatever the
            // previous value was.
            set
            {
                this.bxflip = value;
                SetImageFlipX();
            }
        }

        public bool bYFlip
        {
            get
            {
                return this.byflip;
            }
            // Every assignment mirrors OpenImageData top to bottom once through SetImageFlipY,
            // whatever the previous value was.
            set
            {
                this.byflip = value;
                SetImageFlipY();
            }
        }

        public bool bAutoCutSpace
        {
            get
            {
                return this.bautocutspace;
            }
            set
            {
                this.bautocutspace = value;
            }
        }

        public BitmapSource OriginalBitmapSource
        {
            get
            {
                return this.originalbitmapSource;
            }
        }

        /// <summary>
        /// Working bitmap shown in the preview. Effects, crops, resizes, undo and redo each dispose
        /// the old instance and install a fresh copy, so no reference to it stays valid across
        /// those calls.
        /// </summary>
        public Bitmap OpenImageData;
        /// <summary>
        /// Base image for repeated changes to one effect. SetImageColorEffect copies it back into
        /// OpenImageData before running that effect again, so moving a slider replaces the previous
        /// result instead of stacking on top of it.
        /// </summary>
        public Bitmap CurEditingData;
        public Bitmap CurBitmapImage
        {
            get
            {
                return this.OpenImageData;
            }
        }

        /// <summary>
        /// Hooks Loaded and Unloaded, which attach and release the mouse handlers and cursors, and
        /// fills colorList.
        /// </summary>
        public ImageDrawingCanvas()
        {
            // initialize the drawing canvas...
            // eventlistener registration...
            this.Loaded += ImageDrawingCanvas_Loaded;
            this.Unloaded += ImageDrawingCanvas_Unloaded;

            // set 140 color values
            colorList = new List<System.Windows.Media.Color>();

            // using reflection to get the list of colors
            Type colorsType = typeof(System.Windows.Media.Colors);
            // Each public property of Colors is a named colour. Its name is parsed back through
            // ColorConverter to get the Color value, and the list keeps the property order.
            PropertyInfo[] props = colorsType.GetProperties();
            foreach (PropertyInfo p in props)
            {
                System.Windows.Media.ColorConverter cc = new System.Windows.Media.ColorConverter();
                System.Windows.Media.Color c = (System.Windows.Media.Color)cc.ConvertFrom(p.Name);
                colorList.Add(c);
                cc = null;
            }
        }

        /// <summary>
        /// Undoes what the Loaded handler and the open path set up. It detaches the mouse handlers,
        /// so a later Loaded does not subscribe a second time, and disposes the cursors, the
        /// snapshot's stream and bitmap, the navigator bitmap, both working bitmaps and the spare
        /// worker. Finally it empties every colour and filter thumbnail list.
        /// </summary>
        private void ImageDrawingCanvas_Unloaded(object sender, RoutedEventArgs e)
        {
            this.MouseLeftButtonDown -= ImageDrawingCanvas_MouseLeftButtonDown;
            this.MouseUp -= ImageDrawingCanvas_MouseUp;
            this.MouseMove -= ImageDrawingCanvas_MouseMove;
            this.PreviewMouseWheel -= ImageDrawingCanvas_PreviewMouseWheel;

            if (HandCursor != null)
            {
                HandCursor.Dispose();
                HandCursor = null;
            }

            if (HandShrinkCursor != null)
            {
                HandShrinkCursor.Dispose();
                HandShrinkCursor = null;
            }

            // Clears the revert switch so that the next session prompts to save again.
            breverting = false;
            if (LastSavingImageData != null)
            {
                if (LastSavingImageData.ms != null)
                {
                    LastSavingImageData.ms.Close();
                    LastSavingImageData.ms.Dispose();
                }

                if (LastSavingImageData.image != null)
                {
                    LastSavingImageData.image.Dispose();
                    LastSavingImageData.image = null;
                }
                LastSavingImageData.graphicsList.Clear();
                LastSavingImageData = null;
            }

            if (originalbitmapSource != null)
            {
                originalbitmapSource = null;
            }

            if (zoombit != null)
            {
                zoombit.Dispose();
                zoombit = null;
            }

            if (CurEditingData != null)
            {
                CurEditingData.Dispose();
                CurEditingData = null;
            }

            if (OpenImageData != null)
            {
                OpenImageData.Dispose();
                OpenImageData = null;
            }

            if (_backgroundWorker != null)
            {
                _backgroundWorker.Dispose();
                _backgroundWorker = null;
            }

            // The test compares with the empty string, so a null ImageName also passes and the
            // thumbnail lists are cleared.
            if (ImageName != "")
            {
                this.mainui.ColorAdustView.RemoveAllThumbs(Res.IEW_BRIGHT);
                this.mainui.ColorAdustView.RemoveAllThumbs(Res.IEW_CONTRAST);
                this.mainui.ColorAdustView.RemoveAllThumbs(Res.IEW_HUE);
                this.mainui.ColorAdustView.RemoveAllThumbs(Res.IEW_SATURATION);
                this.mainui.ColorAdustView.RemoveAllThumbs(Res.IEW_COLORTEMPERATURE);
                this.mainui.FilterView.RemoveAllThumbs(Res.IEW_EFFECT_SOFTFILTER);
                this.mainui.FilterView.RemoveAllThumbs(Res.IEW_EFFECT_SHARPEN);
                this.mainui.FilterView.RemoveAllThumbs(Res.IEW_EFFECT_ACCENT);
                this.mainui.FilterView.RemoveAllThumbs(Res.IEW_EFFECT_FILM);
                this.mainui.FilterView.RemoveAllThumbs(Res.IEW_GRAPHIC_PEN);
                this.mainui.FilterView.RemoveAllThumbs(Res.IEW_EFFECT_DUOTONE);
                this.mainui.FilterView.RemoveAllThumbs(Res.IEW_EFFECT_OILPAINT);
            }
        }

        /// <summary>
        /// Subscribes the mouse handlers each time the control enters the visual tree and builds
        /// both drag cursors from the embedded cursor bytes.
        /// </summary>
        private void ImageDrawingCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            this.MouseLeftButtonDown += ImageDrawingCanvas_MouseLeftButtonDown;
            this.MouseUp += ImageDrawingCanvas_MouseUp;
            this.MouseMove += ImageDrawingCanvas_MouseMove;
            this.PreviewMouseWheel += ImageDrawingCanvas_PreviewMouseWheel;

            //set the cursor 
            MemoryStream m1 = new MemoryStream(CalleVex.Widget.Properties.Resources.hmove);
            HandShrinkCursor = new Cursor(m1);
            m1.Close();
            m1.Dispose();
            m1 = null;

            m1 = new MemoryStream(CalleVex.Widget.Properties.Resources.harrow);
            HandCursor = new Cursor(m1);
            m1.Close();
            m1.Dispose();
            m1 = null;
        }

        /// <summary>
        /// Stores the path, then starts a background thread whose only job is to pass
        /// OpenNewFileName back to this control's dispatcher. The open itself therefore runs on the
        /// UI thread. IsBackground means the helper thread does not keep the process running.
        /// </summary>
        public void StartOpenFileThread(string filename)
        {
            this.imageName = filename;
            Thread imageThread = new Thread(new ParameterizedThreadStart(ThreadProc));
            imageThread.IsBackground = true;
            imageThread.Start(this);
        }

        public void ThreadProc(Object obj)
        {
            // obj is the canvas passed to Start; its ImageName was set just before the thread
            // started.
            ImageDrawingCanvas worker = obj as ImageDrawingCanvas;

            _openfile openfile = worker.OpenNewFileName;
            // Invoke blocks this helper thread until OpenNewFileName returns on the UI thread; the
            // bool result is not used.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, openfile, worker.ImageName);
        }

        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            // Same dispatch as ThreadProc, for a BackgroundWorker started with the canvas as its
            // argument.
            ImageDrawingCanvas img = e.Argument as ImageDrawingCanvas;
            img.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => OpenNewFileName(img.ImageName)));
        }

        /// <summary>
        /// Each wheel notch up adds 0.05 to the zoom slider and each notch down subtracts 0.05,
        /// whatever the size of Delta. A Delta of 0 counts as down. Marking the preview event
        /// handled stops the scroll viewer from also scrolling the content.
        /// </summary>
        private void ImageDrawingCanvas_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (this.mainui == null)
                    return;

                this.mainui.detailFunctionView.ZoomSlider.Value += 0.05;
            }
            else
            {
                if (this.mainui == null)
                    return;

                this.mainui.detailFunctionView.ZoomSlider.Value -= 0.05;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Runs on every move. It shows wait cursors during an open and scrolls while a drag is
        /// active; otherwise it picks the hand or arrow cursor depending on whether there is
        /// anything to scroll. Moves are ignored while the detail canvas is rotating or no image is
        /// loaded.
        /// </summary>
        private void ImageDrawingCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.mainui == null)
                return;

            if (this.mainui.detailCanvas.bRotating)
                return;

            if (this.OpenImageData == null )
            {
                return;
            }

            if (bopening)
            {
                this.mainui.ImagePreViewer.Cursor = Cursors.Wait;
                this.Cursor = Cursors.Wait;
                this.mainui.detailCanvas.Cursor = Cursors.Wait;
                this.mainui.Cursor = Cursors.Wait;
                this.mainui.InformText.Cursor = Cursors.Wait;
                this.mainui.ImageScrollView.Cursor = Cursors.Wait;
                this.mainui.previewImage.Cursor = Cursors.Wait;
            }

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (bClickLBtn)
                {
                    System.Windows.Point pt = e.GetPosition(this.mainui.ImageScrollView);

                    // The mouse delta is in viewport units, and multiplying it by extent over
                    // viewport turns it into a scroll offset. Example: an extent of 2000 and a
                    // viewport of 500 give a factor of 4, so moving the mouse 10 units left raises
                    // the horizontal offset by 40.
                    double wid = this.mainui.ImageScrollView.ExtentWidth;
                    double height = this.mainui.ImageScrollView.ExtentHeight;

                    double x = clickPt.X - pt.X;
                    double y = clickPt.Y - pt.Y;

                    x *= wid / this.mainui.ImageScrollView.ViewportWidth;
                    y *= height / this.mainui.ImageScrollView.ViewportHeight;

                    ScrollImagethruDrag(x, y);
                    // Resetting the anchor makes the next move scroll only by its own increment.
                    clickPt = pt;

                    this.Cursor = HandShrinkCursor;

                    // Returning here keeps the drag cursor set just above, and marking the event
                    // handled keeps later handlers from reacting to the drag move.
                    e.Handled = true;
                    return;
                }
            }

            if (IsEnableScrolling())
            {
                this.Cursor = HandCursor;
                this.mainui.detailCanvas.Cursor = HandCursor;
            }
            else
            {
                this.Cursor = Cursors.Arrow;
                this.mainui.detailCanvas.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Ends a drag by releasing the capture taken on button down, then chooses the cursor for
        /// the current scroll state.
        /// </summary>
        private void ImageDrawingCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (bClickLBtn)
            {
                this.ReleaseMouseCapture();
                bClickLBtn = false;
            }

            if (IsEnableScrolling())
            {
                this.Cursor = HandCursor;
                if (this.mainui == null) 
                    return;
                this.mainui.detailCanvas.Cursor = HandCursor;
            }
            else
            {
                this.Cursor = Cursors.Arrow;
                if (this.mainui == null)
                    return;

                this.mainui.detailCanvas.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// A double-click toggles between 100% and fit-to-view and moves the zoom slider to match.
        /// A single click on a scrollable image starts a drag. The first click of a double-click
        /// still arrives with ClickCount 1, so it can start a drag before the toggle.
        /// </summary>
        private void ImageDrawingCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                if (this.OpenImageData == null )
                    return;

                if (bfittoView)
                {

                    this.bfittoView = false;
                    this.ImageScaleValue = 1;
                }
                else
                {
                    this.bfittoView = true;
                    
                    // The fit scale can be above 1 here, so a small image is enlarged to fill the
                    // view. The fit used after opening or resizing is clamped to 1 instead.
                    double scale = GetScaleFittoView();
                    this.ImageScaleValue = scale;
                }
                if (this.mainui == null)
                    return;

                this.mainui.detailFunctionView.ZoomSlider.Value = imageScaleValue;
            }
            else
            {
                if (IsEnableScrolling())
                {
                    bClickLBtn = true;
                    if (this.mainui == null)
                        return;

                    clickPt = e.GetPosition(this.mainui.ImageScrollView);

                    this.Cursor = HandShrinkCursor;
                    // Capturing keeps MouseMove and MouseUp coming to this canvas even when the
                    // pointer leaves it, so the drag ends in the MouseUp handler.
                    this.CaptureMouse();
                }
            }
        }

        /// <summary>
        /// Zeroes every stored adjustment and filter value, resets the matching slider controls to
        /// 0, and sets prevEffectName to an empty string. The next effect then starts from the
        /// current image.
        /// </summary>
        private void ResetColorValues()
        {
            if (this.mainui == null)
                return;

            this.prevEffectName = "";

            this.exposureval = 0;
            this.brightval = 0;
            this.contrastval = 0;
            this.hueval = 0;
            this.saturationval = 0;
            this.temperatureval = 0;
            this.mainui.ColorAdustView.BrightItem.InitializeControl(0);
            this.mainui.ColorAdustView.ContrastItem.InitializeControl(0);
            this.mainui.ColorAdustView.HueItem.InitializeControl(0);
            this.mainui.ColorAdustView.SaturationItem.InitializeControl(0);
            this.mainui.ColorAdustView.TemperatureItem.InitializeControl(0);


            this.softfilterval = 0;
            this.sharpenval = 0;
            this.coloraccentval = 0;
            this.noiseval = 0;
            this.graphicpenval = 0;
            this.bgray = false;
            this.duotoneval = 0;
            this.paintval = 0;
            this.mainui.FilterView.SoftFilterItem.InitializeControl(0);
            this.mainui.FilterView.SharpenItem.InitializeControl(0);
            this.mainui.FilterView.ColorAccentItem.InitializeControl(0);
            this.mainui.FilterView.FilmItem.InitializeControl(0);
            this.mainui.FilterView.GraphicPenItem.InitializeControl(0);
            this.mainui.FilterView.GrayItem.InitializeControl(0);
            this.mainui.FilterView.DuoToneItem.InitializeControl(0);
            this.mainui.FilterView.PaintItem.InitializeControl(0);

        }

        /// <summary>
        /// Copies the pixels of a WPF BitmapSource into a new GDI+ bitmap. Stride is the row length
        /// in bytes, using whole bytes per pixel. Example: 100 pixels at 24 bits per pixel give (24
        /// + 7) / 8 = 3 bytes each, a 300-byte row, and a buffer of height rows of that size.
        /// </summary>
        public unsafe Bitmap MakeBitmapFromBitmapSource(BitmapSource bitSource)
        {
            // get the data from the bitmapsource
            int width = bitSource.PixelWidth;
            int height = bitSource.PixelHeight;
            int stride = width * ((bitSource.Format.BitsPerPixel + 7) / 8);
            byte[] imageData = new byte[height * stride];
            bitSource.CopyPixels(imageData, stride, 0);
            // save the data to the bitmap
            System.Drawing.Bitmap newBitmap = null;
            // fixed pins the managed buffer, so its address stays valid while the native bitmap
            // reads from it.
            fixed (byte* ptr = imageData)
            {
                IntPtr intPtr = new IntPtr((void*)ptr);
                // The wrapping Bitmap does not copy the pinned managed array, so its pixels are
                // drawn into a new bitmap that owns its memory before the fixed block ends. The
                // pixel format is always taken as 32bpp premultiplied ARGB, whatever
                // bitSource.Format is.
                newBitmap = CommonMethods.CopyFromPixels(width, height, stride, intPtr);
            }
            // return the bitmap
            return newBitmap;
        }

        /// <summary>
        /// Rebuilds the navigator image. The detail canvas is rendered at the navigator's size and
        /// shrunk to fit it. The result is kept in zoombit so RotateNavigatorImageSource can rotate
        /// it again without a new render, then drawn rotated on a black background sized to the
        /// rotated bounding box.
        /// </summary>
        public void RefreshNavigatorImageSource()
        {
            if (this.mainui == null)
                return;

            double wid = this.mainui.thumbNailView.ImageCanvas.ActualWidth;
            double height = this.mainui.thumbNailView.ImageCanvas.ActualHeight;

            // The previous navigator bitmap is released before the new render replaces it.
            if (zoombit != null)
            {
                zoombit.Dispose();
                zoombit = null;
            }

            zoombit = this.mainui.detailCanvas.DrawingCurScreen((int)wid, (int)height);
            zoombit = MakeOriginalthumbNail(zoombit, wid, height);

            double origwid = zoombit.Width;
            double origheight = zoombit.Height;

            // The rotated bounding box is w·|cos a| + h·|sin a| wide and h·|cos a| + w·|sin a|
            // high; using 360 minus the angle gives the same absolute values. Example: an 80×60
            // bitmap at 90 degrees becomes 60×80. At 45 degrees both sides are about 98.99, and
            // the Bitmap size cast truncates them to 98.
            if (imageAngleValue != 0)
            {
                double radians = Math.PI / 180 * (360 - imageAngleValue);
                double newwid = origwid * Math.Abs(Math.Cos(radians)) + origheight * Math.Abs(Math.Sin(radians));
                double newheight = origheight * Math.Abs(Math.Cos(radians)) + origwid * Math.Abs(Math.Sin(radians));

                origwid = newwid;
                origheight = newheight;
            }

            Bitmap newimage = new Bitmap((int)origwid, (int)origheight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            Graphics canvasGraphics = Graphics.FromImage(newimage);

            // The background is filled black, so the corners the rotated picture leaves uncovered
            // show black in the navigator.
            SolidBrush whiteBrush = new SolidBrush(System.Drawing.Color.Black);
            canvasGraphics.FillRectangle(whiteBrush, new Rectangle(0, 0, (int)origwid, (int)origheight));

            whiteBrush.Dispose();
            whiteBrush = null;

            float x = (float)origwid / 2;
            float y = (float)origheight / 2;

            // Translate, rotate, then translate back turns the drawing about the centre of the new
            // canvas.
            canvasGraphics.TranslateTransform(x, y);
            canvasGraphics.RotateTransform((float)imageAngleValue);
            canvasGraphics.TranslateTransform(-x, -y);

            // These offsets centre the unrotated bitmap in the larger canvas before the rotation
            // applies. For 80×60 in 98×98 they are (9, 19).
            int xpos = ((int)origwid - zoombit.Width) / 2;
            int ypos = ((int)origheight - zoombit.Height) / 2;

            canvasGraphics.DrawImage(zoombit, new Rectangle(xpos, ypos, zoombit.Width, zoombit.Height), 0, 0, zoombit.Width, zoombit.Height, GraphicsUnit.Pixel);

            BitmapSource bitSource = CommonMethods.BitmapToBitmapSource(newimage);
            this.mainui.thumbNailView.ImageSource = bitSource;

            newimage.Dispose();
            newimage = null;

            canvasGraphics.Dispose();
            canvasGraphics = null;

        }

        /// <summary>
        /// Rotates the navigator to a new angle using the zoombit kept by the last
        /// RefreshNavigatorImageSource, without rendering the detail canvas again. Until that
        /// method has run once, zoombit is null and nothing happens.
        /// </summary>
        private void RotateNavigatorImageSource()
        {
            if (this.mainui == null)
                return;

            if (zoombit == null)
                return;

            double origwid = zoombit.Width;
            double origheight = zoombit.Height;

            if (imageAngleValue != 0)
            {
                double radians = Math.PI / 180 * (360 - imageAngleValue);
                double newwid = origwid * Math.Abs(Math.Cos(radians)) + origheight * Math.Abs(Math.Sin(radians));
                double newheight = origheight * Math.Abs(Math.Cos(radians)) + origwid * Math.Abs(Math.Sin(radians));

                origwid = newwid;
                origheight = newheight;
            }

            Bitmap newimage = new Bitmap((int)origwid, (int)origheight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            Graphics canvasGraphics = Graphics.FromImage(newimage);

            SolidBrush whiteBrush = new SolidBrush(System.Drawing.Color.Black);
            canvasGraphics.FillRectangle(whiteBrush, new Rectangle(0, 0, (int)origwid, (int)origheight));

            float x = (float)origwid / 2;
            float y = (float)origheight / 2;

            canvasGraphics.TranslateTransform(x, y);
            canvasGraphics.RotateTransform((float)imageAngleValue);
            canvasGraphics.TranslateTransform(-x, -y);

            int xpos = ((int)origwid - zoombit.Width) / 2;
            int ypos = ((int)origheight - zoombit.Height) / 2;

            canvasGraphics.DrawImage(zoombit, new Rectangle(xpos, ypos, zoombit.Width, zoombit.Height), 0, 0, zoombit.Width, zoombit.Height, GraphicsUnit.Pixel);

            BitmapSource bitSource = CommonMethods.BitmapToBitmapSource(newimage);
            this.mainui.thumbNailView.ImageSource = bitSource;

            newimage.Dispose();
            canvasGraphics.Dispose();
        }

        /// <summary>
        /// Builds the navigator image from a given bitmap instead of from the screen. The current
        /// flips are applied to the shrunk copy before it is rotated the same way as in
        /// RefreshNavigatorImageSource.
        /// </summary>
        private void SetNewNavigatorImageSource(Bitmap bitmap)
        {
            if (this.mainui == null)
                return;

            double wid = this.mainui.thumbNailView.ImageCanvas.ActualWidth;
            double height = this.mainui.thumbNailView.ImageCanvas.ActualHeight;

            Bitmap orgbitmap = MakeOriginalthumbNail(bitmap,wid, height);

            if (bxflip)
                orgbitmap.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);

            // Rotate180FlipX is a 180-degree turn plus a horizontal mirror, which amounts to a
            // vertical mirror.
            if (byflip)
                orgbitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);

            double origwid = orgbitmap.Width;
            double origheight = orgbitmap.Height;

            if (imageAngleValue != 0)
            {
                double radians = Math.PI / 180 * (360 - imageAngleValue);
                double newwid = origwid * Math.Abs(Math.Cos(radians)) + origheight * Math.Abs(Math.Sin(radians));
                double newheight = origheight * Math.Abs(Math.Cos(radians)) + origwid * Math.Abs(Math.Sin(radians));

                origwid = newwid;
                origheight = newheight;
            }

            Bitmap newimage = new Bitmap((int)origwid, (int)origheight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            Graphics canvasGraphics = Graphics.FromImage(newimage);

            SolidBrush whiteBrush = new SolidBrush(System.Drawing.Color.Black);

            canvasGraphics.FillRectangle(whiteBrush, new Rectangle(0, 0, (int)origwid, (int)origheight));

            float x = (float)origwid / 2;
            float y = (float)origheight / 2;

            canvasGraphics.TranslateTransform(x, y);
            canvasGraphics.RotateTransform((float)imageAngleValue);
            canvasGraphics.TranslateTransform(-x, -y);

            int xpos = ((int)origwid - orgbitmap.Width) / 2;
            int ypos = ((int)origheight - orgbitmap.Height) / 2;

            canvasGraphics.DrawImage(orgbitmap, new Rectangle(xpos, ypos, orgbitmap.Width, orgbitmap.Height), 0, 0, orgbitmap.Width, orgbitmap.Height, GraphicsUnit.Pixel);

            BitmapSource bitSource = CommonMethods.BitmapToBitmapSource(newimage);
            this.mainui.thumbNailView.ImageSource = bitSource;

            orgbitmap.Dispose();
            newimage.Dispose();
            canvasGraphics.Dispose();
        }

        /// <summary>
        /// Marks the open as pending, shows the wait cursor and queues OpenFileProcess on the
        /// dispatcher. BeginInvoke returns at once, so the caller finishes before the file is
        /// loaded on a later dispatcher pass.
        /// </summary>
        public void BeginOpenFile(string filename)
        {
            StartLoadCursorEffect();
            openingImageName = filename;
            bopening = true;

            Func<string, bool> f = OpenFileProcess;
            this.Dispatcher.BeginInvoke(f, filename);
        }
        /// <summary>
        /// Uses mainui without a null check, so BeginOpenFile needs MainUI to be set.
        /// </summary>
        private void StartLoadCursorEffect()
        {
            this.Cursor = Cursors.Wait;
            this.mainui.detailCanvas.Cursor = Cursors.Wait;
        }
        /// <summary>
        /// Runs the queued open. It clears the pending flag, restores the arrow cursor on every
        /// editor surface, then opens the file. OpenNewFileName catches its own load errors, so an
        /// exception reaching the catch here comes from the cursor updates or from the steps
        /// OpenNewFileName runs after its try block. It is logged and reported as false.
        /// </summary>
        private bool OpenFileProcess(string filename)
        {
            try
            {
                bopening = false;
                this.mainui.ImagePreViewer.Cursor = Cursors.Arrow;
                this.Cursor = Cursors.Arrow;
                this.mainui.detailCanvas.Cursor = Cursors.Arrow;
                this.mainui.Cursor = Cursors.Arrow;
                this.mainui.InformText.Cursor = Cursors.Arrow;
                this.mainui.ImageScrollView.Cursor = Cursors.Arrow;
                this.mainui.previewImage.Cursor = Cursors.Arrow;

                bool bret = OpenNewFileName(filename);
                return bret;

            }
            catch (Exception e)
            {
                // The logged text is a fixed prefix followed by the full exception text, stack
                // trace included.
                System.Text.StringBuilder builder = new System.Text.StringBuilder("Error occurred when open a file : ");
                builder.Append(e.ToString());
                CalleVex.Common.Util.OBRARENLogger.Log(builder.ToString());
            }

            return false;
        }
        /// <summary>
        /// Opens an image from a path and resets the editor around it. In order, it offers to save
        /// unsaved edits, checks the path, makes a writable copy of a read-only file, resets
        /// history and effect state, and loads the bitmap. It then sets up the preview, navigator
        /// and zoom, builds the effect thumbnails, and snapshots the result as the first commit
        /// point. It returns false for a directory, an unsupported extension, a declined copy or
        /// any exception while loading.
        /// </summary>
        public bool OpenNewFileName(string filename)
        {
            try
            {
                // if another file is opening save data
                if (this.mainui == null)
                    return false;

                if (breverting == false)
                {
                    if (this.mainui.historyManage.undoCount >= 1) // if the original image was changed..
                    {
                        MessageBoxResult ret = WidgetEventAgent.MessageBoxPopup(this.mainui, Res.IEW_OVERWRITEBEFORENEWOPEN, Res.IEW_MainTitle, MessageBoxOption.OKCancel);
                        if (ret == MessageBoxResult.Yes)
                        {
                            SaveFileWindow savefiledlg = new CalleVex.UI.Dialogs.SaveFileWindow();
                            savefiledlg.Filter = "JPG file (*.JPG)|*.JPG|JPEG file (*.JPEG)|*.JPEG|BMP file (*.BMP)|*.BMP|GIF file (*.GIF)|*.GIF|PNG file (*.PNG)|*.PNG";
                            CalleVex.UI.Common.FileWindow.InitialDirectory = CalleVex.Common.Util.RegistryManager.GetDownloadPhotoFolderPath();
                            MessageBoxFrame saveasFrame = new MessageBoxFrame(savefiledlg, Res.CMN_SaveAs);
                            WidgetEventAgent.PopupSubFrame(this.mainui, saveasFrame, true);
                            if (saveasFrame.ReturnMessageBoxResult == MessageBoxResult.OK)
                            {
                                string saveFilename = savefiledlg.FileName;

                                if (this.mainui.detailCanvas.ModifyOption == SELECTEDMENU.RESIZE)
                                {
                                    if (this.mainui.ModifyView.ResizeItem.IsExpanded)
                                        this.mainui.ModifyView.ResizeItem.IsExpanded = false;
                                }

                                System.Drawing.Imaging.ImageFormat imageformat = null;
                                // FilterIndex selects the format: 0 and 1 both give JPEG, 2 gives
                                // BMP, 3 GIF and 4 PNG. Any other value passes null to SaveImage.
                                switch (savefiledlg.FilterIndex)
                                {
                                    case 0:
                                    case 1:
                                        imageformat = System.Drawing.Imaging.ImageFormat.Jpeg;
                                        break;
                                    case 2:
                                        imageformat = System.Drawing.Imaging.ImageFormat.Bmp;
                                        break;
                                    case 3:
                                        imageformat = System.Drawing.Imaging.ImageFormat.Gif;
                                        break;
                                    case 4:
                                        imageformat = System.Drawing.Imaging.ImageFormat.Png;
                                        break;
                                    default:
                                        break;
                                }

                                this.mainui.detailCanvas.SaveImage(saveFilename, imageformat, false);
                            }
                        }
                    }
                }

                bopeningfile = true;
                // open a new file.
                FileInfo fInfo = new FileInfo(filename);
                // A path is rejected here only when its attributes equal Directory exactly.
                if (fInfo.Attributes == FileAttributes.Directory)
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.IEW_IVALID_FORMAT, Res.IEW_MainTitle);
                    return false;
                }

                // add extension checker : jpeg, jpg, bmp, gif, png
                string extension = fInfo.Extension.Substring(1).ToUpper();
                // The extension test ignores case because the extension is upper-cased, and
                // Substring(1) drops the leading dot. A name without an extension makes Substring
                // throw, and the catch below turns that into an error message and false.
                if (!("JPG".Equals(extension) || "JPEG".Equals(extension) || "BMP".Equals(extension) || "GIF".Equals(extension) || "PNG".Equals(extension)))
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.IEW_IVALID_FORMAT, Res.IEW_MainTitle);
                    return false;
                }

                // A read-only file is replaced by a writable copy before loading: without asking
                // for device sources, otherwise only after the user agrees.
                if (fInfo.IsReadOnly == true)
                {
                    // For device sources the copy goes straight to the download folder under the
                    // copy prefix, a dash and the file name. It replaces any earlier copy of that
                    // name, and its read-only flag is cleared.
                    if (this.mainui.topButtonBar.OpenDeviceObj != null || this.mainui.topButtonBar.bOpenDevice)
                    {
                        StringBuilder savingFileBuilder = new StringBuilder(CalleVex.Common.Util.RegistryManager.GetDownloadPhotoFolderPath());
                        savingFileBuilder.Append("\\");
                        savingFileBuilder.Append(CalleVex.Common.Resources.Res.IEW_COPYFILENAME);
                        savingFileBuilder.Append("-");
                        savingFileBuilder.Append(fInfo.Name);
                        String tempSavingPath = savingFileBuilder.ToString();

                        fInfo.CopyTo(tempSavingPath, true);
                        FileInfo fInfo2 = new FileInfo(tempSavingPath);
                        fInfo2.IsReadOnly = false;
                        filename = tempSavingPath;
                    }
                    else
                    {
                        // create an inform dialog
                        MessageBoxFrame informFrame = new MessageBoxFrame(new CalleVex.Widget.ImageEditor.CustomControl.CopyInformWindow()
                        {
                            textcontent = { Text = Res.IEW_OPENREADONLY },
                            seeanymorecheck = { Visibility = Visibility.Collapsed }
                        }, Res.IEW_MainTitle);
                        WidgetEventAgent.PopupSubFrame(this.mainui, informFrame, true);

                        if (informFrame.ReturnMessageBoxResult == MessageBoxResult.Yes)
                        {
                            // copy the file first for modifying ....(makecopy)
                            bool makenewcopy = true;

                            StringBuilder savedCopyBuilder = null;
                            // For CD-ROM or device sources the copy goes to the download folder;
                            // otherwise it goes next to the file being opened. makenewcopy records
                            // which folder the numbered names below use.
                            if (this.mainui.topButtonBar.bOpenCDRom || this.mainui.topButtonBar.bOpenDevice)
                            {
                                savedCopyBuilder = new StringBuilder(CalleVex.Common.Util.RegistryManager.GetDownloadPhotoFolderPath());
                                makenewcopy = false;
                            }
                            else
                                savedCopyBuilder = new StringBuilder(fInfo.DirectoryName);

                            savedCopyBuilder.Append("\\");
                            savedCopyBuilder.Append(CalleVex.Common.Resources.Res.IEW_COPYFILENAME);
                            savedCopyBuilder.Append("-");
                            savedCopyBuilder.Append(fInfo.Name);
                            String tempCreatePath = savedCopyBuilder.ToString();

                            FileInfo fInfoExist = new FileInfo(tempCreatePath);
                            // When the plain copy name is taken, numbered names from (1) to (99)
                            // are tried and the first free one is used. For photo.jpg that is the
                            // prefix, a dash and photo(1).jpg, then photo(2).jpg, and so on. If
                            // all 99 are taken, no copy is made and filename still names the
                            // read-only file.
                            if (fInfoExist.Exists)
                            {
                                // if "~ImageEditorOpen_~fileName" exist, rename with "~ImageEditorOpen_~fileName(nXX)"
                                for (int i = 1; i < 100; i++)
                                {
                                    // The extension check above means the name contains a dot, so
                                    // pos is not -1 here.
                                    int pos = fInfo.Name.LastIndexOf('.');
                                    string tempFilename = fInfo.Name.Substring(0, pos);

                                    // make new file with extension
                                    StringBuilder saveFileBuilder = null;
                                    if (makenewcopy == false)
                                    {
                                        saveFileBuilder = new StringBuilder(CalleVex.Common.Util.RegistryManager.GetDownloadPhotoFolderPath());
                                    }
                                    else
                                        saveFileBuilder = new StringBuilder(fInfo.DirectoryName);

                                    saveFileBuilder.Append("\\");
                                    saveFileBuilder.Append(CalleVex.Common.Resources.Res.IEW_COPYFILENAME);
                                    saveFileBuilder.Append("-");
                                    saveFileBuilder.Append(tempFilename);
                                    saveFileBuilder.Append("(");
                                    saveFileBuilder.Append(i.ToString());
                                    saveFileBuilder.Append(")");
                                    saveFileBuilder.Append(fInfo.Extension);

                                    tempCreatePath = saveFileBuilder.ToString();

                                    FileInfo fInfoExist2 = new FileInfo(tempCreatePath);
                                    if (!fInfoExist2.Exists)
                                    {
                                        fInfo.CopyTo(tempCreatePath);
                                        FileInfo copyFileInfo = new FileInfo(tempCreatePath);
                                        copyFileInfo.IsReadOnly = false;
                                        filename = tempCreatePath;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                fInfo.CopyTo(tempCreatePath);
                                FileInfo copyFileInfo = new FileInfo(tempCreatePath);
                                copyFileInfo.IsReadOnly = false;
                                filename = tempCreatePath;
                            }
                        }
                        else
                        {
                            // Declining the copy leaves the current image and history as they
                            // were.
                            return false;
                        }
                    }
                }
                // reset     
                this.mainui.closeAllExpanders(this.mainui.curSelectedTab);

                // From here on the previous image's state is discarded: expanders are closed,
                // history is cleared, edit flags are reset and the snapshot is re-initialised, all
                // before the new bitmap is loaded.
                this.mainui.historyManage.ResetHistory(this.mainui);
                InitializeSubMenu();

                if (this.LastSavingImageData != null)
                    this.LastSavingImageData.Init();

                this.Cursor = Cursors.Wait;
                this.mainui.detailCanvas.Cursor = Cursors.Wait;

                // make a copy
                this.OpenImageData = new Bitmap(filename);

                // initialize the canvas variables...
                this.mainui.detailCanvas.InitializeCanvas();

                if (this.OpenImageData == null)
                    return false;

                this.mainui.InformText.Visibility = System.Windows.Visibility.Hidden;
                // Transform state is reset through the fields, not the properties, so no flip or
                // rotation is applied to the newly loaded bitmap.
                this.imageScaleValue = 1.0;

                this.imageAngleValue = 0;
                this.bxflip = false;
                this.byflip = false;

                ResetColorValues();

                // imageName now holds the path actually loaded, which is the writable copy when
                // one was made.
                this.imageName = filename;

                // The preview control is sized to the bitmap in pixels; the zoom is applied
                // separately through the canvas scale transform.
                BitmapSource orginalBitSource = CommonMethods.BitmapToBitmapSource(this.OpenImageData);
                this.mainui.previewImage.Width = this.OpenImageData.Width;
                this.mainui.previewImage.Height = this.OpenImageData.Height;
                this.mainui.previewImage.Source = orginalBitSource;

                // this function should be called after setting the source of the preview image
                this.mainui.detailCanvas.UpdateLayout();
                this.mainui.detailCanvas.SetFirstTextPos();

                // The image kept for SeeOriginal is cloned before the preview source is frozen, so
                // the clone stays a separate, unfrozen object.
                originalbitmapSource = orginalBitSource.Clone();
                if (orginalBitSource.CanFreeze)
                    orginalBitSource.Freeze();

                RefreshNavigatorImageSource();
                // Listeners of ImageNameChangedEvent learn the new path once the picture is on
                // screen. SetNewImageNameAfterSaveAs raises the same event.
                this.RaiseEvent(new RoutedEventArgs(ImageBase.ImageNameChangedEvent));

            }

            catch (Exception ex)
            {
                // Any load failure shows the exception message and returns false. If the failure
                // comes after the reset above, history and effect values stay cleared.
                WidgetEventAgent.MessageBoxPopup(this, ex.Message, Res.IEW_MainTitle);
                return false;

            }

            this.mainui.topButtonBar.KillBlurTimer();

            // -1 means no frame, so the fit scale below uses the bitmap size rather than the frame
            // canvas size.
            this.mainui.detailCanvas.FrameInfo.framenumber = -1;
            this.mainui.EnableButtons();
            // The fit scale is clamped to 1, so a large image is shrunk to fit while a small one
            // opens at actual size. Example: a 400×300 image in an 800×600 view has a fit scale of
            // 2, which becomes 1; a 1600×1200 image gets 0.5.
            this.imageScaleValue = GetScaleFittoView();

            // Both branches go through the property, so SetImageScale applies the zoom, re-centres
            // the view and moves the slider.
            if (imageScaleValue > 1)
                ImageScaleValue = 1;
            else
                ImageScaleValue = imageScaleValue;

            this.mainui.ModifyView.RotateItem.IsExpanded = false;
            this.mainui.detailFunctionView.ZoomSlider.Value = imageScaleValue;

            // Invoke called from the UI thread runs the action synchronously, so the thumbnail
            // strips are rebuilt before the snapshot below is taken.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                Bitmap thumbImage = MakeOriginalthumbNail(this.OpenImageData, DEFAULTTHUMBWID, DEFAULTTHUMBHEIGHT);
                SetNewThumbnailAfterEffect(thumbImage);

                thumbImage.Dispose();
                thumbImage = null;

            }));

            // The next undo menu entry is labelled with the open action until another action
            // changes lastundoString.
            lastundoString = Res.IEW_OPEN;

            bopeningfile = false;

            // Taken last so the first commit point holds the loaded bitmap, the fitted zoom and
            // the zeroed effect values. AddUndo(true) pushes this state when the first edit is
            // committed.
            MakeLastImageData();

            return true;
        }

        /// <summary>
        /// Rebuilds every colour and filter thumbnail strip from one small preview bitmap. For each
        /// strip it empties the list, makes eleven previews and hands the array to the view. The
        /// caller keeps ownership of thumbImage, and the preview arrays are not disposed here.
        /// </summary>
        private void SetNewThumbnailAfterEffect(Bitmap thumbImage)
        {
            if (this.mainui == null)
                return;

            this.mainui.ColorAdustView.RemoveAllThumbs(Res.IEW_BRIGHT);
            Bitmap[] previewThumbs = MakeExposureThumbNail(thumbImage);
            this.mainui.ColorAdustView.SetThumbNailList(Res.IEW_BRIGHT, previewThumbs);
            previewThumbs = null;

            this.mainui.ColorAdustView.RemoveAllThumbs(Res.IEW_CONTRAST);
            previewThumbs = MakeContrastThumbNail(thumbImage);
            this.mainui.ColorAdustView.SetThumbNailList(Res.IEW_CONTRAST, previewThumbs);
            previewThumbs = null;

            this.mainui.ColorAdustView.RemoveAllThumbs(Res.IEW_HUE);
            previewThumbs = MakeHueThumbNail(thumbImage);
            this.mainui.ColorAdustView.SetThumbNailList(Res.IEW_HUE, previewThumbs);
            previewThumbs = null;

            this.mainui.ColorAdustView.RemoveAllThumbs(Res.IEW_SATURATION);
            previewThumbs = MakeSaturationThumbNail(thumbImage);
            this.mainui.ColorAdustView.SetThumbNailList(Res.IEW_SATURATION, previewThumbs);
            previewThumbs = null;

            this.mainui.ColorAdustView.RemoveAllThumbs(Res.IEW_COLORTEMPERATURE);
            previewThumbs = MakeTemperatureThumbNail(thumbImage);
            this.mainui.ColorAdustView.SetThumbNailList(Res.IEW_COLORTEMPERATURE, previewThumbs);
            previewThumbs = null;

            ///////////////////////////////////////////////////////////////////

            this.mainui.FilterView.RemoveAllThumbs(Res.IEW_EFFECT_SOFTFILTER);
            previewThumbs = MakeSoftFilterThumbNail(thumbImage);
            this.mainui.FilterView.SetThumbNailList(Res.IEW_EFFECT_SOFTFILTER, previewThumbs);
            previewThumbs = null;

            this.mainui.FilterView.RemoveAllThumbs(Res.IEW_EFFECT_SHARPEN);
            // The sharpen strip is filled by MakeBlurThumbNail, whose slots run from strong blur
            // through the unchanged image to strong sharpen. This matches SetSharpen, which blurs
            // for negative slider values and sharpens for positive ones.
            previewThumbs = MakeBlurThumbNail(thumbImage);
            this.mainui.FilterView.SetThumbNailList(Res.IEW_EFFECT_SHARPEN, previewThumbs);
            previewThumbs = null;

            this.mainui.FilterView.RemoveAllThumbs(Res.IEW_EFFECT_ACCENT);
            previewThumbs = MakeColorAccentThumbNail(thumbImage);
            this.mainui.FilterView.SetThumbNailList(Res.IEW_EFFECT_ACCENT, previewThumbs);
            previewThumbs = null;

            this.mainui.FilterView.RemoveAllThumbs(Res.IEW_EFFECT_FILM);
            previewThumbs = MakeNoiseThumbNail(thumbImage);
            this.mainui.FilterView.SetThumbNailList(Res.IEW_EFFECT_FILM, previewThumbs);
            previewThumbs = null;

            this.mainui.FilterView.RemoveAllThumbs(Res.IEW_GRAPHIC_PEN);
            previewThumbs = MakeGraphicpenThumbNail(thumbImage);
            this.mainui.FilterView.SetThumbNailList(Res.IEW_GRAPHIC_PEN, previewThumbs);
            previewThumbs = null;

            this.mainui.FilterView.RemoveAllThumbs(Res.IEW_EFFECT_DUOTONE);
            previewThumbs = MakeDuoToneThumbNail(thumbImage);
            this.mainui.FilterView.SetThumbNailList(Res.IEW_EFFECT_DUOTONE, previewThumbs);
            previewThumbs = null;

            this.mainui.FilterView.RemoveAllThumbs(Res.IEW_EFFECT_OILPAINT);
            previewThumbs = MakePaintThumbNail(thumbImage);
            this.mainui.FilterView.SetThumbNailList(Res.IEW_EFFECT_OILPAINT, previewThumbs);
            previewThumbs = null;
        }

        /// <summary>
        /// Fit scale for a given size against the whole editor area minus the top button bar. It
        /// never enlarges: GetImageDrawRect keeps an image smaller than the area at its own size,
        /// so the result is at most 1 apart from integer rounding. Example: 2000×1000 in 1000×800
        /// is drawn at 1000×500, giving 0.5.
        /// </summary>
        public double GetScaleFittoViewOriginal(double originwid, double originheight)
        {
            if (this.mainui == null)
                return 1.0;

            double width = originwid;
            double height = originheight;

            double tempScale = 1.0;

            // The angle is truncated to whole degrees and brought into range: -30 becomes 330 and
            // 370 becomes 10. 360 stays 360, and its rotation leaves the size unchanged.
            int angle = (int)imageAngleValue;
            if(angle < 0)
            {
                angle += 360;
            }
            if (angle > 360)
            {
                angle %= 360;
            }

            if (angle != 0)
            {
                double rotateangle = Math.PI / 180 * (360 - angle);
                double newwidth = width * Math.Abs(Math.Cos(rotateangle)) + height * Math.Abs(Math.Sin(rotateangle));
                double newheight = height * Math.Abs(Math.Cos(rotateangle)) + width * Math.Abs(Math.Sin(rotateangle));

                width = newwidth;
                height = newheight;
            }

            // The available area is the whole editor minus the height of the top button bar, not
            // the preview area used by the other fit methods.
            Rectangle newimageRect = new Rectangle(0, 0, (int)this.mainui.ActualWidth, (int)this.mainui.ActualHeight - (int)this.mainui.topButtonBar.ActualHeight);
            GetImageDrawRect(new System.Windows.Size(width, height), ref newimageRect, false);

            double x_scale = ((double)newimageRect.Width / width);
            double y_scale = ((double)newimageRect.Height / height);

            tempScale = Math.Min(x_scale, y_scale);

            return tempScale;

        }

        /// <summary>
        /// Fit scale for a given size, or for the frame canvas when a frame is applied, against the
        /// preview area minus the scroll viewer's margins. Like GetScaleFittoViewOriginal, it never
        /// enlarges beyond actual size.
        /// </summary>
        public double GetScaleFittoView(double width, double height)
        {
            if (this.mainui == null)
                return 1.0;

            if (this.OpenImageData == null)
                return 1.0;

            // if the image has frame, get the framed image's size
            if (this.mainui.detailCanvas.FrameInfo.framenumber != -1)
            {
                width = this.mainui.framecanvas.Width;
                height = this.mainui.framecanvas.Height;
            }

            double tempScale = 1.0;

            int angle = (int)imageAngleValue;
            if (angle < 0)
            {
                angle += 360;
            }
            if (angle > 360)
            {
                angle %= 360;
            }

            if (angle != 0)
            {
                double rotateangle = Math.PI / 180 * (360 - angle);
                double newwidth = width * Math.Abs(Math.Cos(rotateangle)) + height * Math.Abs(Math.Sin(rotateangle));
                double newheight = height * Math.Abs(Math.Cos(rotateangle)) + width * Math.Abs(Math.Sin(rotateangle));

                width = newwidth;
                height = newheight;
            }

            // The usable area is the previewer size less the scroll viewer's left and right
            // margins across and its top and bottom margins down.
            double marginwid = this.mainui.ImageScrollView.Margin.Left + this.mainui.ImageScrollView.Margin.Right;
            double marginheight = this.mainui.ImageScrollView.Margin.Top + this.mainui.ImageScrollView.Margin.Bottom;

            Rectangle newimageRect = new Rectangle(0, 0, (int)(this.mainui.ImagePreViewer.ActualWidth - marginwid), (int)(this.mainui.ImagePreViewer.ActualHeight - marginheight));
            GetImageDrawRect(new System.Windows.Size(width, height), ref newimageRect, false);

            double x_scale = ((double)newimageRect.Width / width);
            double y_scale = ((double)newimageRect.Height / height);

            tempScale = Math.Min(x_scale, y_scale);

            return tempScale;
        }

        /// <summary>
        /// Fit scale for the current image or frame against the preview area. Unlike the overload,
        /// it uses GetImageDrawRectFull, which stretches to fill, so it can return more than 1.
        /// OpenNewFileName and the resize paths clamp the result; the double-click toggle does not.
        /// Example: 400×300 in 800×600 is drawn at 800×600 and returns 2.
        /// </summary>
        public double GetScaleFittoView()
        {
            if (this.mainui == null)
                return 1.0;

            if (this.OpenImageData == null)
                return 1.0;

            double width;
            double height;

            // if the image has frame, get the framed image's size
            if (this.mainui.detailCanvas.FrameInfo.framenumber != -1)
            {
                width = this.mainui.framecanvas.Width;
                height = this.mainui.framecanvas.Height;
            }
            else
            {
                width = this.OpenImageData.Width;
                height = this.OpenImageData.Height;
            }

            double tempScale = 1.0;

            int angle = (int)imageAngleValue;
            if (angle < 0)
            {
                angle += 360;
            }
            if (angle > 360)
            {
                angle %= 360;
            }

            if (angle != 0)
            {
                double rotateangle = Math.PI / 180 * (360 - angle);
                double newwidth = width * Math.Abs(Math.Cos(rotateangle)) + height * Math.Abs(Math.Sin(rotateangle));
                double newheight = height * Math.Abs(Math.Cos(rotateangle)) + width * Math.Abs(Math.Sin(rotateangle));

                width = newwidth;
                height = newheight;
            }

            double marginwid = this.mainui.ImageScrollView.Margin.Left + this.mainui.ImageScrollView.Margin.Right;
            double marginheight = this.mainui.ImageScrollView.Margin.Top + this.mainui.ImageScrollView.Margin.Bottom;

            Rectangle newimageRect = new Rectangle(0, 0, (int)(this.mainui.ImagePreViewer.ActualWidth - marginwid), (int)(this.mainui.ImagePreViewer.ActualHeight - marginheight));
            GetImageDrawRectFull(new System.Windows.Size(width, height), ref newimageRect);

            double x_scale = ((double)newimageRect.Width / width);
            double y_scale = ((double)newimageRect.Height / height);

            // The smaller ratio wins so the whole rotated image fits in both directions. Integer
            // truncation of the drawn size can make the two ratios differ slightly.
            tempScale = Math.Min(x_scale, y_scale);

            return tempScale;
        }

        /// <summary>
        /// Shows the first-loaded image in the original view, scaled to fit the previewer; the
        /// scale is the drawn width over the source width. It reads originalbitmapSource, so an
        /// image must have been opened first.
        /// </summary>
        public void SeeOriginal()
        {
            if (this.mainui == null)
                return;

            Rectangle imgRect = new Rectangle(0, 0, (int)this.mainui.ImagePreViewer.ActualWidth, (int)this.mainui.ImagePreViewer.ActualHeight);
            GetImageDrawRectforFittoView(new System.Windows.Size(this.originalbitmapSource.Width, this.originalbitmapSource.Height), ref imgRect);

            double scaleval = ((double)imgRect.Width / this.originalbitmapSource.Width);
            this.mainui.originalView.originalImage.Source = this.originalbitmapSource;

           this.mainui.originalView.FittoView(scaleval);

           this.mainui.originalView.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Fit scale of the current image or frame, after rotation, against the scroll viewer's
        /// viewport. It returns only the horizontal ratio; the drawn rectangle is already
        /// proportional, so the vertical ratio matches apart from rounding.
        /// </summary>
        public double GetImageScaleforFittoView()
        {
            if (this.mainui == null)
                return 1.0;

            if (this.OpenImageData == null)
                return 1.0;

            double width;
            double height;

            // if the image has frame, get the framed image's size
            if (this.mainui.detailCanvas.FrameInfo.framenumber != -1)
            {
                width = this.mainui.framecanvas.Width;
                height = this.mainui.framecanvas.Height;
            }
            else
            {
                width = this.OpenImageData.Width;
                height = this.OpenImageData.Height;
            }
  
            int angle = (int)ImageAngleValue;
            if (angle < 0)
            {
                angle += 360;
            }
            if (angle > 360)
            {
                angle %= 360;
            }

            if (angle != 0)
            {
                double rotateangle = Math.PI / 180 * (360 - angle);
                double newwidth = width * Math.Abs(Math.Cos(rotateangle)) + height * Math.Abs(Math.Sin(rotateangle));
                double newheight = height * Math.Abs(Math.Cos(rotateangle)) + width * Math.Abs(Math.Sin(rotateangle));

                width = newwidth;
                height = newheight;
            }
            System.Windows.Size newsize = new System.Windows.Size(width, height);

            // Measured against the viewport, the area inside the scroll viewer that shows content.
            Rectangle newRect = new Rectangle(0, 0, (int)this.mainui.ImageScrollView.ViewportWidth, (int)this.mainui.ImageScrollView.ViewportHeight);
            GetImageDrawRectforFittoView(newsize, ref newRect);

            double x_scale = ((double)newRect.Width / newsize.Width);

            return x_scale;
        }

        /// <summary>
        /// Letterboxes ImageSize into newImageRect and returns the drawn rectangle, centred.
        /// Landscape or square images always fill the width and may be enlarged. Portrait images
        /// are shrunk when taller than the rectangle but otherwise keep their own height. Example
        /// in 800×600: 400×300 becomes 800×600 at (0, 0), while 300×400 stays 300×400 at (250,
        /// 100). All arithmetic is integer, so results are truncated.
        /// </summary>
        public void GetImageDrawRectforFittoView(System.Windows.Size ImageSize, ref Rectangle newImageRect)
        {
            double wid = ImageSize.Width;
            double height = ImageSize.Height;

            double rectwid = newImageRect.Width;
            double rectheight = newImageRect.Height;

            int calwid = 0;
            int calheight = 0;

            int origwid = (int)ImageSize.Width;
            int origheight = (int)ImageSize.Height;
            
            if (ImageSize.Width >= ImageSize.Height)
            {
                calwid = newImageRect.Width;
                calheight = calwid * origheight / origwid;

                // If filling the width makes the image too tall, the height is fitted instead.
                // Example: 1000×900 in 800×600 first gives 800×720, then 666×600.
                if (calheight > newImageRect.Height)
                {
                    calheight = newImageRect.Height;
                    calwid = calheight * origwid / origheight;
                }
            }
            if (origheight > origwid)
            {
                if (ImageSize.Height >= newImageRect.Height)
                {
                    calheight = newImageRect.Height;
                    calwid = calheight * origwid / origheight;

                    if (calwid >= newImageRect.Width)
                    {
                        calwid = newImageRect.Width;
                        calheight = calwid * origheight / origwid;
                    }
                }
                else
                {
                    calheight = (int)ImageSize.Height;
                    calwid = calheight * origwid / origheight;
                }

            }
            
            // The centring offsets use integer division, so an odd leftover puts the extra pixel
            // after the image. Example: 401 spare pixels give an offset of 200.
            int xpos = (newImageRect.Width - calwid) / 2;
            int ypos = (newImageRect.Height - calheight) / 2;

            newImageRect = new Rectangle(xpos, ypos, calwid, calheight);

        }
        /// <summary>
        /// Same letterboxing as GetImageDrawRectforFittoView, except that portrait images are also
        /// scaled up to the full height, so the image always fills the rectangle in one direction.
        /// Example: 300×400 in 800×600 becomes 450×600 at (175, 0).
        /// </summary>
        public void GetImageDrawRectFull(System.Windows.Size ImageSize, ref Rectangle newImageRect)
        {
            double wid = ImageSize.Width;
            double height = ImageSize.Height;

            double rectwid = newImageRect.Width;
            double rectheight = newImageRect.Height;

            int calwid = 0;
            int calheight = 0;

            int origwid = (int)ImageSize.Width;
            int origheight = (int)ImageSize.Height;

            if (ImageSize.Width >= ImageSize.Height)
            {
                calwid = newImageRect.Width;
                calheight = calwid * origheight / origwid;

                if (calheight > newImageRect.Height)
                {
                    calheight = newImageRect.Height;
                    calwid = calheight * origwid / origheight;
                }
            }
            if (origheight > origwid)
            {
                calheight = newImageRect.Height;
                calwid = calheight * origwid / origheight;

                if (calwid >= newImageRect.Width)
                {
                    calwid = newImageRect.Width;
                    calheight = calwid * origheight / origwid;
                }
            }

            int xpos = (newImageRect.Width - calwid) / 2;
            int ypos = (newImageRect.Height - calheight) / 2;

            newImageRect = new Rectangle(xpos, ypos, calwid, calheight);

        }
        /// <summary>
        /// Letterboxing that never enlarges. An image smaller than the rectangle keeps its own size
        /// and is only centred; a larger one is shrunk to fit. Example in 800×600: 400×300 stays
        /// 400×300 at (200, 150), and 1600×900 becomes 800×450 at (0, 75).
        /// </summary>
        public void GetImageDrawRect(System.Windows.Size ImageSize, ref Rectangle newImageRect, bool bstretch)
        {
            double wid = ImageSize.Width;
            double height = ImageSize.Height;

            double rectwid = newImageRect.Width;
            double rectheight = newImageRect.Height;

            int calwid = 0;
            int calheight = 0;

            int origwid = (int)ImageSize.Width;
            int origheight = (int)ImageSize.Height;

            if (ImageSize.Width >= ImageSize.Height)
            {
                if (ImageSize.Width >= newImageRect.Width)
                {
                    calwid = newImageRect.Width;
                    calheight = calwid * origheight / origwid;

                    if (calheight > newImageRect.Height)
                    {
                        calheight = newImageRect.Height;
                        calwid = calheight * origwid / origheight;
                    }
                }
                else
                {
                    calwid = (int)ImageSize.Width;
                    calheight = calwid * origheight / origwid;

                    if (calheight > newImageRect.Height)
                    {
                        calheight = newImageRect.Height;
                        calwid = calheight * origwid / origheight;
                    }
                }
            }
            // Portrait branch. Square images were already handled above, because only a height
            // strictly greater than the width gets here.
            if (origheight > origwid)
            {
                if (ImageSize.Height >= newImageRect.Height)
                {
                    calheight = newImageRect.Height;
                    calwid = calheight * origwid / origheight;

                    if (calwid >= newImageRect.Width)
                    {
                        calwid = newImageRect.Width;
                        calheight = calwid * origheight / origwid;
                    }
                }
                else
                {
                    calheight = (int)ImageSize.Height;
                    calwid = calheight * origwid / origheight;

                    if (calwid >= newImageRect.Width)
                    {
                        calwid = newImageRect.Width;
                        calheight = calwid * origheight / origwid;
                    }
                }
            }

            int xpos = (newImageRect.Width - calwid) / 2;
            int ypos = (newImageRect.Height - calheight) / 2;

            newImageRect = new Rectangle(xpos, ypos, calwid, calheight);
        }

        /// <summary>
        /// UpdateLayout makes the new offsets take effect at once, so callers reading the scroll
        /// viewer's offsets after this call see the updated values.
        /// </summary>
        public void DrawScrollView(double pos_x, double pos_y)
        {
            if (this.mainui == null)
                return;

            this.mainui.ImageScrollView.ScrollToVerticalOffset(pos_y);
            this.mainui.ImageScrollView.ScrollToHorizontalOffset(pos_x);
            this.mainui.ImageScrollView.UpdateLayout();
        }

        /// <summary>
        /// Mirrors the pixels of OpenImageData in place, then rebuilds the preview source and the
        /// navigator from it. The flip is therefore part of the bitmap that effects and history
        /// copy.
        /// </summary>
        private void SetImageFlipX()
        {
            if (this.mainui == null)
                return;

            this.OpenImageData.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
              
            BitmapSource orginalBitSource = CommonMethods.BitmapToBitmapSource(this.OpenImageData);
            this.mainui.previewImage.Source = orginalBitSource;

            RefreshNavigatorImageSource();            
        }

        /// <summary>
        /// Same as SetImageFlipX, but mirrors top to bottom.
        /// </summary>
        private void SetImageFlipY()
        {
            if (this.mainui == null)
                return;

            this.OpenImageData.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);
            BitmapSource orginalBitSource = CommonMethods.BitmapToBitmapSource(this.OpenImageData);
            this.mainui.previewImage.Source = orginalBitSource;

            RefreshNavigatorImageSource();
        }

        /// <summary>
        /// Applies the zoom to the canvas transform and re-centres the scroll position from the old
        /// scale to the new one. It then picks the hand or arrow cursor and moves the zoom slider
        /// to the new value, setting bOnlySetSliderValue first.
        /// </summary>
        private void SetImageScale()
        {
            if (this.mainui == null)
                return;

            if (OpenImageData == null)
                return;

            // The previous scale is read from the transform before it is replaced, because
            // UpdateThumbnailView needs both scales to keep the view centred.
            double prevScale = this.mainui.ImageCanvasScale.X;
            this.mainui.ImageCanvasScale = new System.Windows.Point(this.ImageScaleValue, this.imageScaleValue);
            UpdateThumbnailView(prevScale, imageScaleValue);

            if (IsEnableScrolling())
            {
                this.Cursor = HandCursor;
                this.mainui.detailCanvas.Cursor = HandCursor;
            }
            else
            {
                this.Cursor = Cursors.Arrow;
                this.mainui.detailCanvas.Cursor = Cursors.Arrow;
            }

            this.mainui.detailFunctionView.bOnlySetSliderValue = true;
            this.mainui.detailFunctionView.ZoomSlider.Value = ImageScaleValue;
        }

        /// <summary>
        /// Applies the angle to the canvas rotation, then folds whole turns back to 0 in both the
        /// angle and oldAngle: 360 or 720 become 0, while 450 stays 450 because its remainder is
        /// 90. The navigator is rotated again from zoombit and the scroll position re-centred at
        /// the unchanged scale.
        /// </summary>
        private void SetImageAngle()
        {
            if (OpenImageData == null)
                return;

            this.mainui.ImageCanvasRotation = imageAngleValue;
            double mod = imageAngleValue % 360;
            if (mod == 0)
            {
                imageAngleValue = mod;
                oldAngle = mod;
            }
            RotateNavigatorImageSource();
            UpdateThumbnailView(imageScaleValue, imageScaleValue);
        }

        /// <summary>
        /// Checks again whether the image can be scrolled, picks the matching cursor and re-centres
        /// the view at the current scale.
        /// </summary>
        public void OnSizeCanvasView()
        {
            if (this.mainui == null)
                return;

            if (IsEnableScrolling())
            {
                this.Cursor = HandCursor;
                this.mainui.detailCanvas.Cursor = HandCursor;
            }
            else
            {
                this.Cursor = Cursors.Arrow;
                this.mainui.detailCanvas.Cursor = Cursors.Arrow;
            }
            UpdateThumbnailView(imageScaleValue, imageScaleValue);
        }

        /// <summary>
        /// Adds the drag increment to both scroll offsets and passes the same sums to the
        /// navigator, so its clear rectangle follows the view.
        /// </summary>
        private void ScrollImagethruDrag(double x, double y)
        {
            if (this.mainui == null)
                return;

            // scroll view
            double xpos = this.mainui.ImageScrollView.HorizontalOffset + x;
            this.mainui.ImageScrollView.ScrollToHorizontalOffset(xpos);

            double ypos = this.mainui.ImageScrollView.VerticalOffset + y;
            this.mainui.ImageScrollView.ScrollToVerticalOffset(ypos);

            this.mainui.ImageScrollView.UpdateLayout();

            //thumbnail view
            //set thumbNailView's notfogRec

            this.mainui.thumbNailView.SetNewNotFogRect(xpos, ypos);
        }

        /// <summary>
        /// Keeps the view centred when the scale changes. Each offset grows by half the difference
        /// between the scaled content and this canvas at the old scale, and is clamped at 0.
        /// Example: content 1000 wide, canvas 1000 wide, offset 0, scale going from 1 to 2 gives 0
        /// + (2000 − 1000) / 2 = 500. The navigator scale is then the extent over the viewer size
        /// in each direction.
        /// </summary>
        public void UpdateThumbnailView(double oldScale, double curScale)
        {
            if (this.mainui == null)
                return;

            // scroll view
            if (this.mainui.thumbNailView != null)
            {
                if (OpenImageData != null)
                {
                    double wid = 0;
                    double height = 0;
                    // for the framed image
                    if (this.mainui.detailCanvas.FrameInfo.framenumber != -1)
                    {
                        wid = this.mainui.framecanvas.ActualWidth;
                        height = this.mainui.framecanvas.ActualHeight;
                    }
                    else
                    {
                        wid = this.mainui.previewImage.ActualWidth;
                        height = this.mainui.previewImage.ActualHeight;
                    }

                    double xpos = this.mainui.ImageScrollView.HorizontalOffset + ((wid * imageScaleValue - this.ActualWidth * oldScale) / 2.0);
                    if (xpos < 0)
                        xpos = 0;

                    this.mainui.ImageScrollView.ScrollToHorizontalOffset(xpos);

                    double ypos = this.mainui.ImageScrollView.VerticalOffset + ((height * imageScaleValue - this.ActualHeight * oldScale) / 2.0);
                    if (ypos < 0)
                        ypos = 0;
                    this.mainui.ImageScrollView.ScrollToVerticalOffset(ypos);

                    // Layout is forced before ExtentWidth and ExtentHeight are read, so the
                    // navigator scale uses the extent after the new offsets and scale.
                    this.mainui.ImageScrollView.UpdateLayout();

                    //thumbnail view
                    System.Windows.Size thumbnailScale = new System.Windows.Size(this.mainui.ImageScrollView.ExtentWidth / this.mainui.ImageScrollView.ActualWidth,
                                           this.mainui.ImageScrollView.ExtentHeight / this.mainui.ImageScrollView.ActualHeight);

                    this.mainui.thumbNailView.ImageScale = thumbnailScale;
                    this.mainui.thumbNailView.UpdateLayout();
                }
            }
        }

        /// <summary>
        /// Starts a BitmapFilter effect on the shared static worker and drops the request if that
        /// worker is busy. The DoWork, progress and completion handlers are attached for this run
        /// only and removed in bw_RunWorkerCompleted, so the worker carries one set of handlers at
        /// a time. The worker receives a copy of OpenImageData with the effect parameter in its
        /// Tag, and OpenImageData is not changed until the result arrives.
        /// </summary>
        private void MakeNewEffectThread(DoWorkEventHandler filtereventname, object val)
        {
            if (this.mainui == null)
                return;

            if (BitmapFilter.bw.IsBusy)
                return;

            BitmapFilter.bw.WorkerReportsProgress = true;
            BitmapFilter.bw.WorkerSupportsCancellation = true;
            BitmapFilter.bw.DoWork += filtereventname;

            // Kept so the completion handler can detach this exact DoWork handler.
            curEvent = filtereventname;

            BitmapFilter.bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);

            BitmapFilter.bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

            Bitmap bitm = CommonMethods.MakeCopyBitmap(this.OpenImageData);

            // set the additional object
            bitm.Tag = val;

            // The processing overlay gets the same worker instance and is shown with its bar at 0.
            // bw_ProgressChanged moves the bar and the completion handler hides it.
            this.mainui.imageProcessingGrid.bw = BitmapFilter.bw;
            this.mainui.imageProcessingGrid.bw.WorkerSupportsCancellation = true;

            this.mainui.imageProcessingGrid.Visibility = System.Windows.Visibility.Visible;
            this.mainui.imageProcessingGrid.processingBar.Value = 0;

            // RunWorkerAsync returns at once. The UI stays locked by SetImageColorEffect until a
            // completion handler unlocks it.
            BitmapFilter.bw.RunWorkerAsync(bitm);
        }

        /// <summary>
        /// Same as MakeNewEffectThread, but for the ImgUtils filters, which run on their own shared
        /// worker and finish in bw_RunWorkerCompleted2.
        /// </summary>
        private void MakeNewEffectThread2(DoWorkEventHandler filtereventname, object val)
        {
            if (this.mainui == null)
                return;

            if (ImgUtils.bw.IsBusy)
                return;

            ImgUtils.bw.WorkerReportsProgress = true;
            ImgUtils.bw.WorkerSupportsCancellation = true;
            ImgUtils.bw.DoWork += filtereventname;

            curEvent = filtereventname;

            ImgUtils.bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);

            ImgUtils.bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted2);

            Bitmap bitm = CommonMethods.MakeCopyBitmap(this.OpenImageData);

            // set the additional object
            bitm.Tag = val;

            this.mainui.imageProcessingGrid.bw = ImgUtils.bw;
            this.mainui.imageProcessingGrid.bw.WorkerSupportsCancellation = true;

            this.mainui.imageProcessingGrid.Visibility = System.Windows.Visibility.Visible;
            this.mainui.imageProcessingGrid.processingBar.Value = 0;

            ImgUtils.bw.RunWorkerAsync(bitm);
        }

        /// <summary>
        /// Sets the slider of a cancelled or failed effect back to its value in the last commit
        /// snapshot. It covers the effects run by the BitmapFilter worker; ReturntoEffectUI2 covers
        /// the ImgUtils ones.
        /// </summary>
        private void ReturntoEffectUI()
        {
            if (prevEffectName == Res.IEW_EXPOSURE)
            {
                this.mainui.ModifyView.SetEffectItemsValue(Res.IEW_EXPOSURE, this.LastSavingImageData.exposureval);
            }
            else if (prevEffectName == Res.IEW_BRIGHT)
            {
                this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_BRIGHT, this.LastSavingImageData.brightval);
            }
            else if (prevEffectName == Res.IEW_CONTRAST)
            {
                this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_CONTRAST, this.LastSavingImageData.contrastval);
            }
            else if (prevEffectName == Res.IEW_HUE)
            {
                this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_HUE, this.LastSavingImageData.hueval);
            }
            else if (prevEffectName == Res.IEW_SATURATION)
            {
                this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_SATURATION, this.LastSavingImageData.saturationval);
            }
            else if (prevEffectName == Res.IEW_COLORTEMPERATURE)
            {
                this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_COLORTEMPERATURE, this.LastSavingImageData.temperatureval);
            }
            else if (prevEffectName == Res.IEW_EFFECT_SOFTFILTER)
            {
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_SOFTFILTER, this.LastSavingImageData.softfilterval);
            }
            else if (prevEffectName == Res.IEW_EFFECT_ACCENT)
            {
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_ACCENT, this.LastSavingImageData.coloraccentval);
            }
            else if (prevEffectName == Res.IEW_GRAPHIC_PEN)
            {
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_GRAPHIC_PEN, this.LastSavingImageData.graphicpenval);
            }
            else if (prevEffectName == Res.IEW_EFFECT_FILM)
            {
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_FILM, this.LastSavingImageData.noiseval);
            }
        }

        /// <summary>
        /// Slider restore for the ImgUtils effects: sharpen and blur, duotone and oil paint.
        /// </summary>
        private void ReturntoEffectUI2()
        {
            if (prevEffectName == Res.IEW_EFFECT_SHARPEN)
            {
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_SHARPEN, this.LastSavingImageData.sharpenval);
            }
            else if (prevEffectName == Res.IEW_EFFECT_DUOTONE)
            {
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_DUOTONE, this.LastSavingImageData.duotoneval);
            }
            else if (prevEffectName == Res.IEW_EFFECT_OILPAINT)
            {
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_OILPAINT, this.LastSavingImageData.paintval);
            }
        }

        /// <summary>
        /// Finishes a BitmapFilter run. The handlers are removed first so the next run starts with
        /// a clean worker, then the overlay is hidden and the UI unlocked. On cancel or error, the
        /// unchanged OpenImageData is shown again and the slider reset. Otherwise a copy of the
        /// result replaces OpenImageData and the worker's bitmap is disposed.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.mainui == null)
                return;

            BitmapFilter.bw.DoWork -= curEvent;
            // Removing with a new delegate instance works because delegates compare equal when
            // they wrap the same method on the same target.
            BitmapFilter.bw.ProgressChanged -= new ProgressChangedEventHandler(bw_ProgressChanged);
            BitmapFilter.bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

            BitmapFilter.bw.WorkerReportsProgress = false;

            this.mainui.imageProcessingGrid.Visibility = System.Windows.Visibility.Hidden;
            this.mainui.imageProcessingGrid.processingBar.Value = 0;

            this.mainui.LockUI(false);

            // Cancelled and Error are checked before Result, because reading Result after a cancel
            // or failure throws instead of returning a bitmap.
            if (e.Cancelled || e.Error != null)
            {
                this.mainui.previewImage.Source = CommonMethods.BitmapToBitmapSource(this.OpenImageData);              
                ReturntoEffectUI();
                return;
            }

            if (this.OpenImageData != null)
            {
                this.OpenImageData.Dispose();
                this.OpenImageData = null;
            }

            // The result is copied into OpenImageData, and the worker's own bitmap is disposed
            // right after.
            this.OpenImageData = CommonMethods.MakeCopyBitmap(e.Result as Bitmap);
            Bitmap temp = e.Result as Bitmap;
            temp.Dispose();
            temp = null;

            // CurEditingData is created only when it is missing. SetImageColorEffect normally sets
            // it before the run, and an existing base is left as it is.
            if (this.CurEditingData == null)
            {
                this.CurEditingData = CommonMethods.MakeCopyBitmap(this.OpenImageData);
            }

            this.mainui.previewImage.Source = CommonMethods.BitmapToBitmapSource(this.OpenImageData);
            RefreshNavigatorImageSource();

            this.mainui.thumbNailView.UpdateLayout();
        }

        private void bw_RunWorkerCompleted2(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.mainui == null)
                return;

            this.mainui.LockUI(false);

            // Here the handler removal happens on both paths, but separately. The success path
            // copies e.Result before removing handlers, which is unlike bw_RunWorkerCompleted.
            if (e.Cancelled || e.Error != null)
            {
                ImgUtils.bw.DoWork -= curEvent;
                ImgUtils.bw.ProgressChanged -= new ProgressChangedEventHandler(bw_ProgressChanged);
                ImgUtils.bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted2);

                ImgUtils.bw.WorkerReportsProgress = false;

                this.mainui.imageProcessingGrid.Visibility = System.Windows.Visibility.Hidden;
                this.mainui.imageProcessingGrid.processingBar.Value = 0;

                this.mainui.previewImage.Source = CommonMethods.BitmapToBitmapSource(this.OpenImageData);
                ReturntoEffectUI2();
                return;
            }

            if (this.OpenImageData != null)
            {
                this.OpenImageData.Dispose();
                this.OpenImageData = null;
            }

            this.OpenImageData = CommonMethods.MakeCopyBitmap(e.Result as Bitmap);
            Bitmap temp = e.Result as Bitmap;
            temp.Dispose();
            temp = null;

            if (this.CurEditingData == null)
            {
                this.CurEditingData = CommonMethods.MakeCopyBitmap(this.OpenImageData);
            }

            this.mainui.previewImage.Source = CommonMethods.BitmapToBitmapSource(this.OpenImageData);

            ImgUtils.bw.DoWork -= curEvent;
            ImgUtils.bw.ProgressChanged -= new ProgressChangedEventHandler(bw_ProgressChanged);
            ImgUtils.bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted2);
            ImgUtils.bw.WorkerReportsProgress = false;

            this.mainui.imageProcessingGrid.Visibility = System.Windows.Visibility.Hidden;
            this.mainui.imageProcessingGrid.processingBar.Value = 0;
        }

        /// <summary>
        /// Skips the update when the worker reports the same percentage twice.
        /// </summary>
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.mainui == null)
                return;

            if (this.mainui.imageProcessingGrid.processingBar.Value == Convert.ToDouble(e.ProgressPercentage))
                return;
            this.mainui.imageProcessingGrid.processingBar.Value = Convert.ToDouble(e.ProgressPercentage);
        }

        /// <summary>
        /// Each Set method checks the worker, then hands its stored value to the matching filter.
        /// The IsBusy test drops the request while a previous filter is still running on the shared
        /// worker.
        /// </summary>
        private void SetBrightness()
        {
            lock (BitmapFilter.bw)
            {

                if(BitmapFilter.bw.IsBusy) 
                    return;

                // set brightness
                MakeNewEffectThread(BitmapFilter.bw_DoWork_Brightness, brightval);

            }
        }

        /// <summary>
        /// The exposure value is passed to the AutoReset filter of BitmapFilter.
        /// </summary>
        private void SetExposure()
        {
            lock (BitmapFilter.bw)
            {
                if (BitmapFilter.bw.IsBusy)
                    return;

                MakeNewEffectThread(BitmapFilter.bw_DoWork_AutoReset, exposureval);

            }            
        }
        private void SetContrast()
        {
            if (BitmapFilter.bw.IsBusy)
                return;

            // set contrast
            MakeNewEffectThread(BitmapFilter.bw_DoWork_Contrast, contrastval);
        }

        private void SetHueVal()
        {
            lock (BitmapFilter.bw)
            {
                if (BitmapFilter.bw.IsBusy)
                    return;

                // set Hue
                MakeNewEffectThread(BitmapFilter.bw_DoWork_Hue, hueval);
            }
        }

        private void SetSaturation()
        {

            lock (BitmapFilter.bw)
            {
                if (BitmapFilter.bw.IsBusy)
                    return;

                // set Saturation
                MakeNewEffectThread(BitmapFilter.bw_DoWork_Saturation, saturationval);
            }
        }

        /// <summary>
        /// Builds three factors that each start at 2.00. A negative value raises index 2 and a
        /// positive value raises index 0, by 0.03 per step; zero sets index 0 to 0.1. Examples: -10
        /// gives {2.0, 2.0, 2.3}, +10 gives {2.3, 2.0, 2.0}, and 0 gives {0.1, 2.0, 2.0}.
        /// </summary>
        private void SetTemperature()
        {
            lock (BitmapFilter.bw)
            {
                if (BitmapFilter.bw.IsBusy)
                    return;

                // set temperature
                double[] temperature = { 2.00, 2.00, 2.00 };
                if (temperatureval < 0)
                {
                    int val = Math.Abs(temperatureval);
                    double color = val * 0.03 + 2.00;
                    temperature[2] = color;
                }
                else if (temperatureval > 0)
                {
                    int val = temperatureval;
                    double color = val * 0.03 + 2.00;
                    temperature[0] = color;

                }
                else temperature[0] = 0.1;

                MakeNewEffectThread(BitmapFilter.bw_DoWork_Temperature, temperature);
            }
        }

        private void SetGray()
        {
            lock (BitmapFilter.bw)
            {
                if (BitmapFilter.bw.IsBusy)
                    return;

                // set gray
                MakeNewEffectThread(BitmapFilter.bw_DoWork_Gray, 0);
            }
        }

        /// <summary>
        /// The slider value is multiplied by 0.005 and passed as a double, so 20 becomes 0.1.
        /// </summary>
        private void SetSoftFilter()
        {
            lock (BitmapFilter.bw)
            {
                if (BitmapFilter.bw.IsBusy)
                    return;

                // set soft filter
                MakeNewEffectThread(BitmapFilter.bw_DoWork_SoftFilter, ((float)softfilterval * 0.005));
            }
        }

        /// <summary>
        /// Negative values blur with a radius equal to their size; zero and positive values
        /// sharpen. Examples: -3 blurs by 3, and 4 sharpens by 4.
        /// </summary>
        private void SetSharpen()
        {
            lock (ImgUtils.bw)
            {
                if (ImgUtils.bw.IsBusy)
                    return;

                if (sharpenval < 0)
                {
                    int val = Math.Abs(sharpenval);
                    MakeNewEffectThread2(ImgUtils.bw_DoWork_GaussianBlur, val);
                }
                else
                    MakeNewEffectThread2(ImgUtils.bw_DoWork_Sharpen, sharpenval);
            }
        }

        /// <summary>
        /// Zero sends the string "0" as the parameter. Any other value is shifted by 100 to a
        /// 1-based position in colorList, wrapping once past the end, so -99 picks the first colour
        /// and 5 the 105th.
        /// </summary>
        private void SetColorAccent()
        {
            lock (BitmapFilter.bw)
            {
                if (BitmapFilter.bw.IsBusy)
                    return;
                if (coloraccentval == 0)
                {
                    MakeNewEffectThread(BitmapFilter.bw_DoWork_ColorAccent, "0");
                }
                else
                {
                    // A position of 0 or below picks the first colour, since i starts at 1. A
                    // position still past the end after the single wrap matches no colour, and no
                    // filter runs.
                    int count = coloraccentval + 100;
                    if (count > colorList.Count)
                        count = count - colorList.Count;

                    int i = 0;
                    foreach (System.Windows.Media.Color c in colorList)
                    {
                        i++;
                        if (i >= count)
                        {
                            MakeNewEffectThread(BitmapFilter.bw_DoWork_ColorAccent, c);
                            break;
                        }
                    }
                }
            }
        }

        private void SetGraphicPen()
        {
            lock (BitmapFilter.bw)
            {
                if (BitmapFilter.bw.IsBusy)
                    return;

                // set graphic pen
                MakeNewEffectThread(BitmapFilter.bw_DoWork_GraphicPen, graphicpenval);
            }
        }

        /// <summary>
        /// Negative values start from (254, 240, 2). Red drops and blue rises by the size of the
        /// value, with byte wrap-around. Green changes only when 240 − 7 × size would fall below
        /// zero; adding 255 then wraps it to 239. Examples: -10 gives (244, 240, 12), and -40 gives
        /// (214, 239, 42).
        /// </summary>
        private void SetDuoTone()
        {
            lock (ImgUtils.bw)
            {
                if (ImgUtils.bw.IsBusy)
                    return;

                if (this.duotoneval < 0)
                {
                    System.Windows.Media.Color duocolor = new System.Windows.Media.Color();
                    duocolor.R = (byte)254;
                    duocolor.G = (byte)240;
                    duocolor.B = (byte)2;

                    byte val = (byte)Math.Abs(this.duotoneval);
                    duocolor.R -= val;
                    duocolor.B += val;
                    int diff = val * (-7);
                    if ((duocolor.G + diff) < 0)
                        duocolor.G += 255;

                    MakeNewEffectThread2(ImgUtils.bw_DoWork_DuoTone, duocolor);
                }
                else if (this.duotoneval > 0)
                {
                    // Positive values start from (201, 228, 17). Red loses 5 times the value, blue
                    // loses 3 times it and green gains 2 times it, all wrapping as bytes. Example:
                    // 3 gives (186, 234, 8), while 10 makes blue 17 − 30 wrap to 243.
                    System.Windows.Media.Color duocolor = new System.Windows.Media.Color();
                    duocolor.R = (byte)201;
                    duocolor.G = (byte)228;
                    duocolor.B = (byte)17;


                    byte val = (byte)this.duotoneval;
                    duocolor.R -= (byte)(val * 5);
                    duocolor.B -= (byte)(val * 3);
                    duocolor.G += (byte)(val * 2);

                    MakeNewEffectThread2(ImgUtils.bw_DoWork_DuoTone, duocolor);
                }
                else
                {
                    // Zero passes the string "0" instead of a colour, as the colour accent does
                    // for its zero value.
                    MakeNewEffectThread2(ImgUtils.bw_DoWork_DuoTone, "0");
                }
            }
        }

        private void SetPaint()
        {
            lock (ImgUtils.bw)
            {
                if (ImgUtils.bw.IsBusy)
                    return;

                // set oil paint
                MakeNewEffectThread2(ImgUtils.bw_DoWork_OilPaint, paintval);
            }
        }

        private void SetNoise()
        {
            lock (BitmapFilter.bw)
            {
                if (BitmapFilter.bw.IsBusy)
                    return;

                MakeNewEffectThread(BitmapFilter.bw_DoWork_Noise, noiseval);
            }
        }

        /// <summary>
        /// Entry point for every colour and filter slider. It locks the UI, chooses the base image,
        /// stores the value and starts the matching filter; the completion handler installs the
        /// result and unlocks the UI. Repeating the same effect restarts from CurEditingData, so
        /// brightness 10 then 20 yields the image at 20, not 30. Switching to another effect first
        /// copies the current image, which already contains the previous effect, into
        /// CurEditingData.
        /// </summary>
        public void SetImageColorEffect(string effectname, double val, bool baddhistory)
        {
            if (this.imageName == null)
                return;

            this.mainui.LockUI(true);
            // Null means no effect has run since construction. An empty name after a reset falls
            // through to the last branch, which copies the same way for any non-empty effect name.
            if (this.prevEffectName == null)
            {
                // first
                if (this.CurEditingData != null)
                {
                    this.CurEditingData.Dispose();
                    this.CurEditingData = null;
                }

                this.CurEditingData = CommonMethods.MakeCopyBitmap(this.OpenImageData);
            }
            else if (effectname == prevEffectName)
            {
                // second to last
                if (this.OpenImageData != null)
                {
                    this.OpenImageData.Dispose();
                    this.OpenImageData = null;
                }

                this.OpenImageData = CommonMethods.MakeCopyBitmap(this.CurEditingData);
            }
            else
            {
                // change to other one
                if (this.CurEditingData != null)
                {
                    this.CurEditingData.Dispose();
                    this.CurEditingData = null;
                }

                this.CurEditingData = CommonMethods.MakeCopyBitmap(this.OpenImageData);
            }

            // Stored before the filter starts, so a cancel or error can find the slider to
            // restore.
            this.prevEffectName = effectname;

            if (effectname == Res.IEW_EXPOSURE)
            {
                this.exposureval = (int)val;
                SetExposure();
            }
            else
                if (effectname == Res.IEW_BRIGHT)
                {
                    this.brightval = (int)val;
                    SetBrightness();
                }
                else if (effectname == Res.IEW_CONTRAST)
                {
                    this.contrastval = (int)val;
                    SetContrast();
                }
                else if (effectname == Res.IEW_HUE)
                {
                    this.hueval = (int)val;
                    SetHueVal();
                }
                else if (effectname == Res.IEW_SATURATION)
                {
                    this.saturationval = (int)val;
                    SetSaturation();
                }
                else if (effectname == Res.IEW_COLORTEMPERATURE)
                {
                    this.temperatureval = (int)val;
                    SetTemperature();
                }
                else if (effectname == Res.IEW_EFFECT_SOFTFILTER)
                {
                    this.softfilterval = (int)val;
                    SetSoftFilter();
                }
                else if (effectname == Res.IEW_EFFECT_SHARPEN)
                {
                    this.sharpenval = (int)val;
                    SetSharpen();
                }
                else if (effectname == Res.IEW_EFFECT_ACCENT)
                {
                    this.coloraccentval = (int)val;
                    SetColorAccent();
                }
                else if (effectname == Res.IEW_EFFECT_GRAY)
                {
                    // The gray effect ignores val and always sets the flag.
                    this.bgray = true;
                    SetGray();
                }
                else if (effectname == Res.IEW_EFFECT_FILM)
                {
                    this.noiseval = (int)val;
                    SetNoise();
                }
                else if (effectname == Res.IEW_GRAPHIC_PEN)
                {
                    this.graphicpenval = (int)val;
                    SetGraphicPen();
                }
                else if (effectname == Res.IEW_EFFECT_DUOTONE)
                {
                    this.duotoneval = (int)val;
                    SetDuoTone();
                }
                else if (effectname == Res.IEW_EFFECT_OILPAINT)
                {
                    this.paintval = (int)val;
                    SetPaint();
                }
        }

        /// <summary>
        /// Crops OpenImageData to rect, given in image pixels with every coordinate truncated to an
        /// integer. Example: Rect(10.7, 5.2, 100.9, 50.5) copies the 100×50 block at (10, 5). The
        /// cropped copy becomes both OpenImageData and CurEditingData and is shown in the first
        /// child Image. The navigator, thumbnails and text position are then refreshed.
        /// </summary>
        public void CutImage(Rect rect)
        {
            if (this.mainui == null)
                return;

            Bitmap newImage = new Bitmap((int)rect.Width, (int)rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            Graphics drawCanvas = Graphics.FromImage(newImage);
            drawCanvas.DrawImage(this.OpenImageData, new Rectangle(0,0,(int)rect.Width, (int)rect.Height), new Rectangle((int)rect.Left, (int)rect.Top, (int)rect.Width, (int)rect.Height), GraphicsUnit.Pixel);

            drawCanvas.Dispose();

            BitmapSource newSource = CommonMethods.BitmapToBitmapSource(newImage);

            // The canvas's first child is expected to be an Image control showing the picture.
            System.Windows.Controls.Image testImage = this.Children[0] as System.Windows.Controls.Image;
            testImage.Source = newSource;
            testImage.Width = newSource.Width;
            testImage.Height = newSource.Height;

            if (this.OpenImageData != null)
            {
                this.OpenImageData.Dispose();
                this.OpenImageData = null;
            }
            
            this.OpenImageData = CommonMethods.MakeCopyBitmap(newImage);

            this.mainui.previewImage.Width = this.OpenImageData.Width;
            this.mainui.previewImage.Height = this.OpenImageData.Height;

            newImage.Dispose();
            newImage = null;

            this.mainui.detailCanvas.UpdateLayout();
            if (this.CurEditingData != null)
            {
                this.CurEditingData.Dispose();
                this.CurEditingData = null;
            }

            this.CurEditingData = CommonMethods.MakeCopyBitmap(this.OpenImageData);

            RefreshNavigatorImageSource();
            this.mainui.thumbNailView.UpdateLayout();

            SetNewePreviewThumbsAfterImaging();
            this.mainui.detailCanvas.SetFirstTextPos();
        }

        /// <summary>
        /// Renders source into a width×height image at 96 DPI: a black rectangle outlined by a
        /// 1-pixel red pen, with the picture letterboxed inside. For the CAPTURE size type, or when
        /// nothing is selected, the picture is stretched over the whole rectangle instead. Example:
        /// 400×300 into 200×200 is letterboxed to 200×150 at (0, 25).
        /// </summary>
        private ImageSource CreateResizedImage(ImageSource source, int width, int height)
        {
            if (this.mainui == null)
                return null;

            Rect rect = new Rect(0, 0, width, height);

            Rectangle imageRect = new Rectangle(0, 0, width, height);
            ComboBoxItemData itemData = this.mainui.ModifyView.ResizeItem.SizeValCombo.SelectedItem as ComboBoxItemData;
            if (itemData != null && itemData.itemType != SIZETYPE.CAPTURE)
            {
                 GetImageDrawRectFull(new System.Windows.Size(source.Width, source.Height), ref imageRect);
            }
            
            itemData = null;

            var drawingVisual = new DrawingVisual();
            using (var drawingContext = drawingVisual.RenderOpen())
            {
                drawingContext.DrawRectangle(System.Windows.Media.Brushes.Black, new System.Windows.Media.Pen(System.Windows.Media.Brushes.Red, 1), rect);
                drawingContext.DrawImage(source, new Rect(imageRect.Left, imageRect.Top, imageRect.Width, imageRect.Height));
                drawingContext.Close();
            }

            var target = new RenderTargetBitmap(
                (int)rect.Width, (int)rect.Height, 96, 96, System.Windows.Media.PixelFormats.Default);// ARGB
            target.Render(drawingVisual);

            return target;
        }
        /// <summary>
        /// Restores the mosaic input text from the last commit snapshot, setting the item's
        /// bRaiseEvent flag before the text is written.
        /// </summary>
        public void ReturntoPrevMosaicopt()
        {
            if (this.mainui == null)
                return;

            if (this.LastSavingImageData == null)
                return;

            this.mainui.ModifyView.partialMosaicItem.bRaiseEvent = true;
            this.mainui.ModifyView.partialMosaicItem.ValueInputText.Text = Convert.ToString(this.LastSavingImageData.mosaicval);
        }
        /// <summary>
        /// Goes through the ImageAngleValue property, so the canvas rotation and navigator are
        /// updated, then shows the angle in the rotate item's text box.
        /// </summary>
        public void ReturntoPrevRotateopt()
        {
            if (this.mainui == null)
                return;

            if (this.LastSavingImageData == null)
                return;

            ImageAngleValue = this.LastSavingImageData.angle;

            this.mainui.ModifyView.RotateItem.SetRotateAngleText(LastSavingImageData.angle, true);
        }
        /// <summary>
        /// Rebuilds the preview from OpenImageData at its own pixel size, replacing whatever
        /// SetNewResizeImage put there. An applied frame is cleared and loaded again for that size,
        /// and the zoom returns to the fit scale clamped to 1.
        /// </summary>
        public void ReturntoPrevResizeopt()
        {
            if (this.mainui == null)
                return;

            if (this.OpenImageData == null)
                return;

            BitmapSource newBit = CommonMethods.BitmapToBitmapSource(this.OpenImageData);
            this.mainui.previewImage.Width = this.OpenImageData.Width;
            this.mainui.previewImage.Height = this.OpenImageData.Height;

            this.mainui.previewImage.Source = newBit;
            RefreshNavigatorImageSource();

            if (this.mainui.detailCanvas.FrameInfo.framenumber != -1)
            {
                this.mainui.detailCanvas.UpdateLayout();
                this.mainui.framecanvas.GraphicsList.Clear();
                this.mainui.framecanvas.Visibility = System.Windows.Visibility.Collapsed;

                this.mainui.ModifyView.FrameItem.LoadFrame(this.mainui.detailCanvas.FrameInfo.framenumber);

            }

            imageScaleValue = GetScaleFittoView();

            if (imageScaleValue > 1)
                ImageScaleValue = 1;
            else
                ImageScaleValue = imageScaleValue;

            this.mainui.detailFunctionView.ZoomSlider.Value = imageScaleValue;
        }

        /// <summary>
        /// Replaces OpenImageData with a resized copy made by the CommonMethods overload that takes
        /// the editor shell, then refreshes the preview, the navigator and any frame. The fit
        /// scale, clamped to 1, is written only to the field and the slider, so SetImageScale is
        /// not run from here.
        /// </summary>
        public void MakeNewResizingImage(double wid, double height)
        {
            if (this.mainui == null)
                return;

            Bitmap saveImage = CommonMethods.MakeCopyBitmap(this.OpenImageData);

            if (this.OpenImageData != null)
            {
                this.OpenImageData.Dispose();
                this.OpenImageData = null;
            }

            this.OpenImageData = CommonMethods.MakeCopyBitmap(this.mainui, saveImage, (int)wid, (int)height); 

            saveImage.Dispose();

            BitmapSource bitSource = CommonMethods.BitmapToBitmapSource(this.OpenImageData);
            this.mainui.previewImage.Source = bitSource;
            this.mainui.previewImage.Width = this.OpenImageData.Width;
            this.mainui.previewImage.Height = this.OpenImageData.Height;

            this.mainui.detailCanvas.UpdateLayout();
            RefreshNavigatorImageSource();

            if (this.mainui.detailCanvas.FrameInfo.framenumber != -1)
            {
                this.mainui.detailCanvas.UpdateLayout();
                this.mainui.framecanvas.GraphicsList.Clear();
                this.mainui.framecanvas.Visibility = System.Windows.Visibility.Collapsed;

                this.mainui.ModifyView.FrameItem.LoadFrame(this.mainui.detailCanvas.FrameInfo.framenumber);

            }

            imageScaleValue = GetScaleFittoView();

            if (imageScaleValue > 1)
                imageScaleValue = 1;

            this.mainui.detailFunctionView.ZoomSlider.Value = imageScaleValue;
            this.mainui.detailCanvas.SetFirstTextPos();
        }
        /// <summary>
        /// Scrolling is possible when the content is larger than the viewport in either direction.
        /// Without an editor shell it reports false.
        /// </summary>
        private bool IsEnableScrolling()
        {
            if (this.mainui == null)
                return false;

            return (this.mainui.ImageScrollView.ExtentWidth > this.mainui.ImageScrollView.ViewportWidth ||
                                           this.mainui.ImageScrollView.ExtentHeight > this.mainui.ImageScrollView.ViewportHeight);
        }
        /// <summary>
        /// Has the shape of the GDI+ thumbnail-abort callback and always answers false.
        /// </summary>
        public bool ThumbnailCallback()
        {
            return false;
        }

        /// <summary>
        /// Shrinks bitmap to fit wid×height, keeping its aspect ratio, and returns a new bitmap
        /// that the caller must dispose. Landscape or square images fit the width first: 1000×500
        /// into 80×60 gives 80×40. Portrait images fit the height: 300×400 into 80×60 gives 45×60.
        /// A zero-sized source, or a result that rounds to 0, still yields at least 1×1.
        /// </summary>
        private Bitmap MakeOriginalthumbNail(Bitmap bitmap, double wid, double height)
        {
   
            double origwid = bitmap.Width;
            double origheight = bitmap.Height;

            double newwid = 0.0;
            double newheight = 0.0;

            if (origwid > 0 && origheight > 0)
            {
                if (origwid >= origheight)
                {
                    newwid = wid;
                    newheight = newwid * origheight / origwid;
                    if (newheight == 0)
                        newheight = 1;

                    // When the fitted width makes the result too tall, the height formula divides
                    // by the source width. Example: 400×300 into 200×50 first gives 200×150, then
                    // 300 × 50 / 400 = 37.5 high and 50 wide, truncated to 50×37.
                    if (newheight > height)
                    {
                        newheight = (origheight * height) / origwid;
                        if (newheight >= height)
                            newheight = height;

                        newwid = (newheight * origwid) / origheight;
                        if (newwid == 0)
                            newwid = 1;
                    }
                }
                else
                {
                    newheight = (origheight * height) / origwid;
                    if (newheight >= height)
                        newheight = height;

                    newwid = (newheight * origwid) / origheight;
                    if (newwid == 0)
                        newwid = 1;
                }
            }

            int finalwid = Math.Max((int)newwid, 1);
            int finalheight = Math.Max((int)newheight, 1);

            // new Bitmap(w, h) creates a 32-bit ARGB bitmap, and the source is scaled into it in
            // one DrawImage call.
            Bitmap picEditBit = new Bitmap(finalwid, finalheight);
            Graphics picEditGraphics = Graphics.FromImage(picEditBit);
            picEditGraphics.DrawImage(bitmap, new Rectangle(0, 0, finalwid, finalheight), new Rectangle(0, 0, (int)origwid, (int)origheight), GraphicsUnit.Pixel);
            picEditGraphics.Dispose();
            picEditGraphics = null;
            return picEditBit;

        }

        /// <summary>
        /// Rebuilds all thumbnail strips from the current image, rotated by the whole-degree angle
        /// on a black background like the navigator. prevEffectName is blanked around the call so
        /// that SetNewPreviewThumbs rebuilds every strip, then restored so the effect sequence in
        /// progress is unaffected.
        /// </summary>
        public void SetNewePreviewThumbsAfterImaging()
        {
            Bitmap picEditBit = MakeOriginalthumbNail(OpenImageData, DEFAULTTHUMBWID, DEFAULTTHUMBHEIGHT);
            double origwid = picEditBit.Width;
            double origheight = picEditBit.Height;
            int angle = (int)imageAngleValue;

            if (angle != 0)
            {
                double radians = Math.PI / 180 * (360 - angle);
                double newwid = origwid * Math.Abs(Math.Cos(radians)) + origheight * Math.Abs(Math.Sin(radians));
                double newheight = origheight * Math.Abs(Math.Cos(radians)) + origwid * Math.Abs(Math.Sin(radians));

                origwid = newwid;
                origheight = newheight;
            }

            Bitmap newimage = new Bitmap((int)origwid, (int)origheight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            Graphics graph = Graphics.FromImage(newimage);
            SolidBrush whiteBrush = new SolidBrush(System.Drawing.Color.Black);

            graph.FillRectangle(whiteBrush, new Rectangle(0, 0, (int)origwid, (int)origheight));

            float x = (float)origwid / 2;
            float y = (float)origheight / 2;

            graph.TranslateTransform(x, y);
            graph.RotateTransform((float)angle);
            graph.TranslateTransform(-x, -y);

            int xpos = ((int)origwid - picEditBit.Width) / 2;
            int ypos = ((int)origheight - picEditBit.Height) / 2;

            graph.DrawImage(picEditBit, new Rectangle(xpos, ypos, picEditBit.Width, picEditBit.Height));

            graph.Dispose();
            string tempName = prevEffectName;
            prevEffectName = "";
            SetNewPreviewThumbs(newimage);
            prevEffectName = tempName;

            picEditBit.Dispose();
            newimage.Dispose();
        }

        /// <summary>
        /// Rebuilds each thumbnail strip except the one whose key equals prevEffectName, so the
        /// strip of the effect being edited keeps its previews.
        /// </summary>
        private void SetNewPreviewThumbs(Bitmap originBit)
        {
            if (this.mainui == null)
                return;

            if (prevEffectName != Res.IEW_BRIGHT)
            {
                this.mainui.ColorAdustView.RemoveAllThumbs(Res.IEW_BRIGHT);
                Bitmap[] previewThumbs2 = MakeExposureThumbNail(originBit);
                this.mainui.ColorAdustView.SetThumbNailList(Res.IEW_BRIGHT, previewThumbs2);
            }

            if (prevEffectName != Res.IEW_CONTRAST)
            {
                this.mainui.ColorAdustView.RemoveAllThumbs(Res.IEW_CONTRAST);
                Bitmap[] previewThumbs2 = MakeContrastThumbNail(originBit);
                this.mainui.ColorAdustView.SetThumbNailList(Res.IEW_CONTRAST, previewThumbs2);
            }

            if (prevEffectName != Res.IEW_HUE)
            {
                this.mainui.ColorAdustView.RemoveAllThumbs(Res.IEW_HUE);
                Bitmap[] previewThumbs2 = MakeHueThumbNail(originBit);
                this.mainui.ColorAdustView.SetThumbNailList(Res.IEW_HUE, previewThumbs2);
            }

            if (prevEffectName != Res.IEW_SATURATION)
            {
                this.mainui.ColorAdustView.RemoveAllThumbs(Res.IEW_SATURATION);
                Bitmap[] previewThumbs2 = MakeSaturationThumbNail(originBit);
                this.mainui.ColorAdustView.SetThumbNailList(Res.IEW_SATURATION, previewThumbs2);
            }

            if (prevEffectName != Res.IEW_COLORTEMPERATURE)
            {
                this.mainui.ColorAdustView.RemoveAllThumbs(Res.IEW_COLORTEMPERATURE);
                Bitmap[] previewThumbs2 = MakeTemperatureThumbNail(originBit);
                this.mainui.ColorAdustView.SetThumbNailList(Res.IEW_COLORTEMPERATURE, previewThumbs2);
            }

            ///////////////////////////////////////////////////////////////////

            if (prevEffectName != Res.IEW_EFFECT_SOFTFILTER)
            {
                this.mainui.FilterView.RemoveAllThumbs(Res.IEW_EFFECT_SOFTFILTER);
                Bitmap[] previewThumbs2 = MakeSoftFilterThumbNail(originBit);
                this.mainui.FilterView.SetThumbNailList(Res.IEW_EFFECT_SOFTFILTER, previewThumbs2);
            }

            if (prevEffectName != Res.IEW_BLUR)
            {
                this.mainui.FilterView.RemoveAllThumbs(Res.IEW_BLUR);
                Bitmap[] previewThumbs2 = MakeBlurThumbNail(originBit);
                this.mainui.FilterView.SetThumbNailList(Res.IEW_BLUR, previewThumbs2);
            }

            if (prevEffectName != Res.IEW_GRAPHIC_PEN)
            {
                this.mainui.FilterView.RemoveAllThumbs(Res.IEW_GRAPHIC_PEN);
                Bitmap[] previewThumbs2 = MakeGraphicpenThumbNail(originBit);
                this.mainui.FilterView.SetThumbNailList(Res.IEW_GRAPHIC_PEN, previewThumbs2);
            }

            if (prevEffectName != Res.IEW_EFFECT_OILPAINT)
            {
                this.mainui.FilterView.RemoveAllThumbs(Res.IEW_EFFECT_OILPAINT);
                Bitmap[] previewThumbs2 = MakePaintThumbNail(originBit);
                this.mainui.FilterView.SetThumbNailList(Res.IEW_EFFECT_OILPAINT, previewThumbs2);
            }

            if (prevEffectName != Res.IEW_EFFECT_FILM)
            {
                this.mainui.FilterView.RemoveAllThumbs(Res.IEW_EFFECT_FILM);
                Bitmap[] previewThumbs2 = MakeNoiseThumbNail(originBit);
                this.mainui.FilterView.SetThumbNailList(Res.IEW_EFFECT_FILM, previewThumbs2);
            }
        }

        /// <summary>
        /// Each preview builder returns eleven new bitmaps, which are handed to a thumbnail view
        /// and not disposed here. Here slot i gets brightness level i, except slot 5, which keeps
        /// the unfiltered copy as the middle reference.
        /// </summary>
        private Bitmap[] MakeExposureThumbNail(Bitmap originthumbImage)
        {
            int[] e = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            Bitmap[] previewThumb = new Bitmap[11];
            for (int i = 0; i < previewThumb.Length; i++)
            {
                previewThumb[i] = CommonMethods.MakeCopyBitmap(originthumbImage);
                if (i != 5)
                {
                    BitmapFilter.Brightness(previewThumb[i], (e[i]));
                }
            }

            return previewThumb;
        }

        /// <summary>
        /// Contrast previews: slot i gets level i, and slot 5 is left unfiltered.
        /// </summary>
        private Bitmap[] MakeContrastThumbNail(Bitmap originthumbImage)
        {
            int[] e = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            Bitmap[] previewThumb = new Bitmap[11];
            for (int i = 0; i < previewThumb.Length; i++)
            {
                previewThumb[i] = CommonMethods.MakeCopyBitmap(originthumbImage);
                if (i != 5)
                {
                    BitmapFilter.Contrast(previewThumb[i], (e[i]));
                }
            }

            return previewThumb;
        }

        /// <summary>
        /// Hue previews: slot i gets level i, and slot 5 is left unfiltered.
        /// </summary>
        private Bitmap[] MakeHueThumbNail(Bitmap originthumbImage)
        {
            int[] e = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            Bitmap[] previewThumb = new Bitmap[11];
            for (int i = 0; i < previewThumb.Length; i++)
            {
                previewThumb[i] = CommonMethods.MakeCopyBitmap(originthumbImage);
                if (i != 5)
                {
                    BitmapFilter.Hue(previewThumb[i], (e[i]));
                }
            }

            return previewThumb;
        }

        /// <summary>
        /// Saturation previews: slot i gets level i, and slot 5 is left unfiltered.
        /// </summary>
        private Bitmap[] MakeSaturationThumbNail(Bitmap originthumbImage)
        {
            int[] e = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            Bitmap[] previewThumb = new Bitmap[11];
            for (int i = 0; i < previewThumb.Length; i++)
            {
                previewThumb[i] = CommonMethods.MakeCopyBitmap(originthumbImage);
                if (i != 5)
                {
                    BitmapFilter.Saturation(previewThumb[i], (e[i]));
                }
            }

            return previewThumb;
        }

        private Bitmap[] MakeTemperatureThumbNail(Bitmap originthumbImage)
        {
            Bitmap[] previewThumb = new Bitmap[11];
            for (int i = 0; i < previewThumb.Length; i++)
            {
                previewThumb[i] = CommonMethods.MakeCopyBitmap(originthumbImage);
            }

            return previewThumb;
        }

        /// <summary>
        /// Soft-filter previews: slot 0 is unfiltered and slot i uses strength i × 0.03, up to 0.3
        /// in slot 10. The filter writes into a separate bitmap, which is copied into the slot
        /// before both temporary bitmaps are disposed.
        /// </summary>
        private Bitmap[] MakeSoftFilterThumbNail(Bitmap originthumbImage)
        {
            Bitmap[] previewThumb = new Bitmap[11];
            for (int i = 0; i < previewThumb.Length; i++)
            {
                previewThumb[i] = CommonMethods.MakeCopyBitmap(originthumbImage);
                if (i != 0)
                {
                    Bitmap tempBitmap = new Bitmap(originthumbImage.Width, originthumbImage.Height);
                    BitmapFilter.SoftFilter(previewThumb[i], tempBitmap, (float)(i * 0.03));
                    previewThumb[i].Dispose();
                    previewThumb[i] = CommonMethods.MakeCopyBitmap(tempBitmap);
                    tempBitmap.Dispose();
                }
            }

            return previewThumb;
        }

        /// <summary>
        /// Blur-to-sharpen previews. Slots 0 to 4 blur with radius (4 − i) × 2, that is 8, 6, 4, 2
        /// and 0; slot 5 is unfiltered; slots 6 to 10 sharpen with level i. Each slot is passed by
        /// ref, so ImgUtils may replace the bitmap in it.
        /// </summary>
        private Bitmap[] MakeBlurThumbNail(Bitmap originthumbImage)
        {
            int[] e = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            Bitmap[] previewThumb = new Bitmap[11];
            for (int i = 0; i < previewThumb.Length; i++)
            {
                previewThumb[i] = CommonMethods.MakeCopyBitmap(originthumbImage);
                if (i != 5)
                {
                    if (i <= 4)
                    {
                        int quotient = i - 4;
                        quotient = Math.Abs(quotient);
                        quotient *= 2;
                        ImgUtils.GaussianBlur(ref previewThumb[i], quotient);
                    }
                    else if (i >= 6)
                        ImgUtils.Sharpen(ref previewThumb[i], e[i]);
                }
            }

            return previewThumb;
        }

        private Bitmap[] MakeColorAccentThumbNail(Bitmap originthumbImage)
        {
            Bitmap[] previewThumb = new Bitmap[11];
            for (int i = 0; i < previewThumb.Length; i++)
            {
                previewThumb[i] = CommonMethods.MakeCopyBitmap(originthumbImage);
            }

            return previewThumb;
        }

        /// <summary>
        /// Noise previews: slot i gets level i, and slot 5 is left unfiltered.
        /// </summary>
        private Bitmap[] MakeNoiseThumbNail(Bitmap originthumbImage)
        {
            int[] e = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            Bitmap[] previewThumb = new Bitmap[11];
            for (int i = 0; i < previewThumb.Length; i++)
            {
                previewThumb[i] = CommonMethods.MakeCopyBitmap(originthumbImage);
                if (i != 5)
                {
                    BitmapFilter.AddNoise(previewThumb[i], (e[i]));
                }
            }
           
            return previewThumb;
        }

        /// <summary>
        /// Graphic-pen previews: slot 0 is unfiltered, and slots 1 to 10 get level i.
        /// </summary>
        private Bitmap[] MakeGraphicpenThumbNail(Bitmap originthumbImage)
        {
            int[] e = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            Bitmap[] previewThumb = new Bitmap[11];
            for (int i = 0; i < previewThumb.Length; i++)
            {
                previewThumb[i] = CommonMethods.MakeCopyBitmap(originthumbImage);
                if (i != 0)
                {
                    BitmapFilter.SetGraphic(previewThumb[i],(e[i]));
                }
            }

            return previewThumb;
        }

        private Bitmap[] MakeDuoToneThumbNail(Bitmap originthumbImage)
        {
            Bitmap[] previewThumb = new Bitmap[11];
            for (int i = 0; i < previewThumb.Length; i++)
            {
                previewThumb[i] = CommonMethods.MakeCopyBitmap(originthumbImage);
            }

            return previewThumb;
        }

        /// <summary>
        /// Oil-paint previews: slot 5 is unfiltered, and the others get level i, passed by ref like
        /// the blur previews.
        /// </summary>
        private Bitmap[] MakePaintThumbNail(Bitmap originthumbImage)
        {
            int[] e = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            Bitmap[] previewThumb = new Bitmap[11];
            for (int i = 0; i < previewThumb.Length; i++)
            {
                previewThumb[i] = CommonMethods.MakeCopyBitmap(originthumbImage);

                if (i != 5)
                {
                    ImgUtils.OilPaint(ref previewThumb[i], e[i]);
                }
            }

            return previewThumb;
        }

        /// <summary>
        /// Creates an undo entry and its menu item. With bRemoveStack, the redo stack and menu are
        /// cleared and the entry is built from LastSavingImageData, the state before the edit being
        /// committed. Without it, the live state is captured, as redoMenu_Click needs before it
        /// replays entries. In both cases the frame canvas graphics are appended and the entry is
        /// pushed onto the history manager.
        /// </summary>
        public void AddUndo(bool bRemoveStack)
        {
            if (this.mainui == null)
                return;

            historyItem hItem = new historyItem();
            if (bRemoveStack)
            {
                this.mainui.historyManage.RemoveAllRedoStack(this.mainui);
                foreach (System.Windows.Controls.MenuItem mItem in this.mainui.topButtonBar.redoContextMenu.Items)
                {
                    mItem.Click -= this.redoMenu_Click;
                }
                
                this.mainui.topButtonBar.redoContextMenu.Items.Clear();

                hItem.historyString = lastundoString;
                System.Windows.Controls.MenuItem titleBar = new System.Windows.Controls.MenuItem();
                titleBar.Header = lastundoString;
                // New entries are inserted at the top, so a menu item's index equals the number of
                // entries above it. undoMenu_Click uses that index as its step count.
                this.mainui.topButtonBar.undoContextMenu.Items.Insert(0, titleBar);
                titleBar.Click += undoMenu_Click;

                if (LastSavingImageData.image != null)
                    hItem.image = CommonMethods.MakeCopyBitmap(LastSavingImageData.image);

                hItem.angle = LastSavingImageData.angle;
                hItem.scale = LastSavingImageData.scale;
                hItem.bxflip = LastSavingImageData.bxflip;
                hItem.byflip = LastSavingImageData.byflip;

                hItem.exposureval = LastSavingImageData.exposureval;
                hItem.brightval = LastSavingImageData.brightval;
                hItem.contrastval = LastSavingImageData.contrastval;
                hItem.hueval = LastSavingImageData.hueval;
                hItem.saturationval = LastSavingImageData.saturationval;
                hItem.temperatureval = LastSavingImageData.temperatureval;

                hItem.softfilterval = LastSavingImageData.softfilterval;
                hItem.sharpenval = LastSavingImageData.sharpenval;
                hItem.coloraccentval = LastSavingImageData.coloraccentval;
                hItem.noiseval = LastSavingImageData.noiseval;
                hItem.graphicpenval = LastSavingImageData.graphicpenval;
                hItem.bgray = LastSavingImageData.bgray;
                hItem.duotoneval = LastSavingImageData.duotoneval;
                hItem.paintval = LastSavingImageData.paintval;            
                hItem.frameNumber = LastSavingImageData.frameNumber;

                foreach (EffectGraphic.ObjectBase item in LastSavingImageData.graphicsList)
                {
                    hItem.graphicsList.Add(item);
                }

                hItem.richtextPosRect = LastSavingImageData.richtextPosRect;

                if (hItem.ms == null)
                    hItem.ms = new MemoryStream();
                else
                {
                    hItem.ms.Close();
                    hItem.ms.Dispose();
                    hItem.ms = null;

                    hItem.ms = new MemoryStream();
                }
                
                // The snapshot's rich-text XAML is written in full into the entry's own stream, so
                // the entry no longer depends on the snapshot's stream.
                if (LastSavingImageData.ms != null)
                    LastSavingImageData.ms.WriteTo(hItem.ms);

                // Frame graphics come from the live frame canvas, not from the snapshot.
                foreach (GraphicsBase graphics in this.mainui.framecanvas.GraphicsList)
                {
                    ObjectBase newGraphic = graphics.CreateSerializedObject();
                    if (newGraphic != null)
                        hItem.graphicsList.Add(newGraphic);
                }
            }
            else // add new undo point
            {
                hItem.historyString = lastundoString;
                System.Windows.Controls.MenuItem titleBar = new System.Windows.Controls.MenuItem();
                titleBar.Header = lastundoString;
                this.mainui.topButtonBar.undoContextMenu.Items.Insert(0, titleBar);
                titleBar.Click += undoMenu_Click;

                if (this.OpenImageData != null)
                    hItem.image = CommonMethods.MakeCopyBitmap(this.OpenImageData);

                hItem.angle = this.imageAngleValue;
                hItem.scale = this.imageScaleValue;
                hItem.bxflip = this.bxflip;
                hItem.byflip = this.byflip;

                hItem.brightval = this.brightval;
                hItem.contrastval = this.contrastval;
                hItem.hueval = this.hueval;
                hItem.saturationval = this.saturationval;
                hItem.temperatureval = this.temperatureval;

                hItem.softfilterval = this.softfilterval;
                hItem.sharpenval = this.sharpenval;
                hItem.coloraccentval = this.coloraccentval;
                hItem.noiseval = this.noiseval;
                hItem.graphicpenval = this.graphicpenval;
                hItem.bgray = this.bgray;
                hItem.duotoneval = this.duotoneval;
                hItem.paintval = this.paintval;
                hItem.frameNumber = this.mainui.detailCanvas.FrameInfo.framenumber;

                foreach (EffectGraphic.GraphicsBase graphics in this.mainui.detailCanvas.GraphicsList)
                {
                    EffectGraphic.ObjectBase temp = graphics.CreateSerializedObject();
                    if (temp != null)
                        hItem.graphicsList.Add(temp);
                }

                // The rich-text container position and the full document saved as XAML are stored
                // with the entry.
                hItem.richtextPosRect = this.mainui.detailCanvas.PrevRichTextContainerRect;
                TextRange range = new TextRange(this.mainui.detailCanvas.richTextBox.Document.ContentStart, this.mainui.detailCanvas.richTextBox.Document.ContentEnd);

                if (hItem.ms == null)
                    hItem.ms = new MemoryStream();
                else
                {
                    hItem.ms.Close();
                    hItem.ms.Dispose();
                    hItem.ms = null;

                    hItem.ms = new MemoryStream();
                }

                range.Save(hItem.ms, DataFormats.Xaml);

                foreach (EffectGraphic.GraphicsBase graphics in this.mainui.framecanvas.GraphicsList)
                {
                    EffectGraphic.ObjectBase temp1 = graphics.CreateSerializedObject();
                    if (temp1 != null)
                        hItem.graphicsList.Add(temp1);
                }
            }

            this.mainui.historyManage.AddUndo(hItem, this.mainui);
        }

        /// <summary>
        /// Replays redo entries up to the clicked one. The current state is first pushed as an undo
        /// entry. The clicked item's index gives the number of entries above it; each is moved to
        /// the undo side along with its menu item. The next entry is then applied by Redo here and
        /// in the detail canvas. Example: clicking the third item (index 2) moves two entries
        /// across and applies the third.
        /// </summary>
        public void redoMenu_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            AddUndo(false);
            System.Windows.Controls.MenuItem mitem = sender as System.Windows.Controls.MenuItem;
            int count = this.mainui.topButtonBar.redoContextMenu.Items.IndexOf(mitem);

            historyItem hitem = null;
            for (int i = 0; i < count; i++)
            {
                hitem = this.mainui.historyManage.Redo(this.mainui);
                AddUndo(hitem);
                this.mainui.topButtonBar.redoContextMenu.Items.RemoveAt(0);
            }

            hitem = this.mainui.historyManage.Redo(this.mainui);
            if (hitem != null)
            {
                Redo(hitem);
                this.mainui.detailCanvas.Redo(hitem);
            }
        }

        /// <summary>
        /// Mirror of redoMenu_Click. The live state becomes a redo entry, the entries above the
        /// clicked undo item move to the redo side, and the clicked one is applied through Undo.
        /// AddRedo inserts into the redo menu, so the clicked item's undo index has not changed
        /// when it is read.
        /// </summary>
        public void undoMenu_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            AddRedo();

            System.Windows.Controls.MenuItem mitem = sender as System.Windows.Controls.MenuItem;
            int count = this.mainui.topButtonBar.undoContextMenu.Items.IndexOf(mitem);

            historyItem hitem = null;
            for (int i = 0; i < count; i++)
            {
                hitem = this.mainui.historyManage.Undo(this.mainui);
                AddRedo(hitem);
                this.mainui.topButtonBar.undoContextMenu.Items.RemoveAt(0);
            }

            hitem = this.mainui.historyManage.Undo(this.mainui);
            if (hitem != null)
            {
                Undo(hitem);
                this.mainui.detailCanvas.Undo(hitem);
            }
        }
        /// <summary>
        /// Copies a popped undo entry into a new redo entry with its own bitmap copy and text
        /// stream, inserts its menu item at the top of the redo menu and pushes it. The bitmap is
        /// copied only while an image is open. The graphics list items are added as they are,
        /// without serialising them again.
        /// </summary>
        public void AddRedo(historyItem hitem)
        {
            if (this.mainui == null)
                return;

            historyItem hItem = new historyItem();
            hItem.historyString = hitem.historyString;
            System.Windows.Controls.MenuItem titleBar = new System.Windows.Controls.MenuItem();
            titleBar.Header = hitem.historyString;
            this.mainui.topButtonBar.redoContextMenu.Items.Insert(0, titleBar);
            titleBar.Click += redoMenu_Click;

            if (this.OpenImageData != null)
                hItem.image = CommonMethods.MakeCopyBitmap(hitem.image);

            hItem.angle = hitem.angle;
            hItem.scale = hitem.scale;
            hItem.bxflip = hitem.bxflip;
            hItem.byflip = hitem.byflip;

            hItem.exposureval = hitem.exposureval;
            hItem.brightval = hitem.brightval;
            hItem.contrastval = hitem.contrastval;
            hItem.hueval = hitem.hueval;
            hItem.saturationval = hitem.saturationval;
            hItem.temperatureval = hitem.temperatureval;

            hItem.softfilterval = hitem.softfilterval;
            hItem.sharpenval = hitem.sharpenval;
            hItem.coloraccentval = hitem.coloraccentval;
            hItem.noiseval = hitem.noiseval;
            hItem.graphicpenval = hitem.graphicpenval;
            hItem.bgray = hitem.bgray;
            hItem.duotoneval = hitem.duotoneval;
            hItem.paintval = hitem.paintval;
            hItem.frameNumber = hitem.frameNumber;

            foreach (EffectGraphic.ObjectBase graphics in hitem.graphicsList)
            {
                hItem.graphicsList.Add(graphics);
            }

            hItem.richtextPosRect = hitem.richtextPosRect;

            if (hItem.ms == null)
                hItem.ms = new MemoryStream();
            else
            {
                hItem.ms.Close();
                hItem.ms.Dispose();
                hItem.ms = null;

                hItem.ms = new MemoryStream();
            }

            if (hitem.ms != null)
                hitem.ms.WriteTo(hItem.ms);

            this.mainui.historyManage.AddRedo(hItem, this.mainui);

        }
        /// <summary>
        /// Same copy in the other direction, used by redoMenu_Click for the entries it passes over.
        /// </summary>
        public void AddUndo(historyItem hitem)
        {
            if (this.mainui == null)
                return;

            historyItem hItem = new historyItem();
            hItem.historyString = hitem.historyString;
            System.Windows.Controls.MenuItem titleBar = new System.Windows.Controls.MenuItem();
            titleBar.Header = hitem.historyString;
            this.mainui.topButtonBar.undoContextMenu.Items.Insert(0, titleBar);
            titleBar.Click += undoMenu_Click;

            if (this.OpenImageData != null)
                hItem.image = CommonMethods.MakeCopyBitmap(hitem.image);

            hItem.angle = hitem.angle;
            hItem.scale = hitem.scale;
            hItem.bxflip = hitem.bxflip;
            hItem.byflip = hitem.byflip;

            hItem.exposureval = hitem.exposureval;
            hItem.brightval = hitem.brightval;
            hItem.contrastval = hitem.contrastval;
            hItem.hueval = hitem.hueval;
            hItem.saturationval = hitem.saturationval;
            hItem.temperatureval = hitem.temperatureval;

            hItem.softfilterval = hitem.softfilterval;
            hItem.sharpenval = hitem.sharpenval;
            hItem.coloraccentval = hitem.coloraccentval;
            hItem.noiseval = hitem.noiseval;
            hItem.graphicpenval = hitem.graphicpenval;
            hItem.bgray = hitem.bgray;
            hItem.duotoneval = hitem.duotoneval;
            hItem.paintval = hitem.paintval;
            hItem.frameNumber = hitem.frameNumber;

            foreach (EffectGraphic.ObjectBase graphics in hitem.graphicsList)
            {
                hItem.graphicsList.Add(graphics);
            }

            hItem.richtextPosRect = hitem.richtextPosRect;

            if (hItem.ms == null)
                hItem.ms = new MemoryStream();
            else
            {
                hItem.ms.Close();
                hItem.ms.Dispose();
                hItem.ms = null;

                hItem.ms = new MemoryStream();
            }

            if (hitem.ms != null)
                hitem.ms.WriteTo(hItem.ms);

            this.mainui.historyManage.AddUndo(hItem, this.mainui);
        }
        /// <summary>
        /// Captures the live state as a redo entry, as AddUndo(false) does for undo, including the
        /// exposure value and the rich text saved as XAML.
        /// </summary>
        public void AddRedo()
        {
            if (this.mainui == null)
                return;

            historyItem hItem = new historyItem();
            hItem.historyString = lastundoString;
            System.Windows.Controls.MenuItem titleBar = new System.Windows.Controls.MenuItem();
            titleBar.Header = lastundoString;
            this.mainui.topButtonBar.redoContextMenu.Items.Insert(0, titleBar);
            titleBar.Click += redoMenu_Click;

            if (this.OpenImageData != null)
                hItem.image = CommonMethods.MakeCopyBitmap(this.OpenImageData);

            hItem.angle = this.imageAngleValue;
            hItem.scale = this.imageScaleValue;
            hItem.bxflip = this.bxflip;
            hItem.byflip = this.byflip;

            hItem.exposureval = this.exposureval;
            hItem.brightval = this.brightval;
            hItem.contrastval = this.contrastval;
            hItem.hueval = this.hueval;
            hItem.saturationval = this.saturationval;
            hItem.temperatureval = this.temperatureval;

            hItem.softfilterval = this.softfilterval;
            hItem.sharpenval = this.sharpenval;
            hItem.coloraccentval = this.coloraccentval;
            hItem.noiseval = this.noiseval;
            hItem.graphicpenval = this.graphicpenval;
            hItem.bgray = this.bgray;
            hItem.duotoneval = this.duotoneval;
            hItem.paintval = this.paintval;
            hItem.frameNumber = this.mainui.detailCanvas.FrameInfo.framenumber;

            foreach (EffectGraphic.GraphicsBase graphics in this.mainui.detailCanvas.GraphicsList)
            {
                EffectGraphic.ObjectBase temp = graphics.CreateSerializedObject();
                if (temp != null)
                    hItem.graphicsList.Add(temp);
            }

            hItem.richtextPosRect = this.mainui.detailCanvas.PrevRichTextContainerRect;

            foreach (EffectGraphic.GraphicsBase graphics in this.mainui.framecanvas.GraphicsList)
            {
                EffectGraphic.ObjectBase temp1 = graphics.CreateSerializedObject();
                if (temp1 != null)
                    hItem.graphicsList.Add(temp1);
            }

            TextRange range = new TextRange(
                    this.mainui.detailCanvas.richTextBox.Document.ContentStart,
                    this.mainui.detailCanvas.richTextBox.Document.ContentEnd);

            if (hItem.ms == null)
                hItem.ms = new MemoryStream();
            else
            {
                hItem.ms.Close();
                hItem.ms.Dispose();
                hItem.ms = null;

                hItem.ms = new MemoryStream();
            }
            range.Save(hItem.ms, DataFormats.Xaml);
            this.mainui.historyManage.AddRedo(hItem, this.mainui);
        }

        /// <summary>
        /// Restores a history entry. The top undo menu item is removed along with its handler. The
        /// image is restored from a copy, so the entry keeps its own bitmap; when the entry has no
        /// image, the preview is cleared and the buttons and side views reset. The frame is
        /// reloaded or deleted, every slider is set back and the thumbnail strips are rebuilt.
        /// </summary>
        public void Undo(historyItem item)
        {
            if (this.mainui == null)
                return;

            if (this.mainui.topButtonBar.undoContextMenu.Items.Count > 0)
            {
                System.Windows.Controls.MenuItem mitem = this.mainui.topButtonBar.undoContextMenu.Items[0] as System.Windows.Controls.MenuItem;
                if (mitem != null)
                {
                    mitem.Click -= this.undoMenu_Click;
                }
                this.mainui.topButtonBar.undoContextMenu.Items.RemoveAt(0);
            }


            if (item.image != null)
            {
                if (this.OpenImageData != null)
                {
                    this.OpenImageData.Dispose();
                    this.OpenImageData = null;
                }

                this.OpenImageData = CommonMethods.MakeCopyBitmap(item.image);
                this.mainui.previewImage.Width = this.OpenImageData.Width;
                this.mainui.previewImage.Height = this.OpenImageData.Height;

                this.mainui.previewImage.Source = CommonMethods.BitmapToBitmapSource(item.image);
                this.mainui.EnableButtons();
            }
            else
            {

                if (this.OpenImageData != null)
                {
                    this.OpenImageData.Dispose();
                    this.OpenImageData = null;
                }

                this.mainui.previewImage.Source = null;
                this.mainui.InitializeButtons();

                this.mainui.detailFunctionView.Visibility = System.Windows.Visibility.Hidden;
                this.mainui.thumbNailView.Visibility = System.Windows.Visibility.Hidden;
            }

            lastundoString = item.historyString;

            {
                this.mainui.detailCanvas.FrameInfo.framenumber = item.frameNumber;

                if (this.mainui.detailCanvas.FrameInfo.framenumber == -1)
                    this.mainui.ModifyView.FrameItem.DeletePrevFrame();
                else
                    this.mainui.ModifyView.FrameItem.LoadFrame(this.mainui.detailCanvas.FrameInfo.framenumber);
            }
            {
                // Flips are restored as fields because the entry's bitmap already contains them;
                // the property setters would mirror it again.
                this.bxflip = item.bxflip;
                this.byflip = item.byflip;
                this.ImageScaleValue = item.scale;
                // Scale is applied before angle. Both setters update the canvas transforms and
                // re-centre the view, and the rotate item's text then shows the restored angle.
                this.ImageAngleValue = item.angle;

                this.mainui.ModifyView.RotateItem.SetRotateAngleText(imageAngleValue, true);

            }

            {
                // for color effect
                this.exposureval = item.exposureval;
                this.mainui.ModifyView.SetEffectItemsValue(Res.IEW_EXPOSURE, exposureval);

                this.brightval = item.brightval;
                this.contrastval = item.contrastval;
                this.hueval = item.hueval;
                this.saturationval = item.saturationval;
                this.temperatureval = item.temperatureval;
                this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_BRIGHT, brightval);
                this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_CONTRAST, contrastval);
                this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_HUE, hueval);
                this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_SATURATION, saturationval);
                this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_COLORTEMPERATURE, temperatureval);

                this.softfilterval = item.softfilterval;
                this.sharpenval = item.sharpenval;
                this.coloraccentval = item.coloraccentval;
                this.noiseval = item.noiseval;
                this.graphicpenval = item.graphicpenval;
                this.bgray = item.bgray;
                this.duotoneval = item.duotoneval;
                this.paintval = item.paintval;
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_SOFTFILTER, softfilterval);
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_SHARPEN, sharpenval);
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_ACCENT, coloraccentval);
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_FILM, noiseval);
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_GRAPHIC_PEN, graphicpenval);
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_DUOTONE, duotoneval);
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_OILPAINT, paintval);
                this.mainui.FilterView.SetGrayItemButtonState(bgray);
            }

            // Runs synchronously on the UI thread, so the thumbnail strips match the restored
            // image when Undo returns.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                Bitmap thumbImage = MakeOriginalthumbNail(this.OpenImageData, DEFAULTTHUMBWID, DEFAULTTHUMBHEIGHT);
                SetNewThumbnailAfterEffect(thumbImage);

                thumbImage.Dispose();
                thumbImage = null;
            }));
        }

        // need to update the thumnails.....
        public void Redo(historyItem item)
        {
            // Mirror of Undo for a redo entry. It drops the top redo menu item, restores the
            // bitmap or clears the view, and restores the frame, the flips by field, the scale and
            // angle by property, every effect value with its control, and finally the thumbnail
            // strips.
            if (this.mainui == null)
                return;

            if (this.mainui.topButtonBar.redoContextMenu.Items.Count > 0)
            {
                System.Windows.Controls.MenuItem mitem = this.mainui.topButtonBar.redoContextMenu.Items[0] as System.Windows.Controls.MenuItem;
                if (mitem != null)
                {
                    mitem.Click -= this.redoMenu_Click;
                }
                this.mainui.topButtonBar.redoContextMenu.Items.RemoveAt(0);
            }

            if (item.image != null)
            {
                if (this.OpenImageData != null)
                {
                    this.OpenImageData.Dispose();
                    this.OpenImageData = null;
                }

                this.OpenImageData = CommonMethods.MakeCopyBitmap(item.image);

                this.mainui.previewImage.Width = this.OpenImageData.Width;
                this.mainui.previewImage.Height = this.OpenImageData.Height;
                this.mainui.previewImage.Source = CommonMethods.BitmapToBitmapSource(item.image);
                this.mainui.EnableButtons();
            }
            else
            {
                if (this.OpenImageData != null)
                {
                    this.OpenImageData.Dispose();
                    this.OpenImageData = null;
                }

                this.mainui.previewImage.Source = null;
                this.mainui.InitializeButtons();

                this.mainui.detailFunctionView.Visibility = System.Windows.Visibility.Hidden;
                this.mainui.thumbNailView.Visibility = System.Windows.Visibility.Hidden;
            }
            lastundoString = item.historyString;

            {
                this.mainui.detailCanvas.FrameInfo.framenumber = item.frameNumber;

                if (this.mainui.detailCanvas.FrameInfo.framenumber == -1)
                    this.mainui.ModifyView.FrameItem.DeletePrevFrame();
                else
                    this.mainui.ModifyView.FrameItem.LoadFrame(this.mainui.detailCanvas.FrameInfo.framenumber);
            }


            {
                this.bxflip = item.bxflip;
                this.byflip = item.byflip;
                this.ImageScaleValue = item.scale;
                this.ImageAngleValue = item.angle;
                
                this.mainui.ModifyView.RotateItem.SetRotateAngleText(imageAngleValue, true);
                
            }

            {
                // for color effect
                this.exposureval = item.exposureval;
                this.mainui.ModifyView.SetEffectItemsValue(Res.IEW_EXPOSURE, exposureval);

                this.brightval = item.brightval;
                this.contrastval = item.contrastval;
                this.hueval = item.hueval;
                this.saturationval = item.saturationval;
                this.temperatureval = item.temperatureval;
                this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_BRIGHT, brightval);
                this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_CONTRAST, contrastval);
                this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_HUE, hueval);
                this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_SATURATION, saturationval);
                this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_COLORTEMPERATURE, temperatureval);

                this.softfilterval = item.softfilterval;
                this.sharpenval = item.sharpenval;
                this.coloraccentval = item.coloraccentval;
                this.noiseval = item.noiseval;
                this.graphicpenval = item.graphicpenval;
                this.bgray = item.bgray;
                this.duotoneval = item.duotoneval;
                this.paintval = item.paintval;
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_SOFTFILTER, softfilterval);
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_SHARPEN, sharpenval);
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_ACCENT, coloraccentval);
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_FILM, noiseval);
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_GRAPHIC_PEN, graphicpenval);
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_DUOTONE, duotoneval);
                this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_OILPAINT, paintval);
                this.mainui.FilterView.SetGrayItemButtonState(bgray);
            }

            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                Bitmap thumbImage = MakeOriginalthumbNail(this.OpenImageData, DEFAULTTHUMBWID, DEFAULTTHUMBHEIGHT);
                SetNewThumbnailAfterEffect(thumbImage);

                thumbImage.Dispose();
                thumbImage = null;
            }));
        }

        public void SetEffectAfterUncheck(string effectname, int lastval)
        {
        }

        /// <summary>
        /// Records the new path after Save As and raises the same name-changed event as an open.
        /// </summary>
        public void SetNewImageNameAfterSaveAs(string filename)
        {
            this.ImageName = filename;

            this.RaiseEvent(new RoutedEventArgs(ImageBase.ImageNameChangedEvent));
        }

        /// <summary>
        /// Mirrors the rich text box to match the flips, with a layout scale of -1 on each flipped
        /// axis and 1 otherwise.
        /// </summary>
        private void SetFlipOptiontoControl()
        {
            if (this.mainui != null)
            {
                System.Windows.Media.ScaleTransform flipTransform = null;

                double xRatio = 0;
                double yRatio = 0;
                if (this.bXFlip)
                {
                    xRatio = -1;
                }
                else if (!this.bXFlip)
                {
                    xRatio = 1;
                }

                if (this.bYFlip)
                {
                    yRatio = -1;
                }
                else if (!this.bYFlip)
                {
                    yRatio = 1;
                }

                flipTransform = new System.Windows.Media.ScaleTransform(xRatio, yRatio);
                this.mainui.detailCanvas.richTextBox.LayoutTransform = flipTransform;
            }
        }

        /// <summary>
        /// Previews a pending resize. For fixed size types the preview source becomes a rendered,
        /// letterboxed image of the target size. For FREE, CAPTURE or no selection, the source
        /// stays as it is and is stretched to fill its box.
        /// </summary>
        public void SetNewResizeImage(int wid, int height)
        {
            if (this.mainui == null)
                return;

            ComboBoxItemData itemData = this.mainui.ModifyView.ResizeItem.SizeValCombo.SelectedItem as ComboBoxItemData;
            if (itemData != null && itemData.itemType != SIZETYPE.FREE && itemData.itemType != SIZETYPE.CAPTURE)
            {
                this.mainui.previewImage.Source = CreateResizedImage(CommonMethods.BitmapToBitmapSource(this.OpenImageData), wid, height);
            }
            else
            {
                this.mainui.previewImage.Stretch = System.Windows.Media.Stretch.Fill;
            }

            itemData = null;
        }

        /// <summary>
        /// Sets only the preview's stretch mode: Uniform keeps the aspect ratio for fixed size
        /// types, and Fill is used for FREE, CAPTURE or no selection.
        /// </summary>
        public void SetNewResizeImageFromSpin()
        {
            if (this.mainui == null)
                return;
            ComboBoxItemData itemData = this.mainui.ModifyView.ResizeItem.SizeValCombo.SelectedItem as ComboBoxItemData;
            if (itemData != null && itemData.itemType != SIZETYPE.FREE && itemData.itemType != SIZETYPE.CAPTURE)
            {
                this.mainui.previewImage.Stretch = Stretch.Uniform;
            }
            else
            {
                this.mainui.previewImage.Stretch = System.Windows.Media.Stretch.Fill;
            }

            itemData = null;
        }

        /// <summary>
        /// Clears the edited flag of every adjustment, modify and filter item. The gray item
        /// instead gets its OK button enabled and its cancel button disabled.
        /// </summary>
        public void InitializeSubMenu()
        {
            this.mainui.ColorAdustView.BrightItem.bEdited = false;
            this.mainui.ColorAdustView.ContrastItem.bEdited = false;
            this.mainui.ColorAdustView.SaturationItem.bEdited = false;
            this.mainui.ColorAdustView.HueItem.bEdited = false;
            this.mainui.ColorAdustView.TemperatureItem.bEdited = false;
            this.mainui.ModifyView.exposureAdjustItem.bEdited = false;
            this.mainui.ModifyView.CropItem.bEdited = false;
            this.mainui.ModifyView.ResizeItem.bEdited = false;
            this.mainui.ModifyView.RotateItem.bEdited = false;
            this.mainui.ModifyView.partialMosaicItem.bEdited = false;
            this.mainui.ModifyView.FrameItem.FrameMenu.bEdited = false;
            this.mainui.FilterView.SoftFilterItem.bEdited = false;
            this.mainui.FilterView.SharpenItem.bEdited = false;
            this.mainui.FilterView.ColorAccentItem.bEdited = false;
            this.mainui.FilterView.FilmItem.bEdited = false;
            this.mainui.FilterView.GraphicPenItem.bEdited = false;
            this.mainui.FilterView.GrayItem.okBtn.IsEnabled = true;
            this.mainui.FilterView.GrayItem.cancelBtn.IsEnabled = false;
            this.mainui.FilterView.DuoToneItem.bEdited = false;
            this.mainui.FilterView.PaintItem.bEdited = false;
        }

        /// <summary>
        /// Resets the canvas to an empty session. Both history stacks, the snapshot with its stream
        /// and bitmap, the menu handlers and items, the navigator bitmap and both working bitmaps
        /// are released, and every effect value and control goes back to zero. prevEffectName ends
        /// as an empty string, so the next effect copies the current image as its base.
        /// </summary>
        public void InitializeCanvas()
        {
            breverting = false;

            this.mainui.historyManage.RemoveAllRedoStack(this.mainui);
            this.mainui.historyManage.RemoveAllUndoStack(this.mainui);

			if (LastSavingImageData != null)
			{
				if (LastSavingImageData.ms != null)
				{
					LastSavingImageData.ms.Close();
					LastSavingImageData.ms.Dispose();
					LastSavingImageData.ms = null;
				}

				if (LastSavingImageData.image != null)
				{
					LastSavingImageData.image.Dispose();
					LastSavingImageData.image = null;
				}

				LastSavingImageData = null;
			}
			// Click handlers are detached before the items are cleared, so a removed item cannot
			// call back into undoMenu_Click or redoMenu_Click.
			foreach (System.Windows.Controls.MenuItem mitem in this.mainui.topButtonBar.undoContextMenu.Items)
			{
				if (mitem != null)
				{
					mitem.Click -= this.undoMenu_Click;
				}
			}
			foreach (System.Windows.Controls.MenuItem mitem in this.mainui.topButtonBar.redoContextMenu.Items)
			{
				if (mitem != null)
				{
					mitem.Click -= this.redoMenu_Click;
				}
			}
			
            this.mainui.topButtonBar.undoContextMenu.Items.Clear();
            this.mainui.topButtonBar.redoContextMenu.Items.Clear();
            
            if (zoombit != null)
            {
                zoombit.Dispose();
                zoombit = null;
            }
            
            if (this.CurEditingData != null)
            {
                this.CurEditingData.Dispose();
                this.CurEditingData = null;
            }

            if (this.OpenImageData != null)
            {
                this.OpenImageData.Dispose();
                this.OpenImageData = null;
            }

            // for color effect

            brightval = contrastval = hueval = saturationval = temperatureval = 0;
            this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_BRIGHT, brightval);
            this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_CONTRAST, contrastval);
            this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_HUE, hueval);
            this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_SATURATION, saturationval);
            this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_COLORTEMPERATURE, temperatureval);
            this.mainui.ColorAdustView.BrightItem.bEdited = false;
            this.mainui.ColorAdustView.ContrastItem.bEdited = false;
            this.mainui.ColorAdustView.SaturationItem.bEdited = false;
            this.mainui.ColorAdustView.HueItem.bEdited = false;
            this.mainui.ColorAdustView.TemperatureItem.bEdited = false;

            softfilterval = sharpenval = coloraccentval = noiseval = graphicpenval = duotoneval = paintval = 0;
            bgray = false;

            this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_SOFTFILTER, softfilterval);
            this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_SHARPEN, sharpenval);
            this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_ACCENT, coloraccentval);
            this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_FILM, noiseval);
            this.mainui.FilterView.SetEffectItemsValue(Res.IEW_GRAPHIC_PEN, graphicpenval);
            this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_DUOTONE, duotoneval);
            this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_OILPAINT, paintval);
            this.mainui.FilterView.SetGrayItemButtonState(bgray);
            this.mainui.FilterView.SoftFilterItem.bEdited = false;
            this.mainui.FilterView.SharpenItem.bEdited = false;
            this.mainui.FilterView.ColorAccentItem.bEdited = false;
            this.mainui.FilterView.FilmItem.bEdited = false;
            this.mainui.FilterView.GraphicPenItem.bEdited = false;
            this.mainui.FilterView.GrayItem.bEdited = false;
            this.mainui.FilterView.DuoToneItem.bEdited = false;
            this.mainui.FilterView.PaintItem.bEdited = false;

            this.prevEffectName = "";
        }

        /// <summary>
        /// Paints a mosaic patch into OpenImageData in place. The top-left block of mosaicImage,
        /// the size of rcRect, is drawn at rcRect's position and the preview is refreshed.
        /// AddUndo(true) then pushes the previous commit snapshot, so the mosaic can be undone.
        /// </summary>
        public void MakeNewImagewithMosaic(BitmapSource mosaicImage, Rectangle rcRect)
        {
            if (this.mainui == null)
                return;

            // The source image
            Bitmap bmp = CommonMethods.BitmapSourceToBitmap(mosaicImage);
            Graphics newg = Graphics.FromImage(this.OpenImageData);

            newg.DrawImage(bmp, new Rectangle(rcRect.Left, rcRect.Top, rcRect.Width, rcRect.Height), new Rectangle(0, 0, rcRect.Width, rcRect.Height), GraphicsUnit.Pixel);

            BitmapSource newsource = CommonMethods.BitmapToBitmapSource(this.OpenImageData);
            this.mainui.previewImage.Source = newsource;

            bmp.Dispose();
            newg.Dispose();
            AddUndo(true);
        }

        /// <summary>
        /// Stretches the preview's levels for each byte channel. The lowest and highest value of
        /// each channel are found, and each value is mapped to (value − low) × 255 / (high − low).
        /// Every byte of a pixel, alpha included when present, counts as its own channel. Rows are
        /// assumed to be exactly width × bytes-per-pixel long.
        /// </summary>
        private void AutoEV()
        {
            WriteableBitmap wb = new WriteableBitmap((BitmapSource)this.mainui.previewImage.Source);

            System.Windows.Media.PixelFormat pixelFormat = wb.Format;

            // Create data array to hold source pixel data
            var params1 = new byte[Math.Max(pixelFormat.BitsPerPixel / 8,1) * 
                                   ((BitmapSource)this.mainui.previewImage.Source).PixelWidth * 
                                   ((BitmapSource)this.mainui.previewImage.Source).PixelHeight];

            // Copy source image pixels to the data array
            wb.CopyPixels(params1, ((BitmapSource)this.mainui.previewImage.Source).PixelWidth * Math.Max(wb.Format.BitsPerPixel / 8, 1), 0);

           // Low starts at 255 and high at 0, so the first pixel sets both.
           int[] intensityLow = new int[Math.Max(pixelFormat.BitsPerPixel / 8, 1)];
           for (int i = 0; i < Math.Max(wb.Format.BitsPerPixel / 8, 1); i++)
           {
               intensityLow[i] = 255;
           }

           int[] intensityHigh = new int[Math.Max(pixelFormat.BitsPerPixel / 8, 1)];

           for (int i = 0; i < Math.Max(wb.Format.BitsPerPixel / 8, 1); i++)
           {
               intensityHigh[i] = 0;
           }

           // Calculate low and high intensities 
           for (int pixel = 0; pixel < params1.Length; pixel += Math.Max(wb.Format.BitsPerPixel / 8, 1))
           {
               for (int i = 0; i < Math.Max(wb.Format.BitsPerPixel / 8, 1); i++)
               {
                   int val = params1[pixel + i];
                   if (val < intensityLow[i])
                       intensityLow[i] = val;

                   if (val > intensityHigh[i])
                       intensityHigh[i] = val;
               }
           }

            // Apply auto contrast to each pixel
           for (int pixel = 0; pixel < params1.Length; pixel++)
           {
               for (int i = 0; i < Math.Max(wb.Format.BitsPerPixel / 8,1); i++)
               {
                   //calculate the pixel value
                   double temp = params1[pixel + i];
                   // Example: a channel ranging from 50 to 150 maps 100 to (100 − 50) × 255 / 100
                   // = 127.5, stored as 127. A channel with a single value has high − low = 0, so
                   // the divisor is raised to 1 and every value becomes 0.
                   temp = (temp - intensityLow[i]) * 255 / (Math.Max(intensityHigh[i] - intensityLow[i],1));
                   temp = Math.Min(Math.Max(0, temp), 255);

                   params1[pixel + i] = (byte)temp;
               }
               // Together with pixel++, this steps forward one whole pixel, matching the first
               // pass.
               pixel += Math.Max(wb.Format.BitsPerPixel / 8, 1) - 1;
           }

            // Update output image
            wb.WritePixels(new Int32Rect(0, 0, wb.PixelWidth, wb.PixelHeight), params1, ((BitmapSource)this.mainui.previewImage.Source).PixelWidth * Math.Max(wb.Format.BitsPerPixel / 8, 1), 0);

            // Change the Image controls source
            this.mainui.previewImage.Source = wb;
        }

        /// <summary>
        /// Cancels an edit that was not committed by restoring everything from LastSavingImageData.
        /// That covers a copy of its bitmap, the frame number, the flips by field, the scale and
        /// angle by property, the thumbnail strips, every effect value and control, the detail
        /// canvas graphics and the mosaic and rotate inputs. It ends with a fresh navigator image.
        /// </summary>
        public void ReturntoLastImageData()
        {
            if (this.mainui == null)
                return;

            if (LastSavingImageData == null)
                return;

            if (this.OpenImageData != null)
            {
                this.OpenImageData.Dispose();
                this.OpenImageData = null;
            }

            this.OpenImageData = CommonMethods.MakeCopyBitmap(LastSavingImageData.image);

            this.mainui.previewImage.Width = this.OpenImageData.Width;
            this.mainui.previewImage.Height = this.OpenImageData.Height;

            this.mainui.previewImage.Source = CommonMethods.BitmapToBitmapSource(LastSavingImageData.image);
            this.mainui.EnableButtons();

            this.mainui.detailCanvas.FrameInfo.framenumber = this.LastSavingImageData.frameNumber;


            // Flips are restored as fields because the snapshot's bitmap already contains them.
            this.bxflip = this.LastSavingImageData.bxflip;
            this.byflip = this.LastSavingImageData.byflip;
            this.ImageScaleValue = this.LastSavingImageData.scale;
            this.ImageAngleValue = this.LastSavingImageData.angle;
            
            this.mainui.ModifyView.RotateItem.SetRotateAngleText(imageAngleValue, true);

            Bitmap thumbImage = MakeOriginalthumbNail(this.OpenImageData, DEFAULTTHUMBWID, DEFAULTTHUMBHEIGHT);

            SetNewThumbnailAfterEffect(thumbImage);

            thumbImage.Dispose();
            thumbImage = null;

            // for color effect
            this.exposureval = this.LastSavingImageData.exposureval;
            this.mainui.ModifyView.SetEffectItemsValue(Res.IEW_EXPOSURE, exposureval);

            this.brightval = this.LastSavingImageData.brightval;
            this.contrastval = this.LastSavingImageData.contrastval;
            this.hueval = this.LastSavingImageData.hueval;
            this.saturationval = this.LastSavingImageData.saturationval;
            this.temperatureval = this.LastSavingImageData.temperatureval;
            this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_BRIGHT, brightval);
            this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_CONTRAST, contrastval);
            this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_HUE, hueval);
            this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_SATURATION, saturationval);
            this.mainui.ColorAdustView.SetEffectItemsValue(Res.IEW_COLORTEMPERATURE, temperatureval);

            this.softfilterval = this.LastSavingImageData.softfilterval;
            this.sharpenval = this.LastSavingImageData.sharpenval;
            this.coloraccentval = this.LastSavingImageData.coloraccentval;
            this.noiseval = this.LastSavingImageData.noiseval;
            this.graphicpenval = this.LastSavingImageData.graphicpenval;
            this.bgray = this.LastSavingImageData.bgray;
            this.duotoneval = this.LastSavingImageData.duotoneval;
            this.paintval = this.LastSavingImageData.paintval;
            this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_SOFTFILTER, softfilterval);
            this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_SHARPEN, sharpenval);
            this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_ACCENT, coloraccentval);
            this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_FILM, noiseval);
            this.mainui.FilterView.SetEffectItemsValue(Res.IEW_GRAPHIC_PEN, graphicpenval);
            this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_DUOTONE, duotoneval);
            this.mainui.FilterView.SetEffectItemsValue(Res.IEW_EFFECT_OILPAINT, paintval);
            this.mainui.FilterView.SetGrayItemButtonState(false);
            
            this.mainui.detailCanvas.ReturntoLastImageData(LastSavingImageData);
            
            // bRaiseEvent is set before each text is written, as in ReturntoPrevMosaicopt.
            this.mainui.ModifyView.partialMosaicItem.bRaiseEvent = true;
            this.mainui.ModifyView.partialMosaicItem.ValueInputText.Text = Convert.ToString(this.LastSavingImageData.mosaicval);

            this.mainui.ModifyView.RotateItem.bRaiseEvent = true;
            this.mainui.ModifyView.RotateItem.ValueInputText.Text = Convert.ToString(this.LastSavingImageData.rotateval);

            RefreshNavigatorImageSource();
        }

        public void MakeLastImageData()
        {
            {
                // Refreshes LastSavingImageData from the live state, reusing the same instance.
                // Its bitmap and graphics list are replaced, all transform and effect values
                // copied, the graphics serialised, the rich text saved as XAML into a new stream,
                // and the mosaic and rotate inputs parsed. This marks the commit point that
                // AddUndo(true) and the cancel paths read.
                if (LastSavingImageData == null)
                {
                    LastSavingImageData = new historyItem();
                }

                if (LastSavingImageData != null)
                {
                    if (LastSavingImageData.image != null)
                    {
                        LastSavingImageData.image.Dispose();
                    }
                    if (LastSavingImageData.graphicsList != null)
                    {
                        LastSavingImageData.graphicsList.Clear();
                    }
                    else
                    {
                        LastSavingImageData.graphicsList = new List<EffectGraphic.ObjectBase>();
                    }
                }

                if (this.OpenImageData != null)
                {
                    LastSavingImageData.image = CommonMethods.MakeCopyBitmap(this.OpenImageData);
                }

                LastSavingImageData.angle = this.imageAngleValue;
                LastSavingImageData.scale = this.imageScaleValue;
                LastSavingImageData.bxflip = this.bxflip;
                LastSavingImageData.byflip = this.byflip;

                LastSavingImageData.exposureval = this.exposureval;
                LastSavingImageData.brightval = this.brightval;
                LastSavingImageData.contrastval = this.contrastval;
                LastSavingImageData.hueval = this.hueval;
                LastSavingImageData.saturationval = this.saturationval;
                LastSavingImageData.temperatureval = this.temperatureval;

                LastSavingImageData.softfilterval = this.softfilterval;
                LastSavingImageData.sharpenval = this.sharpenval;
                LastSavingImageData.coloraccentval = this.coloraccentval;
                LastSavingImageData.noiseval = this.noiseval;
                LastSavingImageData.graphicpenval = this.graphicpenval;
                LastSavingImageData.bgray = this.bgray;
                LastSavingImageData.duotoneval = this.duotoneval;
                LastSavingImageData.paintval = this.paintval;
                LastSavingImageData.frameNumber = this.mainui.detailCanvas.FrameInfo.framenumber;

                foreach (EffectGraphic.GraphicsBase graphics in this.mainui.detailCanvas.GraphicsList)
                {
                    // For each graphic that serialises, the rich text box is also selected, copied
                    // to the clipboard and scrolled back to the top, once per such graphic.
                    EffectGraphic.ObjectBase temp = graphics.CreateSerializedObject();
                    if (temp != null)
                    {
                        LastSavingImageData.graphicsList.Add(temp);
                        this.mainui.detailCanvas.richTextBox.SelectAll();
                        this.mainui.detailCanvas.richTextBox.Copy();
                        this.mainui.detailCanvas.richTextBox.ScrollToHome();
                    }
                }

                // When there are no graphic objects, non-empty rich text is still captured through
                // the rich-text graphic's own serialised object.
                if (this.mainui.detailCanvas.GraphicsList.Count == 0)
                {
                    if (this.mainui.detailCanvas.richTextGraphics.TextList.Count != 0)
                    {
                        EffectGraphic.ObjectBase temp = this.mainui.detailCanvas.richTextGraphics.CreateSerializedObject();

                        LastSavingImageData.graphicsList.Add(temp);
                        this.mainui.detailCanvas.richTextBox.SelectAll();
                        this.mainui.detailCanvas.richTextBox.Copy();
                        this.mainui.detailCanvas.richTextBox.ScrollToHome();
                    }
                }

                LastSavingImageData.richtextPosRect = this.mainui.detailCanvas.PrevRichTextContainerRect;
                TextRange range = new TextRange(this.mainui.detailCanvas.richTextBox.Document.ContentStart, this.mainui.detailCanvas.richTextBox.Document.ContentEnd);

                if (LastSavingImageData.ms == null)
                    LastSavingImageData.ms = new MemoryStream();
                else
                {
                    LastSavingImageData.ms.Close();
                    LastSavingImageData.ms.Dispose();
                    LastSavingImageData.ms = null;

                    LastSavingImageData.ms = new MemoryStream();
                }
                range.Save(LastSavingImageData.ms, DataFormats.Xaml);
                foreach (EffectGraphic.GraphicsBase graphics in this.mainui.framecanvas.GraphicsList)
                {
                    EffectGraphic.ObjectBase temp1 = graphics.CreateSerializedObject();
                    if (temp1 != null)
                        LastSavingImageData.graphicsList.Add(temp1);
                }

                // An empty box stores 0. Any other text must parse as an integer, or
                // Convert.ToInt32 throws FormatException out of this method.
                if (this.mainui.ModifyView.partialMosaicItem.ValueInputText.Text != "")
                    LastSavingImageData.mosaicval = Convert.ToInt32(this.mainui.ModifyView.partialMosaicItem.ValueInputText.Text);
                else
                    LastSavingImageData.mosaicval = 0;


                if (this.mainui.ModifyView.RotateItem.ValueInputText.Text != "")
                    LastSavingImageData.rotateval = Convert.ToInt32(this.mainui.ModifyView.RotateItem.ValueInputText.Text);
                else
                    LastSavingImageData.rotateval = 0;
            }
            
        }
        /// <summary>
        /// Stores the flag. When it is on, it asks the detail canvas for its auto-cut scale and
        /// applies it through the ImageScaleValue property.
        /// </summary>
        public void SetAutoCutSpace(bool value)
        {
            this.bAutoCutSpace = value;

            if (bautocutspace)
            {
                imageScaleValue = this.mainui.detailCanvas.SaveforautoCutSpaceImage();
                this.ImageScaleValue = imageScaleValue;
            }
        }
    }

}
