/*
 * Hosts one SubFrame in its own top-level window. The frame is docked into the main panel, and the
 * window takes the frame's title once loaded, follows its size, and closes when the frame raises
 * SubFrameClose. A left-button press anywhere the children leave unhandled drags the window. The
 * static MessageBoxWindowPopup helpers wrap a TypedMessagePanel in a MessageBoxFrame, show it
 * modally, and return the frame's result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;

namespace CalleVex.MainStage
{
	/// <summary>
	/// Interaction logic for SubFrameWindow.xaml
	/// </summary>

	public partial class SubFrameWindow : Window
	{
        private SubFrame _mainSubFrame = null;

        public SubFrameWindow(SubFrame subFrame)
		{
            _mainSubFrame = subFrame;

			this.InitializeComponent();

            ui_pnlMain.Children.Add(_mainSubFrame);
            DockPanel.SetDock(_mainSubFrame, Dock.Top);
            // Loaded fires only once the window is shown, so the title is copied then, not in the
            // constructor.
            _mainSubFrame.Loaded += new RoutedEventHandler(MainSubFrame_Loaded);
            _mainSubFrame.SizeChanged += new SizeChangedEventHandler(MainSubFrame_SizeChanged);

            _mainSubFrame.SubFrameClose += new SubFrameEventHandler(MainSubFrame_SubFrameClose);
		}
        
        void MainSubFrame_Loaded(object sender, RoutedEventArgs args)
        {
            Title = _mainSubFrame.Title;
        }
        
        void MainSubFrame_SubFrameClose(object sender, SubFrameEventArgs args)
        {
            this.Close();
        }

        void MainSubFrame_SizeChanged(object sender, SizeChangedEventArgs args)
        {
            // The window follows the frame's size, so the frame's content decides how big the
            // window is.
            Height = args.NewSize.Height;
            Width = args.NewSize.Width;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove needs the left button held down, which holds inside this handler.
            this.DragMove();
        }

        /// <summary>
        /// This overload takes message before title and passes them to the full overload in that
        /// overload's order, title first. The checkbox result is discarded.
        /// </summary>
        public static MessageBoxResult MessageBoxWindowPopup(TypedMessagePanel.MessageType type, string message, string title, MessageBoxOption option = MessageBoxOption.OK, bool isTopMost = false)
        {
            bool? isChecked = new Nullable<bool>(false);
            return MessageBoxWindowPopup(type, title, message, null, option, null, out isChecked, false, null, isTopMost);
        }

        public static MessageBoxResult MessageBoxWindowPopup(TypedMessagePanel.MessageType type,
                                                             string title,
                                                             string mainMessage,
                                                             string subMessage,
                                                             MessageBoxOption option,
                                                             string okButtonMessage,
                                                             out bool? refCheckBox,
                                                             bool defaultCheckValue,
                                                             string checkBoxMessage, bool isTopMost)
        {
            TypedMessagePanel panel = new TypedMessagePanel(type, mainMessage, subMessage, option, okButtonMessage, out refCheckBox, defaultCheckValue, checkBoxMessage);
            MessageBoxFrame frame = new MessageBoxFrame(panel, title);

            SubFrameWindow window = new SubFrameWindow(frame);
            // Centers on the work area using the frame's size; for example, a width of 1920 and a
            // frame 400 wide give Left = 960 - 200 = 760.
            window.Left = (SystemParameters.WorkArea.Width / 2) - (frame.Width / 2);
            window.Top = (SystemParameters.WorkArea.Height / 2) - (frame.Height / 2);
            window.Topmost = isTopMost;
            // ShowDialog blocks until the window closes, so the lines below read the user's final
            // choice.
            window.ShowDialog();

            // Replaces the value the panel constructor put into refCheckBox with the checkbox
            // state after the dialog closes.
            refCheckBox = panel.IsCheckBoxChecked;
            return frame.ReturnMessageBoxResult;
        }
    }
}
