using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media.Imaging;
using CalleVex.Media.DRM;

namespace CalleVex.Widget.ContentsManager
{
    public class MediaPropertyConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType,
                                      object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] is checked once here for all three modes.
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }

            BitmapImage imgSrc = null;
            if (parameter.ToString().CompareTo("Lyrics") == 0)
            {
                // bool.Parse accepts only "True" or "False" in any letter case; a boxed true
                // formats as "True" and selects the present icon.
                bool showLyricsIcon = bool.Parse(values[0].ToString());
                if (showLyricsIcon)
                {
                    imgSrc = new BitmapImage();
                    imgSrc.BeginInit();
                    imgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/content_icon_Lyrics_o.png");
                    imgSrc.EndInit();
                }
                else
                {
                    imgSrc = new BitmapImage();
                    imgSrc.BeginInit();
                    imgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/content_icon_Lyrics_x.png");
                    imgSrc.EndInit();
                }
            }
            else if (parameter.ToString().CompareTo("DRM") == 0)
            {
                // Zero shows no icon; any other value, negatives included, shows the DRM icon.
                int drmType = int.Parse(values[0].ToString());
                if (drmType != 0)
                {
                    imgSrc = new BitmapImage();
                    imgSrc.BeginInit();
                    imgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/content_list_icon_DRM_O.png");
                    imgSrc.EndInit();
                }
            }
            else if (parameter.ToString().CompareTo("NEWDRM") == 0)
            {
                int drmType = int.Parse(values[0].ToString());
                string filePath = values[1].ToString();

                bool copyRight = false;
                bool.TryParse(values[2].ToString(), out copyRight);
                // 파일이 없을 경우
                if (!System.IO.File.Exists(filePath))
                {
                    imgSrc = new BitmapImage();
                    imgSrc.BeginInit();
                    imgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/ContentList_icon_error.png");
                    imgSrc.EndInit();
                }
                else if (drmType != 0 &&
                         drmType != -2)
                {
                    // Types 0 and -2 get no icon when the file exists; the missing-file check runs
                    // first and applies whatever the type.
                    bool lisenceExpired = false;
                    DRMManager drmMgr = new DRMManager();

                    if (copyRight ||
                        !drmMgr.IsLicenseExist(filePath))
                    {
                        lisenceExpired = true;
                    }

                    imgSrc = new BitmapImage();
                    imgSrc.BeginInit();
                    if (lisenceExpired)
                    {
                        // Type 1 uses the key icons and every other remaining type uses the time
                        // icons; for example, type 3 with a license present shows the time0 icon.
                        if (drmType == 1)
                        {
                            imgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/content_icon_Key_x.PNG");
                        }
                        else
                        {
                            imgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/content_DRM_timeX.png");
                        }
                    }
                    else
                    {
                        if (drmType == 1)
                        {
                            imgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/content_icon_Key.png");
                        }
                        else
                        {
                            imgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/content_DRM_time0.png");
                        }
                    }

                    imgSrc.EndInit();
                }
            }

            // Null whenever no branch built an image.
            return imgSrc;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes,
                                           object parameter,
                                           System.Globalization.CultureInfo culture)
        {
            // One-way converter; returns null.
            return null;
        }
    }
}
