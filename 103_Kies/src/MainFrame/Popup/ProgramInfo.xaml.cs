/*
 * Code-behind for the program-information popup. It implements IPopupFrame so a host frame can
 * show it, and it forwards close and title requests to subscribers of Closed and TitleChange. With
 * no subscriber, both calls do nothing.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Kies.MainFrame.Popup
{
    /// <summary>
    /// ProgramInfo.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ProgramInfo : UserControl, IPopupFrame
    {
        public ProgramInfo()
        {
            InitializeComponent();
        }

        public event Kies.UI.Dialogs.Close Closed;
        public void Close()
        {
            // ProgramInfoVM's close command calls this when the popup itself is passed as the
            // command parameter.
            if (Closed != null) Closed();
        }

        public event Kies.UI.Dialogs.SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (TitleChange != null) TitleChange(title);
        }

        /// <summary>
        /// Plain auto-property that nothing here sets, so it reads false by default.
        /// </summary>
        public bool DialogResult
        {
            get;
            set;
        }
    }
}
