using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

namespace CalleVex.Widget.CDBurn
{
	/// <summary>
    /// ViewLog.xaml の相互作用ロジック
	/// </summary>
    public partial class ViewLog : UserControl
	{
		/// <summary>
		/// メインウィンドウ格納
		/// </summary>
		public CDBurnMainWindow _MainWindow;

		/// <summary>
		/// サブフレームインスタンス
		/// </summary>
		public SubFrame SubFrameInstance { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
        public ViewLog()
		{
			InitializeComponent();
		}

		#region "イベント"

		/// <summary>
		/// UserControlロード時イベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Captions are set at load time so they use the current resource strings.
			InitUICaption();
		}
		#endregion

		#region "関数"
		/// <summary>
		/// UI文字リソースファイル読み込みメソッド
		/// </summary>
		private void InitUICaption()
		{
			ui_btnOK.Content = Res.CDB_OK;
		}

		/// <summary>
		/// CloseWindow
		/// </summary>
		private void CloseWindow()
		{
			// This closes the hosting SubFrame. It only works while the control is inside one.
			SubFrame closeWindow = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
			closeWindow.Close();
		}

		/// <summary>
		/// OKボタンイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ui_btnOK_Click(object sender, RoutedEventArgs e)
		{
			CloseWindow();
		}
		#endregion
	}
}
