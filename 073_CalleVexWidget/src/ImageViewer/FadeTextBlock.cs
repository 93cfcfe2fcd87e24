/*
 * Shows a short notice line that fades in when it loads, then fades out and removes itself about a
 * second after it is created. The constructor hides the block and starts a one-second
 * DispatcherTimer. The Loaded handler runs a half-second fade-in once. The timer tick stops the
 * timer, runs a half-second fade-out and, when that finishes, takes the block out of its parent
 * Panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalleVex.Common;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace CalleVex.Widget.ImageViewer
{
	/// <summary>
	/// 페이드효과로 사라지는 TextBlock
	/// </summary>
	class FadeTextBlock : TextBlock
	{
		private bool _isLoaded = false;
		/// <summary>
		/// The countdown starts at construction, not at Loaded, so a block loaded at once shows
		/// fully for only about half a second before it starts to fade.
		/// </summary>
		private DispatcherTimer _destroyer; // fade 디스플레이 시간

		public FadeTextBlock()
		{
			_destroyer = new DispatcherTimer();
			_destroyer.Tick += new EventHandler(_destroyer_Tick);
			_destroyer.Interval = new TimeSpan(0, 0, 1);
			_destroyer.Start();

			Opacity = 0.0;
			Foreground = Brushes.White;
			Background = Brushes.Black;
			Height = 17;
			VerticalAlignment = VerticalAlignment.Top;
			HorizontalAlignment = HorizontalAlignment.Stretch ;
			Margin = new Thickness(0, 3, 0, 0);
			TextAlignment = TextAlignment.Center;

			this.Loaded += new RoutedEventHandler(FadeTextBlock_Loaded);
		}

		/// <summary>
		/// 로드될때의 animation
		/// </summary>
		void FadeTextBlock_Loaded(object sender, RoutedEventArgs e)
		{
			// Loaded can fire again when the element is put back into the tree; the flag limits
			// the fade-in to the first time.
			if (!_isLoaded)
			{
				DoubleAnimation animation = new DoubleAnimation();
				animation.To = 1;

				animation.IsCumulative = true;
				animation.FillBehavior = FillBehavior.HoldEnd;
				animation.Duration = new Duration(TimeSpan.FromSeconds(.5));

				this.BeginAnimation(FadeTextBlock.OpacityProperty, animation);
				// Sets the base value to the end value; the HoldEnd animation overrides it while
				// held, and the text stays visible if the animation is removed.
				this.Opacity = 1.0;

				_isLoaded = true;
			}
		}

		/// <summary>
		/// 타이머 만료시 fade out 후 부모에서 제거
		/// </summary>
		void _destroyer_Tick(object sender, EventArgs e)
		{
			// Stopping first makes this tick run only once.
			_destroyer.Stop();

			DoubleAnimation animation = new DoubleAnimation();
			animation.To = 0;

			animation.IsCumulative = true;
			animation.FillBehavior = FillBehavior.HoldEnd;
			animation.Duration = new Duration(TimeSpan.FromSeconds(.5));

			// The cast requires the parent to be a Panel here; removal comes about 1.5 s after
			// construction.
			animation.Completed += new EventHandler((s, evt) =>
			{
				((Panel)(this.Parent)).Children.Remove(this);
			});

			this.BeginAnimation(FadeTextBlock.OpacityProperty, animation);
			this.Opacity = 0.0;
		}
	}
}
