/*
 * CommentItem is a list box item with one extra flag, IsWriter (default false), for its style to
 * use. The static constructor overrides DefaultStyleKey, so WPF looks up a default style keyed by
 * CommentItem rather than by ListBoxItem.
 */
namespace AStoreUI.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public class CommentItem : ListBoxItem
    {
        public static readonly DependencyProperty IsWriterProperty = DependencyProperty.Register("IsWriter", typeof(bool), typeof(CommentItem), new PropertyMetadata());
        public bool IsWriter
        {
            get { return (bool)GetValue(IsWriterProperty); }
            set { SetValue(IsWriterProperty, value); }
        }

        static CommentItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CommentItem), new FrameworkPropertyMetadata(typeof(CommentItem)));
        }
    }
}
