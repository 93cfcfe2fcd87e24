/*
 * Shows a list of effect thumbnails. Picking one hides the enclosing scroll viewer and shows the
 * sibling viewer at index 0 of the same grid. It then activates the matching expander in the
 * modify, color-adjust or filter view, chosen by that viewer's name. MainUI must be set before
 * selections have any effect, and ReleaseEvent unhooks and empties the list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Controls.Primitives;


using CalleVex.Widget.ImageEditor.Thumbnail;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
	/// <summary>
	/// Interaction logic for CommonMainView.xaml
	/// </summary>

	public partial class CommonMainView : Grid
	{
		private ImageBase mainui;
		public ImageBase MainUI
		{
			get { return mainui; }
			set { mainui = value; }
		}

		public CommonMainView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Detaches each thumbnail's own handlers, then removes the items walking backwards so each
		/// removal leaves the indices still to visit unchanged.
		/// </summary>
		public void ReleaseEvent()
		{
			this.thumbList.SelectionChanged -= new SelectionChangedEventHandler(thumbList_SelectionChanged);
			
			foreach (ThumbnailData tdata in this.thumbList.Items)
			{
				tdata.ReleaseEvent();
			}

			for (int i = this.thumbList.Items.Count - 1; i >= 0; i--)
			{
				ThumbnailData tempData = this.thumbList.Items[i] as ThumbnailData;

				this.thumbList.Items.Remove(tempData);
				tempData = null;
			}
		}
		public void AddNewItem(BitmapSource thumbImage, string effectname)
		{
			ThumbnailData thumbData = new ThumbnailData();


			// Freezing makes the bitmap immutable, so it can be shared across threads without
			// change tracking.
			if (thumbImage.CanFreeze)
			{
				thumbImage.Freeze();
			}
			thumbData.ImageSource = thumbImage;
			thumbData.ThumbPath = effectname;

			this.thumbList.Items.Add(thumbData);
		}
		private void thumbList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (mainui == null)
				return;
			if (this.thumbList.SelectedIndex == -1)
				return;

			// Assumes this view sits directly in a ScrollViewer whose parent is a Grid with the
			// other ScrollViewer as its first child.
			ScrollViewer mainView = this.Parent as ScrollViewer;
			Grid rootView = mainView.Parent as Grid;
			ScrollViewer hideView = rootView.Children[0] as ScrollViewer;

			mainui.RightMenuCol.Width = new GridLength(mainView.ActualWidth);
			mainui.RightMenuCol.MinWidth = 220.0d;
			hideView.Visibility = Visibility.Visible;
			mainView.Visibility = Visibility.Hidden;

			long index = this.thumbList.SelectedIndex;

			if(hideView.Name ==Properties.Resources.FIRSTSCROLLVIEWER)
				mainui.ModifyView.SetActivateExpander(index);
			else if(hideView.Name ==Properties.Resources.SECONDSCROLLVIEWER)
				mainui.ColorAdustView.SetActivateExpander(index);
			else if(hideView.Name ==Properties.Resources.THIRDSCROLLVIEWER)
				mainui.FilterView.SetActivateExpander(index);

			// Clearing the selection lets the same thumbnail be picked again. The SelectionChanged
			// this raises returns early at the -1 check.
			this.thumbList.SelectedIndex = -1;
		}
	}
}
