/*
 * Builds a tree item whose header shows a check box, an image and a text label, and swaps the
 * image between two sources as the item is selected or unselected. Checking an item checks all of
 * its children. Unchecking an item unchecks its children and then walks up the tree unchecking
 * each ancestor, so a parent stays checked only while its children are. A static flag, shared by
 * every item, keeps that upward walk from spreading back down into sibling items.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

#endregion

namespace CalleVex.Widget.BackupRestore
{
	/// <summary>
	/// Basic image tree view item
	/// </summary>
	internal class ImagedTreeViewItem : TreeViewItem
	{
		#region

		private readonly CheckBox _chkBox;
		private readonly Image _img;
		private readonly TextBlock _textBlock;
		/// <summary>
		/// Static, so one flag covers all items: while it is true, an Unchecked event raised during
		/// the upward walk does not uncheck that ancestor's children.
		/// </summary>
		private static bool _isParentsUncheckWorking;
		private ImageSource _srcSelected;
		private ImageSource _srcUnSelected;

		#endregion

		#region Properties

		public bool IsChecked
		{
			get { return _chkBox.IsChecked.Value; }
			set { _chkBox.IsChecked = value; }
		}

		public string Text
		{
			get { return _textBlock.Text; }
			set { _textBlock.Text = value; }
		}

		public ImageSource SelectedImage
		{
			get { return _srcSelected; }
			set
			{
				// The new source is shown at once only if the item is currently selected;
				// otherwise OnSelected applies it later.
				_srcSelected = value;
				if (IsSelected)
					_img.Source = _srcSelected;
			}
		}

		public ImageSource UnselectedImage
		{
			get { return _srcUnSelected; }
			set
			{
				_srcUnSelected = value;
				if (!IsSelected)
					_img.Source = _srcUnSelected;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the ImagedTreeViewItem class.
		/// </summary>
		public ImagedTreeViewItem()
		{
			var sp = new StackPanel();
			sp.Orientation = Orientation.Horizontal;
			Header = sp;

			_chkBox = new CheckBox();
			_chkBox.VerticalAlignment = VerticalAlignment.Center;
			_chkBox.Checked += _chkBox_Checked;
			_chkBox.Unchecked += _chkBox_Unchecked;
			sp.Children.Add(_chkBox);

			_img = new Image();
			_img.VerticalAlignment = VerticalAlignment.Center;
			_img.Margin = new Thickness(3, 2, 2, 3);
			sp.Children.Add(_img);

			_textBlock = new TextBlock();
			_textBlock.VerticalAlignment = VerticalAlignment.Center;
			sp.Children.Add(_textBlock);
		}

		#endregion

		#region Checkbox events

		void _chkBox_Checked(object sender, RoutedEventArgs e)
		{
			if (HasItems)
			{
				// Each child is cast to DirectoryTreeViewItem, and setting its IsChecked raises
				// that child's own Checked handler, so the check spreads through the whole
				// subtree.
				foreach (DirectoryTreeViewItem item in Items)
				{
					item.IsChecked = true;
				}
			}
		}

		void _chkBox_Unchecked(object sender, RoutedEventArgs e)
		{
			if(!_isParentsUncheckWorking && HasItems)
			{
				foreach (DirectoryTreeViewItem item in Items)
				{
					item.IsChecked = false;
				}
			}
			UncheckAllParents(this as DirectoryTreeViewItem);
		}

		#endregion

		#region Overrides

		protected override void OnSelected(RoutedEventArgs e)
		{
			base.OnSelected(e);
			_img.Source = _srcSelected;
		}

		protected override void OnUnselected(RoutedEventArgs e)
		{
			base.OnUnselected(e);
			_img.Source = _srcUnSelected;
		}
		#endregion

		private void UncheckAllParents(DirectoryTreeViewItem treeViewItem)
		{
			_isParentsUncheckWorking = true;
			while (true)
			{
				if (treeViewItem == null)
					break;
				treeViewItem.IsChecked = false;
				// For a tree item this is its parent item, or the TreeView for a top-level item.
				// The TreeView is not an item container, so the next lookup returns null and the
				// walk stops.
				var ItemsControlContainer = ItemsControl.ItemsControlFromItemContainer(treeViewItem);
				if (ItemsControlContainer == null)
					break;
				var ItemsControlContainerParent = ItemsControl.ItemsControlFromItemContainer(ItemsControlContainer);
				if (ItemsControlContainerParent == null)
					break;
				// Finds the parent item in the grandparent's Items and continues the walk upward
				// from it.
				int childIndex = ItemsControlContainerParent.Items.IndexOf(ItemsControlContainer);
				treeViewItem = ItemsControlContainerParent.Items[childIndex] as DirectoryTreeViewItem;
			}
			_isParentsUncheckWorking = false;
		}
	}
}
