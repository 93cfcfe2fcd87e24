/*
 * Asks for a backup password twice and, when both entries match, stores it on the DeviceHostVM
 * taken from DataContext and closes. An empty first entry or a mismatch switches from the
 * first-step panel to the second-step panel and clears both boxes. Pressing Enter with no modifier
 * key runs the same check as the confirm button.
 */
using Kies.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// BackupPasswordSetting.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BackupPasswordSetting : UserControl, IPopupFrame
    {
        public BackupPasswordSetting()
        {
            InitializeComponent();
        }

        private Close _Closed;
        public event Close Closed
        {
            add
            {
                _Closed += value;
            }
            remove
            {
                _Closed -= value;
            }
        }

        public void Close()
        {
            _Closed?.Invoke();
        }

        public bool DialogResult { get; set; }

        private SetTitle _TitleChange;
        public event SetTitle TitleChange
        {
            add
            {
                _TitleChange += value;
            }
            remove
            {
                _TitleChange -= value;
            }
        }

        public void SetTitle(string title)
        {
            _TitleChange?.Invoke(title);
        }

        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            // The first entry must be non-empty and equal to the confirmation; for example "abc"
            // and "abc" passes, while "abc" and "abd" takes the else branch.
            if (ui_PassWord.Password.Length > 0 && ui_PassWord.Password.ToString() == ui_PassWord_Con.Password.ToString())
            {
                DeviceHostVM deviceHostVM = this.DataContext as DeviceHostVM;
                // When DataContext is not a DeviceHostVM, nothing is stored and the popup stays
                // open.
                if (deviceHostVM != null)
                {
                    deviceHostVM.PassWord = ui_PassWord.Password;
                    Close();
                }
            }
            else
            {
                // The message box appears only for an empty first entry; a mismatch changes only
                // the panels.
                if(ui_PassWord.Password.Length <= 0)
                {
                    KiesMessageBox.Show("비밀번호를 입력해주세요");
                }
                ui_DockFirstStep.Visibility = Visibility.Hidden;
                ui_DockSecondStep.Visibility = Visibility.Visible;
                ui_PassWord.Clear();
                ui_PassWord_Con.Clear();
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return && Keyboard.Modifiers == ModifierKeys.None )
            {
                // Confirm_Click does not read its arguments, so passing nulls is enough.
                Confirm_Click(null, null);
            }
        }
    }
}
