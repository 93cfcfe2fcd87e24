/*
 * Edits which list columns are shown, and in what order, using two ListBoxes that are filled from
 * and written back to "@"-separated token strings. On load, ShowColumn and HideColumn tokens such
 * as "name" or "size" become localized header texts. The user moves entries between the boxes and
 * reorders them. OK converts the texts back to tokens, rewrites both properties and sets OK on the
 * hosting MessageBoxFrame before closing. The caller sets ShowColumn, HideColumn and
 * SubFrameInstance before the control loads.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.CDBurn
{
	/// <summary>
	/// ListViewHeaderSetUp.xaml の相互作用ロジック
	/// </summary>
	public partial class ListViewHeaderSetUp : UserControl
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
		/// コンストラクタ
		/// </summary>
		public ListViewHeaderSetUp()
		{
			InitializeComponent();
			DataContext = this;
		}

		/// <summary>
		/// UI文字リソースファイル読み込みメソッド
		/// </summary>
		private void InitUICaption()
		{
			// The move buttons get fixed "add" and "remove" captions because ui_btnShowHide_Click
			// tells them apart by comparing Content with "add".
			ui_btnShowItem.Content = "add";
			ui_btnCancle.Content = Res.CMN_Cancel;
			ui_btnOK.Content = Res.CMN_Ok;
			ui_btnHideItem.Content = "remove";

			//表示するListViewItemを左側のListBoxにセットする。
			if (ShowColumn.Equals("") == false)
			{
				// RemoveEmptyEntries drops the gaps left by a leading or doubled "@", so
				// "@name@size" yields two tokens in their saved order.
				string[] showArray = ShowColumn.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);

				foreach (string str in showArray)
				{
					// Each token picks one localized header; a token matching none of the seven
					// names adds an empty entry to the box.
					string item=string.Empty;
					if (str.Equals("name"))
					{
						item = Res.CDB_HEADER_NAME;
					}
					if (str.Equals("date"))
					{
						item = Res.CDB_HEADER_DATE;
					}
					if (str.Equals("size"))
					{
						item = Res.CDB_HEADER_SIZE;
					}
					if (str.Equals("track"))
					{
						item = Res.CDB_HEADER_TRACK;
					}
					if (str.Equals("trackLen"))
					{
						item = Res.CDB_HEADER_TRACKLENGTH;
					}
					if (str.Equals("type"))
					{
						item = Res.CDB_HEADER_TYPE;
					}
                    if (str.Equals("artist"))
                    {
                        item = Res.CMN_Artist;
                    }

                    ui_lbxShowItem.Items.Add(item);

				}

			}

			//表示しないListViewItemを右側のListBoxにセットする。
			string[] hideColumn = HideColumn.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
			// Uses the same token-to-header mapping as above, but for hidden columns, which fill
			// the right-hand box.
			if (HideColumn.Equals("") == false)
			{
				foreach (string str in hideColumn)
				{

					string item=string.Empty;
					if (str.Equals("name"))
					{
						item = Res.CDB_HEADER_NAME;
					}
					if (str.Equals("date"))
					{
						item = Res.CDB_HEADER_DATE;
					}
					if (str.Equals("size"))
					{
						item = Res.CDB_HEADER_SIZE;
					}
					if (str.Equals("track"))
					{
						item = Res.CDB_HEADER_TRACK;
					}
					if (str.Equals("trackLen"))
					{
						item = Res.CDB_HEADER_TRACKLENGTH;
					}
					if (str.Equals("type"))
					{
						item = Res.CDB_HEADER_TYPE;
					}
                    if (str.Equals("artist"))
                    {
                        item = Res.CMN_Artist;
                    }

                    ui_lbxHideItem.Items.Add(item);
				}
			}

		}

		/// <summary>
		/// ヘッダー追加削除処理
		/// </summary>
		/// <param name="Sender"></param>
		/// <param name="Receiver"></param>
		public void listview_Change(ListView Sender, ListView Receiver)
		{
			// Selected texts are first added to the receiver and collected into one "@"-joined
			// string, then removed from the sender in a second pass, because removing items while
			// walking SelectedItems would change that collection mid-loop. For example, selecting
			// "Name" and "Size" gives "@Name@Size", which splits into an empty first piece plus
			// the two texts.
			string itemText = "";
			foreach (string item in Sender.SelectedItems)
			{
				itemText = itemText + "@" + item;
				Receiver.Items.Add(item);

			}
			string[] removeItem = itemText.Split('@');
			for (int i = 0; i < removeItem.Length; i++)
			{
				Sender.Items.Remove(removeItem[i]);

			}
		}

		/// <summary>
		/// ヘッダー追加削除処理
		/// </summary>
		/// <param name="Sender"></param>
		/// <param name="Receiver"></param>
		public void listview_Change(ListBox Sender, ListBox Receiver)
		{
			// This ListBox overload is the one the show/hide button calls, and it follows the same
			// two-pass steps as the ListView overload.
			string itemText = "";
			foreach (string item in Sender.SelectedItems)
			{
				itemText = itemText + "@" + item;
				Receiver.Items.Add(item);
			}
			string[] removeItem = itemText.Split('@');
			for (int i = 0; i < removeItem.Length; i++)
			{
				Sender.Items.Remove(removeItem[i]);

			}
		}

		/// <summary>
		/// ヘッダー追加削除ボタンクリックイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void ui_btnShowHide_Click(object sender, RoutedEventArgs e)
		{

			// A Content of "add" moves selected entries from the hidden box to the shown box; any
			// other caption moves them the other way.
			Button button = sender as Button;
			if (button.Content.Equals("add"))
			{

				listview_Change(ui_lbxHideItem, ui_lbxShowItem);
			}
			else
			{
				listview_Change(ui_lbxShowItem, ui_lbxHideItem);
			}

		}

		/// <summary>
		/// CloseWindow
		/// </summary>
		public void CloseWindow()
		{
			SubFrame closeWindow = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
			closeWindow.Close();
		}

		/// <summary>
		/// OKボタンクリックイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void ui_btnOK_Click(object sender, RoutedEventArgs e)
		{
			//初期化
			ShowColumn = "";
			// Both strings are rebuilt from the boxes' current contents and order, with each entry
			// prefixed by "@", so shown "Name" and "Size" become "@name@size"; the split in
			// InitUICaption drops the leading "@" again.
			HideColumn = "";
			foreach (string str in ui_lbxShowItem.Items)
			{
				ShowColumn = ShowColumn + "@" + ChangeName(str);
			}
			foreach (string str in ui_lbxHideItem.Items)
			{
				HideColumn = HideColumn + "@" + ChangeName(str);
			}

            MessageBoxFrame msgFrame = SubFrameInstance as MessageBoxFrame;
		    msgFrame.ReturnMessageBoxResult = MessageBoxResult.OK;
			CloseWindow();
		}

		/// <summary>
		/// ListBoxItem名変換メソッド
		/// </summary>
		/// <param name="header"></param>
		/// <returns></returns>
		private string ChangeName(string header)
		{
			// Reverses the load mapping by matching the localized header text exactly; text
			// matching none of the seven returns "", which leaves only an empty "@" gap in the
			// saved string.
			if (header.Equals(Res.CDB_HEADER_NAME))
			{
				return "name";
			}
			if (header.Equals(Res.CDB_HEADER_DATE))
			{
				return "date";
			}
			if (header.Equals(Res.CDB_HEADER_SIZE))
			{
				return "size";
			}
			if (header.Equals(Res.CDB_HEADER_TRACK))
			{
				return "track";
			}
			if (header.Equals(Res.CDB_HEADER_TRACKLENGTH))
			{
				return "trackLen";
			}
			if (header.Equals(Res.CDB_HEADER_TYPE))
			{
				return "type";
			}
            if (header.Equals(Res.CMN_Artist))
            {
                return "artist";
            }

			return "";

		}

		/// <summary>
		/// キャンセルボタンクリックイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void ui_btnCancle_Click(object sender, RoutedEventArgs e)
		{
            MessageBoxFrame msgFrame = SubFrameInstance as MessageBoxFrame;
            // Cancel leaves ShowColumn and HideColumn as the caller set them.
            msgFrame.ReturnMessageBoxResult = MessageBoxResult.Cancel;
			CloseWindow();
		}

		/// <summary>
		/// ロード時イベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ui_SetUpLoad(object sender, RoutedEventArgs e)
		{
			InitUICaption();
		}

		/// <summary>
		/// ListBoxItemを上に移動処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void ui_btnHeaderMoveUp(object sender, RoutedEventArgs e)
		{
		    
			// The shown box is checked first; ui_listBoxSelectionChange clears the other box's
			// selection, so normally only one box has a selected entry.
			ListBox selectItem = null;
			if (ui_lbxShowItem.SelectedIndex > -1)
			{
				selectItem = ui_lbxShowItem;
			}
			else if (ui_lbxHideItem.SelectedIndex > -1)
			{
				selectItem = ui_lbxHideItem;
			}
			else
				return;

			int selectIndex = selectItem.SelectedIndex;
		    
		    // The first entry cannot move higher; any other entry is removed and reinserted one
		    // slot earlier, so index 2 moves to 1.
		    if (selectIndex == 0)
		        return;
		    
		    string text = selectItem.Items[selectIndex] as string;
		    selectItem.Items.RemoveAt(selectIndex);
		    selectItem.Items.Insert(selectIndex - 1, text);

		}

		/// <summary>
		/// ListBoxItemのselect処理
		/// </summary>
		/// <param name="sneder"></param>
		/// <param name="e"></param>
		public void ui_listBoxSelectionChange(object sneder, RoutedEventArgs e)
		{
			// Only a change raised by one of the two boxes themselves clears the other box's
			// selection.
			if (e.OriginalSource == ui_lbxShowItem && ui_lbxShowItem.SelectedIndex > -1)
			{
				ui_lbxHideItem.UnselectAll();
			}
			else if (e.OriginalSource == ui_lbxHideItem && ui_lbxHideItem.SelectedIndex > -1)
			{
				ui_lbxShowItem.UnselectAll();
			}

		}

		/// <summary>
		/// ListBoxItemを下に移動処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void ui_btnHeaderMoveDown(object sender, RoutedEventArgs e)
		{
		    
		    ListBox selectItem = null;
		    if (ui_lbxShowItem.SelectedIndex > -1)
		    {
		        selectItem = ui_lbxShowItem;
		    }
		    else if (ui_lbxHideItem.SelectedIndex > -1)
		    {
		        selectItem = ui_lbxHideItem;
		    }
		    else
		        return;
		    
		    int selectIndex = selectItem.SelectedIndex;
		    
		    // The last entry cannot move lower; any other entry is reinserted one slot later, so
		    // in a box of three, index 1 moves to 2.
		    if (selectIndex == selectItem.Items.Count - 1)
		        return;
		    
		    string text = selectItem.Items[selectIndex] as string;
		    selectItem.Items.RemoveAt(selectIndex);
		    selectItem.Items.Insert(selectIndex + 1, text);

		}
	}
}

#pragma warning restore 1591
