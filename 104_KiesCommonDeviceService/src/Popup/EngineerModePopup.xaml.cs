/*
 * A close-only popup whose close button calls Close, which raises Closed when a handler is
 * attached and otherwise does nothing. SetTitle passes a title to TitleChange with the same guard.
 * DialogResult keeps its default of false because nothing in this control assigns it.
 */
using System.Windows;
using Kies.UI.Dialogs;
using Kies.Interface.Device;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Kies.Common.DeviceService.ViewModel;

namespace Kies.Common.DeviceService.Popup
{
    /// <summary>
    /// EngineerModePopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EngineerModePopup : UserControl, IPopupFrame
    {
        public event Kies.UI.Dialogs.Close Closed;
        public System.Windows.Window Owner { get; set;}

        public event Kies.UI.Dialogs.SetTitle TitleChange;

        public EngineerModePopup()
        {
            InitializeComponent();
        }

        void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The null check lets the popup be closed before any host has subscribed without throwing.
        /// </summary>
        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

       public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        bool _dialogResult = false;
        public bool DialogResult
        {
            set
            {
                _dialogResult = value;
            }

            get
            {
                return _dialogResult;
            }
        }
    }
}
