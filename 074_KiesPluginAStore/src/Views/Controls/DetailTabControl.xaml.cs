using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using Kies.Plugin.AStore.Views.Util;

namespace Kies.Plugin.AStore.Views.Controls
{
	public class DetailTabControl : UserControl, IComponentConnector
	{
		private readonly double closeLength = 0.0;

		private readonly double openLength = -150.0;

		private readonly double commentsOpenLength = -150.0;

		private readonly double timeLength = 400.0;

		private int prevSelectedTabIndex = 0;

		internal TabControl ui_tpnDetail;

		internal TabItem ui_tabScreenShot;

		internal TabItem ui_tabScreenMovie;

		internal TabItem ui_tpnComments;

		internal TabItem ui_tpnEvent;

		internal ToggleButton ui_btnOpenNClose;

		private bool _contentLoaded;

		public DetailTabControl()
		{
			InitializeComponent();
		}

		private void OpenNClose_Checked(object sender, RoutedEventArgs e)
		{
			if (ui_tpnComments.IsSelected || ui_tpnEvent.IsSelected)
			{
				AnimationManager.SetThicknessAnimation(new Thickness(0.0, commentsOpenLength, 0.0, 0.0), TimeSpan.FromMilliseconds(timeLength));
			}
			else
			{
				AnimationManager.SetThicknessAnimation(new Thickness(0.0, openLength, 0.0, 0.0), TimeSpan.FromMilliseconds(timeLength));
			}
			AnimationManager.DoAnimation(0.0, this, FrameworkElement.MarginProperty);
			Button button = ((Grid)base.Parent).FindName("ui_btnDisable") as Button;
			if (button != null)
			{
				button.Visibility = Visibility.Visible;
			}
		}

		private void OpenNClose_UnChecked(object sender, RoutedEventArgs e)
		{
			AnimationManager.SetThicknessAnimation(new Thickness(0.0, closeLength, 0.0, 0.0), TimeSpan.FromMilliseconds(timeLength));
			AnimationManager.DoAnimation(0.0, this, FrameworkElement.MarginProperty);
			Button button = ((Grid)base.Parent).FindName("ui_btnDisable") as Button;
			if (button != null)
			{
				button.Visibility = Visibility.Collapsed;
			}
		}

		private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (prevSelectedTabIndex == (sender as TabControl).SelectedIndex)
			{
				return;
			}
			if ((sender as TabControl).SelectedIndex == 2 || (sender as TabControl).SelectedIndex == 3)
			{
				AnimationManager.SetThicknessAnimation(new Thickness(0.0, commentsOpenLength, 0.0, 0.0), TimeSpan.FromMilliseconds(timeLength));
				AnimationManager.DoAnimation(0.0, this, FrameworkElement.MarginProperty);
				ui_btnOpenNClose.IsChecked = true;
			}
			else
			{
				if ((prevSelectedTabIndex == 2 || prevSelectedTabIndex == 3) && ((sender as TabControl).SelectedIndex != 2 || (sender as TabControl).SelectedIndex != 3))
				{
					AnimationManager.SetThicknessAnimation(new Thickness(0.0, openLength, 0.0, 0.0), TimeSpan.FromMilliseconds(timeLength));
					AnimationManager.DoAnimation(0.0, this, FrameworkElement.MarginProperty);
					ui_btnOpenNClose.IsChecked = true;
				}
				else if ((sender as TabControl).SelectedIndex == 1 && !ui_btnOpenNClose.IsChecked.GetValueOrDefault() && ui_btnOpenNClose.IsChecked.HasValue)
				{
					AnimationManager.SetThicknessAnimation(new Thickness(0.0, openLength, 0.0, 0.0), TimeSpan.FromMilliseconds(timeLength));
					AnimationManager.DoAnimation(0.0, this, FrameworkElement.MarginProperty);
					ui_btnOpenNClose.IsChecked = true;
				}
			}
			prevSelectedTabIndex = (sender as TabControl).SelectedIndex;
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (!_contentLoaded)
			{
				_contentLoaded = true;
				System.Uri resourceLocator = new System.Uri("/AStorePlugin;component/views/controls/detailtabcontrol.xaml", System.UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal System.Delegate _CreateDelegate(System.Type delegateType, string handler)
		{
			return System.Delegate.CreateDelegate(delegateType, this, handler);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				ui_tpnDetail = (TabControl)target;
				ui_tpnDetail.SelectionChanged += TabControl_SelectionChanged;
				break;
			case 2:
				ui_tabScreenShot = (TabItem)target;
				break;
			case 3:
				ui_tabScreenMovie = (TabItem)target;
				break;
			case 4:
				ui_tpnComments = (TabItem)target;
				break;
			case 5:
				ui_tpnEvent = (TabItem)target;
				break;
			case 6:
				ui_btnOpenNClose = (ToggleButton)target;
				ui_btnOpenNClose.Checked += OpenNClose_Checked;
				ui_btnOpenNClose.Unchecked += OpenNClose_UnChecked;
				break;
			default:
				_contentLoaded = true;
				break;
			}
		}
	}
}
