/*
 * Shows a loading overlay whose look is driven by three dependency properties, each applied by a
 * static change callback. IsLoading starts or stops the LoadingAnimation storyboard from the
 * control's resources and shows or collapses the control. IsBackground tints LayoutRoot, and
 * IsIconBackground switches between the black and white backdrop grids. WPF runs these callbacks
 * only when a value changes, so the defaults never run them and the XAML sets the first look.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Kies.Plugin.AStore.Views.Controls
{
	public partial class PageLoading : UserControl
	{
		public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.Register("IsLoading", typeof(bool), typeof(PageLoading), new PropertyMetadata(false, new PropertyChangedCallback(OnIsLoadingChanged)));

		public bool IsLoading
		{
			get { return (bool)GetValue(IsLoadingProperty); }
			set { SetValue(IsLoadingProperty, value); }
		}

		/// <summary>
		/// The default None leaves LayoutRoot's background as the XAML sets it until another value
		/// is assigned.
		/// </summary>
		public static readonly DependencyProperty IsBackgroundProperty = DependencyProperty.Register("IsBackground", typeof(BgTypes), typeof(PageLoading), new PropertyMetadata(BgTypes.None, new PropertyChangedCallback(OnIsBackgroundChanged)));

		public BgTypes IsBackground
		{
			get { return (BgTypes)GetValue(IsBackgroundProperty); }
			set { SetValue(IsBackgroundProperty, value); }
		}
		/// <summary>
		/// No default is given, so it is false; the callback does not run for a default, so the
		/// XAML decides which backdrop grid shows first.
		/// </summary>
		public static readonly DependencyProperty IsIconBackgroundProperty = DependencyProperty.Register("IsIconBackground", typeof(bool), typeof(PageLoading), new PropertyMetadata(new PropertyChangedCallback(OnIsIconBackgroundChanged)));

		public bool IsIconBackground
		{
			get { return (bool)GetValue(IsIconBackgroundProperty); }
			set { SetValue(IsIconBackgroundProperty, value); }
		}

		public PageLoading()
		{
			this.InitializeComponent();
		}
		static void OnIsLoadingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			const bool showValue = true;

			if (e.NewValue is bool)
			{
				var anim = (d as PageLoading).Resources["LoadingAnimation"] as System.Windows.Media.Animation.Storyboard;
				// If the storyboard is not in the resources, the callback returns before touching
				// visibility, so the control stays as it was.
				if (null == anim)
				{
					return;
				}

				bool value = (bool)e.NewValue;
				if (value == showValue)
				{
					anim.Stop();
					anim.Begin();
					if (d is PageLoading)
					{
						(d as PageLoading).Visibility = Visibility.Visible;
					}
					return;
				}

				anim.Stop();
				if (d is PageLoading)
				{
					(d as PageLoading).Visibility = Visibility.Collapsed;
				}
			}
		}

		static void OnIsBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue is BgTypes)
			{
				switch ((BgTypes)(e.NewValue))
				{
				case BgTypes.White:
					// Alpha 165 of 255 gives white about 65% opaque; the Black case uses 51, which
					// is 20% opaque black.
					if (d is PageLoading)
					{
						(d as PageLoading).LayoutRoot.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(165, 255, 255, 255));
					}
					return;
				case BgTypes.Black:
					if (d is PageLoading)
					{
						(d as PageLoading).LayoutRoot.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(51, 0, 0, 0));
					}
					return;
				// Transparent breaks out to the shared assignment below; None and any other value
				// return and leave the background unchanged.
				case BgTypes.Transparent:
					break;
				default:
					return;
				}

				if (d is PageLoading)
				{
					(d as PageLoading).LayoutRoot.Background = Brushes.Transparent;
				}
			}
		}

		static void OnIsIconBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			const bool blackValue = true;

			if (e.NewValue is bool)
			{
				bool value = (bool)e.NewValue;
				if (value == blackValue)
				{
					if (d is PageLoading)
					{
						(d as PageLoading).ui_grdBlackBackground.Visibility = Visibility.Visible;
						(d as PageLoading).ui_grdWhiteBackground.Visibility = Visibility.Collapsed;
					}
					return;
				}

				if (d is PageLoading)
				{
					(d as PageLoading).ui_grdBlackBackground.Visibility = Visibility.Collapsed;
					(d as PageLoading).ui_grdWhiteBackground.Visibility = Visibility.Visible;
				}
			}
		}
	}
}
