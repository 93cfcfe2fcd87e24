using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Xml.Linq;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Asks the user to agree to recommendations (Apps for Me). Agreeing turns them on at the
    /// store (enableRecommend.as); the store page starts over with the recommended list.
    /// </summary>
    public class AppsForMeUseAgreeViewModel : LayerPopupViewModelBase
    {
        private RelayCommand _agreeCommand;

        public ICommand AgreeCommand
        {
            get { return _agreeCommand ?? (_agreeCommand = new RelayCommand(param => this.OnAgree(param))); }
        }

        private void OnAgree(object param)
        {
            IsLoading = true;
            RequestJob(AStoreServiceRequest.enableRecommend, new Action<int, XDocument, object>(CallbackEnableRecommend), new AStoreRequestArgs());
        }

        private void CallbackEnableRecommend(int requestID, XDocument xDoc, object obj)
        {
            IsLoading = false;
            if (AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode") == "0")
            {
                CommonResource.StoreCommon.IsAgreeRecommend = true;
                Close("close");
                Manager.NavigateReset();
            }
            else
            {
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }
    }
}
