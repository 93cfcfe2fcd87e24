/*
 * Binding converter that turns a file path into an Image control for a thumbnail list. A directory
 * returns a folder icon path as a string; anything else is routed by the main category of the
 * media type that FileFormat reports. Audio shows embedded artwork, and images are decoded at a
 * size chosen from their DPI, with a fixed icon as fallback. Documents and other text formats get
 * 50-pixel icons, and unlisted types get a document icon. Video, audio without artwork, unlisted
 * document subtypes and some errors return null. Errors inside the try blocks are logged instead
 * of thrown.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;

using CalleVex.Media;
using CalleVex.Media.MetaData;
using CalleVex.Common.Util;

using System.Diagnostics;

namespace CalleVex.MainStage.DiskBrowser
{
    /// <summary>
    /// path를 넘겨 그에 해당하는 image 파일로 생성해준다.
    /// </summary>
    [ValueConversion(typeof(string), typeof(System.Windows.Controls.Image))]
    public class ThumbnailConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-string value throws on this cast, and a null path throws when FileInfo is
            // constructed.
            String path = (String)value;
            FileInfo fileInfo = new FileInfo(path);

            if ((fileInfo.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
            {
                // This branch returns a resource path string, while every other branch returns an
                // Image control or null.
                return "/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_empty_folder_icon.png";
            }

            // The full type, subtype included, is kept here; only the switch below masks it.
            EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(path);
            Image resultImage = null;

            // Masking keeps the main category bits for the switch, and the cases compare the
            // unmasked mediaType to pick a subtype icon.
            switch (mediaType & EMediaType.MASK_MAIN)
            {
                case EMediaType.EMEDIATYPE_AUDIO:
                    {
                        // 음악일 때
                        MP3FileInfo info = new MP3FileInfo();
                        // Left null when GetArtworkImage finds no artwork, in which case nothing
                        // is built and null is returned.
                        byte[] imageData = null;

                        // The tick counts only time the artwork read for the trace line and do not
                        // affect the result.
                        int startTick = Environment.TickCount;

                        info.GetArtworkImage(path, ref imageData);

                        int endTick = Environment.TickCount;

                        int retTick = endTick - startTick;

                        Trace.WriteLine("GetArtworkImage elapsed time : " + retTick.ToString());

                        if (imageData != null)
                        {
                            try
                            {
                                MemoryStream tempStream = new MemoryStream();
                                tempStream.Write(imageData, 0, imageData.Length);

                                BitmapFrame tempFrame = BitmapFrame.Create(tempStream, BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache, BitmapCacheOption.Default); 
                                resultImage = new System.Windows.Controls.Image();

                                // Artwork is shown 100 units wide, twice the width used for image
                                // thumbnails.
                                resultImage.Width = 100;
                                resultImage.Source = tempFrame;
                            }
                            catch (Exception e)
                            {
                                // If Create throws, resultImage was never assigned and null is
                                // returned.
                                OBRARENLogger.Log(e.Message + " : in GetImageFromFile", LOG_LEVEL.ERROR);
                            }
                        }                        
                    }
                    break;
                case EMediaType.EMEDIATYPE_VIDEO:
                    // Video files get no thumbnail and null is returned.
                    break;
                case EMediaType.EMEDIATYPE_IMAGE:
                    {
                        // 그림일 때 (원본 사진으로 만들면 메모리가 부족하고, 그렇다고 만들지 않으면 화질이 꺠짐으로 설정 바꿔준다.
                        bool success = false;

                        // Each decode in this case uses OnLoad caching, which reads the whole file
                        // at EndInit so the stream is not kept open. It also uses
                        // IgnoreImageCache, so a path is decoded again instead of being taken from
                        // WPF's shared cache.
                        BitmapImage bitmapImage = new BitmapImage();
                        // PSD files skip decoding and go straight to the icon fallback below.
                        if (mediaType != EMediaType.EMEDIATYPE_PSD)
                        {
                            try
                            {
                                bitmapImage.BeginInit();
                                // new Uri(path) needs an absolute path; a relative one throws
                                // here, is caught, and sends the file to the icon fallback.
                                bitmapImage.UriSource = new Uri(path);

                                bitmapImage.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                // This first 50-pixel decode is used to read DPI and orientation.
                                // It is kept as the result only when no DPI branch below matches,
                                // as for a 96 DPI image.
                                bitmapImage.DecodePixelWidth = 50;

                                bitmapImage.EndInit();

                                // 이미지 dpi 값 검사
                                if (bitmapImage.DpiX > 100 || bitmapImage.DpiY > 100)
                                {
                                    // 원래 사이즈보다 크게 키울 경우 보간법이 제대로 적용이 안된다. 그래서 로드할 때 충분 sampling을 해줄 필요가 있다.

                                    // 가로 세로 길이 비율 계산
                                    bool isVertical = false;
                                    // For DPI above 100 on either axis, the longer side is decoded
                                    // at 150 pixels: portrait images fix the height, and the
                                    // others, square included, fix the width. Height and Width are
                                    // read from the first decode.
                                    if (bitmapImage.Height > bitmapImage.Width)
                                        isVertical = true;

                                    // A BitmapImage cannot be reconfigured after EndInit, so each
                                    // re-decode creates a new instance with the same options and
                                    // its own pixel size.
                                    bitmapImage = new BitmapImage();
                                    
                                    bitmapImage.BeginInit();
                                    bitmapImage.UriSource = new Uri(path); 

                                    bitmapImage.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                                    if (isVertical)
                                    {
                                        bitmapImage.DecodePixelHeight = 150;
                                    }
                                    else
                                    {
                                        bitmapImage.DecodePixelWidth = 150;
                                    }
                                    
                                    bitmapImage.EndInit();
                                }
                                else if ((bitmapImage.DpiX > 71 && bitmapImage.DpiX < 95) || (bitmapImage.DpiY > 71 && bitmapImage.DpiY < 95))
                                {
                                    // Reached when neither axis exceeds 100 and either axis lies
                                    // strictly between 71 and 95, so a 72 DPI image is decoded 40
                                    // pixels wide while 95 itself is not.
                                    bitmapImage = new BitmapImage();

                                    bitmapImage.BeginInit();
                                    bitmapImage.UriSource = new Uri(path);

                                    bitmapImage.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                    bitmapImage.DecodePixelWidth = 40;

                                    bitmapImage.EndInit();
                                }
                                else if (bitmapImage.DpiX < 40 || bitmapImage.DpiY < 40)
                                {
                                    // Reached only when both earlier tests fail and either axis is
                                    // below 40; for example, a 30 DPI image is decoded 10 pixels
                                    // wide.
                                    bitmapImage = new BitmapImage();

                                    bitmapImage.BeginInit();
                                    bitmapImage.UriSource = new Uri(path);

                                    bitmapImage.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                    bitmapImage.DecodePixelWidth = 10;

                                    bitmapImage.EndInit();                                    
                                }

                                resultImage = new System.Windows.Controls.Image();
                                // The shown width is 50 whatever the decode width, so a 150-pixel
                                // decode is scaled down and a 40- or 10-pixel one is scaled up.
                                resultImage.Width = 50;
                                resultImage.Source = bitmapImage;

                                // Set only after the Image was built; any exception above leaves
                                // it false and sends the file to the icon fallback.
                                success = true;
                            }
                            catch (Exception e)
                            {
                                OBRARENLogger.Log(e.Message + " : in GetImageFromFile", LOG_LEVEL.ERROR);
                            }
                        }
                        else
                        {
                            success = false;
                        }
                        
                        // Reached for PSD files and after any decoding error. The exact subtype
                        // picks a fixed icon, with a generic picture icon for image types not
                        // listed.
                        if(success == false)
                        {
                            Uri uriSource = null;
                            // Icons are decoded and shown 50 units wide, matching the width used
                            // for decoded images.
                            int thumNailSize = 50;

                            if (mediaType == EMediaType.EMEDIATYPE_BMP) // bmp
                            {
                                uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_bmp_icon.png", UriKind.Relative);
                            }
                            else if (mediaType == EMediaType.EMEDIATYPE_GIF) // gif
                            {
                                uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_gif_icon.png", UriKind.Relative);
                            }
                            else if (mediaType == EMediaType.EMEDIATYPE_JPG) // jpg
                            {
                                uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_jpg_icon.png", UriKind.Relative);
                            }
                            else if(mediaType == EMediaType.EMEDIATYPE_PNG) // png
                            {
                                uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_png_icon.png", UriKind.Relative);
                            }
                            else if (mediaType == EMediaType.EMEDIATYPE_PSD) // psd
                            {
                                uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_psd_icon.png", UriKind.Relative);
                            }
                            else
                            {
                                uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_pictures_icon.png", UriKind.Relative);
                            }

                            if (uriSource != null)
                            {
                                try
                                {
                                    // The icon comes from a relative resource path inside the
                                    // application.
                                    BitmapImage bitmapSource = new BitmapImage();
                                    bitmapSource.BeginInit();
                                    bitmapSource.UriSource = uriSource;
                                    bitmapSource.DecodePixelWidth = thumNailSize;
                                    bitmapSource.EndInit();

                                    if (resultImage != null)
                                    {
                                        // A resultImage left from the decode attempt has its local
                                        // Source and Width cleared before the icon values are set;
                                        // otherwise a new Image is made.
                                        resultImage.ClearValue(System.Windows.Controls.Image.SourceProperty);
                                        resultImage.ClearValue(System.Windows.Controls.Image.WidthProperty);
                                    }
                                    else
                                    {
                                        resultImage = new System.Windows.Controls.Image();
                                    }

                                    resultImage.Width = thumNailSize;
                                    resultImage.Source = bitmapSource;
                                }
                                catch (Exception e)
                                {
                                    // A failed icon load is logged, and the method returns null or
                                    // the earlier Image.
                                    OBRARENLogger.Log(e.Message + " : in GetImageFromFile", LOG_LEVEL.ERROR);
                                }
                            }
                        }
                    }
                    break;
                case EMediaType.EMEDIATYPE_DOC_PPT:
                    {
                        // 문서나 pdf일 때
                        Uri uriSource = null;
                        int thumNailSize = 50;

                        // Only these six subtypes are matched. Any other subtype in this category
                        // leaves uriSource null, so the block below is skipped and null is
                        // returned.
                        if (mediaType == EMediaType.EMEDIATYPE_XLS)
                        {
                            uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_xsl_01_icon.png", UriKind.Relative);
                        }
                        else if (mediaType == EMediaType.EMEDIATYPE_XLSX)
                        {
                            uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_xsl_02_icon.png", UriKind.Relative);
                        }
                        else if (mediaType == EMediaType.EMEDIATYPE_PPT)
                        {
                            uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_ppt_01_icon.png", UriKind.Relative);
                        }
                        else if (mediaType == EMediaType.EMEDIATYPE_PPTX)
                        {
                            uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_ppt_02_icon.png", UriKind.Relative);
                        }
                        else if (mediaType == EMediaType.EMEDIATYPE_DOC)
                        {
                            uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_doc_01_icon.png", UriKind.Relative);
                        }
                        else if (mediaType == EMediaType.EMEDIATYPE_DOCX)
                        {
                            uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_doc_02_icon.png", UriKind.Relative);
                        }

                        if (uriSource != null)
                        {
                            try
                            {
                                BitmapImage bitmapSource = new BitmapImage();
                                bitmapSource.BeginInit();
                                bitmapSource.UriSource = uriSource;
                                bitmapSource.DecodePixelWidth = thumNailSize;
                                bitmapSource.EndInit();

                                // resultImage is still null in this case, so the else branch
                                // always runs.
                                if (resultImage != null)
                                {
                                    resultImage.ClearValue(System.Windows.Controls.Image.SourceProperty);
                                    resultImage.ClearValue(System.Windows.Controls.Image.WidthProperty);
                                }
                                else
                                {
                                    resultImage = new System.Windows.Controls.Image();
                                }

                                resultImage.Width = thumNailSize;
                                resultImage.Source = bitmapSource;
                            }
                            catch (Exception e)
                            {
                                OBRARENLogger.Log(e.Message + " : in GetImageFromFile", LOG_LEVEL.ERROR);
                            }
                        }
                    }
                    break;
                case EMediaType.EMEDIATYPE_NOT_MEDIA:
                    {
                        // 문서도 그림도 음악도 아닌 텍스트류의 포맷이다.
                        Uri uriSource = null; 
                        int thumNailSize = 50;

                        // Both contact subtypes share the contact icon; every other type in this
                        // category gets the document icon.
                        if (mediaType == EMediaType.EMEDIATYPE_CONTACT_VCF || mediaType == EMediaType.EMEDIATYPE_CONTACT_VCF_OUTLOOK)
                        {
                            // 연락처(.vcf) 혹은 아웃룩 연락처(.vcf)라면
                            uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_contact_icon.png", UriKind.Relative);
                        }
                        else
                        {
                            uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_document_icon.png", UriKind.Relative);
                        }

                        // This block has no try/catch, so an icon load failure here propagates out
                        // of Convert instead of being logged.
                        BitmapImage bitmapSource = new BitmapImage();
                        bitmapSource.BeginInit();
                        bitmapSource.UriSource = uriSource;
                        bitmapSource.DecodePixelWidth = thumNailSize;
                        bitmapSource.EndInit();

                        if (resultImage != null)
                        {
                            resultImage.ClearValue(System.Windows.Controls.Image.SourceProperty);
                            resultImage.ClearValue(System.Windows.Controls.Image.WidthProperty);
                        }
                        else
                        {
                            resultImage = new System.Windows.Controls.Image();
                        }
                        
                        resultImage.Width = thumNailSize;
                        resultImage.Source = bitmapSource;

                    }
                    break;
                default:
                        // Types in no listed category get the document icon, decoded at its own
                        // size without DecodePixelWidth or OnLoad caching, and shown 100 units
                        // wide.
                        try
                        {
                            BitmapImage bitmapSource = new BitmapImage();
                            bitmapSource.BeginInit();
                            bitmapSource.UriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_document_icon.png", UriKind.Relative);
                            bitmapSource.CreateOptions = BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                            bitmapSource.EndInit();

                            resultImage = new System.Windows.Controls.Image();
                            resultImage.Width = 100;
                            resultImage.Source = bitmapSource;
                        }
                        catch (Exception e)
                        {
                            OBRARENLogger.Log(e.Message + " : in GetImageFromFile", LOG_LEVEL.ERROR);
                        }
                    break;
            }

            // Null reaches the binding for video, audio without artwork, unmatched document
            // subtypes, and caught errors that happen before an Image exists.
            return resultImage;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
