/*
 * Shows a popup about resetting an Outlook sync for contacts or schedules, and lets the user
 * accept it, decline it or reset. The constructor stores the sync path, the direction and the
 * type. When the popup loads, the direction and type choose the resource strings for three text
 * blocks. Each button sets OKClose and closes SubFrameInstance, so that frame must be assigned
 * before any click. Reset asks for confirmation, then deletes the folder holding the sync path
 * with all its contents, and logs I/O and access failures instead of throwing.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// OutlookSyncResetPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class OutlookSyncResetPopup : UserControl
    {
        /// <summary>
        /// Only Yes sets this to true, while No and a finished reset leave it false, so a caller
        /// reading it after close can tell acceptance apart.
        /// </summary>
        public bool OKClose { get; set; }
        public SubFrame SubFrameInstance { get; set; }

        string _sSyncFolder = string.Empty;
        string _sDirect = string.Empty;
        string _sType = string.Empty;


        public OutlookSyncResetPopup(string sSyncFolder, string sDirect, string sType)
        {
            this.InitializeComponent();
            _sSyncFolder = sSyncFolder;
            // Upper-casing here makes the later DEVICE, OUTLOOK, BOTH, PHONEBOOK and SCHEDULE
            // checks independent of the caller's casing.
            _sDirect = sDirect.ToUpper();
            _sType = sType.ToUpper();
        }

        void ui_btnYes_Click(object sender, RoutedEventArgs e)
        {
            OKClose = true;
            SubFrameInstance_Closed(null, null);
        }

        private void ui_btnNo_Click(object sender, RoutedEventArgs e)
        {
            OKClose = false;
            SubFrameInstance_Closed(null, null);
        }

        private void ui_btnReset_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, Res.SYN_Text4 + Res.SYN_Text5, Res.PHB_OutLook_Sync, MessageBoxOption.YESNO);
            // Answering No leaves the popup open and the folder untouched.
            if (result == MessageBoxResult.Yes)
            {
                DeleteMetadata();
                WidgetEventAgent.MessageBoxPopup(this, Res.SYN_Text6, Res.PHB_OutLook_Sync, MessageBoxOption.OK);
                OKClose = false;
                SubFrameInstance_Closed(null, null);
            }            
        }

        private void SubFrameInstance_Closed(object obj, SubFrameCloseEventArgs args)
        {
            // The handler detaches itself before calling Close, so a Closed event raised by Close
            // does not run this method again.
            SubFrameInstance.Closed -= SubFrameInstance_Closed;            
            SubFrameInstance.Close();
        }

        private void DeleteMetadata()
        {
            //폴더 삭제
            int nIndex = _sSyncFolder.LastIndexOf("\\");
            // Dropping the last path segment means the parent folder is deleted, as
            // "C:\Sync\Outlook\meta.db" gives "C:\Sync\Outlook", so the path must contain a
            // backslash.
            string _syncFolder = _sSyncFolder.Substring(0, nIndex);

            try
            {
                ForceDeleteDirectory(_syncFolder);                
            }
            catch (IOException ex)
            {
                // A missing folder raises DirectoryNotFoundException, which is an IOException and
                // is also logged here; other exception types are not caught.
                OBRARENLogger.Log("[sync]" + Res.MMW_MSG_DeleteFail + ":" + ex.Message);
            }
            catch (UnauthorizedAccessException)
            {
                OBRARENLogger.Log("[sync]" + Res.CMN_FileAuthorizeFail);
            }            
        }
        
        /// <summary>
        /// 폴더 강제 삭제
        /// </summary>
        public static bool ForceDeleteDirectory(string target_dir)
        {
            bool result = false;

            string[] files = Directory.GetFiles(target_dir);
            string[] dirs = Directory.GetDirectories(target_dir);

            foreach (string file in files)
            {
                // Clearing the attributes lets File.Delete remove read-only files, which it would
                // otherwise refuse with UnauthorizedAccessException.
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            foreach (string dir in dirs)
            {
                // Subdirectories are emptied and removed depth-first, before their parent.
                ForceDeleteDirectory(dir);
            }

            // This delete is non-recursive and succeeds only because the contents were removed
            // above; any failure propagates to the caller.
            Directory.Delete(target_dir, false);
            return result;
        }

        /// <summary>
        /// 추가기능 레지스트리 경로
        /// </summary>
        protected string GetAddInRegistryRoot()
        {
            return RegistryManager.Root + "\\OutlookAddIn";
        }



        private void Grid_1_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= Grid_1_Loaded;
            string _Data = string.Empty;
            string _DisPErsn = string.Empty;
            string _Copy = string.Empty;

            // An unrecognised type leaves _Data empty, so the messages are formatted with a blank
            // item name.
            if (_sType == "PHONEBOOK")
            {
                _Data = Res.BNR_ITEM_CONTACT;
            }
            else if (_sType == "SCHEDULE")
            {
                _Data = Res.SCH_MainWnd_CalTye_Scheduler;
            }

            _Data = _Data.ToLower();


            // DEVICE makes the device the source and Outlook the copy target, and OUTLOOK swaps
            // them; BOTH sets neither and uses the single-argument messages below.
            if (_sDirect == "DEVICE")
            {
                _DisPErsn = Res.CTM_Device;
                _DisPErsn = _DisPErsn.ToLower();
                _Copy = Res.PHB_OutLook;
            }
            else if (_sDirect == "OUTLOOK")
            {
                _DisPErsn = Res.PHB_OutLook;
                _Copy = Res.CTM_Device;
                _Copy = _Copy.ToLower();
            }

            if (_sDirect == "BOTH")
            {
                txtBlock_1.Text = string.Format(Res.SYN_INFO_DELETED_50PER, _Data);
            }
            else
            {
                txtBlock_1.Text = string.Format(Res.SYN_Text1, _DisPErsn, _Data);
            }

            if (_sDirect == "BOTH")
            {
                txtBlock_2.Text = string.Format(Res.SYN_INFO_CONTINUE_RESET_2, _Data);
            }
            else
            {
                txtBlock_2.Text = string.Format(Res.SYN_INFO_CONTINUE_RESET_1, _DisPErsn, _Data, _Copy);
            }

            txtBlock_3.Text = string.Format(Res.SYN_INFO_RESET_CONTINUE, _Data);

        }
    }
}
