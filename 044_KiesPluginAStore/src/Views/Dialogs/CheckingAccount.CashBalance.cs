/*
 * Handles the cash-balance response for CheckingAccount by switching on resultCode. "0" shows the
 * returned balance element. The codes "100", "300", "200" and any other code clear the password
 * box and show an error message. A null document skips all of this, and only the loading animation
 * is hidden.
 */
using Kies.Plugin.AStore.Models;
namespace Kies.Plugin.AStore.Views.Dialogs
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Xml.Linq;
	using Kies.Plugin.AStore.Controllers;
	using Kies.Plugin.AStore.Controllers.Utils;
	using static Kies.Plugin.AStore.Models.CommonResource;
	using Kies.UI.Dialogs;

	/// <summary>
	/// CheckingAccount.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class CheckingAccount
	{

		private void CallbackCashBalance(int requestId, XDocument xDoc)
		{
			string resultCode = "9999";

			if (xDoc != null)
			{
				resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

				switch (resultCode)
				{
					case "0":
						string balance = AStoreXmlUtil.GetElementValue(xDoc.Root, "balance");
						this.ShowBalance(balance);
						break;

					case "100":
					case "300":
						this.ui_pwbPassword.Password = string.Empty;
						this.ShowError(StringResource.AQuavilorApps186);
						break;

					case "200":
						this.ui_pwbPassword.Password = string.Empty;
						this.ShowError(StringResource.AQuavilorApps187);
						break;

					default:
						this.ui_pwbPassword.Password = string.Empty;
						// Unlisted codes are written into the message, so a reply of "500" shows
						// that number to the user.
						this.ShowError(string.Format(StringResource.AQuavilorApps189, resultCode));
						break;
				}
			}

			// This runs whether or not a document arrived, so the spinner never stays visible
			// after the callback.
			this.ui_LoadingAniCheckingAccount.Visibility = Visibility.Collapsed;
		}
	}
}
