/*
 * Code-behind for the sync-conflict popup. It puts focus on the apply button once loaded, raises
 * Closed and TitleChange to the hosting frame, and reports a height that grows when the field
 * toggle is on. The view model's apply and skip commands receive this control as their parameter,
 * set DialogResult and then call Close.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Synchronization;
using Kies.UI.Dialogs;
using Kies.Locale.Resources;
using Kies.Interface.Framework;
using Kies.Locale;
using Kies.MVVM;

namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class SyncConflictPopup : UserControl, IPopupFrame, IResizableHeightUserControl
    {
        public SyncConflictPopup()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(SyncConflictPopup_Loaded);
        }

        /// <summary>
        /// Moves keyboard focus to the apply button each time the control loads.
        /// </summary>
        void SyncConflictPopup_Loaded(object sender, RoutedEventArgs e)
        {
            this.btn_apply.Focus();
        }

        /// <summary>
        /// Subscribers are combined into _close, and Close checks for null because removing the
        /// last handler leaves the field null.
        /// </summary>
        public event Close Closed
        {
            add { this._close = (Close)Delegate.Combine(this._close, value); }
            remove { this._close = (Close)Delegate.Remove(this._close, value); }
        }
        private Close _close;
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
        /// The base height is 324 + 50 = 374. With ui_tgbSyncField checked it becomes 374 + 125 =
        /// 499. IsChecked is a nullable bool, so both null and false keep 374.
        /// </summary>
        public double CurrentHeight
        {
            get
            {
                double result = 324 + 50;
                if (this.ui_tgbSyncField.IsChecked == true)
                {
                    result += 125;
                }
                return result;
            }
        }

    }
}
