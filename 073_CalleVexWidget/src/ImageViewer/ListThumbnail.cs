using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.IO;
using CalleVex.Common;
using CalleVex.Media.MetaData;
using System.Windows.Media.Effects;

namespace CalleVex.Widget.ImageViewer
{
	/// <summary>
	/// 비트맵 이미지의 View를 변경하기 위한 컨버터.
	/// </summary>
	[ValueConversion(typeof(object), typeof(ImageSource))]
	public class ListThumbnail : IValueConverter
	{
		/// <summary>
		/// 이미지 리스트의 데이터 형식을 변경
		/// </summary>
		/// <param name="value">ImageSource를 가지고 있는 타입 </param>
		/// <param name="targetType">타입</param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			GC.Collect();
			if (targetType != typeof(ImageSource))
			{
				return null;
			}

			// Only byte arrays are decoded; any other value, including null, gives null.
			if (value is byte[])
			{
				byte[] imageByteArray = value as byte[];
				// Never true here, since the "is byte[]" test above already rules out null.
				if (imageByteArray == null)
				{
					BitmapImage image1 = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.ImageViewer;component/images/list_icon_picture.png", UriKind.RelativeOrAbsolute));
					return image1;
				}

				// The stream is not closed after EndInit, and the bitmap keeps it as its source.
				MemoryStream byteStream = new MemoryStream(imageByteArray, 0, imageByteArray.Length, false, false);//MemoryStream을 생성하며 byteArray로 초기화
				imageByteArray = null;

				BitmapImage img = new BitmapImage();
				img.BeginInit();
				img.StreamSource = byteStream;//이미지 소스를 MemoryStream으로서 생성
				img.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
				img.EndInit();

				// A frozen bitmap can be used from threads other than the one that made it, so
				// bindings on other threads can read it.
				if (img.CanFreeze) // 임계행위 처리로 쓰레드 relase
				{
					img.Freeze();
				}

				return img;
			}
			return null;
		}

		/// <summary>
		/// 이미지 리스트 경로의 형식변환
		/// </summary>
		/// <param name="strFilePath">이미지 몇식</param>
		/// <returns>image source</returns>
		public object GetThumbnailFromFile(string strFilePath)
		{
			try
			{
				BitmapSource imgSource = null;
				try
				{
					imgSource = null;
					ShellThumbnail myGetThumbnail = new ShellThumbnail();
					// If the shell thumbnail or its HBITMAP cannot be made, the exception drops
					// into the fallback below, which decodes the file itself.
					// Convert deletes the GDI handle that it makes for the copy.
					using (var thumbnail = myGetThumbnail.GetThumbnail(strFilePath))
					{
						imgSource = thumbnail.Convert();
					}
					myGetThumbnail.Dispose();
					if (imgSource.CanFreeze)
					{
						imgSource.Freeze();
					}
					return imgSource;
				}
				catch
				{// 예외처리 GetThumbnail이 실패하는 경우(xml파일과 같이 display되지 않는 이미지 파일 형식)
					BitmapImage imgBitmapIamge = new BitmapImage();
					imgBitmapIamge.BeginInit();
					imgBitmapIamge.UriSource = new Uri(strFilePath, UriKind.RelativeOrAbsolute);
					imgBitmapIamge.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
					// Decodes at 50 pixels wide with height kept in proportion, so a large file
					// does not load at full size.
					imgBitmapIamge.DecodePixelWidth = 50;
					// OnLoad reads the whole file during EndInit, so the file is not held open
					// afterwards.
					imgBitmapIamge.CacheOption = BitmapCacheOption.OnLoad; 
					imgBitmapIamge.EndInit();

					if (imgBitmapIamge.CanFreeze)
					{
						imgBitmapIamge.Freeze();
					}
					return imgBitmapIamge;
				}
			}
			catch
			{
				// Also reached when the fallback decode throws, so callers must handle null.
				return null;
			}
		}

