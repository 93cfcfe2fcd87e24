/*
 * A slider drawn on a canvas from a channel background, a filled foreground and a thumb, laid out
 * across or down according to Vertical. Mouse presses and drags turn the cursor offset into pixel
 * layout and an integer position between m_nMin and m_nMax, then raise sliderPosition_ValueChanged
 * during the drag and on release. SetPos goes the other way, turning a value into a cursor offset
 * and reusing MoveControl for layout. m_bEnable starts false, so Enable(true) must be called
 * before mouse input or SetPos moves anything, and SetRange should come first so positions map
 * onto a range.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace StoreUI_ko_KR.Video
{
	public partial class ImageSlider : UserControl
	{
		#region Fields

		/// <summary>
		/// The horizontal layout uses horiGap to trim the usable channel width and vertiGap to
		/// shrink the foreground height.
		/// </summary>
		private const int horiGap = 5;
		private const int vertiGap = 4;

		/// <summary>
		/// Set on press and cleared on release, or by MoveControl when it finds the button already
		/// up.
		/// </summary>
		private bool m_bLButtonDown = false;
		private bool m_bEnable = false;
		/// <summary>
		/// Cursor offset relative to this control, also written by SetPos to reuse the same layout
		/// path.
		/// </summary>
		private Point origCursorLocation;
		private int m_nMax;
		private int m_nMin;
		private int m_nPos = 0;

		#endregion

		/// <summary>
		/// Raised with an empty ModeChangedEventArgs; handlers read the value through GetPos.
		/// </summary>
		public event SliderEventHandler sliderPosition_ValueChanged;

		public ImageSlider()
		{
			InitializeComponent();
		}

		public string ImageChannel
		{
			get { return (string)GetValue(ImageChannelProperty); }
			set { SetValue(ImageChannelProperty, value); }
		}

		public string ImageThumb
		{
			get { return (string)GetValue(ImageThumbProperty); }
			set { SetValue(ImageThumbProperty, value); }
		}

		public bool Vertical
		{
			get { return (bool)GetValue(VerticalProperty); }
			set { SetValue(VerticalProperty, value); }
		}

		public static readonly DependencyProperty ImageChannelProperty = DependencyProperty.Register("ImageChannel", typeof(string), typeof(ImageSlider), new UIPropertyMetadata(""));
		public static readonly DependencyProperty ImageThumbProperty = DependencyProperty.Register("ImageThumb", typeof(string), typeof(ImageSlider), new UIPropertyMetadata(""));
		public static readonly DependencyProperty VerticalProperty = DependencyProperty.Register("Vertical", typeof(bool), typeof(ImageSlider), new UIPropertyMetadata(false));

		private void Canvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (!m_bEnable)
				return;

			m_bLButtonDown = true;
			// A press jumps the thumb straight to the click point.
			origCursorLocation = e.GetPosition(this);
			MoveControl();
		}

		private void Canvas_MouseMove(object sender, MouseEventArgs e)
		{
			// Checking the live button state stops a drag from continuing after a release this
			// control never saw.
			if (!m_bLButtonDown || !m_bEnable || Mouse.LeftButton == MouseButtonState.Released)
				return;

			origCursorLocation = e.GetPosition(this);
			MoveControl();
		}

		private void MoveControl()
		{
			if (!m_bEnable)
				return;

			if (!Vertical)
			{
				// Negative offsets are ignored rather than clamped to the left edge.
				if (origCursorLocation.X < 0)
					return;

				if ((channelback.ActualHeight - vertiGap) < 0)
					return;

				channelfore.Width = origCursorLocation.X;
				channelfore.Height = channelback.ActualHeight - vertiGap;

				double nHalf = thumb.ActualWidth / 2;

				// The thumb is centred on the cursor, pinned at 0 near the left end; past the
				// right end both the foreground and the thumb are pinned to the usable width.
				if (origCursorLocation.X - nHalf < 0)
					Canvas.SetLeft(thumb, 0);
				else if (origCursorLocation.X + nHalf > channelback.ActualWidth - horiGap)
				{
					channelfore.Width = channelback.ActualWidth - horiGap - nHalf;
					Canvas.SetLeft(thumb, (channelback.ActualWidth - horiGap - thumb.ActualWidth + 1));
				}
				else
					Canvas.SetLeft(thumb, origCursorLocation.X - nHalf);

				// Clamping keeps the position at or below m_nMax; a cursor at 120 on a 105-wide
				// channel is treated as 100.
				origCursorLocation.X = Math.Min(origCursorLocation.X, channelback.ActualWidth - horiGap);
				// Position is m_nMin plus the offset within the range. For example, a
				// cursor at 50 on a 105-wide channel with range 0..200 gives 50/100*200 = 100.
				m_nPos = m_nMin + (int)(origCursorLocation.X / (channelback.ActualWidth - horiGap) * (m_nMax - m_nMin));
			}
			else
			{
				if (origCursorLocation.Y < 0)
				{
					return;
				}
				// The vertical foreground is repainted white on every move.
				channelfore.Background = Brushes.White;

				if ((channelback.ActualWidth - 2) < 0)
					return;

				channelfore.Width = channelback.ActualWidth - 2;
				channelfore.Height = origCursorLocation.Y;

				double nHalf = thumb.ActualHeight / 2;
				
				if (origCursorLocation.Y - nHalf < 0)
				{
					// The thumb may sit half its height above the top so that its centre lines up
					// with offset 0.
					Canvas.SetTop(thumb, -nHalf);
				}
				else if (origCursorLocation.Y + nHalf > channelback.ActualHeight)
				{
					channelfore.Height = channelback.ActualHeight - nHalf;
					Canvas.SetTop(thumb, (channelback.ActualHeight - thumb.ActualHeight));
				}
				else
				{
					Canvas.SetTop(thumb, origCursorLocation.Y - nHalf);
				}

				origCursorLocation.Y = Math.Min(origCursorLocation.Y, channelback.ActualHeight);
				// A cursor at 75 on a 150-tall channel with range 0..100 gives 50; the int cast
				// drops any fraction.
				m_nPos = m_nMin + (int)(origCursorLocation.Y / channelback.ActualHeight * (m_nMax - m_nMin));
			}

			// If the button was released unseen, the drag ends here and no event is raised. Calls
			// from SetPos normally run with the flag false, so programmatic moves raise no event.
			if (m_bLButtonDown && Mouse.LeftButton == MouseButtonState.Released)
				m_bLButtonDown = false;
			if (sliderPosition_ValueChanged != null && m_bLButtonDown)
				sliderPosition_ValueChanged(this, new ModeChangedEventArgs());
		}

		private void Canvas_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// The position is recomputed from the last cursor offset before the drag flag is
			// cleared.
			if (m_bLButtonDown && !Vertical)
			{
				m_nPos = m_nMin + (int)(origCursorLocation.X / (channelback.ActualWidth - horiGap) * (m_nMax - m_nMin));
				m_bLButtonDown = false;
			}
			if (m_bLButtonDown && Vertical)
			{
				m_nPos = m_nMin + (int)(origCursorLocation.Y / channelback.ActualHeight * (m_nMax - m_nMin));
				m_bLButtonDown = false;
			}

			// Raised on every left-button release over the canvas, even with no drag in progress
			// or while disabled.
			if (sliderPosition_ValueChanged != null)
				sliderPosition_ValueChanged(this, new ModeChangedEventArgs());
		}

		private void ControlRoot_Loaded(object sender, RoutedEventArgs e)
		{
			// Fixed pixel nudges for the vertical layout, applied once when the control loads.
			if (Vertical)
			{
				Canvas.SetLeft(thumb, -5.5);
				Canvas.SetLeft(channelfore, -2);
			}
		}

		/// <summary>
		/// Stored as given, with no ordering check; every position is a proportion of m_nMax -
		/// m_nMin.
		/// </summary>
		public void SetRange(int nMin, int nMax)
		{
			m_nMin = nMin;
			m_nMax = nMax;
		}

		public void SetPos(int nPos)
		{
			// Negative values are dropped before clamping, leaving the slider unchanged.
			if (nPos < 0)
				return;

			m_nPos = nPos;
			if (m_nPos > m_nMax)
				m_nPos = m_nMax;

			if (m_nPos < m_nMin)
				m_nPos = m_nMin;

			// With range 0..200, position 100 and a 105-wide channel, X becomes 100 * 100 / 200 =
			// 50.
			if (!Vertical)
				origCursorLocation.X = (channelback.ActualWidth - horiGap) * (double)(m_nPos - m_nMin) / (m_nMax - m_nMin);
			else
				origCursorLocation.Y = channelback.ActualHeight * (double)(m_nPos - m_nMin) / (m_nMax - m_nMin);

			// MoveControl returns early while disabled, so m_nPos changes but the visuals do not.
			MoveControl();
		}

		public int GetPos()
		{
			return m_nPos;
		}

		public void Enable(bool enable)
		{
			// Changing the flag does not redraw; it only gates later input and moves.
			m_bEnable = enable;
		}
	}

	public class ModeChangedEventArgs : EventArgs
	{
	}
}
