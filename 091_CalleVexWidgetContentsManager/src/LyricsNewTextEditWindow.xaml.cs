/*
 * Edit window for typing new lyrics text for a data row, hosted in a SubFrame that the caller must
 * assign to SubFrameInstance, because both OK and Cancel close it. The constructor records the row
 * and its FilePath and clears the text box. OK marks IsChanged when text was entered and then
 * closes the frame. Cancel asks for confirmation only when the box holds text.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CalleVex.UI;
using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.UI.Controls;
using System.Data;
using CalleVex.Media.MetaData;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.ContentsManager
{
    public partial class LyricsNewTextEditWindow
    {
        private LyricsEditWindow _parentWindow;

        private DataRow _currentItem;

        private readonly ObservableCollection<LyricsInfo> _lyricsData = new LyricsInfoCollection();

        public LyricsEditWindow ParentWindow
        {
            get { return this._parentWindow; }
            set { this._parentWindow = value; }
        }

        public SubFrame SubFrameInstance { get; set; }

        private readonly MusicInfo musicInfo = new MusicInfo();

        public MusicInfo MusicInfoObj { get; set; }

        public String LyricsNewEdit { get; set; }

        public Boolean IsChanged { get; set; }

        public LyricsNewTextEditWindow(DataRow item)
        {
            InitializeComponent();
            this.ui_txtEdit.Text = "";
            this.musicInfo.FilePath = item["FilePath"].ToString();
            this.ParentWindow = this._parentWindow;
            this._currentItem = item;
            this.IsChanged = false;
        }

        /// <summary>
        /// Non-empty text sets IsChanged and gets a trailing newline. With empty text, IsChanged
        /// keeps whatever value it already had, so the prompt to enter contents shows only if
        /// nothing has marked a change.
        /// </summary>
        private void BtnOK_Click(Object sender, RoutedEventArgs e)
        {
            if (this.ui_txtEdit.Text != "")
            {
                this.IsChanged = true;
                this.ui_txtEdit.Text += System.Environment.NewLine;
            }

            if (this.IsChanged)
            {
                this.OnOK();
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.MEM_DetailWnd_EnterContents, "", MessageBoxOption.None);
            }
        }

        /// <summary>
        /// The frame closes without a prompt only when the box is empty; otherwise it closes only
        /// on a Yes answer.
        /// </summary>
        private void BtnCancel_Click(Object sender, RoutedEventArgs e)
        {
            if (this.ui_txtEdit.Text.Length > 0)
            {
                if (WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Question, Res.CTM_Lyrics_Stop, "", MessageBoxOption.YesNo) == MessageBoxResult.Yes)
                {
                    this.SubFrameInstance.Close();
                }
            }
            else
            {
                this.SubFrameInstance.Close();
            }
        }

        private void OnOK()
        {
            this.UpdateWindow(true);
        }

        /// <summary>
        /// Enter appends a line break to the end of the text, whatever the caret position.
        /// </summary>
        private void OnWindow_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.ui_txtEdit.Text += System.Environment.NewLine;
            }
        }

        /// <summary>
        /// Only a true argument closes the frame; false leaves the window open.
        /// </summary>
        private void UpdateWindow(bool isCompleted)
        {
            if (isCompleted)
            {
                this.SubFrameInstance.Close();
            }
        }
    }
}
