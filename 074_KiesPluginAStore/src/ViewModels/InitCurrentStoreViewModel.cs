/*
 * Parses the store-init server response into a ContinentList of continents and nations, and also
 * accepts a ready-made ContinentList from the model-loaded event for the footer nationality
 * request. OnModelLoad reads resultCode: "0" leads to parsing the continentList element, and any
 * other code opens an error flash frame with a StoreInit rollback. Both handlers hide the loading
 * control when they finish. ParsingContinents and ParsingNation return null when no info elements
 * exist; otherwise they return deferred LINQ queries that build new Continent and Nation objects
 * each time they are enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using System.Xml.Linq;

using Kies.MVVM;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class InitCurrentStoreViewModel
    {
        #region Field
        ICommand currentStoreItemClickCommand;
        public ContinentList continentList;
        int regionSelectedIndex;
        int nationSelectedIndex;
        public string currentNationGALSAREN;
        int count = 0;

#endregion
#region Property
#endregion
#region Constructor
        #endregion

        #region Method
        /// <summary>
        /// The requestID argument is ignored here; only the resultCode decides which branch runs.
        /// </summary>
        void OnModelLoad(int requestID, XDocument xDoc)
        {
            var resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
            if (resultCode == "0")
            {
                // This local variable shadows the continentList field, and the parsed result is
                // stored through the ContinentList property rather than the field.
                var continentList = new ContinentList();
                continentList.Continents = ParsingContinents(xDoc.Root.Element("continentList"));
                ContinentList = continentList;
            }
            else
            {
                Manager.OpenFlashFrame(FlashFrameName.ErrorCase,
                    new AStoreRollbackArgs(StringResource.AQuavilorApps298, AStoreRollbackType.StoreInit));
            }
            // Runs on both the success and the error branch, so the loading indicator is hidden
            // either way.
            IsLoadingControlVisibility = Visibility.Collapsed;
        }

        IEnumerable<Continent> ParsingContinents(XElement xEl)
        {
            // If there are no continentInfo elements, this returns null rather than an empty
            // sequence, so Continents can be null.
            if (xEl.Descendants("continentInfo").Count() == 0)
            {
                return null;
            }

            var continents = xEl.Descendants("continentInfo")
                .Select(item => new Continent
                {
                    ContinentName = AStoreXmlUtil.GetElementValue(item, "continentName"),
                    Nations = ParsingNation(item.Element("nationalList"))
                });
            return continents;
        }

        IEnumerable<Nation> ParsingNation(XElement xEl)
        {
            // Same rule as for continents: a nationalList with no nationalInfo elements gives null
            // Nations.
            if (xEl.Descendants("nationalInfo").Count() == 0)
            {
                return null;
            }

            var nations = xEl.Descendants("nationalInfo")
                .Select(item => new Nation
                {
                    NationID = AStoreXmlUtil.GetElementValue(item, "nationalId"),
                    NationName = AStoreXmlUtil.GetElementValue(item, "nationalName"),
                    NationUrl = AStoreXmlUtil.GetElementValue(item, "nationalUri")
                }
                );

            return nations;
        }
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Only footerNationality responses whose RequestID matches _requestID are handled; any
            // other event is dropped and never reaches base.OnModelLoaded.
            if (e.ServiceType == AStoreServiceRequest.footerNationality && e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is ContinentList)
                {
                    // ContinentList must be assigned before CurrentNationGALSAREN, because that setter
                    // walks it.
                    ContinentList = e.Model as ContinentList;
                    CurrentNationGALSAREN = ContinentList.CurrentNationID;
                }
                // Hidden even when the model is null or of another type, so a bad response doesn't
                // leave the spinner showing.
                IsLoadingControlVisibility = Visibility.Collapsed;
                base.OnModelLoaded(sender, e);
            }
        }
        #endregion
    }
}
