/*
 * Downloads an audio file from a URL, hands the part covered by its ID3v2 tag to native routines
 * in LDBCShGen.dll, and shows the text they return in a popup when they accept it. ShowLyrics
 * drives the flow: SetLyricsFromURL downloads the file and sizes the tag with GetId3V2Size, then
 * calls LDBCShIsLyricsBufW as a gate and LDBCShSetLyricsBufferW to load the buffer. Only after
 * that load succeeds is LDBCShGetFullLyricsBufW read, so that order must be kept.
 * UserControl_Loaded separately adjusts column widths inside the FlowDocumentReader's template.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Runtime.InteropServices;
using System.Text;
using System.Net;
using System.Windows.Media;

using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;

namespace StoreUI_ko_KR.Common
{
    /// <summary>
    /// Lyrics.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Lyrics : UserControl
    {
        #region DllImport

        /// <summary>
        /// The model name is marshalled as an ANSI string although the entry point uses the Unicode
        /// character set; the call below passes null for it.
        /// </summary>
        [DllImport("..\\LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShIsLyricsBufW(byte[] buffer, int bufSize, int fileType,
                                                        [MarshalAs(UnmanagedType.LPStr)]string modelName);

        [DllImport("..\\LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShGetFullLyricsBufW([Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder lyricsBuffer);

        [DllImport("..\\LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShSetLyricsBufferW(byte[] buffer, int bufSize, int fileType);

        #endregion

        #region 가사 Const

        /// <summary>
        /// Capacity of the StringBuilder handed to LDBCShGetFullLyricsBufW, which writes the text
        /// into it.
        /// </summary>
        private const int MAX_BUFFER_SIZE = 65535;

        #endregion

        public Lyrics()
        {
            InitializeComponent();
        }

        public void ShowLyrics(object sender, string lyricsUrl)
        {
            if (SetLyricsFromURL(sender, lyricsUrl))
            {
                StringBuilder sb = new StringBuilder(MAX_BUFFER_SIZE);
                LDBCShGetFullLyricsBufW(sb);

                Paragraph p = new Paragraph(new Run(sb.ToString()));
                fdLyrics.Blocks.Add(p);

                // The control itself becomes the content of a 360 by 390 message-box frame titled
                // 가사 보기, which is then popped up through WidgetEventAgent.
                SubFrame lyricSubFrame = new MessageBoxFrame(this, "가사 보기");
                lyricSubFrame.Height = 390;
                lyricSubFrame.Width = 360;

                WidgetEventAgent.PopupSubFrame(sender, lyricSubFrame, true);
            }
        }

        private bool SetLyricsFromURL(object sender, string url)
        {
            WebClient client = new WebClient();
            byte[] header = null;

            // The whole resource is downloaded into memory; any exception is reported as a
            // connection problem and ends the flow with false.
            try { header = client.DownloadData(url); }
            catch
            {
                Utils.MessageBox(sender, "인터넷 연결을 확인해 주십시오.", "가사 보기", TypedMessagePanel.MessageType.Normal, MessageBoxOption.OK);
                return false;
            }

            int id3v2size = GetId3V2Size(header);
            // The encoded size excludes the 10-byte tag header, so it is added back; when there is
            // no tag the size stays 0, and the native calls then get a length of 0.
            if (id3v2size > 0)
                id3v2size += 10;

            // Clamps the size to the downloaded length so the native code is never given a length
            // larger than the array.
            if (id3v2size > header.Length)
                id3v2size = header.Length;

            if (!LDBCShIsLyricsBufW(header, id3v2size, 0, null))
            {
                return false;
            }

            bool result = LDBCShSetLyricsBufferW(header, id3v2size, 0);
            return result;
        }

        private int GetId3V2Size(byte[] header)
        {
            if (header == null || header.Length < 10)
                return 0;

            // Fewer than 10 bytes or no leading 'ID3' marker means no tag, reported as size 0.
            if (header[0] != 'I' || header[1] != 'D' || header[2] != '3')
                return 0;

            // 7bit 방식으로 인코딩된 HEAD 크기를 디코딩한다.
            int ret = 0;
            // Bytes 6 to 9 hold the size at 7 bits per byte, most significant first. For bytes 00
            // 00 02 01 the result is 2 × 128 + 1 = 257.
            int shift = 21;

            for (int i = 6; i < 10; i++)
            {
                ret += (header[i] << shift);
                shift -= 7;
            }

            return ret;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            double colWidth = 0d;

            try
            {
                // Walks the FlowDocumentReader's template tree by position: a DockPanel, then its
                // first Grid, then that Grid's third child. If the template has another shape, a
                // cast yields null and the catch below swallows the error, leaving the remaining
                // widths unchanged.
                DockPanel dockPanel = VisualTreeHelper.GetChild(fdrLyrics, 0) as DockPanel;
                Grid grdFDViewer = dockPanel.Children[0] as Grid;
                grdFDViewer.ColumnDefinitions[0].Width = new GridLength(45);

                Grid grdScrollMenu = grdFDViewer.Children[2] as Grid;

                for (int i = 0; i < grdScrollMenu.ColumnDefinitions.Count; i++)
                {
                    switch (i)
                    {
                        // Columns past index 3 match no case and keep the last width set, 26.4.
                        case 0: colWidth = 78; break;
                        case 1: colWidth = 26.4; break;
                        case 2: colWidth = 100; break;
                        case 3: colWidth = 26.4; break;
                    }

                    grdScrollMenu.ColumnDefinitions[i].Width = new GridLength(colWidth);
                }
            }
            catch { }
        }
    }
}
