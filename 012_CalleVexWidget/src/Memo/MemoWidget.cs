/*
 * Sets up a memo widget that builds its window and view model when its sub-frame is initialized,
 * and drops them when that frame closes. The constructor fills in the title, description, icons,
 * startup size and the shared status-message texts. InitializeSubFrame must run before GetMainView
 * returns anything. It wraps the window in a resizable frame sized from the startup values.
 * Frame_Closed clears the static window and view model again.
 */
using System;
using System.Windows;
using CalleVex.Widget.ViewModel;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.Common;

namespace CalleVex.Widget.Memo
{
    public class MemoWidget : WidgetBase, IPimsWidget
    {
        /// <summary>
        /// These fields are static, so every MemoWidget instance shares one main view, one resource
        /// set and one view model, and the instance setters write to that shared state.
        /// </summary>
        private static FrameworkElement _main = null;
        public FrameworkElement Main
        {
            get { return _main; }
            set { _main = value; }
        }

        private static PimsResources _res = new PimsResources();
        public PimsResources PimsRes
        {
            get { return _res; }
        }

        /// <summary>
        /// Public and static, so any code can replace the environment for all instances, either
        /// directly or through PimsEnv.
        /// </summary>
        public static PimsEnvironment _env = new PimsEnvironment("Memo");
        public PimsEnvironment PimsEnv
        {
            get { return _env; }
            set { _env = value; }
        }

        private static MemoWorkSpaceViewModel _mainViewModel = null;
        private string res_memoTitle = "Memo";//Default Value
        public MemoWidget()
        {
            // The resource title always overwrites the "Memo" default assigned above.
            res_memoTitle = CalleVex.Common.Resources.Res.MEM_MainTitle;
            this.Title = res_memoTitle;

            InitializePimsRes();

            base.WidgetIconUri = "pack://application:,,,/CalleVex.Widget.Memo;component/Images/widget_icon_Memo.png";
            base.WidgetTopIconUri = "pack://application:,,,/CalleVex.Widget.Memo;component/images/widget_topIcon_Memo.png";
            base.Description = CalleVex.Common.Resources.Res.MEW_MainDescription;

            this.StartUpWidth = 293 + BigSubFrame.WidthGap;
            this.StartUpHeight = 368 + BigSubFrame.HeightGap;
        }

        private void InitializePimsRes()
        {
            _res.widgetName = CalleVex.Common.Resources.Res.MEM_MainTitle;
            // Each in-progress message is the specific guide text followed by a shared wait line
            // after a CRLF break. The completed messages end with a confirm line instead, and
            // device_loaded stays empty.
            _res.device_loading = CalleVex.Common.Resources.Res.MEM_GuideText_LoadingMemo + "\r\n" + CalleVex.Common.Resources.Res.CMN_WaitAMomnet;
            _res.device_loaded = "";
            _res.device_saving = CalleVex.Common.Resources.Res.MEM_GuideText_ApplyingDataToPhone + "\r\n" + CalleVex.Common.Resources.Res.CMN_WaitAMomnet;
            _res.device_saved = CalleVex.Common.Resources.Res.MEM_GuideText_CompleteSavingMemo + "\r\n" + CalleVex.Common.Resources.Res.CMN_Result_Confirm;

            _res.pc_loading = CalleVex.Common.Resources.Res.MEM_GuideText_OpenLocalFileWait + "\r\n" + CalleVex.Common.Resources.Res.CMN_WaitAMomnet;
            _res.pc_saving = CalleVex.Common.Resources.Res.SCH_FileSaving;
            _res.pc_saved = CalleVex.Common.Resources.Res.MEM_GuideText_CompleteSavingMemoToPc + "\r\n" + CalleVex.Common.Resources.Res.CMN_Result_Confirm;
        }

        public override void InitializeSubFrame()
        {
            base.InitializeSubFrame();

            //Create main UIElement
            _main = new MemoMainWindow();
            // The view model is created after the window and then assigned as its DataContext, so
            // the bindings see it.
            _mainViewModel = new MemoWorkSpaceViewModel(this, Title,true);
            _main.DataContext = _mainViewModel;

            //Create subFrame instance
            MainSubFrame = new BigSubFrame(_main, Title, null, base.WidgetTopIconUri);
            MainSubFrame.DimmedIcon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.Memo;component/images/widget_topIcon_Memo_dim.png")); ;
            MainSubFrame.SmallIcon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.Memo;component/images/widget_topIcon_Memo_small.png"));

            MainSubFrame.MinWidth = 325;
            MainSubFrame.MinHeight = 465;
            MainSubFrame.MaxHeight = 900;
            MainSubFrame.Width = this.StartUpWidth;
            MainSubFrame.Height = this.StartUpHeight;
            // The inner window is the frame size minus the frame gaps, so its width comes back to
            // 293 and its height to 368.
            _main.Width = this.StartUpWidth - BigSubFrame.WidthGap;
            _main.Height = this.StartUpHeight - BigSubFrame.HeightGap;

            MainSubFrame.IsResizable = true;
            MainSubFrame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Capture, true);
            MainSubFrame.Closed += new SubFrameCloseEventHandler(Frame_Closed);
        }

        /// <summary>
        /// Returns null until InitializeSubFrame runs, and again after the frame closes.
        /// </summary>
        public static FrameworkElement GetMainView()
        {
            return _main;
        }

        /// <summary>
        /// Release object
        /// </summary>
        private void Frame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            if (MainSubFrame != null)
            {
                // Unsubscribing with a new delegate for the same method and target removes the
                // handler added in InitializeSubFrame.
                MainSubFrame.Closed -= new SubFrameCloseEventHandler(this.Frame_Closed);
                MainSubFrame = null;
            }

            // Clearing the shared references lets the closed window and view model be released,
            // and a later InitializeSubFrame builds fresh ones.
            _main = null;
            _mainViewModel = null;
        }
    }
}
