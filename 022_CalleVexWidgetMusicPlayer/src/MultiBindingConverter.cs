/*
 * For the "SelectCoverArt" parameter, turns a binding of an ID and optional cover-art bytes into a
 * frozen BitmapImage. It loads the bytes from the database by ID when none are bound, and falls
 * back to a packaged music icon when the bytes are absent or cannot be decoded.
 */
#region Using

using System;
using System.Windows.Data;
using System.IO;
using System.Windows.Media.Imaging;

#endregion

namespace CalleVex.Widget.MusicPlayer {
    
    public class MultiBindingConverter : IMultiValueConverter {
        #region IMultiValueConverter 메서드

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(values[0] == System.Windows.DependencyProperty.UnsetValue || values[0] == null) {
                values[0] = 0;
            }

			byte[] _imageBuf = null;
			string _strParameter = (string)parameter;

			switch(_strParameter)
			{
			case "SelectCoverArt":
				if(values[1] == System.Windows.DependencyProperty.UnsetValue) {
					// Only an unset second value triggers the lookup; a null or non-byte value
					// skips it and gets the default icon. A null ID was turned into 0 above, so
					// the lookup then uses 0.
					values[1] = Common.Data.DBManager.Instance.GetCoverArt(int.Parse(values[0].ToString()));
				}

				_imageBuf = values[1] as byte[];
				if (_imageBuf == null){
					BitmapImage _img = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MusicPlayer;component/images/list_icon_music.png"));
					_img.Freeze();

					return _img;
				}
				else{
					MemoryStream _imgStrm = new MemoryStream(_imageBuf,0,_imageBuf.Length,false,false);
					_imageBuf = null;
					BitmapImage _img = new BitmapImage();
					_img.BeginInit();
					_img.StreamSource = _imgStrm;
					_img.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;

					// Any exception from EndInit, such as unreadable image data, returns the
					// default icon instead.
					try {
						_img.EndInit();
					}
					catch{
						BitmapImage _defImg = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MusicPlayer;component/images/list_icon_music.png"));
						_defImg.Freeze();

						return _defImg;
					}

					// Freezing makes the image read-only and usable from other threads.
					_img.Freeze();

					return _img;
				}
			// Other parameters return null.
			default:
				return _imageBuf;
			}
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
