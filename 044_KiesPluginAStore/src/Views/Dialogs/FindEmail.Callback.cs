/*
 * Handles the server's reply to the email lookup. It reads resultCode from the XML root and
 * branches on it. On "0" it fills a FindResultEmail list from the Id of each findEmail element and
 * shows that list in place of the input grid. On "1" it shows a failure message that the shared
 * _timer hides later. Any other code is logged and raised as a network error popup.
 */
namespace Kies.Plugin.AStore.Views.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xml.Linq;
    using Kies.Plugin.AStore.Controllers;
    using Kies.Plugin.AStore.Controllers.Commons;
    using Kies.Plugin.AStore.Controllers.Utils;
    using static Kies.Plugin.AStore.Models.CommonResource;
    using Kies.Plugin.AStore.Views.Controls;

    /// <summary>
    /// Interaction logic for FindEmail.xaml
    /// </summary>
    public partial class FindEmail
    {

        /// <summary>
        /// The callback method of getting result from findEmailList.as
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="xDoc">The XML document.</param>
        private void FindEmailCallback(int requestID, XDocument xDoc)
        {
            string responseCode = string.Empty;

            // A null root or a malformed reply throws inside this block, and the catch shows the
            // generic NetworkError popup instead of the popup with the code.
            try
            {
                //Get Result
                responseCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (responseCode)
                {
                    case "0":
                        //If result value is 0, Make FindResultEmail object and add the items in it, and then show page
                        FindResultEmail findMail = new FindResultEmail(this);
                        IEnumerable<XElement> elements = xDoc.Root.Elements("findEmail");

                        // If the reply has no findEmail elements, the result page still replaces
                        // the form, with an empty list.
                        foreach (XElement element in elements)
                        {
                            findMail.Add(AStoreXmlUtil.GetElementValue(element, "Id"));
                        }

                        this.ui_cclFindResultEmail.Content = findMail;
                        this.ui_grdFindEmail.Visibility = System.Windows.Visibility.Hidden;
                        this.ui_cclFindResultEmail.Visibility = System.Windows.Visibility.Visible;

                        // The date combo boxes are reset only on success, so after a failure the
                        // user's entries stay for correction.
                        this.ui_cbbEmailDay.SetDefaultData();
                        this.ui_cbbEmailMonth.SetDefaultData();
                        this.ui_cbbEmailYear.SetDefaultData();
                        break;
                    case "1":
                        //Find fail, Process timer
                        this._timer.Stop();

                        this.ui_grdErrorArea.Message = StringResource.CFindEmailFailure;
                        this.ui_grdErrorArea.Visibility = System.Windows.Visibility.Visible;

                        this._timer.Start();

                        break;
                    default:
                        AStoreLogger.Error(string.Format("[FindEmail] An unhandled resultCode for findEmail.as - resultCode : {0}", responseCode));
                        this._manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(responseCode), null);
                        break;
                }
            }
            catch (Exception exp)
            {
                AStoreLogger.Error("[FindEmail] An exception has occurred while process findEmailList.as callback!", exp);
                this._manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }

            // Runs after the try/catch, so every branch, including an exception, re-enables the
            // form and clears the loading state.
            this.EnableAllFields();
            this.ui_loadingControl.IsLoading = false;
        }
    }
}
