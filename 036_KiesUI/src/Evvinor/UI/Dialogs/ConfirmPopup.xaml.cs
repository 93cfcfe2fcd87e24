/*
 * Shows a confirmation popup with a message and a check box, and reports which button was pressed
 * and whether the box was checked. The constructor keeps both texts in fields and copies them into
 * the controls when the control's Loaded event fires. Either button records OK or Cancel in
 * PopupResult, sets DialogResult from the check box, then raises Closed for its subscribers.
 */
using System.Windows;
using System.Windows.Controls;

using Kies.UI.Dialogs;


namespace Evvinor.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for ConfirmPopup.xaml
    /// </summary>
    public partial class ConfirmPopup :UserControl, IPopupFrame
    {
        public ConfirmPopup( string tbkm,string checkboxm)
        {
            InitializeComponent();
            tbkMessage = tbkm;
            checkboxMesseage = checkboxm;
            Loaded += new RoutedEventHandler(ConfirmPopup_Loaded);
        }

        void ConfirmPopup_Loaded(object sender, RoutedEventArgs e)
        {
            ui_tbkMessage.Text = tbkMessage;
            ui_chbConfirm.Content = checkboxMesseage;
        }

        #region 変数定義

        private string tbkMessage="";

        private string checkboxMesseage="";

        /// <summary>
        /// DialogResult here carries the check box state, not which button was pressed; PopupResult
        /// holds the button.
        /// </summary>
        private bool _DialogResult=false;
        /// <summary>
        /// ポップアップ画面のDialogResult
        /// </summary>
        public MessageBoxResult PopupResult { get; set; }
        private bool _CheckBoxResult = false;


        #endregion 変数定義

        #region IPopupFrame 実装

        #region ポップアップ画面を閉じる
        public event Close Closed;

        /// <summary>
        /// Raises Closed only when something has subscribed to it.
        /// </summary>
        public void Close()
        {
            if (Closed != null)
                Closed();

        }
        #endregion ポップアップ画面を閉じる

        #region ポップアップ画面のタイトル変更
        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            TitleChange(title);
        }
        #endregion ポップアップ画面のタイトル変更

        #endregion IPopupFrame 実装


        public bool DialogResult
        {
            get
            {
                return _DialogResult;
            }
            set
            {
                _DialogResult = value;
            }
        }

       public bool CheckBoxResult
        {
            get
            {
                return _CheckBoxResult;
            }
            set
            {
                _CheckBoxResult = value;
            }
        }

        /// <summary>
        /// OKボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            PopupResult = MessageBoxResult.OK;
            // IsChecked is a nullable bool, so comparing with true treats an unchecked or
            // indeterminate box as false.
            if (ui_chbConfirm.IsChecked==true)
            {
                DialogResult = true;
            }
            else
            {
                DialogResult =false;
            }
            Closed();

        }

        /// <summary>
        /// キャンセルボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel differs from OK only in PopupResult; DialogResult still follows the check
            // box, so a checked box gives true even on Cancel.
            PopupResult = MessageBoxResult.Cancel;
            if (ui_chbConfirm.IsChecked == true)
            {
                DialogResult = true;
            }
            else
            {
                DialogResult = false;
            }
            Closed();
        }

    }
}
