/*
 * A cover-flow user control that swaps a list box against a global grid when its two checkable
 * buttons are checked, and offers an attached ICommand that runs whenever a UserControl goes from
 * disabled to enabled. Setting the attached property on a target hooks that target's
 * IsEnabledChanged event, and clearing it unhooks it. Before changing visibility, both Checked
 * handlers clear the FirstArrange flag of the "panelManger" descendant and reset the list's
 * SelectedIndex from selectNum.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.Widget.AStore.Controllers.Utils;
using static CalleVex.Widget.AStore.Models.CommonResource;
using CalleVex.UI.Common;
using CalleVex.Widget.AStore.Models;
using CalleVex.Common.Util;


namespace CalleVex.Widget.AStore.Views.Controls
{
    public partial class CoverFlowControl : UserControl
    {
        /// <summary>
        /// Attached property that holds a command; its change callback adds or removes the target's
        /// IsEnabledChanged handler.
        /// </summary>
        public static DependencyProperty IsEnabledChangedProperty =
        DependencyProperty.RegisterAttached("IsEnabledChanged",
                                            typeof(ICommand),
                                            typeof(CoverFlowControl),
                                            new UIPropertyMetadata(OnIsEnabledChanged));

        public CoverFlowControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Assigned to SelectedIndex in both Checked handlers; at -1 it clears the list's
        /// selection.
        /// </summary>
        int selectNum = -1;

        public static void SetIsEnabledChanged(DependencyObject target, ICommand value)
        {
            target.SetValue(IsEnabledChangedProperty, value);
        }

        public static ICommand GetIsEnabledChanged(DependencyObject target)
        {
            return (ICommand)target.GetValue(IsEnabledChangedProperty);
        }

        /// <summary>
        /// Only a UserControl target is accepted; any other DependencyObject throws.
        /// </summary>
        private static void OnIsEnabledChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            UserControl element = target as UserControl;
            if (element == null)
            {
                throw new InvalidOperationException("This behavior can be attached to Menu item only.");
            }

            // Subscribes only when the value goes from null to a command, and unsubscribes only
            // when it goes from a command to null, so replacing one command with another keeps the
            // single existing subscription instead of adding the handler twice.
            if (e.NewValue != null && e.OldValue == null)
            {
                element.IsEnabledChanged += element_IsEnabledChanged;
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                element.IsEnabledChanged -= element_IsEnabledChanged;
            }
        }

        /// <summary>
        /// Runs the attached command with a null parameter each time the element becomes enabled;
        /// becoming disabled does nothing.
        /// </summary>
        private static void element_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = (UIElement)sender;
            if (e.NewValue != e.OldValue)
            {
                if ((bool)e.NewValue == true)
                {
                    // The command is read when the event fires, so a replaced command takes effect
                    // without resubscribing.
                    ICommand command = (ICommand)element.GetValue(IsEnabledChangedProperty);
                    command.Execute(null);
                }
            }
        }

        /// <summary>
        /// Unconditionally shows the list and hides the global grid.
        /// </summary>
        private void TopFree_Checked(object sender, RoutedEventArgs e)
        {


            // Skips everything while the named list is not yet created, since the named controls
            // are used below.
            if (this.lbx_CoverFlowListBox != null)
            {

                // FirstArrange is left untouched when no descendant named "panelManger" exists or
                // it is not a ListItemsPanelManager.
                ListItemsPanelManager manager
                       = VisualTreeSearch.GetDescendantByName(this, "panelManger") as ListItemsPanelManager;
                if (manager != null)
                {
                    manager.FirstArrange = false;
                }
                this.lbx_CoverFlowListBox.SelectedIndex = selectNum;
                this.lbx_CoverFlowListBox.Visibility = Visibility.Visible;
                this.ui_grdGlobal.Visibility = Visibility.Collapsed;
               
            }
        }

        /// <summary>
        /// Unlike TopFree, this only swaps the list for the global grid when
        /// CommonResource.StoreCommon.IsGlobalFree is set. Otherwise the visibility left by the previous tab stays
        /// as it is.
        /// </summary>
        private void TopPaid_Checked(object sender, RoutedEventArgs e)
        {

            if (this.lbx_CoverFlowListBox != null)
            {

                ListItemsPanelManager manager
                       = VisualTreeSearch.GetDescendantByName(this, "panelManger") as ListItemsPanelManager;
                if (manager != null)
                {
                    manager.FirstArrange = false;
                }
                this.lbx_CoverFlowListBox.SelectedIndex = selectNum;
                if (CommonResource.StoreCommon.IsGlobalFree)
                {
                    this.lbx_CoverFlowListBox.Visibility = Visibility.Collapsed;
                    this.ui_grdGlobal.Visibility = Visibility.Visible;
                }
            }
        }
    }
}
