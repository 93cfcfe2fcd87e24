/*
 * Hosts the podcast widget inside a frame. The constructor sets the title, description, icons and
 * start-up size. InitializeSubFrame builds a MainView backed by a MainVM, wraps it in a
 * BigSubFrame, sizes both, and hooks the frame's PreviewClose and Closed events. PreviewClose asks
 * the view whether closing should be blocked, and Closed tears the view and frame down. The frame
 * is also kept in a static field so GetMainFrame can hand it to other classes in the assembly
 * between initialization and teardown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Widget.PodCast.Commands;
using CalleVex.Widget.PodCast.Common;
using CalleVex.Widget.PodCast.Controls;
using CalleVex.Widget.PodCast.View;
using CalleVex.Widget.PodCast.ViewModel;

namespace CalleVex.Widget.PodCast
{
    public class PodCastWidget : WidgetBase
    {
        //*** M E M B E R ***
        private static SubFrame _mainFrame;
        private MainView _mainView;

        //*** C O N S T R U C T O R ****************************************//
        public PodCastWidget()
        {
            this.Title = CalleVex.Common.Resources.Res.PCW_MainTitle;
            this.Description = CalleVex.Common.Resources.Res.PCW_MainDescription;
            this.WidgetIconUri = "pack://application:,,,/CalleVex.Widget.PodCast;component/Images/widget_icon_DataCast.png";
            this.WidgetTopIconUri = "pack://application:,,,/CalleVex.Widget.PodCast;component/Images/widget_topIcon_DataCast.png";
            this.StartUpWidth = 864 + BigSubFrame.WidthGap;
            this.StartUpHeight = 431 + BigSubFrame.HeightGap;
        }


        // Function : Name:InitializeSubFrame   Overrides
        // || Mother Widget's SubFrame didn't be created. In this class
        // Make a BigSubFrame class object which base is SubFrame.
        // If you want to use another SubFrame class object.You should override Mother's function.
        public override void InitializeSubFrame()
        {
            base.InitializeSubFrame();
            MainView mainView = new MainView {DataContext = new MainVM() };
            _mainView = mainView;
            MainSubFrame = new BigSubFrame(mainView, this.Title, null, this.WidgetTopIconUri);
            // The field is static, so it is shared by every PodCastWidget instance, and the frame
            // initialized last is the one GetMainFrame returns.
            _mainFrame = MainSubFrame;

            // Dim icon
            MainSubFrame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.PodCast;component/Images/widget_topIcon_DataCast_dim.png"));

            // Small icon for vertical bar button
            MainSubFrame.SmallIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.PodCast;component/Images/widget_topIcon_DataCast_small.png"));
            // Freezing makes the dimmed BitmapSource read-only, which lets WPF share it across
            // threads.
            BitmapSource source = MainSubFrame.DimmedIcon as BitmapSource;
            if (source != null)
            {
                source.Freeze();
            }

            // The minimum size equals the start-up size, so the frame cannot be shrunk below the
            // view's fixed layout.
            MainSubFrame.MinWidth = this.StartUpWidth;
            MainSubFrame.MinHeight = this.StartUpHeight;
            MainSubFrame.Width = this.StartUpWidth;
            MainSubFrame.Height = this.StartUpHeight;
            mainView.Width = this.StartUpWidth - BigSubFrame.WidthGap;
            mainView.Height = this.StartUpHeight - BigSubFrame.HeightGap;

            var subframe = MainSubFrame as BigSubFrame;
            if (subframe != null)
            {
                // Binds the guide button's dim state to the frame's IsDIM, so the button dims
                // whenever the frame does.
                mainView.ui_btnPopupGuide.SetBinding(btnSystemGroupStyle.IsDimProperty, new Binding("IsDIM") { Source = MainSubFrame });
            }
            MainSubFrame.Closed += OnClosed;

            MainSubFrame.PreviewClose += MainSubFrame_PreviewClose;
        }

        /// <summary>
        /// When the view's PreviewClose returns true, ContinueEvent is set to false and closing is
        /// cancelled; otherwise closing goes on. If MainSubFrame is already null, args is left
        /// untouched.
        /// </summary>
        private void MainSubFrame_PreviewClose(object obj, FeedbackEventArgs args)
        {
            if (MainSubFrame != null)
            {
                if (_mainView.PreviewClose())
                {
                    args.ContinueEvent = false;  // 종료를 막습니다.
                    return;
                }
                args.ContinueEvent = true;  // 종료를 진행하도록 합니다.
            }
            
        }


        // Method : Name:OnClosed       Close this widget
        //          Parameter:Object - Window Close called object Application  
        //                    SubFrameCloseEventArgs - Close type information
    
        private void OnClosed(object obj, SubFrameCloseEventArgs args)
        {
            // Widget release.
            if (MainSubFrame != null)
            {
                // The view is closed first, then the handler is detached and MainSubFrame is
                // nulled, so a repeated Closed call finds null and does nothing.
                _mainView.Close();
                MainSubFrame.Closed -= OnClosed;
                MainSubFrame = null;

                // Clearing the view and the static frame is queued on the dispatcher, so until
                // that queued action runs, GetMainFrame still returns the old frame to code
                // running in the same close sequence.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
               {
                   _mainView = null;
                   _mainFrame = null;
               }));
            }
        }

        /// <summary>
        /// Throws NotSupportedException before InitializeSubFrame has run, and again once the
        /// deferred clear from OnClosed has run.
        /// </summary>
        internal static SubFrame GetMainFrame()
        {
            if (_mainFrame == null)
            {
                throw new NotSupportedException();
            }
            return _mainFrame;
        }
    }
}
