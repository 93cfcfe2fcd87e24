/*
 * Asks for a password twice in a popup hosted by a SubFrame and hands it back to the caller. The
 * OK button is enabled only while both boxes match and hold at least four characters, and the
 * space key is blocked in the first box. On OK, a confirmation message chosen by Type is shown,
 * IsOK is set and the enclosing SubFrame is closed; Cancel clears the password and closes. The
 * static PasswordApplyPopupWindow overloads build the popup and show it through
 * WidgetEventAgent.PopupSubFrame. When that call returns, they return the password if IsOK is set
 * and an empty string otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using System.Windows.Input;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using CalleVex.Common.Util;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// PasswordApplyPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PasswordApplyPopup : UserControl
    {
        /// <summary>
        /// 버튼이 확언을 받았을때는 true, 취소 누루면 false
        /// </summary>
        public bool IsOK;

        /// <summary>
        /// The file name inserted into the confirmation message; it stays empty when the
        /// parameterless constructor is used.
        /// </summary>
        private string _fileName = "";


        public PasswordApplyPopup()
        {
            InitializeComponent();

            Password = "";
            // PreviewKeyDown runs before the box handles the key, so marking Space as handled
            // keeps spaces out of the first box. No such handler is attached to the confirm box
            // here.
            this.ui_tbxPassword.PreviewKeyDown += new KeyEventHandler(ui_tbxPassword_KeyDown);
        }

        void ui_tbxPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Chains to the parameterless constructor, so the Space handler is attached here too.
        /// </summary>
        public PasswordApplyPopup(string fileName)
            : this()
        {
            _fileName = fileName;

            Password = "";
        }

        /// <summary>
        /// 입력한 패스워드 리턴
        /// </summary>
        public string Password
        {
            get
            {
                return ui_tbxPassword.Password;
            }
            set
            {
                ui_tbxPassword.Password = value;
            }
        }

        public PasswordApplyType Type { get; set; }

        private void ui_tbxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Under four characters, both the confirm box and OK are disabled. At four or more,
            // the confirm box is enabled and OK follows whether both entries match; for example,
            // "abcd" with a confirm of "abcd" enables OK.
            string pw = (e.Source as PasswordBox).Password;
            if (pw.Length >= 4)
            {
                ui_tbxPasswordConfirm.IsEnabled = true;
                if (ui_tbxPasswordConfirm.Password.Equals(pw))
                {
                    ui_btnOk.IsEnabled = true;
                }
                else
                {
                    ui_btnOk.IsEnabled = false;
                }
            }
            else
            {
                ui_tbxPasswordConfirm.IsEnabled = false;
                ui_btnOk.IsEnabled = false;
            }
        }
        /// <summary>
        /// Repeats the same pair check from the confirm side, so OK tracks edits in either box.
        /// </summary>
        private void ui_tbxPasswordConfirm_PasswordChanged(object sender, RoutedEventArgs e)
        {
            string pw = (e.Source as PasswordBox).Password;
            if (pw.Length >= 4)
            {
                if (ui_tbxPassword.Password.Equals(pw))
                {
                    ui_btnOk.IsEnabled = true;
                }
                else
                {
                    ui_btnOk.IsEnabled = false;
                }
            }
            else
            {
                ui_btnOk.IsEnabled = false;
            }
        }

        /// <summary>
        /// OK
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Returns without showing a message or closing when the two entries differ.
            if (ui_tbxPasswordConfirm.Password.Equals(ui_tbxPassword.Password) == false)
            {
                return;
            }

            string title = "";
            string message = "";

            // Modified shows the file name above the changed-password text, and Lock formats the
            // file name into the apply text. Any other Type shows an empty message with the
            // confirm title.
            if (Type == PasswordApplyType.Modified)
            {
                message = string.Format("{0}\r\n{1}", _fileName, Res.ASW_PWChanged);
                title = Res.CMN_Confirm;
            }
            else if (Type == PasswordApplyType.Lock)
            {
                message = string.Format(Res.CMN_PasswordApply, _fileName);
                title = Res.PHB_Password;
            }
            else
            {
                title = Res.CMN_Confirm;
            }

            // The confirmation box is shown before IsOK is set and the popup closes.
            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.CONFIRM,
                                                   message,
                                                   title,
                                                   MessageBoxOption.OK);

            IsOK = true;
            ClosePopupWindow();
        }

        /// <summary>
        /// 취소
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Clears the password and leaves IsOK false, so the static helpers return an empty
            // string.
            Password = "";
            ClosePopupWindow();
        }

        /// <summary>
        /// 닫기
        /// </summary>
        private void ClosePopupWindow()
        {
            // Walks up the visual tree to the hosting SubFrame; the popup has to be shown inside
            // one for this to close it.
            SubFrame frame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            frame.Close();
        }

        /// <summary>
        /// Password Applying Popup
        /// </summary>
        public static string PasswordApplyPopupWindow(object owner)
        {
            // IsOK is read right after PopupSubFrame returns. Without a file name, the messages
            // get an empty name, and Type keeps its default value.
            PasswordApplyPopup target = new PasswordApplyPopup();
            MessageBoxFrame frame = new MessageBoxFrame(target, Res.PHB_TitlePasswordSetting);
            WidgetEventAgent.PopupSubFrame(owner, frame, true);

            if( target.IsOK)
            {
                return target.Password;}
            else
            {
                return "";
            }
        }

        public static string PasswordApplyPopupWindow(object owner, string fileName)
        {
            PasswordApplyPopup target = new PasswordApplyPopup(fileName);
            MessageBoxFrame frame = new MessageBoxFrame(target, Res.PHB_TitlePasswordSetting);
            WidgetEventAgent.PopupSubFrame(owner, frame, true);
            if (target.IsOK)
            {
                return target.Password;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Only this overload sets Type, which selects the Modified or Lock message in
        /// ui_btnOK_Click.
        /// </summary>
        public static string PasswordApplyPopupWindow(object owner, string fileName, PasswordApplyType type)
        {
            PasswordApplyPopup target = new PasswordApplyPopup(fileName);
            target.Type = type;
            MessageBoxFrame frame = new MessageBoxFrame(target, Res.PHB_TitlePasswordSetting);
            WidgetEventAgent.PopupSubFrame(owner, frame, true);
            if (target.IsOK)
            {
                return target.Password;
            }
            else
            {
                return "";
            }
        }
    }
}
