/*
 * Hosts the diary widget inside a BigSubFrame and manages its lifetime. The constructor sets
 * titles, icons, the startup size and the shared loading and saving messages. InitializeSubFrame
 * then builds the main view and its MyDiaryMainViewModel, sizes the frame and wires the close
 * events. Closing runs in two steps: PreviewClose asks the view model whether the widget may close
 * and removes its temp folder, then Closed unhooks the handlers and drops the frame, view and view
 * model. The main view sits in a static field, so MainWindow and GetMainView return the latest
 * one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CalleVex.UI.Controls;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.Widget.MyDiary;
using CalleVex.Widget.MyDiary.ViewModel;
using CalleVex.Widget.MyDiary.View;
using CalleVex.Common;
using CalleVex.UI;
using System.Windows.Media.Imaging;

namespace CalleVex.Widget.MyDiary
{
    public class MyDiaryWidget : WidgetBase, IPimsWidget
    {
        /// <summary>
        /// One resource set is shared by every widget instance, and each constructor rewrites its
        /// messages.
        /// </summary>
        private static PimsResources _res = new PimsResources();
        /// <summary>
        /// This field is static and can be replaced through PimsEnv, which changes it for all
        /// instances.
        /// </summary>
        public static PimsEnvironment _env = new PimsEnvironment("MyDiary");

        static MyDiaryMainWindowView _mainWindow;

        MyDiaryMainViewModel mainVM;

     
        public FrameworkElement Main
        {
            get { return _mainWindow; }
            set
            {
                // The cast throws InvalidCastException for any other element type; null is
                // accepted and clears the shared view.
                _mainWindow = (MyDiaryMainWindowView)value;
            }
        }

        public PimsResources PimsRes
        {
            get { return _res; }
        }

        public PimsEnvironment PimsEnv
        {
            get { return _env; }

            set
            {
                _env = value;
            }
        }

        /// <summary>
        /// The service of the tab that is shown now.
        /// </summary>
        public override CalleVex.Common.Interfaces.DeviceDataService.IService CurrentService
        {
            // This is null until InitializeSubFrame creates the view model, and null again after
            // the frame has closed.
            get { return (mainVM != null && mainVM.CurrentWorkspace != null) ? mainVM.CurrentWorkspace.CurrentService : null; }
        }

        public static MyDiaryMainWindowView MainWindow
        {
            get { return _mainWindow; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MyDiaryWidget()
        {
            Title = Res.MYD_MainTitle;
            Description = Res.MYD_MaiDescription;
            WidgetIconUri = "pack://application:,,,/CalleVex.Widget.MyDiary;component/Images/widget_icon_Mydiary.png";
            WidgetTopIconUri = "pack://application:,,,/CalleVex.Widget.MyDiary;component/Images/widget_topIcon_Mydiary.png";

            _res.widgetName = Res.MYD_MainTitle;
            // The loading and saved messages join two texts with CRLF, so they show on two lines.
            _res.device_loading = string.Format("{0}\r\n{1}", Res.MYD_LodingMessage, Res.IEW_WAITINGMSG);
            _res.device_saving = Res.MYD_Saving;
            _res.pc_loading = string.Format("{0}\r\n{1}", Res.MYD_LodingMessage, Res.IEW_WAITINGMSG);
            _res.pc_saving = Res.MYD_Saving;
            _res.pc_saved = string.Format("{0}\r\n{1}", Res.MYD_SaveComplete, Res.CMN_Result_Confirm);
            // The frame gaps are added here and subtracted again in InitializeSubFrame, so the
            // view itself starts at 772 by 600.
            StartUpWidth = 772 + BigSubFrame.WidthGap;
            StartUpHeight = 600 + BigSubFrame.HeightGap;
        }

        public override void InitializeSubFrame()
        {
            base.InitializeSubFrame();

            MyDiaryMainWindowView view = new MyDiaryMainWindowView();
            mainVM = new MyDiaryMainViewModel(this);
            view.DataContext = mainVM;

            MainSubFrame = new BigSubFrame(view, Title, null, WidgetTopIconUri);
            MainSubFrame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MyDiary;component/Images/widget_topIcon_Mydiary_dim.png"));
            MainSubFrame.SmallIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MyDiary;component/Images/widget_topIcon_Mydiary_small.png"));

            MainSubFrame.MinHeight = 550;
            MainSubFrame.MinWidth = 777;
            MainSubFrame.Width = StartUpWidth;
            MainSubFrame.Height = StartUpHeight;
            view.Width = StartUpWidth - BigSubFrame.WidthGap;
            view.Height = StartUpHeight - BigSubFrame.HeightGap;
            MainSubFrame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Reduce, true);
            MainSubFrame.PreviewClose += new FeedbackEventHandler(OnPreviewClose);
            MainSubFrame.Closed += new SubFrameCloseEventHandler(OnClosed);

            // Lets the view model ask for closing; MainSubFrame is read when the request arrives,
            // not when the handler is added.
            mainVM.CloseHanlder += (obj, args) =>
            {
                MainSubFrame.Close();
            };

            _mainWindow = view;

            if (MainSubFrame is BigSubFrame)
            {
                BigSubFrame popupDimSource = MainSubFrame as BigSubFrame;
                // The binding's source is the frame itself rather than the DataContext, so the
                // guide button's dim state follows the frame's IsDIM.
                Binding binding = new Binding("IsDIM");
                binding.Source = popupDimSource;
                view.ui_btnPopupGuide.SetBinding(btnSystemGroupStyle.IsDimProperty, binding);
            }
            
        }

        /// <summary>
        /// MyDiaryMainWindowView 인스턴스 리턴
        /// </summary>
        /// <returns></returns>
        public static MyDiaryMainWindowView GetMainView()
        {
            return _mainWindow;
        }

        private void OnPreviewClose(object sender, FeedbackEventArgs args)
        {
            // Without a view model the handler returns early and ContinueEvent keeps its existing
            // value.
            if (mainVM == null)
                return;

            // Only when the view model agrees to close is the temp folder deleted and the close
            // allowed to go on.
            if (mainVM.OnCloseWidget())
            {
                args.ContinueEvent = true;
                mainVM.DeleteTempFolder();
            }
            else
            {
                args.ContinueEvent = false;
            }
        }

        private void OnClosed(object obj, SubFrameCloseEventArgs args)
        {
            if (MainSubFrame != null)
            {
                // New delegate instances still remove the earlier subscriptions, because delegates
                // compare equal by target and method.
                MainSubFrame.PreviewClose -= new FeedbackEventHandler(OnPreviewClose);
                MainSubFrame.Closed -= new SubFrameCloseEventHandler(OnClosed);
                MainSubFrame = null;
            }

            // Clearing Main empties the static view, so MainWindow and GetMainView return null
            // until the next InitializeSubFrame.
            Main = null;
            mainVM = null;
            
        }

        
    }

    /// <summary>
    /// Widget event arguments that carry a MyDiaryListItemStyle in PeventName.
    /// </summary>
    public class MydiaryEvent : WidgetEventArgs
    {
        public MyDiaryListItemStyle PeventName { get; set; }
    }
}
