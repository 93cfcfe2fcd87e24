/*
 * Hosts a UserControl in a modal, animated tag-manager window and returns the control's dialog
 * result. The static Show overloads fill in defaults and pass them to the last overload. That
 * overload disables the owner, places the window at the mouse or at a given point, sizes it from
 * the control, pushes it on a shared static stack and blocks in ShowDialog. The static event
 * handlers act on the top of that stack: they pass title and X-button changes to the view model,
 * resize the window as the control grows, and pop the stack and re-enable the owner when a frame
 * closes. Closing is held back once so a close storyboard can run, and then the frame closes
 * itself again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Kies.MVVM;

namespace Kies.UI.Dialogs
{
    /// <summary>
    /// TagManagerPopupFrame.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TagManagerPopupFrame : Window
    {
        /// <summary>
        /// Open frames, newest on top. Nested Show calls push here. Handlers whose arguments do not
        /// carry the frame act on Peek, so they assume their events come from the newest frame's
        /// control.
        /// </summary>
        private static Stack<TagManagerPopupFrame> PopupFrameStack = new Stack<TagManagerPopupFrame>();

        /// <summary>
        /// Set by Show. When true, usercontrol_SizeChanged moves a frame that overflows the owner
        /// so it sits above ThumbnailViewItemPoint, instead of moving it up by its own height.
        /// </summary>
        public bool IsThumbnailView
        {
            get;
            set;
        }

        /// <summary>
        /// Relative to the owner, since usercontrol_SizeChanged adds Owner.Top to its Y. Show sets
        /// it only when isThumbnailView is true.
        /// </summary>
        public System.Windows.Point ThumbnailViewItemPoint
        {
            get;
            set;
        }

        /// <summary>
        /// The frame whose close storyboard was started last. sb_Completed closes this frame, not
        /// the storyboard's sender.
        /// </summary>
        static TagManagerPopupFrame closingAnimationInstance = null;
        /// <summary>
        /// False until the close storyboard finishes. PopupFrame_Closing cancels every permitted
        /// close while it is false, and the second Close from sb_Completed goes through once it is
        /// true.
        /// </summary>
        bool IsClosingStoryboardComplete = false;

        public TagManagerPopupFrame()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The shorter overloads pass defaults down the chain: empty title, visible close button,
        /// start point (0,0) meaning the mouse position, and no thumbnail view.
        /// </summary>
        public static bool Show(Window owner, UserControl usercontrol)
        {
            return Show(owner, usercontrol, "");
        }

        public static bool Show(Window owner, UserControl usercontrol, string title)
        {
            return Show(owner, usercontrol, title, true);
        }

        public static bool Show(Window owner, UserControl usercontrol, string title, bool IsCloseButtonVisible)
        {

            return Show(owner, usercontrol, title, IsCloseButtonVisible, new System.Windows.Point(0, 0));
        }

        public static bool Show(Window owner, UserControl usercontrol, string title, bool IsCloseButtonVisible, System.Windows.Point tagManagerStartPoint)
        {
            return Show(owner, usercontrol, title, IsCloseButtonVisible, tagManagerStartPoint, false);
        }

        public static bool Show(Window owner, UserControl usercontrol, string title, bool IsCloseButtonVisible, System.Windows.Point tagManagerStartPoint, bool isThumbnailView)
        {
            return Show(owner, usercontrol, title, IsCloseButtonVisible, tagManagerStartPoint, isThumbnailView, new System.Windows.Point(0, 0));
        }

        /// <summary>
        /// Blocks until the frame closes. Returns the hosted control's DialogResult, or false when
        /// the control does not implement IPopupFrame.
        /// </summary>
        public static bool Show(Window owner, UserControl usercontrol, string title, bool IsCloseButtonVisible, System.Windows.Point tagManagerStartPoint, bool isThumbnailView, System.Windows.Point thumbnailViewItemPoint)
        {
            // A nested popup takes the owner of the current top frame, not that frame itself.
            // Every frame in the stack therefore shares the first owner, which stays disabled
            // until the stack is empty.
            if (PopupFrameStack.Count > 0)
            {
                var frame = PopupFrameStack.Peek();
                owner = frame.Owner;
            }

            TagManagerPopupFrame popup = new TagManagerPopupFrame();
            if (owner == null)
            {
                owner = Application.Current.MainWindow;
            }
            popup.Owner = owner;
            popup.Owner.IsEnabled = false;

            popup.IsThumbnailView = isThumbnailView;
            popup.Closing += PopupFrame_Closing;

            if(isThumbnailView)
            {
                popup.ThumbnailViewItemPoint = thumbnailViewItemPoint;
            }

            // (0,0) means no start point was given, so a real point exactly at the owner's corner
            // also falls back to the mouse. Both branches turn owner-relative coordinates into
            // screen ones by adding Owner.Left and Owner.Top. For example, the mouse at (40,20) in
            // an owner at (300,200) gives Left 340 and Top 220.
            if (tagManagerStartPoint.X == 0 && tagManagerStartPoint.Y == 0)
            {
                var point = Mouse.GetPosition(owner);
                popup.Left = point.X + popup.Owner.Left;
                popup.Top = point.Y + popup.Owner.Top;
            }
            else
            {
                popup.Left = tagManagerStartPoint.X + popup.Owner.Left;
                popup.Top = tagManagerStartPoint.Y + popup.Owner.Top;
            }

            TagManagerPopupFrameVM vm = new TagManagerPopupFrameVM();
            popup.DataContext = vm;
            vm.Title = title;
            vm.CloseButtonVisibility = Visibility.Visible;
            if (!IsCloseButtonVisible)
            {
                vm.CloseButtonVisibility = Visibility.Collapsed;
            }

            popup.Closed += PopupFrame_Closed;
            popup.KeyDown += PopupFrame_KeyDown;

            IPopupFrame ipf = usercontrol as IPopupFrame;
            if (ipf != null)
            {
                ipf.Closed += ipf_Closed;
                ipf.TitleChange += ipf_TitleChange;
            }

            IPopupFrameXButton ipfxb = usercontrol as IPopupFrameXButton;
            if (ipfxb != null)
            {
                ipfxb.XButtonEnabled += ipfxb_XButtonEnabled;
            }
            usercontrol.SizeChanged += usercontrol_SizeChanged;
            popup.Width = usercontrol.Width;
            // With no explicit Height the frame starts at the control's MinHeight. Otherwise it is
            // 55 taller than the control, the same offset usercontrol_SizeChanged uses, so a
            // 300-high control gives a 355-high frame.
            if (double.IsNaN(usercontrol.Height))
            {
                popup.Height = usercontrol.MinHeight;
            }
            else
            {
                popup.Height = usercontrol.Height + 55;
            }
            popup.ui_panelForUserControl.Width = usercontrol.Width;
            popup.ui_panelForUserControl.Height = usercontrol.Height;
            popup.ui_panelForUserControl.Children.Add(usercontrol);
            // Pushed before ShowDialog so that handlers calling Peek during the dialog find this
            // frame.
            PopupFrameStack.Push(popup);

            bool result = false;
            // ShowDialog runs a nested message loop, so the code below runs only after the frame
            // has closed. It detaches the handlers so the same control can be shown again without
            // duplicate subscriptions.
            popup.ShowDialog();
            if (ipf != null)
            {
                result = ipf.DialogResult;
                ipf.Closed -= ipf_Closed;
                ipf.TitleChange -= ipf_TitleChange;
            }
            if (ipfxb != null)
            {
                ipfxb.XButtonEnabled -= ipfxb_XButtonEnabled;
            }
            usercontrol.SizeChanged -= usercontrol_SizeChanged;

            popup.Closed -= PopupFrame_Closed;
            popup.KeyDown -= PopupFrame_KeyDown;
            popup = null;
            return result;
        }

        /// <summary>
        /// Lets the hosted control, the panel's first child, veto the close through
        /// IPopupFrameClosing. It then turns the first permitted close into a cancelled one while
        /// PART_sb_popupCloseAnimation plays. Exceptions are swallowed, leaving e.Cancel as it was
        /// set so far.
        /// </summary>
        private static void PopupFrame_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                TagManagerPopupFrame popup = sender as TagManagerPopupFrame;
                if (popup != null && popup.ui_panelForUserControl.Children.Count > 0)
                {
                    bool isCancel = e.Cancel;
                    IPopupFrameClosing ipfc = popup.ui_panelForUserControl.Children[0] as IPopupFrameClosing;
                    if (ipfc != null)
                    {
                        ipfc.Closing(out isCancel);
                        e.Cancel = isCancel;
                    }

                    if (!isCancel)
                    {
                        if (!popup.IsClosingStoryboardComplete)
                        {
                            // The close is cancelled here and repeated by sb_Completed once the
                            // animation ends and IsClosingStoryboardComplete is true.
                            e.Cancel = true;
                            Storyboard sb = popup.FindResource("PART_sb_popupCloseAnimation") as Storyboard;
                            if (sb != null)
                            {
                                closingAnimationInstance = popup;
                                sb.Completed += new EventHandler(sb_Completed);
                                sb.Begin();
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Setting the flag before Close lets that call pass PopupFrame_Closing without starting
        /// the animation again.
        /// </summary>
        private static void sb_Completed(object sender, EventArgs e)
        {
            if (closingAnimationInstance != null)
            {
                closingAnimationInstance.IsClosingStoryboardComplete = true;
                closingAnimationInstance.Close();
            }
        }




        /// <summary>
        /// Enables or disables the cancel command of the newest frame, whichever control raised the
        /// event.
        /// </summary>
        private static void ipfxb_XButtonEnabled(bool isEnabled)
        {
            TagManagerPopupFrame popup = PopupFrameStack.Peek();
            TagManagerPopupFrameVM vm = popup.DataContext as TagManagerPopupFrameVM;
            if (vm != null)
            {
                vm.CancelButtonCommand_CanExecute = isEnabled;
            }
        }

        /// <summary>
        /// Keeps the frame 55 taller than the control. If the frame's bottom then falls below the
        /// owner's bottom, the frame moves up. In thumbnail view its bottom is placed at the item's
        /// Y plus Owner.Top; otherwise it moves up by its own ActualHeight. For example, an owner
        /// with Top 100 and ActualHeight 600 has its bottom at 700. A frame with Top 500 and
        /// ActualHeight 300 reaches 800, so it moves to Top 200.
        /// </summary>
        private static void usercontrol_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            TagManagerPopupFrame popup = PopupFrameStack.Peek();
            popup.Height = e.NewSize.Height + 55;

            if (popup.Owner != null)
            {
                if ((popup.Top + popup.ActualHeight) > (popup.Owner.Top + popup.Owner.ActualHeight))
                {
                    if(popup.IsThumbnailView == true && popup.ThumbnailViewItemPoint != null)
                    {
                        popup.Top = popup.ThumbnailViewItemPoint.Y - popup.ActualHeight + popup.Owner.Top;
                    }
                    else
                    {
                        popup.Top = popup.Top - popup.ActualHeight;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the top-left corner of element in MainWindow's coordinates. Returns (0,0) when
        /// element is null or the transform throws, as TransformToVisual does when the two share no
        /// visual tree.
        /// </summary>
        public System.Windows.Point AbsolutePosition(FrameworkElement MainWindow, FrameworkElement element)
        {
            if (element != null)
            {
                try
                {
                    GeneralTransform transform = element.TransformToVisual(MainWindow);
                    System.Windows.Point offset = transform.Transform(new System.Windows.Point(0, 0));
                    return offset;
                }
                catch (Exception ex)
                {
                    return new System.Windows.Point(0, 0);
                }
            }
            else return new System.Windows.Point(0, 0);
        }

        /// <summary>
        /// Escape goes through Close, so PopupFrame_Closing still asks the hosted control and plays
        /// the close animation.
        /// </summary>
        private static void PopupFrame_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            TagManagerPopupFrame pf = sender as TagManagerPopupFrame;
            if (pf != null)
            {
                if (e.Key == Key.Escape)
                {
                    pf.Close();
                }
            }
        }

        private static void ipf_TitleChange(string title)
        {
            TagManagerPopupFrame popup = PopupFrameStack.Peek();
            TagManagerPopupFrameVM vm = popup.DataContext as TagManagerPopupFrameVM;
            if (vm != null)
            {
                vm.Title = title;
            }
        }

        /// <summary>
        /// Pops the newest frame instead of looking up sender. It re-enables the owner only when
        /// the last frame is gone, since nested frames share one owner.
        /// </summary>
        private static void PopupFrame_Closed(object sender, EventArgs e)
        {
            if (PopupFrameStack.Count > 0)
            {
                TagManagerPopupFrame popup = PopupFrameStack.Pop();
                if (PopupFrameStack.Count == 0)
                {
                    if (popup.Owner != null)
                    {
                        popup.Owner.IsEnabled = true;
                    }
                }
                popup = null;
            }
        }

        /// <summary>
        /// This runs when the hosted control asks to close. It pops and re-enables the owner
        /// itself, then closes the frame without PopupFrame_Closed, which would pop again.
        /// </summary>
        private static void ipf_Closed()
        {
            if (PopupFrameStack.Count > 0)
            {
                TagManagerPopupFrame popup = PopupFrameStack.Pop();
                if (PopupFrameStack.Count == 0)
                {
                    if (popup.Owner != null)
                    {
                        popup.Owner.IsEnabled = true;
                    }
                }
                // Close below still raises Closing, so the hosted control's veto and the animation
                // apply as for any other close.
                popup.Closed -= PopupFrame_Closed;
                popup.Close();
                popup = null;
            }
        }
    }

    /// <summary>
    /// View model of the frame: title, close-button visibility, and the drag and cancel commands.
    /// Each command expects the frame itself as its parameter and does nothing for any other
    /// object.
    /// </summary>
    class TagManagerPopupFrameVM : Kies.MVVM.ViewModelBase
    {
        public TagManagerPopupFrameVM()
        {
        }

        RelayCommand _MouseLeftButtonDownCommand;
        public ICommand MouseLeftButtonDownCommand
        {
            get
            {
                if (_MouseLeftButtonDownCommand == null)
                {
                    _MouseLeftButtonDownCommand = new RelayCommand(
                        param => this.MouseLeftButtonDownCommand_Execute(param),
                        param => true);
                }

                return _MouseLeftButtonDownCommand;
            }
        }
        /// <summary>
        /// DragMove throws InvalidOperationException when the left mouse button is not down, and
        /// that case is ignored.
        /// </summary>
        public void MouseLeftButtonDownCommand_Execute(object sender)
        {
            TagManagerPopupFrame popup = sender as TagManagerPopupFrame;
            if (popup != null)
            {
                try
                {
                    popup.DragMove();
                }
                catch (InvalidOperationException)
                {

                }
            }
        }


        RelayCommand _CancelButtonCommand;
        public ICommand CancelButtonCommand
        {
            get
            {
                if (_CancelButtonCommand == null)
                {
                    _CancelButtonCommand = new RelayCommand(
                        param => this.CancelButtonCommand_Execute(param),
                        param => this.CancelButtonCommand_CanExecute);
                }

                return _CancelButtonCommand;
            }
        }
        /// <summary>
        /// Does not close the frame itself. It asks the hosted control to close, and Show wired
        /// that control's Closed event to ipf_Closed.
        /// </summary>
        public void CancelButtonCommand_Execute(object sender)
        {
            TagManagerPopupFrame popup = sender as TagManagerPopupFrame;
            if (popup != null)
            {
                IPopupFrame ipf = popup.ui_panelForUserControl.Children[0] as IPopupFrame;
                if (ipf != null)
                {
                    ipf.Close();
                }
            }
        }

        bool _CancelButtonCommand_CanExecute = true;
        /// <summary>
        /// Read by the cancel command's CanExecute delegate and set from ipfxb_XButtonEnabled.
        /// </summary>
        public bool CancelButtonCommand_CanExecute
        {
            get
            {
                return _CancelButtonCommand_CanExecute;
            }
            set
            {
                _CancelButtonCommand_CanExecute = value;
            }
        }
        string _Title = "";
        /// <summary>
        /// Raises a change notification only when the value differs, so a repeated TitleChange with
        /// the same text notifies nothing.
        /// </summary>
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                if (_Title != value)
                {
                    _Title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        Visibility _CloseButtonVisibility = Visibility.Visible;
        /// <summary>
        /// Show sets this to Collapsed when IsCloseButtonVisible is false.
        /// </summary>
        public Visibility CloseButtonVisibility
        {
            get
            {
                return _CloseButtonVisibility;
            }
            set
            {
                if (_CloseButtonVisibility != value)
                {
                    _CloseButtonVisibility = value;
                    OnPropertyChanged("CloseButtonVisibility");
                }
            }
        }
    }




}
