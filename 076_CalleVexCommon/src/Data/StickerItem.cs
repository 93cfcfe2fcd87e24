using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// 폰 모델과 상관없이 공통으로 사용하는 데이터 형식
    /// </summary>
    [Serializable]
    public class StickerItem : INotifyPropertyChanged, ICloneable
    {
        ImageHelper imageHelper = new ImageHelper();

        /// <summary>
        /// The preview canvas is 194 by 250; sticker positions and scales are worked out relative
        /// to this size.
        /// </summary>
        public const double ScrollView_ViewPoint_Width = 194d; // ScrviewViewer가아니라 설정이 되지않아서 실제같은 크기로 작업
        public const double ScrollView_ViewPoint_Height = 250d;

        BitmapImage _image = null;

        /// <summary>
        /// 기기정보(DeviceID, DataType, Model, FwVersion, OperatorCode, JApp, JAppVersion)
        /// </summary>
        public DiaryPhone PhoneInfo { get; set; }

        /// <summary>
        /// 다이어리 DB ID, (다이어리 생성시 ID로 사용됨)
        /// </summary>
        public int DIaryID { get; set; }

        /// <summary>
        /// 스티커 DB ID
        /// </summary>
        public int StickerID { get; set; }

        /// <summary>
        /// 기기 모델명
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// Sticker의 Height (Fit to Canvas)
        /// </summary>
        public int ImageHeight
        {
            get
            {
                int stickerID = StickerID;

                // Models other than SHW-A170S, including an empty ModelName, have their IDs above
                // 208 raised by one before the size check.
                if (string.IsNullOrEmpty(ModelName) || !ModelName.Contains("SHW-A170S"))
                {
                    if (stickerID > 208)
                        stickerID++;
                }

                // On other models IDs 228 and up are large (50); on SHW-A170S only IDs from 229
                // are, and smaller IDs are 30.
                if (stickerID > 228)
                    return 50;

                return 30;
            }
        }

        /// <summary>
        /// Sticker의 Width (Fit to Canvas)
        /// </summary>
        public int ImageWidth
        {
            get
            {
                int stickerID = StickerID;

                // Uses the same rule as ImageHeight; keep the two in step.
                if (string.IsNullOrEmpty(ModelName) || !ModelName.Contains("SHW-A170S"))
                {
                    if (stickerID > 208)
                        stickerID++;
                }

                if (stickerID > 228)
                    return 50;

                return 30;
            }
        }

        /// <summary>
        ///  StickerID를 기반으로 실제 이미지 파일 명 얻기
        ///  FITtoCanvas된화면(194,250) 기준으로 Source를 만든다.
        /// </summary>
        [XmlIgnore]
        public BitmapImage Image
        {
            get
            {
                string fileName = string.Empty;

                if (string.IsNullOrEmpty(ModelName) || !ModelName.Contains("SHW-A170S"))
                {
                    // Uses >= 208 here but > 208 in the size properties, so ID 208 on other models
                    // looks up file number 209 while still being sized with its own ID.
                    if (StickerID >= 208)
                    {
                        // Example: on another model StickerID 210 looks up "MYDIARY0211".
                        fileName = StaticDiaryPhone.GetSticker(string.Format("MYDIARY0{0}", (StickerID + 1).ToString("000")));
                    }
                    else
                    {
                        fileName = StaticDiaryPhone.GetSticker(string.Format("MYDIARY0{0}", StickerID.ToString("000")));
                    }
                }
                else
                {
                    fileName = StaticDiaryPhone.GetSticker(string.Format("MYDIARY0{0}", StickerID.ToString("000")));
                }

                // If no file name is found, the previous _image, or null, is returned, so the
                // setter's value can survive a read.
                if (!string.IsNullOrEmpty(fileName))
                {
                    // The large-icon choice uses the raw StickerID with no model adjustment.
                    if (StickerID >= 208)
                    {
                        _image = ImageHelper.GetBitmapImageIconLarge(string.Format(@"Icons/{0}", fileName));
                    }
                    else
                    {
                        _image = ImageHelper.GetBitmapImageIcon(string.Format(@"Icons/{0}", fileName));
                    }
                }

                return _image;
            }

            set
            {
                _image = value;
            }
        }

        /// <summary>
        /// Sticker가 위치할 수 있는 최대 높이
        /// </summary>
        public double MaxHeight
        {
            get
            {
                return ScrollView_ViewPoint_Height;
            }
        }

        /// <summary>
        /// Sticker Color
        /// </summary>
        public int Color { get; set; }

        /// <summary>
        /// Sticker X
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// Sticker Y
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// Sticker Width
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Sticker Height
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Sticker ZOrder
        /// </summary>
        public byte ZOrder { get; set; }

        /// <summary>
        /// Sticker LCDWidth
        /// </summary>
        public int LCDWidth { get; set; }

        /// <summary>
        /// Sticker LCDHeight
        /// </summary>
        public int LCDHeight { get; set; }

        /// <summary>
        /// 스케일을 적용한 Sticker Y
        /// </summary>
        [XmlIgnore]
        public int CanvasTop
        {
            get
            {
                double ScaleH;
                if (LCDHeight > 0)
                {
                    // The scale maps device pixels onto the 250-high preview, e.g. LCDHeight 800
                    // gives 0.3125 and Y 400 lands at 125.
                    ScaleH = (double)ScrollView_ViewPoint_Height / (double)LCDHeight;
                }
                else
                {
                    // With no known LCD height the fixed factor equals 250/800, but ScaleY falls
                    // back to 1, so position and size scale differently here.
                    ScaleH = 0.3125;
                }

                double top = (double)Y * ScaleH;
                // The cast truncates toward zero rather than rounding.
                return (int)top;
            }
        }


        /// <summary>
        /// 스케일을 적용한 Sticker X
        /// </summary>
        [XmlIgnore]
        public int CanvasLeft
        {
            get
            {
                double ScaleW;

                if (LCDWidth > 0)
                {
                    // Example: LCDWidth 480 gives about 0.404, so X 240 lands at 97.
                    ScaleW = (double)ScrollView_ViewPoint_Width / (double)LCDWidth;
                }
                else
                {
                    // This fixed factor equals 194/480.
                    ScaleW = 0.4041666666666667;
                }

                double left = (double)X * ScaleW;
                return (int)left;
            }
        }

        /// <summary>
        /// 기본 스티커 사이즈
        /// 스케일 Y
        /// </summary>
        [XmlIgnore]
        public double ScaleY
        {
            get
            {
                // FitToCanvas에서 그려지는 판에 shapes의 길이를 구함
                double ScaleH;
                if (LCDHeight > 0)
                {
                    ScaleH = (double)ScrollView_ViewPoint_Height / (double)LCDHeight;
                }
                else
                {
                    // Unlike CanvasTop, a missing LCD height means no scaling at all.
                    ScaleH = 1;
                }
                return ScaleH;
            }
        }

        /// <summary>
        /// 기본 스티커 사이즈
        /// 스케일 X
        /// </summary>
        [XmlIgnore]
        public double ScaleX
        {
            get
            {
                // FitToCanvas에서 그려지는 판에 shapes의 길이를 구함
                double ScaleW;

                if (LCDWidth > 0)
                {
                    ScaleW = (double)ScrollView_ViewPoint_Width / (double)LCDWidth;
                }
                else
                {
                    // Unlike CanvasLeft, a missing LCD width means no scaling at all.
                    ScaleW = 1;
                }

                return ScaleW;
            }
        }

        /// <summary>
        /// 이미지(업로드 여부 및 다운로드 여부 확인가능하도록)
        /// </summary>
        [XmlIgnore]
        public byte[] OriginalSource { get; set; }

        #region 생성자
        /// <summary>
        /// 생성자
        /// </summary>
        public StickerItem()
        {

        }

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="zOrder"></param>
        /// <param name="lcdW"></param>
        /// <param name="lcdH"></param>
        /// <param name="stickerID"></param>
        public StickerItem(int x, int y, int w, int h, byte zOrder, int lcdW, int lcdH, int stickerID)
        {
            this.X = x;
            this.Y = y;
            this.Width = w;
            this.Height = h;
            this.ZOrder = zOrder;
            this.LCDWidth = lcdW;
            this.LCDHeight = lcdH;
            this.StickerID = stickerID;
        }
        #endregion

        /// <summary>
        /// PropertyChanged 이벤트 핸들러
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 프로퍼티 값이 변경되었을 때 PropertyChanged 이벤트를 보냅니다.
        /// </summary>
        /// <param name="propName"></param>
        protected void Notify(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Object를 복사하여 얕은 복사본을 리턴합니다.
        /// </summary>
        /// <returns></returns>
        public Object Clone()
        {
            // Shallow copy: PhoneInfo, the cached image and OriginalSource are shared with the
            // copy.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// DBClient.GetItem이 리턴한 IDataItem객체에서 Model로 변환
        /// </summary>
        /// <param name="dataitem"></param>
        /// <returns></returns>
        public static StickerItem GetDiarySticker(IDataItem dataitem)
        {
            StickerItem sticker = new StickerItem();

            // Only the DD_ names listed are read; every numeric field that is missing or not
            // numeric becomes 0, and a 0 LCD size sends the scales to their fallbacks.
            foreach (IProperty property in dataitem.PropertyList)
            {
                // 조회된 데이터
                string sValue = (property.Value != null ? property.Value.ToString() : null);

                int intValue = 0;

                switch (property.Name)
                {
                    case "DD_DIARY_ID":
                        sticker.DIaryID = int.TryParse(sValue, out intValue) ? intValue : 0;
                        break;

                    case "DD_LEFT":
                        sticker.X = int.TryParse(sValue, out intValue) ? intValue : 0;
                        break;

                    case "DD_TOP":
                        sticker.Y = int.TryParse(sValue, out intValue) ? intValue : 0;
                        break;

                    case "DD_WIDTH":
                        sticker.Width = int.TryParse(sValue, out intValue) ? intValue : 0;
                        break;

                    case "DD_HEIGHT":
                        sticker.Height = int.TryParse(sValue, out intValue) ? intValue : 0;
                        break;

                    case "DD_COLOR":
                        sticker.Color = int.TryParse(sValue, out intValue) ? intValue : 0;
                        break;

                    case "DD_RESOLUTIONWIDTH":
                        sticker.LCDWidth = int.TryParse(sValue, out intValue) ? intValue : 0;
                        break;

                    case "DD_RESOLUTIONHEIGHT":
                        sticker.LCDHeight = int.TryParse(sValue, out intValue) ? intValue : 0;
                        break;

                    case "DD_STIKERTYPE":
                        // The column name is read with this exact spelling.
                        sticker.StickerID = int.TryParse(sValue, out intValue) ? intValue : 0;
                        break;
                }
            }
            return sticker;
        }
    }
}
