/*
 * Shows a title and lyrics text in a dialog; the constructor fills both text elements, and the OK
 * button closes whatever SubFrame the caller put in SubFrameInstance.
 */
using System.Windows;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Dialogs
{

    /// <summary>
    /// 歌詞を表示するダイアログ
    /// </summary>
    public partial class LyricsViewWindow
    {
        ///<summary>
        /// 懸想化コンテナクラスを取得または設定します。
        /// </summary>
        public SubFrame SubFrameInstance { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LyricsViewWindow(string title, string lyrics)
        {
            InitializeComponent();
            ui_tbkTitle.Text = title;
            ui_txtLyrics.Text = lyrics;
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // SubFrameInstance must be assigned before OK is clicked, or this call throws
            // NullReferenceException.
            SubFrameInstance.Close();
        }
    }
}
