using System;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using System.IO;

using System.Windows.Media.Imaging;

using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// Item which can be drawn on today
    /// </summary>
    [Serializable]
    public class StickerItem : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// The scroll-view viewport in on-screen units; source coordinates are mapped into this 194
        /// x 250 area. DecoItem keeps its own private copy of these two values, so both must be
        /// changed together.
        /// </summary>
        public const double ScrollView_ViewPoint_Width = 194;
        public const double ScrollView_ViewPoint_Height = 250;

        /// <summary>
        /// Model's Informations
        /// </summary>
        public DiaryPhone PhoneInfo { get; set; }
        
        /// <summary>
        /// Sticker's target(owner) diary index
        /// </summary>
        public int DIaryID { get; set; }
        
        /// <summary>
        /// Sticker type
        /// </summary>
        public int StickerID { get; set; }

        /// <summary>
        /// sticker model name
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// Canvas height
        /// </summary>
        public double MaxHeight { get { return ScrollView_ViewPoint_Height; } }
        
        /// <summary>
        /// Sticker image color
        /// </summary>
        public int Color { get; set; }
        
        /// <summary>
        /// Sticker position left pixel
        /// </summary>
        public int X { get; set; }
        
        /// <summary>
        /// Sticker position top pixel
        /// </summary>
        public int Y { get; set; }
        
        /// <summary>
        /// Sticker width
        /// </summary>
        public int Width { get; set; }
        
        /// <summary>
        /// Sticker height
        /// </summary>
        public int Height { get; set; }
        
        /// <summary>
        /// Z-Order (0, 1, .. 255) (*** not used ***)
        /// </summary>
        public byte ZOrder { get; set; }

        /// <summary>
        /// origianl LCD width
        /// if this property is empty, canvas use default screen width.
        /// </summary>
        public int LCDWidth { get; set; }

        /// <summary>
        /// origianl LCD height
        /// if this property is empty, canvas use default screen height.
        /// </summary>
        public int LCDHeight { get; set; }

        /// <summary>
        /// Not read by any member shown here.
        /// </summary>
        private ImageHelper imageHelper = new ImageHelper();
        
        /// <summary>
        /// Default constructor
        /// </summary>
        public StickerItem()
        {
        }

        /// <summary>
        /// Color, DIaryID, ModelName and PhoneInfo are left at their defaults and must be set
        /// afterwards if needed.
        /// </summary>
        public StickerItem(int x, int y, int w, int h, byte zOrder, int lcdW, int lcdH, int stickerID)
        {
            X = x;
            Y = y;
            Width = w;
            Height = h;
            ZOrder = zOrder;
            LCDWidth = lcdW;
            LCDHeight = lcdH;
            // Set Sticker image id
            StickerID = stickerID;
        }

        #region INotifyPropertyChanged 멤버

        /// <summary>
        /// Raised only through Notify. The auto-properties never call Notify, so setting them
        /// raises no event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

        /// <summary>
        /// Shallow copy. PhoneInfo and the helper are shared with the clone, not duplicated.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        
        /// <summary>
        /// Create sticker data using data item
        /// This method is implemented to read data from device.
        /// </summary>
        /// <param name="dataitem">IDataItem received from device</param>
        /// <returns>StickerItem object</returns>
        public static StickerItem GetDiarySticker(IDataItem dataitem)
        {
            StickerItem sticker = new StickerItem();
            int buffer;
            string value;

            // Properties may arrive in any order. If a name repeats, the last value wins.
            foreach (IProperty prop in dataitem.PropertyList)
            {
                value = (prop.Value != null) ? prop.Value.ToString() : null;

                switch (prop.Name)
                {
                    case "DD_DIARY_ID":
                        sticker.DIaryID = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_LEFT":
                        sticker.X = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_TOP":
                        sticker.Y = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_WIDTH":
                        sticker.Width = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_HEIGHT":
                        sticker.Height = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_COLOR":
                        sticker.Color = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_RESOLUTIONWIDTH":
                        sticker.LCDWidth = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_RESOLUTIONHEIGHT":
                        sticker.LCDHeight = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    // The device key is spelled "STIKER"; the string must match it exactly.
                    case "DD_STIKERTYPE":
                        sticker.StickerID = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;
                }
            }

            return sticker;
        }
    }

    /// <summary>
    /// User wrote note on my diary
    /// Information about note items
    /// </summary>
    [Serializable]
    public class DecoItem : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Offsets subtracted after scaling so that positions are measured from the diary area's
        /// origin rather than the handset screen's.
        /// </summary>
        private const int DiaryBaseTop = 158;
        private const int DiaryBaseLeft = 50;
        private const double ScrollView_ViewPoint_Width = 194;
        private const double ScrollView_ViewPoint_Height = 250;

        /// <summary>
        /// Model's Informations
        /// </summary>
        public DiaryPhone PhoneInfo { get; set; }

        /// <summary>
        /// Memo's target(owner) diary index
        /// </summary>
        public int DIaryID { get; set; }
        
        /// <summary>
        /// Item image text or handwriting
        /// </summary>
        [XmlIgnore]
        public System.Windows.Media.Imaging.BitmapSource Image { get; set; }

        /// <summary>
        /// Deco item position left pixel
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// Deco item position top pixel
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// item width
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// item height
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Image width
        /// </summary>
        public int ScaleWidth
        {
            get
            {
                // Maps the source width onto 50 units, e.g. Width 240 on an LCDWidth of 480 gives
                // 240 * 50 / 480 = 25. Unlike CanvasWidth there is no fallback here, so LCDWidth
                // must be positive for a usable result.
                double scale = 50d / this.LCDWidth;

                return (int)(this.Width * scale);
            }
        }

        /// <summary>
        /// Image height
        /// </summary>
        public int ScaleHeight
        {
            get
            {
                // Uses the same LCDWidth-based factor as ScaleWidth, so width and height shrink by
                // one common ratio.
                double scale = 50d / this.LCDWidth;

                return (int)(this.Height * scale);
            }
        }

        /// <summary>
        /// Z-Order (0, 1, .. 255)
        /// </summary>
        public byte ZOrder { get; set; }

        /// <summary>
        /// origianl LCD width
        /// if this property is empty, canvas use default screen width.
        /// </summary>
        public int LCDWidth { get; set; }

        /// <summary>
        /// origianl LCD height
        /// if this property is empty, canvas use default screen height.
        /// </summary>
        public int LCDHeight { get; set; }

        /// <summary>
        /// rotation angle
        /// </summary>
        public int RotationAngle { get; set; }

        /// <summary>
        /// handwriting color
        /// </summary>
        public int Color { get; set; }

        /// <summary>
        /// text font size
        /// </summary>
        public int TextSize { get; set; }

        /// <summary>
        /// text string
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// image source type
        /// </summary>
        public string ImageType { get; set; }

        /// <summary>
        /// image width
        /// </summary>
        public int ImageWidth { get; set; }

        /// <summary>
        /// image height
        /// </summary>
        public int ImageHeight { get; set; }

        /// <summary>
        /// image size
        /// </summary>
        public int ImageSize { get; set; }

        /// <summary>
        /// image raw buffer
        /// </summary>
        public byte[] ImageBuffer { get; set; }

        /// <summary>
        /// deocration type
        /// </summary>
        public DecoType decoKind { get; set; }

        /// <summary>
        /// canvas image width
        /// </summary>
        public int ImageViewSize
        {
            get
            {
                // The canvas width less a 30-unit inset, e.g. a CanvasWidth of 97 gives 67.
                return this.CanvasWidth - 30;
            }
        }

        /// <summary>
        /// scaled width according with original resolution
        /// </summary>
        public int CanvasWidth
        {
            get
            {
                // Fits the item to the 194-wide viewport, e.g. Width 240 on an LCDWidth of 480
                // gives 194 / 480 = 0.404, and 240 * 0.404 = 96.9, truncated to 96. When LCDWidth
                // is 0 or negative the width is used unscaled.
                double scale;

                if (this.LCDWidth > 0)
                    scale = ScrollView_ViewPoint_Width / this.LCDWidth;
                else
                    scale = 1;

                return (int)(this.Width * scale);
            }
        }

        // 원본 해상도에 일치되게 스크린에 표시할 수 있도록 
        // 스크롤 뷰 기준에 일치되게 scale 값 생성
        public double Scale
        {
            get
            {
                // Width-based factor, also used for both CanvasTop and CanvasLeft, so vertical
                // positions scale by the width ratio, not by ScaleY.
                double scale;

                if (this.LCDWidth > 0)
                    scale = ScrollView_ViewPoint_Width / this.LCDWidth;
                else
                    scale = 1;

                return scale;
            }
        }

        // 스크롤 뷰 기준에 일치되게 scale 값 생성
        public double ScaleY
        {
            get
            {
                double scale;

                // Height-based factor, 250 / LCDHeight, falling back to 1 when LCDHeight is not
                // positive.
                if (this.LCDHeight > 0)
                    scale = ScrollView_ViewPoint_Height / this.LCDHeight;
                else
                    scale = 1;

                return scale;
            }
        }

        /// <summary>
        /// scaled top according with original resolution
        /// </summary>
        public int CanvasTop
        {
            get
            {
                // Scales, then shifts up by DiaryBaseTop, e.g. Y 600 with scale 0.404 gives 242.4
                // - 158 = 84.
                int top = (int)(this.Y * this.Scale - DiaryBaseTop);

                // Items that would start above the diary area are pinned to its top edge.
                if (top < 0) top = 0;

                return top;
            }
        }

        /// <summary>
        /// scaled left according with original resolution
        /// </summary>
        public int CanvasLeft
        {
            get
            {
                // No clamp here, unlike CanvasTop, so the result can be negative, e.g. X 100 with
                // scale 0.404 gives 40.4 - 50, truncated to -10.
                return (int)(this.X * this.Scale - DiaryBaseLeft);
            }
        }
        
        /// <summary>
        /// Image or text
        /// PICTURE has jpg or png buffer
        /// MEMO has text encoded in UTF-8
        /// </summary>
        public byte[] OriginalSource { get; set; }
        
        /// <summary>
        /// Title showed in my diary mini todolist
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Not read by any member shown here.
        /// </summary>
        private ImageHelper imageHelper = new ImageHelper();
        
        /// <summary>
        /// Default constructor
        /// </summary>
        public DecoItem() 
        {
        }

        /// <summary>
        /// DIaryID, RotationAngle, Title and PhoneInfo are not parameters and keep their defaults.
        /// </summary>
        public DecoItem(int x, int y, int width, int height, byte zOrder, int lcdWidth, int lcdHeight, 
                        int color, System.Windows.Media.Imaging.BitmapSource image, byte[] imagebuffer, string imageType, int imageWidth, int imageHeight, int imageSize,
                        string text, DecoType kind)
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
            decoKind = kind;
        }

        /// <summary>
        /// Shallow copy. Image, ImageBuffer and OriginalSource arrays are shared with the clone.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Return DecoType
        /// </summary>
        /// <param name="kind">dataitem "DD_MEMONAME"</param>
        public static DecoType GetDecoType(string kind)
        {
            // Case-insensitive substring match, checked in the order text, image, picture; the
            // first hit wins. kind must not be null.
            if (kind.ToLowerInvariant().Contains("text"))
                return DecoType.TEXT;
            else if (kind.ToLowerInvariant().Contains("image"))
                return DecoType.IMAGE;
            else if (kind.ToLowerInvariant().Contains("picture"))
                return DecoType.PICTURE;
            else
                return DecoType.NONE;
        }

        /// <summary>
        /// Create diary memo data using data item
        /// This method is implemented to read from device.
        /// </summary>
        /// <param name="dataitem">IDataItem received from device</param>
        /// <returns>DecoItem object</returns>
        public static DecoItem GetDiaryDeco(IDataItem dataitem)
        {
            DecoItem deco = new DecoItem();
            int buffer;
            string value;

            // Unknown names are ignored, and repeated names overwrite earlier values.
            foreach (IProperty prop in dataitem.PropertyList)
            {
                value = (prop.Value != null) ? prop.Value.ToString() : null;

                switch (prop.Name)
                {
                    case "DD_DIARY_ID":
                        deco.DIaryID = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_LEFT":
                        deco.X = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_TOP":
                        deco.Y = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_WIDTH":
                        deco.Width = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_HEIGHT":
                        deco.Height = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_ROTATION":
                        deco.RotationAngle = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_MEMONAME":
                        // Unlike GetDecoType, this is an exact, case-sensitive comparison, so
                        // "text" or "TextMemo" becomes NONE.
                        if (value == "IMAGE") deco.decoKind = DecoType.IMAGE;
                        else if (value == "PICTURE") deco.decoKind = DecoType.PICTURE;
                        else if (value == "TEXT") deco.decoKind = DecoType.TEXT;
                        else deco.decoKind = DecoType.NONE;
                        break;

                    case "DD_COLOR":
                        deco.Color = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_CONTENT":
                        deco.Text = value;
                        break;

                    case "DD_IMAGEFILE":
                        // Must hold a byte array. Any other value type yields a null buffer and an
                        // ImageSize of 0, while ImageType is still set to "raw".
                        deco.ImageBuffer = prop.Value as byte[];
                        deco.ImageSize = (deco.ImageBuffer != null) ? deco.ImageBuffer.Length : 0;
                        deco.ImageType = "raw";
                        break;

                    case "DD_IMAGEWIDTH":
                        deco.ImageWidth = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_IMAGEHEIGHT":
                        deco.ImageHeight = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_RESOLUTIONWIDTH":
                        deco.LCDWidth = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;

                    case "DD_RESOLUTIONHEIGHT":
                        deco.LCDHeight = (int.TryParse(value, out buffer)) ? buffer : 0;
                        break;
                }
            }

            return deco;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion
        
        private System.Windows.Media.Imaging.BitmapSource MakeTextMemoImage(DecoItem item, System.Windows.Media.Brush color, int fontSize, double width, double height, double margin)
        {
            System.Windows.Media.Imaging.RenderTargetBitmap renderer = new System.Windows.Media.Imaging.RenderTargetBitmap((int)width, (int)height, 96d, 96d, System.Windows.Media.PixelFormats.Default);
            System.Windows.Media.DrawingVisual visual = new System.Windows.Media.DrawingVisual();
            System.Windows.Media.DrawingContext context = visual.RenderOpen();

            // The running line width is estimated as fontSize per character, starting from both
            // side margins.
            int lineLength = (int)margin * 2;
            string convertedText = item.Text;
            int index = 0;

            foreach (char c in item.Text)
            {
                lineLength += fontSize;

                // An existing line break restarts the count from 0, without adding the margins
                // back.
                if (c == '\n') lineLength = 0;

                // The first character never causes a break, so a single very wide character cannot
                // produce an empty first line.
                if (index >= 1 && lineLength > width)
                {
                    // Inserts at the index of the original text. Each earlier insertion shifts
                    // later positions in convertedText by one, so later breaks land one character
                    // earlier for every break added before them.
                    convertedText = convertedText.Insert(index - 1, "\n");
                    lineLength = (int)margin * 2;
                }

                index++;
            }

            System.Windows.Media.FormattedText text = new System.Windows.Media.FormattedText(convertedText, new System.Globalization.CultureInfo("ko-kr"),
                                                        System.Windows.FlowDirection.LeftToRight, new System.Windows.Media.Typeface("Aria"), fontSize, System.Windows.Media.Brushes.Black);

            context.DrawText(text, new System.Windows.Point(margin, margin));
            context.Close();

            // The text is rendered onto a width x height bitmap; anything past those bounds is
            // clipped.
            renderer.Render(visual);
            return renderer;
        }
        
        private System.Windows.Media.Imaging.BitmapSource MakePictureMemoImage(DecoItem item, double width, double height, double margin)
        {
            return item.Image;
        }

        private System.Windows.Media.Imaging.BitmapSource MakeImageMemoImage(DecoItem item, System.Windows.Media.Brush color, double width, double height, double margin)
        {
            return item.Image;
        }

        /// <summary>
        /// Any value other than BIG or NORMAL maps to 16, which is larger than NORMAL.
        /// </summary>
        private int ConvFontSize(FontSizeType fontSize)
        {
            switch (fontSize)
            {
                case FontSizeType.BIG:
                    return 20;
                case FontSizeType.NORMAL:
                    return 15;
                default:
                    return 16;
            }
        }
    }

    /// <summary>
    /// Another decorated item written on the `Today` memo
    /// </summary>
    [Serializable]
    public class TodayDecoItem : DecoItem
    {
        /// <summary>
        /// 파일 Stream
        /// </summary>
        public byte[] fileByte { get; set; }

        /// <summary>
        /// 넋두리 날짜
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// 데코 아이템
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Not set by any constructor here; it defaults to false.
        /// </summary>
        public bool IsAddedDeco { get; set; }

        public TodayDecoItem()
        {
        }

        /// <summary>
        /// Only Date and decoKind are taken from the arguments; title, phoneinfo and index are not
        /// stored.
        /// </summary>
        public TodayDecoItem(DateTime date, string title, DiaryPhone phoneinfo, int index)
        {
            Date = date;
            this.decoKind = DecoType.NONE;
        }
        
        public TodayDecoItem(DateTime date, int x, int y, int width, int height, byte zOrder, int lcdWidth, int lcdHeight,
                        int color, System.Windows.Media.Imaging.BitmapSource image, byte[] imagebuffer, string imageType, int imageWidth, int imageHeight, int imageSize,
                        string text, DecoType kind, string title, DiaryPhone phoneinfo, int index)
            : base(x, y, width, height, zOrder, lcdWidth, lcdHeight, color, image, imagebuffer, imageType, imageWidth, imageHeight, imageSize, text, kind)
        {
            this.PhoneInfo = phoneinfo;
            this.Title = title;
            this.Date = date;
            this.Index = index;
        }

        public string GetFileName()
        {
            // Zero-pads the year to four digits and the month and day to two, so names sort in
            // date order and each day maps to one file.
            return string.Format("{0:d4}-{1:d2}-{2:d2}.dco", Date.Year, Date.Month, Date.Day);
        }

        /// <summary>
        /// Compare the today deco with the other one.
        /// </summary>
        /// <param name="obj">TodayDecoItem object</param>
        /// <returns>true: both has same item data</returns>
        public bool EqualsToday(object obj)
        {
            TodayDecoItem info = obj as TodayDecoItem;

            if (info == null) return false;

            var buffer = this.ImageSize;
            if (!buffer.Equals(info.ImageSize)) return false;
            if (!string.Equals(this.Text, info.Text)) return false;
            if (!this.Color.Equals(info.Color)) return false;
            if (!this.decoKind.Equals(info.decoKind)) return false;

            return true;
        }
    }
}
