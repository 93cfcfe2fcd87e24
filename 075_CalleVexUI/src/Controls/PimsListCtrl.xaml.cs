/*
 * Builds a list-selection popup. PimsListCtrl shows a message, a list of strings and optionally
 * OK/Cancel buttons. PimsListPopup wraps the control in a MessageBoxFrame, shows it through
 * WidgetEventAgent and returns the recorded index. Without buttons, clicking an entry records its
 * index and closes the frame at once; with buttons, the first entry is preselected, OK closes with
 * the current index and Cancel closes with -1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows;
using System.Windows.Resources;
using CalleVex.Common;
using CalleVex.UI.Events;
using CalleVex.Common.Resources;

namespace CalleVex.UI.Controls
{
    public partial class PimsListCtrl : UserControl
    {
        /// <summary>
        /// Registered without property metadata, so setting the style runs no change callback in
        /// this class.
        /// </summary>
        public static DependencyProperty PimsListCtrlStyleProperty =
            DependencyProperty.Register(
            "PimsListCtrlStyle",
            typeof(PimsListCtrlStyleType),
            typeof(PimsListCtrl));

        public PimsListCtrlStyleType PimsListCtrlStyle
        {
            get { return (PimsListCtrlStyleType)GetValue(PimsListCtrlStyleProperty); }
            set { SetValue(PimsListCtrlStyleProperty, value); }
        }

        /// <summary>
        /// Written by SelectionChanged and by Cancel, and read by PimsListPopup.Popup once the
        /// frame has been shown.
        /// </summary>
        public int SelectedIndex { get; set; }

        public PimsListCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overloads that take a visibility set ui_stpCaution only after the four-argument
        /// constructor has built the list, sized the control and configured the buttons.
        /// </summary>
        public PimsListCtrl(List<string> items, string message, PimsListCtrlStyleType style, bool isOkCancelButtonEnabled, Visibility IsImageVisibility)
            : this(items, message, style, isOkCancelButtonEnabled)
        {
            ui_stpCaution.Visibility = IsImageVisibility;
           
        }

        public PimsListCtrl(List<string> items, string message, PimsListCtrlStyleType style, bool isOkCancelButtonEnabled, Visibility IsImageVisibility, Boolean yesNo)
            : this(items, message, style, isOkCancelButtonEnabled)
        {
            ui_stpCaution.Visibility = IsImageVisibility;

            if (yesNo)
            {
                ui_btnOk.Content = Res.CMN_Yes;
                ui_btnCancel.Content = Res.BNR_NO;
            }
        }


        public PimsListCtrl(List<string> items, string message, PimsListCtrlStyleType style, bool isOkCancelButtonEnabled)
        {
            InitializeComponent();

            // A copy is bound, so later changes to the caller's list do not alter the displayed
            // items.
            ui_listbox.ItemsSource = new List<string>(items);

            if (ui_listbox.Items.Count > 0 && isOkCancelButtonEnabled)
            {
                // Selecting the first entry raises SelectionChanged, which copies 0 into
                // SelectedIndex. _parentFrame is still null at that point, so the popup does not
                // close. In button-list mode nothing is preselected, so any entry can be clicked.
                ui_listbox.SelectedIndex = 0;
            }

            ui_tbkMessage.Text = message;

            if (ui_tbkMessage.Text == "")
            {
                ui_tbkMessage.Visibility = Visibility.Collapsed;
            }

            this.PimsListCtrlStyle = style;

            // More than three items grows the control to the list box height plus 30, e.g. a list
            // box 120 high gives 150.
            if (items.Count > 3)
            {
                this.This.Height = this.ui_listbox.Height + 30;
            }

            _isOkCancelButtonEnabled = isOkCancelButtonEnabled;
            if (!_isOkCancelButtonEnabled)
            {
                this.ui_btnCancel.Visibility = Visibility.Collapsed;
                this.ui_btnOk.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ui_btnCancel.Visibility = Visibility.Visible;
                this.ui_btnOk.Visibility = Visibility.Visible;
                // With buttons shown, their height is added on top; with the example above, 150
                // plus the OK button's height.
                this.This.Height += this.ui_btnOk.Height;
            }

        }
        private bool _isOkCancelButtonEnabled;



        public PimsListCtrl(List<string> items, string message)
            : this(items, message, PimsListCtrlStyleType.ButtonList, false)
        {
        }
        
        #region UIEvent
        private void ui_listbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.SelectedIndex = this.ui_listbox.SelectedIndex;
            // Closes only in button-list mode, where a click both picks and dismisses; with
            // OK/Cancel buttons a click only updates SelectedIndex.
            if (this._parentFrame != null && !_isOkCancelButtonEnabled)
            {
                this._parentFrame.Close();
            }
        }
        /// <summary>
        /// Assigned by PimsListPopup.Popup before the frame is shown; the click handlers below
        /// dereference it without a null check.
        /// </summary>
        public MessageBoxFrame _parentFrame;

        public void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            this._parentFrame.Close();
        }

        public void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // -1 tells the Popup caller that nothing was chosen, the same value Popup returns when
            // it has no inner control.
            this.SelectedIndex = -1;
            this._parentFrame.Close();
        }
        #endregion
    }

    public class PimsListPopup
    {
        private PimsListCtrl _innerCtrl;
        private MessageBoxFrame _popup;

        private string _titleText;

        public PimsListPopup(List<string> items, string titleText, string message)
            : this(items, titleText, message, PimsListCtrlStyleType.ButtonList , false)
        {
        }

        public PimsListPopup(List<string> items, string titleText, string message, PimsListCtrlStyleType style)
            : this(items, titleText, message, style, false)
        {
        }

        public PimsListPopup(List<string> items, string titleText, string message, PimsListCtrlStyleType style, bool isOkCancelButtonEnabled)
        {
            _innerCtrl = new PimsListCtrl(items, message, style, isOkCancelButtonEnabled);
            _titleText = titleText;
        }

        public PimsListPopup(List<string> items, string titleText, string message, PimsListCtrlStyleType style, bool isOkCancelButtonEnabled, Visibility IsImageVisibility)
        {
            _innerCtrl = new PimsListCtrl(items, message, style, isOkCancelButtonEnabled, IsImageVisibility);
            _titleText = titleText;
        }

        public PimsListPopup(List<string> items, string titleText, string message, PimsListCtrlStyleType style, bool isOkCancelButtonEnabled, Visibility IsImageVisibility, Boolean yesNo)
        {
            _innerCtrl = new PimsListCtrl(items, message, style, isOkCancelButtonEnabled, IsImageVisibility, yesNo);
            _titleText = titleText;
        }

        /// <summary>
        /// Popup
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>return selection item index</returns>
        public int Popup(object parent)
        {
            if(this._innerCtrl == null)
            {
                return -1;
            }

            _popup = new MessageBoxFrame(_innerCtrl, _titleText);
            // The link is made before showing so that list clicks and button clicks can close this
            // frame.
            _innerCtrl._parentFrame = _popup;
            
            WidgetEventAgent.PopupSubFrame(parent, _popup, true);
            // Read after PopupSubFrame returns, so it holds whatever the handlers recorded by
            // then: the clicked or selected index, or -1 after Cancel.
            return _innerCtrl.SelectedIndex;
        }
    }
}
