/*
 * Part of the burn window's partial class, holding its message hook and its shared state fields.
 * The constructor only loads the XAML layout. OnMessageReceive returns false for every message
 * code, so no message is marked as handled here. The fields hold the drive, device, disc, capacity
 * and text-generation objects, along with status flags for drive checking, burning, cancelling,
 * volume changes and the timer. Warning 1591 is suppressed so the public members need no XML docs.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Resources;
using System.Windows.Threading;
using CalleVex.Media;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Widget.CDBurn;
using RocketDivision.StarBurnX;
using CalleVex.UI;

namespace CalleVex.Widget.CDBurn
{
	/// <summary>
	/// CDBurnMainWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class CDBurnMainWindow : UserControl
	{

		#region [メッセージ配信フレームワーク]
        /// <summary>
        /// OnMessageReceive
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool OnMessageReceive(Message msg)
        {
            // The result stays false because no branch below changes it, so callers see every
            // message as unhandled.
            bool result = false;

			// Code 0 and every other code leave the switch without doing any work.
			switch( msg.Code )
			{
				case 0:
					break;



				default:
					break;
			}

            return result;
        }
        #endregion

		#region メンバー変数宣言

		#region privateメンバ

        //変数保持用
        private string Burnflg;

		private DriveInfo m_DriveInfo;                      //ドライブ情報格納クラス
		private ISO m_IISO;                                 //ISO生成ローカル保持
		private DeviceInfo m_Device;                        //デバイス情報格納クラス
		private DataDisc m_DataDisc;                  //データディスク情報格納クラス
		private BurnSpace m_BurnSpaceInfo;                  //ライティング容量管理クラス
		private CDTextGeneration m_CDTextGeneration;        //CDTextGeneraionクラス

		private DependencyObject m_btnParent;               //ボタンの親オブジェクト保持変数
		private FileStream m_OutFile;                       //ファイルストリーム保持変数

		private bool m_isDriveStatusCheck;                  //ドライブ状態チェック実施中
		private bool m_isBurningStatus = false;             //書き込み中
		private bool m_isCancelBurningStatus = false;       //書き込み中キャンセル中
		private bool m_isVolumnChange=false;                //音量の変更
		private bool m_isTimerNow=false;                    //タイマー起動状態

		/// <summary>
		/// Static, so the two format flags and the window handle are shared by every instance of
		/// this control rather than held per instance; both flags start at -1.
		/// </summary>
		private static int m_IsFormatCDRW = -1;             //CDRWフォーマット必要判定フラグ
		private static int m_IsFormatDVDRW = -1;            //DVDRWフォーマット必要判定フラグ
		private static IntPtr m_WindowHandle;               //ウィンドウハンドル
        /// <summary>
        /// Both timers are DispatcherTimers, so their ticks run on the UI thread that owns the
        /// dispatcher.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer m_CheckDriveTimer;   //ドライブ状態監視タイマー
		private System.Windows.Threading.DispatcherTimer procTimer;  //ドライブ状態監視タイマー

		private int m_InsertPreDriveCount = 0;

		private bool m_IsConfirmationBurning = false;       //ロギング確認ライティング時

		#region 追加分
    	/// <summary>
    	/// 外部デバイス接続途中解除確認フラグ
    	/// </summary>
    	public bool _IsExDeviceRemove=false;

		/// <summary>
		/// 外部デバイス接続途中解除確認フラグ
		/// </summary>
		public bool IsExDeviceCheckEnd=false;

		/// <summary>
		/// ツリービュー選択時イベントキャンセルフラグ
		/// </summary>
		public List<CDBurnData.HierarchicalItem> SelectItemCancelList = new List<CDBurnData.HierarchicalItem>();

        #endregion

		#endregion

		public string MSG_ALERT_TITLE;

		DependencyObject btnParent;

		#endregion

		#region コンストラクタ
		/// <summary>
		/// メインCDBURNクラス
		/// </summary>
		public CDBurnMainWindow()
		{
			// InitializeComponent creates the named XAML elements, so it must run before any of
			// them is used.
			InitializeComponent();
		}
		#endregion
	}
}

#pragma warning restore 1591
