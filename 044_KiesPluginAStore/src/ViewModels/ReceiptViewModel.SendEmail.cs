/*
 * Handles the server reply to a receipt e-mail request. A resultCode of "0" opens the e-mail-sent
 * message popup, and any other code is logged as unhandled, as is any exception thrown while
 * reading the reply. The finally block then clears _sendEmailClicked and IsLoading, so the send
 * action and the loading state are released after every reply.
 */
namespace Kies.Plugin.AStore.ViewModels
{
    using Controllers;
    using Controllers.Utils;
    using Kies.MVVM;
    using static Kies.Plugin.AStore.Models.CommonResource;
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Xml;
    using System.Xml.Linq;

    public partial class ReceiptViewModel
    {

#region Command
#endregion Command
#region Data
#region Field
#endregion Field
#region Property
#endregion Property
#endregion Data
#region Constructor
#endregion Constructor
#region Private Method

        private void CallbackReceiptSendEmailInfo(int requestID, XDocument xDoc)
        {
            string responseCode = string.Empty;
            try
            {
                responseCode = xDoc.Root.GetElementValue("resultCode");
                switch (responseCode)
                {
                    case "0":
                        Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.ReceiptEmailSend, null);
                        break;

                    default:
                        AStoreLogger.Error(string.Format("[ReceiptViewModel] An unhandled resultCode for receiptEmailSend.as - resultCode : {0}", responseCode));
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[ReceiptViewModel] An exception has occurred while parse response of receiptEmailSend.as!", ex);
            }
            finally
            {
                // This runs even when reading the reply throws, so a malformed response cannot
                // leave the send flag set.
                _sendEmailClicked = false;
                IsLoading = false;
            }
        }

        #endregion Private Method

    }
}
