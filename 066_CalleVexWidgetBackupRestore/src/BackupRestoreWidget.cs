/*
 * Hosts the backup and restore window as a widget. On sub-frame setup it builds a BRMainWindow
 * from the startup message and wraps it in a fixed-size message-box frame. The frame is titled
 * with the widget title and the window's display name, and its Closed event goes to the window.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.BackupRestore
{
	public class BackupRestoreWidget : WidgetBase 
    {
		public BackupRestoreWidget()
		{
			Title = Res.BNR_MainTitle;
            Description = Res.BNR_MainDescription;
		}

		public override void InitializeSubFrame()
		{
            base.InitializeSubFrame();

            BRMainWindow mainWindow = new BRMainWindow(StartupMessage);
			var title = string.Format("{0} ({1})", Title, mainWindow._displayName); 

			MainSubFrame	= new MessageBoxFrame(mainWindow, title );
			// Equal minimum and maximum bounds pin the frame at 520 by 500.
			MainSubFrame.MinWidth = 520;
			MainSubFrame.MinHeight = 500;
			MainSubFrame.MaxWidth = 520;
			MainSubFrame.MaxHeight = 500;
			MainSubFrame.IsResizable = false;
			// The window gets its frame only after the frame exists, because the frame is built
			// around the window.
			mainWindow._mainSubFrame = MainSubFrame;

			MainSubFrame.Closed += mainWindow.OnClosed;
			MainSubFrame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Minimize, false);
		}
	}
	public enum DisplayLevel
	{
		Wait,
		Running,
		Result
	}

	public enum DateItem
	{
		Last = 1,
		Current = 2
	}
	public enum Command
	{
		Bakcup = 0,
		Restore = 1
	}
}
