/*
 * A tree node whose header is a small icon followed by a text label. The icon switches between two
 * images as the node is selected and unselected. Each image setter shows its new image at once
 * only when it matches the current selection state. Otherwise OnSelected or OnUnselected puts it
 * in place when the state next changes.
 */
namespace CalleVex.UI.Common
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class ImagedTreeViewItem : TreeViewItem
    {
        private readonly Image _img;
        private readonly TextBlock _textBlock;
        private ImageSource _srcSelected;
        private ImageSource _srcUnSelected;
        /// <summary>
        /// Reads and writes the header's TextBlock directly, so the value is exactly the label
        /// shown, with no separate field.
        /// </summary>
        public string Text
        {
            get
            {
                return _textBlock.Text;
            }
            set
            {
                _textBlock.Text = value;
            }
        }

        public ImageSource SelectedImage
        {
            get
            {
                return _srcSelected;
            }
            set
            {
                _srcSelected = value;
                if (IsSelected)
                {
                    _img.Source = _srcSelected;
                }
            }
        }

        public ImageSource UnselectedImage
        {
            get
            {
                return _srcUnSelected;
            }
            set
            {
                _srcUnSelected = value;
                if (!IsSelected)
                {
                    _img.Source = _srcUnSelected;
                }
            }
        }

        public ImagedTreeViewItem()
        {
            StackPanel stk = new StackPanel();
            stk.Orientation = System.Windows.Controls.Orientation.Horizontal;
            // The header is the panel itself, so the node shows the icon and the label side by
            // side instead of a plain string.
            this.Header = stk;

            _img = new Image();
            _img.VerticalAlignment = VerticalAlignment.Center;
            _img.HorizontalAlignment = HorizontalAlignment.Center;
            // The size is fixed at 16 by 14 with Stretch.Fill, so every icon is scaled to the same
            // box whatever its own size.
            _img.Width = 16;
            _img.Height = 14;
            _img.Stretch = Stretch.Fill;
            _img.Margin = new Thickness(2,0,2,0);
            stk.Children.Add(_img);

            _textBlock = new TextBlock();
            _textBlock.VerticalAlignment = VerticalAlignment.Center;
            stk.Children.Add(_textBlock);
        }

        protected override void OnSelected(RoutedEventArgs e)
        {
            base.OnSelected(e);
            // Both images are kept in fields so this swap needs no lookup; if the selected image
            // is still null, the icon goes blank.
            _img.Source = _srcSelected;
        }

        protected override void OnUnselected(RoutedEventArgs e)
        {
            base.OnUnselected(e);
            _img.Source = _srcUnSelected;
        }
    }
}
