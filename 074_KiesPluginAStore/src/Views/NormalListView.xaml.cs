/*
 * A list box control that scrolls the enclosing ScrollViewer named ui_scvMain back to the top
 * whenever its ItemsSource is reassigned; the watcher is removed on Unloaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// NormalListView.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class NormalListView : UserControl
	{
		public NormalListView()
		{
			this.InitializeComponent();
			// Watched through the property descriptor because ListBox has no public
			// ItemsSource-changed event.
			System.ComponentModel.TypeDescriptor.GetProperties(ui_listBox)["ItemsSource"].AddValueChanged(ui_listBox, new EventHandler(ListView_ItemsSourceChanged));
			this.Unloaded += new RoutedEventHandler(NormalListView_Unloaded);
		}

		void NormalListView_Unloaded(object sender, RoutedEventArgs e)
		{
			this.Unloaded -= new RoutedEventHandler(NormalListView_Unloaded);
			System.ComponentModel.TypeDescriptor.GetProperties(ui_listBox)["ItemsSource"].RemoveValueChanged(ui_listBox, new EventHandler(ListView_ItemsSourceChanged));
		}

		void ListView_ItemsSourceChanged(object sender, EventArgs e)
		{
			ListBox lstBox = sender as ListBox;
			// When the search finds nothing or finds an element that is not a ScrollViewer, the
			// cast yields null and nothing scrolls.
			ScrollViewer mainWindowScrollViewer = VisualTreeSearch.FindParentControlByName(lstBox as UIElement, "ui_scvMain") as ScrollViewer;
			if (mainWindowScrollViewer != null)
			{
				mainWindowScrollViewer.ScrollToHome();
			}
		}
	}
}
