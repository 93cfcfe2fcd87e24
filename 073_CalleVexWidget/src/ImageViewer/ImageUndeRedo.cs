using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace CalleVex.Widget.ImageViewer
{
	/// <summary>
	/// undo redo를 위한 class
	/// </summary>
	internal class ImageUndeRedo
	{
		/// <summary>
		/// undo결과를 저장할 구조체
		/// </summary>
		private class ImageUndoRedoData
		{
			// 원래의 위치 값
			private Thickness _margin;
			public Thickness Margin
			{
				get { return _margin; }
				set { _margin = value; }
			}
			// 원래의 크기 폭
			private double _width;
			public double Width
			{
				get { return _width; }
				set { _width = value; }
			}
			// 원래의 크기 높이
			private double _height;
			public double Height
			{
				get { return _height; }
				set { _height = value; }
			}
			// 원래의 이미지 소스
			private BitmapSource _bmSource;
			public BitmapSource BmSource
			{
				get { return _bmSource; }
				set { _bmSource = value; }
			}
		}
		private ImageUndoRedoData[] imgData;
		private int _MaxUndoCount;
		private int _CurrUndoCount;
		public ImageUndeRedo(int nMaxCanUndo)
		{
			imgData = new ImageUndoRedoData[nMaxCanUndo]; // undo할 수 있는 수만큼 생성
			_MaxUndoCount = nMaxCanUndo;
		}

		~ImageUndeRedo()
		{
			UndoListClear();
			imgData = null;
		}

		/// <summary>
		/// 저장된 undo 정보를 초기화한다.
		/// </summary>
		public void UndoListClear()
		{
			_CurrUndoCount = 0;
			Array.Clear(imgData, 0, _MaxUndoCount);//배열초기화.
			GC.Collect();
		}

		/// <summary>
		/// undo지점을 설정한다.
		/// </summary>
		/// <param name="img">undo할 이미지</param>
		public void SetUndoPoint(Image img)
		{
			// Only one undo point is ever held: once a point is stored, further calls are ignored
			// until Undo or UndoListClear brings the count back to zero.
			if (_CurrUndoCount >= 1)
				return;

			ImageUndoRedoData tmp = new ImageUndoRedoData();
			tmp.Margin = img.Margin;
			// Stores the rendered size, so Undo later writes fixed Width and Height even if the
			// image was auto-sized before.
			tmp.Width = img.ActualWidth;
			tmp.Height = img.ActualHeight;
			tmp.BmSource = (BitmapSource)img.Source;

			// Shifts older entries one slot toward the end so the newest sits at index 0; the last
			// slot's entry is dropped.
			for (int index = _MaxUndoCount - 2; index >= 0; --index)
			{
				imgData[index + 1] = imgData[index];
			}
			imgData[0] = tmp;
			_CurrUndoCount = Math.Min((_MaxUndoCount), _CurrUndoCount + 1);
			GC.Collect();
		}

		/// <summary>
		/// undo
		/// </summary>
		/// <param name="img">undo할 이미지</param>
		/// <returns>undo할 수 있는 여부를 리턴한다.</returns>
		public bool Undo(ref Image img)
		{
			// Returns false without touching the image when nothing is stored.
			if (_CurrUndoCount == 0)
				return false;

			ImageUndoRedoData tmp = imgData[0];
			img.Width       = tmp.Width;
			img.Height      = tmp.Height;
			img.Margin      = tmp.Margin;
			img.Source      = tmp.BmSource;

			// Moves every entry down one slot after restoring index 0; the last slot keeps its old
			// reference, so the count, not the array, decides what is valid.
			for (int index = 0; index < _MaxUndoCount - 1; ++index)
			{
				imgData[index] = imgData[index + 1];
			}
			_CurrUndoCount--;

			return true;
		}

		/// <summary>
		/// undo할 수 있는 상황인지
		/// </summary>
		/// <returns>true,false여부를 리턴한다.</returns>
		public bool CanUndo()
		{
			if (_CurrUndoCount == 0)
				return false;
			else
				return true;
		}
	}
}
