/*
 * Code-behind for a confirmation popup. It gives the Yes button focus when loaded and implements
 * IPopupFrame by keeping Closed and TitleChange subscribers in delegate fields, which Close and
 * SetTitle invoke. DialogResult and IsDoNotAskLater are plain properties that the view model sets
 * before calling Close, so a Closed handler can read the user's choice.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Kies.Common.Util;
using Kies.Interface.Database;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace Kies.Plugin.ContentsManagerLib
{
    /// <summary>
    /// Interaction logic for DeletePlaylistDialog.xaml
    /// </summary>
    public partial class DeletePlaylistDialog : UserControl, IPopupFrame
    {
        public DeletePlaylistDialog()
        {
            InitializeComponent();
            this.Loaded += DeletePlaylistDialog_Loaded;
        }

        void DeletePlaylistDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // With Yes focused on load, pressing Enter or Space straight away confirms.
            ui_buttonYes.Focus();
        }

       
        #region IPopupFrame Members
        Close _closedHandler;
        public event Close Closed
        {
            add
            {
                _closedHandler = (Close)Delegate.Combine(_closedHandler, value);
            }
            remove
            {
                _closedHandler = (Close)Delegate.Remove(_closedHandler, value);
            }
        }

        /// <summary>
        /// Invokes every combined Closed handler, and does nothing when there are no subscribers.
        /// </summary>
        public void Close()
        {
            if (_closedHandler != null)
            {
                _closedHandler();
            }
        }

        public bool DialogResult { get; set; }

        public bool IsDoNotAskLater { get; set; }
        #endregion

        #region IPopupFrame Members


        SetTitle _titleChangeHandler;
        public event SetTitle TitleChange
        {
            add
            {
                _titleChangeHandler = (SetTitle)Delegate.Combine(_titleChangeHandler, value);
            }
            remove
            {
                _titleChangeHandler = (SetTitle)Delegate.Remove(_titleChangeHandler, value);
            }
        }

        /// <summary>
        /// Passes the title to every TitleChange subscriber, and does nothing when there are none.
        /// </summary>
        public void SetTitle(string title)
        {
            if (_titleChangeHandler != null)
            {
                _titleChangeHandler(title);
            }
        }

        #endregion
    }
}
