/*
 * Shows a video's properties in a WPF user control and lets only the creator text be edited.
 * Assigning VideoInfoData fills the labels from the VideoInfo record, the database keyword list
 * and the file's last write time, and draws the thumbnail scaled into a bordered frame. On OK, the
 * control compares the creator box with the stored value and, after a Yes/No/Cancel prompt, writes
 * the record back through DBManager before closing the hosting SubFrame. When built with true, the
 * creator box is read-only, Cancel is hidden and OK closes without checking, and SubFrameInstance
 * must be set before any button is clicked.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using CalleVex.Common.Resources;
using CalleVex.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using System.Windows.Media.Imaging;
using CalleVex.Common.VideoConverter;
using System.IO;
using CalleVex.Widget.DLNA.Util;
using CalleVex.Common.Data;
using CalleVex.Media;
using System.Windows.Media;

namespace CalleVex.Widget.DLNA.View
{
	public partial class VideoInfoWindow : UserControl
	{
		/// <summary>
		/// Assign through VideoInfoData rather than this field, because only the setter repaints
		/// the controls.
		/// </summary>
		private VideoInfo _VideoInfo = null;
		/// <summary>
		/// When true, the control is a read-only view and BtnOK_Click skips the save prompt.
		/// </summary>
		private bool _isCreatedByDisable = false;
		public SubFrame SubFrameInstance { get; set; }
		public VideoInfo VideoInfoData
		{
			get
			{
				return _VideoInfo;
			}
			set
			{
				_VideoInfo = value;
				SetData();
			}
		}
		/// <summary>
		/// Written only by IsVideoInfoChanged, so it holds the outcome of the last check, not live
		/// edits.
		/// </summary>
		bool _VideoInfoChanged;
		public bool VideoInfoChanged
		{
			get { return _VideoInfoChanged; }
			set { _VideoInfoChanged = value; }
		}

		public VideoInfoWindow()
		{
			InitializeComponent();
			VideoInfoChanged = false;
		}

		public VideoInfoWindow( bool IsCreatedByDisable )
		{
			InitializeComponent();

			VideoInfoChanged = false;
			_isCreatedByDisable = IsCreatedByDisable;
			if ( _isCreatedByDisable )
			{
				ui_txtCreator.IsReadOnly = true;
				ui_btnCancel.Width = 0;
				ui_btnCancel.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// A null record returns early and leaves whatever the controls already showed.
		/// </summary>
		private void SetData()
		{
			if ( _VideoInfo == null )
				return;

			// Image
			if ( _VideoInfo.ThumbnailBuffer != null )
				ui_imgAlbumArtBox.Source = MakeImageWithFrame( _VideoInfo.ThumbnailBuffer, (int)ui_imgAlbumArtBox.Width, (int)ui_imgAlbumArtBox.Height, 1 );

			// View Mode
			ui_tblFileName.Text = _VideoInfo.FileName;
			ui_txtFullPath.Text = _VideoInfo.FilePath;
			ui_lblFileType.Text = FileFormat.Instance.GetMediaTypeString( (EMediaType)_VideoInfo.MediaType );
			ui_lblFileSize.Text = this.FileSizeParser( (float)_VideoInfo.FileSize );
			ui_lblDimension.Text = _VideoInfo.Width + " X " + _VideoInfo.Height;
			ui_lblDuration.Text = MediaPropertyHelper.GetPlayTimeToString( (ulong)_VideoInfo.PlayLength );
			ui_lblVideoCodec.Text = _VideoInfo.VideoCodec;
			ui_lblAudioCodec.Text = _VideoInfo.AudioCodec;
			ui_lblImportDate.Text = _VideoInfo.DateAdded;
			ui_lblModifiedDate.Text = this.GetLastWriteTime( _VideoInfo.FilePath );
			ui_txtCreator.Text = _VideoInfo.Creator;

			// Cleared first so a null keyword array leaves an empty box instead of the previous
			// video's keywords.
			ui_txtKeyword.Text = String.Empty;

			string[] arrKeyword = DBManager.Instance.GetKeywordList( (long)_VideoInfo.DBLinkID, EContentsType.VIDEO );
			if ( arrKeyword != null )
			{
				String strKeywordText = String.Empty;
				// Joins keywords with comma and space, e.g. ["sea", "trip"] becomes "sea, trip".
				for ( int i = 0; i < arrKeyword.Length; i++ )
				{
					if ( i > 0 )
					{
						strKeywordText += ", ";
					}
					strKeywordText += arrKeyword[i];
				}
				ui_txtKeyword.Text = strKeywordText;
			}

		}

		/// <summary>
		/// Minutes and seconds without padding: 125 gives "2:5".
		/// </summary>
		private String GetDurationString( long playLength )
		{
			return ( ( (int)playLength / 60 ).ToString() + ":" + ( (int)playLength % 60 ).ToString() );
		}

		/// <summary>
		/// The value is treated as a byte count, and the comparisons are strict: 1024 gives "1024
		/// B", 1536 gives "1.5 KB" and 1048576 gives "1024 KB".
		/// </summary>
		private String FileSizeParser( float mbSize )
		{
			if ( mbSize / ( 1024 * 1024 ) > 1 )
			{
				return String.Format( "{0:0.##} MB", mbSize / ( 1024 * 1024 ) );
			}
			else if ( mbSize / 1024 > 1 )
			{
				return String.Format( "{0:0.##} KB", mbSize / 1024 );
			}
			else
			{
				return String.Format( "{0:0.##} B", mbSize );
			}
		}

		private String GetLastWriteTime( string filePath )
		{
			System.IO.FileInfo file = new System.IO.FileInfo( filePath );

			return file.LastWriteTime.ToString();
		}

		/// <summary>
		/// Integer division truncates: 128999 gives "128 kbps".
		/// </summary>
		public String BitrateParser( int bitRate )
		{
			return String.Format( "{0} kbps", bitRate / 1000 );
		}
		/// <summary>
		/// A null buffer still yields a frame, holding only the silver outline.
		/// </summary>
		private ImageSource MakeImageWithFrame( byte[] rawData, int frameWidth, int frameHeight, int borderThickness )
		{
			BitmapImage image = null;
			if ( rawData != null )
			{
				image = new BitmapImage();
				MemoryStream memStream = new MemoryStream( rawData );

				image.BeginInit();
				image.StreamSource = memStream;
				image.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
				image.EndInit();
			}

			return GetFrameImage( image, frameWidth, frameHeight, borderThickness );
		}

		private ImageSource GetFrameImage( ImageSource imgSrc, int frameWidth, int frameHeight, int borderThickness )
		{
			// Calculation of Image position with Frame
			double imageWidth, imageHeight;
			if ( imgSrc == null )
			{
				imageWidth = 0;
				imageHeight = 0;
			}
			else
			{
				imageWidth = imgSrc.Width;
				imageHeight = imgSrc.Height;
			}

			double newWidth, newHeight;
			Rect rt;
			// Fits the image inside the frame, keeping its aspect ratio, and centres it on the
			// short axis. Example: a 200x100 image in a 100x80 frame with border 1 gives newHeight
			// 50 and a rect at (1, 15) of size 98x48, since 80/2 is integer-divided to 40 and
			// 40-25 is 15.
			if ( imageWidth >= imageHeight )
			{
				newWidth = frameWidth;
				newHeight = ( frameWidth * imageHeight ) / imageWidth;

				rt = new Rect( borderThickness,
						  ( frameHeight / 2 ) - ( newHeight / 2 ),
						  newWidth - ( 2 * borderThickness ),
						  newHeight - ( 2 * borderThickness ) );

			}
			else
			{
				newHeight = frameHeight;
				newWidth = ( frameHeight * imageWidth ) / imageHeight;

				rt = new Rect( ( frameWidth / 2 ) - ( newWidth / 2 ),
					  borderThickness,
					  newWidth - ( 2 * borderThickness ),
					  newHeight - ( 2 * borderThickness ) );
			}

			// Frame
			System.Windows.Media.Imaging.RenderTargetBitmap frame = new RenderTargetBitmap( frameWidth, frameHeight, 96, 96, PixelFormats.Default );

			DrawingVisual drawingVisual = new DrawingVisual();
			DrawingContext drawingContext = drawingVisual.RenderOpen();

			// The outline is drawn first so the image paints over it.
			drawingContext.DrawRectangle( Brushes.Transparent, new Pen( Brushes.Silver, 1 ), new Rect( new Size( frameWidth, frameHeight ) ) );

			if ( imgSrc != null )
			{
				drawingContext.DrawImage( imgSrc, rt );
			}

			// The context must be closed before Render, or the drawing is not committed to the
			// visual.
			drawingContext.Close();

			frame.Render( drawingVisual );

			return frame;
		}

		// return boolean Description
		// #. DontSave : return true
		// #. Cancel   : return false
		// #. Save     : return true
		private bool SaveConfirm()
		{
			// With no change it returns true without prompting, so OK simply closes.
			if ( this.IsVideoInfoChanged() )
			{
				MessageBoxResult result = WidgetEventAgent.MessageBoxPopup( this, TypedMessagePanel.MessageType.SimpleQuestion, Res.CTM_ConfirmApplyChange, Res.CMN_Confirm, MessageBoxOption.YesNoCancel );
				// Cancel returns false so the window stays open, and No falls through to true,
				// discarding the edit.
				if ( result == MessageBoxResult.Cancel )
					return false;
				else if ( result == MessageBoxResult.Yes )
				{
					_VideoInfo.Creator = ui_txtCreator.Text;
					DBManager.Instance.AddVideo( _VideoInfo, true );
					DBManager.Instance.UpdateTable( DBManager._tableEnum.Media );
				}
			}

			return true;
		}

		private bool IsVideoInfoChanged()
		{
			// A null stored creator counts as empty, so an untouched empty box is not a change.
			if ( !ui_txtCreator.Text.Equals( _VideoInfo.Creator ?? String.Empty ) )
			{
				VideoInfoChanged = true;
				return true;
			}

			VideoInfoChanged = false;
			return false;
		}

		private void BtnOK_Click( object sender, RoutedEventArgs e )
		{

			// MessageBox
			if ( _isCreatedByDisable )
			{
				SubFrameInstance.Close();
			}
			else if ( SaveConfirm() )
			{
				SubFrameInstance.Close();
			}
		}

		private void BtnCancel_Click( object sender, RoutedEventArgs e )
		{
			SubFrameInstance.Close();
		}

		private void BtnPrevFile_Click( object sender, RoutedEventArgs e )
		{
		}
		private void BtnNextFile_Click( object sender, RoutedEventArgs e )
		{
		}

		/// <summary>
		/// It only disables the buttons and never re-enables them, so with a single item (index 0
		/// of 1) both are disabled.
		/// </summary>
		public void SetItemPosition( int itemIndex, int totalCount )
		{
			if ( itemIndex == 0 )
				ui_btnPrevFile.IsEnabled = false;
			if ( itemIndex == totalCount - 1 )
				ui_btnNextFile.IsEnabled = false;
		}
	}
}
