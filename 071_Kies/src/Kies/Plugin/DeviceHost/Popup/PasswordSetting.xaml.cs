/*
 * A two-box password popup (entry and confirmation) that filters typed characters against the view
 * model's ValidationRegEx. Both boxes share one PasswordChanged handler. An accepted change is
 * stored as that box's last validated value. A rejected change is reverted to that value, the
 * caret is moved next to the rejected character, and a balloon tooltip names it. GetDiff finds the
 * rejected character and caret position, SetSelection places the caret, and the Show/HideBalloon
 * pair toggle the tooltip properties bound by box Tag. Enter in the first box moves focus to the
 * confirm box, and Enter there runs the confirm command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Kies.Interface;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using System.Windows.Input;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;

namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class PasswordSetting : UserControl, IPopupFrame
    {
        #region Private Member

        /// <summary>
        /// This is the caret position computed by GetDiff and applied after a rejected input is
        /// reverted.
        /// </summary>
        private int _lastCaretIndex = 0;
        /// <summary>
        /// Holds the rejected character shown in the balloon message, and is cleared on each
        /// GetDiff call.
        /// </summary>
        private StringBuilder LastInputString = new StringBuilder();
        /// <summary>
        /// The last accepted value of each box. A rejected change restores the box to one of these.
        /// </summary>
        private string validatedPassword = string.Empty;
        private string validatedConfirmPassword = string.Empty;
        /// <summary>
        /// Set before the code assigns Password itself, so the PasswordChanged event that
        /// assignment raises is skipped once and the flag is reset.
        /// </summary>
        private bool _skipPasswordChangedOnce = false;
        /// <summary>
        /// Holds the concatenated regex matches of the latest rejected input, that is, the input
        /// with the disallowed characters dropped.
        /// </summary>
        private StringBuilder tempPassword = new StringBuilder();

        #endregion

        #region DependencyProperty

        /// <summary>
        /// Bound tooltip flags and text. Both flags default to false and the message to empty.
        /// </summary>
        public static DependencyProperty ShowInputPasswordTooltipProperty =
                DependencyProperty.Register("ShowInputPasswordTooltip", typeof(bool), typeof(PasswordSetting), new UIPropertyMetadata(false));

        public static DependencyProperty ShowConfirmPasswordTooltipProperty =
                DependencyProperty.Register("ShowConfirmPasswordTooltip", typeof(bool), typeof(PasswordSetting), new UIPropertyMetadata(false));

        public static DependencyProperty BalloonMsgProperty =
                DependencyProperty.Register("BalloonMsg", typeof(string), typeof(PasswordSetting), new UIPropertyMetadata(string.Empty));

        #endregion

        #region Public Property

        /// <summary>
        /// 입력 항목 Tooltip 출력 여부
        /// </summary>
        public bool ShowInputPasswordTooltip
        {
            get { return (bool)GetValue(ShowInputPasswordTooltipProperty); }
            set { SetValue(ShowInputPasswordTooltipProperty, value); }
        }

        /// <summary>
        /// 비밀번호 확인 항목 Tooltip 출력 여부
        /// </summary>
        public bool ShowConfirmPasswordTooltip
        {
            get { return (bool)GetValue(ShowConfirmPasswordTooltipProperty); }
            set { SetValue(ShowConfirmPasswordTooltipProperty, value); }
        }

        public string BalloonMsg
        {
            get { return (string)GetValue(BalloonMsgProperty); }
            set { SetValue(BalloonMsgProperty, value); }
        }

        #endregion

        public PasswordSetting()
        {
            InitializeComponent();
            // The alert text is fixed to the password-mismatch resource when the control is built.
            ui_txbAlert.Text = Res.MSG_PasswordNotMatch;
            this.Loaded += new RoutedEventHandler(PasswordSetting_Loaded);
            this.Unloaded += new RoutedEventHandler(PasswordSetting_Unloaded);
        }

        private void PasswordSetting_Loaded(object sender, RoutedEventArgs e)
        {
            ui_pwbInput.PreviewKeyDown += new KeyEventHandler(ui_pwbInput_PreviewKeyDown);
            ui_pwbInput.Focus();

            ui_pwbCheck.PreviewKeyDown += new KeyEventHandler(ui_pwbConfirm_PreviewKeyDown);

            // Both boxes use the same handler, which tells them apart by comparing the sender with
            // ui_pwbCheck.
            ui_pwbInput.PasswordChanged += new RoutedEventHandler(ui_pwbInput_PasswordChanged);
            ui_pwbCheck.PasswordChanged += new RoutedEventHandler(ui_pwbInput_PasswordChanged);

            this.Loaded -= new RoutedEventHandler(PasswordSetting_Loaded);
        }

        /// <summary>
        /// Compares the filtered text with the raw input to find the first character that was
        /// dropped. Example: with filtered "abc" and raw "ab#c", index 2 differs, so
        /// LastInputString becomes "#" and the caret goes to 2. If no index differs, the extra
        /// character is at the end: filtered "ab" and raw "ab#" give "#" with the caret at 3. Any
        /// indexing exception leaves the caret at 0.
        /// </summary>
        private void GetDiff(string tempPassword, string newPassword)
        {
            try
            {
                bool bLastString = false;
                LastInputString.Remove(0, LastInputString.Length);
                if (tempPassword != null && tempPassword.Length > 0)
                {
                    for (int iIndex = 0; iIndex < tempPassword.Length; iIndex++)
                    {
                        if (tempPassword[iIndex].CompareTo(newPassword[iIndex]) != 0)
                        {
                            LastInputString.Append(newPassword[iIndex]);
                            bLastString = true;
                            _lastCaretIndex = iIndex;
                            break;
                        }
                    }

                    if (!bLastString)
                    {
                        LastInputString.Append(newPassword[tempPassword.Length]);
                        _lastCaretIndex = tempPassword.Length + 1;
                    }
                }
                else
                {
                    // With nothing filtered, the first raw character is taken as the rejected one.
                    LastInputString.Append(newPassword[0]);
                    _lastCaretIndex = 0;
                }
            }
            catch (Exception)
            {
                _lastCaretIndex = 0;
            }
        }

        private void ui_pwbInput_PasswordChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!_skipPasswordChangedOnce)
                {
                    PasswordBox ui_pwBox = sender as PasswordBox;
                    if (ui_pwBox != null)
                    {
                        var vm = this.DataContext as PasswordSettingVM;

                        bool validationPass = false;
                        if (vm != null)
                        {
                            // Every match must be one character for its count to equal the length.
                            // Example: with a pattern of [a-z0-9] and the input "ab#c" there are 3
                            // matches against a length of 4, so the input is rejected.
                            string str = ui_pwBox.Password;
                            if (vm.ValidationRegEx != null)
                            {
                                Regex reg = new Regex(vm.ValidationRegEx);
                                MatchCollection matches = reg.Matches(str);
                                if (matches.Count == str.Length)
                                {
                                    validationPass = true;
                                }
                                else
                                {
                                    tempPassword.Remove(0, tempPassword.Length);

                                    for (int i = 0; i < matches.Count; i++)
                                    {
                                        tempPassword.Append(matches[i].Value);
                                    }
                                }
                            }
                        }

                        // This stays false unless a view model with a non-null pattern accepts the
                        // whole input. Any other case takes the reverting branch.
                        if (validationPass)
                        {
                            if (ui_pwBox == ui_pwbCheck)
                                validatedConfirmPassword = ui_pwBox.Password;
                            else
                                validatedPassword = ui_pwBox.Password;
                            HideBalloon(ui_pwBox.Tag.ToString());
                        }
                        else
                        {
                            // Set before the Password assignment below, because that assignment
                            // raises PasswordChanged again.
                            _skipPasswordChangedOnce = true;

                            GetDiff(tempPassword.ToString(), ui_pwBox.Password);
                            ui_pwBox.Password = ui_pwBox == ui_pwbCheck ? validatedConfirmPassword : validatedPassword;

                            // Places the caret at the rejected position with nothing selected.
                            SetSelection(ui_pwBox, _lastCaretIndex, 0);

                            SetBalloonMsg();
                            ShowBalloon(ui_pwBox.Tag.ToString());
                        }
                    }
                }
                else
                {
                    _skipPasswordChangedOnce = false;
                }
            }
            catch (Exception) { }
        }

        private void SetBalloonMsg()
        {
            // Formats the not-allowed-characters resource with the rejected character from
            // GetDiff.
            BalloonMsg = string.Format(
                Res.MNU_NotEnterCharacters,
                LastInputString.ToString());
        }

        /// <summary>
        /// 입력 강조 Tooltip 출력
        /// </summary>
        /// <param name="tag"></param>
        private void ShowBalloon(string tag)
        {
            // Only the tags "Input" and "Confirm" are recognised. Any other tag changes nothing.
            if (tag.Equals("Input"))
            {
                ShowInputPasswordTooltip = true;
                return;
            }

            if (tag.Equals("Confirm"))
            {
                ShowConfirmPasswordTooltip = true;
            }
        }

        /// <summary>
        /// 입력 강조 Tooltip 숨김
        /// </summary>
        /// <param name="tag"></param>
        private void HideBalloon(string tag)
        {
            if (tag.Equals("Input"))
            {
                ShowInputPasswordTooltip = false;
                return;
            }

            if (tag.Equals("Confirm"))
            {
                ShowConfirmPasswordTooltip = false;
            }
        }

        /// <summary>
        /// 입력 컨트롤 Lost Focus Event Handler
        /// </summary>
        /// <param name="sender">PasswordBox</param>
        /// <param name="e">null</param>
        private void OnPasswordBoxLostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving a box hides its balloon.
            PasswordBox ui_pwBox = sender as PasswordBox;
            if (ui_pwBox != null)
                HideBalloon(ui_pwBox.Tag.ToString());
        }

        /// <summary>
        /// Password Box Private Select Method
        /// </summary>
        /// <param name="pb">Focus Target</param>
        /// <param name="start">Start Position</param>
        /// <param name="length">Reset Length</param>
        private void SetSelection(PasswordBox pb, int start, int length)
        {
            try
            {
                // Calls PasswordBox's non-public Select(start, length) through reflection. If the
                // method is missing, the null lookup throws and the catch ignores it.
                pb.GetType()
                    .GetMethod("Select", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(pb, new object[] { start, length });
            }
            catch (Exception) { }
        }

        private void PasswordSetting_Unloaded(object sender, RoutedEventArgs e)
        {
            ui_pwbInput.PreviewKeyDown -= new KeyEventHandler(ui_pwbInput_PreviewKeyDown);
            ui_pwbCheck.PreviewKeyDown -= new KeyEventHandler(ui_pwbConfirm_PreviewKeyDown);

            ui_pwbInput.PasswordChanged -= new RoutedEventHandler(ui_pwbInput_PasswordChanged);
            ui_pwbCheck.PasswordChanged -= new RoutedEventHandler(ui_pwbInput_PasswordChanged);

            this.Unloaded -= new RoutedEventHandler(PasswordSetting_Unloaded);
        }

        private void ui_pwbInput_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter in the first box only moves focus to the confirm box.
                ui_pwbCheck.Focus();
            }
        }

        private void ui_pwbConfirm_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter in the confirm box runs the confirm button's command, if one is set.
                if (ui_btnConfirm.Command != null)
                {
                    ui_btnConfirm.Command.Execute(ui_btnConfirm.CommandParameter);
                }
            }
        }

        #region IPopupFrame 멤버

        public string Password { get; set; }

        public MessageBoxResult Result { get; set; }

        public event Close Closed;

        public void Close()
        {
            if (this.Closed != null)
                Closed();
        }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        public bool DialogResult
        {
            get;set;
        }

        #endregion
    }
}
