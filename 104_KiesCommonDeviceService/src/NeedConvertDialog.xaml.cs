/*
 * Popup control implementing IPopupFrame that hands its closing and title changes to whatever host
 * subscribed to Closed and TitleChange. It also carries the result flags DialogResult, RdbResult
 * and IsDoNotAskLater, which its view model sets before calling Close. Subscribers can therefore
 * read them inside the Closed handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;

namespace Kies.Common.DeviceService
{
    public partial class NeedConvertDialog : UserControl, IPopupFrame
    {
        public NeedConvertDialog()
        {
            InitializeComponent();
        }

        private event Close closedHandler;
        public event Close Closed
        {
            // Adding and removing handlers lock on this instance, so concurrent subscriptions
            // don't lose updates to the delegate list.
            add { lock (this) { closedHandler += value; } }
            remove { lock (this) { closedHandler -= value; } }
        }
        
        public void Close()
        {
            // With no subscriber, Close does nothing; the control itself never hides.
            if (closedHandler != null)
            {
                closedHandler();
            }
        }

        public bool DialogResult { get; set; }
        public bool RdbResult { get; set; }
        public bool IsDoNotAskLater { get; set; }



        private event SetTitle titleChangeHandler;
        public event SetTitle TitleChange
        {
            add { lock (this) { titleChangeHandler += value; } }
            remove { lock (this) { titleChangeHandler -= value; } }
        }

        public void SetTitle(string title)
        {
            if (titleChangeHandler != null)
            {
                titleChangeHandler(title);
            }
        }
    }
}
