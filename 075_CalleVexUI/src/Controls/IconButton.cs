/*
 * Button subclass that adds two properties for its theme template. IconName is a string that
 * defaults to empty. IsDragFocused is a flag that is true while a drag hovers over the button. The
 * drag overrides keep that flag in step with drag enter, leave and drop, and then pass the event
 * on to the base handling.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    public class IconButton : Button
    {
        public static readonly DependencyProperty IconNameProperty;
        public static readonly DependencyProperty IsDragFocusedProperty;

        static IconButton()
        {
            UIPropertyMetadata IconNameMetadata = new UIPropertyMetadata("");
            IconNameProperty = DependencyProperty.Register("IconName", typeof(string), typeof(IconButton), IconNameMetadata);

            UIPropertyMetadata IsDragFocusedPropertyMetadata = new UIPropertyMetadata(false);
            IsDragFocusedProperty = DependencyProperty.Register("IsDragFocused", typeof(bool), typeof(IconButton), IsDragFocusedPropertyMetadata);

            // Makes the default style lookup use IconButton instead of Button, so the theme style
            // for this type supplies the template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IconButton), new FrameworkPropertyMetadata(typeof(IconButton)));
        }

        public string IconName
        {
            get { return (string)GetValue(IconNameProperty); }
            set { SetValue(IconNameProperty, value); }
        }

        public bool IsDragFocused
        {
            get { return (bool)GetValue(IsDragFocusedProperty); }
            set
            {
                SetValue(IsDragFocusedProperty, value);
            }
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            IsDragFocused = true;
            base.OnDragEnter(e);
        }
        protected override void OnDragLeave(DragEventArgs e)
        {
            IsDragFocused = false;
            base.OnDragLeave(e);
        }
        protected override void OnDrop(DragEventArgs e)
        {
            // Cleared on drop as well as on leave, so the flag ends false after either outcome.
            IsDragFocused = false;
            base.OnDrop(e);
        }
    }
}
