/*
 * Asks the user to confirm an update and to choose how long to postpone it. The
 * UpdateSettingPopupWindow method hosts the popup in a MessageBoxFrame and then reads Result.
 * Result stays Cancel unless a button has set it by the time PopupSubFrame returns. Result
 * combines OK or Cancel with a delay flag taken from the combo box using bitwise OR. Before
 * accepting OK, the popup checks that the update server answers an HTTP request, and it asks the
 * user whether to retry when it does not.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using System.Net;
using System.IO;
using System.Windows.Threading;
using CalleVex.UI.Events;
using CalleVex.Common.Util;
using Microsoft.Win32;
using System.Printing;
using System.Runtime.InteropServices;

namespace CalleVex.UI.Dialogs
{
	/// <summary>
	/// UpdateSettingPopup.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class UpdateSettingPopup : UserControl
	{
		public UpdateSettingPopupResult Result { get; set; }
		public SubFrame SubFrameInstance { get; set; }

		// Delay Time string value
		string[] _delayTime = new string[] {
			CalleVex.Common.Resources.Res.MST_Always,
			CalleVex.Common.Resources.Res.MST_UpdateDelay1Day,
			CalleVex.Common.Resources.Res.MST_UpdateDelay3Day,
			CalleVex.Common.Resources.Res.MST_UpdateDelay7Day,
			CalleVex.Common.Resources.Res.MST_UpdateDelay15Day,
			CalleVex.Common.Resources.Res.MST_UpdateDelayMonth
		};

		public UpdateSettingPopup(string verDescription)
		{
			InitializeComponent();

			this.ui_text_Msg.Text = CalleVex.Common.Resources.Res.MST_update_confirm;
			this.ui_cbbOption.ItemsSource = _delayTime;
			this.ui_cbbOption.SelectedIndex = 0;
			this.Result = UpdateSettingPopupResult.Cancel;

			this.ui_text_Desc.Text = verDescription;
		}


		/// <summary>
		/// OK Button
		/// </summary>
		private void ui_btn_OK_Click(object sender, RoutedEventArgs e)
		{
			// Repeats until the server answers or the user picks No. Each failed check shows the
			// Yes/No prompt; Yes retries once, and a failed retry goes round the loop to prompt
			// again.
			while (true)
			{
				if (UpdateServerConnectCheck())
				{
					this.Result = UpdateSettingPopupResult.OK | this.GetDelay();
					this.ClosePopup();
					return;
				}
				else
				{
					if (WidgetEventAgent.MessageBoxPopup(this, CalleVex.Common.Resources.Res.MST_Latest_Update_Internet_Check, MessageBoxOption.YESNO) == MessageBoxResult.Yes)
					{
						if (UpdateServerConnectCheck())
						{
							this.Result = UpdateSettingPopupResult.OK | this.GetDelay();
							this.ClosePopup();
							return;
						}
					}
					else
					{
						this.Result = UpdateSettingPopupResult.Cancel | this.GetDelay();
						this.ClosePopup();
						return;
					}
				}
			}
		}

		private bool UpdateServerConnectCheck()
		{
			try
			{
				// The region is appended directly and followed by "mode=" with no separator,
				// giving e.g. "...&region=" + Region + "mode=A".
				String basicUrl = "http://update-server.example/SoftwareServlet?version=0.0.1&region=";
				String KiesModeKRY = @"HKEY_CURRENT_USER\Software\Quavilor\Kies";

				// GetValue returns the given default when the value is missing, or null when the
				// key itself is missing. Any Mode other than "T", including null, becomes "A", and
				// a null Region adds nothing to the query.
				String Mode = (string)Registry.GetValue(KiesModeKRY, "UpdateMode", "0.0.0.0");
				String Region = (string)Registry.GetValue(KiesModeKRY, "Region", "0.0.0.0");
				if (Mode != "T")
					Mode = "A";


				string query = basicUrl + Region + "mode=" + Mode;

				// The request allows 3 seconds for the response and 3 seconds for reading. The
				// body is never read, so any response that comes back without throwing counts as
				// reachable. Only WebException is caught; other exceptions reach the caller.
				System.Net.HttpWebRequest locationInfoRequest = (HttpWebRequest)WebRequest.Create(query);
				locationInfoRequest.Timeout = 3000;
				locationInfoRequest.ReadWriteTimeout = 3000;
				locationInfoRequest.UserAgent = "QUAVILOR_KIES";
				using (HttpWebResponse locationInfoResponse = (HttpWebResponse)locationInfoRequest.GetResponse())
				{
				}
			}
			catch (WebException ex)
			{
				String message = ex.Message;
				return false;
			}
			return true;
		}

		private void ui_btn_Cencel_Click(object sender, RoutedEventArgs e)
		{
			this.Result = UpdateSettingPopupResult.Cancel | this.GetDelay();
			this.ClosePopup();
		}

		/// <summary>
		/// These values mirror the WinINet connection-state flags that InternetGetConnectedState
		/// fills in.
		/// </summary>
		[Flags]
		private enum InternetConnectionState : int
		{
			INTERNET_CONNECTION_MODEM = 0x1,
			INTERNET_CONNECTION_LAN = 0x2,
			INTERNET_CONNECTION_PROXY = 0x4,
			INTERNET_RAS_INSTALLED = 0x10,
			INTERNET_CONNECTION_OFFLINE = 0x20,
			INTERNET_CONNECTION_CONFIGURED = 0x40,
		}

		[DllImport("WININET", CharSet = CharSet.Auto)]
		private extern static bool InternetGetConnectedState(ref InternetConnectionState lpdwFlags, int dwReserved);


		/// <summary>
		/// Returns only WinINet's connected/not-connected answer; the flags it reports in state are
		/// discarded.
		/// </summary>
		public bool IsNetworkAvailable()
		{
			InternetConnectionState state = 0;
			return InternetGetConnectedState(ref state, 0);
		}

		/// <summary>
		/// Get delay time
		/// </summary>
		private UpdateSettingPopupResult GetDelay()
		{
			// Every branch below overwrites this initial Cancel value.
			UpdateSettingPopupResult result = UpdateSettingPopupResult.Cancel;

			// Maps the combo index to a delay flag. For example, index 2 gives Delay3Day, and any
			// index outside 0 to 5, such as -1 when nothing is selected, also gives Delay3Day.
			if (this.ui_cbbOption.SelectedIndex == 0)
			{
				result = UpdateSettingPopupResult.DelayNone;
			}
			else if (this.ui_cbbOption.SelectedIndex == 1)
			{
				result = UpdateSettingPopupResult.Delay1Day;
			}
			else if (this.ui_cbbOption.SelectedIndex == 2)
			{
				result = UpdateSettingPopupResult.Delay3Day;
			}
			else if (this.ui_cbbOption.SelectedIndex == 3)
			{
				result = UpdateSettingPopupResult.Delay7Day;
			}
			else if (this.ui_cbbOption.SelectedIndex == 4)
			{
				result = UpdateSettingPopupResult.Delay15Day;
			}
			else if (this.ui_cbbOption.SelectedIndex == 5)
			{
				result = UpdateSettingPopupResult.DelayMonth;
			}
			else
			{
				// Default delay 3day
				result	= UpdateSettingPopupResult.Delay3Day;
			}
			return result;
		}


		/// <summary>
		/// change the Window status to "close popup"
		/// </summary>
		private void ClosePopup()
		{
			// Walks up the visual tree to the nearest SubFrame. The popup must be hosted inside
			// one, because a null result would fail on Close.
			SubFrame popup = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
			popup.Close();
		}
	

		/// <summary>
		/// Update Setting Popup.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="verDescription">The version description.</param>
		/// <returns>The selected result and delay.</returns>
		public static UpdateSettingPopupResult UpdateSettingPopupWindow(object owner, string verDescription)
		{
			UpdateSettingPopup option = new UpdateSettingPopup(verDescription);
			MessageBoxFrame frame = new MessageBoxFrame(option, CalleVex.Common.Resources.Res.MUA_UpdateTitle);
			WidgetEventAgent.PopupSubFrame(owner, frame, true);
			// Whatever Result holds when PopupSubFrame returns is passed straight to the caller.
			return option.Result;
		}

		private void ui_cbbOption_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

		}
	}
}
