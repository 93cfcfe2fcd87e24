using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// TreeViewItem with image and checkbox
    /// </summary>
    internal class ImagedTreeViewItem : TreeViewItem
    {
        private readonly CheckBox _chkBox;
        private readonly Image _img;
        private readonly TextBlock _textBlock;

        /// <summary>
        /// Static, so it is shared by every item: while an upward uncheck is running, unchecking a
        /// parent does not clear all its children.
        /// </summary>
        private static bool _isParentsUncheckWorking = false;

        private System.Windows.Media.ImageSource _srcSelected;
        private System.Windows.Media.ImageSource _srcUnSelected;

        /// <summary>
        /// Gets or sets whether the item's checkbox is checked or not.
        /// </summary>
        public Boolean IsChecked
        {
            // Reading this throws if the checkbox is ever put in the indeterminate (null) state.
            get { return this._chkBox.IsChecked.Value; }
            set { this._chkBox.IsChecked = value; }
        }

        /// <summary>
        /// Gets or sets the TreeViewItem's display text.
        /// </summary>
        public String Text
        {
            get { return this._textBlock.Text; }
            set { this._textBlock.Text = value; }
        }

        /// <summary>
        /// Gets or sets the TreeViewItem's image when treeViewitem is selected.
        /// </summary>
        public ImageSource SelectedImage
        {
            get
            {
                return this._srcSelected;
            }
            // The image changes now only if the item is already selected; otherwise OnSelected
            // applies it later.
            set
            {
                this._srcSelected = value;

                if (this.IsSelected)
                {
                    this._img.Source = this._srcSelected;
                }
            }
        }

        /// <summary>
        /// Gets or sets the TreeViewItem's image when treeViewitem is unselected.
        /// </summary>
        public ImageSource UnselectedImage
        {
            get { return this._srcUnSelected; }
            set
            {
                this._srcUnSelected = value;

                if (!this.IsSelected)
                {
                    this._img.Source = this._srcUnSelected;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagedTreeViewItem"/> class.
        /// </summary>
        public ImagedTreeViewItem()
        {
            StackPanel sp = new StackPanel();
            sp.Orientation = Orientation.Horizontal;
            this.Header = sp;

            // check box
            this._chkBox = new CheckBox();
            this._chkBox.VerticalAlignment = VerticalAlignment.Center;
            this._chkBox.Checked += this._chkBox_Checked;
            this._chkBox.Unchecked += this._chkBox_Unchecked;
            sp.Children.Add(this._chkBox);

            // image
            this._img = new Image();
            this._img.VerticalAlignment = VerticalAlignment.Center;
            this._img.HorizontalAlignment = HorizontalAlignment.Center;
            this._img.Width = 16;
            this._img.Height = 14;
            this._img.Stretch = System.Windows.Media.Stretch.Fill;
            this._img.Margin = new Thickness(2, 0, 2, 0);
            sp.Children.Add(this._img);

            // text
            this._textBlock = new TextBlock();
            this._textBlock.VerticalAlignment = VerticalAlignment.Center;
            this._textBlock.MouseLeftButtonDown += this._textBlock_MouseLeftButtonDown;
            sp.Children.Add(this._textBlock);
        }

        /// <summary>
        /// A double click is ignored, so its first click toggles the checkbox and the second does
        /// not toggle it back.
        /// </summary>
        private void _textBlock_MouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount > 1)
            {
                return;
            }

            this.IsChecked = !this.IsChecked;
        }

        /// <summary>
        /// Checking cascades down; each child's Checked handler checks its own children in turn.
        /// </summary>
        private void _chkBox_Checked(Object sender, RoutedEventArgs e)
        {
            if (this.HasItems == false)
            {
                return;
            }

            // Every child must be a DirectoryTreeViewItem, or the cast in the loop throws.
            foreach (DirectoryTreeViewItem item in this.Items)
            {
                item.IsChecked = true;
            }
        }

        /// <summary>
        /// Unchecking clears the children and then clears every ancestor, since a parent cannot
        /// stay checked once one child is unchecked.
        /// </summary>
        private void _chkBox_Unchecked(Object sender, RoutedEventArgs e)
        {
            if (_isParentsUncheckWorking == false)
            {
                if (this.HasItems == true)
                {
                    foreach (DirectoryTreeViewItem item in this.Items)
                    {
                        item.IsChecked = false;
                    }
                }
            }

            this.UncheckAllParents(this as DirectoryTreeViewItem);
        }

        /// <summary>
        /// Invoked when an unhandled <see cref="E:System.Windows.Controls.TreeViewItem.Selected"/> routed event reaches this class in its route. Implement this method to add class handling for this event. 
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.RoutedEventArgs"/> passed to the handler.</param>
        protected override void OnSelected(RoutedEventArgs e)
        {
            base.OnSelected(e);

            this._img.Source = this._srcSelected;
        }

        /// <summary>
        /// Invoked when an unhandled <see cref="E:System.Windows.Controls.Primitives.Selector.Unselected"/> routed event is raised on this element. Implement this method to add class handling for this event. 
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.RoutedEventArgs"/> that contains the event data.</param>
        protected override void OnUnselected(RoutedEventArgs e)
        {
            base.OnUnselected(e);

            this._img.Source = this._srcUnSelected;
        }

        /// <summary>
        /// Walks upward through the containers, unchecking each item, until there is no parent or
        /// grandparent ItemsControl. The flag stops each ancestor's Unchecked handler from clearing
        /// all of its children as well.
        /// </summary>
        private void UncheckAllParents(DirectoryTreeViewItem treeViewItem)
        {
            _isParentsUncheckWorking = true;

            while (true)
            {
                if (treeViewItem != null)
                {
                    treeViewItem.IsChecked = false;

                    ItemsControl parentTreeViewItem = ItemsControl.ItemsControlFromItemContainer(treeViewItem);

                    if (parentTreeViewItem == null)
                    {
                        break;
                    }

                    ItemsControl grandParent = ItemsControl.ItemsControlFromItemContainer(parentTreeViewItem);

                    if (grandParent == null)
                    {
                        break;
                    }

                    // Looking the parent up in the grandparent's Items gives the parent as a
                    // DirectoryTreeViewItem, or null, which ends the loop.
                    int index = grandParent.Items.IndexOf(parentTreeViewItem);

                    treeViewItem = grandParent.Items[index] as DirectoryTreeViewItem;
                }
                else
                {
                    break;
                }
            }

            _isParentsUncheckWorking = false;
        }
    }
}
