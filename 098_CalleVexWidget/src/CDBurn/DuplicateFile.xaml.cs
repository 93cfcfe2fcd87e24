/*
 * Fills a duplicate-file prompt that sets an already listed item (originalFile) beside the one
 * being added (newFile), showing each one's size in kilobytes and its creation time. The user's
 * choice goes back through the hosting MessageBoxFrame. The caller sets both file items and
 * SubFrameInstance before the control loads. Each button stores a MessageBoxResult on that frame
 * and then closes the enclosing SubFrame.
 */
#pragma warning disable 1591
#pragma warning disable 108

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.CDBurn
{
	/// <summary>
	/// DuplicateFile.xaml の相互作用ロジック
	/// </summary>
	public partial class DuplicateFile : UserControl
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
		/// 表示するListViewItem
		/// </summary>
		public string ShowColumn { get; set; }

		/// <summary>
		/// 表示しないListViewItem
		/// </summary>
		public string HideColumn { get; set; }

		/// <summary>
		/// 比較元ファイル
		/// </summary>
		public CDBurnData.FileItem originalFile;
		/// <summary>
		/// 比較先ファイル
		/// </summary>
		public CDBurnData.FileItem newFile;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DuplicateFile()
		{
			InitializeComponent();
			DataContext = this;
		}

		/// <summary>
		/// ロード時イベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void ui_DuplicateLoad(object sender, RoutedEventArgs e)
		{

			// The heading is the existing item's name followed by a resource string.
			ui_tbkDuplicate.Text = originalFile.Name + Res.CMN_AlreadyExistFile;
			ui_tbkOriginalFileTitle.Text = Res.ESY_OverlappingFileMsg1;
			// The existing item's size comes from its stored Size, not from disk; integer division
			// truncates, so 1,500 bytes shows as "1Kb" and anything under 1,024 bytes as "0Kb".
			ui_tbkOriginalFileSize.Text = (originalFile.Size / 1024).ToString() +"Kb";
			ui_tbkOriginalFileModifyTime.Text = System.IO.File.GetCreationTime(originalFile.FullSourcePath).ToString();

			// The new item's size is read from disk: a file's length directly, or for a directory
			// the recursive total of every file beneath it.
			long fileSize = 0;
			if (newFile.IsDirectory == false)
			{
				System.IO.FileInfo fi = new System.IO.FileInfo(newFile.FullSourcePath);
				fileSize = fi.Length;
			}
			else
			{
				fileSize = GetSubFolderSize(newFile.FullSourcePath);
			}

			ui_tbkNewFileTitle.Text = Res.ESY_OverlappingFileMsg2;
			ui_tbkNewFileSize.Text = (fileSize / 1024).ToString() + "Kb";
			ui_tbkNewFileModifyTime.Text = System.IO.File.GetCreationTime(newFile.FullSourcePath).ToString();
		}

		/// <summary>
		/// フォルダを指定した際にフォルダと子ファイルの総サイズを返します。
		/// </summary>
		/// <param name="filePath"></param>
		/// <returns></returns>
		private long GetSubFolderSize(string filePath)
		{
			// Adds the lengths of the files directly in this folder, then recurses into each
			// subfolder; folders themselves add nothing and an empty folder yields 0. For example,
			// a folder with a 100-byte file and a subfolder holding a 50-byte file returns 150.
			long fileSize = 0;
			string[] filePathList = System.IO.Directory.GetFiles(filePath);
			foreach (string file in filePathList)
			{
				System.IO.FileInfo fi = new System.IO.FileInfo(file);
				fileSize += fi.Length;

			}

			string[] folderPathList = System.IO.Directory.GetDirectories(filePath);
			foreach (string folder in folderPathList)
			{
				fileSize += GetSubFolderSize(folder);
			}

			return fileSize;
		}



		#region "ボタンイベント"
		/// <summary>
		/// はいボタンイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ui_btnYes_Click(object sender, RoutedEventArgs e)
		{
			MessageBoxFrame m_unfile_msgboxPopup = SubFrameInstance as MessageBoxFrame;
			// Each button maps to its own result (Yes to Yes, All Yes to OK, No to No, Cancel to
			// Cancel), and the caller tells the choices apart only by this value on the frame.
			m_unfile_msgboxPopup.ReturnMessageBoxResult = MessageBoxResult.Yes;
			CloseWindow();
		}

		/// <summary>
		/// すべてはいボタンイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ui_btnAllYes_Click(object sender, RoutedEventArgs e)
		{
			MessageBoxFrame m_unfile_msgboxPopup = SubFrameInstance as MessageBoxFrame;
			m_unfile_msgboxPopup.ReturnMessageBoxResult = MessageBoxResult.OK;
			CloseWindow();
		}

		/// <summary>
		/// いいえボタンイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ui_btnNo_Click(object sender, RoutedEventArgs e)
		{
			MessageBoxFrame m_unfile_msgboxPopup = SubFrameInstance as MessageBoxFrame;
			m_unfile_msgboxPopup.ReturnMessageBoxResult = MessageBoxResult.No;
			CloseWindow();
		}

		/// <summary>
		/// キャンセルボタンイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ui_btnCancle_Click(object sender, RoutedEventArgs e)
		{
			MessageBoxFrame m_unfile_msgboxPopup = SubFrameInstance as MessageBoxFrame;
			m_unfile_msgboxPopup.ReturnMessageBoxResult = MessageBoxResult.Cancel;
			CloseWindow();
		}
		#endregion

		#region 関数
		/// <summary>
		/// CloseWindow
		/// </summary>
		public void CloseWindow()
		{
			// Walks up the visual tree to the nearest SubFrame ancestor and closes it, which
			// dismisses this prompt.
			SubFrame closeWindow = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
			closeWindow.Close();
		}

		#endregion


	}
}

#pragma warning restore 108
#pragma warning restore 1591
