/*
 * Builds the body of a message box: an icon column chosen by message kind, main and sub text, an
 * optional checkbox, an optional hyperlink, and a row of buttons chosen by a MessageBoxOption. A
 * constructor fills the text parts, creates the buttons and wires each click to OnDialogButton.
 * OnDialogButton hands the chosen MessageBoxResult to the MessageBoxFrame held in
 * MainSubFrameProperty and closes it. OnApplyTemplate later keeps or drops the icon column from
 * MessageIconType. The checkbox state lives in IsCheckBoxChecked, which the Checked and Unchecked
 * handlers keep current and which a caller can read from the panel after the dialog closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using System.Diagnostics;
using CalleVex.UI.Controls;


namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// メッセージパネルオブジェクト定義クラス
    /// </summary>
    public partial class TypedMessagePanel : System.Windows.Controls.UserControl
    {
        #region Enumerations
        /// <summary>
        /// メッセージ種類Enum値キー
        /// </summary>
        public enum MessageType : int
        {
            /// <summary>
            /// エラーメッセージ
            /// </summary>
            ERROR = 0,
            /// <summary>
            /// 警告ダイアログ
            /// </summary>
            WARNING = 1,
            /// <summary>
            /// 確認メッセージ
            /// </summary>
            CONFIRM = 2,
            /// <summary>
            /// 質問メッセージ
            /// </summary>
            QUESTION = 3,
            /// <summary>
            /// 通常メッセージ
            /// </summary>
            NORMAL = 4,
            // Names the video converter uses.
            Alert = ERROR,
            /// <summary>
            /// Each alias is only another name for one of the five values above, so a panel built
            /// with an alias such as Alert or Caution behaves exactly like one built with ERROR or
            /// WARNING, including in OnApplyTemplate's comparisons.
            /// </summary>
            Warning = WARNING,
            Confirm = CONFIRM,
            Question = QUESTION,

            // Names the widget code uses for the same kinds.
            Error = ERROR,
            /// <summary>
            /// Because several names share one value, Enum.ToString or a debugger may show any one
            /// of those names for a MessageType, not necessarily the one the caller wrote.
            /// </summary>
            ConfirmationYesNo = CONFIRM,
            Information = NORMAL,
            INFORM = NORMAL,
            Message = NORMAL,
            // Names that the widgets use.
            MSG_WARNING = WARNING,
            // Names that the message viewer uses.
            Info = NORMAL,
            INFO = NORMAL,
            // Names that the memo widget uses.
            WarningMsg = WARNING,
            // Names that the CD burn widget uses.
            INFORMATION = NORMAL,
            TypeError = ERROR,
            // The device browser's notice that the memory card is not ready.
            CMN_CANCEL = WARNING,
            // Names that the video player uses.
            Exclamation = WARNING,
            INFOMATION = NORMAL,
            YesNoQuestion = QUESTION,
            // Names that the main stage's settings use.
            Failure = ERROR,
            // Names that the calendar (089) uses.
            Critical = ERROR,
            /// <summary>
            /// A new alias needs only an existing base value; a new base value would also need a
            /// branch in OnApplyTemplate, since every value other than WARNING loses the icon
            /// column there.
            /// </summary>
            TYPE_0_WARNING = WARNING,
            Notification = NORMAL,
            OK = NORMAL,
            // Names that the image viewer uses.
            information = NORMAL,
            error = ERROR,
            DotNETError = ERROR,
            DotNETQustion = QUESTION,
            // Name that the podcast widget uses for its yes/no question.
            IndeterminateProgress = CONFIRM,
            // Names that the DLNA widget (023) uses.
            Notify = NORMAL,
            SimpleQuestion = QUESTION,
            // Names that the contents manager (091) uses.
            Exclamations = WARNING,
            NOTICE = NORMAL,
            Type_2 = CONFIRM,
            // Names that the Korean store UI (018) uses: its poll and notice boxes, its
            // coupon question (Image2) and coupon result (Image8).
            User = NORMAL,
            Caution = WARNING,
            Normal = NORMAL,
            Success = NORMAL,
            Notice = NORMAL,
            Image2 = QUESTION,
            Image8 = NORMAL,
            // Name that the AStore UI (067) uses for its OK/cancel question.
            OkCancel = CONFIRM,
            // Name that the AStore widget (035) uses.
            ErrorOkCancel = ERROR
        };
        #endregion


        #region Private members

        /// <summary>
        /// ダイアログの種類
        /// </summary>
        private MessageBoxOption _currentMessageBoxOption;

        /// <summary>
        /// チェック状態を受け取らない場合の通知先
        /// </summary>
        private static Boolean? outRef;

        #endregion

        #region Properties

        /// <summary>
        /// メインメッセージを取得または設定
        /// </summary>
        public string MainMessage { get; set; }

        /// <summary>
        /// サブメッセージを取得または設定
        /// </summary>
        public string SubMessage { get; set; }

        /// <summary>
        /// OKボタンのメッセージを取得または設定
        /// </summary>
        public string ButtonOKMessage { get; set; }

        /// <summary>
        /// チェックボックスのメッセージを取得または設定
        /// </summary>
        public string CheckBoxMessage { get; set; }

        /// <summary>
        /// ダイアログの種類を取得または設定
        /// </summary>
        public MessageType MessageIconType { get; set; }

        /// <summary>
        /// ボタンオプションを取得または設定
        /// </summary>
        public MessageBoxOption ButtonOption { get; set; }

        /// <summary>
        /// チェックボックスのチェック状態を取得または設定
        /// </summary>
        public Boolean? IsCheckBoxChecked { get; set; }

        #endregion




        #region Constructors and Destructors

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TypedMessagePanel()
        {
            // Loads the XAML so that the ui_ elements used by the other constructors exist; both
            // detailed constructors chain here through this() before they touch any of them.
            InitializeComponent();
        }

        /// <summary>
        /// OnApplyTemplate イベント処理
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base template is applied first, then the grid columns are adjusted.
            base.OnApplyTemplate();

            // Only WARNING keeps the first grid column and fills it with the warning icon; every
            // other value, whether an alias or an undefined number, removes column 0 so no icon
            // column is laid out.
            if (MessageIconType == MessageType.CONFIRM)
            {
                ui_grdMessagePanelRoot.ColumnDefinitions.RemoveAt(0);
            }
            else if (MessageIconType == MessageType.ERROR)
            {
                ui_grdMessagePanelRoot.ColumnDefinitions.RemoveAt(0);
            }
            else if (MessageIconType == MessageType.QUESTION)
            {
                ui_grdMessagePanelRoot.ColumnDefinitions.RemoveAt(0);
            }
            else if (MessageIconType == MessageType.WARNING)
            {
                // FindResource throws if ui_ctpWarningIcon is not found in the resource lookup,
                // and the as cast yields null if the resource is not a ControlTemplate.
                this.ui_ctrMessageBoxIcon.Template = this.FindResource("ui_ctpWarningIcon") as ControlTemplate;
            }
            else
            {
                // Reached for NORMAL and for any number outside the five base values.
                ui_grdMessagePanelRoot.ColumnDefinitions.RemoveAt(0);
            }
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="type">ダイアログの種類</param>
        /// <param name="mainMessage">メインメッセージ</param>
        /// <param name="subMessage">サブメッセージ</param>
        /// <param name="option">ボタンオプション</param>
        /// <param name="okButtonMessage">OKボタンのメッセージ</param>
        /// <param name="refCheckBox">チェック状態を通知する変数</param>
        /// <param name="checkBoxMessage">チェックボックスのメッセージ</param>
        /// <param name="defaultCheckValue">デフォルトのチェックボックスのチェック状態</param>
        public TypedMessagePanel(MessageType type, String mainMessage, String subMessage, MessageBoxOption option, String okButtonMessage, out Boolean? refCheckBox, bool defaultCheckValue, String checkBoxMessage)
            : this()
        {
            // The properties are stored first; the checks below read them rather than the
            // parameters, so the properties keep the values the panel was built with.
            MessageIconType = type;
            MainMessage = mainMessage;
            SubMessage = subMessage;
            ButtonOption = option;
            ButtonOKMessage = okButtonMessage;
            CheckBoxMessage = checkBoxMessage;
            // The out parameter is written only here, once, with the default check value; later
            // clicks on the checkbox reach the caller only through IsCheckBoxChecked. Example:
            // defaultCheckValue true leaves refCheckBox true even if the user then unchecks the
            // box. The one-argument constructor passes the static outRef here, so every such panel
            // writes false into that single shared field.
            refCheckBox = defaultCheckValue;
            IsCheckBoxChecked = refCheckBox;

            // Only null hides a text block; an empty string keeps it visible with no text.
            if (MainMessage != null)
            {
                ui_txbMainMessage.Text = MainMessage;
            }
            else
            {
                ui_txbMainMessage.Visibility = Visibility.Collapsed;
            }

            if (SubMessage != null)
            {
                ui_txbSubMessage.Text = SubMessage;
            }
            else
            {
                ui_txbSubMessage.Visibility = Visibility.Collapsed;
            }

            // Without checkbox text the checkbox is hidden and its IsChecked keeps the XAML value,
            // while IsCheckBoxChecked still holds defaultCheckValue.
            if (CheckBoxMessage != null)
            {
                ui_ckbMessageOption.IsChecked = IsCheckBoxChecked;
                ui_ckbMessageOption.Content = CheckBoxMessage;
            }
            else
            {
                ui_ckbMessageOption.Visibility = Visibility.Collapsed;
            }


            // Kept for OnKeyDownEvent, which reads the option after construction has finished.
            this._currentMessageBoxOption = option;

            // Create buttons.
            if (option == MessageBoxOption.OK)
            {
                // Every option branch gives one of its buttons IsDefault or IsCancel so that Enter
                // and Esc map to a result. A MessageBoxOption value with no branch here gets no
                // buttons at all, and then the dialog has nothing to close it with.
                Button btnOK = new Button
                {
                    Style = FindResource("ui_btnTinned") as Style,
                    Name = "ui_btnOK",
                    Uid = "uid_UI_btn_600",
                    MinWidth = 89,
                    Height = 30,
                    Content = (ButtonOKMessage != null) ? ButtonOKMessage : Res.CMN_Ok,
                };
                // Buttons and spacers are appended in order, so the order of these Add calls is
                // the order they appear in the panel.
                ui_stkButtonPanel.Children.Add(btnOK);

                // The click closes through OnDialogButton; if no MessageBoxFrame is set in
                // MainSubFrameProperty, the click does nothing.
                btnOK.Click += (a, b) => { OnDialogButton(MessageBoxResult.OK); };
                btnOK.IsDefault = true;
            }
            else if (option == MessageBoxOption.OKCANCEL)
            {
                // ButtonOKMessage, when not null, replaces the text of the OK or plain Yes button
                // in each branch; Cancel, No and yes-to-all always use the resource strings.
                Button btnOK = new Button
                {
                    Style = FindResource("ui_btnTinned") as Style,
                    Name = "ui_btnOK",
                    Uid = "uid_UI_btn_600",
                    MinWidth = 89,
                    Height = 30,
                    Content = (ButtonOKMessage != null) ? ButtonOKMessage : Res.CMN_Ok,
                };
                ui_stkButtonPanel.Children.Add(btnOK);

                btnOK.Click += (a, b) => { OnDialogButton(MessageBoxResult.OK); };
                btnOK.IsDefault = true;

                // A 6-unit wide empty Grid is the only spacing between buttons.
                ui_stkButtonPanel.Children.Add(new Grid { Width = 6 });

                Button btnCancel = new Button
                {
                    Style = FindResource("ui_btnTinned") as Style,
                    Name = "ui_btnCancel",
                    Uid = "uid_UI_btn_601",
                    MinWidth = 88,
                    Height = 29,
                    Content = Res.CMN_Cancel,

                };
                ui_stkButtonPanel.Children.Add(btnCancel);

                btnCancel.Click += (a, b) => { OnDialogButton(MessageBoxResult.Cancel); };
                btnCancel.IsCancel = true;
            }
            else if (option == MessageBoxOption.YESNO)
            {
                // In the Yes/No branches the Yes button still carries the name ui_btnOK and
                // uid_UI_btn_600, the same as the OK button in the other branches.
                Button btnYes = new Button
                {
                    Style = FindResource("ui_btnTinned") as Style,
                    Name = "ui_btnOK",
                    Uid = "uid_UI_btn_600",
                    MinWidth = 89,
                    Height = 30,
                    Content = (ButtonOKMessage != null) ? ButtonOKMessage : Res.CMN_Yes,
                };
                ui_stkButtonPanel.Children.Add(btnYes);

                btnYes.Click += (a, b) => { OnDialogButton(MessageBoxResult.Yes); };
                btnYes.IsDefault = true;

                ui_stkButtonPanel.Children.Add(new Grid { Width = 6 });

                Button btnNo = new Button
                {
                    Style = FindResource("ui_btnTinned") as Style,
                    Name = "ui_btnNo",
                    Uid = "uid_UI_btn_602",
                    MinWidth = 89,
                    Height = 30,
                    Content = Res.CMN_No,
                };
                ui_stkButtonPanel.Children.Add(btnNo);

                btnNo.Click += (a, b) => { OnDialogButton(MessageBoxResult.No); };
                btnNo.IsCancel = true;
            }
            else if (option == MessageBoxOption.YESNOCANCEL)
            {
                Button btnYes = new Button
                {
                    Style = FindResource("ui_btnTinned") as Style,
                    Name = "ui_btnOK",
                    Uid = "uid_UI_btn_600",
                    MinWidth = 89,
                    Height = 30,
                    Content = (ButtonOKMessage != null) ? ButtonOKMessage : Res.CMN_Yes,
                };
                ui_stkButtonPanel.Children.Add(btnYes);

                btnYes.Click += (a, b) => { OnDialogButton(MessageBoxResult.Yes); };
                btnYes.IsDefault = true;

                ui_stkButtonPanel.Children.Add(new Grid { Width = 6 });

                Button btnNo = new Button
                {
                    Style = FindResource("ui_btnTinned") as Style,
                    Name = "ui_btnNo",
                    Uid = "uid_UI_btn_602",
                    MinWidth = 89,
                    Height = 30,
                    Content = Res.CMN_No,
                };
                ui_stkButtonPanel.Children.Add(btnNo);

                // No has neither IsDefault nor IsCancel in this branch: Enter gives Yes and Esc
                // gives Cancel, so No needs its own button press.
                btnNo.Click += (a, b) => { OnDialogButton(MessageBoxResult.No); };

                ui_stkButtonPanel.Children.Add(new Grid { Width = 6 });

                Button btnCancel = new Button
                {
                    Style = FindResource("ui_btnTinned") as Style,
                    Name = "ui_btnCancel",
                    Uid = "uid_UI_btn_601",
                    MinWidth = 89,
                    Height = 30,
                    Content = Res.CMN_Cancel,
                };
                ui_stkButtonPanel.Children.Add(btnCancel);

                btnCancel.Click += (a, b) => { OnDialogButton(MessageBoxResult.Cancel); };
                btnCancel.IsCancel = true;
            }
            else if (option == MessageBoxOption.ALLYESNO)
            {
                // Yes-to-all takes uid_UI_btn_600, so the plain Yes button below uses
                // uid_UI_btn_601, the uid that Cancel uses in other branches.
                Button btnAllOK = new Button
                {
                    Style = FindResource("ui_btnTinned") as Style,
                    Name = "ui_btnYesAll",
                    Uid = "uid_UI_btn_600",
                    MinWidth = 89,
                    Height = 30,
                    Content = Res.CMN_Yes_To_All,
                };
                // The "yes to all" button reports OK rather than Yes, so callers tell it apart
                // from the plain Yes button by that result.
                ui_stkButtonPanel.Children.Add(btnAllOK);

                // Neither IsDefault nor IsCancel is set on this button, so Enter selects the plain
                // Yes and never yes-to-all.
                btnAllOK.Click += (a, b) => { OnDialogButton(MessageBoxResult.OK); };

                ui_stkButtonPanel.Children.Add(new Grid { Width = 6 });

                Button btnYes = new Button
                {
                    Style = FindResource("ui_btnTinned") as Style,
                    Name = "ui_btnYes",
                    Uid = "uid_UI_btn_601",
                    MinWidth = 89,
                    Height = 30,
                    Content = (ButtonOKMessage != null) ? ButtonOKMessage : Res.CMN_Yes,
                };
                ui_stkButtonPanel.Children.Add(btnYes);

                btnYes.Click += (a, b) => { OnDialogButton(MessageBoxResult.Yes); };
                btnYes.IsDefault = true;

                ui_stkButtonPanel.Children.Add(new Grid { Width = 6 });

                Button btnNo = new Button
                {
                    Style = FindResource("ui_btnTinned") as Style,
                    Name = "ui_btnNo",
                    Uid = "uid_UI_btn_602",
                    MinWidth = 89,
                    Height = 30,
                    Content = Res.CMN_No,
                };
                ui_stkButtonPanel.Children.Add(btnNo);

                // No is the IsCancel button here, so Esc reports No.
                btnNo.Click += (a, b) => { OnDialogButton(MessageBoxResult.No); };
                btnNo.IsCancel = true;
            }
            else if (option == MessageBoxOption.EXITCANCEL)
            {
                // The exit button reports OK and the other button Cancel, so callers test the same
                // results as for OKCANCEL; its text falls back to Res.BNR_EXIT and its uid is
                // uid_UI_btn_603.
                Button btnOK = new Button
                {
                    Style = FindResource("ui_btnTinned") as Style,
                    Name = "ui_btnOK",
                    Uid = "uid_UI_btn_603",
                    MinWidth = 89,
                    Height = 30,
                    Content = (ButtonOKMessage != null) ? ButtonOKMessage : Res.BNR_EXIT,
                };
                ui_stkButtonPanel.Children.Add(btnOK);

                btnOK.Click += (a, b) => { OnDialogButton(MessageBoxResult.OK); };
                btnOK.IsDefault = true;

                ui_stkButtonPanel.Children.Add(new Grid { Width = 6 });

                Button btnCancel = new Button
                {
                    Style = FindResource("ui_btnTinned") as Style,
                    Name = "ui_btnCancel",
                    Uid = "uid_UI_btn_601",
                    MinWidth = 89,
                    Height = 30,
                    Content = Res.CMN_Cancel,
                };
                ui_stkButtonPanel.Children.Add(btnCancel);

                btnCancel.Click += (a, b) => { OnDialogButton(MessageBoxResult.Cancel); };
                btnCancel.IsCancel = true;
            }

            // Handlers are attached only after IsChecked was set above, so the initial value does
            // not pass through them; IsCheckBoxChecked already holds it.
            this.ui_ckbMessageOption.Checked += CkbMessageOptionChecked;
            this.ui_ckbMessageOption.Unchecked += CkbMessageOptionUnchecked;
        }
            #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="type">ダイアログの種類</param>
        /// <param name="mainMessage">メインメッセージ</param>
        /// <param name="subMessage">サブメッセージ</param>
        /// <param name="hyperText">ハイパーテキスト</param>
        /// <param name="option">ボタンオプション</param>
        /// <param name="okButtonMessage">OKボタンのメッセージ</param>
        /// <param name="refCheckBox">チェック状態を通知する変数</param>
        /// <param name="checkBoxMessage">チェックボックスのメッセージ</param>
        /// <param name="defaultCheckValue">デフォルトのチェックボックスのチェック状態</param>
        public TypedMessagePanel(MessageType type, String mainMessage, String subMessage, String hyperText, MessageBoxOption option, String okButtonMessage, out Boolean? refCheckBox, bool defaultCheckValue, String checkBoxMessage)
            :this()
        {
            // Same setup as the constructor without hyperText, plus a hyperlink line; its button
            // branches differ as noted below.
            MessageIconType = type;
            MainMessage = mainMessage;
            SubMessage = subMessage;
            ButtonOption = option;
            ButtonOKMessage = okButtonMessage;
            CheckBoxMessage = checkBoxMessage;
            refCheckBox = defaultCheckValue;
            IsCheckBoxChecked = refCheckBox;

            if (MainMessage != null)
            {
                ui_txbMainMessage.Text = MainMessage;
            }
            else
            {
                ui_txbMainMessage.Visibility = Visibility.Collapsed;
            }

            if (SubMessage != null)
            {
                ui_txbSubMessage.Text = SubMessage;
            }
            else
            {
                ui_txbSubMessage.Visibility = Visibility.Collapsed;
            }

            if (CheckBoxMessage != null)
            {
                ui_ckbMessageOption.IsChecked = IsCheckBoxChecked;
                ui_ckbMessageOption.Content = CheckBoxMessage;
            }
            else
            {
                ui_ckbMessageOption.Visibility = Visibility.Collapsed;
            }

            // ハイパーリンクの設定
            if (!String.IsNullOrEmpty(hyperText))
            {
                ui_txbHyperText.Text = hyperText;
                // The one-string Uri constructor throws UriFormatException unless hyperText is an
                // absolute URI, which aborts construction of the panel.
                ui_hplHyperlink.NavigateUri = new Uri(hyperText);
            }
            else
            {
                // With no link text only the element named ui_txbHyperMessage is collapsed;
                // ui_txbHyperText and the hyperlink keep their XAML values.
                ui_txbHyperMessage.Visibility = Visibility.Collapsed;
            }

            // Create buttons.
            if (option == MessageBoxOption.OK)
            {
                // Buttons in this constructor get no Style from resources and are 31 high, so they
                // keep the default button look instead of ui_btnTinned. Only OK, OKCANCEL, YESNO
                // and YESNOCANCEL have branches here, so ALLYESNO and EXITCANCEL produce no
                // buttons.
                Button btnOK = new Button()
                {
                    Name = "ui_btnOK",
                    Uid = "uid_UI_btn_600",
                    MinWidth = 89,
                    Height = 31,
                    Content = (ButtonOKMessage != null) ? ButtonOKMessage : Res.CMN_Ok,
                };
                ui_stkButtonPanel.Children.Add(btnOK);

                btnOK.Click += (a, b) => { OnDialogButton(MessageBoxResult.OK); };
                btnOK.IsDefault = true;
            }
            else if (option == MessageBoxOption.OKCANCEL)
            {
                Button btnOK = new Button()
                {
                    Name = "ui_btnOK",
                    Uid = "uid_UI_btn_600",
                    MinWidth = 89,
                    Height = 31,
                    Content = (ButtonOKMessage != null) ? ButtonOKMessage : Res.CMN_Ok,
                };
                ui_stkButtonPanel.Children.Add(btnOK);

                btnOK.Click += (a, b) => { OnDialogButton(MessageBoxResult.OK); };
                btnOK.IsDefault = true;

                ui_stkButtonPanel.Children.Add(new Grid { Width = 6 });

                Button btnCancel = new Button()
                {
                    Name = "ui_btnCancel",
                    Uid = "uid_UI_btn_601",
                    MinWidth = 88,
                    Height = 31, 
                    Content = Res.CMN_Cancel
                };
                ui_stkButtonPanel.Children.Add(btnCancel);

                btnCancel.Click += (a, b) => { OnDialogButton(MessageBoxResult.Cancel); };
                btnCancel.IsCancel = true;
            }
            else if (option == MessageBoxOption.YESNO)
            {
                Button btnYes = new Button()
                {
                    Name = "ui_btnOK",
                    Uid = "uid_UI_btn_600",
                    MinWidth = 89,
                    Height = 31, 
                    Content = (ButtonOKMessage != null) ? ButtonOKMessage : Res.CMN_Yes,
                };
                ui_stkButtonPanel.Children.Add(btnYes);

                btnYes.Click += (a, b) => { OnDialogButton(MessageBoxResult.Yes); };
                btnYes.IsDefault = true;

                ui_stkButtonPanel.Children.Add(new Grid { Width = 6 });

                Button btnNo = new Button()
                {
                    Name = "ui_btnNo",
                    Uid = "uid_UI_btn_602",
                    MinWidth = 89,
                    Height = 31,
                    Content = Res.CMN_No,
                };
                ui_stkButtonPanel.Children.Add(btnNo);

                btnNo.Click += (a, b) => { OnDialogButton(MessageBoxResult.No); };
                btnNo.IsCancel = true;
            }
            else if (option == MessageBoxOption.YESNOCANCEL)
            {
                Button btnYes = new Button()
                {
                    Name = "ui_btnOK",
                    Uid = "uid_UI_btn_600",
                    MinWidth = 89,
                    Height = 31, 
                    Content = (ButtonOKMessage != null) ? ButtonOKMessage : Res.CMN_Yes,
                };
                ui_stkButtonPanel.Children.Add(btnYes);

                btnYes.Click += (a, b) => { OnDialogButton(MessageBoxResult.Yes); };
                btnYes.IsDefault = true;

                ui_stkButtonPanel.Children.Add(new Grid { Width = 6 });

                Button btnNo = new Button()
                {
                    Name = "ui_btnNo",
                    Uid = "uid_UI_btn_602",
                    MinWidth = 89,
                    Height = 31, 
                    Content = Res.CMN_No
                };
                ui_stkButtonPanel.Children.Add(btnNo);

                btnNo.Click += (a, b) => { OnDialogButton(MessageBoxResult.No); };

                ui_stkButtonPanel.Children.Add(new Grid { Width = 6 });

                Button btnCancel = new Button()
                {
                    Name = "ui_btnCancel",
                    Uid = "uid_UI_btn_601",
                    MinWidth = 89,
                    Height = 31,
                    Content = Res.CMN_Cancel,
                };
                ui_stkButtonPanel.Children.Add(btnCancel);

                btnCancel.Click += (a, b) => { OnDialogButton(MessageBoxResult.Cancel); };
                btnCancel.IsCancel = true;
            }

            // As in the other constructor, the handlers come after IsChecked is set. This
            // constructor never assigns _currentMessageBoxOption, so OnKeyDownEvent compares
            // against the field's default value.
            this.ui_ckbMessageOption.Checked += CkbMessageOptionChecked;
            this.ui_ckbMessageOption.Unchecked += CkbMessageOptionUnchecked;
        }

        private void CkbMessageOptionUnchecked(object sender, RoutedEventArgs e)
        {
            // Each change replaces IsCheckBoxChecked, so it holds the last Checked or Unchecked
            // state, starting from defaultCheckValue.
            IsCheckBoxChecked = false;
        }

        private void CkbMessageOptionChecked(object sender, RoutedEventArgs e)
        {
            IsCheckBoxChecked = true;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="mainMessage">メインメッセージ</param>
        public TypedMessagePanel(String mainMessage)
            :this(MessageType.NORMAL, mainMessage, null, MessageBoxOption.OK, null, out outRef, false, null)
        {
            // nop
        }
        #endregion

        #region MessageBox を使用しているDialog用の暫定対応メソッド
        /// <summary>
        /// ダイアログクローズ時の処理
        /// </summary>
        /// <param name="messageBoxResult">結果</param>
        private void OnDialogButton(MessageBoxResult messageBoxResult)
        {
            // GetValue returns null when the property is unset, and the as cast yields null for
            // any other frame type; in both cases the result is dropped and nothing closes.
            MessageBoxFrame messageBoxFrame = GetValue(DependencyProperties.MainSubFrameProperty) as MessageBoxFrame;
            if (messageBoxFrame != null)
            {
                // The result is stored before Close so that it is already set when the frame
                // closes and its ReturnMessageBoxResult is read.
                messageBoxFrame.ReturnMessageBoxResult = messageBoxResult;
                messageBoxFrame.Close();
            }
        }
        #endregion

        #region MessageBox を使用しているDialog用の対応
        /// <summary>
        /// キーダウンイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        public void OnKeyDownEvent(object sender, KeyEventArgs e)
        {
            // Only YESNO reacts to Return, reporting Yes; every other option and key is ignored
            // here and left to the buttons' IsDefault and IsCancel.
            if (_currentMessageBoxOption == MessageBoxOption.YESNO && e.Key == Key.Return)
            {
                OnDialogButton(MessageBoxResult.Yes);
            }
        }
        #endregion

        /// <summary>
        /// Starts a new process with the link's absolute URI as its file name; the URI comes from
        /// hyperText in the hyperlink constructor.
        /// </summary>
        void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Uriインスタンスから直接文字列を取得して起動
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled stops it from bubbling to a parent that could also try to
            // navigate.
            e.Handled = true;
        }
    }
}
