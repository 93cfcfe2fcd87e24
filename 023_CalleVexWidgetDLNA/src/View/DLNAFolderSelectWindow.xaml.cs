/*
 * A folder picker control hosted in a SubFrame: the constructor seeds a directory tree and a
 * location text box from a start path, and each change of tree selection copies the chosen folder
 * into the text box. While it is loaded it listens to the global widget event agent, and a
 * FolderSelectWindowPopUp event rebuilds the tree from the text box path on the dispatcher. Save
 * puts the tree's selected folder in SelectItem, sets Result to true and closes the frame; Cancel
 * sets Result to false and closes it. SubFrameInstance must be assigned before either button is
 * clicked, because both call Close on it.
 */
using System.Windows.Controls;
using CalleVex.UI.Events;
using System;

using System.Runtime.InteropServices;        // Win32
using System.Windows.Threading;              // 等待執行緒處理完成用的程式庫
using System.Windows;
using System.IO;
using CalleVex.Common;

using CalleVex.UI.Controls;
using CalleVex.UI.Common;

using CalleVex.UI.Dialogs;

using CalleVex.Common.Resources;

namespace CalleVex.Widget.DLNA.View
{
    public partial class DLNAFolderSelectWindow : UserControl
    {
        /// <summary>
        /// Holds the start path only if that directory exists, otherwise an empty string; it is
        /// what the text box shows on Loaded.
        /// </summary>
        public string initPath;
        public string Description1;
        public string Description2;       
        /// <summary>
        /// Holds the exact delegate registered with the agent on Loaded, so Unloaded can remove
        /// that same instance.
        /// </summary>
        private WidgetEventHandler _widgetEventHandler;

        private SubFrame mSubFrameInstance;
        public SubFrame SubFrameInstance
        {
            get
            {
                return mSubFrameInstance;
            }
            set
            {
                mSubFrameInstance = value;
            }
        }

        private string mSelectItem;
        public string SelectItem
        {
            get { return mSelectItem; }
            set { mSelectItem = value; }
        }

        /// <summary>
        /// Stays false until Save finds a selected folder; callers read it after the frame closes
        /// to tell confirm from cancel.
        /// </summary>
        private bool _result = false;
        public bool Result
        {
            get
            {
                return _result;
            }
        }
        
        #region Public Method  公用方法

        public DLNAFolderSelectWindow(string fullPath, string deviceName, string description1, string description2)
        {
            InitializeComponent();

            // ===== 將路徑設為初始的 local_root路徑 =====
            if (System.IO.Directory.Exists(fullPath) == false)
            {
                initPath = string.Empty;
            }
            else
            {
                initPath = fullPath;
            }          

            //目錄樹區塊不需要有
            ui_trvFolderTree.Focusable = false;
            // The tree gets fullPath as passed, even when it does not exist; only the text box
            // uses the emptied initPath.
            ui_trvFolderTree.SetStartFolder(fullPath, deviceName);
            ui_trvFolderTree.SelectedItemChanged += TrvFolderTree_SelectedItemChanged;
            this.Loaded += FolderSelectWindow_Loaded;
            this.Unloaded += FolderSelectWindow_Unloaded;

            Description1 = description1;
            Description2 = description2;
        }

        #endregion

        #region 事件區域
        #region 視窗 Loaded 事件
        /// <summary>
        /// 視窗 Loaded事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FolderSelectWindow_Loaded(object sender, RoutedEventArgs e)
        {

            // Runs on every Loaded, so each time the control is shown the text box goes back to
            // initPath, not the last selection.
            ui_txbLocation.Text = initPath;


            if (ui_trvFolderTree.SelectedItem != null)
            {
                (ui_trvFolderTree.SelectedItem as DirectoryTreeViewItem).BringIntoView();
            }          

            // Subscribing here and unsubscribing in Unloaded keeps the static agent from calling
            // this control once it has left the visual tree.
            _widgetEventHandler += WidgetEventHandler;
            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;

            // The descriptions are stored in the constructor but shown only here, after the
            // template's text blocks exist.
            TextBlock_1.Text = Description1;
            TextBlock_2.Text = Description2;
        }

        #endregion

        #region 視窗 Unloaded 事件
        private void FolderSelectWindow_Unloaded(object sender, RoutedEventArgs e)
        {           
            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
            _widgetEventHandler -= WidgetEventHandler;
        }
        #endregion

        #region 目錄樹 焦點改變事件
        /// <summary>
        /// 目錄樹 焦點改變事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>    
        private void TrvFolderTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A null or empty result leaves the text box as it was, so clicking a node with no
            // folder does not clear the path.
            string selectFolder = ui_trvFolderTree.GetSelectedFolders();
            if (!string.IsNullOrEmpty(selectFolder))
                ui_txbLocation.Text = selectFolder;
        }
        #endregion 目錄樹 焦點改變事件

        #region Widget事件
        /// <summary>
        /// Widget事件Handler
        /// </summary>
        void WidgetEventHandler(object sender, WidgetEventArgs args)
        {
            // Only the pop-up event is handled; every other widget event is ignored.
            if (args.EventName == WidgetEventName.FolderSelectWindowPopUp)
            {

                // A path that no longer exists is cleared first, so the tree below restarts from
                // an empty path with an empty device name.
                if (!Directory.Exists(ui_txbLocation.Text))
                {
                    ui_txbLocation.Text = string.Empty;
                }
                // BeginInvoke queues the rebuild on the control's dispatcher and returns at once;
                // the text box value is read when the queued action runs.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {                    
                    ui_trvFolderTree.SetStartFolder(ui_txbLocation.Text, string.Empty);

                    if (ui_trvFolderTree.SelectedItem != null)
                    {
                        (ui_trvFolderTree.SelectedItem as DirectoryTreeViewItem).BringIntoView();
                    }
                }));
            }
        }

        #endregion Widget事件

        #region 按下 '取消' 時
        /// <summary>
        /// 按下 '取消' 時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel always reports false, even if a folder was selected before.
            _result = false;

            this.SubFrameInstance.Close();
        }

        #endregion

        #region 確認
        private void ui_btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Save takes the path from the tree, not from the text box; only a null result
                // shows the message box and keeps the window open.
                this.SelectItem = ui_trvFolderTree.GetSelectedFolders();
                if (this.SelectItem == null)
                {
                    //請選擇資料夾
                    WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(),
                                                    Res.VCW_SELECT_ERROR,
                                                    Res.CMN_Ok,
                                                    MessageBoxOption.OnlyConfirm);
                    return;
                }
                else
                {
                    _result = true;
                    this.SubFrameInstance.Close();
                }
            }
            catch (Exception se)
            {
                // On an exception the frame stays open and Result keeps its earlier value.
                Global.DebugLog(se.ToString());
            }


        }
        #endregion
        #endregion
    }
}
