/*
 * The constructor sets the widget's titles, icons, start-up size and status texts.
 * InitializeSubFrame then builds MainView, wraps it in a BigSubFrame and attaches a new
 * MainViewModel as its DataContext. The view, view model and frame are held in static properties
 * so other code in the assembly can reach them. The close handlers let the view model refuse a
 * close, and they clear that shared state once the frame has closed.
 */
using System;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.Timetable
{
    /// <summary>
    /// コンテンツ ウィジェット モデル
    /// </summary>
    public class TimetableWidget : WidgetBase, CalleVex.UI.Common.IPimsWidget
    {
        #region Properties

        /// <summary>
        /// These are static, so a later InitializeSubFrame call overwrites them, and
        /// MainFrame_Closed sets all three back to null.
        /// </summary>
        internal static CalleVex.Widget.Timetable.View.MainView MainView { get; private set; }
        internal static CalleVex.Widget.Timetable.ViewModel.MainViewModel MainViewModel { get; private set; }
        internal static CalleVex.UI.Controls.SubFrame MainFrame { get; private set; }

        #endregion

        private CalleVex.UI.Common.PimsResources _pimsRes = new CalleVex.UI.Common.PimsResources();
        /// <summary>
        /// The default environment is created with the name "Timetable"; the PimsEnv setter can
        /// replace it.
        /// </summary>
        private CalleVex.Common.PimsEnvironment _pimsEnv = new CalleVex.Common.PimsEnvironment("Timetable");

        #region Constructors

        public TimetableWidget()
        {
            this.Title = CalleVex.Common.Resources.Res.TAB_MainTitle;
            this.Description = CalleVex.Common.Resources.Res.TAB_MainDescription;
            this.WidgetIconUri = CalleVex.Widget.Timetable.Helper.ConstFactory.Instance.F_ICONURI;
            this.WidgetTopIconUri = CalleVex.Widget.Timetable.Helper.ConstFactory.Instance.F_TOPICONURI;

            // Start-up size is the 654 x 390 content area plus the frame's gaps.
            // InitializeSubFrame subtracts the gaps again, so MainView starts at exactly 654 x
            // 390.
            this.StartUpWidth = 654 + BigSubFrame.WidthGap;
            this.StartUpHeight = 390 + BigSubFrame.HeightGap;
            InitializePimsRes();
        }

        /// <summary>
        /// Fills the status texts exposed through PimsRes. Each loading text joins the importing
        /// message and the wait message with "... ", and each saved text appends the result-confirm
        /// message to the completion message.
        /// </summary>
        private void InitializePimsRes()
        {
            _pimsRes.widgetName = CalleVex.Common.Resources.Res.TAB_MainTitle;
            _pimsRes.device_loading = CalleVex.Common.Resources.Res.TAB_Improting_TimeTable + "... " + CalleVex.Common.Resources.Res.CMN_WaitAMomnet;
            _pimsRes.device_loaded = "";
            _pimsRes.device_saving = CalleVex.Common.Resources.Res.SCH_DevInfo_isApplied;
            _pimsRes.device_saved = CalleVex.Common.Resources.Res.CMN_TransferDlg_Timetable_Device_Transferring_Completed + CalleVex.Common.Resources.Res.CMN_Result_Confirm;
            _pimsRes.pc_loading = CalleVex.Common.Resources.Res.TAB_Improting_TimeTable + "... " + CalleVex.Common.Resources.Res.CMN_WaitAMomnet;
            _pimsRes.pc_saving = CalleVex.Common.Resources.Res.SCH_DevInfo_isApplied1;
            _pimsRes.pc_saved = CalleVex.Common.Resources.Res.CMN_TransferDlg_Timetable_PC_Transferring_Completed + CalleVex.Common.Resources.Res.CMN_Result_Confirm;

        }

        #endregion

        #region Initialize UIElements

        public override void InitializeSubFrame()
        {

            /*ContentView初期化*/
            base.InitializeSubFrame();

            MainView = new Timetable.View.MainView();

            this.MainSubFrame = new BigSubFrame(MainView, this.Title, null, this.WidgetTopIconUri);
            MainFrame = this.MainSubFrame;
            MainSubFrame.DimmedIcon = new System.Windows.Media.Imaging.BitmapImage(new Uri(Helper.ConstFactory.Instance.F_DIMMEDICONURI));
            MainSubFrame.SmallIcon = new System.Windows.Media.Imaging.BitmapImage(new Uri(Helper.ConstFactory.Instance.F_SMALLICONURI));

            //最小幅約定: 各カテゴリ
            MainSubFrame.MinWidth = 654;

            //最小高約定 : 各カテゴリ
            MainSubFrame.MinHeight = 390;

            //幅の指定
            MainSubFrame.Width = StartUpWidth;
            //高さの指定
            MainSubFrame.Height = StartUpHeight;
            MainView.Width = StartUpWidth - BigSubFrame.WidthGap;
            MainView.Height = StartUpHeight - BigSubFrame.HeightGap;

            if (MainSubFrame is BigSubFrame)
            {
                var subFrame = MainSubFrame as BigSubFrame;

                var isEnabledBinding = new System.Windows.Data.Binding("IsDIM");
                isEnabledBinding.Source = subFrame;
            }

            //Behavior definition
            bool isAutoRestoreOnLoad = true;
            // Auto-restore on load is on by default. It is turned off only when StartupMessage is
            // a PopupBackupRestoreWidget, and the flag is passed to the MainViewModel constructor.
            if (this.StartupMessage != null)
            {
                if (this.StartupMessage is CalleVex.UI.Events.PopupBackupRestoreWidget) //Backup or Restore
                {
                    isAutoRestoreOnLoad = false;
                }
            }

            MainViewModel = new CalleVex.Widget.Timetable.ViewModel.MainViewModel(this, isAutoRestoreOnLoad);
            MainView.DataContext = MainViewModel;


            MainFrame.PreviewClose += MainFrame_PreviewClose;
            MainFrame.Closed += MainFrame_Closed;


            // Lets the view model ask for its own frame to close; nothing happens when
            // MainSubFrame is null.
            MainViewModel.CloseHanlder += (e, @as) =>
            {
                if (MainSubFrame != null)
                {
                    MainSubFrame.Close();
                }
            };
        }

        /// <summary>
        /// If the view model is already gone, ContinueEvent is left untouched. Otherwise closing
        /// goes on only when OnCloseWidget returns true, and a false result cancels it.
        /// </summary>
        private void MainFrame_PreviewClose(object obj, CalleVex.UI.Controls.FeedbackEventArgs args)
        {
            if (MainViewModel == null)
            {
                return;
            }

            if (MainViewModel.OnCloseWidget())
            {
                args.ContinueEvent = true;
                return;
            }

            args.ContinueEvent = false;
        }

        /// <summary>
        /// Both handlers are detached first, while the static MainFrame is still set. Then
        /// ConstFactory is released and the static references are cleared, so Main returns null
        /// afterwards.
        /// </summary>
        private void MainFrame_Closed(object obj, CalleVex.UI.Controls.SubFrameCloseEventArgs args)
        {
            MainFrame.Closed -= MainFrame_Closed;
            MainFrame.PreviewClose -= MainFrame_PreviewClose;

            CalleVex.Widget.Timetable.Helper.ConstFactory.Release();
            MainView = null;
            MainViewModel = null;
            MainFrame = null;
        }

        #endregion


        #region IPimsWidget メンバ

        /// <summary>
        /// Any value that is not a MainView becomes null through the "as" cast.
        /// </summary>
        public System.Windows.FrameworkElement Main
        {
            get { return MainView; }
            set { MainView = value as CalleVex.Widget.Timetable.View.MainView; }
        }

        public CalleVex.UI.Common.PimsResources PimsRes
        {
            get { return _pimsRes; }
        }

        public CalleVex.Common.PimsEnvironment PimsEnv
        {
            get { return _pimsEnv; }
            set { _pimsEnv = value; }
        }

        #endregion

    }
}
