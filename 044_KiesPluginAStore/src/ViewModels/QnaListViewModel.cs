/*
 * Runs the Q&A list page. It stores the request args for the base loader and exposes a menu model
 * with QnAList selected. Its one command opens an external support page whose query is built from
 * Manager's current GALSAREN.
 */
using System.Windows.Input;

using Kies.MVVM;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class QnaListViewModel : PageViewModelBase
    {
        #region Members
        private MyPageMenuControlViewModel _myPageMenuControlViewModel = null;

        private RelayCommand _onlineSupportStrCommand = null; 
        #endregion

        #region Commands
        public ICommand OnlineSupportStrCommand
        {
            get
            {
                if (_onlineSupportStrCommand == null)
                {
                    // The command is created on first read and reused afterwards.
                    _onlineSupportStrCommand = new RelayCommand(param => OnlineSupportClicked(param));
                }

                return _onlineSupportStrCommand;
            }
        } 
        #endregion

        #region Properties
        public MyPageMenuControlViewModel MyPageMenuControlViewModel
        {
            get
            {
                // A new menu view model is built on every read, so two reads give two different
                // instances.
                _myPageMenuControlViewModel = new MyPageMenuControlViewModel(PersonalizeInfo.QnAList);
                return _myPageMenuControlViewModel;
            }
        } 
        #endregion

        #region C-Tors
        public QnaListViewModel(AStoreQnaListRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            if (args != null)
            {
                // Null args leave _currentArgument as the base class set it.
                _currentArgument = args;
            }
        } 
        #endregion

        #region Callbacks
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // No extra handling is done; every loaded model goes straight to the base class.
            base.OnModelLoaded(sender, e);
        } 
        #endregion

        #region Commands
        private void OnlineSupportClicked(object param)
        {
            // Without a Manager the GALSAREN is unknown, so no link is opened.
            if (Manager != null)
            {
                string chn = string.Empty;
                // isChn is "true" only for GALSAREN "460" and "false" for every other GALSAREN. The country
                // parameter comes from the same GALSAREN through GalsarenConverter.
                if (Manager.CurrentGALSAREN == "460")
                {
                    chn = "true";
                }
                else
                {
                    chn = "false";
                }
                // GalsarenConverter produces the _common_country value, and the page then opens
                // outside the application.
                string targetUrlQuery = string.Format("http://help.content.example/csweb/auth/gosupport.do?serviceCd=apps&targetUrl=/faq/searchFaq.do&chnlCd=web&isChn={0}&_common_country={1}", chn, GalsarenConverter.GALSARENToAStoreNationCode(Manager.CurrentGALSAREN));
                AStoreUtil.LaunchWebUrl(targetUrlQuery);
            }
        } 
        #endregion
    }
}
