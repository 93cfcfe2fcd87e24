using System;
using System.Windows;
using System.Windows.Data;
using System.IO;
using System.Globalization;
using System.Windows.Media.Imaging;

using Kies.Interface.Multimedia;

namespace Kies.Plugin.PhotoManager
{
    /// <summary>
    /// XAML 컨트롤에 바인딩 되어 있는 ByteArray을 BitmapImage로 변경해주는 변환자
    /// </summary>
    [ValueConversion(typeof(byte[]), typeof(BitmapImage))]
    public class BitmapConverter : IValueConverter
    {
        /// <summary>
        /// BitmapConverter에게 넘겨줄 형식의 내부형
        /// </summary>
        public class BitmapConverterImageType
        {
            /// <summary>
            /// Set from the part before the semicolon in the converter parameter.
            /// </summary>
            public EContentsType contentsType;
            /// <summary>
            /// Set from the part after the semicolon; MaxImage is never produced by parsing.
            /// </summary>
            public ImageLocation imageLocation;
        }

        /// <summary>
        /// 이미지가 화면의 어느 위치에 있는지 파악하는 열거형
        /// </summary>
        public enum ImageLocation
        {
            TableImage = 0,
            ThumbnailImage,
            QuickListImage,
            MaxImage
        }

        /// <summary>
        /// 넘겨준 파라메터로 ImageType을 획득
        /// </summary>
        /// <param name="parameter">ImageType을 가지고있는 파라메터(stirng형태)</param>
        /// <returns>파라메터로부터 분석된 ImageType</returns>
        public BitmapConverterImageType GetImageType(string parameter)
        {
            // Parses "Kind;Location", for example "Photo;ThumbnailView". Matching is
            // case-sensitive, and exactly two parts are accepted. Null, empty, one part, three or
            // more parts, or any unknown token gives null.
            BitmapConverterImageType imageType = new BitmapConverterImageType();

            // 파라메터가 비는 경우에는 바로 리턴으로 처리
            if (string.IsNullOrEmpty(parameter))
            {
                return null;
            }

            // ;으로 파라메터들을 분리해서 갖는다.
            string[] str = parameter.Split(';');

            // 파라메터가 2개가 아니면 리턴
            if (str.Length <= 1 || str.Length > 2)
            {
                return null;
            }

            // 들어온 파라메터에 대한 디폴트 이미지타입을 파악
            if (str[0].CompareTo("Music") == 0)
            {
                imageType.contentsType = EContentsType.Music;
            }
            else if (str[0].CompareTo("Photo") == 0)
            {
                imageType.contentsType = EContentsType.Photo;
            }
            else if (str[0].CompareTo("Video") == 0)
            {
                imageType.contentsType = EContentsType.Video;
            }
            else
            {
                return null;
            }

            // 들어온 파라메터에 대한 이미지 위치 파악
            if (str[1].CompareTo("Tableview") == 0)
            {
                imageType.imageLocation = ImageLocation.TableImage;
            }
            else if (str[1].CompareTo("ThumbnailView") == 0)
            {
                imageType.imageLocation = ImageLocation.ThumbnailImage;
            }
            else if (str[1].CompareTo("QuicklistItem") == 0)
            {
                imageType.imageLocation = ImageLocation.QuickListImage;
            }
            else
            {
                return null;
            }

            return imageType;
        }

        /// <summary>
        /// 기본 이미지를 획득한다.
        /// </summary>
        /// <param name="contentsType">기본 컨텐츠 타입</param>
        /// <returns>획득된 기본 BitmapImage</returns>
        public BitmapImage GetDefaultImage(EContentsType contentsType)
        {
            BitmapImage defaultImage = null;

            return defaultImage;
        }

        /// <summary>
        /// 0번 소스를 1번 방식대로 변환
        /// </summary>
        /// <param name="value">0번 소스(바인딩되어들어온 xaml)</param>
        /// <param name="targetType">2번 리턴(BitmapImage)</param>
        /// <param name="parameter">1번 방식(문자열로 들어옴, 우리가 확인이 필요한 무언가 문자열에 담아서 들어옴)</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // parameter 획득
            string parameter2 = parameter as string;

            // 획득한 파라메터로부터 ImageType 획득
            BitmapConverterImageType
                imageType = GetImageType(parameter2);
            // Without a valid parameter the bound value is never read and the binding receives
            // null.
            if (imageType == null)
            {
                return null;
            }

            // value가 UI바인딩 디폴트 값이거나 NULL인 경우에는 바로 디폴트 리턴
            BitmapImage fromStream = null;
            // UnsetValue and null both fall through to the content-type default below. A value
            // that is not a byte array does the same.
            if (value == DependencyProperty.UnsetValue || value == null)
            {
                fromStream = null;
            }
            else// 아닌 경우 value를 ByteArray화 시킨 후 Stream화 시킨 다음 BitmapImage화
            {
                byte[] image = value as byte[];
                if (image != null)
                {
                    MemoryStream stream = new MemoryStream(image);
                    fromStream = new BitmapImage();
                    fromStream.BeginInit();
                    fromStream.CacheOption = BitmapCacheOption.Default;
                    // Embedded colour profiles are not applied when decoding.
                    fromStream.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    fromStream.StreamSource = stream;

                    // 아이콘 이미지의 경우 이미지 크기를 조절해서 로드한다.
                    if (imageType.imageLocation == ImageLocation.ThumbnailImage)
                    {
                        // Setting both sizes decodes to exactly 200x200 and ignores the aspect
                        // ratio. This applies to thumbnails only; other locations decode at full
                        // size.
                        fromStream.DecodePixelHeight = 200;
                        fromStream.DecodePixelWidth = 200;
                    }

                    // NotSupportedException and FileFormatException, raised for undecodable or
                    // corrupt bytes, are turned into the default.
                    try
                    {
                        fromStream.EndInit();
                    }
                    catch (Exception e) when (e is NotSupportedException || e is FileFormatException)
                    {
                        Console.WriteLine(e.StackTrace);
                        fromStream = null;
                    }
                }
            }

            // 만일 우리가 획득한 이미지가 없으면 디폴트 이미지 리턴
            if (fromStream == null)
            {
                // Used both for missing bytes and for bytes that failed to decode.
                fromStream = GetDefaultImage(imageType.contentsType);
            }

            return fromStream;
        }

        /// <summary>
        /// ConvertBack는 Bitmap 타입의 이미지를 ByteArray화 시켜서 DB화 시킬 때 쓰이는 함수
        /// 이미지 에디팅 툴만 지원되고 지금은 구현하지 않음
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // 현재 지원하지 않는 함수
            return null;
        }
    }
}
