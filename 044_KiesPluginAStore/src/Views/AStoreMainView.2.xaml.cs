/*
 * Keeps the store's main view in step with its controller and its overlay popups. While loaded,
 * the view listens to the shared manager's PageNavigated event and scrolls the main scroll viewer
 * back to the top on each navigation. Three DataContext handlers lock the content grid while a
 * popup or frame carries data and unlock it when that data is cleared.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Views.Controls;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views
{
	public partial class AStoreMainView : UserControl
	{
		public AStoreMainView()
		{
			this.InitializeComponent();
			this.Loaded += new RoutedEventHandler(this.AStoreMainView_Loaded);
			this.Unloaded += new RoutedEventHandler(this.AStoreMainView_Unloaded);
		}

		/// <summary>
		/// Detaches the navigation handler so the shared manager keeps no reference to an unloaded
		/// view; the null check covers a manager that is already gone.
		/// </summary>
		private void AStoreMainView_Unloaded(object sender, RoutedEventArgs e)
		{
			if (AStoreStatic.AStoreManagerRef != null)
			{
				AStoreStatic.AStoreManagerRef.PageNavigated -= this.AStoreManagerRef_PageNavigated;
			}
		}

		private void AStoreManagerRef_PageNavigated(object sender, NavigatingPageArgs e)
		{
			// Queues the scroll on the application's UI dispatcher rather than running it inside
			// the event call.
			Application.Current.Dispatcher.BeginInvoke(new Action(delegate
			{
				ui_scvMain.ScrollToHome();
			}), new object[0]);
		}

		private void AStoreMainView_Loaded(object sender, RoutedEventArgs e)
		{
			AStoreStatic.AStoreManagerRef.PageNavigated += new EventHandler<NavigatingPageArgs>(this.AStoreManagerRef_PageNavigated);
		}

		private void LayerControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			bool? flag = this.ui_ctlLayerPopup != null;
			if (flag.GetValueOrDefault() == true && flag != null)
			{
				if (this.ui_ctlLayerPopup.DataContext == null)
				{
					this.ui_grdAStoreContentsRoot.IsEnabled = true;
				}
				else
				{
					this.ui_grdAStoreContentsRoot.IsEnabled = false;
				}
			}
		}

		/// <summary>
		/// Unlike the other two handlers, this one also disables the lower layer popup, so a
		/// top-layer popup blocks both. Each handler sets the grid from its own popup alone, so the
		/// latest DataContext change decides.
		/// </summary>
		private void TopLayerControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			bool? flag = this.ui_ctlTopLayerPopup != null;
			if (flag.GetValueOrDefault() == true && flag != null)
			{
				if (this.ui_ctlTopLayerPopup.DataContext == null)
				{
					this.ui_grdAStoreContentsRoot.IsEnabled = true;
					this.ui_ctlLayerPopup.IsEnabled = true;
				}
				else
				{
					this.ui_grdAStoreContentsRoot.IsEnabled = false;
					this.ui_ctlLayerPopup.IsEnabled = false;
				}
			}
		}

		private void FrameControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			bool? flag = this.ui_ctlFrameControl != null;
			if (flag.GetValueOrDefault() == true && flag != null)
			{
				if (this.ui_ctlFrameControl.DataContext == null)
				{
					this.ui_grdAStoreContentsRoot.IsEnabled = true;
				}
				else
				{
					this.ui_grdAStoreContentsRoot.IsEnabled = false;
				}
			}
		}
	}
}
