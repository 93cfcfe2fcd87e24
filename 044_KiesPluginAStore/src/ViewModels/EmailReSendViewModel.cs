/*
 * Asks a web data engine to resend an e-mail validation message for the stored address and reports
 * the outcome in a message popup. The resend command calls OnEmailResend, which sends an
 * emailValidation request with the address as its query data. The engine then hands the XML
 * response to EmailResendCallback. A result code of "0" shows an info message, and any other code
 * shows an error message carrying that code; both paths then close this popup. A parse failure
 * logs the exception and shows a network error, and that path does not call Close.
 */
using System;
using System.Xml.Linq;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
	using static Kies.Plugin.AStore.Models.CommonResource;
	public class EmailReSendViewModel : LayerPopupViewModelBase
	{
		public System.Windows.Input.ICommand EmailResendCommand
		{
			get
			{
				// The command is built on the first read and cached, so every binding gets the
				// same instance.
				if (this._emailResendCommand == null)
				{
					this._emailResendCommand = new RelayCommand(delegate(object param)
					{
						this.OnEmailResend(param);
					});
				}
				return this._emailResendCommand;
			}
		}

		public string UserEmail
		{
			get
			{
				return this._userEmail;
			}
			set
			{
				this._userEmail = value;
				base.OnPropertyChanged("UserEmail");
			}
		}

		public EmailReSendViewModel(string userEmail, AStoreManager manager)
		{
			this._manager = manager;
			this._userEmail = userEmail;
		}

		private void OnEmailResend(object param)
		{
			// Builds the query "?Id=" followed by the URL-encoded stored e-mail, as the request's extra data.
			string query = string.Format("?{0}={1}", "Id", Uri.EscapeDataString(this._userEmail ?? string.Empty));
			// EmailResendCallback receives the response; the request ID and the extra object
			// passed back are not read there.
			this._manager.WebDataEngine.Request(AStoreServiceRequest.emailValidation, new Action<int, XDocument, object>(this.EmailResendCallback), query);
		}

		private void EmailResendCallback(int requestID, XDocument xDoc, object obj)
		{
			string resultCode = string.Empty;
			try
			{
				// A null response document makes xDoc.Root throw a NullReferenceException, which
				// the catch below turns into the plain network-error popup.
				resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
				AStoreXmlUtil.GetElementValue(xDoc.Root, "resultMsg");
				// For example, "0" shows the info message, while "1234" or an empty code is logged
				// and passed as the argument of the NetworkErrorWithCode popup.
				if (resultCode != null && resultCode == "0")
				{
					base.OpenMessageLayerPopup(AStoreMessageBoxNormal.InfoMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps610), null);
					AStoreLogger.Information("[EmailValidation] Send Email has been complett successfully!");
				}
				else
				{
					AStoreLogger.Error(string.Format("[EmailValidation] An unhandled resultCode for emailValidation.as - resultCode : {0}", resultCode));
					base.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
				}
				// Runs after the result popup has been opened, for both the success and the error
				// code paths.
				base.Close(null);
			}
			catch (Exception e)
			{
				AStoreLogger.Error("[Email Validation] An exception has occurred while parse response of emailValidation.as!", e);
				base.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
			}
		}

		private RelayCommand _emailResendCommand;

		private AStoreManager _manager;

		private string _userEmail;
	}
}
