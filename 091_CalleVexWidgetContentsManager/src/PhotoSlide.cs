/*
 * Lets the user gather pictures into a slide set, place and scale each one inside a fixed-size
 * clip box on a zoomable canvas, and export the set as an animated GIF, a phone slide file or a
 * device picture file made by a native encoder. Each thumbnail row is a CustomDataRow that holds
 * that picture's state: its captured crop, the crop's position in the clip box, image margin,
 * panel size, drag offset and delay. The thumbnail selection handler writes the outgoing row's
 * state from the main view, and LoadImage restores the incoming row's state, so the view and the
 * row fields must stay in step. Export runs in a fixed order: the temp folder is emptied,
 * SaveCaptureImage writes one numbered frame per row, and then SaveGifAnimation, SavePhoneSlide or
 * SaveMyImage reads those frames back by name. Handlers are wired in Loaded and removed in
 * Unloaded, while device connection and widget events turn the two device modes on or off.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalleVex.UI.Common;

using Bitmap = System.Drawing.Bitmap;
using Color = System.Drawing.Color;
using Graphics = System.Drawing.Graphics;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Media;
using CalleVex.Common.Util;
using System.Windows.Markup;
#endregion

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// Interaction logic for PhotoSlide.xaml
    /// </summary>
    public partial class PhotoSlide : UserControl
    {
        #region Definitions

        /// <summary>
        /// Native encoder entry point, called only from SaveMyImage. It gets the struct by value, a
        /// frame-file prefix without index or extension, and the output path. Its int result is not
        /// checked by the caller.
        /// </summary>
        [DllImport("MyPhotoEncoder.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int MyPhotoEncodeEX(TCMENCODEINFO encodeInfo, string bmpFileName, string tcmFileName);

        /// <summary>
        /// Passed to the encoder as the member's ordinal int. SaveMyImage uses only TCM_TCM3HiQ,
        /// which casts to 1.
        /// </summary>
        private enum TCM_Ver
        {
            TCM_TCM2,
            TCM_TCM3HiQ,
            TCM_TCM3MQ,
            TCM_TCM3HiS,
        }

        /// <summary>
        /// Sequential layout marshals the fields to the native side in declaration order. All seven
        /// fields are 32-bit ints and none are strings, so the field order is the whole layout
        /// contract.
        /// </summary>
        [StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct TCMENCODEINFO
        {
            public int TCMVersion;//TCMVersion;
            public int num_of_frame;//num_of_frame; 
            public int width;//width
            public int height;//height
            public int color;//color
            public int duration;//duration
            public Int32 LimitSize;//max file size
        }

        /// <summary>
        /// Row caps. The larger cap applies in GIF and device picture modes and the smaller one in
        /// phone slide mode. They are checked when files are added, when rows are removed and the
        /// add button may come back on, and when the mode changes.
        /// </summary>
        private const int PhotoMakerMaxCount = 20;
        private const int PhotoMakerMaxCountPhone = 12;

        /// <summary>
        /// Mouse position at drag start, read relative to this control. The per-move vector is
        /// computed from this point.
        /// </summary>
        Point _firstMovingPoint;
        /// <summary>
        /// Drag offset added up over finished drags. The resize, slider and original-view handlers
        /// subtract it when they recentre the image, so the image stays off centre by the same
        /// amount.
        /// </summary>
        Point _MovedPoint;

        /// <summary>
        /// True from a left press over the image until the matching release. It gates the
        /// mouse-move handler, so moves without a press do not shift the image.
        /// </summary>
        bool _isMoving = false;

        /// <summary>
        /// Image margin at the moment the drag began. MoveImage always offsets from this fixed base
        /// and not from the current margin, so the many move events of one drag do not add up.
        /// </summary>
        Thickness _firstMargin;

        enum SlideMode
        {
            GIF_ANIMATION,
            PHONE_SLIDE,
            MY_IMAGE
        }

        /// <summary>
        /// Current export mode, set only by the three radio-button handlers. It picks the frame
        /// format, the saver, the file filter, the row cap and the button states. Its default is
        /// GIF_ANIMATION because that is the first enum member.
        /// </summary>
        SlideMode _slideMode;

        string _currentOpenedFilePath;

        /// <summary>
        /// Scratch folder shared by every export path. Both the save and the send handlers delete
        /// all files in it before frames are written, and the savers find frames there by the fixed
        /// "tempFrame_" prefix.
        /// </summary>
        private readonly string _tempSaveDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
            + "\\Quavilor\\Kies\\PhotoSlider\\Temp";

        /// <summary>
        /// Index of the row whose state is now in the main view. It is -1 until Loaded. The
        /// selection handler uses it to know which row gets the outgoing crop and layout.
        /// </summary>
        int _currentSelectedIndex = -1;

        IDeviceManagement _deviceManager;

        /// <summary>
        /// Path of the last file the encoders wrote. The send-to-device dialog is given this path.
        /// In GIF mode the send handler passes on whatever the last save left here.
        /// </summary>
        string _savedFilePath = null;

        /// <summary>
        /// Held in a field so that Unloaded can remove the same delegate instance from the static
        /// WidgetEventAgent event.
        /// </summary>
        WidgetEventHandler _widgetEventHandler;

        #endregion

        /// <summary>
        /// Wraps each incoming DataRow as a CustomDataRow and drops rows whose "FilePath" no longer
        /// names an existing file. The resulting collection becomes the thumbnail list's
        /// DataContext. Handler wiring and default values are left to the Loaded handler.
        /// </summary>
        public PhotoSlide(ObservableCollection<DataRow> photoList)
        {
            InitializeComponent();

            ObservableCollection<CustomDataRow> expandoList = new ObservableCollection<CustomDataRow>();
            foreach (DataRow itemRow in photoList)
            {
                if (File.Exists(itemRow["FilePath"].ToString()))
                    expandoList.Add(new CustomDataRow(itemRow, 2));
            }
            ui_lsvImageThumbnail.DataContext = expandoList;

            Loaded += new RoutedEventHandler(PhotoSlide_Loaded);
            Unloaded += new RoutedEventHandler(PhotoSlide_Unloaded);
        }

        void PhotoSlide_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself, so this setup runs only for the first Loaded event.
            Loaded -= new RoutedEventHandler(PhotoSlide_Loaded);

            ui_cbxResolution.SelectionChanged += new SelectionChangedEventHandler(CbxResolution_SelectionChanged);
            ui_cbxResolution.SelectedIndex = 0;
            // The direct call makes sure the clip box gets the first resolution's size even when
            // SelectedIndex was already 0 and so raised no SelectionChanged. The handler does not
            // read its event args, so null is fine here.
            CbxResolution_SelectionChanged(this, null);

            ui_lsvImageThumbnail.SelectedIndex = 0;
            // Records the first row as the one shown, so the selection handler stores later edits
            // into index 0.
            _currentSelectedIndex = 0;

            ui_imgMainView.MouseEnter += new MouseEventHandler(ImgMainView_MouseEnter);
            ui_imgMainView.MouseLeave += new MouseEventHandler(ImgMainView_MouseLeave);
            #region CaptureImageMouseEvent
            ui_grdPhotoMakerView.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(ImgMainView_PreviewMouseLeftButtonDown);
            ui_grdPhotoMakerView.PreviewMouseMove += new MouseEventHandler(ImgMainView_PreviewMouseMove);
            ui_grdPhotoMakerView.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(ImgMainView_PreviewMouseLeftButtonUp);
            #endregion

            // The layout margin becomes the first drag baseline, and the drag offset starts at
            // zero.
            _firstMargin = ui_imgMainView.Margin;
            _MovedPoint = new Point(0, 0);

            ui_rtlBackGroundBox.Fill = ui_cbxBackGround.SelectedItem as Brush;

            ui_imgMainView.Cursor = Cursors.Hand;

            ui_imgMainView.SizeChanged += new SizeChangedEventHandler(ImgMainView_SizeChanged);
            ui_sldImageSize.ValueChanged += new RoutedPropertyChangedEventHandler<double>(SldImageSize_ValueChanged);
            ui_cbxBackGround.SelectionChanged += new SelectionChangedEventHandler(CbxBackGround_SelectionChanged);
            ui_lsvImageThumbnail.DataContextChanged += new DependencyPropertyChangedEventHandler(LsvImageThumbnail_DataContextChanged);

            // Numbers the rows "1/N", "2/N" and so on for display.
            ResetImageOrder();

            // Only the larger cap is checked because the control starts in GIF mode.
            if (ui_lsvImageThumbnail.Items.Count >= PhotoMakerMaxCount)
                ui_AddPhoto.IsEnabled = false;

            ui_rbnGIFAnimation.IsChecked = true;

            // With no device that takes these picture types, both device modes are turned off.
            // OnDeviceManager_Connected turns them back on when one connects.
            List<CalleVex.UI.Common.DeviceItemMgr> deviceItems = DeviceDownloadHelper.GetDeviceListForMyImage() as List<CalleVex.UI.Common.DeviceItemMgr>;
            if(deviceItems.Count <= 0)
            {
                ui_rbnPhotoSlide.IsEnabled = false;
                ui_rbnMyImage.IsEnabled = false;
            }

            // GIF mode has no device send, so the button starts off whatever the row count.
            ui_btnSendToDevice.IsEnabled = false;

            // The subscription made here is removed, and the reference cleared, in Unloaded.
            _deviceManager = ServiceManager.Resolve<IDeviceManagement>();
            _deviceManager.ConnectionEvent += new System.EventHandler<DeviceManagementEventArgs>(OnDeviceManager_Connected);

            // Starting delay value. The savers multiply a row's DelayTime by 1000 when they pass
            // it to the encoders.
            ui_btnSetSeconds.Value = 2;

            _widgetEventHandler = new WidgetEventHandler(OnWidgetEventCalled);
            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;

            if (ui_lsvImageThumbnail.Items.Count == 0)
            {
                ui_btnSendToDevice.IsEnabled = false;
                ui_btnSave.IsEnabled = false;
            }

            // The index is set before the handler is attached, so the first value does not trigger
            // a rescale and scroll.
            ui_cbxSizeCombo.SelectedIndex = 0;
            ui_cbxSizeCombo.SelectionChanged += new SelectionChangedEventHandler(CbxSizeCombo_SelectionChanged);
        }

        /// <summary>
        /// Mirrors Loaded. Each `-=` builds a new delegate, and this still removes the earlier
        /// subscription because delegates compare equal by target and method. It then drops the
        /// list's data and each row's captured bitmap.
        /// </summary>
        void PhotoSlide_Unloaded(object sender, RoutedEventArgs e)
        {
            #region CaptureImageMouseEvent
            ui_imgMainView.MouseEnter -= new MouseEventHandler(ImgMainView_MouseEnter);
            ui_imgMainView.MouseLeave -= new MouseEventHandler(ImgMainView_MouseLeave);
            ui_grdPhotoMakerView.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(ImgMainView_PreviewMouseLeftButtonDown);
            ui_grdPhotoMakerView.PreviewMouseMove -= new MouseEventHandler(ImgMainView_PreviewMouseMove);
            ui_grdPhotoMakerView.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(ImgMainView_PreviewMouseLeftButtonUp);
            #endregion

            ui_imgMainView.SizeChanged -= new SizeChangedEventHandler(ImgMainView_SizeChanged);
            ui_sldImageSize.ValueChanged -= new RoutedPropertyChangedEventHandler<double>(SldImageSize_ValueChanged);
            ui_cbxBackGround.SelectionChanged -= new SelectionChangedEventHandler(CbxBackGround_SelectionChanged);
            ui_lsvImageThumbnail.DataContextChanged -= new DependencyPropertyChangedEventHandler(LsvImageThumbnail_DataContextChanged);


            ui_lsvImageThumbnail.DataContext = null;

            if (_deviceManager != null)
            {
                _deviceManager.ConnectionEvent -= new System.EventHandler<DeviceManagementEventArgs>(OnDeviceManager_Connected);
                _deviceManager = null;
            }

            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
            _widgetEventHandler = null;

            foreach (CustomDataRow item in ui_lsvImageThumbnail.Items)
                item.CapturedImage = null;

            ui_lsvImageThumbnail.ItemsSource = null;
        }

        /// <summary>
        /// Reacts to connect and disconnect notifications by querying the device list again rather
        /// than relying on the event alone. Any other error code leaves the switch with no change.
        /// </summary>
        private void OnDeviceManager_Connected(object sender, EventArgs e)
        {
            DeviceManagementEventArgs args = e as DeviceManagementEventArgs;
            switch (args.ErrorCode)
            {
                case DeviceManagementErrorCode.ERROR_DEVICE_CONNECTED:
                    List<CalleVex.UI.Common.DeviceItemMgr> deviceItems = DeviceDownloadHelper.GetDeviceListForMyImage() as List<CalleVex.UI.Common.DeviceItemMgr>;
                    if (deviceItems.Count > 0)
                    {
                        ui_rbnPhotoSlide.IsEnabled = true;
                        ui_rbnMyImage.IsEnabled = true;

                        // A new device turns the device modes on. The send button is forced off
                        // only for an empty list and is otherwise left as it was.
                        if (ui_lsvImageThumbnail.Items.Count == 0)
                            ui_btnSendToDevice.IsEnabled = false;
                    }

                    break;

                case DeviceManagementErrorCode.ERROR_DEVICE_DISCONNECTED:
                    List<CalleVex.UI.Common.DeviceItemMgr> notConnectedDevices = DeviceDownloadHelper.GetDeviceListForMyImage() as List<CalleVex.UI.Common.DeviceItemMgr>;
                    if (notConnectedDevices.Count <= 0)
                    {
                        ui_rbnPhotoSlide.IsEnabled = false;
                        ui_rbnMyImage.IsEnabled = false;

                        ui_btnSendToDevice.IsEnabled = false;

                        // IsChecked is a nullable bool, so "!= true" also covers the null state.
                        // Only the radio button is changed here; _slideMode follows only if the
                        // radio's own handler runs.
                        if (ui_rbnGIFAnimation.IsChecked != true)
                        {
                            ui_rbnGIFAnimation.IsChecked = true;
                            ui_btnSave.IsEnabled = true;
                        }

                        // Rows to drop are gathered first and removed after the loop, because
                        // removing from the bound collection while enumerating Items would break
                        // the enumeration.
                        List<CustomDataRow> deleteItems = new List<CustomDataRow>();
                        foreach (CustomDataRow row in ui_lsvImageThumbnail.Items)
                        {
                            if (!File.Exists(row.FilePath))
                            {
                                deleteItems.Add(row);

                                // When the file shown in the main view is gone, the view is
                                // blanked. The selection handler then skips its save step, because
                                // that step needs a non-null Source.
                                if (row.FilePath == _currentOpenedFilePath)
                                {
                                    ui_imgMainView.Source = null;
                                    ui_imgMainView.DataContext = null;
                                }
                            }
                        }

                        if (deleteItems.Count > 0)
                        {
                            ObservableCollection<CustomDataRow> dataContext = ui_lsvImageThumbnail.DataContext as ObservableCollection<CustomDataRow>;
                            foreach (CustomDataRow item in deleteItems)
                                dataContext.Remove(item);

                            // Assigning the same collection instance raises no DataContextChanged,
                            // so the rows are renumbered explicitly below.
                            ui_lsvImageThumbnail.DataContext = dataContext;

                            if (ui_lsvImageThumbnail.Items.Count == 0)
                            {
                                ui_btnSendToDevice.IsEnabled = false;
                                ui_btnSave.IsEnabled = false;

                                return;
                            }
                            else
                            {
                                ResetImageOrder();
                                if (ui_lsvImageThumbnail.SelectedItem == null)
                                {
                                    ui_lsvImageThumbnail.SelectedIndex = 0;
                                    _currentSelectedIndex = ui_lsvImageThumbnail.SelectedIndex;
                                }
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Gives the same response as the disconnect branch of OnDeviceManager_Connected, without
        /// pruning rows. It is triggered by the widget-wide disconnect event; all other event names
        /// are ignored.
        /// </summary>
        public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
        {
            if (args.EventName == WidgetEventName.OnDoDisconnectDevice)
            {
                List<CalleVex.UI.Common.DeviceItemMgr> notConnectedDevices = DeviceDownloadHelper.GetDeviceListForMyImage() as List<CalleVex.UI.Common.DeviceItemMgr>;
                if (notConnectedDevices.Count <= 0)
                {
                    ui_rbnPhotoSlide.IsEnabled = false;
                    ui_rbnMyImage.IsEnabled = false;

                    ui_btnSendToDevice.IsEnabled = false;

                    if (ui_rbnGIFAnimation.IsChecked != true)
                    {
                        ui_rbnGIFAnimation.IsChecked = true;
                        ui_btnSave.IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Shows a row in the main view and restores that row's stored layout. Because of
        /// BitmapCacheOption.OnLoad, the whole file is decoded during EndInit, so the stream can be
        /// closed right after and the file is not kept open. Freezing makes the bitmap read-only.
        /// </summary>
        private void LoadImage(CustomDataRow item)
        {
            FileStream stream = new FileStream(item.FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);

            BitmapImage myBitmapImage = new BitmapImage();
            // A decode failure is turned into an ArgumentException thrown from the event handler.
            myBitmapImage.DecodeFailed += ((object sender, ExceptionEventArgs e) => {
                                                throw new System.ArgumentException("Unsupported File");
                                            });

            myBitmapImage.BeginInit();
            // Embedded colour profiles are ignored while decoding.
            myBitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
            myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            myBitmapImage.StreamSource = stream;
            myBitmapImage.EndInit();

            if (myBitmapImage.CanFreeze)
                myBitmapImage.Freeze();

            stream.Close();
            stream.Dispose();
            
            ui_imgMainView.Source = myBitmapImage;
            ui_imgMainView.DataContext = myBitmapImage;

            _currentOpenedFilePath = item.FilePath;

            // A zero size means the row has no stored layout, as with new rows or rows reset by a
            // resolution change. NaN width and height let layout size the image itself.
            if (item.ImagePanelSize.Width > 0 && item.ImagePanelSize.Height > 0)
            {
                ui_imgMainView.Width = item.ImagePanelSize.Width;
                ui_imgMainView.Height = item.ImagePanelSize.Height;
            }
            else
            {
                ui_imgMainView.Width = Double.NaN;
                ui_imgMainView.Height = Double.NaN;
            }

            // Brings back this row's drag offset, so the resizes that follow keep the image where
            // it was left.
            _MovedPoint.X = item.MovedPoint.X;
            _MovedPoint.Y = item.MovedPoint.Y;

            ui_imgMainView.Margin = item.ImageMargin;
        }

        /// <summary>
        /// Moves the image with the cursor. movingPoint is start minus current, so subtracting it
        /// from Left and Top follows the mouse. The vector is divided by the canvas scale, because
        /// the mouse is read in unscaled control coordinates while the margin lives inside the
        /// scaled grid. Example: size index 2 gives scale 0.8 and factor 1.25, so a 40-pixel drag
        /// to the right changes Left by 50 inside the grid, which shows as 40 on screen.
        /// </summary>
        private void MoveImage(Point movingPoint)
        {
            double zoom = (100 - ui_cbxSizeCombo.SelectedIndex * 10) / 100d;
            zoom = 1.0 / zoom; 

            ui_imgMainView.Margin = new Thickness(
                _firstMargin.Left - movingPoint.X * zoom, _firstMargin.Top - movingPoint.Y * zoom,
                _firstMargin.Right + movingPoint.X * zoom, _firstMargin.Bottom + movingPoint.Y * zoom);
        }

        /// <summary>
        /// Grows or shrinks the current actual size by zoomValue pixels of height, with the sign
        /// taken from delta, and changes the width in proportion. It then recentres the image in
        /// the grid, less the drag offset. Example: actual 400x300 with zoomValue 60 and delta
        /// above 0 gives height 360 and width 400/300*60+400 = 480. Results not strictly between 2
        /// and 20000 on both sides leave the image unchanged.
        /// </summary>
        private void ResizeImage(int delta, double zoomValue)
        {
            if (delta < 0)
                zoomValue = -zoomValue;

            double originWidthPer1Height = ui_imgMainView.ActualWidth / ui_imgMainView.ActualHeight;
            double resizingHeight = (zoomValue + ui_imgMainView.ActualHeight);
            double resizingWidth = (originWidthPer1Height * zoomValue + ui_imgMainView.ActualWidth);

            Thickness resizingMargin = ui_imgMainView.Margin;

            if (resizingHeight > 2 && resizingHeight < 20000 && resizingWidth > 2 && resizingWidth < 20000)
            {
                ui_imgMainView.Height = resizingHeight;
                ui_imgMainView.Width = resizingWidth;

                // Centring formula shared by the resize, slider and view buttons. Example: grid
                // 800 wide, image 480 wide and _MovedPoint.X 30 give Left (800-480)/2-30 = 130 and
                // Right 190.
                ui_imgMainView.Margin = new Thickness(
                    (ui_grdPhotoMakerView.ActualWidth - ui_imgMainView.Width) / 2 - _MovedPoint.X,
                    (ui_grdPhotoMakerView.ActualHeight - ui_imgMainView.Height) / 2 - _MovedPoint.Y,
                    (ui_grdPhotoMakerView.ActualWidth - ui_imgMainView.Width) / 2 + _MovedPoint.X,
                    (ui_grdPhotoMakerView.ActualHeight - ui_imgMainView.Height) / 2 + _MovedPoint.Y);
            }
        }

        #region ImageHandlingMethods
        /// <summary>
        /// Turns a GDI+ bitmap into a WPF source through BitmapExtension.Convert, then reformats it
        /// to 24-bit RGB. Any exception gives null instead of being thrown.
        /// </summary>
        private BitmapSource getBitmapSourceFromBitmap(Bitmap bmp)
        {
            BitmapSource retVal = null;

            try
            {
                BitmapSource bitmapSrc = null;

                bitmapSrc = CalleVex.Media.MetaData.BitmapExtension.Convert(bmp);

                FormatConvertedBitmap bitmapSrc24 = new FormatConvertedBitmap();
                bitmapSrc24.BeginInit();
                bitmapSrc24.Source = bitmapSrc;
                bitmapSrc24.DestinationFormat = PixelFormats.Rgb24;
                bitmapSrc24.EndInit();
                retVal = bitmapSrc24;
            }
            catch
            {
                retVal = null;
            }
            return retVal;
        }

        /// <summary>
        /// A System.Drawing.Bitmap built from a path keeps the file open until that bitmap is
        /// disposed.
        /// </summary>
        private Bitmap ConvertBitmap(string filePath)
        {
            Bitmap retVal = new Bitmap(filePath);
            return retVal;
        }

        /// <summary>
        /// Moves a WPF source into GDI+ by encoding it as BMP into memory and decoding that stream
        /// as a System.Drawing.Bitmap.
        /// </summary>
        private Bitmap ConvertBitmap(BitmapSource src)
        {
            int width = src.PixelWidth;
            int height = src.PixelHeight;
            int stride = width * ((src.Format.BitsPerPixel + 7) / 8);
            MemoryStream memoryStream = new MemoryStream();
            BitmapEncoder encoder = new BmpBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(src));
            encoder.Save(memoryStream);

            Bitmap bitMap = new Bitmap(memoryStream);

            memoryStream.Close();
            memoryStream.Dispose();
            memoryStream = null;
            GC.Collect();

            return bitMap;
        }

        /// <summary>
        /// Copies the four channels of the WPF brush colour into a System.Drawing colour, so the
        /// chosen background can be painted with GDI+.
        /// </summary>
        private Color GetColor(SolidColorBrush oBrush)
        {
            Color oColor;

            oColor = Color.FromArgb(oBrush.Color.A, oBrush.Color.R, oBrush.Color.G, oBrush.Color.B);
            return oColor;
        }

        /// <summary>
        /// Writes one JPEG frame at QualityLevel 100, the top of the encoder's 1 to 100 range.
        /// File.Create replaces any file already at the path.
        /// </summary>
        private void SaveJpeg(BitmapSource rawImg, string filePath)
        {
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(rawImg));
            encoder.QualityLevel = 100;

            Stream stream = File.Create(filePath);
            encoder.Save(stream);

            stream.Close();
            stream.Dispose();
            stream = null;
            GC.Collect();
        }

        /// <summary>
        /// Writes one lossless BMP frame. SaveGifAnimation and the native encoder read these frames
        /// back from the temp folder.
        /// </summary>
        private void SaveBmp(BitmapSource rawImg, string filePath)
        {
            BmpBitmapEncoder encoder = new BmpBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(rawImg));

            Stream stream = File.Create(filePath);
            encoder.Save(stream);

            stream.Close();
            stream.Dispose();
            stream = null;
            GC.Collect();
        }

        /// <summary>
        /// Captures what the user laid out for a row. It renders the main image at its on-screen
        /// size, then crops that render to the part lying inside the clip box. The crop, its size
        /// and its top-left within the clip box are stored on the row, and MakeSlideImage later
        /// pastes that crop at ImagePoint onto a background-coloured canvas. If the image lies
        /// wholly outside the box, a single background-coloured pixel is stored instead.
        /// </summary>
        private void SaveClipImage(CustomDataRow item)
        {
            ui_scvView.ScrollToTop();

            Brush tempStroke = ui_rtlClipBox.Stroke;

            ui_rtlClipBox.Stroke = ui_rtlBackGroundBox.Fill;
            ui_grdPhotoMakerView.UpdateLayout();

            // At 96 DPI one device-independent unit is one pixel. The fractional part of the
            // actual size is truncated.
            RenderTargetBitmap renderBmp = new RenderTargetBitmap(
                (int)ui_imgMainView.ActualWidth, (int)ui_imgMainView.ActualHeight, 96, 96, PixelFormats.Pbgra32);

            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();
            // Draws the source stretched to the element's actual size, so the capture matches the
            // displayed scale and not the file's pixel size.
            drawingContext.DrawImage(ui_imgMainView.Source,
                new Rect(0, 0, ui_imgMainView.ActualWidth, ui_imgMainView.ActualHeight));
            drawingContext.Close();

            renderBmp.Render(drawingVisual);

            ui_rtlClipBox.Stroke = tempStroke;

            // Both corners are taken in grid coordinates, so imgPoint is the image's top-left
            // relative to the clip box.
            Point clipVisualPoint = ui_rtlClipBox.TranslatePoint(new Point(0, 0), ui_grdPhotoMakerView);
            Point imgVisualPoint = ui_imgMainView.TranslatePoint(new Point(0, 0), ui_grdPhotoMakerView);

            Point imgPoint = new Point(imgVisualPoint.X - clipVisualPoint.X, imgVisualPoint.Y - clipVisualPoint.Y);

            Int32Rect rect = new Int32Rect(0, 0, (int)ui_imgMainView.ActualWidth, (int)ui_imgMainView.ActualHeight);

            // A negative offset means the image starts left of or above the box, so that many
            // pixels are cut from the start of the render. Example: image 300 wide at X -50 with a
            // 400-wide box gives crop X 50 and width 250.
            if (imgPoint.X < 0)
            {
                rect.X = (int)(-imgPoint.X);
                rect.Width = rect.Width - rect.X;
            }

            if (imgPoint.Y < 0)
            {
                rect.Y = (int)(-imgPoint.Y);
                rect.Height = rect.Height - rect.Y;
            }

            // Cuts what extends past the box's right or bottom edge. Example: image 600 wide at X
            // 100 with a 400-wide box has its width cut to 300.
            if (rect.Width + imgPoint.X > ui_rtlClipBox.ActualWidth)
                rect.Width = (int)(ui_rtlClipBox.ActualWidth - imgPoint.X);

            if (rect.Height + imgPoint.Y > ui_rtlClipBox.ActualHeight)
                rect.Height = (int)(ui_rtlClipBox.ActualHeight - imgPoint.Y);

            // A negative crop size means the image does not overlap the clip box at all.
            if (rect.Width < 0 || rect.Height < 0)
            {
                Bitmap sampleBmp = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

                using (Graphics sampleGr = Graphics.FromImage(sampleBmp))
                {
                    System.Drawing.SolidBrush backGroundBrush = new System.Drawing.SolidBrush(GetColor(ui_rtlBackGroundBox.Fill as SolidColorBrush));
                    sampleGr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    sampleGr.FillRectangle(backGroundBrush, 0, 0, 1, 1);
                }

                item.CapturedImage = getBitmapSourceFromBitmap(sampleBmp);
            }
            else
            {
                CroppedBitmap cropBmp = new CroppedBitmap(renderBmp, rect);

                item.CaptureimageSize = new Size(rect.Width, rect.Height);
                // The cropped-off part is already gone, so negative offsets become 0. The stored
                // point is where MakeSlideImage draws the crop on its canvas.
                if (imgPoint.X < 0)
                    imgPoint.X = 0;
                if (imgPoint.Y < 0)
                    imgPoint.Y = 0;

                item.ImagePoint = imgPoint;

                FormatConvertedBitmap rgbCropBmp = new FormatConvertedBitmap();
                rgbCropBmp.BeginInit();
                rgbCropBmp.Source = cropBmp;
                rgbCropBmp.DestinationFormat = PixelFormats.Rgb24;
                rgbCropBmp.EndInit();

                item.CapturedImage = rgbCropBmp;
            }
        }

        /// <summary>
        /// Writes one frame file per row, in list order, named tempFrame_0000, tempFrame_0001 and
        /// so on. GIF and device picture frames are BMP and phone slide frames are JPEG, matching
        /// what the three savers read. The currently selected row is captured first so its latest
        /// edits are included. Returns false when a frame could not be written.
        /// </summary>
        private bool SaveCaptureImage()
        {
            try
            {
                // The selected row's latest edits are stored only when the selection changes, so
                // they are captured here first.
                SaveClipImage(ui_lsvImageThumbnail.SelectedItem as CustomDataRow);

                string slidesPath = _tempSaveDirectory;

                if (!Directory.Exists(slidesPath))
                    Directory.CreateDirectory(slidesPath);

                int i = 0;
                foreach (CustomDataRow item in ui_lsvImageThumbnail.Items)
                {
                    // Rows never shown, or reset by a resolution change, have no capture. They are
                    // fitted from the file instead: scaled to the view border along the wider
                    // side, centre-cropped to the clip box, and centred on a background-coloured
                    // canvas.
                    if (item.CapturedImage == null)
                    {
                        FileStream stream = new FileStream(item.FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);

                        BitmapImage myBitmapImage = new BitmapImage();
                        myBitmapImage.DecodeFailed += ((object sender, ExceptionEventArgs e) =>
                        {
                            throw new System.ArgumentException("Unsupported File");
                        });

                        myBitmapImage.BeginInit();
                        myBitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                        myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        myBitmapImage.StreamSource = stream;
                        myBitmapImage.EndInit();

                        if (myBitmapImage.CanFreeze)
                            myBitmapImage.Freeze();

                        stream.Close();
                        stream.Dispose();

                        // Example: a 1600x1200 photo has ratio 1.33, so with a border 500 wide the
                        // frame is 500 by 500*1200/1600 = 375. Portrait and square pictures take
                        // the border height and scale the width.
                        double WidthPer1Height = (double)myBitmapImage.PixelWidth / (double)myBitmapImage.PixelHeight;
                        int frameWidth=0;
                        int frameHeight=0;

                        if (WidthPer1Height > 1)
                        {
                            frameWidth = (int)ui_bdrPhotoMakerView.ActualWidth;
                            frameHeight = frameWidth * myBitmapImage.PixelHeight / myBitmapImage.PixelWidth;
                        }
                        else
                        {
                            frameHeight = (int)ui_bdrPhotoMakerView.ActualHeight;
                            frameWidth = (int)(frameHeight * WidthPer1Height);
                        }


                        Bitmap rawImg = ConvertBitmap(myBitmapImage);

                        Bitmap sizeFixedImg = new Bitmap(frameWidth, frameHeight);

                        using (Graphics g1 = Graphics.FromImage(sizeFixedImg))
                        {
                            g1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            // White is painted under the drawn picture.
                            g1.FillRectangle(System.Drawing.Brushes.White, 0, 0, frameWidth, frameHeight);
                            g1.DrawImage(rawImg, 0, 0, frameWidth, frameHeight);
                        }
                        BitmapSource fittedImg = getBitmapSourceFromBitmap(sizeFixedImg);

                        int x = 0;
                        int y = 0;
                        // A centring offset strictly between -1 and 0 would round down to 0 after
                        // the int cast and give a crop wider than the picture. Marking it -1 sends
                        // it down the narrower-than-box path. Example: fitted width 399 with a 400
                        // box gives -0.5, so x becomes -1.
                        if (((fittedImg.PixelWidth - ui_rtlClipBox.ActualWidth) / 2d) > -1 && (fittedImg.PixelWidth - ui_rtlClipBox.ActualWidth) / 2d < 0)
                            x = -1;
                        if(((fittedImg.PixelHeight - ui_rtlClipBox.ActualHeight) / 2d) > -1 && (fittedImg.PixelHeight - ui_rtlClipBox.ActualHeight) / 2d < 0)
                            y = -1;

                        // The cast applies before the integer division. Example: fitted 500x375
                        // with a 240x320 box gives x (500-240)/2 = 130 and y 55/2 = 27.
                        if (x==0)
                            x = (int)(fittedImg.PixelWidth - ui_rtlClipBox.ActualWidth) / 2;
                        if (y==0)
                            y = (int)(fittedImg.PixelHeight - ui_rtlClipBox.ActualHeight) / 2;

                        Int32Rect rect = new Int32Rect(x, y,
                            (int)ui_rtlClipBox.ActualWidth, (int)ui_rtlClipBox.ActualHeight);

                        // When the picture is narrower or shorter than the box, its full extent is
                        // kept, and centring happens when it is drawn onto the canvas below.
                        if(rect.X < 0)
                        {
                            rect.X = 0;
                            rect.Width = fittedImg.PixelWidth;
                        }

                        if (rect.Y < 0)
                        {
                            rect.Y = 0;
                            rect.Height = fittedImg.PixelHeight;
                        }

                        CroppedBitmap croppedBmp = new CroppedBitmap(fittedImg, rect);

                        Bitmap cropSrcImg = ConvertBitmap(croppedBmp);

                        Bitmap cropDstImg = new Bitmap(
                            (int)ui_rtlClipBox.ActualWidth, (int)ui_rtlClipBox.ActualHeight,
                            System.Drawing.Imaging.PixelFormat.Format24bppRgb);

                        using (Graphics g1 = Graphics.FromImage(cropDstImg))
                        {
                            System.Drawing.SolidBrush backGroundBrush = new System.Drawing.SolidBrush(GetColor(ui_rtlBackGroundBox.Fill as SolidColorBrush));
                            g1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            g1.FillRectangle(backGroundBrush, 0, 0, (int)ui_rtlClipBox.ActualWidth, (int)ui_rtlClipBox.ActualHeight);
                            // Centres the crop on the canvas. A crop the full size of the box
                            // lands at 0,0.
                            g1.DrawImage(cropSrcImg,
                                (int)((ui_rtlClipBox.ActualWidth - cropSrcImg.Width) / 2),
                                (int)((ui_rtlClipBox.ActualHeight - cropSrcImg.Height) / 2),
                                cropSrcImg.Width, cropSrcImg.Height);
                        }

                        // The index counts every row, so the zero-padded names tempFrame_0000,
                        // tempFrame_0001 and so on follow list order. That is the order the savers
                        // read them in.
                        if (_slideMode == SlideMode.MY_IMAGE || _slideMode == SlideMode.GIF_ANIMATION)
                            SaveBmp(getBitmapSourceFromBitmap(cropDstImg), slidesPath +
                                    "\\tempFrame_" + string.Format("{0:0000}", i) + ".bmp");
                        else if (_slideMode == SlideMode.PHONE_SLIDE)
                            SaveJpeg(getBitmapSourceFromBitmap(cropDstImg), slidesPath +
                                    "\\tempFrame_" + string.Format("{0:0000}", i) + ".jpg");
                    }
                    else
                    {
                        // Rows with a stored capture are composed from that capture at its stored
                        // position.
                        if (_slideMode == SlideMode.MY_IMAGE || _slideMode == SlideMode.GIF_ANIMATION)
                            SaveBmp(MakeSlideImage(item), slidesPath +
                                    "\\tempFrame_" + string.Format("{0:0000}", i) + ".bmp");
                        else if (_slideMode == SlideMode.PHONE_SLIDE)
                            SaveJpeg(MakeSlideImage(item), slidesPath +
                                    "\\tempFrame_" + string.Format("{0:0000}", i) + ".jpg");
                    }

                    i++;
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("PhotoSlide Error :" + e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a 24-bit canvas the size of the clip box, fills it with the current background
        /// colour, and draws the row's stored crop unscaled at its stored ImagePoint.
        /// </summary>
        private BitmapSource MakeSlideImage(CustomDataRow slideData)
        {
            Bitmap reSizeBmp = ConvertBitmap(slideData.CapturedImage);

            Bitmap backgroundBmp = new Bitmap(
                (int)ui_rtlClipBox.ActualWidth, (int)ui_rtlClipBox.ActualHeight,
                System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            using (Graphics g1 = Graphics.FromImage(backgroundBmp))
            {
                System.Drawing.SolidBrush backGroundBrush = new System.Drawing.SolidBrush(GetColor(ui_rtlBackGroundBox.Fill as SolidColorBrush));

                g1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g1.FillRectangle(backGroundBrush, 0, 0, (int)ui_rtlClipBox.ActualWidth, (int)ui_rtlClipBox.ActualHeight);

                g1.DrawImage(reSizeBmp, (int)slideData.ImagePoint.X, (int)slideData.ImagePoint.Y, reSizeBmp.Width, reSizeBmp.Height);
            }

            return getBitmapSourceFromBitmap(backgroundBmp);
        }
        #endregion

        #region GenImage/EncodeTCMFile

        /// <summary>
        /// Fills the encoder struct and calls the native encoder with the frame prefix, so
        /// SaveCaptureImage must already have written the BMP frames. The frame count is the row
        /// count, and the size is the clip box truncated to ints. The duration is the first row's
        /// DelayTime times 1000, so 2 gives 2000. The delay setters write every row, so the first
        /// row stands for all.
        /// </summary>
        private void SaveMyImage(string fileName)
        {
            int count = ui_lsvImageThumbnail.Items.Count;
            Size TGTSize = new Size((int)ui_rtlClipBox.ActualWidth,
                                    (int)ui_rtlClipBox.ActualHeight);
            int time = (ui_lsvImageThumbnail.Items[0] as CustomDataRow).DelayTime;
            string bmp_filename = _tempSaveDirectory + "\\tempFrame_";


            TCMENCODEINFO tcm_Encode;

            tcm_Encode.TCMVersion = (int)TCM_Ver.TCM_TCM3HiQ;
            tcm_Encode.num_of_frame = count;
            tcm_Encode.width = (int)TGTSize.Width;
            tcm_Encode.height = (int)TGTSize.Height;
            tcm_Encode.color = 65000;
            tcm_Encode.duration = (time * 1000);
            tcm_Encode.LimitSize = 1048576;

            MyPhotoEncodeEX(tcm_Encode, bmp_filename, fileName);
        }

        /// <summary>
        /// Starts a new container at the clip-box size and adds one JPEG frame per row by index,
        /// each with effect 0. The names must match those SaveCaptureImage wrote in the same row
        /// order. Frames are added only when InitNewAsl returns a positive value, but Finalize is
        /// called either way.
        /// </summary>
        private void SavePhoneSlide(string fileName)
        {
            SEALSCodec cls = new SEALSCodec();
            int frameCount = 0;
            int rtn = cls.InitNewAsl(fileName,
                                     (int)ui_rtlClipBox.ActualWidth,
                                     (int)ui_rtlClipBox.ActualHeight,
                                     2000,
                                     SEALSCodec.ASL_ROTATE.ASL_ROTATE_NO);

            string makerFrame;
            if (rtn > 0)
            {
                foreach (var item in ui_lsvImageThumbnail.Items)
                {
                    CustomDataRow item_ = (CustomDataRow)item;

                    makerFrame = _tempSaveDirectory + "\\tempFrame_" + string.Format("{0:0000}", frameCount) + ".jpg";

                    cls.AddItem(makerFrame, SEALSCodec.ASL_EFFECT.ASL_EFFECT_0);
                    frameCount++;
                }
            }

            cls.Finalize();
        }

        /// <summary>
        /// Reads back the consecutive BMP frames and feeds each to AnimatedGifEncoder. The delay is
        /// the first row's DelayTime times 1000. The GIF is built in memory and written in one go;
        /// FileMode.Create replaces any file already there. When no tempFrame_0000.bmp exists,
        /// nothing is written.
        /// </summary>
        private void SaveGifAnimation(string fileName)
        {
            string[] bmpFiles = GetBMPFilePaths(_tempSaveDirectory + "\\tempFrame_");

            if (bmpFiles != null && bmpFiles.Length > 0)
            {
                AnimatedGifEncoder GifEncoder = new AnimatedGifEncoder();
                GifEncoder.Start();
                GifEncoder.SetDelay((ui_lsvImageThumbnail.Items[0] as CustomDataRow).DelayTime * 1000);
                GifEncoder.SetRepeat(0);
                int i;
                for (i = 0; i < bmpFiles.Length; i++)
                {
                    FileStream stream = new FileStream(bmpFiles[i], FileMode.Open, FileAccess.Read, FileShare.Read);

                    BitmapImage myBitmapImage = new BitmapImage();

                    myBitmapImage.BeginInit();
                    myBitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    myBitmapImage.StreamSource = stream;
                    myBitmapImage.EndInit();

                    if (myBitmapImage.CanFreeze)
                        myBitmapImage.Freeze();
                    stream.Close();
                    stream.Dispose();

                    GifEncoder.AddFrame(ConvertBitmap(myBitmapImage));

                }
                GifEncoder.Finish();

                MemoryStream output = GifEncoder.Output();
                FileStream MyFileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
                MyFileStream.Write(output.ToArray(), 0, (int)output.Length);
                MyFileStream.Close();
            }
        }
        #endregion

        /// <summary>
        /// Collects prefix0000.bmp, prefix0001.bmp and so on, stopping at the first missing number,
        /// and returns null when the first is missing. Example: frames 0000 to 0002 plus 0004 give
        /// three paths. The export handlers empty the folder first, so frames left from an earlier,
        /// longer list are not picked up.
        /// </summary>
        private string[] GetBMPFilePaths(string filePrefix)
        {
            if (File.Exists(filePrefix + string.Format("{0:0000}", 0) + ".bmp"))
            {
                int i = 0;
                List<string> burstFileList = new List<string>();
                string filePath = filePrefix + string.Format("{0:0000}", i) + ".bmp";

                do
                {
                    burstFileList.Add(filePath);
                    i++;
                    filePath = filePrefix + string.Format("{0:0000}", i) + ".bmp";
                }
                while (File.Exists(filePath));

                return burstFileList.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Labels each row "i/N" in list order, so three rows become "1/3", "2/3" and "3/3". An
        /// empty list is left alone.
        /// </summary>
        private void ResetImageOrder()
        {
            if (ui_lsvImageThumbnail.Items.Count > 0)
            {
                int i = 1;
                foreach (CustomDataRow item in ui_lsvImageThumbnail.Items)
                {
                    item.Order = i.ToString() + "/" + ui_lsvImageThumbnail.Items.Count.ToString();

                    i++;
                }
            }

        }

        /// <summary>
        /// Index k gives scale (100-10k)/100, so 0 is full size and 3 is 0.7. The scale is centred
        /// horizontally at the top edge, so the canvas shrinks toward the top centre. The view then
        /// scrolls to the middle of its scrollable width. MoveImage uses the same formula to undo
        /// this scale.
        /// </summary>
        private void CbxSizeCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ui_cbxSizeCombo.SelectedIndex >= 0)
            {
                ui_grdPhotoMakerView.RenderTransform = new ScaleTransform((100 - ui_cbxSizeCombo.SelectedIndex * 10) / 100d, (100 - ui_cbxSizeCombo.SelectedIndex * 10) / 100d, ui_grdPhotoMakerView.ActualWidth / 2, 0);
                ui_scvView.ScrollToHorizontalOffset(ui_scvView.ScrollableWidth / 2);
            }
        }

        #region ImageViewMouseEvents
        /// <summary>
        /// Removing before adding keeps the wheel handler attached exactly once, even when
        /// MouseEnter fires more than once.
        /// </summary>
        private void ImgMainView_MouseEnter(object sender, MouseEventArgs e)
        {
            ui_grdPhotoMakerView.PreviewMouseWheel -= new MouseWheelEventHandler(ImgMainView_PreviewMouseWheel);
            ui_grdPhotoMakerView.PreviewMouseWheel += new MouseWheelEventHandler(ImgMainView_PreviewMouseWheel);
            Trace.WriteLine("ImageView Mouse Enter");
        }

        private void ImgMainView_MouseLeave(object sender, MouseEventArgs e)
        {
            ui_grdPhotoMakerView.PreviewMouseWheel -= new MouseWheelEventHandler(ImgMainView_PreviewMouseWheel);
            Trace.WriteLine("ImageView Mouse Leave");

            Point ptMouse = e.GetPosition(this);
            Point ptTopLeft = e.GetPosition(ui_imgMainView);
            Point ptBottomRight = new Point(ptTopLeft.X + ui_imgMainView.ActualWidth, ptTopLeft.Y + ui_imgMainView.ActualHeight);
            Rect rTest = new Rect(ptTopLeft, ptBottomRight);
            if (rTest.Contains(ptMouse))
            {
                ui_grdPhotoMakerView.PreviewMouseWheel += new MouseWheelEventHandler(ImgMainView_PreviewMouseWheel);
                Trace.WriteLine("ImageView Mouse Enter");
            }
        }

        private void ImgMainView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }

        /// <summary>
        /// The handler sits on the grid but starts a drag only when the pointer is over the image.
        /// Capturing the mouse to the grid keeps move and release events coming when the cursor
        /// leaves it.
        /// </summary>
        private void ImgMainView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ui_imgMainView.IsMouseOver)
            {
                _firstMargin = ui_imgMainView.Margin;
                _firstMovingPoint = e.GetPosition(this);

                _isMoving = true;

                e.MouseDevice.Capture(ui_grdPhotoMakerView);
            }
        }

        private void ImgMainView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Trace.WriteLine(string.Format("Mouse Button State : {0}", e.LeftButton.ToString()));

            // Checking the button again ignores moves after a release that the handler did not
            // see.
            if (_isMoving && e.LeftButton == MouseButtonState.Pressed)
            {
                Point movingPoint = new Point(_firstMovingPoint.X - e.GetPosition(this).X, _firstMovingPoint.Y - e.GetPosition(this).Y);
                MoveImage(movingPoint);
            }
        }

        /// <summary>
        /// Folds the finished drag into the stored offset. A drag of 30 to the right gives a vector
        /// of -30, so _MovedPoint.X drops by 30, and the centring formulas' "- _MovedPoint.X" keeps
        /// the image 30 right of centre. Mouse capture is released and the hand cursor set again.
        /// </summary>
        private void ImgMainView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_isMoving)
            {
                Point movingPoint = new Point(_firstMovingPoint.X - e.GetPosition(this).X, _firstMovingPoint.Y - e.GetPosition(this).Y);
                _MovedPoint.X += movingPoint.X;
                _MovedPoint.Y += movingPoint.Y;

                _isMoving = false;

                e.MouseDevice.Capture(null);
            }

            ui_imgMainView.Cursor = Cursors.Hand;
        }
        #endregion

        /// <summary>
        /// Parses the selected item's text by splitting on uppercase 'X' and sizes the clip and
        /// background boxes from it, so "240X320" gives 240 wide by 320 tall. Every row except the
        /// selected one loses its capture and stored layout, so export refits those rows from their
        /// files. The zoom combo goes back to index 0.
        /// </summary>
        private void CbxResolution_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ui_cbxResolution.SelectedItem != null)
            {
                ComboBoxItem pSelItem = ui_cbxResolution.SelectedItem as ComboBoxItem;
                string[] pSplit = pSelItem.Content.ToString().Split('X');

                ui_rtlClipBox.Width = double.Parse(pSplit[0]);
                ui_rtlClipBox.Height = double.Parse(pSplit[1]);

                ui_rtlBackGroundBox.Width = double.Parse(pSplit[0]);
                ui_rtlBackGroundBox.Height = double.Parse(pSplit[1]);

                foreach (CustomDataRow item in ui_lsvImageThumbnail.Items)
                {
                    if(!item.Equals(ui_lsvImageThumbnail.SelectedItem as CustomDataRow))
                    {
                        item.CapturedImage = null;
                        item.ImageMargin = new Thickness(0);
                        item.ImagePanelSize = new Size(0, 0);
                        item.MovedPoint = new Point(0, 0);
                    }
                }

                ui_cbxSizeCombo.SelectedIndex = 0;

                ui_imgMainView.UpdateLayout();
            }
        }

        #region AddImageClickButton EventHandlers
        /// <summary>
        /// Shows a modal picker for pictures. When the total would pass the cap, a warning shows
        /// how many more fit, yet rows are still added up to the cap, and reaching the cap turns
        /// the add button off. Example: in GIF mode with 18 rows and 5 files picked, the warning
        /// says 2, two rows are added, and add is turned off.
        /// </summary>
        private void Btn_OpenPhotoFile(object sender, RoutedEventArgs e)
        {
            OpenFileWindow openWindow = new OpenFileWindow();
            string photoFilter = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref photoFilter, EMediaType.FENLEVEL_MEDIA_CATEGORY_PICTURE, EMediaType.FULLNAME);

            // The filter from FileFormat is used without its last character.
            openWindow.Filter = photoFilter.Substring(0, photoFilter.Length - 1);
            openWindow.FolderSelectable = false;
            openWindow.MultiSelect = true;

            openWindow.ThumbnailViewMode = true;

            MessageBoxFrame framePopup = new MessageBoxFrame(openWindow, Res.CMN_Add_File);
            WidgetEventAgent.PopupSubFrame(this, framePopup, true);

            if (framePopup.ReturnMessageBoxResult == MessageBoxResult.OK && (openWindow.FileNames.Length > 0))
            {
                ObservableCollection<CustomDataRow> expandoList = ui_lsvImageThumbnail.DataContext as ObservableCollection<CustomDataRow>;

                int sumCount = ui_lsvImageThumbnail.Items.Count + openWindow.FileNames.Length;
                string stringMessage;
                string maxInfo;
                if (_slideMode == SlideMode.PHONE_SLIDE)
                {
                    if (sumCount > PhotoMakerMaxCountPhone)
                    {
                        stringMessage = string.Format(Res.CTM_PhotoSlideMaxInfo2, (PhotoMakerMaxCountPhone - ui_lsvImageThumbnail.Items.Count).ToString());
                        WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.ERROR, stringMessage, Res.CTM_PhotoSlide, CalleVex.UI.Dialogs.MessageBoxOption.None);
                    }
                }
                else if (sumCount > PhotoMakerMaxCount)
                {
                    maxInfo = string.Format(Res.CTM_PhotoSlideMaxInfo2, (PhotoMakerMaxCount - ui_lsvImageThumbnail.Items.Count).ToString());
                    WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.ERROR, maxInfo, Res.CTM_PhotoSlide, CalleVex.UI.Dialogs.MessageBoxOption.None);
                }

                int itemsCount = ui_lsvImageThumbnail.Items.Count;
                foreach (string fileItem in openWindow.FileNames)
                {
                    // In phone slide mode, fewer than the smaller cap also passes the larger-cap
                    // check, because the smaller cap is below the larger one.
                    if (_slideMode == SlideMode.PHONE_SLIDE && itemsCount >= PhotoMakerMaxCountPhone)
                    {
                        ui_AddPhoto.IsEnabled = false;
                        break;
                    }
                    else
                        if (itemsCount >= PhotoMakerMaxCount)
                        {
                            ui_AddPhoto.IsEnabled = false;
                            break;
                        }

                    expandoList.Add(new CustomDataRow(fileItem, 2));

                    itemsCount++;
                }

                // Setting null and then the same collection again raises DataContextChanged, and
                // its handler renumbers the rows.
                ui_lsvImageThumbnail.DataContext = null;
                ui_lsvImageThumbnail.DataContext = expandoList;

                if (ui_lsvImageThumbnail.Items.Count > 0)
                {
                    // Save is on only in GIF mode and send only in the two device modes.
                    if (_slideMode == SlideMode.MY_IMAGE || _slideMode == SlideMode.PHONE_SLIDE)
                    {
                        ui_btnSave.IsEnabled = false;
                        ui_btnSendToDevice.IsEnabled = true;
                    }
                    else
                    {
                        ui_btnSave.IsEnabled = true;
                        ui_btnSendToDevice.IsEnabled = false;
                    }

                    // Selecting the first row when nothing is selected brings a picture into the
                    // main view.
                    if(ui_lsvImageThumbnail.SelectedItem == null)
                    {
                        ui_lsvImageThumbnail.SelectedIndex = 0;
                        _currentSelectedIndex = ui_lsvImageThumbnail.SelectedIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Copies SelectedItems first, because removing rows changes that collection while it is
        /// being enumerated. If the shown file is among the removed rows, the main view is blanked.
        /// The add button comes back on once the count drops below the current mode's cap. With
        /// nothing selected, a notice is shown and nothing changes.
        /// </summary>
        private void Btn_RemovePhotoItem(object sender, RoutedEventArgs e)
        {
            if (ui_lsvImageThumbnail.SelectedItems.Count > 0)
            {
                ObservableCollection<CustomDataRow> removeList = new ObservableCollection<CustomDataRow>();

                foreach (CustomDataRow removeItem in ui_lsvImageThumbnail.SelectedItems)
                {
                    removeList.Add(removeItem);
                }

                ObservableCollection<CustomDataRow> dataContext = ui_lsvImageThumbnail.DataContext as ObservableCollection<CustomDataRow>;

                foreach (CustomDataRow item in removeList)
                {
                    dataContext.Remove(item);
                    if (item.FilePath == _currentOpenedFilePath)
                    {
                        ui_imgMainView.Source = null;
                        ui_imgMainView.DataContext = null;
                    }
                }

                // The same instance raises no DataContextChanged, so rows are renumbered
                // explicitly below.
                ui_lsvImageThumbnail.DataContext = dataContext;

                if (ui_lsvImageThumbnail.Items.Count == 0)
                {
                    ui_btnSendToDevice.IsEnabled = false;
                    ui_btnSave.IsEnabled = false;
                }
                else
                {
                    if (!ui_AddPhoto.IsEnabled)
                    {
                        if (_slideMode == SlideMode.PHONE_SLIDE && ui_lsvImageThumbnail.Items.Count < PhotoMakerMaxCountPhone)
                            ui_AddPhoto.IsEnabled = true;
                        else if((_slideMode == SlideMode.GIF_ANIMATION || _slideMode == SlideMode.MY_IMAGE) && ui_lsvImageThumbnail.Items.Count < PhotoMakerMaxCount)
                            ui_AddPhoto.IsEnabled = true;
                    }
                }

                if (ui_lsvImageThumbnail.Items.Count > 0)
                {
                    ResetImageOrder();
                    if(ui_lsvImageThumbnail.SelectedItem == null)
                    {
                        ui_lsvImageThumbnail.SelectedIndex = 0;
                        _currentSelectedIndex = ui_lsvImageThumbnail.SelectedIndex;
                    }
                }
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.NOTICE, Res.IVW_PleaseSelectImage, Res.CMN_Warning, CalleVex.UI.Dialogs.MessageBoxOption.None);
            }
        }
        #endregion

        /// <summary>
        /// Steps back one row and wraps to the last row from the first row or from no selection
        /// (-1).
        /// </summary>
        private void BtnImageThumbnailPrev_Click(object sender, RoutedEventArgs e)
        {
            if (ui_lsvImageThumbnail.Items.Count > 0)
            {
                if (ui_lsvImageThumbnail.SelectedIndex <= 0 && ui_lsvImageThumbnail.Items.Count > 0)
                    ui_lsvImageThumbnail.SelectedIndex = ui_lsvImageThumbnail.Items.Count - 1;
                else
                    ui_lsvImageThumbnail.SelectedIndex = ui_lsvImageThumbnail.SelectedIndex - 1;

                ui_lsvImageThumbnail.ScrollIntoView(ui_lsvImageThumbnail.SelectedItem);
            }
        }

        /// <summary>
        /// Steps forward and wraps from the last row to the first. With no selection (-1), it
        /// selects row 0.
        /// </summary>
        private void BtnImageThumbnailNext_Click(object sender, RoutedEventArgs e)
        {
            if (ui_lsvImageThumbnail.Items.Count > 0)
            {
                if (ui_lsvImageThumbnail.SelectedIndex == ui_lsvImageThumbnail.Items.Count - 1 && ui_lsvImageThumbnail.Items.Count > 0)
                    ui_lsvImageThumbnail.SelectedIndex = 0;
                else
                    ui_lsvImageThumbnail.SelectedIndex = ui_lsvImageThumbnail.SelectedIndex + 1;

                ui_lsvImageThumbnail.ScrollIntoView(ui_lsvImageThumbnail.SelectedItem);
            }
        }

        private void ListBox_CleanUpVirtualizedItem(object sender, RoutedEventArgs e)
        {
        }

        private void LsvImageThumbnail_PreviewKeyDown(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Empties the temp folder, picks the file filter for the mode, and writes the frames
        /// before asking for the output path. A frame failure returns before the dialog opens. If
        /// no name comes back, nothing is encoded and the frames stay in the folder. The chosen
        /// path is recorded for later sends.
        /// </summary>
        private void BtnSaveFolder(object sender, RoutedEventArgs e)
        {
            if (!Directory.Exists(_tempSaveDirectory))
                Directory.CreateDirectory(_tempSaveDirectory);    //create directory

            string[] fileList = Directory.GetFiles(_tempSaveDirectory);

            foreach (string file in fileList)
                File.Delete(file);

            SaveFileWindow saveWindow = new SaveFileWindow();

            if (_slideMode == SlideMode.MY_IMAGE)
                saveWindow.Filter = Res.CMN_AllSupportedMediaType + "(*.mgi) |*.mgi";
            else if (_slideMode == SlideMode.PHONE_SLIDE)
                saveWindow.Filter = Res.CMN_AllSupportedMediaType + "(*.asl) |*.asl";
            else
                saveWindow.Filter = Res.CMN_AllSupportedMediaType + "(*.gif) |*.gif";

            if (!SaveCaptureImage())
                return;

            MessageBoxFrame framePopup = new MessageBoxFrame(saveWindow, Res.CMN_SaveAs_File);
            WidgetEventAgent.PopupSubFrame(this, framePopup, true);

            if (!string.IsNullOrEmpty(saveWindow.FileName))
            {
                if (_slideMode == SlideMode.MY_IMAGE)
                    SaveMyImage(saveWindow.FileName);
                else if (_slideMode == SlideMode.PHONE_SLIDE)
                    SavePhoneSlide(saveWindow.FileName);
                else
                    SaveGifAnimation(saveWindow.FileName);

                _savedFilePath = saveWindow.FileName;
            }
        }

        /// <summary>
        /// GIF mode: send off, delay control on, save on only when rows exist. The add button
        /// follows the larger cap.
        /// </summary>
        private void Btn_GifAnimation(object sender, RoutedEventArgs e)
        {
            _slideMode = SlideMode.GIF_ANIMATION;
            ui_btnSendToDevice.IsEnabled = false;
            ui_btnSetSeconds.IsEnabled = true;

            if (ui_lsvImageThumbnail.Items.Count == 0)
            {
                ui_btnSave.IsEnabled = false;
            }
            else
                ui_btnSave.IsEnabled = true;

            if (ui_lsvImageThumbnail.Items.Count >= PhotoMakerMaxCount)
                ui_AddPhoto.IsEnabled = false;
            else
                ui_AddPhoto.IsEnabled = true;
        }

        /// <summary>
        /// Phone slide mode: save off, delay control off, send on only when rows exist. Rows
        /// already past the smaller cap are kept; only the add button turns off.
        /// </summary>
        private void Btn_PhoneSlide(object sender, RoutedEventArgs e)
        {
            _slideMode = SlideMode.PHONE_SLIDE;
            ui_btnSave.IsEnabled = false;
            ui_btnSetSeconds.IsEnabled = false;

            if (ui_lsvImageThumbnail.Items.Count == 0)
            {
                ui_btnSendToDevice.IsEnabled = false;
            }
            else
                ui_btnSendToDevice.IsEnabled = true;

            if (ui_lsvImageThumbnail.Items.Count >= PhotoMakerMaxCountPhone)
                ui_AddPhoto.IsEnabled = false;
            else
                ui_AddPhoto.IsEnabled = true;

            
        }

        /// <summary>
        /// Device picture mode: save off, delay control on, send on only when rows exist. The add
        /// button follows the larger cap.
        /// </summary>
        private void Btn_MyImage(object sender, RoutedEventArgs e)
        {
            _slideMode = SlideMode.MY_IMAGE;
            ui_btnSave.IsEnabled = false;
            ui_btnSetSeconds.IsEnabled = true;

            if (ui_lsvImageThumbnail.Items.Count == 0)
            {
                ui_btnSendToDevice.IsEnabled = false;
            }
            else
                ui_btnSendToDevice.IsEnabled = true;

            if (ui_lsvImageThumbnail.Items.Count >= PhotoMakerMaxCount)
                ui_AddPhoto.IsEnabled = false;
            else
                ui_AddPhoto.IsEnabled = true;
        }

        /// <summary>
        /// Before the new row is loaded, the outgoing row at _currentSelectedIndex gets the view's
        /// current crop, margin, actual size and drag offset. The index is clamped in case rows
        /// were removed since it was set. A blank view (null Source) skips this step. The clear
        /// selection that removals cause (-1) is ignored.
        /// </summary>
        private void LsvImageThumbnail_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lbTest = sender as ListBox;
            if (lbTest.SelectedIndex == -1)
                return;

            //SaveIndex Image
            if (_currentSelectedIndex >= 0 && ui_imgMainView.Source!=null)
            {
                if (_currentSelectedIndex >= lbTest.Items.Count)
                    _currentSelectedIndex = lbTest.Items.Count-1;

                CustomDataRow items = lbTest.Items[_currentSelectedIndex] as CustomDataRow;
                SaveClipImage(items);
                items.ImageMargin = ui_imgMainView.Margin;

                if (!double.IsNaN(ui_imgMainView.ActualWidth) && !double.IsNaN(ui_imgMainView.ActualHeight))                
                    items.ImagePanelSize = new Size(ui_imgMainView.ActualWidth, ui_imgMainView.ActualHeight);
                else
                    items.ImagePanelSize = new Size(0, 0);

                // The offset is stored only when a component is positive. Otherwise the row keeps
                // its earlier MovedPoint.
                if(_MovedPoint.X > 0 || _MovedPoint.Y > 0)
                    items.MovedPoint = _MovedPoint;
            }
            _currentSelectedIndex = lbTest.SelectedIndex;
            
            LoadImage(lbTest.SelectedItem as CustomDataRow);

            // Applies the zoom scale again after loading. This time the horizontal origin is half
            // the border's width.
            if (ui_cbxSizeCombo.SelectedIndex >= 0)
                ui_grdPhotoMakerView.RenderTransform = new ScaleTransform((100 - ui_cbxSizeCombo.SelectedIndex * 10) / 100d, (100 - ui_cbxSizeCombo.SelectedIndex * 10) / 100d, ui_bdrPhotoMakerView.ActualWidth / 2, 0);
        }

        #region RetioControl
        /// <summary>
        /// Stretches the image to exactly the clip box size, which can change its aspect ratio,
        /// clears the drag offset and centres the image.
        /// </summary>
        private void Btn_SetScreenView(object sender, RoutedEventArgs e)
        {
            if (ui_imgMainView.Source != null)
            {
                ui_imgMainView.Width = ui_rtlClipBox.Width;
                ui_imgMainView.Height = ui_rtlClipBox.Height;

                _MovedPoint.X = 0;
                _MovedPoint.Y = 0;

                ui_imgMainView.Margin = new Thickness(
                    (ui_grdPhotoMakerView.ActualWidth - ui_imgMainView.Width) / 2 - _MovedPoint.X,
                    (ui_grdPhotoMakerView.ActualHeight - ui_imgMainView.Height) / 2 - _MovedPoint.Y,
                    (ui_grdPhotoMakerView.ActualWidth - ui_imgMainView.Width) / 2 + _MovedPoint.X,
                    (ui_grdPhotoMakerView.ActualHeight - ui_imgMainView.Height) / 2 + _MovedPoint.Y);
            }
        }

        /// <summary>
        /// Shows the picture at its pixel size and keeps the drag offset. The cast holds because
        /// LoadImage always assigns a BitmapImage.
        /// </summary>
        private void Btn_SetOriginalView(object sender, RoutedEventArgs e)
        {
            if (ui_imgMainView.Source != null)
            {
                ui_imgMainView.Width = (ui_imgMainView.Source as BitmapImage).PixelWidth;
                ui_imgMainView.Height = (ui_imgMainView.Source as BitmapImage).PixelHeight;

                ui_imgMainView.Margin = new Thickness(
                    (ui_grdPhotoMakerView.ActualWidth - ui_imgMainView.Width) / 2 - _MovedPoint.X,
                    (ui_grdPhotoMakerView.ActualHeight - ui_imgMainView.Height) / 2 - _MovedPoint.Y,
                    (ui_grdPhotoMakerView.ActualWidth - ui_imgMainView.Width) / 2 + _MovedPoint.X,
                    (ui_grdPhotoMakerView.ActualHeight - ui_imgMainView.Height) / 2 + _MovedPoint.Y);
            }
        }
        #endregion

        #region slider

        /// <summary>
        /// Shows the displayed width as a percentage of the pixel width, so an 800-pixel picture
        /// shown 400 wide reads 50%. The slider handler is removed while Value is set, so this
        /// update does not start a resize.
        /// </summary>
        private void ImgMainView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ui_imgMainView.Source != null)
            {
                ui_sldImageSize.ValueChanged -= new RoutedPropertyChangedEventHandler<double>(SldImageSize_ValueChanged);

                if (ui_imgMainView.Source == null)
                    ui_sldImageSize.Value = 10;
                else
                    ui_sldImageSize.Value = ui_imgMainView.ActualWidth / (ui_imgMainView.Source as BitmapImage).PixelWidth * 100;

                ui_txtRatio.Text = ((int)ui_sldImageSize.Value).ToString() + "%";

                ui_sldImageSize.ValueChanged += new RoutedPropertyChangedEventHandler<double>(SldImageSize_ValueChanged);
            }
        }

        /// <summary>
        /// Stops the snap-to-250 assignment below from snapping again when it re-enters the
        /// handler.
        /// </summary>
        bool _isHold = false;

        /// <summary>
        /// Sets the height to PixelHeight times value/100 and derives the width from the current
        /// aspect ratio, then recentres less the drag offset. Example: a 600-pixel-tall picture at
        /// 50 gets height 300. SizeChanged is removed meanwhile, so the slider is not pushed back.
        /// Values above 220 and up to 280 snap to 250; the re-entrant call sees _isHold and returns
        /// before snapping again.
        /// </summary>
        private void SldImageSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (ui_imgMainView.Source != null)
            {
                ui_imgMainView.SizeChanged -= new SizeChangedEventHandler(ImgMainView_SizeChanged);

                ResizeImage((int)(e.NewValue - 100), (ui_imgMainView.Source as BitmapImage).PixelHeight * e.NewValue / 100.0f);

                double originWidthPer1Height = ui_imgMainView.ActualWidth / ui_imgMainView.ActualHeight;
                ui_imgMainView.Height = (ui_imgMainView.Source as BitmapImage).PixelHeight * e.NewValue / 100.0f;
                ui_imgMainView.Width = ui_imgMainView.Height * originWidthPer1Height;

                ui_imgMainView.Margin = new Thickness(
                    (ui_grdPhotoMakerView.ActualWidth - ui_imgMainView.Width) / 2 - _MovedPoint.X,
                    (ui_grdPhotoMakerView.ActualHeight - ui_imgMainView.Height) / 2 - _MovedPoint.Y,
                    (ui_grdPhotoMakerView.ActualWidth - ui_imgMainView.Width) / 2 + _MovedPoint.X,
                    (ui_grdPhotoMakerView.ActualHeight - ui_imgMainView.Height) / 2 + _MovedPoint.Y);

                ui_txtRatio.Text = ((int)ui_sldImageSize.Value).ToString() + "%";

                ui_imgMainView.SizeChanged += new SizeChangedEventHandler(ImgMainView_SizeChanged);

                if (_isHold)
                    return;

                if (e.NewValue > 220 && e.NewValue <= 280)
                {
                    _isHold = true;
                    (sender as Slider).Value = 250;
                    _isHold = false;
                }
            }
        }
        #endregion


        /// <summary>
        /// The background box takes the selected item as its brush. GetColor later reads it as a
        /// SolidColorBrush when frames are painted.
        /// </summary>
        private void CbxBackGround_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ui_rtlBackGroundBox.Fill = ui_cbxBackGround.SelectedItem as Brush;
        }

        /// <summary>
        /// Opens the delay dialog set to the first row's delay. Items[0] is read, so the list must
        /// not be empty.
        /// </summary>
        private void Btn_SetDelayTiming(object sender, RoutedEventArgs e)
        {
            TimeSetting timeSettingPage = new TimeSetting((ui_lsvImageThumbnail.Items[0] as CustomDataRow).DelayTime);
            SubFrame framePopup_ = new MessageBoxFrame(timeSettingPage, Res.SCH_MainWnd_TimerSetting);
            timeSettingPage.SubFrameInstance = framePopup_;
            framePopup_.PreviewClose += new FeedbackEventHandler(SettingPopup_PreviewClose);
            WidgetEventAgent.PopupSubFrame(this, framePopup_, true);
        }

        /// <summary>
        /// Finds the dialog as the popup panel's first child. Only ConfirmStatus 1 writes its
        /// value, and it writes it to every row.
        /// </summary>
        private void SettingPopup_PreviewClose(object sender, FeedbackEventArgs e)
        {
            TimeSetting timeSetting_ = (sender as SubFrame).MainPanel.Children[0] as TimeSetting;

            if (timeSetting_.ConfirmStatus == 1)
            {
                foreach (CustomDataRow item in ui_lsvImageThumbnail.Items)
                {
                    item.DelayTime = timeSetting_.SettingValue;
                }
            }
        }

        /// <summary>
        /// Runs the same fit-and-crop as SaveCaptureImage for rows without a capture, but stores
        /// the result on the row instead of writing a file. It then opens PreviewSlide with the
        /// list, the background brush and the clip size. Unlike export, it loads pictures through
        /// GDI+ from the path and disposes the intermediate bitmaps as it goes.
        /// </summary>
        private void Btn_PreviewPhotoSlide(object sender, RoutedEventArgs e)
        {
            if (ui_lsvImageThumbnail.Items.Count <= 0)
                return;

                // The selected row's latest edits are captured first, so the preview shows them.
                SaveClipImage(ui_lsvImageThumbnail.SelectedItem as CustomDataRow);

                foreach (CustomDataRow item in ui_lsvImageThumbnail.Items)
                {
                    if (item.CapturedImage == null)
                    {
                        FileStream stream = new FileStream(item.FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);

                        BitmapImage myBitmapImage = new BitmapImage();
                        myBitmapImage.DecodeFailed += ((object decodeSender, ExceptionEventArgs decodeArgs) =>
                        {
                            throw new System.ArgumentException("Unsupported File");
                        });

                        myBitmapImage.BeginInit();
                        myBitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                        myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        myBitmapImage.StreamSource = stream;
                        myBitmapImage.EndInit();

                        if (myBitmapImage.CanFreeze)
                            myBitmapImage.Freeze();
                        stream.Close();
                        stream.Dispose();

                        double WidthPer1Height = (double)(myBitmapImage.PixelWidth) / (double)(myBitmapImage.PixelHeight);
                        int frameWidth=0;
                        int frameHeight=0;

                        if (WidthPer1Height > 1)
                        {
                            frameWidth = (int)ui_bdrPhotoMakerView.ActualWidth;
                            frameHeight = frameWidth * (myBitmapImage.PixelHeight) / (myBitmapImage.PixelWidth);
                        }
                        else
                        {
                            frameHeight = (int)ui_bdrPhotoMakerView.ActualHeight;
                            frameWidth = (int)(frameHeight * WidthPer1Height);
                        }


                        // This GDI+ bitmap keeps the file open until it is disposed a few lines
                        // below.
                        Bitmap rawImg = ConvertBitmap(item.FilePath);

                        Bitmap sizeFixedImg = new Bitmap(frameWidth, frameHeight);

                        using (Graphics g1 = Graphics.FromImage(sizeFixedImg))
                        {
                            g1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            g1.FillRectangle(System.Drawing.Brushes.White, 0, 0, frameWidth, frameHeight);
                            g1.DrawImage(rawImg, 0, 0, frameWidth, frameHeight);
                            g1.Dispose();
                        }
                        BitmapSource fittedImg = getBitmapSourceFromBitmap(sizeFixedImg);

                        rawImg.Dispose();
                        rawImg = null;

                        sizeFixedImg.Dispose();
                        sizeFixedImg = null;

                        GC.Collect();

                        int x = 0;
                        int y = 0;
                        if (((fittedImg.PixelWidth - ui_rtlClipBox.ActualWidth) / 2d) > -1 && (fittedImg.PixelWidth - ui_rtlClipBox.ActualWidth) / 2d < 0)
                            x = -1;
                        if (((fittedImg.PixelHeight - ui_rtlClipBox.ActualHeight) / 2d) > -1 && (fittedImg.PixelHeight - ui_rtlClipBox.ActualHeight) / 2d < 0)
                            y = -1;

                        if (x == 0)
                            x = (int)(fittedImg.PixelWidth - ui_rtlClipBox.ActualWidth) / 2;
                        if (y == 0)
                            y = (int)(fittedImg.PixelHeight - ui_rtlClipBox.ActualHeight) / 2;

                        Int32Rect rect = new Int32Rect(x, y,
                            (int)ui_rtlClipBox.ActualWidth, (int)ui_rtlClipBox.ActualHeight);

                        if (rect.X < 0)
                        {
                            rect.X = 0;
                            rect.Width = fittedImg.PixelWidth;
                        }

                        if (rect.Y < 0)
                        {
                            rect.Y = 0;
                            rect.Height = fittedImg.PixelHeight;
                        }

                        CroppedBitmap croppedBmp = new CroppedBitmap(fittedImg, rect);

                        Bitmap cropSrcImg = ConvertBitmap(croppedBmp);

                        Bitmap cropDstImg = new Bitmap(
                            (int)ui_rtlClipBox.ActualWidth, (int)ui_rtlClipBox.ActualHeight,
                            System.Drawing.Imaging.PixelFormat.Format24bppRgb);

                        using (Graphics g1 = Graphics.FromImage(cropDstImg))
                        {
                            System.Drawing.SolidBrush backGroundBrush = new System.Drawing.SolidBrush(GetColor(ui_rtlBackGroundBox.Fill as SolidColorBrush));
                            g1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            g1.FillRectangle(backGroundBrush, 0, 0, (int)ui_rtlClipBox.ActualWidth, (int)ui_rtlClipBox.ActualHeight);

                            g1.DrawImage(cropSrcImg,
                                (int)((ui_rtlClipBox.ActualWidth - cropSrcImg.Width) / 2),
                                (int)((ui_rtlClipBox.ActualHeight - cropSrcImg.Height) / 2),
                                cropSrcImg.Width, cropSrcImg.Height);

                            g1.Dispose();
                        }

                        // Storing the fitted frame on the row means later previews and exports
                        // reuse it rather than refitting from the file.
                        item.CapturedImage = getBitmapSourceFromBitmap(cropDstImg);

                        cropSrcImg.Dispose();
                        cropSrcImg = null;

                        cropDstImg.Dispose();
                        cropDstImg = null;

                        GC.Collect();
                    }
                }

            PreviewSlide previewSlide = new PreviewSlide(
                ui_lsvImageThumbnail.DataContext as ObservableCollection<CustomDataRow>,
                new System.Drawing.SolidBrush(GetColor(ui_rtlBackGroundBox.Fill as SolidColorBrush)),
                (int)ui_rtlClipBox.ActualWidth, (int)ui_rtlClipBox.ActualHeight);

            SubFrame framePopup_ = new MessageBoxFrame(previewSlide, Res.CTM_PhotoSlide);
            previewSlide.SubFrameInstance = framePopup_;
            WidgetEventAgent.PopupSubFrame(this, framePopup_, true);
        }

        /// <summary>
        /// Empties the temp folder and parses the resolution as two ints. Device picture mode
        /// writes frames and encodes MyPhoto.mgi natively. Phone slide mode writes JPEG frames and
        /// builds MySlide.asl. Any other mode sends the last saved path. The dialog's boolean
        /// argument is true only for device picture mode. A frame failure returns before any dialog
        /// opens.
        /// </summary>
        private void Btn_SendToDevice(object sender, RoutedEventArgs e)
        {
            if (!Directory.Exists(_tempSaveDirectory))
                Directory.CreateDirectory(_tempSaveDirectory);    //create directory

            string[] fileList = Directory.GetFiles(_tempSaveDirectory);

            foreach (string file in fileList)
                File.Delete(file);

            string[] resolution = (ui_cbxResolution.SelectedItem as ComboBoxItem).Content.ToString().Split('X');
            int width = 0;
            int height = 0;

            width = int.Parse(resolution[0]);
            height = int.Parse(resolution[1]);

                SendPhotoSlideToDevice sendDialog;
                if (_slideMode == SlideMode.MY_IMAGE)
                {
                    if (!SaveCaptureImage())
                        return;

                    string saveToDevicePath = _tempSaveDirectory + "\\MyPhoto.mgi";

                    if (!string.IsNullOrEmpty(saveToDevicePath))
                    {
                        SaveMyImage(saveToDevicePath);
                        _savedFilePath = saveToDevicePath;
                    }

                    sendDialog = new SendPhotoSlideToDevice(_savedFilePath, true, width, height);
                }
                else if (_slideMode == SlideMode.PHONE_SLIDE)
                {
                    if (!SaveCaptureImage())
                        return;
                    // This only warns; the slide file is still built with every row.
                    if (ui_lsvImageThumbnail.Items.Count > PhotoMakerMaxCountPhone)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.ERROR, Res.CTM_PhotoSlideMaxInfo3, Res.CTM_PhotoSlide, CalleVex.UI.Dialogs.MessageBoxOption.None);
                    }

                    string saveToDevicePath = _tempSaveDirectory + "\\MySlide.asl";

                    if (!string.IsNullOrEmpty(saveToDevicePath))
                    {
                        SavePhoneSlide(saveToDevicePath);
                        _savedFilePath = saveToDevicePath;
                    }

                    sendDialog = new SendPhotoSlideToDevice(_savedFilePath, false, width, height);
                }
                else
                {
                    sendDialog = new SendPhotoSlideToDevice(_savedFilePath, false, width, height);
                }

                SubFrame framePopup_ = new MessageBoxFrame(sendDialog, Res.CTM_SendToDevice);
                sendDialog.SubFrameInstance = framePopup_;
                WidgetEventAgent.PopupSubFrame(this, framePopup_, true);
        }

        /// <summary>
        /// Writes the control's value, cast to int, to every row. The decimal cast truncates toward
        /// zero, so 2.7 becomes 2.
        /// </summary>
        private void BtnSetSeconds_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
        {
            foreach (CustomDataRow item in ui_lsvImageThumbnail.Items)
            {
                item.DelayTime = (int)e.NewValue;
            }
        }

        /// <summary>
        /// Renumbers the rows whenever a different collection is assigned.
        /// </summary>
        private void LsvImageThumbnail_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ResetImageOrder();
        }

        /// <summary>
        /// Keeps the grid at least as tall as the clip box. Otherwise the grid fills the scroll
        /// viewer's height.
        /// </summary>
        private void ui_rtlClipBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ui_scvView.ActualHeight < ui_rtlClipBox.ActualHeight)
                ui_grdPhotoMakerView.Height = ui_rtlClipBox.ActualHeight;
            else
                ui_grdPhotoMakerView.Height = ui_scvView.ActualHeight;
        }

        /// <summary>
        /// Stops the context menu when the right-click comes from inside a ScrollBar, found by
        /// walking up from the original source. Any exception from the search is swallowed, and the
        /// menu then opens as usual.
        /// </summary>
        private void PART_HorizontalScrollBar_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                ScrollBar scrollBar = VisualTreeSearch.FindByParentType(e.OriginalSource as DependencyObject, typeof(ScrollBar)) as ScrollBar;
                if (scrollBar != null)
                {
                    e.Handled = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                string eMsg = ex.Message;

            }
        }

        /// <summary>
        /// Same scroll-bar check as the horizontal scroll bar handler, attached at the scroll
        /// viewer.
        /// </summary>
        private void ScrollViewer_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                ScrollBar scrollBar = VisualTreeSearch.FindByParentType(e.OriginalSource as DependencyObject, typeof(ScrollBar)) as ScrollBar;
                if (scrollBar != null)
                {
                    e.Handled = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                string eMsg = ex.Message;

            }
        }
    }
}
