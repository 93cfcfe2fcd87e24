using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// Interaction logic for MyCouponListView.xaml
	/// </summary>
	public partial class MyCouponListView : UserControl
	{
		#region Fields
		private GridView _view;
		#endregion

		#region Constructors
		public MyCouponListView()
		{
			this.InitializeComponent();

			// Watches ItemsSource through the property descriptor, since ListView raises no event
			// when it changes; this handler must be removed on Unloaded or the descriptor keeps
			// the view alive.
			TypeDescriptor.GetProperties(this.ui_lsvMyCouponList)["ItemsSource"].AddValueChanged(
				this.ui_lsvMyCouponList, new EventHandler(ListView_ItemsSourceChanged));

			this.Loaded += new RoutedEventHandler(MyCouponListView_Loaded);
			this.Unloaded += new RoutedEventHandler(MyCouponListView_Unloaded);
		}
		#endregion

		#region EventHandler
		/// <summary>
		/// Current appilcation exit event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Current_Exit(object sender, ExitEventArgs e)
		{
			this.SaveSetting();
		}

		/// <summary>
		/// MyCoutponListView is Loaded Event method
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void MyCouponListView_Loaded(object sender, RoutedEventArgs e)
		{
			this.InitMyCouponListView();
			this.Loaded -= new RoutedEventHandler(MyCouponListView_Loaded);
			// Saves widths on application exit as well, because Unloaded may not run when the app
			// closes while this view is shown.
			Application.Current.Exit += new ExitEventHandler(this.Current_Exit);

		}

		/// <summary>
		/// MyCouponList View Width Setting
		/// </summary>
		private void InitMyCouponListView()
		{
			// The setting starts out null until something is stored, so an empty list is created
			// before it is read.
			if (Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize == null)
				Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize = new System.Collections.ArrayList();

			this._view = this.ui_grvTableView;

			// An empty list means nothing is saved yet; the XAML widths are recorded as the
			// defaults, skipping columns with no header.
			if (Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize.Count == 0)
			{
				foreach (var item in this._view.Columns)
				{
					if ((item as GridViewColumn).Header != null)
						Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize.Add((item as GridViewColumn).Width);

				}
			}
			else
			{
				// Saved widths map to columns by position; columns beyond the stored list keep
				// their XAML widths.
				foreach (GridViewColumn field in this._view.Columns)
				{
					int index = this._view.Columns.IndexOf(field);
					if (index < Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize.Count)
						field.Width = (double)Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize[index];
				}

			}

		}

		/// <summary>
		/// MyCouponListView Unloaded Event method
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void MyCouponListView_Unloaded(object sender, RoutedEventArgs e)
		{
			this.SaveSetting();
			// Detaches the exit handler so a closed application no longer saves through this view.
			Application.Current.Exit -= new ExitEventHandler(this.Current_Exit);
			this.Unloaded -= new RoutedEventHandler(MyCouponListView_Unloaded);
			TypeDescriptor.GetProperties(this.ui_lsvMyCouponList)["ItemsSource"].RemoveValueChanged(
				this.ui_lsvMyCouponList, new EventHandler(ListView_ItemsSourceChanged));

		}

		/// <summary>
		/// MyCouponList View Width Save
		/// </summary>
		private void SaveSetting()
		{
			if (Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize != null)
			{
				// The stored widths are rebuilt on each save, so the list always holds the current
				// widths in column order.
				Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize.Clear();
				foreach (var field in this._view.Columns)
				{
					GridViewColumn gridViewColumn = field as GridViewColumn;
					if (gridViewColumn != null)
						Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize.Add(gridViewColumn.Width);
				}

				// A failed settings write is ignored and the widths are simply not persisted.
				try
				{
					Kies.Plugin.AStore.Properties.Settings.Default.Save();
				}
				catch (Exception)
				{ }
			}
		}

		/// <summary>
		/// Regist Coupon Event method
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnRegistCoupon_Click(object sender, RoutedEventArgs e)
		{
			// Shows the registration panel together with the overlay border that sits over the
			// coupon list.
			this.ui_ctlRegCouponCtl.Visibility = Visibility.Visible;
			this.ui_bdrCouponList.Visibility = Visibility.Visible;
		}
		
		/// <summary>
		/// when ListView datasource changed, auto focusing First Item.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ListView_ItemsSourceChanged(object sender, EventArgs e)
		{
			ListView listBox = sender as ListView;
			// An empty list has nothing to scroll to.
			if (listBox != null && listBox.Items.Count > 0)
			{
				((System.Windows.Controls.ListView)listBox).ScrollIntoView(listBox.Items[0]);
			}
		}
		#endregion
	}
}
