/*
 * Hosts the DLNA widget's three-column layout and keeps its left, center and right columns within
 * bounds as the control resizes and as its splitters are dragged. The constructor wires a command
 * binding and data contexts from shared singletons. Loaded runs its setup once per instance,
 * guarded by InitDLNA, and then subscribes to SizeChanged and to the sub-frame's MouseDown. The
 * size handler and both DragDelta handlers shrink or grow the side columns once the center column
 * has reached its minimum width, and the check box hides or restores the right column.
 * ClearBindings removes the subscriptions made in Loaded, so DlnaSubFrame must be set before
 * Loaded and must still be set when ClearBindings runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common.Resources;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using CalleVex.Widget.DLNA.Player;
using CalleVex.Widget.DLNA.ViewModels;

namespace CalleVex.Widget.DLNA.View
{
    /// <summary>
    /// DLNAMainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DLNAMainWindow : UserControl
    {
        /// <summary>
        /// Outer frame that hosts this control; Loaded and ClearBindings subscribe and unsubscribe
        /// its MouseDown, and the size handler caps the left column by its Width.
        /// </summary>
        private SubFrame _dlnaSubFrame = null;
        public SubFrame DlnaSubFrame
        {
            get { return _dlnaSubFrame; }
            set { _dlnaSubFrame = value; }
        }

        /// <summary>
        /// Set to true the first time Loaded gets past its lock, so any later Loaded event returns
        /// before repeating the setup.
        /// </summary>
        private bool _initDLNA = false;
        public bool InitDLNA
        {
            get { return _initDLNA; }
            set { _initDLNA = value; }
        }

        /// <summary>
        /// Initialized in Loaded and set to null by ClearBindings.
        /// </summary>
        public MainViewModel mainVM = new MainViewModel();

        public DLNAMainWindow()
        {
            this.InitializeComponent();

            // Attaches the shared settings command binding to this control; ClearBindings clears
            // all command bindings again.
            this.CommandBindings.Add(DMSViewModel.Instance.cb_COMM_SETTING);

            this.playerWindow.DataContext = PlayerManager.Instance.PlayerInfo;

            this.ui_dplDMRContent.DataContext = ContentListViewModel.Instance;
        }

        private void MAIN_WINDOW_Loaded(object sender, RoutedEventArgs e)
        {
            // A left column wider than 200 is reset to the width stored in its Tag.
            if (this.ui_cldLeft != null && this.ui_cldLeft.ActualWidth > 200)
            {
                this.ui_cldLeft.Width = new GridLength(Convert.ToDouble(this.ui_cldLeft.Tag));
            }

            lock (this)
            {
                // The check and the set happen under one lock, so only the first Loaded goes on to
                // the setup below.
                if (_initDLNA)
                    return;

                if (!_initDLNA)
                    _initDLNA = true;
            }

            this.mainVM.initialize();
            
            // A right column with a positive MinWidth counts as shown, so the check box is ticked;
            // setting IsChecked in code raises no Click, so CheckBox_Splitter_Click does not run
            // here.
            if (ui_cldRight.MinWidth > 0)
            {
                this.CheckBox_Splitter.IsChecked = true;
            }

            SizeChanged += new SizeChangedEventHandler(this.DLNAMainWindow_SizeChanged);
            // _dlnaSubFrame has to be assigned through DlnaSubFrame before Loaded, because its
            // MouseDown is subscribed here.
            this._dlnaSubFrame.MouseDown += _dlnaSubFrame_MouseDown;
        }

        void _dlnaSubFrame_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // While the player is full screen, mouse presses on the sub-frame are marked handled.
            if (PlayerManager.Instance.PlayerInfo.FullScreen)
            {
                e.Handled = true;
            }
        }

        public void WizardThreadStartHandler()
        {
            WizardWindow wizWindow = new WizardWindow();

            // The wizard is wrapped in a message-box frame titled with the settings resource
            // string, and that frame is handed to the wizard's view model before it is popped up.
            SubFrame wizFrame = new MessageBoxFrame(wizWindow, Res.CHW_AllShareSetting);
            wizWindow.settingViewModel.SubFrameInstance = wizFrame;

            WidgetEventAgent.PopupSubFrame(this, wizFrame, true);
        }

        private void DLNAMainWindow_SizeChanged(Object sender, SizeChangedEventArgs e)
        {
            // diff is positive when the control shrinks: going from 1000 to 950 wide gives a diff
            // of 50.
            double diff = e.PreviousSize.Width - e.NewSize.Width;
            double actualWindowWidth = e.NewSize.Width;

            // 1. 가운데 분할창이 최소 크기일 때
            if (this.ui_cldCenter.ActualWidth <= this.ui_cldCenter.MinWidth)
            {
                // 3. 현재 창의 크기가 분할창 전체 너비보다 작을 때만 접어준다
                if (actualWindowWidth < this.ui_cldLeft.ActualWidth + this.ui_cldCenter.ActualWidth + this.ui_cldRight.ActualWidth)
                {
                    // 4. 오른쪽 분할창이 접혀있을 때
                    if (this.ui_cldRight.ActualWidth <= this.ui_cldRight.MinWidth)
                    {
                        // If the left column already sits at its Tag width, it is given that width
                        // again instead of being shrunk.
                        if (ui_cldLeft.ActualWidth == Convert.ToDouble(ui_cldLeft.Tag))
                        {
                            this.ui_cldLeft.Width = new GridLength(Convert.ToDouble(ui_cldLeft.Tag));
                        }
                        else
                        {
                            // With a diff of 50, a 300-wide left column becomes 250; if the result
                            // is negative, the GridLength constructor throws and the catch falls
                            // back to the Tag width.
                            try
                            {
                                // 1-1. 왼쪽 분할창을 줄여준다
                                this.ui_cldLeft.Width = new GridLength(this.ui_cldLeft.ActualWidth - diff);
                            }
                            catch
                            {
                                this.ui_cldLeft.Width = new GridLength(Convert.ToDouble(ui_cldLeft.Tag));
                            }
                        }
                    }
                        // 4-1. 오른쪽 분할창이 펼쳐져 있을 때
                    else
                    {
                        // Example: right 200 wide, MinWidth 150 and diff 80 give 120, which is at
                        // or below the minimum, so the branch below pins right at 150 and gives
                        // the left column what remains.
                        double rightActualWidth = this.ui_cldRight.ActualWidth - diff;

                        // 4-2. 오른쪽 분할창의 크기가 최소값보다 작거나 같을 때
                        if (rightActualWidth <= this.ui_cldRight.MinWidth)
                        {
                            this.ui_cldRight.Width = new GridLength(this.ui_cldRight.MinWidth);

                            if(rightActualWidth > 0)
                            {
                                // Left gets the new width minus the center width and the minimum
                                // right width.
                                this.ui_cldLeft.Width = new GridLength(actualWindowWidth - this.ui_cldCenter.ActualWidth - this.ui_cldRight.MinWidth);
                            }
                            else
                            {
                                // When the shrink would take right to zero or below, left falls
                                // back to its Tag width.
                                this.ui_cldLeft.Width = new GridLength(Convert.ToDouble(ui_cldLeft.Tag));
                            }

                            double notLeftWidth = this.ui_cldCenter.ActualWidth + this.ui_cldRight.Width.Value;

                            // Left is capped so that left, center and right fit within the
                            // sub-frame's Width, and is then reset to Tag if it is still above its
                            // MaxWidth.
                            if (this.ui_cldLeft.Width.Value >= this._dlnaSubFrame.Width - notLeftWidth)
                            {
                                this.ui_cldLeft.Width = new GridLength(this._dlnaSubFrame.Width- notLeftWidth);
                            }

                            if (ui_cldLeft.Width.Value > ui_cldLeft.MaxWidth)
                            {
                                this.ui_cldLeft.Width = new GridLength(Convert.ToDouble(ui_cldLeft.Tag));
                            }
                        }
                        else
                        {
                            // 4-2. 오른쪽 분할창의 크기를 줄여준다
                            this.ui_cldRight.Width = new GridLength(rightActualWidth);
                        }
                    }
                }
            }
        }

        private void GridSplitter_DragDelta_Left(object sender, DragDeltaEventArgs e)
        {
            // 1. 오른쪽으로 끌 때
            if (0d < e.HorizontalChange)
            {
                // Only when the center column is already at its minimum does dragging right take
                // over: left then gets all the width not used by right and center.
                if (this.ui_cldCenter.ActualWidth <= this.ui_cldCenter.MinWidth)
                {
                    // 2. 왼쪽 분할창의 크기를 전체에서 조절창을 제외한 사이즈
                    this.ui_cldLeft.Width = new GridLength(this.ActualWidth - this.ui_cldRight.ActualWidth - this.ui_cldCenter.ActualWidth);

                    e.Handled = true;
                }
            }
        }

        private void GridSplitter_DragDelta_Right(object sender, DragDeltaEventArgs e)
        {
            if (0d > e.HorizontalChange)
            {
                // Mirrors the left splitter: dragging left while center is at its minimum gives
                // right all the width not used by left and center.
                if (this.ui_cldCenter.ActualWidth <= this.ui_cldCenter.MinWidth)
                {
                    this.ui_cldRight.Width = new GridLength(this.ActualWidth - this.ui_cldLeft.ActualWidth - this.ui_cldCenter.ActualWidth);

                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Right column width saved when the check box hides the column and restored when it is
        /// ticked again.
        /// </summary>
        GridLength cldRight = new GridLength();

        /// <summary>
        /// Right column MinWidth, saved together with cldRight.
        /// </summary>
        double clrRightMinWidth = 0;

        private void CheckBox_Splitter_Click(object sender, RoutedEventArgs e)
        {
            // The hide branch runs when IsChecked is false; a null value goes to the restore
            // branch.
            if (!this.CheckBox_Splitter.IsChecked == true)
            {
                this.clrRightMinWidth = this.ui_cldRight.MinWidth;
                this.cldRight = this.ui_cldRight.Width;

                ui_cldRight.MinWidth = 0d;
                ui_cldRight.Width = new GridLength(0);

                // The hidden width is added to center's MinWidth and taken off again on restore,
                // so center's minimum returns only after a matching restore; a restore with
                // nothing saved subtracts 0.
                this.ui_cldCenter.MinWidth += this.cldRight.Value;

                this.ui_GridSplitter2.IsEnabled = false;
            }
            else
            {
                this.ui_cldCenter.MinWidth -= this.cldRight.Value;

                this.ui_cldRight.MinWidth = this.clrRightMinWidth;
                this.ui_cldRight.Width = this.cldRight;

                this.ui_GridSplitter2.IsEnabled = true;
            }
        }

        private void ui_btnPopupGuide_Click(object sender, RoutedEventArgs e)
        {
            // Invoke runs the delegate synchronously on the application's UI dispatcher.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                new Action(delegate
                {
                    PopupEasyGuideArgs args = new PopupEasyGuideArgs();
                    // The event names this widget by its assembly's simple name and is addressed
                    // to the host.
                    args.WidgetNamespace = System.Reflection.Assembly.GetAssembly(this.GetType()).GetName().Name;
                    args.EventName = WidgetEventName.POPUP_EASYGUIDE;
                    args.Destination = WidgetEventDestination.HOST;
                    WidgetEventAgent.CallEvent(this, args);
                }));
        }

        public void ClearBindings()
        {
            // Undoes the constructor and Loaded wiring by removing the same handlers, which
            // requires _dlnaSubFrame to still be set.
            this.CommandBindings.Clear();
            this.DataContext = null;

            this.mainVM = null;

            this.SizeChanged -= new SizeChangedEventHandler(this.DLNAMainWindow_SizeChanged);
            this._dlnaSubFrame.MouseDown -= _dlnaSubFrame_MouseDown;
        }
    }
}
