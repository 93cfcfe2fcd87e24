/*
 * Keeps a remembered item index and, when the control loads, scrolls its horizontal viewer back to
 * that item. The load handler runs the base handler and looks up the templated inner ListBox. It
 * scrolls only when both that ListBox and scrollViewer exist and an index is set.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    public class MemorableTouchScrollListBox : TouchScrollListBox
    {
        /// <summary>
        /// The default of -1 means no remembered index, and the load handler then returns without
        /// scrolling.
        /// </summary>
        static public readonly DependencyProperty CurrentIndexProperty =
            DependencyProperty.Register("CurrentIndex", typeof(int), typeof(MemorableTouchScrollListBox),
                new UIPropertyMetadata(-1, null));

        public int CurrentIndex
        {
            get { return (int)GetValue(CurrentIndexProperty); }
            set { SetValue(CurrentIndexProperty, value); }
        }

        private ListBox listBox;
        public MemorableTouchScrollListBox()
        {
            Loaded += new RoutedEventHandler(TouchScrollListBox_Loaded);
        }

        protected override void TouchScrollListBox_Loaded(object sender, RoutedEventArgs e)
        {
            base.TouchScrollListBox_Loaded(sender, e);

            listBox = GetTemplateChild("ui_itcAutoScrollListBox") as ListBox;

            if (listBox != null
                && scrollViewer != null)
            {
                if (this.CurrentIndex == -1)
                {
                    return;
                }

                ListBoxItem item = listBox.ItemContainerGenerator.ContainerFromIndex(this.CurrentIndex) as ListBoxItem;

                if (item != null)
                {
                    item.Tag = true;
                    // Assumes all items have the same width: index 3 with 120-wide items scrolls
                    // to offset 360.
                    scrollViewer.ScrollToHorizontalOffset(item.ActualWidth * this.CurrentIndex);
                }
            }
        }
    }
}
