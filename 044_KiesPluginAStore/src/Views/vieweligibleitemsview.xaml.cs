/*
 * Keeps the GridView's column widths in application settings. On first load, the stored widths are
 * applied when their count matches the columns; otherwise the list is rebuilt from the current
 * widths. Widths are written back on Unloaded or on application exit, whichever comes while the
 * handlers are attached.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// Interaction logic for ViewEligibleItemsView.xaml
	/// </summary>
	public partial class ViewEligibleItemsView : UserControl
	{
		/// <summary>
		/// Set on first load and read by SaveSetting.
		/// </summary>
		private GridView _view;

		public ViewEligibleItemsView()
		{
			InitializeComponent();

			Loaded += new RoutedEventHandler(ViewEligibleItemsView_Loaded);
			Unloaded += new RoutedEventHandler(ViewEligibleItemsView_Unloaded);
		}

		#region Setting List Column Size

		private void InitViewEligibleItemsView()
		{
			_view = ui_grvTableView;

			// A stored list whose length differs from the column count, for example after a column
			// was added, is discarded rather than applied to the wrong columns.
			if (Settings.Default.ViewEligibleItemsHeaderSize == null ||
				Settings.Default.ViewEligibleItemsHeaderSize.Count != _view.Columns.Count)
			{
				Settings.Default.ViewEligibleItemsHeaderSize = new ArrayList();
			}

			if (Settings.Default.ViewEligibleItemsHeaderSize.Count == 0)
			{
				foreach (Object colum in _view.Columns)
				{
					// Headerless columns are skipped here, while SaveSetting stores every column.
					if ((colum as GridViewColumn).Header != null)
						Settings.Default.ViewEligibleItemsHeaderSize.Add((colum as GridViewColumn).Width);
				}
			}
			else
			{
				foreach (GridViewColumn col in _view.Columns)
				{
					int nFindIndex = _view.Columns.IndexOf(col);
					// Stored values are unboxed as double, so the setting must hold doubles in
					// column order.
					col.Width = (double)Settings.Default.ViewEligibleItemsHeaderSize[nFindIndex];
				}
			}

		}

		private void Current_Exit(object sender, ExitEventArgs e)
		{
			SaveSetting();
		}
		
		private void ViewEligibleItemsView_Loaded(object sender, RoutedEventArgs e)
		{
			InitViewEligibleItemsView();

			// Detaching makes the restore run once per instance, even if Loaded fires again.
			this.Loaded -= new RoutedEventHandler(ViewEligibleItemsView_Loaded);
		
			// Saves the widths when the application closes while this view is still loaded.
			Application.Current.Exit += new ExitEventHandler(Current_Exit);
		}

		private void ViewEligibleItemsView_Unloaded(object sender, RoutedEventArgs e)
		{
			SaveSetting();

			this.Unloaded -= new RoutedEventHandler(ViewEligibleItemsView_Unloaded);
			// Both handlers are removed and Loaded is already detached, so this instance saves
			// through Unloaded only once.
			Application.Current.Exit -= new ExitEventHandler(Current_Exit);
		}

		private void SaveSetting()
		{
			if (Settings.Default.ViewEligibleItemsHeaderSize != null)
			{
				// The list is cleared and refilled in column order, so each index matches its
				// column on the next restore.
				Settings.Default.ViewEligibleItemsHeaderSize.Clear();

				foreach (Object colum in _view.Columns)
				{
					GridViewColumn col = colum as GridViewColumn;

					if (col != null)
						Settings.Default.ViewEligibleItemsHeaderSize.Add(col.Width);
				}
				// A failing Save is ignored, and the in-memory setting keeps the new widths.
				try
				{
					Settings.Default.Save();
				}
				catch (System.Exception)
				{
				}
			}
		}

		#endregion
	}
}
