/*
 * Edits three on/off flags of a SettingInfo through three checkboxes and hands the result back.
 * PopupDuplicateStandardWindow wraps the control in a titled MessageBoxFrame and opens it through
 * WidgetEventAgent. OK writes the checkbox states back into the same SettingInfo object the caller
 * passed, while Cancel drops the reference. Both then close the enclosing SubFrame.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

// ReSharper disable once CheckNamespace
namespace CalleVex.Widget
{
    public class SettingInfo
    {
        public bool Name { get; set; }
        public bool Tel { get; set; }
        public bool Email { get; set; }
    }

    /// <summary>
    /// DuplicateStandardSettingPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DuplicateStandardSettingPopup : UserControl
    {
        private SettingInfo _info;
        public SettingInfo Info
        {
            get { return _info; }
        }

        public DuplicateStandardSettingPopup(SettingInfo info)
        {
            InitializeComponent();
            _info = info;
            this.ui_chbName.IsChecked = info.Name;
            this.ui_chbTel.IsChecked = info.Tel;
            this.ui_chbEmail.IsChecked = info.Email;
        }

        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Nullable.Value throws when IsChecked is null, so each checkbox must never be left in
            // the indeterminate state.
            _info.Name = this.ui_chbName.IsChecked.Value;
            _info.Tel = this.ui_chbTel.IsChecked.Value;
            _info.Email = this.ui_chbEmail.IsChecked.Value;

            CloseDetailPopup();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Nulling the field is how Cancel is reported: Info then returns null rather than the
            // caller's object.
            _info = null;

            CloseDetailPopup();
        }

        private void CloseDetailPopup()
        {
            // Walks up the visual tree from this control to the nearest SubFrame ancestor, the
            // frame that hosts it.
            var frame = VisualTreeSearch.FindByParentType(this, typeof (SubFrame)) as SubFrame;
            frame.Close();
        }

        public static SettingInfo PopupDuplicateStandardWindow(object owner, SettingInfo info)
        {
            var popup = new DuplicateStandardSettingPopup(info);
            var frame = new MessageBoxFrame(popup, CalleVex.Common.Resources.Res.PHB_phonebook_setting);
            WidgetEventAgent.PopupSubFrame(owner, frame, true);
            // Returns whatever Info holds when PopupSubFrame returns: the passed object, updated
            // in place if OK ran, or null if Cancel ran.
            return popup.Info;
        }
    }
}
