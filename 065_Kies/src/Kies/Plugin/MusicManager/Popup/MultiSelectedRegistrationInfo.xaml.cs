/*
 * Code-behind for the popup shown for several selected items' registration info: it implements the
 * popup frame contract, where Close and SetTitle only raise Closed and TitleChange for the hosting
 * frame, and focuses the confirm button once loaded.
 */
using System.Windows.Controls;
using Kies.UI.Dialogs;
using System.Windows;

using Kies.MVVM;
using Kies.Interface.Database;
using Kies.UI.Controls;

namespace Kies.Plugin.MusicManager.Popup
{
    public partial class MultiSelectedRegistrationInfo : UserControl, IPopupFrame
    {
        public MultiSelectedRegistrationInfo()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(MultiSelectedRegistrationInfo_Loaded);
        }

        void MultiSelectedRegistrationInfo_Loaded(object sender, RoutedEventArgs e)
        {
            this.ui_btnConfirm.Focus();
        }

        #region popup frame interface member
        public event Close Closed;

        /// <summary>
        /// Nothing happens when no frame has subscribed to Closed.
        /// </summary>
        public void Close()
        {
            if (Closed != null) 
                Closed();
        }

        public bool DialogResult
        {
            get;
            set;
        }

        public event SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        #endregion
    }
}
