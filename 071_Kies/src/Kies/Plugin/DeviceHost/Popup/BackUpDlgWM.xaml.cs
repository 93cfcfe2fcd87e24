/*
 * A popup view that passes three requests to whatever handlers the popup frame attached: close,
 * change the title, and enable or disable the X button. Each public method calls its delegate
 * field only when a handler is attached, so calling it with no subscriber does nothing.
 */
using System;
using System.Windows.Controls;

using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// The backup dialog of the Windows Mobile devices (BackUpDlgWMVM's view): the PIMS and
    /// My Documents choices, closed through the popup frame like RestoreDlgWM.
    /// </summary>
    public partial class BackUpDlgWM : UserControl, IPopupFrame, IPopupFrameXButton
    {
        public BackUpDlgWM()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The explicit add and remove accessors keep every subscriber in this private field
        /// through Delegate.Combine and Delegate.Remove. Removing a handler that was never added
        /// leaves the field unchanged.
        /// </summary>
        private Close closedEvent = null;
        public event Close Closed
        {
            add { closedEvent = (Close)Delegate.Combine(closedEvent, value); }
            remove { closedEvent = (Close)Delegate.Remove(closedEvent, value); }
        }

        public void Close()
        {
            if (null != closedEvent)
            {
                closedEvent();
            }
        }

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

        public bool DialogResult { get; set; }

        private SetXButtonEnable xButtonEnabled;
        public event SetXButtonEnable XButtonEnabled
        {
            add { xButtonEnabled = (SetXButtonEnable)Delegate.Combine(xButtonEnabled, value); }
            remove { xButtonEnabled = (SetXButtonEnable)Delegate.Remove(xButtonEnabled, value); }
        }

        /// <summary>
        /// This is the hook that a view model uses to lock or free the frame's X button.
        /// </summary>
        public void SetXButtonEnable(bool isEnabled)
        {
            if (null != xButtonEnabled)
            {
                xButtonEnabled(isEnabled);
            }
        }
    }
}
