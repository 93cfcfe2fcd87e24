/*
 * Start-screen grid shown before an image is opened. It fills its three text blocks from localized
 * resources. Once the owning editor is set through MainUI, it shows a wait cursor while the canvas
 * reports that a file is opening, and it forwards the open click to the top button bar. Until
 * MainUI is assigned, both handlers return without acting. On unload it detaches its handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    /// <summary>
    /// 시작하는 곳 컨트롤 이미지 파일을 열기 전 시작화면 호출
    /// </summary>
    public partial class InitialProcessGrid : Grid
    {
        private ImageBase mainui;
        public ImageBase MainUI
        {
            get
            {
                return this.mainui;         
            }

            set
            {
                this.mainui = value;
            }      
        }

        public InitialProcessGrid()
        {
            InitializeComponent();

            firsttext.Text = Res.IEW_INITIALSCREEN0;
            secondtext.Text = Res.IEW_INITIALSCREEN1;
            thirdtext.Text = Res.IEW_INITIALSCREEN2;

            this.MouseMove += new MouseEventHandler(InitialProcessGrid_MouseMove);
            this.Unloaded += new RoutedEventHandler(InitialProcessGrid_Unloaded);
        }

        /// <summary>
        /// Detaches the handlers, including the open-button click, so the grid holds no
        /// subscriptions after it leaves the tree.
        /// </summary>
        void InitialProcessGrid_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= InitialProcessGrid_Unloaded;
            this.MouseMove -= InitialProcessGrid_MouseMove;
            ui_btnPrevious.Click -= OpenBtn_Click;
        }

        /// <summary>
        /// 실행 중일 때 마우스 커서 변경.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InitialProcessGrid_MouseMove(object sender, MouseEventArgs e)
        {
            if (null == mainui) { return; }

            if (mainui.ImageCanvas.bopening)
            {
                this.Cursor = System.Windows.Input.Cursors.Wait;
            }
            else
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        /// <summary>
        /// Leaves the work of opening a file to the editor's top button bar.
        /// </summary>
        private void OpenBtn_Click(object sender, RoutedEventArgs e)
        {
            if (null == mainui) { return; }
            mainui.topButtonBar.OpenFileFromMyCom();
        }
    }
}
