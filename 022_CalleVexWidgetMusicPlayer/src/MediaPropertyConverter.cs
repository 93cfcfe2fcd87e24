/*
 * Turns bound track values into a small status icon for the playlist grid, picking the mode from
 * the converter parameter. In "DRM" mode a non-zero state gives one fixed icon. In "NEWDRM" mode
 * it reads the state, the file path and a delete-licence flag, then shows an error icon for a
 * missing file, or one of four icons chosen by licence expiry and count-down state. Any other
 * parameter, or a null or unset first value, yields null, so no image is shown.
 */
namespace CalleVex.Widget.MusicPlayer
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media.Imaging;

    using CalleVex.Media.DRM;

    /// <summary>
    /// Play 목록을 표시하는 DataGrid에서 thumbnail를 표시하는 ImageBox의 데이터 값을 변환 시켜주는 Converter 클래스입니다.
    /// </summary>
    public class MediaPropertyConverter : IMultiValueConverter
    {
        private readonly DRMManager _DRMManager = new DRMManager();

        #region IMultiValueConverter 멤버

        /// <summary>
        /// 바인딩하는 목표 데이터 값을 원하는 형식의 데이터 값으로 변환해 줍니다.
        /// </summary>
        /// <param name="values">data 파일경로</param>
        /// <param name="targetType">원하는 Binding 값 형식</param>
        /// <param name="parameter">변환하는 parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>변환된 데이터 값의 객체</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // An unset or null first value means the row has no data yet, so no image is produced.
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }
         
            BitmapImage bitmapImage = null;
            // The parameter is compared as a string, so it must be non-null and exactly "DRM" or
            // "NEWDRM". Any other text falls through and returns null.
            if (parameter.ToString().CompareTo("DRM") == 0)
            {
                // values[0] must be text that parses as an integer, for example "0" or "3". A
                // state of 0 leaves bitmapImage null, so the cell stays empty.
                int drmstate = int.Parse(values[0].ToString());
                if (drmstate != 0)
                {
                    bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.UriSource = new Uri("pack://application:,,,/CalleVex.Widget.MusicPlayer;component/images/content_list_icon_DRMO.png");
                    bitmapImage.EndInit();
                    // Freezing makes the bitmap immutable, so WPF can share it without tracking
                    // changes.
                    bitmapImage.Freeze();
                }
            }
            else if (parameter.ToString().CompareTo("NEWDRM") == 0)
            {
                #region > DRM Quartet2.0추가코드

                int drmstate = int.Parse(values[0].ToString());
                // This mode needs three bound values: state, file path, and a delete-licence flag
                // in values[2].
                string strFilePath = values[1].ToString();

                bool isDeleteLicenseVal = false;
                // TryParse leaves the flag false when the text is not "True" or "False", so only
                // an explicit true marks the licence as deleted.
                bool.TryParse(values[2].ToString(), out isDeleteLicenseVal);

                // A missing file takes priority over every DRM state and always shows the error
                // icon.
                if (!File.Exists(strFilePath))
                {
                    bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.UriSource = new Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/ContentList_icon_error.png");
                    bitmapImage.EndInit();
                }
                else if (drmstate != 0 && drmstate != (int)OBRAREN_DRM_STATE.OBRAREN_DRM_NON_DRM_FILE)
                {
                    bool isLicenseExpired = false;

                    //License 존재여부 체크                

                    #region > DRM Quartet 2.0 에 맞게 License 체크
                    DRMManager drmManager = new DRMManager();
                    // Only OBRAREN_DRM_MF_FILE content has its licence checked here. For any other
                    // type the licence counts as not expired.
                    int nContentType = drmManager.GetDRMType(strFilePath);
                    if (nContentType == (int)OBRAREN_DRM_STATE.OBRAREN_DRM_MF_FILE)
                    {
                        // Short-circuit order: when the delete flag is true, IsLicenseExist is not
                        // called at all.
                        if (isDeleteLicenseVal || !drmManager.IsLicenseExist(strFilePath))
                        {
                            isLicenseExpired = true;
                        }
                    }
                    #endregion

                    bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    // There are four outcomes: expired or not, crossed with count-down state or
                    // any other state. For example, an expired licence with a non-count-down state
                    // gets content_DRM_timeX.png.
                    if (isLicenseExpired)
                    {
                        if (drmstate == (int)OBRAREN_DRM_STATE.OBRAREN_DRM_COUNT_DOWN)
                        {
                            bitmapImage.UriSource = new Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/content_icon_Key_x.PNG");
                        }
                        else
                        {
                            bitmapImage.UriSource = new Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/content_DRM_timeX.png");
                        }
                    }
                    else
                    {
                        if (drmstate == (int)OBRAREN_DRM_STATE.OBRAREN_DRM_COUNT_DOWN)
                        {
                            bitmapImage.UriSource = new Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/content_icon_Key.png");
                        }
                        else
                        {
                            bitmapImage.UriSource = new Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/content_DRM_time0.png");
                        }
                    }

                    bitmapImage.EndInit();
                }

                #endregion > DRM Quartet2.0추가코드
            }

            return bitmapImage; 
        }

        /// <summary>
        /// 타겟 데이터에서 소스 데이터로 변환해 줍니다.
        /// </summary>
        /// <param name="value">변환할 값</param>
        /// <param name="targetTypes">원하는 Binding 값 형식 목록</param>
        /// <param name="parameter">변환에 사용된 parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>변환된 소스 데이터의 객체</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // There is no reverse conversion; returning null makes the binding effectively
            // one-way.
            return null;
        }
        #endregion
    }
}
