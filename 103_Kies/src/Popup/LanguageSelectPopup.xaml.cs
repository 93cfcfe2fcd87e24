/*
 * Code-behind for the language selection popup. It satisfies IPopupFrame so a host frame can show
 * it, and it forwards close and title requests to subscribers of Closed and TitleChange. With no
 * subscriber, both calls do nothing.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;


namespace Kies.Popup
{
    /// <summary>
    /// LanguageSelectPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LanguageSelectPopup : UserControl, IPopupFrame
    {
        public LanguageSelectPopup()
        {
            InitializeComponent();
        }

        public event Kies.UI.Dialogs.Close Closed;
        public void Close()
        {
            if (Closed != null) Closed();
        }

        public event Kies.UI.Dialogs.SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (TitleChange != null) TitleChange(title);
        }

        /// <summary>
        /// Plain auto-property that nothing in this class sets, so it stays false unless a caller
        /// assigns it.
        /// </summary>
        public bool DialogResult
        {
            get;
            set;
        }
    }
}
