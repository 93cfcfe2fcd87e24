/*
 * Code-behind for the restore dialog hosted as a popup frame. It exposes Closed, TitleChange and
 * XButtonEnabled events through hand-written add/remove accessors over private delegate fields,
 * and methods that raise them. Close releases the RestoreDlgWMVM data context before notifying
 * listeners. Two checkbox handlers copy their checked state into the IsDataExist flag of fixed
 * entries in the view model's restore list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

using Kies.MVVM;
using Kies.Interface.Device;


using Kies.Common;
using Kies.Common.Util;
using Kies.Common.MainUI;

using Kies.UI.Dialogs;
using Kies.Locale.Resources;
using Res = Kies.Locale.Resources.Res;
using System.Windows.Media.Animation;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// RestoreDlg.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RestoreDlgWM : UserControl, IPopupFrame, IPopupFrameXButton
    {
        public RestoreDlgWM()
        {
            try
            {
                // A failure while loading the XAML is only traced. The control is still
                // constructed, possibly without its named elements.
                this.InitializeComponent();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + ex.StackTrace);
            }

        }

        private Close closedEvent = null;
        public event Close Closed
        {
            add { closedEvent = (Close)Delegate.Combine(closedEvent, value); }
            remove { closedEvent = (Close)Delegate.Remove(closedEvent, value); }
        }

        /// <summary>
        /// Does nothing at all when no Closed handler is attached; the view model is not
        /// uninitialized either. Otherwise UnInitialize runs before the handlers, so listeners see
        /// a released view model.
        /// </summary>
        public void Close()
        {
            if (null != closedEvent)
            {
                RestoreDlgWMVM _dialogVM = this.DataContext as RestoreDlgWMVM;
                if(null != _dialogVM)
                    _dialogVM.UnInitialize();

                closedEvent();
            }
        }

        /// <summary>
        /// Set by the host.
        /// </summary>
        public Window Owner { get; set; }

        private SetTitle titleChanged = null;
        public event SetTitle TitleChange
        {
            add { titleChanged = (SetTitle)Delegate.Combine(titleChanged, value); }
            remove { titleChanged = (SetTitle)Delegate.Remove(titleChanged, value); }
        }

        public void SetTitle(string title)
        {
            if (null != titleChanged)
            {
                titleChanged(title);
            }
        }

        private bool _dialogResult;
        /// <summary>
        /// Plain stored flag with no notification.
        /// </summary>
        public bool DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                _dialogResult = value;
            }
        }

        private void ui_listbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// This checkbox maps to entry 1 and the Pims checkbox maps to entry 0. The list must hold
        /// at least two entries, or the indexing throws.
        /// </summary>
        private void MyDocforWinItemCheckBox_Click(object sender, RoutedEventArgs e)
        {
            RestoreDlgWMVM viewModel = this.DataContext as RestoreDlgWMVM;
            if (null == viewModel)
                return;

            bool? check = this.chb_MyDocforWin.IsChecked;

            // An indeterminate (null) check state clears the flag, the same as unchecked.
            if (check == true && check != null)
            {
                viewModel.RestoreItemProperty.RestoreContentList[1].IsDataExist = true;
            }
            else
            {
                viewModel.RestoreItemProperty.RestoreContentList[1].IsDataExist = false;
            }
        }

        private void PimsforWinItemCheckBox_Click(object sender, RoutedEventArgs e)
        {
            RestoreDlgWMVM viewModel = this.DataContext as RestoreDlgWMVM;
            if (null == viewModel)
                return;

            bool? check = this.chb_PimsforWin.IsChecked;

            if (check == true && check != null)
            {
                viewModel.RestoreItemProperty.RestoreContentList[0].IsDataExist = true;
            }
            else
            {
                viewModel.RestoreItemProperty.RestoreContentList[0].IsDataExist = false;
            }        
        }

        #region IPopupFrameXButton Members

        private SetXButtonEnable xButtonEnabled;
        public event SetXButtonEnable XButtonEnabled
        {
            add { xButtonEnabled = (SetXButtonEnable)Delegate.Combine(xButtonEnabled, value); }
            remove { xButtonEnabled = (SetXButtonEnable)Delegate.Remove(xButtonEnabled, value); }
        }

        /// <summary>
        /// Forwards the enable state to the host only when a handler is subscribed.
        /// </summary>
        public void SetXButtonEnable(bool isEnabled)
        {
            if (null != xButtonEnabled)
            {
                xButtonEnabled(isEnabled);
            }
        }
        #endregion
    }
}
