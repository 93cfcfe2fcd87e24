/*
 * A list box item for one comment. It carries an IsWriter flag as a bindable dependency property
 * that styles and triggers can react to. The static constructor also points the default style key
 * at this type, so the item uses its own theme style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    public class CommentItem : ListBoxItem
    {
        public static readonly DependencyProperty IsWriterProperty;
        
        static CommentItem()
        {
            // Register the dependency property.
            IsWriterProperty = DependencyProperty.Register("IsWriter",
                typeof(bool), typeof(CommentItem), new PropertyMetadata());

            DefaultStyleKeyProperty.OverrideMetadata(typeof(CommentItem),
                new FrameworkPropertyMetadata(typeof(CommentItem)));
        }

        public bool IsWriter
        {
            get
            {
                return (bool)GetValue(IsWriterProperty);
            }
            set
            {
                SetValue(IsWriterProperty, value);
            }
        }        
        
    }
}
