/*
 * Slides the detail tab panel by animating its top margin, and keeps the open/close toggle in step
 * with the selected tab. Checking the toggle animates to an open margin over 400 ms and shows a
 * sibling ui_btnDisable button. Unchecking animates back to 0 and hides that button.
 * AnimationManager is configured with SetThicknessAnimation before each DoAnimation call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Views.Util;

namespace Kies.Plugin.AStore.Views.Controls
{
    public partial class DetailTabControl : UserControl
    {
        /// <summary>
        /// Top-margin targets in device-independent units: a negative top margin pulls the control
        /// upward. Both open values are -150. timeLength is in milliseconds.
        /// </summary>
        readonly double closeLength = 0;
        readonly double openLength = -150;
        readonly double commentsOpenLength = -150;
        readonly double timeLength = 400;
        /// <summary>
        /// Tab index of the last handled selection. It starts at 0.
        /// </summary>
        private int prevSelectedTabIndex;

        public DetailTabControl()
        {
            this.InitializeComponent();
        }

        private void OpenNClose_Checked(object sender, RoutedEventArgs e)
        {
            if (ui_tpnComments.IsSelected || ui_tpnEvent.IsSelected)
            {
                AnimationManager.SetThicknessAnimation(new Thickness(0, commentsOpenLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
            }
            else
            {
                AnimationManager.SetThicknessAnimation(new Thickness(0, openLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
            }
            AnimationManager.DoAnimation(0, this, MarginProperty);
            // The cast throws if the control's parent is not a Grid.
            Button disableButton = ((Grid)this.Parent).FindName("ui_btnDisable") as Button;
            if (disableButton != null)
            {
                disableButton.Visibility = Visibility.Visible;
            }
        }

        private void OpenNClose_UnChecked(object sender, RoutedEventArgs e)
        {
            AnimationManager.SetThicknessAnimation(new Thickness(0, closeLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
            AnimationManager.DoAnimation(0, this, MarginProperty);
            Button disableButton = ((Grid)this.Parent).FindName("ui_btnDisable") as Button;
            if (disableButton != null)
            {
                disableButton.Visibility = Visibility.Hidden;
            }

        }

        /// <summary>
        /// Tabs 2 and 3 open the panel using commentsOpenLength. Selecting tab 1 opens it only if
        /// it is closed. Setting IsChecked to true from false also raises Checked, which reruns the
        /// open animation and shows the disable button.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Returns when the index is unchanged. This covers repeated selections and
            // SelectionChanged bubbling up from nested selectors.
            if (prevSelectedTabIndex == ((TabControl)sender).SelectedIndex)
            {
                return;
            }

            if (((TabControl)sender).SelectedIndex == 2 || ((TabControl)sender).SelectedIndex == 3)
            {
                AnimationManager.SetThicknessAnimation(new Thickness(0, commentsOpenLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
                AnimationManager.DoAnimation(0, this, MarginProperty);
                ui_btnOpenNClose.IsChecked = true;
            }
            else if ((prevSelectedTabIndex == 2 || prevSelectedTabIndex == 3) && (((TabControl)sender).SelectedIndex != 2 || ((TabControl)sender).SelectedIndex != 3))
            {
                AnimationManager.SetThicknessAnimation(new Thickness(0, openLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
                AnimationManager.DoAnimation(0, this, MarginProperty);
                ui_btnOpenNClose.IsChecked = true;
            }
            else if (((TabControl)sender).SelectedIndex == 1)
            {
                if (ui_btnOpenNClose.IsChecked == false)
                {
                    AnimationManager.SetThicknessAnimation(new Thickness(0, openLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
                    AnimationManager.DoAnimation(0, this, MarginProperty);
                    ui_btnOpenNClose.IsChecked = true;
                }
            }

            prevSelectedTabIndex = ((TabControl)sender).SelectedIndex;
        }
    }
}
