using System.Windows;
using System.Windows.Controls;

using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// Interaction logic for MDGDlg.xaml
    /// </summary>
    public partial class MDGDlg : UserControl, IPopupFrame
    {
        private Close closedHandler = null;
        private SetTitle titleChangedHandler = null;

        public MDGDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Occurs when the popup is closed.
        /// </summary>
        public event Close Closed
        {
            add { closedHandler += value; }
            remove { closedHandler -= value; }
        }


        /// <summary>
        /// Called when the peer is closed
        /// </summary>
        public void Close()
        {
            // The view model is asked to close only when someone is subscribed. With no data
            // context of type MDGDlgVM nothing happens.
            if (closedHandler != null)
            {
                MDGDlgVM vm = this.DataContext as MDGDlgVM;
                if (vm == null)
                    return;
                vm.VMClose();
            }
        }

        /// <summary>
        /// This raises Closed directly and throws if there are no subscribers.
        /// </summary>
        public void Close(object temp)
        {
            this.closedHandler();
        }

        /// <summary>
        /// Gets or sets the result of the Windows dialog box
        /// </summary>
        public bool DialogResult { get; set; }

        /// <summary>
        /// Gets or sets the checkbox state value.
        /// </summary>
        public bool IsDoNotAskLater { get; set; }

        /// <summary>
        /// Occurs when the popup set title.
        /// </summary>
        public event SetTitle TitleChange
        {
            add { titleChangedHandler += value; }
            remove { titleChangedHandler -= value; }
        }

        /// <summary>
        /// Called when the peer is title set.
        /// </summary>
        public void SetTitle(string title)
        {
            if (titleChangedHandler != null)
                titleChangedHandler(title);
        }
    }
}
