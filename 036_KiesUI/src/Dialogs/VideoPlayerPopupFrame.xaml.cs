/*
 * Hosts a user control in a borderless, owner-centred modal window and returns the control's
 * result. Show builds the window and its view model, SetContentView sizes the window around the
 * view and subscribes to its popup events, and ShowDialog blocks until the window closes. The view
 * closes the frame by raising Closed, changes the title through TitleChange and toggles the X
 * button through XButtonEnabled. On close the frame removes those subscriptions along with its key
 * and display-settings handlers. Escape closes the window only when the view model allows it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Kies.UI.Dialogs
{
    /// <summary>
    /// Kies_Popup_Frame within user_control.
    /// </summary>
    public partial class VideoPlayerPopupFrame : Window
    {
        public VideoPlayerPopupFrame()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Show Popup with UserControl.
        /// </summary>
        /// <param name="view">User Control</param>
        public void SetContentView(UserControl view)
        {
            // A NaN Width means the view is auto-sized, so the view's MinWidth sets the window
            // width instead.
            if( double.IsNaN(view.Width) )
            {
                Width = view.MinWidth;
            }
            else
            {
                Width = view.Width;
            }

            if( double.IsNaN(view.Height) )
            {
                // The window is 34 (46 - 12) taller than the view; for example, a view 400 high
                // gives a window 434 high.
                Height = view.MinHeight + 46 - 12;
            }
            else
            {
                Height = view.Height + 46 - 12;
            }
            
            // These copy the view's size as is, so an auto-sized view leaves the panel at NaN,
            // which WPF treats as auto size.
            ui_panelForUserControl.Width = view.Width;
            ui_panelForUserControl.Height = view.Height;
            ui_panelForUserControl.Children.Add(view);

            /// Once independent window, Software Scroll Bar Issue
            this.WindowStyle = System.Windows.WindowStyle.None;
            this.ResizeMode = System.Windows.ResizeMode.CanMinimize;

            IPopupFrame ipf = view as IPopupFrame;
            if (ipf != null)
            {
                // These handlers are removed again in PopupFrame_Closed; a view without
                // IPopupFrame gets no close or title link to the frame.
                ipf.Closed += new Close(ipf_Closed);
                ipf.TitleChange += new SetTitle(ipf_TitleChange);
            }

            IPopupFrameXButton ipfXB = view as IPopupFrameXButton;
            if (ipfXB != null)
            {
                ipfXB.XButtonEnabled += new SetXButtonEnable(ipfxb_XButtonEnabled);
            }

            UserControl uc =view as UserControl;
            if (uc != null)
                uc.SizeChanged += new SizeChangedEventHandler(usercontrol_SizeChanged);


            // SystemEvents is static, so this subscription keeps the frame reachable until
            // PopupFrame_Closed removes it.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            this.Closed += new EventHandler(PopupFrame_Closed);

            this.KeyDown += new KeyEventHandler(PopupFrame_KeyDown);
        }

        /// <summary>
        /// Show Popup with UserControl & return result.
        /// </summary>
        /// <param name="title">Titile Text</param>
        /// <param name="usercontrol">User Control</param>
        /// <returns>True = OK / False = Cancel or Close</returns>
        public static bool Show(string title, UserControl usercontrol)
        {
            // False is returned when the view does not implement IPopupFrame, or when anything
            // throws while building or showing the popup.
            bool retResult = false;

            try
            {
                // 2013.03.19 To Make CenterOwner Work
                VideoPlayerPopupFrame popup_frame = new VideoPlayerPopupFrame();
                popup_frame.Owner = System.Windows.Application.Current.MainWindow;

                // 2013.10.19
                // Popup Must be showed on Center.
                popup_frame.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                VideoPlayerFramePopupVM vm = new VideoPlayerFramePopupVM();
                popup_frame.DataContext = vm;
                vm.Title = title;
                // Escape is turned off here, so a frame opened through Show ignores the Escape key
                // in PopupFrame_KeyDown.
                vm.IsEscapeEnable = false;
                vm.IsCanResize = false;
                vm.CloseButtonVisibility = Visibility.Visible;

                popup_frame.SetContentView(usercontrol);
                // Blocks until the window closes; the view's DialogResult is read only afterwards,
                // so the view must set it before raising Closed.
                popup_frame.ShowDialog();
                IPopupFrame ipf = usercontrol as IPopupFrame;
                if (ipf != null)
                {
                    retResult = ipf.DialogResult;
                }
            }
            catch (Exception)
            {
                retResult = false;
            }
            return retResult;
        }

        void usercontrol_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Event Handler For System's Scale Change.
        /// Show scroll when it's necessary.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            UserControl uc;
            // Only screens up to 600 high are handled, and the 480 check comes first. For example,
            // a 600-high screen with a 540-high view sets the window to 556 high and narrows the
            // panel and the view by 14 each; a 700-high screen changes nothing.
            if (SystemParameters.PrimaryScreenHeight <= 480)
            {
                uc = (ui_panelForUserControl.Children[0]) as UserControl;

                if (uc != null)
                {
                    // Static because it's a temporarily.
                    if (uc.Height > 390)
                    {
                        // At 480 or less, the width is fixed to 610 as well as the height to 436.
                        this.Height = 436; // (390 + 46)
                        this.Width = 610;
                        // 14 = scroll bar width.
                        ui_panelForUserControl.Width -= 14;
                        uc.Width -= 14;
                    }
                }
            }
            else if (SystemParameters.PrimaryScreenHeight <= 600)
            {
                uc = (ui_panelForUserControl.Children[0]) as UserControl;

                if (uc != null)
                {
                    // Static because it's a temporarily.
                    if (uc.Height > 510)
                    {
                        this.Height = 556; // (510 + 46)
                        // 14 = scroll bar width.
                        ui_panelForUserControl.Width -= 14;
                        uc.Width -= 14;
                    }
                }
            }
        }

        /// <summary>
        /// Once PopupFrame Closed,
        /// Call UserControl's Close Method.
        /// </summary>
        /// <param name="sender">PopupFrame</param>
        /// <param name="e">EventHandler</param>
        void PopupFrame_Closed(object sender, EventArgs e)
        {
            VideoPlayerPopupFrame popupFrame = sender as VideoPlayerPopupFrame;

            if (popupFrame != null)
            {
                try
                {
                    // An empty panel skips all unsubscription, including the display-settings
                    // handler.
                    if (popupFrame.ui_panelForUserControl.Children.Count > 0)
                    {
                        // Call User Control's Close Method.
                        IPopupFrame ipf = (popupFrame.ui_panelForUserControl.Children[0])as IPopupFrame;
                        if (ipf != null)
                        {
                            // ipf.Close raises the view's Closed event while ipf_Closed is still
                            // subscribed, so ipf_Closed runs here before the handlers are removed
                            // on the next lines.
                            ipf.Close();

                            // Removing with a new delegate works because delegate equality
                            // compares target and method, so this matches the one added in
                            // SetContentView.
                            ipf.Closed -= new Close(ipf_Closed);
                            ipf.TitleChange -= new SetTitle(ipf_TitleChange);
                        }

                        if (popupFrame.Owner != null)
                        {
                            popupFrame.Owner.Deactivated -= new EventHandler(Owner_Deactivated);
                        }
                        
                        IPopupFrameXButton ipfXB = (popupFrame.ui_panelForUserControl.Children[0]) as IPopupFrameXButton;
                        if (ipfXB != null)
                        {
                            ipfXB.XButtonEnabled -= new SetXButtonEnable(ipfxb_XButtonEnabled);
                        }

                        UserControl uc = (popupFrame.ui_panelForUserControl.Children[0]) as UserControl;
                        if (uc != null)
                            if (popupFrame.WindowStartupLocation == WindowStartupLocation.CenterOwner)
                                uc.SizeChanged -= new SizeChangedEventHandler(usercontrol_SizeChanged);


                        if (popupFrame.Content != null)
                        {
                            // Clearing Content detaches the window's whole content tree, the panel
                            // and view included.
                            popupFrame.Content = null;
                            uc = null;
                        }
                        popupFrame.Closed -= new EventHandler(PopupFrame_Closed);
                        popupFrame.KeyDown -= new KeyEventHandler(PopupFrame_KeyDown);

                        Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEvents_DisplaySettingsChanged);
                    }                    
                }
                catch (Exception)
                {

                }
            
                popupFrame = null;
            }
        }

        /// <summary>
        /// Keydown event handler for Popup_Form.
        /// To control keyboard on Popup_Form.
        /// </summary>
        /// <param name="sender">Popup_Form</param>
        /// <param name="e">EventHandler</param>
        void PopupFrame_KeyDown(object sender, KeyEventArgs e)
        {
            VideoPlayerPopupFrame window = sender as VideoPlayerPopupFrame;

            if (window != null)
            {
                VideoPlayerFramePopupVM vm = window.DataContext as VideoPlayerFramePopupVM;

                if (vm != null)
                {
                    // Key Presses Esc Event / View Model's IsEscapeEnabled Set True => Close Popup
                    if (e.Key == Key.Escape && vm.IsEscapeEnable)
                    {
                        window.Close();
                    }
                }
            }
        }

        /// <summary>
        /// IPopupFrame.Deactivated Event Handler.
        /// </summary>
        /// <param name="sender">Owner</param>
        /// <param name="e">EventHandler</param>
        void Owner_Deactivated(object sender, EventArgs e)
        {
            // Brings this popup back to the front by activating it whenever the owner is
            // deactivated.
            this.Activate();
        }

        /// <summary>
        /// Change Popup_Frame's TitleBar title.
        /// </summary>
        /// <param name="title">title string</param>
        void ipf_TitleChange(string title)
        {
            VideoPlayerFramePopupVM vm = this.DataContext as VideoPlayerFramePopupVM;

            if (vm != null)
            {
                // Title raises PropertyChanged only when the text differs, so the bound title bar
                // updates only on a change.
                vm.Title = title;
            }
        }

        /// <summary>
        /// Close Popup_Frame
        /// </summary>
        void ipf_Closed()
        {
            try
            {
                // Runs when the view raises Closed, for example from its install or cancel button;
                // Close below then triggers PopupFrame_Closed for the rest of the cleanup. Any
                // exception is swallowed, so the view never sees a failure from here.
                if (this.Owner != null)
                {
                    this.Owner.Deactivated -= new EventHandler(Owner_Deactivated);
                }

                if (this.Content != null)
                {
                    this.Content = null;                    
                }

                Close();
            }
            catch (Exception)
            {
            }
        }

        void ipfxb_XButtonEnabled(bool isEnabled)
        {
            VideoPlayerFramePopupVM vm = this.DataContext as VideoPlayerFramePopupVM;
            // Passes the view's X-button state to the view model's CancelButtonCommand_CanExecute,
            // then refreshes layout and takes focus.
            vm.CancelButtonCommand_CanExecute = isEnabled;
            this.UpdateLayout();
            this.Focus();
        }
    }
}
