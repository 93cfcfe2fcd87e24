/*
 * Hosts a list box and, whenever its ItemsSource is replaced, scrolls the enclosing ScrollViewer
 * named ui_scvMain back to the top. The ItemsSource watch is added in the constructor and removed
 * on Unloaded, and that handler also detaches itself so the cleanup runs once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// Interaction logic for NormalListView.xaml
	/// </summary>
	public partial class NormalListView : UserControl
	{
		#region Constructors
		public NormalListView()
		{
			this.InitializeComponent();
            TypeDescriptor.GetProperties(this.ui_listBox)["ItemsSource"].AddValueChanged(
                this.ui_listBox, new EventHandler(ListView_ItemsSourceChanged));
			this.Unloaded += new RoutedEventHandler(NormalListView_Unloaded);
		}

		void NormalListView_Unloaded(object sender, RoutedEventArgs e)
		{
			this.Unloaded -= new RoutedEventHandler(NormalListView_Unloaded);
		    // Removal matches the added delegate by target and method, so it must name the same
		    // handler on this instance.
		    TypeDescriptor.GetProperties(this.ui_listBox)["ItemsSource"].RemoveValueChanged(
		        this.ui_listBox, new EventHandler(ListView_ItemsSourceChanged));
		}

		#endregion

        #region Method
        /// <summary>
        /// when ListBox datasource changed, scroll the main view back to the top.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            ListBox listBox = sender as ListBox;
            var scrollViewer =
                VisualTreeSearch.FindParentControlByName(listBox, "ui_scvMain") as ScrollViewer;
            // If the parent search yields nothing or something other than a ScrollViewer, nothing
            // scrolls.
            if (scrollViewer != null)
               scrollViewer.ScrollToHome();
        }

        #endregion
	}
}
