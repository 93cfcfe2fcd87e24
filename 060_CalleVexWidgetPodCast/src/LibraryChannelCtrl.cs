/*
 * Provides a list control for podcast channels and groups whose items handle mouse input
 * themselves. LibraryChannelCtrl wraps every item in a LibraryChannelCtrlItem and, while its Tag
 * is true, swallows left presses except those from a TextBox. The item keeps group rows from
 * staying selected, selects channel rows on press, and toggles a group's expander when its header
 * band is clicked. Mouse capture is taken in the press and move handlers and released on button
 * up.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using System.Windows.Controls.Primitives;

namespace CalleVex.Widget.PodCast
{
    public class LibraryChannelCtrl : ListBox
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new LibraryChannelCtrlItem();
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // The check goes by the source's type name, so any element whose type name contains
            // "TextBox" still gets the press while Tag is true.
            if (Tag != null && (bool)Tag && e.OriginalSource.GetType().ToString().Contains("TextBox") == false)
            {
                e.Handled = true;
                return;
            }
            base.OnPreviewMouseLeftButtonDown(e);
        }
    }

    public class LibraryChannelCtrlItem : ListBoxItem
    {
        protected override void OnSelected(RoutedEventArgs e)
        {
            // Group rows are never left selected: the selection is undone and the event marked
            // handled before the base handler runs.
            if (DataContext is PodCastGroupInfo)
            {
                IsSelected = false;
                e.Handled = true;
                return;
            }
            base.OnSelected(e);
        }
        
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (DataContext is PodCastChannelInfo && e.LeftButton == MouseButtonState.Pressed)
            {
                // Base handling runs before the forced selection, so a pressed channel ends up
                // selected either way.
                base.OnPreviewMouseLeftButtonDown(e);

                // MultiDrop 기능을 사용하기 위해
                IsSelected = true;

                // Only channels with GroupNID -1 or 0 capture on press; other channels are
                // captured by OnMouseMove once the pointer moves with the button down.
                if ((DataContext as PodCastChannelInfo).GroupNID == -1 || (DataContext as PodCastChannelInfo).GroupNID == 0)
                    CaptureMouse();
                return;
            }
            else if (DataContext is PodCastGroupInfo && e.LeftButton == MouseButtonState.Pressed)
            {
                TextBox editing = VisualTreeSearch.GetDescendantByType(this, typeof(TextBox)) as TextBox;
                TextBlock text = VisualTreeSearch.GetDescendantByType(this, typeof(TextBlock)) as TextBlock;

                // While the name editor is visible the press is left to it: no toggle, no base
                // handling and no capture.
                if (editing != null && editing.Visibility == Visibility.Visible) // Check Editable
                    return;

                Expander expender = VisualTreeSearch.GetDescendantByType(this, typeof(Expander)) as Expander;
                if (expender != null)
                {
                    var toggleButton = VisualTreeSearch.GetDescendantByType(expender, typeof(System.Windows.Controls.Primitives.ToggleButton)) as System.Windows.Controls.Primitives.ToggleButton;

                    if (toggleButton != null)
                    {
                        // A press within the toggle button's height from the expander's top flips
                        // IsChecked and skips base handling; a press lower in the body goes to the
                        // base handler.
                        if (e.GetPosition(expender).Y < toggleButton.ActualHeight) // Not except Body Area
                        {
                            toggleButton.IsChecked = !toggleButton.IsChecked;
                            CaptureMouse();
                            return;
                        }
                    }

                    base.OnPreviewMouseLeftButtonDown(e);
                }
                // Reached for group rows unless editing or header toggling already returned,
                // including when no Expander is found.
                CaptureMouse();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Moves without a pressed button, or over group rows, skip even the base handler.
            if (DataContext is PodCastChannelInfo && e.LeftButton == MouseButtonState.Pressed)
            {
                base.OnMouseMove(e);

                CaptureMouse();
            }
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);

            // Releases whatever capture the press or move handlers took.
            ReleaseMouseCapture();
        }
    }

}
