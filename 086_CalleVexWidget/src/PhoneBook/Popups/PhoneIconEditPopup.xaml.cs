using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Widget.PhoneBook.Data;

namespace CalleVex.Widget.PhoneBook.Popups
{
    /// <summary>
    /// Picks one of the phone's contact icons (the icon list that PhoneIconParser builds from the
    /// copied icon file, or its built-in defaults).
    /// </summary>
    public partial class PhoneIconEditPopup : UserControl
    {
        public PhoneIconEditPopup()
        {
            this.InitializeComponent();
        }

        public PhoneIconEditPopup(string iconFilePath)
            : this()
        {
            this.ui_lbxIcon.ItemsSource = new PhoneIconParser(iconFilePath).IconList;
        }

        /// <summary>
        /// The icon chosen with OK; null when cancelled.
        /// </summary>
        public IconItem SelectedIcon { get; private set; }

        /// <summary>
        /// Shows the picker and returns the chosen icon, or null. Relies on PopupSubFrame blocking
        /// until the popup closes.
        /// </summary>
        public static IconItem Popup(object owner, string iconFilePath)
        {
            PhoneIconEditPopup popup = new PhoneIconEditPopup(iconFilePath);
            MessageBoxFrame frame = new MessageBoxFrame(popup, Res.PHB_MainTitle);
            WidgetEventAgent.PopupSubFrame(owner, frame, true);
            return popup.SelectedIcon;
        }

        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedIcon = this.ui_lbxIcon.SelectedItem as IconItem;
            ClosePopupWindow();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedIcon = null;
            ClosePopupWindow();
        }

        private void ClosePopupWindow()
        {
            SubFrame parent = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            if (parent != null)
            {
                parent.Close();
            }
        }
    }
}
