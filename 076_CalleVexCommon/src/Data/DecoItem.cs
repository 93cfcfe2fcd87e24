/*
 * Describes one diary decoration (text memo, image or picture) and turns it into a WPF bitmap and
 * canvas coordinates for a scroll view. GetDiaryDeco fills an item from a device property list,
 * and PhoneInfo must be assigned afterwards because the background, visibility and view bitmap can
 * ask it for a brush. DecoView lazily decodes ImageBuffer through MakeDecoItem, which renders by
 * decoKind, then keys out magenta and caches the result. The scale and canvas properties map
 * device coordinates onto the 194 by 250 view using LCDWidth and LCDHeight. TodayDecoItem adds a
 * date, an index and a content comparison.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using System.IO;
using System.ComponentModel;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using System.Windows.Interop;
using System.Xml.Linq;
using System.Windows.Resources;
using System.Xml.Serialization;

namespace CalleVex.Common.Data
{
    [Serializable()]
    public class DecoItem : INotifyPropertyChanged, ICloneable
    {
        #region -- 필드 -- 
        /// <summary>
        /// Device-unit offsets that CanvasTop and CanvasLeft subtract from Y and X before scaling.
        /// DiaryBaseLeft is also the numerator of the ScaleWidth and ScaleHeight ratio.
        /// </summary>
        private const int DiaryBaseTop = 158;
		private const int DiaryBaseLeft = 55;
        /// <summary>
        /// Size of the scroll view that Scale, CanvasWidth and ScaleY map the device resolution
        /// onto.
        /// </summary>
        private const double ScrollView_ViewPoint_Width = 194.0;
        private const double ScrollView_ViewPoint_Height = 250.0;
        /// <summary>
        /// Cache behind DecoView. Once it is set, later reads return it unchanged, so editing
        /// ImageBuffer, Text or decoKind afterwards does not refresh the view unless the setter
        /// clears or replaces it.
        /// </summary>
        private BitmapSource _decoView;
        #endregion

        #region - 프로퍼티 - 
        /// <summary>
        /// Source of GetMemoColorBrush. It is read by IsInVisibility, by BGColor for non-PICTURE
        /// items and by DecoView when ImageBuffer is present, so it must be assigned before those
        /// are read.
        /// </summary>
        public DiaryPhone PhoneInfo { get; set; }
        public int DIaryID { get; set; }
        /// <summary>
        /// Excluded from XML serialization. MakeDecoItem sets it again from ImageBuffer when
        /// DecoView is first built.
        /// </summary>
        [XmlIgnore]
        public BitmapSource Image { get; set; }

        public Visibility IsInVisibility
        {
            get
            {
                // The item is hidden whenever the phone has no brush for this Color value.
                if (PhoneInfo.GetMemoColorBrush(Color) == null)
                    return Visibility.Hidden;
                else
                    return Visibility.Visible;
            }
        }

        public Brush BGColor {
            get
            {
                // PICTURE items get a new brush from RGB 255,255,255 on each read, without asking
                // PhoneInfo.
                if (decoKind == DecoType.PICTURE)
                {
                    RGB memoColor = new RGB(255, 255,255);
                    return new SolidColorBrush(System.Windows.Media.Color.FromRgb(memoColor.r, memoColor.g, memoColor.b));
                }
                else
                {
                    return PhoneInfo.GetMemoColorBrush(Color);
                }
            }
        }

        /// <summary>
        /// Only the raw ImageBuffer and its dimensions are serialized. The view bitmap is rebuilt
        /// on the first read after loading.
        /// </summary>
        [XmlIgnore]
        public BitmapSource DecoView
        {
            get 
            {
                
                if (_decoView == null)
                {
                    // Without an ImageBuffer nothing is built, and the conversion below fails
                    // inside the try, so the getter returns null.
                    if (ImageBuffer != null) 
                        _decoView = MakeDecoItem(this, PhoneInfo.GetMemoColorBrush(Color));
                
                    BitmapSource source = null;
                    try
                    {
                        System.Drawing.Bitmap bitmap = null;
                        MemoryStream stream = new MemoryStream();
                        BitmapEncoder encoder = new BmpBitmapEncoder();
                        // Round trip through a BMP stream into a System.Drawing.Bitmap, so
                        // MakeTransparent can turn every magenta pixel transparent before the
                        // result comes back as a WPF BitmapSource.
                        encoder.Frames.Add(BitmapFrame.Create(_decoView));
                        encoder.Save(stream);
                        bitmap = new System.Drawing.Bitmap(stream);
                        bitmap.MakeTransparent(System.Drawing.Color.FromArgb(255, 255, 0, 255));

                        if (bitmap != null)
                        {
                            IntPtr hBitmap = bitmap.GetHbitmap();
                            try
                            {
                                // The HBITMAP is handed to ShellThumbnail.DeleteObject in the
                                // finally block, so that call runs even if
                                // CreateBitmapSourceFromHBitmap throws.
                                source = Imaging.CreateBitmapSourceFromHBitmap(
                                    hBitmap,
                                    IntPtr.Zero,
                                    Int32Rect.Empty,
                                    BitmapSizeOptions.FromEmptyOptions());
                            }
                            finally
                            {
                                ShellThumbnail.DeleteObject(hBitmap);
                            }
                            bitmap.Dispose();
                        }

                        stream.Dispose();
                    }
                    catch { }

                    // Any exception in the conversion is swallowed by the empty catch, and the
                    // unconverted MakeDecoItem result stays cached.
                    if (source != null)
                    {
                        _decoView = source;
                    }
                }

                return _decoView;
            }
            set { _decoView = value; } 
        }

        // 위치
        //---------------------------------
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int ScaleWidth
        {
            get
            {
                // The ratio uses DiaryBaseLeft (55), not the view width. A non-positive LCDWidth
                // leaves the size unscaled.
                double ViewPoint_Width = DiaryBaseLeft;
                double Scale = LCDWidth > 0 ? (ViewPoint_Width / LCDWidth) : 1.0;
                // With Width 100 and LCDWidth 220 the scale is 55/220 = 0.25, giving 25. The cast
                // truncates toward zero.
                int width = (int)(Width * Scale);
                return width;
            }
        }
        public int ScaleHeight
        {
            get
            {
                double ViewPoint_Width = DiaryBaseLeft;
                double Scale = LCDWidth > 0 ? (ViewPoint_Width / LCDWidth) : 1.0;
                // Height is scaled with the same ratio as ScaleWidth.
                int height = (int)(Height * Scale);
                return height;
            }
        }
        public byte ZOrder { get; set; }
        
        //---------------------------------

        public int LCDWidth { get; set; } // for scaling
        public int LCDHeight { get; set; } // for scaling
        public int RotationAngle { get; set; } // Fixed 0
        /// <summary>
        /// Value passed to PhoneInfo.GetMemoColorBrush to choose the memo brush.
        /// </summary>
        public int Color { get; set; }
        public int TextSize { get; set; }
        public string Text { get; set; } // MEMO
        public string ImageType { get; set; }
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
        /// <summary>
        /// Byte length of ImageBuffer when it is filled by GetDiaryDeco. It is passed to
        /// MakeBitmapSource and compared by EqualsToday.
        /// </summary>
        public int ImageSize { get; set; }
        public byte[] ImageBuffer { get; set; }
        public DecoType decoKind { get; set; }
        
        /// <summary>
        /// Canvas width less 30. With CanvasWidth 60 this is 30, and it turns negative when
        /// CanvasWidth is below 30.
        /// </summary>
        public int ImageViewSize 
        {
            get
            {
                return CanvasWidth - 30;
            }
        }
        
        /// <summary>
        /// Width scaled by 194/LCDWidth and truncated. Width 120 with LCDWidth 388 gives 120 * 0.5
        /// = 60. A non-positive LCDWidth leaves Width unscaled.
        /// </summary>
        public int CanvasWidth
        {
            get
            {
                double ViewPoint_Width;
                double scale;
                if (LCDWidth > 0)
                {
                    ViewPoint_Width = ScrollView_ViewPoint_Width;
                    scale = (ViewPoint_Width / LCDWidth);
                }
                else
                {
                    scale = 1.0;
                }
                int width = (int)(Width * scale);
                return width;

            }
        }

        /// <summary>
        /// Same horizontal ratio that CanvasWidth uses. CanvasLeft multiplies by it.
        /// </summary>
        public double Scale
        {
            get
            {
                double ViewPoint_Width;
                double Scale;
                if (LCDWidth > 0)
                {
                    ViewPoint_Width = ScrollView_ViewPoint_Width;
                    Scale = (ViewPoint_Width / LCDWidth);
                }
                else
                {
                    Scale = 1.0;
                }
                
                return Scale;
            }
        }

        /// <summary>
        /// Vertical counterpart of Scale, using the 250-high view and LCDHeight. CanvasTop uses
        /// this one.
        /// </summary>
        public double ScaleY
        {
            get
            {
                double ViewPoint_Height;
                double Scale;
                if (LCDHeight > 0)
                {
                    ViewPoint_Height = ScrollView_ViewPoint_Height;
                    Scale = (ViewPoint_Height / LCDHeight);
                }
                else
                {
                    Scale = 1.0;
                }                
                return Scale;
            }
        }

        // 스크롤 뷰에 보여지는 좌표가 따로 필요하다.  이건 원본의 Y좌표 158을 차감해준것이다.
        // 원본의 크기에서 캔버스의 크기로 변환을 해야하기 때문에 스케일을 적용해주었다.
        public int CanvasTop
        {
            get
            {
                // DiaryBaseTop is subtracted from Y in device units before ScaleY is applied.
                // Values above the visible area clamp to 0.
                int cvTop = (int)((Y - DiaryBaseTop) * ScaleY);
                // With Y 258 and LCDHeight 500, ScaleY is 0.5 and the result is (258 - 158) * 0.5
                // = 50. Y 100 gives -29, which is clamped to 0.
                if (cvTop < 0)
                    cvTop = 0;
                return cvTop;
            }
        }

        /// <summary>
        /// Unlike CanvasTop, the left edge is not clamped at 0, so X below 55 gives a negative
        /// value. Pin example: X 355, Width 120 and LCDWidth 388 give cvLeft 150 and CanvasWidth
        /// 60. Since 210 is not below 194, the result is 194 - 60 - 4 = 130.
        /// </summary>
        public int CanvasLeft
        {
            get
            {
                // Like CanvasTop, the DiaryBaseLeft offset is subtracted in device units before
                // scaling. With X 255 and LCDWidth 388, Scale is 0.5 and the result is 100.
                int cvLeft = (int)((X - DiaryBaseLeft) * Scale);
                // CanvasWidth is the scaled width here. When the item would reach the right edge of
                // the 194-wide view, it is pinned so that its right side sits 4 units inside the
                // edge.
                if (cvLeft + CanvasWidth <  ScrollView_ViewPoint_Width)
                    return cvLeft;
                else
                    return (int)(ScrollView_ViewPoint_Width - CanvasWidth - 4);
            }
        }

        public byte[] OriginalSource { get; set; }

        public string Title { get; set; }

        #endregion
        private ImageHelper imageHelper = new ImageHelper();

        #region -- 생성자 --
        public DecoItem() { }

        /// <summary>
        /// Sets geometry, color, image data and kind only. PhoneInfo, DIaryID and Title stay unset.
        /// </summary>
        public DecoItem(int x, int y, int width, int height, byte zOrder, int lcdWidth, int lcdHeight, int color, BitmapSource image, byte[] imagebuffer, string imageType, int imageWidth, int imageHeight, int imageSize, string text, DecoType kind)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
            this.ZOrder = zOrder;
            this.LCDWidth = lcdWidth;
            this.LCDHeight = lcdHeight;
            this.Color = color;
            this.Image = image;
            this.ImageBuffer = imagebuffer;
            this.ImageType = imageType;
            this.ImageWidth = imageWidth;
            this.ImageHeight = imageHeight;
            this.ImageSize = imageSize;
            this.Text = text;
            this.decoKind = kind;
        }
        #endregion

        #region -- 메소드 --
        public object Clone()
        {
            // MemberwiseClone is shallow. The copy shares ImageBuffer, OriginalSource, PhoneInfo,
            // the cached view bitmap and PropertyChanged subscribers with the original.
            return (DecoItem)this.MemberwiseClone();
        }

        /// <summary>
        /// The match is a case-insensitive substring test tried in order text, image, picture.
        /// "ImageMemo" gives IMAGE, and a name containing both "text" and "image" gives TEXT. A
        /// null kind throws at ToLower.
        /// </summary>
        public static DecoType GetDecoType(string kind)
        {
            if (kind.ToLower().Contains("text"))
            {
                return DecoType.TEXT;
            }
            else if (kind.ToLower().Contains("image"))
            {
                return DecoType.IMAGE;
            }
            else if (kind.ToLower().Contains("picture"))
            {
                return DecoType.PICTURE;
            }
            return DecoType.NONE;
        }

        /// <summary>
        /// Each property is mapped by its exact column name. Unknown names are ignored, and a
        /// repeated name overwrites the earlier value. The result has no PhoneInfo.
        /// </summary>
        public static DecoItem GetDiaryDeco(IDataItem dataitem)
        {
            int n;
            DecoItem deco = new DecoItem();
            
            foreach (IProperty prop in dataitem.PropertyList)
            {
                // A null prop.Value, such as an empty image column, gives a null string here.
                string _data = prop.Value != null ? prop.Value.ToString() : null;
                switch (prop.Name)
                {
                    case "DD_DIARY_ID" :
                        // A null or non-numeric value fails TryParse, which sets n to 0, so every
                        // numeric field falls back to 0 rather than keeping an earlier value.
                        int.TryParse(_data, out n);
                        deco.DIaryID = n;
                        break;
                    case "DD_LEFT" :
                        int.TryParse(_data, out n);
                        deco.X = n;
                        break;
                    case "DD_TOP" :
                        int.TryParse(_data, out n);
                        deco.Y = n;
                        break;
                    case "DD_WIDTH" :
                        int.TryParse(_data, out n);
                        deco.Width = n;
                        break;
                    case "DD_HEIGHT" :
                        int.TryParse(_data, out n);  
                        deco.Height = n;
                        break;
                    case "DD_ROTATION" :
                        int.TryParse(_data, out n);
                        deco.RotationAngle = n;
                        break;
                    case "DD_MEMONAME":
                        // Unlike GetDecoType, this comparison is exact and case-sensitive, so
                        // "Text" or "image" become NONE.
                        if (_data == "IMAGE")
                            deco.decoKind = DecoType.IMAGE;
                        else if( _data == "PICTURE")
                            deco.decoKind = DecoType.PICTURE;
                         else if (_data == "TEXT" )
                            deco.decoKind = DecoType.TEXT;
                         else
                            deco.decoKind = DecoType.NONE;
                        break;
                    case "DD_COLOR" :
                        int.TryParse(_data, out n);
                        deco.Color = n;
                        break;
                    case "DD_CONTENT" :
                        deco.Text = _data;
                        break;
                    case "DD_IMAGEFILE":
                        // Only a value that is already a byte array is kept. Any other type leaves
                        // the buffer null and ImageSize 0, so DecoView will not build a view.
                        deco.ImageBuffer = prop.Value as byte[];
                        deco.ImageSize = deco.ImageBuffer != null ? deco.ImageBuffer.Length : 0;
                        deco.ImageType = "raw";
                        break;
                    case "DD_IMAGEWIDTH" :
                        int.TryParse(_data, out n);
                        deco.ImageWidth = n;
                        break;
                    case "DD_IMAGEHEIGHT" :
                        int.TryParse(_data, out n);
                        deco.ImageHeight = n;
                        break;
                    case "DD_RESOLUTIONWIDTH" :
                        int.TryParse(_data, out n);
                        deco.LCDWidth = n;
                        break;
                    case "DD_RESOLUTIONHEIGHT" :
                        int.TryParse(_data, out n);
                        deco.LCDHeight = n;
                        break;
                    case "DD_BACKCOLOR" :
                        break;
                }

               
            }

            return deco;
        }
        #region -- notify property changed event 구현 --
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name when at least one handler is attached.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }        
        #endregion

        // ddmemobuildup 의 규칙을 따름
        private BitmapSource MakeDecoItem(DecoItem item, System.Windows.Media.Brush color)
        {
            // Decodes the stored buffer with the stored width, height and byte count, and keeps
            // the decoded bitmap in item.Image whichever kind is rendered below.
            BitmapSource source = ImageHelper.MakeBitmapSource(item.ImageBuffer, item.ImageWidth, item.ImageHeight, item.ImageSize);
            item.Image = source;

            // 뷰 가공
            switch (item.decoKind)
            {
                case DecoType.TEXT :
                    // Text memos are drawn fresh at the small size, which ConvFontSize maps to 16,
                    // inside the item's unscaled device Width and Height with a margin of 20. NONE
                    // and unlisted kinds fall through and return the decoded bitmap.
                    source = MakeTextMemoImage(item, color, ConvFontSize(FontSizeType.SMALL), item.Width, item.Height, 20);
                    break;
                case DecoType.IMAGE :
                    source = MakeImageMemoImage(item, color, item.Width, item.Height, 20);
                    break;
                case DecoType.PICTURE :
                    source = MakePictureMemoImage(item, item.Width, item.Height, 20);
                    break;
            }

            return source;
        }
        #endregion

        #region 스티커 이미지 작업(일정별)
        ///
        /// Sticker 생성
        /// 
        private BitmapSource MakeTextMemoImage(DecoItem item, System.Windows.Media.Brush color, int fontSize, double width, double height, double margin)
        {
            // Canvas of the item's unscaled Width by Height pixels at 96 DPI.
            RenderTargetBitmap source = new RenderTargetBitmap((int)width, (int)height, 96, 96, PixelFormats.Default);
            
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext drawingContext = visual.RenderOpen())
            {
                // Line wrapping is estimated by counting each character as fontSize wide, starting
                // from both margins. With margin 20, fontSize 16 and width 100, w reaches 104 on
                // the fourth character, so a newline is inserted at index z - 1 of txt and w
                // restarts at 40.
                int w = (int)margin * 2;
                string txt = item.Text;
                int z = 0;
                foreach (char c in item.Text)
                {
                    w += fontSize;
                    if (c == '\n')
                    {
                        // An existing line break resets the count to 0, not to the margin width.
                        w = 0;
                    }
                    if (z >= 1 && w > width)
                    {
                    	txt = txt.Insert(z - 1, "\n");
                    	w = (int)margin * 2;
                    }
                    z++;
                }

                FormattedText formattedText =
                    new FormattedText(txt,
                                      new System.Globalization.CultureInfo("ko-kr"),
                                      System.Windows.FlowDirection.LeftToRight,
                                      new Typeface("Aria"),
                                      fontSize,
                                      Brushes.Black);

                drawingContext.DrawText(formattedText, new System.Windows.Point(margin, margin));

                drawingContext.Close();
            }

            // Rendering happens after the using block, so the drawing context is closed and its
            // content committed to the visual first.
            source.Render(visual);

            return source;
        }

        private BitmapSource MakePictureMemoImage(DecoItem item, double width, double height, double margin)
        {
            // Picture and image memos show the bitmap that MakeDecoItem decoded, with no further
            // drawing.
            return item.Image;
        }

        private BitmapSource MakeImageMemoImage(DecoItem item, System.Windows.Media.Brush color, double width, double height, double margin)
        {
            return item.Image;
        }

        private int ConvFontSize(FontSizeType fontSize)
        {
            switch (fontSize)
            {
                case FontSizeType.BIG : return 20;
                case FontSizeType.NORMAL : return 15;
                // SMALL and any other unlisted size give 16.
                default : return 16;
            }
        }
        #endregion
    }

    #region TodayDecoItem : 오늘보기 도우미
    /// <summary>
    /// Deco entry for the today view, keyed by Date and Index.
    /// </summary>
    [Serializable()]
    public class TodayDecoItem : DecoItem
    {
             #region - 프로퍼티 - 
        public System.DateTime Date { get; set; }
        public int Index { get; set; }

        public bool IsAddedDeco { get; set; } // Today Deco를 DecoDlg로 추가했을 경우.
        #endregion

        #region-- 생성자 --
        public TodayDecoItem()
            : base()
        {

        }

        /// <summary>
        /// Placeholder entry with no image or geometry. Its kind is NONE, and with no ImageBuffer
        /// DecoView builds nothing.
        /// </summary>
        public TodayDecoItem(System.DateTime date, string title, DiaryPhone phoneinfo, int index)
        {
            this.Date = date;
            this.Title = title;
            this.PhoneInfo = phoneinfo;
            this.Index = index;
            this.decoKind = DecoType.NONE;
        }
        #endregion


        public TodayDecoItem(System.DateTime date, int x, int y, int width, int height, byte zOrder, int lcdWidth, int lcdHeight, int color, BitmapSource image, byte[] imagebuffer, string imageType, int imageWidth, int imageHeight, int imageSize, string text, DecoType kind, string title, DiaryPhone phoneinfo, int index) 
            : base(x,y,width, height, zOrder, lcdWidth, lcdHeight, color, image, imagebuffer, imageType, imageWidth, imageHeight, imageSize, text, kind)
        {
            this.PhoneInfo = phoneinfo;
            this.Title = title;
            this.Date = date;
            this.Index = index;
        }

        /// <summary>
        /// Compares only ImageSize, Text, Color and decoKind. Position, date, index and the image
        /// bytes themselves are not compared, so two images of equal length with the same text and
        /// color count as equal.
        /// </summary>
        public bool EqualsToday(object obj)
        {
            TodayDecoItem today = obj as TodayDecoItem;
            if (!ImageSize.Equals(today.ImageSize))
            {
                return false;
            }

            if (!Text.Equals(today.Text))
            {
                return false;
            }

            if (!Color.Equals(today.Color))
            {
                return false;
            }

            if (!decoKind.Equals(today.decoKind))
            {
                return false;
            }

            return true;
        }
    }

    #endregion
}
