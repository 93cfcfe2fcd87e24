/*
 * Holds the WPF value converters behind the contents manager's lists and cover views. They format
 * a byte count as text, pick visibility for play and buy elements from the item now playing, and
 * load genre, album-art and file thumbnail images. They also fill empty titles and artists with
 * localized placeholder names, flag the paused cover, show or hide description text blocks, and
 * compute a margin from a star rating. Several converters read live state from a main window or
 * music manager assigned through a property, so that property must be set before the binding is
 * evaluated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using CalleVex.Common;
using CalleVex.Media.MetaData;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.Common.Data;
using System.Windows.Controls;
using CalleVex.UI.Common;
using System.Windows.Media.Animation;



namespace CalleVex.Widget.ContentsManager {
    #region 전체 크기 변환

    /// <summary>
    /// Takes a byte count as a numeric string in values[0]; each unit is used only when the size is
    /// strictly more than one of it, so "1536" gives "1.5 KB" while "1024" stays "1024 B".
    /// </summary>
    [ValueConversion(typeof(string[]), typeof(string))]
    public class TotalSizeConverter : System.Windows.Data.IMultiValueConverter {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            // An unresolved binding source yields "0" with no unit.
            if (values[0] == DependencyProperty.UnsetValue)
                return "0";

            // Parses with the current culture; a null or non-numeric string makes Parse throw.
            double totalSize = double.Parse((string)values[0]);

            // 1048576 is 1024 * 1024; for example 3145728 gives "3 MB", and exactly 1048576 falls
            // through to "1024 KB".
            if (totalSize / 1048576d > 1d)
                return string.Format("{0:0.##} MB", totalSize / 1048576d);

            if (totalSize / 1024d > 1d)
                return string.Format("{0:0.##} KB", totalSize / 1024d);

            return string.Format("{0} B", totalSize);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }

        #endregion
    }

    #endregion

    #region Icon 변환 (Visibility)

    /// <summary>
    /// Chooses visibility for one element of a list row, named by the converter parameter, by
    /// comparing the row with the item the player area is playing.
    /// </summary>
    [ValueConversion(typeof(string), typeof(Visibility))]
    public class PlayingIconConverter : IValueConverter {
        public ContentsManagerMainWindow MainWnd {
            get { return _mainWnd; }
            set { _mainWnd = value; }
        }
        ContentsManagerMainWindow _mainWnd = null;

        #region IValueConverter

        /// <summary>
        /// The value must be a DataRowView and the parameter a non-null string, or the cast or
        /// CompareTo throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            DataRowView drv = (DataRowView)value;
            string strParam = parameter as string;

            if (null == MainWnd)
                return null;
            PlayerArea pa = MainWnd._PlayerArea;
            Visibility retVisible = Visibility.Collapsed;

            // The play icon and checkbox are complementary: the row whose FilePath matches the
            // playing item shows the icon, every other row shows the checkbox, and with nothing
            // playing all rows show the checkbox.
            if (strParam.CompareTo("PlayIcon") == 0 || strParam.CompareTo("PlayCheckBox") == 0) {
                if (pa.CurrentPlayItem != null) {
                    if (pa.CurrentPlayItem != null && drv["FilePath"].ToString().CompareTo(pa.CurrentPlayItem["FilePath"].ToString()) == 0) {
                        retVisible = (strParam.CompareTo("PlayIcon") == 0) ? Visibility.Visible : Visibility.Collapsed;
                    } else {
                        retVisible = (strParam.CompareTo("PlayCheckBox") == 0) ? Visibility.Visible : Visibility.Collapsed;
                    }
                } else {
                    retVisible = (strParam.CompareTo("PlayCheckBox") == 0) ? Visibility.Visible : Visibility.Collapsed;
                }
            } else if (strParam.CompareTo("BuyButton") == 0) {
                bool isExpired = false;
                // TryParse leaves isExpired false when the column text is not a boolean.
                bool.TryParse(drv["IsLicenseExpired"].ToString(), out isExpired);
                // The buy button appears only for an expired license when the registry region is
                // KR, compared case-insensitively through ToUpper; any other parameter stays
                // Collapsed.
                if (isExpired && RegistryManager.Region.ToUpper() == "KR")
                    retVisible = Visibility.Visible;
                else
                    retVisible = Visibility.Collapsed;
            }

            return retVisible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            // Any write-back yields Collapsed.
            return Visibility.Collapsed;
        }
        #endregion
    #endregion
    }



    #region 장르 컨버터
    [ValueConversion(typeof(string), typeof(BitmapImage))]
    public class GenreImageConverter : System.Windows.Data.IMultiValueConverter {
        #region IMultiValueConverter Members

        /// <summary>
        /// Expects values in the order cover type, genre image name, thumbnail path.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            // The "ImageName" token is replaced by the genre name, so "Rock" becomes the packaged
            // file Content_Genre_Rock.png.
            string imgPath = "pack://application:,,,/CalleVex.UI;component/Image/genreImages/Content_Genre_ImageName.png";

            ImageTypes coverType = (ImageTypes)values[0];     //anicap을 그렇지 않으면 embedded 로
            string filename = values[1] as string;
            string thumbnailPath = values[2] as string;

            //image생성
            BitmapImage bitmapImg = new BitmapImage();

            try {
                // Embedded covers use the packaged genre image and show nothing when no name is
                // given; every other cover type uses the thumbnail path as given.
                if (coverType == ImageTypes.Embedded) {
                    if (null != filename && filename.Length > 0)
                        imgPath = imgPath.Replace("ImageName", filename);
                    else
                        return null;
                } else
                    imgPath = thumbnailPath;

                if (null == imgPath)
                    return null;

                bitmapImg.BeginInit();
                // The single-argument Uri constructor needs an absolute URI; a relative path
                // throws here and the catch returns null, so no image is shown.
                bitmapImg.UriSource = new Uri(imgPath);
                bitmapImg.EndInit();
            } catch (Exception) {
                return null;
            }




            return bitmapImg;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            return null;
        }

        #endregion
    }
    #endregion

    #region Convert Datagrid Columnheader NoTitle

    [ValueConversion(typeof(string), typeof(string))]
    public class NoTitleConverter : IValueConverter {
        public MusicManagerEx musicMgrWnd { get; set; }

        #region IValueConverter Members

        /// <summary>
        /// A non-empty title passes through; an empty one gets the placeholder for the first
        /// checked view among album, artist and genre, in that order.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            string data = (string)value;
            if (!string.IsNullOrEmpty(data))
                return data;

            if (musicMgrWnd == null)
                return string.Empty;

            //Cover Flow의 경우에만
            if (musicMgrWnd.ui_rdbAlbum.IsChecked.Value)
                return Res.CTM_ETCAlbumName;

            if (musicMgrWnd.ui_rdbArtist.IsChecked.Value)
                return Res.CTM_ETCArtistName;

            if (musicMgrWnd.ui_rdbGenre.IsChecked.Value)
                return Res.CTM_ETCGenreName;

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            Trace.WriteLine("ItemConverter:NoTitileConverter:ConvertBack");
            // Write-back returns the value unchanged after a trace line.
            return value;
        }
        #endregion
    }
    #endregion

    #region Convert Datagrid Cell Data NoArtist

    [ValueConversion(typeof(string), typeof(string))]
    public class NoArtistConverter : IValueConverter {
        public MusicManagerEx musicMgrWnd { get; set; }
        #region IValueConverter Members

        /// <summary>
        /// Only the album view replaces an empty artist with the placeholder; other views show an
        /// empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            string data = (string)value;
            if (!string.IsNullOrEmpty(data))
                return data;

            if (musicMgrWnd == null)
                return string.Empty;

            if (musicMgrWnd.ui_rdbAlbum.IsChecked.Value)
                return Res.CTM_ETCArtistName;
            else
                return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            Trace.WriteLine("ItemConverter:NoArtistConverter:ConvertBack");
            return value;
        }
        #endregion
    }
    #endregion


    #region(토글버튼) 고정된 재생 버튼 Convert

    [ValueConversion(typeof(CoverViewItem), typeof(bool))]
    public class ToggleThumbnailPlayBtnConverter : IValueConverter {
        public ContentsManagerMainWindow MainWnd {
            get { return _mainWnd; }
            set { _mainWnd = value; }
        }
        ContentsManagerMainWindow _mainWnd = null;

        #region IValueConverter Members

        /// <summary>
        /// Returns true only while the player is paused on an item and this cover's name equals
        /// that item's value in the column named by the current cover category.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            CoverViewItem coverViewItem = (CoverViewItem)value;
            if (null == MainWnd)
                return null;
            // The category name is used as a column key of the playing row, so it must match a
            // column of that row.
            string coverCategoryName = MainWnd._MusicManagerEx.GetMusicCoverCategoryName();     //앨범, 아티스트, 장르
            PlayerArea pa = MainWnd._PlayerArea;
            // For example, in the album view with album "X" paused, the "X" cover gives true; once
            // playback resumes every cover gives false.
            if (pa.CurrentPlayItem != null && pa.PlayState == (int)CalleVex.Media.Play.MusicPlayManager._enumPlayState.Pause) {

                if (pa.CurrentPlayItem != null && coverViewItem.CoverName.CompareTo(pa.CurrentPlayItem[coverCategoryName].ToString()) == 0) {
                    return true;

                } else {
                    return false;
                }
            } else {
                return false;
            }
        }
        #region IValueConverter Members

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            return false;
        }
        #endregion

        #endregion
    }

    #endregion

    #region Arrange album, description control control
    public class ArrangeAlbumDescriptionControl : IValueConverter {

        private MusicManagerEx _musicManagerWnd;
        public MusicManagerEx MusicManagerWnd {
            get { return _musicManagerWnd; }
            set { _musicManagerWnd = value; }
        }

        #region IValueConverter Members

        /// <summary>
        /// Used for its side effects: it finds three named text blocks under the given panel and
        /// sets their visibility for the current cover view type, then returns true whatever
        /// happens; other view types leave visibility unchanged.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            StackPanel mainStackPanel = (StackPanel)value;
            // Forces a synchronous layout pass so the panel's size and templated children are
            // current before the search.
            mainStackPanel.UpdateLayout();
            double width = mainStackPanel.ActualWidth;

            TextBlock ui_txtAlbumArtist = (TextBlock)VisualTreeSearch.GetDescendantByName(mainStackPanel, "ui_txtAlbumArtist");
            TextBlock ui_txtAlbumCnt = (TextBlock)VisualTreeSearch.GetDescendantByName(mainStackPanel, "ui_txtAlbumCnt");
            TextBlock ui_txtSongCnt = (TextBlock)VisualTreeSearch.GetDescendantByName(mainStackPanel, "ui_txtSongCnt");


            //앨범 스택패널 설정
            if (_musicManagerWnd.CurrentSelectedCoverViewType == Widget.ContentsManager.SelectedCoverViewType.Album) {
                //앨범인경우
                ui_txtAlbumCnt.Visibility = Visibility.Collapsed;
                ui_txtSongCnt.Visibility = Visibility.Visible;
                ui_txtAlbumArtist.Visibility = Visibility.Visible;

                // The album view shows song count and artist; the relayout applies the new sizes
                // at once.
                ui_txtSongCnt.UpdateLayout();
                ui_txtAlbumArtist.UpdateLayout();

            } else if ((_musicManagerWnd.CurrentSelectedCoverViewType == Widget.ContentsManager.SelectedCoverViewType.Artist) || (_musicManagerWnd.CurrentSelectedCoverViewType == Widget.ContentsManager.SelectedCoverViewType.Genre)) {
                //아티스트 또는 장르
                ui_txtAlbumArtist.Visibility = Visibility.Collapsed;
                // The artist and genre views show album and song counts instead of the artist.
                ui_txtAlbumCnt.Visibility = Visibility.Visible;
                ui_txtSongCnt.Visibility = Visibility.Visible;

                ui_txtAlbumCnt.UpdateLayout();
                ui_txtSongCnt.UpdateLayout();
            }



            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
        #endregion
    }
    #endregion


    #region List thumbnail
    /// <summary>
    /// 리스트 섬네일.
    /// </summary>
    [ValueConversion(typeof(object), typeof(ImageSource))]
    public class ListThumbnail : IValueConverter {
        /// <summary>
        /// Produces an image only when the binding target is exactly ImageSource and the value is a
        /// byte array; anything else yields null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            GC.Collect();
            if (targetType != typeof(ImageSource)) return null;

            if (value is byte[]) {
                byte[] albumArtData = value as byte[];
                if (null == albumArtData)
                    return new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/list_icon_picture.png"));

                // Wraps the array without copying it, as a read-only stream whose buffer is not
                // exposed.
                MemoryStream ms = new MemoryStream(albumArtData, 0, albumArtData.Length, false, false);

                albumArtData = null;

                BitmapImage img = new BitmapImage();
                img.BeginInit();

                img.StreamSource = ms;
                // Decodes without applying any embedded color profile.
                img.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                img.EndInit();

                // Freezing makes the bitmap immutable so it can be shared across threads.
                if (img.CanFreeze)
                    img.Freeze();

                return img;
            }

            return null;
        }

        /// <summary>
        /// 파일경로로부터 이미지를 추출한다.
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <returns></returns>
        public object GetThumbnailFromFile(string strFilePath) {
            try {
                BitmapSource source;
                
                try {
                    source = null;
                    ShellThumbnail st = new ShellThumbnail();
                    // The shell thumbnail is tried first. Any failure falls back to decoding the
                    // file itself at 50 pixels wide.
                    // Convert deletes the GDI handle that it makes for the copy.
                    using (var thumbnail = st.GetThumbnail(strFilePath)) {
                        source = thumbnail.Convert();
                    }
                    st.Dispose();
                    // The shell thumbnail path returns here; the frozen copy can be used from any
                    // thread.
                    if (source.CanFreeze)
                        source.Freeze();
                    return source;
                }
                catch {

                    BitmapImage img = new BitmapImage();
                    img.BeginInit();
                    // RelativeOrAbsolute lets a plain local path such as C:\a.jpg become a file
                    // URI.
                    img.UriSource = new Uri(strFilePath, UriKind.RelativeOrAbsolute);
                    img.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    // Decodes at 50 pixels wide, keeping the aspect ratio, so a large photo is not
                    // held at full size.
                    img.DecodePixelWidth = 50;
                    // OnLoad reads the whole file during EndInit, so the file is not kept open
                    // afterwards.
                    img.CacheOption = BitmapCacheOption.OnLoad;
                    img.EndInit();

                    if (img.CanFreeze)
                        img.Freeze();

                    return img;
                }
            }
            catch {
                // If the fallback decode also fails, the caller gets null.
                return null;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
    #endregion
    public class StarRatingMarginConverter : IValueConverter {

        #region IValueConverter Members

        /// <summary>
        /// The value is a boxed double, read as a filled width out of 80 pixels; null or zero keeps
        /// only the 5-pixel left margin.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            Thickness thickness = new Thickness(5, 0, 0, 0);
            if (value == null || ((double)value == 0))
                return thickness;

            double starWidth = 80d;
            double starRate = ((double)value) / starWidth;
            // For example 40 gives a rate of 0.5 and a right margin of -50, while 80 gives a rate
            // of 1 and a margin of 0.
            double margin = -((1 - starRate) * 100d);

            // Any rate from 0 through 1 gets the computed right margin; a value above 80 matches
            // no branch and keeps the default thickness.
            if (starRate <= 0.9) {
                thickness = new Thickness(5, 0, margin, 0);
            }
            else if (starRate > 0.9 && starRate <= 0.95) {
                thickness = new Thickness(5, 0, margin, 0);
            }
            else if (starRate > 0.95 && starRate <= 1) {
                thickness = new Thickness(5, 0, margin, 0);
            }

            return thickness;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
        #endregion
    }
}