		/// <summary>
		/// 역변환은 지원하지 않습니다.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// image때문에 바뀌는 리스트
	/// </summary>
	public class CImageThumbnail
	{
		public CImageThumbnail(string imagePath)
		{
			try
			{
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.UriSource = new Uri(imagePath, UriKind.RelativeOrAbsolute);
				bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
				bitmapImage.DecodePixelWidth = 50;
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.EndInit();

				if (bitmapImage.CanFreeze)
				{
					bitmapImage.Freeze();
				}
				// If loading throws, Image and sourcePath stay null after the error popup.
				Image = bitmapImage;

				sourcePath = imagePath;
			}
			catch (Exception e)
			{
				// error message를 popup하며 정상종료
				CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(
					this,
					UI.Dialogs.TypedMessagePanel.MessageType.Error,
					CalleVex.Common.Resources.Res.IVW_Message_ErrorOpenImage + e.ToString(),
					CalleVex.Common.Resources.Res.CMN_Error,
					UI.Dialogs.MessageBoxOption.None);
				return;
			}
		}

		public CImageThumbnail(string imagePath, string date)
		{
			try
			{
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.UriSource = new Uri(imagePath, UriKind.RelativeOrAbsolute);
				bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
				bitmapImage.DecodePixelWidth = 50;
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.EndInit();

				if (bitmapImage.CanFreeze)
				{
					bitmapImage.Freeze();
				}
				Image = bitmapImage;
				sourcePath = imagePath;
			}
			catch (Exception e)
			{
				// error message를 popup하며 정상종료
				CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(
					this,
					UI.Dialogs.TypedMessagePanel.MessageType.Error,
					CalleVex.Common.Resources.Res.IVW_Message_ErrorOpenImage + e.ToString(),
					CalleVex.Common.Resources.Res.CMN_Error,
					UI.Dialogs.MessageBoxOption.None);
			}
			// Text is set even when the image failed to load.
			Text = date;
		}

		public ImageSource Image { get; set; }
		public string sourcePath { get; set; }
		public string Text { get; set; }
	}

	/// <summary>
	/// string 때문에 바뀌는 리스트
	/// </summary>
	public class CStringThumbnail
	{
		private string _strFullPath;
		private Uri _uriFullPath;

		public string FullPath { get { return _strFullPath; } }
		public Uri FullURI { get { return _uriFullPath; } }

		public CStringThumbnail(string imagePath)
		{
			try
			{
				this._strFullPath = imagePath;
				this._uriFullPath = new Uri(imagePath, UriKind.RelativeOrAbsolute);
			}
			catch (Exception e)
			{
				// error message를 popup하며 정상종료
				CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(
					this,
					UI.Dialogs.TypedMessagePanel.MessageType.Error,
					CalleVex.Common.Resources.Res.IVW_Message_ErrorLoadImageList + e.ToString(),
					CalleVex.Common.Resources.Res.CMN_Error,
					UI.Dialogs.MessageBoxOption.None);
			}
		}
	}

	/// <summary>
	/// ScrollBar의 대소에 따른 ScrollViewer마진 컨버팅 클래스.
	/// </summary>
	public class ImageThumbnailScrollBarMarginConverter : IValueConverter
	{
		/// <param name="value">double값의 ActualWidth</param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns>Thickness값으로 ScrollViewer의 Margin값을 반환합니다.</returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Thickness thickness = new Thickness(15, 3, 4, 3);

			// Null, a non-double or a zero width falls back to the default right margin of 4.
			if (value == null || value is double == false || (double)value == 0)
			{
				return thickness;
			}
			
			double tempValue = (double)value + 4; // 일반 64px 아이콘의 폭(+ thumbnail panel 및 아이콘과 스크롤바 사이의 간격)

			// 튜핑 : 사이즈 조절
			if ((double)value > 70)
			{
				thickness = new Thickness(15, 3, 14, 3);
			}
			else
			{
				thickness = new Thickness(15, 3, tempValue, 3);
			}

			return thickness;
		}

		/// <summary>
		/// 역변환은 지원하지 않습니다.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
