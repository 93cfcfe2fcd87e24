/*
 * The firmware upgrade popup's control, which implements IPopupFrame so the frame that hosts it
 * can listen for Closed and TitleChange; its close button sets DialogResult to true and then
 * raises Closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// The firmware upgrade popup that FUSStart_Execute opens; its plainest form.
    /// </summary>
    public partial class FirmwareUpgradeView : UserControl, IPopupFrame
    {
        public FirmwareUpgradeView()
        {
            this.InitializeComponent();
        }

        private Close closedEvent = null;
        /// <summary>
        /// Handlers are combined into and removed from a private delegate by hand; Close raises it
        /// only while at least one is attached, so closing with none attached does nothing.
        /// </summary>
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

        /// <summary>
        /// Hands the title to the TitleChange handlers; with none attached the title is dropped.
        /// </summary>
        public void SetTitle(string title)
        {
            if (null != titleChanged)
            {
                titleChanged(title);
            }
        }

        public bool DialogResult { get; set; }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Set before Close so that Closed handlers already read true.
            DialogResult = true;
            Close();
        }
    }
}
