/*
 * Implements IPopupFrame for the auto-backup queue popup. It keeps the Closed and TitleChange
 * handlers in private delegate fields, so Close and SetTitle just invoke whatever handlers are
 * attached. DialogResult is a plain property that this class never sets.
 */
using System;
using System.Windows.Controls;

using Kies.UI.Dialogs;

namespace DeviceHost.Popup
{
    /// <summary>
    /// The auto-backup queue popup (AutoBackupProcessQueuePopupVM's view): it shows the bundle in
    /// progress; the view model closes it through Close.
    /// </summary>
    public partial class AutoBackupProcessQueuePopup : UserControl, IPopupFrame
    {
        public AutoBackupProcessQueuePopup()
        {
            this.InitializeComponent();
        }

        private Close closedEvent = null;
        public event Close Closed
        {
            // Delegate.Combine with a null field returns the new handler itself. Delegate.Remove
            // of the last handler returns null, which is why Close and SetTitle check for null
            // before invoking.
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
    }
}
