/*
 * Shows or hides a loading control from the bool IsLoading property, setting Visibility to Visible
 * for true and Collapsed for false on each change.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
	/// <summary>
	/// InitStoreLoading.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class InitStoreLoading : UserControl
	{
		public bool IsLoading
		{
			get { return (bool)GetValue(IsLoadingProperty); }
			set { SetValue(IsLoadingProperty, value); }
		}

		/// <summary>
		/// IsLoading defaults to false, but the callback does not run for the default. Until
		/// IsLoading changes, the control's Visibility is whatever its markup gives.
		/// </summary>
		public static readonly DependencyProperty IsLoadingProperty =
			DependencyProperty.Register("IsLoading",
											  typeof(bool),
											  typeof(InitStoreLoading),
											  new PropertyMetadata(false, OnIsLoadingChanged));

		public InitStoreLoading()
		{
			InitializeComponent();
		}

		private static void OnIsLoadingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue is bool)
			{
				InitStoreLoading l_self = d as InitStoreLoading;
				if (l_self != null)
				{
					bool l_value = (bool)e.NewValue;
					if (!l_value)
					{
						l_self.Visibility = Visibility.Collapsed;
					}
					else if (l_value == true)
					{
						l_self.Visibility = Visibility.Visible;
					}
					else
					{
						l_self.Visibility = Visibility.Collapsed;
					}
				}
			}
		}
	}
}
