/*
 * Shows a popup about installing a codec. Once loaded, it fills in the hyperlink's text and
 * target. A click on the hyperlink opens that address through the shell. The confirm button closes
 * the popup by raising Closed for the host.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using Kies.Common.Util;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using System.Diagnostics;
using System.Windows.Navigation;

namespace Kies.Common.Multimedia.MediaPlay.Video.UI
{
    public partial class CodecInstallPopup : UserControl, IPopupFrame
    {
        #region IPopupFrame をサポートする

        public event Close Closed;

        /// <summary>
        /// Raises Closed only if a host has subscribed; BtnConfirm relies on this to dismiss the
        /// popup.
        /// </summary>
        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        public bool DialogResult { get; set; }

        public event SetTitle TitleChange;

        public void SetTitle(String title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }
        #endregion

        public CodecInstallPopup()
        {
            InitializeComponent();

            // The handler removes itself the first time it runs, so the link is set up only once
            // even if the control is loaded again.
            this.Loaded += new RoutedEventHandler(CodecInstallPopup_Loaded);
        }

        /// <summary>
        /// CodecInstallPopupのハイパーリンクをセットしていきます。
        ///  ※ハイパーリンク関連クリップはこのメソッドを参照してください。
        /// </summary>
        private void CodecInstallPopup_Loaded(object sender, RoutedEventArgs e)
        {
            //CodecInstallPopupがロード完了した事を検知します。
            this.Loaded -= CodecInstallPopup_Loaded;

            //Hyperlink に指定するURL
            string url = "http://www.codecguide.com";
            //TextBlockのHyperテキスト部分にURLを代入
            ui_txbHyperText.Text = url;
            //Hyperlinkを代入
            ui_hplHyperlink.NavigateUri = new Uri(url);

        }


        /// <summary>
        /// [http://www.codecguide.com]のハイパーリンクを押すと、そのリンクに移動します。
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Any failure to launch the address is written to the trace output and otherwise
            // ignored, so the popup stays open.
            try
            {   
                //ハイパーリンクを実行
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            }
            catch (Exception ex)
            {
                //エラー処理
                Trace.WriteLine(ex.ToString());
            }
            // Marking the event handled stops it from routing further, so no other handler up the
            // element tree processes the same click.
            e.Handled = true;
        }

        /// <summary>
        /// Confirmボタンを押すとPopupが閉じます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnConfirm(object sender, RoutedEventArgs e)
        {
            //Popup[Codec Install]を閉じるメソッドを呼びます。
            Close();
        }

    }
}
