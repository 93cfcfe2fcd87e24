/*
 * Shows a message's attached files as a checkable list in a popup frame, with a total size, batch
 * saving to the download folder, and an in-place image, sound or video viewer. The static
 * PopupMessageAttachedListPopup builds the control from file paths, wraps it in a MessageBoxFrame
 * and hooks the frame's PreviewClose through MainSubFrame. Double-clicking an item swaps the list
 * for one player, and the Save button copies either the viewed file or every checked file.
 * AttachedFileTitle works as a mode switch that sets the header text and which header parts show.
 * bSaveCancel is shared by the cancel button, the close hook and the save loop.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.Common.Resources;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using CalleVex.UI.Controls;

using System.IO;
using CalleVex.Common.Util;
using CalleVex.UI.Events;
using System.Collections;
using CalleVex.Media;
using CalleVex.UI.Common;

namespace CalleVex.Widget.MessageViewer
{
	/// <summary>
	/// MessageAttachedListPopup.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class MessageAttachedListPopup : UserControl
	{
        /// <summary>
        /// Items built from the constructor's paths. The list box's ItemsSource is this same
        /// collection, and both select-all handlers and the batch save read IsChecked from it.
        /// </summary>
        private ObservableCollection<FileItem> _fileitemList = new ObservableCollection<FileItem>();
        private string _attachedFileTitle;
        private SubFrame _subFrame;
        /// <summary>
        /// Cancel request for the batch save loop. The cancel button or a close attempt during
        /// saving sets it, and it is cleared when a batch save starts.
        /// </summary>
        private bool bSaveCancel;
        /// <summary>
        /// Takes a mode keyword rather than display text. "Image", "Sound", "Video" and "Save" hide
        /// the select-all box and show a localized title. Any other string (the code passes
        /// "title", "Title" and "etc") restores the list header with total size and select-all. The
        /// getter returns the resolved text, not the keyword.
        /// </summary>
        public string AttachedFileTitle
        {
            get { return _attachedFileTitle; }
            set
            {
                switch (value)
                {
                    case "Image":
                        ui_tbxSelectAll.Visibility = Visibility.Hidden;
                        _attachedFileTitle = Res.CTM_Photo_Image;
                        break;
                    case "Sound":
                        ui_tbxSelectAll.Visibility = Visibility.Hidden;
                        _attachedFileTitle = Res.CMN_Sound;
                        break;
                    case "Video":
                        ui_tbxSelectAll.Visibility = Visibility.Hidden;
                        _attachedFileTitle = Res.CMN_Video;
                        break;
                    case "Save":
                        ui_tbxSelectAll.Visibility = Visibility.Hidden;
                        _attachedFileTitle = Res.CMN_Save;
                        break;
                    default:
                        // The list view hides the single-file info panel that the FileInfo setter
                        // shows and brings back the total size.
                        ui_spnFileInfo.Visibility = Visibility.Hidden;
                        ui_lbTotalSizeTitle.Visibility = Visibility.Visible;
                        ui_lbTotalSize.Visibility = Visibility.Visible;
                        ui_tbxSelectAll.Visibility = Visibility.Visible;
                        _attachedFileTitle = Res.MSW_AttachedFiles;
                        break;
                }
                ui_tbkTitle.Text = _attachedFileTitle;
            }
        }

        /// <summary>
        /// Write-only. Shows one file's name, size and, for images, resolution in place of the
        /// total size. The value must not be null, since its members are read unconditionally.
        /// </summary>
        public FileItem FileInfo
        {
            set
            {
                // FileType is a flag set, so the bit test also matches items that carry Image
                // together with other flags.
                if ((value.FileType & EMediaType.Image) == EMediaType.Image)
                {
                    ui_tbkImageSize.Visibility = Visibility.Visible;
                    // The resolution is read from the image player control, so the double-click
                    // handler assigns ImageItemList before it sets this property.
                    ui_tbkImageSize.Text = ui_iicContent.ImageResolution;

                }
                else
                {
                    ui_tbkImageSize.Visibility = Visibility.Hidden;
                    ui_tbkImageSize.Text = "";
                }

                ui_tbkFileName.Text = value.FileName;
                ui_tbkFileSize.Text = value.FileSizeString;

                ui_spnFileInfo.Visibility = Visibility.Visible;
                ui_lbTotalSizeTitle.Visibility = Visibility.Hidden;
                ui_lbTotalSize.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Setting this subscribes to the frame's PreviewClose, and the handler detaches itself
        /// once the frame is allowed to close. Assigning null throws at the subscription.
        /// </summary>
        public SubFrame MainSubFrame
        {
            get { return _subFrame; }
            set
            {
                value.PreviewClose += new FeedbackEventHandler(value_PreviewClose);
                _subFrame = value;
            }
        }

        /// <summary>
        /// Decides whether a close request on the frame goes ahead. Clearing args.ContinueEvent
        /// keeps the popup open.
        /// </summary>
        void value_PreviewClose(object obj, FeedbackEventArgs args)
        {

            // While a batch save shows its progress panel, a close attempt instead requests
            // cancellation.
            if (ui_SaveProgress.IsVisible)
            {
                bSaveCancel = true;
                args.ContinueEvent = false;
            }

            // With a player open, the first close only returns to the list view and resets the
            // header through the default title branch. A second close then reaches the else
            // branch.
            if (ui_ImagePlayer.IsVisible || ui_SoundPlayer.IsVisible || ui_VideoPlayer.IsVisible)
            {
                CloseMediaPlayer();
                args.ContinueEvent = false;
                AttachedFileTitle = "title";
            }
            else
            {
                if (_subFrame != null)
                {
                    // A new delegate with the same target and method compares equal, so this
                    // removes the handler added in MainSubFrame.
                    _subFrame.PreviewClose -= new FeedbackEventHandler(value_PreviewClose);
                }
                _subFrame = null;
            }
        }	


		/// <summary>
		/// A null list is treated as empty. The bare block that follows runs in either case and
		/// sets up the total size, the binding and the button handlers.
		/// </summary>
		public MessageAttachedListPopup(ObservableCollection<string> fileList)
		{
			this.InitializeComponent();

            if (fileList != null)
            {
                foreach (string filePath in fileList)
                {
                    FileItem file = new FileItem(filePath);
                    _fileitemList.Add(file);
                }
            }
            {

                // Sums FileSize and picks a unit by repeated division by 1024 with strict
                // comparisons. For example, 3,500,000 bytes gives 3417.97 after one division,
                // which exceeds 1024, so the result is 3.34 MB. Exactly 1024 bytes stays "1024
                // Byte", and an empty list shows "0 Byte".
                double size = 0;
                foreach (FileItem file in _fileitemList)
                    size += file.FileSize;

                string totalSizeStr;
                if (size > 1024)
                {
                    size /= 1024;
                    if (size > 1024)
                    {
                        // The format left-aligns the number in a six-character field and prints at
                        // most two decimals.
                        totalSizeStr = string.Format("{0,-6:###0.##} MB", size / 1024);
                    }
                    else
                    {
                        totalSizeStr = string.Format("{0,-6:###0.##} KB", size);
                    }
                }
                else
                {
                    totalSizeStr = string.Format("{0,-6:###0.##} Byte", size);
                }
                ui_lbTotalSize.Text = totalSizeStr;


                ui_lbxFileList.ItemsSource = _fileitemList;
                ui_lbxFileList.MouseDoubleClick += new MouseButtonEventHandler(ui_btnMouseDoubleClick);
                ui_tbxSelectAll.Click += new RoutedEventHandler(ui_tbxSelectAll_Click);
                ui_btnSaveFile.Click += new RoutedEventHandler(ui_btnSaveFile_Click);
                ui_btnCancelSave.Click += new RoutedEventHandler(ui_btnCancelSave_Click);
            }
		}

        /// <summary>
        /// Finalizer that drops the item list and detaches the handlers the constructor attached.
        /// </summary>
        ~MessageAttachedListPopup()
        {
            _fileitemList = null;
            ui_lbxFileList.MouseDoubleClick -= new MouseButtonEventHandler(ui_btnMouseDoubleClick);
            ui_tbxSelectAll.Click -= new RoutedEventHandler(ui_tbxSelectAll_Click);
            ui_btnSaveFile.Click -= new RoutedEventHandler(ui_btnSaveFile_Click);
            ui_btnCancelSave.Click -= new RoutedEventHandler(ui_btnCancelSave_Click);
        }


		// Eventhandling functions
		private void ui_tbxSelectAll_Click(object sender, RoutedEventArgs e)
		{
			// Only a CheckBox sender is handled, and its checked state is copied onto every item.
			if(!(sender is CheckBox)) return;

			if((sender as CheckBox).IsChecked.Value)
			{
				foreach (FileItem file in _fileitemList)
					file.IsChecked = true;
			}
			else
			{
				foreach (FileItem file in _fileitemList)
					file.IsChecked = false;
			}
		}

        /// <summary>
        /// Only raises the flag. The save loop reads it after each file.
        /// </summary>
        private void ui_btnCancelSave_Click(object sender, RoutedEventArgs e)
        {
            bSaveCancel = true;
        }

		/// <summary>
		/// Has two modes, chosen by whether a player is visible. With a player open, it saves the
		/// file being viewed to a location picked in a dialog. Otherwise it copies every checked
		/// file into the download folder.
		/// </summary>
		private void ui_btnSaveFile_Click(object sender, RoutedEventArgs e)
		{
            if (ui_ImagePlayer.IsVisible || ui_VideoPlayer.IsVisible || ui_SoundPlayer.IsVisible)
            {
                // The viewed file is the list selection, which the double-click handler required
                // before it opened the player.
                FileItem file = ui_lbxFileList.SelectedItem as FileItem;
                if (file != null)
                {
                    string filePath = file.FilePath;

                    UI.Dialogs.SaveFileWindow dlg = new UI.Dialogs.SaveFileWindow();
                    FileWindow.InitialDirectory = RegistryManager.GetDownloadFolderPath();
                    dlg.InitialFileName = file.FileName;
                    UI.Controls.MessageBoxFrame subFrame = new UI.Controls.MessageBoxFrame(dlg, Res.CMN_SaveAs_File);
                    UI.Events.WidgetEventAgent.PopupSubFrame(this, subFrame, true);

                    // The dialog's FileName is read right after PopupSubFrame returns. A null or
                    // empty name means nothing was chosen, so nothing is copied and no message
                    // shows.
                    if (dlg.FileName == null || dlg.FileName == String.Empty)
                        return;

                    // file copy

                    bool fileCopyWork = false;
                    // fileCopyWork is set when the copy throws, and it selects the error message
                    // below. Copy overwrites an existing target.
                    if (System.IO.File.Exists(file.FilePath))
                    {
                        try { System.IO.File.Copy(file.FilePath, dlg.FileName, true); }
                        catch { fileCopyWork = true; }
                    }

                    if (fileCopyWork)
                    {
                        UI.Events.WidgetEventAgent.MessageBoxPopup(this, UI.Dialogs.TypedMessagePanel.MessageType.ERROR
                                                                    , Res.SCH_DevInfo_SerializeFail
                                                                    , Res.CMN_Error
                                                                    , UI.Dialogs.MessageBoxOption.OK);
                    }
                    else
                    {
                        UI.Events.WidgetEventAgent.MessageBoxPopup(this, UI.Dialogs.TypedMessagePanel.MessageType.INFO
                                                                            , Res.MTP_SyncProgress_SaveComplete
                                                                            , Res.CMN_Confirm
                                                                            , UI.Dialogs.MessageBoxOption.OK);

                    }
                }
            }
            else
            {
                // Collects the checked items first, so the progress maximum and the "n / total"
                // counter use the number of files to save. With none checked, the method returns
                // before touching the UI.
                List<FileItem> list = new List<FileItem>();
                foreach (FileItem file in _fileitemList)
                {
                    if (file.IsChecked)
                        list.Add(file);
                }
                if (list.Count == 0)
                    return;

                ui_prgSaveProgress.Value = 0;
                ui_prgSaveProgress.Maximum = list.Count;
                ui_SaveProgress.Visibility = Visibility.Visible;
                ui_tbxSelectAll.Visibility = Visibility.Hidden;
                // Switches the header to save mode, which hides select-all, and clears any earlier
                // cancel request.
                AttachedFileTitle = "Save";
                bSaveCancel = false;

                {
                    bool fileCopyWork = false;

                    string savePath = RegistryManager.GetDownloadFolderPath() ;
                    foreach (FileItem file in list)
                    {
                        if (System.IO.File.Exists(file.FilePath))
                        {
                            // Each file goes to the download folder under its FileName and
                            // overwrites a file of the same name. One failed copy is enough to
                            // show the error message afterwards, but later files are still tried.
                            try { System.IO.File.Copy(file.FilePath, savePath + "\\" + file.FileName, true); }
                            catch { fileCopyWork = true; }

                        }
                        ui_tbCurrentSave.Text = file.FileName;
                        // IndexOf gives the file's position in the batch, so the third of five
                        // files shows " 3 / 5".
                        ui_tbCurrentSaveNum.Text = " " + (list.IndexOf(file) + 1) + " / " + list.Count;
                        ui_prgSaveProgress.Value += 1;

                        // Cancellation is checked only after the current file has been copied and
                        // counted, so the loop stops before the next file.
                        if (bSaveCancel) break;
                    }

                    if (fileCopyWork)
                    {
                        UI.Events.WidgetEventAgent.MessageBoxPopup(this, UI.Dialogs.TypedMessagePanel.MessageType.ERROR
                                                                    , Res.SCH_DevInfo_SerializeFail
                                                                    , Res.CMN_Error
                                                                    , UI.Dialogs.MessageBoxOption.OK);
                    }
                    else
                    {
                        UI.Events.WidgetEventAgent.MessageBoxPopup(this, UI.Dialogs.TypedMessagePanel.MessageType.INFO
                                                                            , Res.MTP_SyncProgress_SaveComplete
                                                                            , Res.CMN_Confirm
                                                                            , UI.Dialogs.MessageBoxOption.OK);

                    }
                    // Restores the list view. "Title" falls through to the default branch of
                    // AttachedFileTitle.
                    ui_SaveProgress.Visibility = Visibility.Hidden;

                    ui_tbxSelectAll.Visibility = Visibility.Visible;
                    AttachedFileTitle = "Title";
                }
            }
		}

        /// <summary>
        /// Opens the selected item in one of the three players in place of the list. It needs a
        /// selection, the left button and a file that still exists on disk; otherwise nothing
        /// changes.
        /// </summary>
        public void ui_btnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ui_lbxFileList.SelectedIndex == -1 || ui_lbxFileList.SelectedItem == null)  return;
            if (e.ChangedButton != MouseButton.Left) return;

            FileItem file = ui_lbxFileList.SelectedItem as FileItem;
            ArrayList tempArray = new ArrayList();

            tempArray.Add(file.FilePath);

            FileInfo tempFile = new FileInfo(file.FilePath);
            
            
            if (!tempFile.Exists)
                return;

            // All views are hidden first so that exactly one player ends up visible, or the list
            // again for an unsupported type.
            ui_lbxFileList.Visibility = Visibility.Hidden;
            ui_ImagePlayer.Visibility = Visibility.Hidden;
            ui_SoundPlayer.Visibility = Visibility.Hidden;
            ui_VideoPlayer.Visibility = Visibility.Hidden ;

            // Sound is tested first, so a FileType carrying both the Sound and Video flags opens
            // the sound player. AMR and QCP files count as sound by extension, matched only in
            // all-lower or all-upper case.
            if ((file.FileType & EMediaType.Sound) == EMediaType.Sound
                || tempFile.Extension == ".amr" || tempFile.Extension == ".qcp"
                || tempFile.Extension == ".AMR" || tempFile.Extension == ".QCP")
            {
                ui_SoundPlayer.Visibility = Visibility.Visible ;
                ui_sicContent.SoundItemList = tempArray;
                AttachedFileTitle = "Sound";

                FileInfo = file;
            }
            else if ((file.FileType & EMediaType.Video) == EMediaType.Video)
            {
                ui_tbkTitle.Text = Res.CMN_Sound;
                ui_VideoPlayer.Visibility = Visibility.Visible ;
                ui_vicContent.VideoItemList = tempArray;
                AttachedFileTitle = "Video";

                FileInfo = file;
            }
            else if ((file.FileType & EMediaType.Image) == EMediaType.Image)
            {
                ui_ImagePlayer.Visibility = Visibility.Visible  ;
                ui_iicContent.ImageItemList = tempArray;
                AttachedFileTitle = "Image";

                FileInfo = file;
            }
            else
            {
                // An unsupported type shows a message and returns to the list header and the list.
                UI.Events.WidgetEventAgent.MessageBoxPopup(this, Res.IVW_Message_NotSupportFormat);
                AttachedFileTitle = "etc";
                ui_lbxFileList.Visibility = Visibility.Visible;
            }
            
        }

        /// <summary>
        /// Returns to the list view only. The caller resets the header, as the close hook does
        /// through AttachedFileTitle.
        /// </summary>
        public void CloseMediaPlayer()
        {
            ui_lbxFileList.Visibility = Visibility.Visible;
            ui_ImagePlayer.Visibility = Visibility.Hidden;
            ui_SoundPlayer.Visibility = Visibility.Hidden;
            ui_VideoPlayer.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// The frame is handed to MainSubFrame before it is shown, so the PreviewClose hook is in
        /// place for the first close request.
        /// </summary>
        public static void PopupMessageAttachedListPopup(object owner, ObservableCollection<string> fileList)
        {
            MessageAttachedListPopup content = new MessageAttachedListPopup(fileList);

            UI.Controls.MessageBoxFrame subFrame = new UI.Controls.MessageBoxFrame(content, "", 12);
            subFrame.Width = 200;
            subFrame.Height = 225;
            content.MainSubFrame = subFrame;
            UI.Events.WidgetEventAgent.PopupSubFrame(owner, subFrame, true);


        }

        /// <summary>
        /// Keeps the select-all box in step with the items. It is checked only when every item is
        /// checked, and also for an empty list, since the loop never clears the flag.
        /// </summary>
        private void ui_chbSelectedItem_Click(object sender, RoutedEventArgs e)
        {
            bool bItemAllSelected = true;
            foreach (FileItem file in _fileitemList)
            {
                if (!file.IsChecked)
                {
                    bItemAllSelected = false;
                    break;
                }
            }
            ui_tbxSelectAll.IsChecked = bItemAllSelected;
        }
	}
}
