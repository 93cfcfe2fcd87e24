using System.Windows;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using System.Windows.Controls;

namespace CalleVex.Widget
{
    /// <summary>
    /// DiskInsertErrorPopUp.xaml の相互作用ロジック
    /// </summary>
    public partial class DiskInsertErrorPopUp : UserControl
    {
        /// <summary>
        /// メインウィンドウ格納
        /// </summary>
        public CDBurn.CDBurnMainWindow _MainWindow;

        /// <summary>
        /// サブフレームインスタンス
        /// </summary>
        public SubFrame SubFrameInstance { get; set; }


        /// <summary>
        /// ディスク挿入確認フラグ
        /// </summary>
        public bool InsertDisk { get; set; }

        /// <summary>
        /// データバーン中確認フラグ
        /// </summary>
        public bool DataBurning { get; set; }

        /// <summary>
        /// 選択ディスク状態
        /// </summary>
        public string DiskState { get; set; }
        /// <summary>
        /// ディスク挿入メッセージ
        /// </summary>
        public string InsertMessage { get; set; }
        /// <summary>
        /// 使用可能ディスク
        /// </summary>
        public string EnableDisk { get; set; }
        /// <summary>
        /// CD挿入メッセージ
        /// </summary>
        public string CDMessage { get; set; }
        /// <summary>
        /// DVD挿入メッセージ
        /// </summary>
        public string DVDMessage { get; set; }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DiskInsertErrorPopUp()
        {
            // All text comes from the public string properties. Set them before the control loads,
            // because they are copied only once, in the load handler.
            InitializeComponent();
        }

        /// <summary>
        /// 閉じるボタンイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnClose(object sender, RoutedEventArgs e)
        {
            CloseWindow();
        }

        /// <summary>
        /// ロード時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_DiskInsertLoad(object sender, RoutedEventArgs e)
        {

            // This is a one-time copy. Changing the properties after load does not update the text
            // blocks.
            ui_tbkEnableDisk.Text = EnableDisk;
            ui_tbkCDMessage.Text = CDMessage;
            ui_tbkDiskState.Text = DiskState;
            ui_tbkDVDMessage.Text = DVDMessage;
            ui_tbkInsertMessage.Text = InsertMessage;
        }

        /// <summary>
        /// CloseWindow
        /// </summary>
        public void CloseWindow()
        {
            // This closes the hosting SubFrame. It only works while the control is inside one.
            SubFrame closeWindow = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            closeWindow.Close();
        }
    }

}
