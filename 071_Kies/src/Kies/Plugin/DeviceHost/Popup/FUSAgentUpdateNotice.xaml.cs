/*
 * Popup frame that shows a localized update notice and lets the user start an external updater or
 * cancel. Both buttons set DialogResult and call Close, which raises Closed for the host. Update
 * first starts StartUpdater on its own thread, which launches the updater executable if it exists
 * under the working folder and then closes the application's main window.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.IO;
using Kies.UI.Dialogs;
using Kies.Common.Util;

namespace Kies.Plugin.DeviceHost.Popup
{
	public partial class FUSAgentUpdateNotice : UserControl, IPopupFrame, IPopupFrameTopmost
	{

		#region IPopupFrame 멤버

		public event Close Closed;
		public void Close()
		{
			try
			{
				// Raising Closed with no subscriber throws, and the empty catch lets Close run
				// even when no host is listening.
				Closed();
			}
			catch { }
		}

		public event SetTitle TitleChange;

		public void SetTitle(string title)
		{
			TitleChange(title);
		}

		public bool DialogResult { get; set; }

		public bool Topmost { get; set; }

		#endregion

		public FUSAgentUpdateNotice()
		{
			InitializeComponent();

			tbk_AgentUpdateNotice.Text = Kies.Locale.Resources.Res.FUS_MSG_AGENT_UPDATE2;
		}

		private void ui_btnUpdate_Click(object sender, RoutedEventArgs e)
		{
			// Started before Close so that the registry read, file check and process launch run
			// off the UI thread.
			Thread thread = new Thread(new ThreadStart(StartUpdater));
			thread.Start();

			DialogResult = true;
			Close();
		}

		private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}

		private void StartUpdater()
		{
			string liWorkingFolder = RegistryManager.GetValue(String.Empty, "WorkingFolder", Environment.CurrentDirectory);
			// Adds the missing separator, so C:\App becomes C:\App\ before the relative updater
			// path is appended.
			if (!liWorkingFolder.EndsWith("\\"))
			{
				liWorkingFolder += "\\";
			}

			string liUpdateFile = liWorkingFolder + "External\\FirmwareUpdate\\AgentUpdate.exe";
			if (File.Exists(liUpdateFile))
			{
				Process process = new Process();
				process.StartInfo = new ProcessStartInfo(liUpdateFile);
				process.Start();

				// StartUpdater runs on a worker thread, so closing the main window has to be
				// marshalled to the UI dispatcher.
				Application.Current.Dispatcher.Invoke(new Action(() =>
				{
					Application.Current.MainWindow.Close();
				}));
			}
		}
	}
}
