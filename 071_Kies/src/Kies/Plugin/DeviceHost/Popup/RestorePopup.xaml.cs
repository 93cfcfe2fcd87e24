/*
 * Code-behind for a restore popup. It passes the hosting frame's close, title and close-button
 * requests on to whoever subscribed, and relays checkbox events to a RestoreDlgVM taken from
 * DataContext. On load it disables the X button and turns off the view model's loading animation.
 * The check handlers ask the view model either to refresh all items or to update schedule items
 * with true or false. Each handler that reads DataContext does nothing when it is not a
 * RestoreDlgVM.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// Interaction logic for RestorePopup.xaml
    /// </summary>
    public partial class RestorePopup : UserControl, IPopupFrame, IPopupFrameXButton
    {
        /// <summary>
        /// The handlers are stored in _close through Delegate.Combine. Delegate.Remove gives back
        /// null once the last handler is removed, so Close has to test for null before it invokes.
        /// </summary>
        public event Close Closed
        {
            add { this._close = (Close)Delegate.Combine(this._close, value); }
            remove { this._close = (Close)Delegate.Remove(this._close, value); }
        }
        private Close _close;
        /// <summary>
        /// Raises Closed for the host. With no subscribers the call does nothing.
        /// </summary>
        public void Close()
        {
            if (null != this._close)
                this._close();
        }
        public bool DialogResult
        {
            get;
            set;
        }
        /// <summary>
        /// Follows the same Combine/Remove pattern as Closed, and SetTitle does nothing while no
        /// handler is attached.
        /// </summary>
        public event SetTitle TitleChange
        {
            add { this._setTitle = (SetTitle)Delegate.Combine(this._setTitle, value); }
            remove { this._setTitle = (SetTitle)Delegate.Remove(this._setTitle, value); }
        }
        private SetTitle _setTitle;
        public void SetTitle(string title)
        {
            if (null != this._setTitle)
            {
                this._setTitle(title);
            }
        }
        /// <summary>
        /// Lets the host enable or disable the frame's X button. SetXButtonEnable is a no-op until
        /// someone subscribes.
        /// </summary>
        public event SetXButtonEnable XButtonEnabled
        {
            add { this._setXButtonEnable = (SetXButtonEnable)Delegate.Combine(this._setXButtonEnable, value); }
            remove { this._setXButtonEnable = (SetXButtonEnable)Delegate.Remove(this._setXButtonEnable, value); }
        }
        private SetXButtonEnable _setXButtonEnable;

        public void SetXButtonEnable(bool isEnabled)
        {
            if (null != this._setXButtonEnable)
                _setXButtonEnable(isEnabled);
        }
        public RestorePopup()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(RestorePopup_Loaded);
        }
        /// <summary>
        /// WPF can raise Loaded again if the control is re-added to the tree, so the X button is
        /// disabled and the animation flag cleared on every load.
        /// </summary>
        void RestorePopup_Loaded(object sender, RoutedEventArgs e)
        {
            this.SetXButtonEnable(false);
            RestoreDlgVM vm = this.DataContext as RestoreDlgVM;
            if (null != vm)
            {
                vm.ShowLoadingAnimation = false;
            }
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Any change on a checkbox wired here hands off to RefreshAllCheckitems, so the check
        /// state is rebuilt in the view model rather than in this code.
        /// </summary>
        private void Check_Event(object sender, RoutedEventArgs e)
        {
            RestoreDlgVM vm = this.DataContext as RestoreDlgVM;
            if(null != vm)
            {
                vm.RefreshAllCheckitems();
            }
        }

        private void ScheduleCheck_Event(object sender, RoutedEventArgs e)
        {
            RestoreDlgVM vm = this.DataContext as RestoreDlgVM;
            if (null != vm)
            {
                    vm.ScheduleCheckItems(true);
            }
        }
        
        /// <summary>
        /// Same pattern as ScheduleCheck_Event but passes false to ScheduleCheckItems.
        /// SPlannerCheck_Event passes true.
        /// </summary>
        private void TodoCheck_Event(object sender, RoutedEventArgs e)
        {
            RestoreDlgVM vm = this.DataContext as RestoreDlgVM;
            if (null != vm)
            {
                    vm.ScheduleCheckItems(false);
            }
        }

        private void SPlannerCheck_Event(object sender, RoutedEventArgs e)
        {
            RestoreDlgVM vm = this.DataContext as RestoreDlgVM;
            if (null != vm)
            {
                    vm.ScheduleCheckItems(true);
            }
        }
    }
}
