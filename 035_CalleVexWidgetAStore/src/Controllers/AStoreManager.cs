/*
 * Runs the store widget's controller: it turns view-model requests, host widget events and service
 * responses into page navigation, popups, message boxes and web service calls. The constructor
 * publishes this instance through two static references and subscribes to the static
 * WidgetEventAgent. Page changes go through the navigation engine and ShootNavigated, which raises
 * the category event and then PageNavigated. Purchases run from DoPurchase to DoGet or DoBuy. Each
 * path registers a download status item and then queues a waiting item, except that a paid buy
 * first waits for the purchaseYn response in CheckAlreadyBought and opens the payment popup.
 * Dispose must be called to release the static subscription and clear every event list.
 */
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Controllers.Engines;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;
using static CalleVex.Widget.AStore.Models.StaticModels;
using CalleVex.Widget.AStore.ViewModels;
using CalleVex.Widget.AStore.Views;
using CalleVex.Widget.AStore.Views.Controls;
using CalleVex.Widget.AStore.Views.Dialogs;
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using PageViewModelBase = CalleVex.Widget.AStore.ViewModels.PageViewModelBase;

namespace CalleVex.Widget.AStore.Controllers
{
    /// <summary>
    /// Sealed subclass of AStoreCore. It overrides the core's hooks for jobs, popups, message
    /// boxes, page refresh, store initialization and service callbacks, and it uses the core's
    /// shared state: the current store codes, the login state, the device info, the download lists
    /// and the waiting list.
    /// </summary>
    public sealed class AStoreManager : AStoreCore
    {
        #region Member Fields.
        /// <summary>
        /// Backing delegate for CategoryChanged. It is kept private so that RefreshCategoryPanel
        /// can copy it before invoking it and Dispose can strip its invocation list. ShootNavigated
        /// raises it only when PageNavigated also has subscribers.
        /// </summary>
        private event EventHandler<ChangeCategoryArgs> categoryChanged;
        /// <summary>
        /// Written only by GetStringResourceAddress when a languageInfo entry matches, and always
        /// in lower case. It stays null when nothing matches, and then GetKiesLanguageCode reports
        /// its fixed fallback instead.
        /// </summary>
        private string _kiesLanguageCode;
        /// <summary>
        /// Owner element for most popups and message boxes. It is set once by the constructor and
        /// set to null by Dispose, so MainView returns null after disposal.
        /// </summary>
        private FrameworkElement _mainView;
        /// <summary>
        /// Created in the constructor and used by every navigation method. Dispose disposes it and
        /// sets it to null, so navigation calls must not be made after Dispose.
        /// </summary>
        private AStoreNavigationEngine _navigationEngine = null;
        /// <summary>
        /// Re-entry guard for DoBuy while a purchaseYn request is in flight. DoBuy sets it only
        /// after all its checks pass, and each branch of CheckAlreadyBought clears it again.
        /// </summary>
        private bool _isPurchaseClicked;
        #endregion

        #region Public Properties/Method

        #region Events

        /// <summary>
        /// Custom accessors forward to the private delegate, so outside code can subscribe and
        /// unsubscribe but cannot raise the event or read the list.
        /// </summary>
        public event EventHandler<ChangeCategoryArgs> CategoryChanged
        {
            add { categoryChanged += value; }
            remove { categoryChanged -= value; }
        }
        #endregion

        /// <summary>
        /// Pass-through to the core's RequestService. It returns the request ID that the core hands
        /// back, and the callback later receives that ID together with the response document.
        /// </summary>
        public int RequestJob(AStoreServiceRequest requestType, Action<int, XDocument> responseXDoc, AStoreRequestArgs requestArgs)
        {
            return RequestService(requestType, responseXDoc, requestArgs);
        }

        #region Select Country

        /// <summary>
        /// Callback for the serviceNationList request started by the WidgetInit job. It needs a
        /// Root with a serviceLanguageList child. If that child is missing, or the document or its
        /// Root is null, the method shows the WaitingService box, raises WidgetClosing through
        /// CloseWidget and stops before any state changes. Otherwise it keeps the document and
        /// loads the string resource file picked by GetStringResourceAddress.
        /// </summary>
        private void WidgetInitializeProcess(int requestID, XDocument countryListXDoc)
        {
            AStoreLogger.Information("[AStoreManager] " + "WidgetInitializeProcess() is start.");

            string strRes = string.Empty;
            XElement xEl = null;
            // The catch has no exception filter, so a NullReferenceException from a null document
            // or Root takes the same path as the explicit ArgumentNullException for the missing
            // element.
            try
            {
                xEl = countryListXDoc.Root.Element("serviceLanguageList");
                if (xEl == null) throw new ArgumentNullException("serviceLanguageList");
            }
            catch
            {
                // String resources have not been loaded on this path, so the failure uses
                // WaitingService, whose text does not depend on them.
                AStoreLogger.Error("[AStoreManager] " + "serviceLanguageList 파싱에 실패하였습니다.");
                this.MessageBoxPopup(AStoreMessageBoxNormal.WaitingService);
                this.CloseWidget();
                return;
            }

            // The country list is stored only after parsing succeeds. A failed response therefore
            // leaves any earlier list in place.
            this._countryListXDoc = countryListXDoc;
            // The resource address is worked out only after the country list is stored.
            // LoadLanguageResource then gets the file name, which is either one from the list or
            // the default.
            strRes = this.GetStringResourceAddress(xEl);

            this.LoadLanguageResource(strRes);
        }

        /// <summary>
        /// Matches GetKiesLanguage, compared in lower case, against each languageInfo/language
        /// value and returns that entry's resName. The first match wins and also records the
        /// lower-cased code. Example: GetKiesLanguage "EN-GB" and an entry with language "En-Gb"
        /// and resName "r.xml" give "r.xml" and a stored code of "en-gb". With no match it returns
        /// the default file name and leaves the stored code untouched. An entry that lacks a
        /// language or resName child throws NullReferenceException to the caller.
        /// </summary>
        private string GetStringResourceAddress(XElement xEl)
        {
            string resName = "uk_strRes.xml";
            string kiesLanguage = this.GetKiesLanguage.ToLower();

            // Only the direct languageInfo children of serviceLanguageList are examined, in
            // document order, so an earlier duplicate language hides any later one.
            IEnumerable<XElement> resources = xEl.Elements("languageInfo");
            foreach (XElement language in resources)
            {
                if (language.Element("language").Value.ToLower().Equals(kiesLanguage))
                {
                    _kiesLanguageCode = language.Element("language").Value.ToLower();
                    resName = language.Element("resName").Value;
                    break;
                }
            }

            return resName;
        }
        #endregion

        /// <summary>
        /// Returns the code recorded by the last successful match, or "en-GB" while none has
        /// matched. The recorded form is always lower case, so callers can see "en-gb" after a
        /// match but "en-GB" before one.
        /// </summary>
        public string GetKiesLanguageCode
        {
            get
            {
                if (string.IsNullOrEmpty(_kiesLanguageCode))
                {
                    return "en-GB";
                }
                else
                {
                    return _kiesLanguageCode;
                }
            }
        }

        #region Navigation Methods
        /// <summary>
        /// Raised only by ShootNavigated. Whether it has any subscriber also decides whether
        /// CategoryChanged is raised at all.
        /// </summary>
        public event EventHandler<NavigatingPageArgs> PageNavigated;

        /// <summary>
        /// Reports the category of the page being shown. pageVM must not be null, because its
        /// CategoryID is read to build the arguments.
        /// </summary>
        private void RefreshCategoryPanel(PageViewModelBase pageVM)
        {
            // Copying the delegate into a local means an unsubscribe that happens between the null
            // test and the call cannot leave the invocation on a null delegate.
            EventHandler<ChangeCategoryArgs> handler = categoryChanged;
            if (handler != null)
            {
                handler(this, new ChangeCategoryArgs(pageVM.CategoryID));
            }
        }

        /// <summary>
        /// The engine chooses the home page view model. The result goes to ShootNavigated without a
        /// null test, unlike Navigate(PageName, AStoreManagedArgs).
        /// </summary>
        public void NavigateHome()
        {
            PageViewModelBase nextVM = this._navigationEngine.NavigateHome();
            this.ShootNavigated(nextVM);
        }

        /// <summary>
        /// Opens the product detail for a marketing-web product ID through the engine's
        /// marketing-detail entry point. This is used both by the marketing-web event handler and
        /// by the store-initialization path for marketing details.
        /// </summary>
        public void NavigateMarketingWebDetail(string marketingWebProductId)
        {
            PageViewModelBase nextVM = this._navigationEngine.NavigateMarketingDetailStart(marketingWebProductId);
            this.ShootNavigated(nextVM);
        }

        /// <summary>
        /// Back and forward leave the history decisions to the engine. Whatever view model it
        /// returns is published to the subscribers.
        /// </summary>
        public void NavigateBack()
        {
            PageViewModelBase nextVM = this._navigationEngine.NavigateBack();
            this.ShootNavigated(nextVM);
        }

        public void NavigateForward()
        {
            PageViewModelBase nextVM = this._navigationEngine.NavigateForward();
            this.ShootNavigated(nextVM);
        }

        /// <summary>
        /// Only refreshes the active page inside the engine. No navigation event is raised, because
        /// the page does not change.
        /// </summary>
        public override void RefreshCurrentPage()
        {
            this._navigationEngine.RefreshCurrentPage();
        }

        /// <summary>
        /// Reads the engine's active page view model directly. CheckLogOut uses the same property
        /// to decide whether to leave a member-only page.
        /// </summary>
        public override PageViewModelBase GetCurrentPageVM()
        {
            return this._navigationEngine.CurrentActivePageVM;
        }


        /// <summary>
        /// Picks the request-argument type that the target page expects. Purchase history, Q&amp;A
        /// list and voucher list each get their own list-request type, and every other page gets a
        /// plain AStoreRequestArgs. The call then goes to the two-argument overload, which does the
        /// navigating.
        /// </summary>
        public void Navigate(PageName pageViewName)
        {
            AStoreRequestArgs requestArgs = null;
            switch (pageViewName)
            {
                case PageName.PurchaseHistoryList:
                    requestArgs = new AStorePurchaseHistoryListRequestArgs();
                    break;

                case PageName.MyQnaList:
                    requestArgs = new AStoreQnaListRequestArgs();
                    break;

                case PageName.MyVoucherList:
                    requestArgs = new AStoreMyCouponListRequestArgs();
                    break;

                default:
                    requestArgs = new AStoreRequestArgs();
                    break;
            }

            this.Navigate(pageViewName, requestArgs);
        }

        /// <summary>
        /// A null result from the engine means no page change. In that case nothing is raised, and
        /// the category panel and the PageNavigated subscribers keep the current page.
        /// </summary>
        public void Navigate(PageName pageViewName, AStoreManagedArgs args)
        {            
            PageViewModelBase nextVM = this._navigationEngine.Navigate(pageViewName, args);
            if (nextVM != null)
            {
                this.ShootNavigated(nextVM);
            }
        }

        /// <summary>
        /// Public so that other code can announce a page without going through the engine. The
        /// category event comes first and PageNavigated second, so category listeners have updated
        /// before page listeners run. With no PageNavigated subscriber, neither event fires.
        /// </summary>
        public void ShootNavigated(PageViewModelBase navigatedPageVM)
        {
            EventHandler<NavigatingPageArgs> eventHandler = this.PageNavigated;
            if (eventHandler != null)
            {
                this.RefreshCategoryPanel(navigatedPageVM);
                eventHandler(this, new NavigatingPageArgs(navigatedPageVM));
            }
        }
        #endregion        

        #region WidgetHost Event
        /// <summary>
        /// Raised by CloseWidget. The host's subscriber does the actual closing. Jobs that decide
        /// to close the widget call CloseWidget, for example when the disclaimer is declined on
        /// first start.
        /// </summary>
        public event EventHandler<EventArgs> WidgetClosing;
        /// <summary>
        /// Raised by ChangeTab with the requested tab. The install jobs and the KillProcess message
        /// box switch to MyDownloads through it.
        /// </summary>
        public event EventHandler<ChangingTabArgs> TabChanging;
        /// <summary>
        /// Raised after the first page has been navigated to, by both InitializeStore and
        /// InitializeStoreForMarketingDetail.
        /// </summary>
        public event EventHandler<EventArgs> StoreInitialzed;

        #endregion

        #region Application Method (DoManagerJob)

        #region Property
        /// <summary>
        /// Default owner for the parameterless Popup and MessageBoxPopup overloads. It is null
        /// after Dispose.
        /// </summary>
        public FrameworkElement MainView { get { return _mainView; } }
        #endregion

        /// <summary>
        /// Publishes this instance through AStoreStatic.AStoreManagerRef and
        /// ManagedViewModelBase.Manager, so view models created afterwards reach it. If a second
        /// manager is constructed, it replaces both references. The subscription to the static
        /// WidgetEventAgent event keeps this object reachable until Dispose removes it.
        /// </summary>
        public AStoreManager(FrameworkElement mainView) : base()
        {
            this._mainView = mainView;

            AStoreManager manager = this;
            AStoreStatic.AStoreManagerRef = manager;
            ManagedViewModelBase.Manager = manager;

            // The engine is constructed with the argument 10. It is created before the static
            // event subscription, so a marketing-web event that arrives right after subscribing
            // finds it ready.
            this._navigationEngine = new AStoreNavigationEngine(10);
            
            // This static subscription is what Dispose removes. Until then the agent's delegate
            // list holds a reference to this manager.
            WidgetEventAgent.WidgetEventCalled += this.WidgetEventAgent_WidgetEventCalled;
            AStoreLogger.Information("AStoreManager is created.");
        }

        /// <summary>
        /// Handles only events whose Destination is the marketing-web target and ignores every
        /// other destination.
        /// </summary>
        private void WidgetEventAgent_WidgetEventCalled(object sender, CalleVex.UI.Events.WidgetEventArgs args)
        {
            if (args.Destination == WidgetEventDestination.AStoreManager_MarketingWeb)
            {
                // The as-cast yields null when the event carries a different argument type.
                AStoreMarketingWebEventArgs tempArgs = args as AStoreMarketingWebEventArgs;
                NavigateMarketingWebConnection(tempArgs);
            }
        }

        /// <summary>
        /// Brings the main window forward, then maps BootType to a booting mode. "1" or any unknown
        /// value gives store main, "2" gives product detail and remembers the product ID, and "3"
        /// gives auto sign-up. If the nation code matches the current store, it navigates at once.
        /// Otherwise it runs the StoreInit job for the converted nation code and leaves the mode
        /// and product ID set for the store-initialization hooks to use.
        /// </summary>
        private void NavigateMarketingWebConnection(AStoreMarketingWebEventArgs args)
        {
            // window topmost.
            System.Windows.Application.Current.MainWindow.Topmost = true;
            // Setting Topmost to true and then straight back to false raises the window above
            // others once, without leaving it pinned on top.
            System.Windows.Application.Current.MainWindow.Topmost = false;
            
            // The nation code is lower-cased before the comparison with GetCurrentStoreNation, so
            // the match relies on the stored nation also being lower case. For example, "XX"
            // becomes "xx".
            string tempNationCode = args.NationCode.ToLower();
            string tempBootType = args.BootType;
            string tempProductID = args.ProductID;

            // This first switch only records the boot mode. The second switch below turns the same
            // codes into navigation when no store change is needed.
            switch (tempBootType)
            {
                case "1":
                    this.CurrentAStoreBootingType = AStoreBootingType.MarketingWebStoreMain;
                    break;

                case "2":
                    this.CurrentAStoreBootingType = AStoreBootingType.MarketingWebProductDetail;
                    this.CurrentMarketingWebProductID = tempProductID;
                    break;

                case "3":
                    this.CurrentAStoreBootingType = AStoreBootingType.MarketingWebAutoSignUp;
                    break;

                default:
                    this.CurrentAStoreBootingType = AStoreBootingType.MarketingWebStoreMain;
                    break;
            }

            // Same store: navigate now. Modes "1", "3" and unknown go home, and "2" opens the
            // product detail. A different store goes through StoreInit, which can ask for
            // confirmation and may return Canceled, in which case no navigation happens.
            if (this.GetCurrentStoreNation.Equals(tempNationCode))
            {
                switch (tempBootType)
                {
                    case "1":
                        this.NavigateHome();
                        break;

                    case "2":
                        this.NavigateMarketingWebDetail(tempProductID);
                        break;

                    case "3":
                        this.NavigateHome();
                        break;

                    default:
                        this.NavigateHome();
                        break;
                }

                // Resets the boot state after an immediate navigation, so a later store
                // initialization does not replay this marketing request.
                this.CurrentAStoreBootingType = AStoreBootingType.MarketingWebStoreMain;
                this.CurrentMarketingWebProductID = string.Empty;
            }
            else
            {
                // Store Init
                this.DoManagerJob(AStoreManagerJob.StoreInit, null, new AStoreStoreNationInfoArgs(Commons.GalsarenConverter.AStoreNationCodeToGALSAREN(tempNationCode)));
            }
        }

        /// <summary>
        /// Only logs. While the static WidgetEventAgent subscription exists, the object stays
        /// reachable, so this runs only after Dispose has unhooked it and the instance is no longer
        /// referenced.
        /// </summary>
        ~AStoreManager()
        {
            AStoreLogger.Information("AStoreManager is destroyed.");
        }

        /// <summary>
        /// Runs the core's cleanup first, then drops the view, disposes the engine, leaves the
        /// static event and strips each of the five events down to no subscribers. After this,
        /// navigation and popup calls that need the engine or MainView cannot be used.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            #region NULL, Event Handler 해제
            if (this._mainView != null)
            {
                this._mainView = null;
            }

            if (this._navigationEngine != null)
            {
                this._navigationEngine.Dispose();
                this._navigationEngine = null;
            }

            // Removing the handler from the static agent is what lets the garbage collector
            // reclaim the manager, and it stops marketing-web events from reaching a disposed
            // instance.
            WidgetEventAgent.WidgetEventCalled -= this.WidgetEventAgent_WidgetEventCalled;

            if (this.PageNavigated != null)
            {
                // GetInvocationList returns an array snapshot, so removing each delegate inside
                // the loop does not disturb the iteration. Once the loop ends the event field is
                // null.
                foreach (EventHandler<NavigatingPageArgs> temp in this.PageNavigated.GetInvocationList())
                {
                    this.PageNavigated -= temp;
                }
            }

            if (WidgetClosing != null)
            {
                foreach (EventHandler<EventArgs> temp in this.WidgetClosing.GetInvocationList())
                {
                    this.WidgetClosing -= temp;
                }
            }

            if (this.TabChanging != null)
            {
                foreach (EventHandler<ChangingTabArgs> temp in this.TabChanging.GetInvocationList())
                {
                    this.TabChanging -= temp;
                }
            }

            if (this.StoreInitialzed != null)
            {
                foreach (EventHandler<EventArgs> temp in this.StoreInitialzed.GetInvocationList())
                {
                    this.StoreInitialzed -= temp;
                }
            }

            if (this.categoryChanged != null)
            {
                foreach (EventHandler<ChangeCategoryArgs> temp in this.categoryChanged.GetInvocationList())
                {
                    this.categoryChanged -= temp;
                }
            }
            #endregion

            AStoreLogger.Information("AStoreManager is disposed");
        }

        /// <summary>
        /// Only raises WidgetClosing. With no subscriber, calling it has no effect.
        /// WidgetInitializeProcess and the declined first-start disclaimer rely on the host to
        /// close the widget.
        /// </summary>
        protected override void CloseWidget()
        {
            EventHandler<EventArgs> eventHandler = this.WidgetClosing;
            if (eventHandler != null)
            {
                eventHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Only raises TabChanging with the given tab, and does nothing when no one is subscribed.
        /// </summary>
        public void ChangeTab(TabTypes tabType)
        {
            EventHandler<ChangingTabArgs> eventHandler = this.TabChanging;
            if (eventHandler != null)
            {
                eventHandler(this, new ChangingTabArgs(tabType));
            }
        }

        /// <summary>
        /// Navigates home before raising StoreInitialzed, so subscribers are notified after the
        /// first page has already been published.
        /// </summary>
        protected override void InitializeStore()
        {
            this.NavigateHome();

            EventHandler<EventArgs> eventHandler = this.StoreInitialzed;
            if (eventHandler != null)
            {
                eventHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Reads and clears the remembered product ID before navigating, so it is used exactly
        /// once. The following StoreInitialzed event is raised the same way as in InitializeStore.
        /// </summary>
        protected override void InitializeStoreForMarketingDetail()
        {
            string targetProductID = this.CurrentMarketingWebProductID;
            this.CurrentMarketingWebProductID = string.Empty;

            this.NavigateMarketingWebDetail(targetProductID);

            EventHandler<EventArgs> eventHandler = this.StoreInitialzed;
            if (eventHandler != null)
            {
                eventHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Runs the core's job handling first for every job type, then the manager-specific cases.
        /// At the end JobResult is set to OK regardless of what a case did. That includes
        /// LoadModel, whose RequestOK is overwritten, and unknown job types. The only early return
        /// is the Canceled result from StoreInit.
        /// </summary>
        public override AStoreJobResultArgs DoManagerJob(AStoreManagerJob jobType, ManagedViewModelBase callerVM, AStoreManagedArgs args)
        {
            AStoreLogger.Information("[AStoreManager] " + string.Format("Start {0} job.", jobType.ToString()));

            // The core's result object is the one returned unless LoadModel replaces it, so any
            // fields the core sets survive the other cases.
            AStoreJobResultArgs resultArgs = base.DoManagerJob(jobType, callerVM, args);

            AStoreRequestArgs requestArgs = null;
            AStoreSimpleArgs simpleArgs = null;
            switch (jobType)
            {
                case AStoreManagerJob.NavigateProfileModify:
                    {
                        // The profile edit page opens only when the user answers OK to the
                        // confirmation box. Any other answer ends the job with nothing opened.
                        MessageBoxResult result = MessageBoxPopup(AStoreMessageBoxNormal.ConfirmModifyProfile);
                        if (result == MessageBoxResult.OK)
                        {
                            // Dispatcher.CurrentDispatcher.BeginInvoke queues the navigation on
                            // the calling thread's dispatcher, so it runs after this job has
                            // returned rather than inside the message box call.
                            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                            {
                                this.Navigate(PageName.ProfileModify, args);
                            }), null);
                        }                        
                    }
                    break;

                case AStoreManagerJob.NeedCheckDisclaimer:
                    // The disclaimer popup opens only while the current store has not been agreed
                    // to. Its answer comes back later as the CheckDisclaimer job.
                    if (!this.IsCurrentStoreCheckedDisclaimer)
                    {
                        this.Popup(PopupName.Disclaimer);
                    }

                    break;

                case AStoreManagerJob.CheckDisclaimer:
                    // Yes, No
                    simpleArgs = args as AStoreSimpleArgs;
                    // Arguments that are not AStoreSimpleArgs are ignored. The true and false
                    // branches then agree to the disclaimer, close the widget, or go back to the
                    // previous store.
                    if (simpleArgs != null)
                    {
                        if (simpleArgs.SimpleBooleanValue == true)
                        {
                            // Yes
                            this.AgreeStoreDisclaimer();
                        }
                        else
                        {
                            // No
                            if (string.IsNullOrEmpty(this.PreviousGALSAREN))
                            {
                                // 첫 구동때에 해당 스토어에 NO를 선택한 경우, 위젯 닫음.
                                this.CloseWidget();
                            }
                            else
                            {
                                // 스토어 전환시에 해당 스토어에 NO를 선택한 경우, 이전에 쓰던 스토어로 돌아감.
                                this.StoreBackProcess();
                            }
                        }
                    }
                    break;

                // The country list arrives later through the callback. This job returns OK as soon
                // as the request has been started, before WidgetInitializeProcess runs.
                case AStoreManagerJob.WidgetInit:                
                    this.LoadServiceCountryList(AStoreServiceRequest.serviceNationList, (requestID, param) =>
                    {
                        if (this != null)
                        {
                            this.WidgetInitializeProcess(requestID, param);
                        }
                    });
                    break;

                // Switching stores goes through these steps: the same store returns Canceled; a
                // logged-in user must confirm the switch, and any answer other than OK returns
                // Canceled; then the cached password, phone selection and dialog index are reset;
                // and finally StoreInitalizeProcess starts the new store. Arguments of another
                // type do nothing and report OK.
                case AStoreManagerJob.StoreInit:
                    {
                        AStoreStoreNationInfoArgs storeNationInfoArgs = args as AStoreStoreNationInfoArgs;

                        if (storeNationInfoArgs != null)
                        {
                            #region Alert for MNC Change
                            // Comparing with the current store code means a request for the
                            // already active store never prompts, signs out or resets anything.
                            string sameAlert = storeNationInfoArgs.StoreGALSAREN;
                            if (sameAlert.Equals(this.CurrentGALSAREN))
                            {
                                return new AStoreJobResultArgs(AStoreJobResult.Canceled);
                            }

                            string currentGALSAREN_Country = Commons.GalsarenConverter.GALSARENToCountryName(this.CurrentGALSAREN);
                            string newGALSAREN_Country = Commons.GalsarenConverter.GALSARENToCountryName(sameAlert);

                            // Only a logged-in user is asked to confirm. A logged-out user
                            // switches without any prompt.
                            if (this.CurrentUserLoginState == AStoreUserLoginState.Login)
                            {
                                AStoreNextNationArgs changeNationArgs = new AStoreNextNationArgs(newGALSAREN_Country);

                                // alert
                                MessageBoxResult result = this.MessageBoxPopup(AStoreMessageBoxEx.ChangeStore, changeNationArgs);

                                // Only OK goes on. Cancel, a closed box or the None result from an
                                // unshown box all stop the switch before any cached data is reset.
                                if (result != MessageBoxResult.OK)
                                {
                                    return new AStoreJobResultArgs(AStoreJobResult.Canceled);
                                }

                                this.DoManagerJob(AStoreManagerJob.SignOut, null, null);
                            }
                            #endregion

                            #region Reset user caching data
                            // This reset happens only after every cancel check has passed, so a
                            // cancelled switch keeps the user's current selections.
                            this.UserPassword = string.Empty;
                            this.UpdateSelectPhoneVM(new SelectedPhoneChangedArgs(string.Empty, string.Empty, string.Empty, string.Empty, SelectedPhoneStatus.NoneOrAll, false));
                            SelectPhoneDialog.initSelectedIndex();
                            // Comment: 위의 3개 코드에서 this.CurrentDeviceInfo = null; 를 설정했다가 버그가 발생한 적이 있음.
                            // 버그 내용: 스토어에 비로그인 상태로 들어가서 특정 기종을 설정하고 
                            //      기종설정안함에 해당하는 스토어로 옮긴 후, 로그인을 한다.
                            //      새로운 스토어의 앱을 다운받을 때 Kies가 죽는 현상이 있음.
                            #endregion

                            this.StoreInitalizeProcess(storeNationInfoArgs);
                        }
                    }
                    break;

                #region Page VM Event

                // View models request their data through this job. RequestModelService picks the
                // service from the caller's type, and its result object replaces the core's.
                case AStoreManagerJob.LoadModel:
                    requestArgs = args as AStoreRequestArgs;
                    if (requestArgs != null)
                    {
                        // The IDs in the returned object let the caller match responses to
                        // requests, but JobResult is overwritten to OK below.
                        resultArgs = this.RequestModelService(callerVM, requestArgs);
                    }
                    break;

    #endregion

                // The logout request is routed to this class's own callback, so CheckLogOut can
                // move off member-only pages after logout. Only AStoreRequestArgs arguments start
                // the request.
                case AStoreManagerJob.SignOut:
                    requestArgs = args as AStoreRequestArgs;
                    if (requestArgs != null)
                    {
                        this.RequestService(AStoreServiceRequest.logOut, this.GetServiceCallBackFunction(AStoreServiceRequest.logOut), requestArgs);
                    }
                    break;

                // The arguments are passed on without a type check. Popup returns without showing
                // anything when they are not AStoreSignUpPopupArgs.
                case AStoreManagerJob.SignUpSuccess:
                    {
                        AStoreSignUpPopupArgs popupArgs = args as AStoreSignUpPopupArgs;
                        this.Popup(PopupName.SignUpSuccess, this.MainView, true, popupArgs);
                    }
                    break;

                // A purchase goes ahead only with AStorePurchaseArgs, whose product DoPurchase
                // then sends down the free or paid path.
                case AStoreManagerJob.PurchaseApp:
                    {
                        AStorePurchaseArgs purchaseArgs = args as AStorePurchaseArgs;
                        if (purchaseArgs != null)
                        {
                            this.DoPurchase(purchaseArgs.PurchaseProduct);
                        }
                    }
                    break;

                case AStoreManagerJob.ReDownloadApp:
                    {
                        AStorePurchaseArgs purchaseArgs = args as AStorePurchaseArgs;
                        PurchaseProduct product = purchaseArgs.PurchaseProduct as PurchaseProduct;
                        if (purchaseArgs != null)
                        {
                            // The side expander is switched to the download status view before the
                            // re-download item is created.
                            StaticModels.StaticModel.OpenSideExpander = OpenSideExpander.DownloadStatus;
                            this.DoReDownload(product);
                        }
                    }
                    break;

                // Phone-selection events that do not carry SelectedPhoneChangedArgs are ignored.
                case AStoreManagerJob.PhoneSelected:
                    AStoreObjectArgs objectArgs = args as AStoreObjectArgs;
                    if (objectArgs != null)
                    {
                        if (objectArgs.DeliveryObject is SelectedPhoneChangedArgs)
                        {
                            SelectedPhoneChangedArgs phoneArgs = (objectArgs.DeliveryObject as SelectedPhoneChangedArgs);
                            // Selecting the device that is already selected is ignored, so the
                            // phone-selection view model is not updated again for the same device.
                            if (!phoneArgs.deviceId.Equals(this.CurrentSelectedDeviceID))
                            {
                                this.UpdateSelectPhoneVM(phoneArgs);
                            }
                        }
                    }
                    break;

                case AStoreManagerJob.PropertyMyDownApp:
                    this.Popup(PopupName.MyDownProperties, this.MainView, true, args);
                    break;

                // The tab switches to MyDownloads before the install progress popup opens. If the
                // arguments are not AStoreProgressPopupArgs, only the tab changes.
                case AStoreManagerJob.OneClickInstallWM:
                    {                        
                        this.ChangeTab(TabTypes.MyDownloads);
                        this.Popup(PopupName.ProgressPopup, this.MainView, true, args);
                    }
                    break;

                // Works like the one-click install job, but the web-download progress popup also
                // needs CurrentDeviceInfo. Without device info, only the tab changes.
                case AStoreManagerJob.WebDownloadWM:
                    {
                        this.ChangeTab(TabTypes.MyDownloads);
                        this.Popup(PopupName.ProgressPopupForWebDownload, this.MainView, true, args);
                    }
                    break;

                case AStoreManagerJob.MemberProfile:
                    this.Navigate(PageName.MyProfile);
                    break;

                // The callback comes from the arguments, so the profile update response goes
                // straight to the caller and not through GetServiceCallBackFunction.
                case AStoreManagerJob.UpdateProfile:
                    MemberProfileModifyArgs profileArgs = args as MemberProfileModifyArgs;
                    if (profileArgs != null)
                    {
                        this.RequestService(AStoreServiceRequest.updateProfile, profileArgs.Callback, profileArgs);

                    }
                    break;

                // The receipt e-mail request also uses the callback carried in its arguments.
                case AStoreManagerJob.SendEMail:
                    AStoreReceiptRequestArgs receiptArgs = args as AStoreReceiptRequestArgs;
                    this.RequestService(AStoreServiceRequest.receiptEmailSend, receiptArgs.Callback, receiptArgs);
                    break;

                default:
                    break;
            }
            // Setting the result here, after the switch, means callers see OK for every job except
            // a cancelled StoreInit.
            resultArgs.JobResult = AStoreJobResult.OK;
            return resultArgs;
        }

        /// <summary>
        /// Overload for callers that want the raw response. It skips the core's job handling,
        /// forwards the caller's callback to each service request, and always reports RequestOK,
        /// meaning "dispatched or nothing to do", even when the argument cast fails and no request
        /// is sent.
        /// </summary>
        public AStoreJobResultArgs DoManagerJob(AStoreManagerJob jobType, ManagedViewModelBase callerVM, AStoreManagedArgs args, Action<int, XDocument> callback)
        {
            // Common Job
            AStoreJobResultArgs resultArgs = new AStoreJobResultArgs();

            switch (jobType)
            {
                //## 다운로드 센터의 Easy Buy 설정 초기화 요청 ##
                case AStoreManagerJob.DeleteEasyBuySetting:
                    // The reset request needs no parameters, so a fresh AStoreRequestArgs is built
                    // and the incoming args are ignored.
                    this.RequestService(AStoreServiceRequest.resetEasyBuySetting, callback,
                                        new AStoreRequestArgs());
                    break;

        #region UnivTab's case

                case AStoreManagerJob.ChangePassword:
                        MyProfileChangePasswordRequestArgs profileArgs = args as MyProfileChangePasswordRequestArgs;    
                        this.RequestService(AStoreServiceRequest.changePassword, callback, profileArgs);
                    break;

                case AStoreManagerJob.CreateIssue:
                        AStoreCreateIssueReqeustArgs createIssueArgs = args as AStoreCreateIssueReqeustArgs;
                        this.RequestService(AStoreServiceRequest.createIssue, callback, createIssueArgs);
                    break;

        #endregion

        #region Detail Tab's case

                // The detail-tab jobs turn the general AStoreDetailTabRequestArgs into a request
                // type that holds only the fields its service needs. Description, screenshots and
                // product events all use the product-ID-only type against different services.
                case AStoreManagerJob.ProductDesc:
                    AStoreDetailTabRequestArgs descriptionTabArgs = args as AStoreDetailTabRequestArgs;
                    if (descriptionTabArgs != null)
                    {
                        AStoreDetailDescriptionRequestArgs descriptionTabRequestArgs =
                            new AStoreDetailDescriptionRequestArgs(descriptionTabArgs.ProductId);
                        this.RequestService(AStoreServiceRequest.description, callback,
                                                            descriptionTabRequestArgs);
                    }
                    break;

                case AStoreManagerJob.ProductScreenShot:
                    AStoreDetailTabRequestArgs screenShotTabArgs = args as AStoreDetailTabRequestArgs;
                    if (screenShotTabArgs != null)
                    {
                        AStoreDetailDescriptionRequestArgs screenShotTabRequestArgs =
                            new AStoreDetailDescriptionRequestArgs(screenShotTabArgs.ProductId);
                        this.RequestService(AStoreServiceRequest.screenShot, callback,
                                                            screenShotTabRequestArgs);
                    }
                    break;

                // The comment list adds paging: PageNo and PerPage come from the tab arguments
                // alongside the product ID.
                case AStoreManagerJob.ProductCommentList:
                    AStoreDetailTabRequestArgs commentListTabArgs = args as AStoreDetailTabRequestArgs;
                    if (commentListTabArgs != null)
                    {
                        AStoreDetailCommentListRequestArgs commentListTabRequestArgs =
                            new AStoreDetailCommentListRequestArgs(commentListTabArgs.ProductId,
                                                                   commentListTabArgs.PageNo,
                                                                   commentListTabArgs.PerPage);
                        this.RequestService(AStoreServiceRequest.productCommentList, callback,
                                                            commentListTabRequestArgs);
                    }
                    break;

                // A new comment is keyed by product ID, while modify and delete are keyed by
                // comment ID. Modify carries the new text and delete carries only the ID.
                case AStoreManagerJob.SubmitComment:
                    AStoreDetailTabRequestArgs submitCommentTabArgs = args as AStoreDetailTabRequestArgs;
                    if (submitCommentTabArgs != null)
                    {
                        AStoreDetailSubmitCommentRequestArgs submitCommentTabRequestArgs =
                            new AStoreDetailSubmitCommentRequestArgs(submitCommentTabArgs.ProductId,
                                                                     submitCommentTabArgs.Comment);
                        this.RequestService(AStoreServiceRequest.createProductComment, callback,
                                                            submitCommentTabRequestArgs);
                    }
                    break;

                case AStoreManagerJob.ModifyComment:
                    AStoreDetailTabRequestArgs modifyCommentTabArgs = args as AStoreDetailTabRequestArgs;
                    if (modifyCommentTabArgs != null)
                    {
                        AStoreDetailModifyCommentRequestArgs modifyCommentTabRequestArgs =
                            new AStoreDetailModifyCommentRequestArgs(modifyCommentTabArgs.CommentId,
                                                                     modifyCommentTabArgs.Comment);
                        this.RequestService(AStoreServiceRequest.updateProductComment, callback,
                                                            modifyCommentTabRequestArgs);
                    }
                    break;

                case AStoreManagerJob.DeleteComment:
                    AStoreDetailTabRequestArgs deleteCommentTabArgs = args as AStoreDetailTabRequestArgs;
                    if (deleteCommentTabArgs != null)
                    {
                        AStoreDetailDeleteCommentRequestArgs deleteCommentTabRequestArgs =
                            new AStoreDetailDeleteCommentRequestArgs(deleteCommentTabArgs.CommentId);
                        this.RequestService(AStoreServiceRequest.deleteProductComment, callback,
                                                            deleteCommentTabRequestArgs);
                    }
                    break;

                // The rating request pairs the product ID with the user's MyRate value from the
                // tab arguments.
                case AStoreManagerJob.SubmitMyRate:
                    AStoreDetailTabRequestArgs ratingTabArgs = args as AStoreDetailTabRequestArgs;
                    if (ratingTabArgs != null)
                    {
                        AStoreDetailRatingRequestArgs ratingTabRequestArgs =
                            new AStoreDetailRatingRequestArgs(ratingTabArgs.ProductId, ratingTabArgs.MyRate);
                        this.RequestService(AStoreServiceRequest.ratingRegister, callback,
                                                            ratingTabRequestArgs);
                    }
                    break;

                case AStoreManagerJob.ProductEvent:
                    AStoreDetailTabRequestArgs productEventTabArgs = args as AStoreDetailTabRequestArgs;
                    if (productEventTabArgs != null)
                    {
                        AStoreDetailDescriptionRequestArgs productEventTabRequestArgs =
                            new AStoreDetailDescriptionRequestArgs(productEventTabArgs.ProductId);
                        this.RequestService(AStoreServiceRequest.productEvent, callback,
                                                            productEventTabRequestArgs);
                    }
                    break;

                // Sends one myQnaDelete request for each ID in the list, all with the same
                // callback. The caller therefore gets one response per ID, and an empty list sends
                // nothing but still reports RequestOK.
                case AStoreManagerJob.DeleteQna:
                    AStoreMyQnaDeleteRequestArgs qnaRequestArgs =
                        args as AStoreMyQnaDeleteRequestArgs;

                    foreach (string idxQna in qnaRequestArgs.QnaIdList)
                    {
                        AStoreMyQnaDeleteItemRequestArgs deleteQnaArgs =
                            new AStoreMyQnaDeleteItemRequestArgs(idxQna);

                        this.RequestService(AStoreServiceRequest.myQnaDelete, callback, deleteQnaArgs);
                    }
                    break;

                // The receipt-info request is sent only when the arguments really are
                // AStoreReceiptRequestArgs.
                case AStoreManagerJob.ReceiptInfo:
                    AStoreReceiptRequestArgs receiptArgs = args as AStoreReceiptRequestArgs;
                    if (receiptArgs != null)
                    {
                        this.RequestService(AStoreServiceRequest.receiptInfo, callback, receiptArgs);
                    }
                    break;

        #endregion

                default:
                    break;
            }

            // RequestOK here only means the request was handed to the service layer. The results
            // arrive later through the callback.
            resultArgs.JobResult = AStoreJobResult.RequestOK;
            return resultArgs;
        }

        /// <summary>
        /// Accepts only paid purchase-completion arguments. It keeps them as the pending purchase,
        /// finds the existing download item by the arguments' item key, and queues a PaidMode
        /// waiting item, which ShootWaitingItem then processes.
        /// </summary>
        public void DoPaidPurchaseJob(AStorePurchaseCompleteRequestArgs args)
        {
            AStorePaidPurchaseCompleteRequestArgs paidPurchaseCompleteRequestArgs = args as AStorePaidPurchaseCompleteRequestArgs;

            if (paidPurchaseCompleteRequestArgs != null)
            {
                // The pending argument is stored before the waiting item is queued, so the
                // completion flow can read it once ShootWaitingItem starts.
                this.__pendingPurchaseJobArg = paidPurchaseCompleteRequestArgs;
                DownloadStatusItem donwloadStatusItem = DownloadManager.DownloadStatusViewModel.GetItemFromKey(paidPurchaseCompleteRequestArgs.GetItemKey);
                AStoreWaitingItem waitingItem = new AStoreWaitingItem(paidPurchaseCompleteRequestArgs, WaitingItemMode.PaidMode, donwloadStatusItem);
                this._downWaitingList2.Add(waitingItem);
                this.ShootWaitingItem();
            }
        }

        /// <summary>
        /// Routes a purchase request. If a device is selected and its group differs from the
        /// product's AvailableDevice, the IncompatibleApp box ends the request. Free products go to
        /// DoGet without any login check. For paid products, a logged-out user gets the sign-in
        /// popup with a Purchase follow-up, and a logged-in user goes to DoBuy.
        /// </summary>
        private void DoPurchase(Product product)
        {
            if (CurrentDeviceInfo != null && !CurrentDeviceInfo.DeviceGroup.Equals(product.AvailableDevice))
            {
                this.MessageBoxPopup(AStoreMessageBoxNormal.IncompatibleApp);
                return;
            }

            // Free products skip the login check and the purchaseYn round trip entirely.
            if (product.IsFreeProduct())
            {
                this.DoGet(product);
            }
            else
            {
                // The sign-in popup carries the purchase as its next job, so the same product can
                // be bought after a successful sign-in without the user starting over.
                if (CurrentUserLoginState == AStoreUserLoginState.Logout)
                {
                    this.Popup(PopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.Purchase, new AStorePurchaseArgs(product)));
                    return;
                }

                this.DoBuy(product);
            }
        }

        /// <summary>
        /// Free download path. After CheckPrevPurchaseActionWM allows it, a Ready download item is
        /// created and registered, the free completion request is sent through the
        /// PurchaseCompleteApp job, and a FreeMode waiting item holding the same item is queued and
        /// processed.
        /// </summary>
        private void DoGet(Product product)
        {
            // A refusal from CheckPrevPurchaseActionWM stops the path before any download item
            // exists, so nothing needs undoing.
            if (!this.CheckPrevPurchaseActionWM())
            {
                return;
            }

            // The item is registered with DownloadManager before the completion arguments are
            // built, because those arguments carry its key.
            DownloadStatusItem donwloadStatusItem = this.GetDownloadStatusItemFromProduct(product);
            DownloadManager.Add(donwloadStatusItem);

            string tempCNAP = this.CurrentDeviceInfo == null ? String.Empty : string.Empty;
            string tempDplatCode = this.CurrentDeviceInfo == null ? String.Empty : string.Empty;

            AStoreFreePurchaseCompleteRequestArgs freeRequestArgs =
                                                                   new AStoreFreePurchaseCompleteRequestArgs(
                                                                                                                 product.ProductID,
                                                                                                                 product.CategoryID,
                                                                                                                 product.FreeYN,
                                                                                                                 donwloadStatusItem.
                                                                                                                     Key,
                                                                                                                 this.
                                                                                                                     CurrentGALSAREN,
                                                                                                                 tempCNAP,
                                                                                                                 tempDplatCode);
            freeRequestArgs.WishItemId = product.WishListItemID;
            // PurchaseCompleteApp has no case in this class, so this call relies on the core's job
            // handling, and its result is ignored.
            this.DoManagerJob(AStoreManagerJob.PurchaseCompleteApp, null, freeRequestArgs);

            // The waiting item pairs the request with the same download item, which lets the
            // waiting-list processing update that row.
            AStoreWaitingItem waitingItem = new AStoreWaitingItem(freeRequestArgs, WaitingItemMode.FreeMode, donwloadStatusItem);
            this._downWaitingList2.Add(waitingItem);
            this.ShootWaitingItem();
        }

        /// <summary>
        /// Re-download path for an earlier order. It builds a download item carrying the order ID,
        /// the update flag, an optional IMEI with its install date, and the current user. An update
        /// reuses the date from a matching My Downloads row and replaces any status row with the
        /// same key. The request is then queued as a ReDownMode waiting item.
        /// </summary>
        private void DoReDownload(PurchaseProduct product)
        {
            bool exist = false;

            if (!this.CheckPrevPurchaseActionWM())
            {
                return;
            }

            DownloadStatusItem donwloadStatusItem = this.GetDownloadStatusItemFromProduct(product);
            donwloadStatusItem.OrderID = product.OrderID;            
            // Boolean.Parse accepts only "true" or "false", in any case and with surrounding
            // whitespace. Any other UpdateYN text, such as "Y", throws FormatException.
            donwloadStatusItem.UpdateYn = Boolean.Parse(product.UpdateYN);
            donwloadStatusItem.IsReDownload = true;

            // When an IMEI is present, the dashes are stripped from OrderDate to form InstallDate;
            // for example "ab-cd" becomes "abcd".
            if (!String.IsNullOrEmpty(product.Imei))
            {
                donwloadStatusItem.Imei = product.Imei;
                donwloadStatusItem.InstallDate = product.OrderDate.Replace("-", "");
            }
            
            donwloadStatusItem.UserID = this.CurrentUserID;

            // An update looks for the existing My Downloads row with the same product and order.
            // If one is found, its download date is reused. If none is found, the item is
            // downgraded to a normal download.
            if (donwloadStatusItem.UpdateYn)
            {
                foreach (DownloadStatusItem item in DownloadManager.MyDownloadsViewModel.DisplayMyDownloadItems)
                {
                    if (item.ProductId.Equals(donwloadStatusItem.ProductId) && item.OrderID.Equals(donwloadStatusItem.OrderID))
                    {
                        exist = true;
                        donwloadStatusItem.DownloadDate = item.DownloadDate;
                        break;
                    }
                }

                // The key is recomputed after DownloadDate may have been replaced, so the
                // duplicate search below and the request use the final key.
                donwloadStatusItem.SetUniqueKey();

                // At most one status row with the same key is removed before the new item goes in,
                // so the list does not show two rows for one download.
                foreach (DownloadStatusItem item in DownloadManager.DownloadStatusViewModel.DownloadStatusItems)
                {
                    if (item.Key.Equals(donwloadStatusItem.Key))
                    {
                        DownloadManager.DownloadStatusViewModel.RemoveDownloadItem(item.Key);
                        break;
                    }
                }

                // A found update is added straight to the status view model. The downgraded item
                // goes through DownloadManager.Add, like a fresh download.
                if (exist)
                {
                    DownloadManager.DownloadStatusViewModel.AddItem(donwloadStatusItem);
                }
                else
                {
                    donwloadStatusItem.UpdateYn = false;
                    DownloadManager.Add(donwloadStatusItem);
                }                
            }            
            else
            {
                DownloadManager.Add(donwloadStatusItem);
            }

            string tempCNAP = this.CurrentDeviceInfo == null ? String.Empty : string.Empty;
            string tempDplatCode = this.CurrentDeviceInfo == null ? String.Empty : string.Empty;

            // The completion request identifies the shop, the product, the selected device, the
            // order and the user, and carries the download item's key so the response can be
            // matched to the row.
            AStoreReDownloadCompleteRequestArgs requestArgs =
                                        new AStoreReDownloadCompleteRequestArgs(
                                                        product.ShopID, donwloadStatusItem.ProductId, this.CurrentSelectedDeviceID, donwloadStatusItem.OrderID, this.CurrentUserID,
                                                        donwloadStatusItem.Key, this.CurrentGALSAREN, tempCNAP, tempDplatCode);

            // ReDownMode tells the waiting-list processing which kind of request this is. The item
            // is queued and processed at once.
            AStoreWaitingItem waitingItem = new AStoreWaitingItem(requestArgs, WaitingItemMode.ReDownMode, donwloadStatusItem);
            this._downWaitingList2.Add(waitingItem);
            this.ShootWaitingItem();
        }

        /// <summary>
        /// Paid purchase path. The checks run in this order: the re-entry flag,
        /// CheckPrevPurchaseActionWM, then the device warning. Only when all pass is the flag set,
        /// the Ready item registered and a purchaseYn request sent, whose answer arrives in
        /// CheckAlreadyBought.
        /// </summary>
        private void DoBuy(Product product)
        {
            // While an earlier purchaseYn request is pending, a second click returns without
            // creating another item or request.
            if (this._isPurchaseClicked == true)
            {
                return;
            }

            if (!this.CheckPrevPurchaseActionWM())
            {
                return;
            }

            if (!this.AlertForPurchase(product))
            {
                return;
            }

            // The flag is set only after the checks, so an earlier return never leaves the guard
            // stuck on.
            this._isPurchaseClicked = true;

            // The download row appears immediately in the Ready state, before the server has
            // answered.
            DownloadStatusItem donwloadStatusItem = this.GetDownloadStatusItemFromProduct(product);
            DownloadManager.Add(donwloadStatusItem);

            // WishList에서 왔을 경우 구매 성공 후 삭제를 위해서 WishListItemID를 가지고 온다.
            if (!String.IsNullOrEmpty(product.WishListItemID))
            {
                _buyWishItemId = product.WishListItemID;
            }

            AStorePurchaseRequestArgs requestArgs = new AStorePurchaseRequestArgs(product.ProductID);
            // The request ID returned by RequestService is stored on the item as its hash code,
            // and CheckAlreadyBought finds the row again through the hashCode value in the
            // response.
            int requestID = this.RequestService(AStoreServiceRequest.purchaseYn, this.CheckAlreadyBought, requestArgs);
            DownloadManager.DownloadStatusViewModel.InsertHashCodeToDownloadItem(donwloadStatusItem.Key, requestID);
        }

        /// <summary>
        /// Handles the purchaseYn response. A response whose root is hashCode or commonError is
        /// treated as an error. Otherwise it locates the item through hashCode, asks for
        /// confirmation if buyYn is "true", and opens the payment popup with buyUri and the item's
        /// key. Every branch clears the purchase guard.
        /// </summary>
        private void CheckAlreadyBought(int requestID, XDocument xDoc)
        {
            int hashCode = 0;
            DownloadStatusItem downloadItem = null;

            // Error responses carry the hash code in two shapes: as the root's own value for a
            // hashCode root, or as a hashCode child of a commonError root. Both lead to the same
            // cleanup.
            if (xDoc.Root.Name.LocalName.Equals("hashCode") || 
                xDoc.Root.Name.LocalName.Equals("commonError"))
            {
                if (xDoc.Root.Name.LocalName.Equals("hashCode"))
                { 
                    hashCode = Int32.Parse(xDoc.Root.Value);
                }
                else if (xDoc.Root.Name.LocalName.Equals("commonError"))
                { 
                    hashCode = Int32.Parse(xDoc.Root.Element("hashCode").Value);
                }
                
                downloadItem = DownloadManager.DownloadStatusViewModel.GetItemFromHashCode(hashCode);
                DownloadManager.RemoveDownloadItem(downloadItem.Key);
                // Resource가 없는 상황에서 Bind 처리가 안되어서 이상하게 보이는 현상을 막기 위해 강제 할당.
                DownloadManager.UpdateErrorMessage(downloadItem.Key, CommonResource.StringResource.CNetworkErrorDesc);

                AStoreLogger.CriticalError("[AStoreManager] Response of purchaseYn.as is invalid!");

                this.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);

                this.ShootWaitingItem();
                this._buyWishItemId = string.Empty;
                this._isPurchaseClicked = false;
                return;
            }

            // A normal response has hashCode, buyYn and buyUri children under its root.
            // Int32.Parse throws FormatException if the hash code is not numeric.
            hashCode = Int32.Parse(xDoc.Root.Element("hashCode").Value);
            downloadItem = DownloadManager.DownloadStatusViewModel.GetItemFromHashCode(hashCode);

            // If the app was already bought, the user must answer OK to go on. Any other answer
            // drops the download row.
            if (xDoc.Root.Element("buyYn").Value == "true")
            {
                MessageBoxResult result = this.MessageBoxPopup(AStoreMessageBoxNormal.AlreadyBought);

                if (result != MessageBoxResult.OK)
                {
                    DownloadManager.RemoveDownloadItem(downloadItem.Key);
                    this.ShootWaitingItem();
                    this._buyWishItemId = string.Empty;
                    this._isPurchaseClicked = false;
                    return;
                }
            }

            // The guard is cleared before the payment popup opens, so it covers only the
            // purchaseYn round trip and not the payment dialog.
            this._isPurchaseClicked = false;
            this.Popup(PopupName.PurchaseNPayment, MainView, true, 
                new AStorePurchaseNPaymentArgs(xDoc.Root.Element("buyUri").Value, downloadItem.Key));
        }

        /// <summary>
        /// Returns false only when the user declines the warning. The warning appears only for a
        /// paid product while the phone status is NoneOrAll and the product's device group differs
        /// from the selected group. In every other case it returns true without showing anything.
        /// </summary>
        private bool AlertForPurchase(Product product)
        {
            // Free products never get this warning, so DoGet can call other code without going
            // through it.
            if ((!product.IsFreeProduct()) && (this.CurrentSelectPhoneStatus == SelectedPhoneStatus.NoneOrAll) &&
                !product.AvailableDevice.Equals(this.CurrentSelectedDeviceGrpID))
            {
                // Device Group ID를 이름으로 변경.
                string availableDeviceName = this.GetAvailableDeviceName(product.AvailableDevice);

                // An empty lookup result falls back to the raw group ID, so the message always
                // names something.
                if (String.IsNullOrEmpty(availableDeviceName))
                {
                    availableDeviceName = product.AvailableDevice;
                }

                // The Alert_AvailableDevice branch of the three-argument overload returns the real
                // button result, which decides the purchase here.
                MessageBoxResult result = this.MessageBoxPopup(MessageBoxPopupName.Alert_AvailableDevice, 
                                                                    this.MainView, availableDeviceName);

                if (result != MessageBoxResult.OK)
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// The short Popup overloads fill in defaults: owner is MainView, modal is true, and args
        /// is null. They all end in the four-argument overload.
        /// </summary>
        public override void Popup(PopupName popupName)
        {
            Popup(popupName, MainView);
        }

        public override void Popup(PopupName popupName, AStoreManagedArgs args)
        {
            Popup(popupName, MainView, true, args);
        }

        /// <summary>
        /// Callers that pass their own owner get a modal popup without arguments.
        /// </summary>
        public void Popup(PopupName popupName, FrameworkElement owner)
        {
            Popup(popupName, owner, true);
        }

        public void Popup(PopupName popupName, FrameworkElement owner, bool isModal)
        {
            Popup(popupName, owner, isModal, null);
        }

        /// <summary>
        /// Builds the dialog for a popup name and wraps it in a MessageBoxFrame with a localized
        /// title. The frame is stored back on the dialog, or on the view model for EligibleItems,
        /// and the host shows it through WidgetEventAgent.PopupSubFrame. Cases that need a specific
        /// argument type return without showing anything when the cast fails. NoRegisteredPhone and
        /// unknown names also show nothing.
        /// </summary>
        public void Popup(PopupName popupName, FrameworkElement owner, bool isModal, AStoreManagedArgs args)
        {
            SubFrame _frame = null;
            switch (popupName)
            {
                #region Main

                case PopupName.Disclaimer:
                    {
                        Views.Dialogs.TermsNConditions termsNConditions = new Views.Dialogs.TermsNConditions(this);
                        // Chained assignment: the new frame becomes both the dialog's KiesSubFrame
                        // and the frame that is shown.
                        _frame = termsNConditions.KiesSubFrame =
                            new MessageBoxFrame(termsNConditions, CommonResource.StringResource.CDisclaimerTitle);
                    }
                    break;

                case PopupName.CurrentStore:
                    CurrentStoreControlListView currentStoreControlListView = new CurrentStoreControlListView(new CurrentStoreViewModel());
                    _frame = currentStoreControlListView.KiesSubFrame = new MessageBoxFrame(currentStoreControlListView, CommonResource.StringResource.SettingCurrentStoreStr);
                    break;

                case PopupName.SelectPhone:
                {
                    SelectPhoneDialog selectPhoneDialog = new SelectPhoneDialog(this);
                    // The select-phone frame is also kept in _selectPhoneDialogSubFrame, so it can
                    // still be reached after this method returns.
                    this._selectPhoneDialogSubFrame = _frame = selectPhoneDialog.KiesSubFrame = new MessageBoxFrame(selectPhoneDialog, CommonResource.StringResource.CSelectYourPhone);
                }
                break;

                #endregion

                #region Main - My Store - Sign In/Sign Up
                // When args are present, for example the purchase follow-up from DoPurchase, they
                // go to the SignIn dialog so it can carry on with that job after a successful
                // sign-in.
                case PopupName.SignIn:
                    SignIn signInParam = null;

                    if (args != null)
                    {
                        signInParam = new SignIn(this, args);
                    }
                    else
                    {
                        signInParam = new SignIn(this);
                    }

                    _frame = signInParam.KiesSubFrame = new MessageBoxFrame(signInParam, CommonResource.StringResource.SignInStr);
                    break;

                case PopupName.SignUp:
                    SignUp signUpParam = new SignUp(this);
                    _frame = signUpParam.KiesSubFrame = new MessageBoxFrame(signUpParam, CommonResource.StringResource.SignUpStr);
                    break;

                // This dialog receives the owner element itself as well as the manager.
                case PopupName.SignInMobileDotCom:
                    QuavilorSignIn quaviLorSignInParam = new QuavilorSignIn(this, owner);
                    _frame = quaviLorSignInParam.KiesSubFrame = new MessageBoxFrame(quaviLorSignInParam, CommonResource.StringResource.SignInStr);
                    break;

                case PopupName.SignInOtherChannelMember:
                    AStoreOtherChannelArgs channelArgs = args as AStoreOtherChannelArgs;
                    if (channelArgs == null)
                    {
                        return;
                    }

                    SellerMemberSignUp infoChannelParam = new SellerMemberSignUp(this, channelArgs);
                    _frame = infoChannelParam.KiesSubFrame = new MessageBoxFrame(infoChannelParam, CommonResource.StringResource.CAdditionalInfo);
                    break;

                case PopupName.SignInODCMember:
                    AStoreOtherChannelArgs sellerChannelArgs = args as AStoreOtherChannelArgs;
                    if (sellerChannelArgs == null)
                    {
                        return;
                    }

                    SellerMemberSignUp infoSellerChannelParam = new SellerMemberSignUp(this, sellerChannelArgs);
                    _frame = infoSellerChannelParam.KiesSubFrame = new MessageBoxFrame(infoSellerChannelParam, CommonResource.StringResource.CAdditionalInfo);
                    break;

                #endregion

                #region MyStore - My Apps & My Games - Uninstall, Properties
                // Two argument shapes are supported. AStoreUrlArgs opens the page at Url, together
                // with the profile view model. AStoreCreditCardSettingProcessArgs opens the PGUri
                // page with the item key and the success and cancel callbacks. If neither type
                // matches, no frame is built. new Uri throws UriFormatException for a malformed or
                // relative address.
                case PopupName.CardSetting:
                    {
                        AStoreUrlArgs urlArgs = args as AStoreUrlArgs;

                        if (urlArgs != null)
                        {
                            AStorePopupBrowsing cardSettingParam = new AStorePopupBrowsing();
                            _frame = cardSettingParam.KiesSubFrame = new MessageBoxFrame(cardSettingParam, CommonResource.StringResource.CreditCardSettingStr);
                            cardSettingParam.MemberProfileVM = urlArgs.MemberProfileVM;
                            cardSettingParam.UriSource = new Uri(urlArgs.Url);
                        }

                        AStoreCreditCardSettingProcessArgs processArgs = args as AStoreCreditCardSettingProcessArgs;

                        if (processArgs == null)
                        {
                            break;
                        }

                        AStorePopupBrowsing cardSettingInProcessParam = new AStorePopupBrowsing(processArgs.ItemKey, processArgs.SuccessCallback, processArgs.CancelCallback);
                        _frame = cardSettingInProcessParam.KiesSubFrame = new MessageBoxFrame(cardSettingInProcessParam, CommonResource.StringResource.CreditCardSettingStr);
                        cardSettingInProcessParam.UriSource = new Uri(processArgs.PGUri);
                    }
                    break;
                #endregion

                #region 구매후 팝업 창
                case PopupName.SignUpSuccess:
                    AStoreSignUpPopupArgs signUpPopupArgs = args as AStoreSignUpPopupArgs;

                    if (signUpPopupArgs == null)
                    {
                        return;
                    }

                    SignUpSuccess signUpSuccessParam = new SignUpSuccess(this, signUpPopupArgs);
                    _frame = signUpSuccessParam.KiesSubFrame = new MessageBoxFrame(signUpSuccessParam, CommonResource.StringResource.SignUpStr);
                    break;
                #endregion

                #region 기타 팝업
                case PopupName.FindInfo:
                    FindInfo findParam = new FindInfo(this);
                    _frame = findParam.KiesSubFrame = new MessageBoxFrame(findParam, CommonResource.StringResource.CFindEmailPW);
                    break;

                case PopupName.ChangePassword:
                    AStoreChangePasswordArgs changePWArgs = args as AStoreChangePasswordArgs;

                    if (changePWArgs == null)
                    {
                        return;
                    }

                    ChangePassword changePasswordParam = new ChangePassword(this, changePWArgs);
                    _frame = changePasswordParam.KiesSubFrame = new MessageBoxFrame(changePasswordParam, CommonResource.StringResource.ChangePasswdStr);
                    break;

                // The payment dialog needs the buyUri and item key that CheckAlreadyBought packs
                // into AStorePurchaseNPaymentArgs.
                case PopupName.PurchaseNPayment:
                    AStorePurchaseNPaymentArgs purchaseArgs = args as AStorePurchaseNPaymentArgs;

                    if (purchaseArgs == null)
                    {
                        return;
                    }

                    var completePurchase = new PurchaseNPayment(this, purchaseArgs);
                    _frame = completePurchase.KiesSubFrame = new MessageBoxFrame(completePurchase, CommonResource.StringResource.CPurchaseNPayment);
                    break;

                // Install progress uses the device engine, while the web-download case below uses
                // the side-loading engine. Both use the same ProgressPopup type.
                case PopupName.ProgressPopup:
                    AStoreProgressPopupArgs progressPopupArgs = args as AStoreProgressPopupArgs;

                    if (progressPopupArgs == null)
                    {
                        return;
                    }

                    var progress = new ProgressPopup(this, progressPopupArgs, this._deviceEngine);
                    _frame = progress.KiesSubFrame = new MessageBoxFrame(progress, CommonResource.StringResource.InstallingStr);
                    break;

                case PopupName.ProgressPopupForWebDownload:
                    AStoreWebDownloadProgressPopupArgs webDownloadProgressArgs = args as AStoreWebDownloadProgressPopupArgs;


                    // A web download also needs device info. Without it the popup is skipped, even
                    // though the tab may already have switched to MyDownloads.
                    if (webDownloadProgressArgs == null || CurrentDeviceInfo == null)
                    {
                        return;
                    }

                    var webDownloadProgress = new ProgressPopup(this, webDownloadProgressArgs, this._sideLoadingEngine);
                    _frame = webDownloadProgress.KiesSubFrame = new MessageBoxFrame(webDownloadProgress, CommonResource.StringResource.CDownloading);
                    break;

                case PopupName.MyDownProperties:
                    AStoreMyDownPropArgs myDownPropArgs = args as AStoreMyDownPropArgs;

                    if (myDownPropArgs == null)
                    {
                        return;
                    }

                    PropertiesWindow properties = new PropertiesWindow(this, myDownPropArgs);
                    _frame = properties.KiesSubFrame = new MessageBoxFrame(properties, CommonResource.StringResource.PropertyStr);
                    break;

                case PopupName.MyDownDeleteApps:
                    AStoreMyDownDeleteArgs myDownDelArgs = args as AStoreMyDownDeleteArgs;

                    if (myDownDelArgs == null)
                    {
                        return;
                    }

                    RemoveAppsProgressPopup removeApps = new RemoveAppsProgressPopup(this, myDownDelArgs);
                    _frame = removeApps.KiesSubFrame = new MessageBoxFrame(removeApps, CommonResource.StringResource.CDelAppsTitle);
                    break;

                case PopupName.Receipt:
                    var receiptPopup = new Receipt(this, args);
                    _frame = receiptPopup.KiesSubFrame = new MessageBoxFrame(receiptPopup, CommonResource.StringResource.ReceiptHeader);
                    break;


                // Here the view is a plain control with a DataContext, so the frame is stored on
                // the view model's PopupSubFrame rather than on the view. The view model gets its
                // coupon request as soon as it is constructed.
                case PopupName.EligibleItems:
                    ViewEligibleItemsArgs eligibleItemsArgs = args as ViewEligibleItemsArgs;

                    if (eligibleItemsArgs == null)
                    {
                        return;
                    }
                    ViewEligibleItemsViewModel viewEligibleItemsViewModelParam = new ViewEligibleItemsViewModel(new AStoreEligibleCouponListRequestArgs(eligibleItemsArgs.CouponID));
                    ViewEligibleItems viewEligibleItemsParam = new ViewEligibleItems();
                    viewEligibleItemsParam.DataContext = viewEligibleItemsViewModelParam;
                    _frame = viewEligibleItemsViewModelParam.PopupSubFrame = new MessageBoxFrame(viewEligibleItemsParam, CommonResource.StringResource.AQuavilorApps133);
                    break;

                case PopupName.DeviceSelection:
                    AStoreDeviceSelectionArgs deviceSelectionArgs = args as AStoreDeviceSelectionArgs;

                    SelectDefaultPhone deviceSelectionParam = new SelectDefaultPhone(this, deviceSelectionArgs);
                    _frame = deviceSelectionParam.KiesSubFrame = new MessageBoxFrame(deviceSelectionParam, CommonResource.StringResource.SelectPhoneStr);
                    break;

                case PopupName.CheckingAccount:
                    var dialog = new Views.Dialogs.CheckingAccount(this, args);
                    _frame = dialog.KiesSubFrame = new MessageBoxFrame(dialog, CommonResource.StringResource.AQuavilorApps181);
                    break;

                case PopupName.PrePaidCardSetting:
                    var popup = new Views.Dialogs.PrePaidCardSetting(this, args);
                    _frame = popup.KiesSubFrame = new MessageBoxFrame(popup, CommonResource.StringResource.AQuavilorApps198);
                    break;
                #endregion

                // This name is accepted but builds no frame, so nothing is shown.
                case PopupName.NoRegisteredPhone:
                    break;

                default:
                    _frame = null;
                    break;
            }

            // Only a built frame is passed to the host. Every early return and frameless case
            // above ends with nothing shown.
            if (_frame != null)
            {
                WidgetEventAgent.PopupSubFrame(owner, _frame, isModal);
            }            
        }

        /// <summary>
        /// Picks the message text for the three-argument overload: the network error description
        /// for Error_Network, and an empty string for every other name.
        /// </summary>
        public MessageBoxResult MessageBoxPopup(MessageBoxPopupName popupName, FrameworkElement owner)
        {
            MessageBoxResult result = MessageBoxResult.None;

            switch (popupName)
            {
                case MessageBoxPopupName.Error_Network:
                    {
                        MessageBoxPopup(popupName, owner, CommonResource.StringResource.CNetworkErrorDesc);
                    }
                    break;

                default:
                    {
                        MessageBoxPopup(popupName, owner, string.Empty);
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Uses MainView as the owner for the parameterless-owner overload, which is the one most
        /// jobs call.
        /// </summary>
        public override MessageBoxResult MessageBoxPopup(AStoreMessageBoxNormal popupName)
        {
            return this.MessageBoxPopup(popupName, this.MainView);
        }

        /// <summary>
        /// Overload where the caller supplies the text. Only four names are handled; any other name
        /// shows nothing and returns MessageBoxResult.None.
        /// </summary>
        public override MessageBoxResult MessageBoxPopup(AStoreMessageBoxNormal popupName, string Message)
        {
            MessageBoxResult result = MessageBoxResult.None;

            switch (popupName)
            {
                case AStoreMessageBoxNormal.NetworkError:
                    result = WidgetEventAgent.MessageBoxPopup(this.MainView, TypedMessagePanel.MessageType.Error, Message, CommonResource.StringResource.CNetworkError);
                    break;

                case AStoreMessageBoxNormal.DeleteMyDownMultipleApp:
                    // The caller's text goes first, followed by a line break and a fixed resource
                    // line. For example, "AppA, AppB" becomes "AppA, AppB\r\n" plus that resource
                    // text. Only this case offers Cancel/OK.
                    result = WidgetEventAgent.MessageBoxPopup(this.MainView, TypedMessagePanel.MessageType.Error, string.Format("{0}\r\n" + CommonResource.StringResource.AQuavilorApps140, Message), CommonResource.StringResource.CDelAppsTitle, MessageBoxOption.CancelOkCancel);
                    break;

                case AStoreMessageBoxNormal.ErrorMessage:
                    result = WidgetEventAgent.MessageBoxPopup(this.MainView, TypedMessagePanel.MessageType.Error, Message, CommonResource.StringResource.ErrorStr);
                    break;

                case AStoreMessageBoxNormal.InstallError:
                    result = WidgetEventAgent.MessageBoxPopup(this.MainView, TypedMessagePanel.MessageType.Error, Message, CommonResource.StringResource.CInstallError);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Maps each message name to an icon type, resource text, title and button set, and returns
        /// the user's choice. Callers compare the result with OK, so names not listed here return
        /// None, which those callers treat as declined.
        /// </summary>
        public override MessageBoxResult MessageBoxPopup(AStoreMessageBoxNormal popupName, FrameworkElement owner)
        {
            MessageBoxResult result = MessageBoxResult.None;

            switch (popupName)
            {
                case AStoreMessageBoxNormal.NormalError:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.CNomalError, CommonResource.StringResource.ErrorStr);
                    break;

                case AStoreMessageBoxNormal.NetworkError:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.CNetworkErrorDesc, CommonResource.StringResource.CNetworkError);
                    break;

                case AStoreMessageBoxNormal.NotServiceStore:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.ErrorOkCancel, CommonResource.StringResource.AppStoreStr,
                                                              CommonResource.StringResource.AQuavilorApps117,
                                                              MessageBoxOption.CancelOkCancel,
                                                              CommonResource.StringResource.AQuavilorApps118);
                    break;

                // The live-update warning is three resource strings joined with no separator,
                // shown with OK and Cancel.
                case AStoreMessageBoxNormal.ConflictVersion:
                    {
                        string message = string.Format("{0}{1}{2}", CommonResource.StringResource.CLiveUpdateDesc1,
                                                       CommonResource.StringResource.CLiveUpdateDesc2,
                                                       CommonResource.StringResource.CLiveUpdateDesc3);
                        result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.ErrorOkCancel,
                                                                  message, CommonResource.StringResource.Cwarning,
                                                                  MessageBoxOption.OkCancel);
                    }
                    break;

                case AStoreMessageBoxNormal.DeleteMyDownApp:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error,
                                                    CommonResource.StringResource.DeletePhone,
                                                    CommonResource.StringResource.CDelAppsTitle,
                                                    MessageBoxOption.CancelOkCancel);
                    break;

                // The tab switches to MyDownloads before the warning appears, so the installation
                // in progress is visible behind the box.
                case AStoreMessageBoxNormal.KillProcess:
                    {   
                        this.ChangeTab(TabTypes.MyDownloads);                        
                        result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.CPhoneIsInInstallationProcess,
                        CommonResource.StringResource.Cwarning, MessageBoxOption.OkCancel);
                    }
                    break;

                case AStoreMessageBoxNormal.DisconnectError:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.AQuavilorApps125, CommonResource.StringResource.CInstallError);
                    break;
                
                case AStoreMessageBoxNormal.ExceedMaxAppCountError:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.AQuavilorApps128, CommonResource.StringResource.CInstallError);
                    break;
                
                case AStoreMessageBoxNormal.InstallingOtherAppError:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.AQuavilorApps129, CommonResource.StringResource.CInstallError);
                    break;
                
                case AStoreMessageBoxNormal.InsufficientMemoryError:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.AQuavilorApps127, CommonResource.StringResource.CInstallError);
                    break;
                
                case AStoreMessageBoxNormal.LicenseFileError:         
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.AQuavilorApps137, CommonResource.StringResource.CInstallError);
                    break;
                
                case AStoreMessageBoxNormal.UserCancelError:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.AQuavilorApps126, CommonResource.StringResource.CInstallError);
                    break;
                
                case AStoreMessageBoxNormal.UnsablePackageError:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.AQuavilorApps135, CommonResource.StringResource.CInstallError);
                    break;

                case AStoreMessageBoxNormal.AirPlaneModeError:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.AQuavilorApps158, CommonResource.StringResource.Cwarning);
                    break;

                case AStoreMessageBoxNormal.PasswordChanged:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Info, CommonResource.StringResource.PasswordChanged, CommonResource.StringResource.ChangePasswdStr);
                    break;

                case AStoreMessageBoxNormal.IncompatibleApp:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.InCompatibleMsg, CommonResource.StringResource.Cwarning);
                    break;

                case AStoreMessageBoxNormal.NotSupportedApp:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.CNotSupportConnDevice, CommonResource.StringResource.Cwarning);
                    break;

                case AStoreMessageBoxNormal.DeviceNotConnected:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Warning, CommonResource.StringResource.CConnectPhoneToInstall, CommonResource.StringResource.ErrorStr);
                    break;

                case AStoreMessageBoxNormal.NotSupportedDevice:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.CNoSupportPhone, CommonResource.StringResource.Cwarning);
                    break;

                case AStoreMessageBoxNormal.InvalidConnection:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Warning, CommonResource.StringResource.AQuavilorApps157, CommonResource.StringResource.ErrorStr);
                    break;

                case AStoreMessageBoxNormal.InvalidNameField:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.CCannotUseSpecialChars, CommonResource.StringResource.Cwarning);
                    break;

                case AStoreMessageBoxNormal.AllFieldsRequired:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.CAllFieldMullFill, CommonResource.StringResource.Cwarning);
                    break;

                case AStoreMessageBoxNormal.ConfirmModifyProfile:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Info, CommonResource.StringResource.CModifyProfileConfirmMsg, CommonResource.StringResource.CConfirm, 
                                                              MessageBoxOption.OkCancel);
                    break;

                case AStoreMessageBoxNormal.InvalidPassword:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Warning, 
                                                                CommonResource.StringResource.InvalidPassword, 
                                                                CommonResource.StringResource.ErrorStr); 
                    break;

                case AStoreMessageBoxNormal.ReceiptEmailSend:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.ErrorOkCancel, 
                                                                CommonResource.StringResource.CReceiptSentEmail, string.Empty);
                    break;

                case AStoreMessageBoxNormal.RegisterSuccess:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.ErrorOkCancel, 
                                                                CommonResource.StringResource.CSuccessfullyRegistered, string.Empty);
                    break;

                case AStoreMessageBoxNormal.AlreadyInWishlist:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, 
                                                                CommonResource.StringResource.AQuavilorApps054, CommonResource.StringResource.Cwarning);
                    break;

                case AStoreMessageBoxNormal.InstallError:                            
                        result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Warning,                                                              
                                                                CommonResource.StringResource.FailedToInstall, CommonResource.StringResource.ErrorStr);
                    break;

                case AStoreMessageBoxNormal.DownloadExpiredError:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Warning,
                                                                CommonResource.StringResource.DownLoadExpiredMsg, CommonResource.StringResource.AQuavilorApps036);
                    break;

                case AStoreMessageBoxNormal.ConfirmSubmitComment:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Info,
                                                                CommonResource.StringResource.CInsertComment, CommonResource.StringResource.CConfirm,
                                                                MessageBoxOption.OkCancel);
                    break;

                case AStoreMessageBoxNormal.ConfirmDeleteComment:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Info,
                                                                CommonResource.StringResource.CDeleteCommentConfirm, CommonResource.StringResource.CConfirm,
                                                                MessageBoxOption.OkCancel);
                    break;

                case AStoreMessageBoxNormal.ConfirmModifyComment:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Info,
                                                                CommonResource.StringResource.CModifyComment, CommonResource.StringResource.CConfirm,
                                                                MessageBoxOption.OkCancel);
                    break;

                case AStoreMessageBoxNormal.ProhibitComment:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error,
                                                                CommonResource.StringResource.AQuavilorApps053, CommonResource.StringResource.ErrorStr);
                    break;

                case AStoreMessageBoxNormal.SpecialCharComment:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error,
                                                                CommonResource.StringResource.CSpecialCharError, CommonResource.StringResource.ErrorStr);
                    break;

                case AStoreMessageBoxNormal.NotSupportedProduct:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.ErrorOkCancel,
                                                                CommonResource.StringResource.AQuavilorApps154, CommonResource.StringResource.CConfirm, 
                                                                MessageBoxOption.CancelOkCancel);
                    break;

                case AStoreMessageBoxNormal.InsufficientDiskSpace:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.ErrorOkCancel,
                                                                CommonResource.StringResource.AQuavilorApps164, CommonResource.StringResource.ErrorStr);
                    break;

                case AStoreMessageBoxNormal.WaitingService:
                    {
                        string msg = "Service will be available soon.";

                        // GALSAREN 460 or 466 selects the Chinese text. Any other GALSAREN, or an empty one,
                        // keeps the English message. The text is hardcoded because string
                        // resources may not be loaded yet when service is unavailable.
                        if (!string.IsNullOrEmpty(CurrentGALSAREN))
                        {
                            if (CurrentGALSAREN.Equals("460") || CurrentGALSAREN.Equals("466"))
                            {
                                msg = "服务即将开放";
                            }
                        }
                        // The title comes from Res.CMN_Warning rather than from
                        // CommonResource.StringResource, which matches the hardcoded message body.
                        result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error,
                                                                    msg, Res.CMN_Warning);
                    }
                    break;

                case AStoreMessageBoxNormal.SessionDisconnect:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error,
                                                                CommonResource.StringResource.AQuavilorApps102, CommonResource.StringResource.Cwarning);
                    break;

                case AStoreMessageBoxNormal.CreditCardCannotUsed:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error,
                                                                CommonResource.StringResource.EasyBuyCannotUsedCard, CommonResource.StringResource.ErrorStr);
                    break;

                case AStoreMessageBoxNormal.AlreadyBought:
                        result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.ErrorOkCancel, 
                                                                    CommonResource.StringResource.AQuavilorApps057, CommonResource.StringResource.CConfirm, 
                                                                    MessageBoxOption.OkCancel);
                    break;
                
                case AStoreMessageBoxNormal.OverMaxJobCount:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error,
                                                                CommonResource.StringResource.AQuavilorApps163, CommonResource.StringResource.Cwarning);
                    break;

                case AStoreMessageBoxNormal.ReceiptPrintError:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error,
                                                                CommonResource.StringResource.AQuavilorApps116, string.Empty);
                    break;

                case AStoreMessageBoxNormal.ConfirmDeleteEasyBuy:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error,
                                                                CommonResource.StringResource.AQuavilorApps190, CommonResource.StringResource.Cwarning,
                                                                MessageBoxOption.OkCancel);
                    break;

            }
            return result;
        }

        /// <summary>
        /// Message boxes that insert nation names. The placeholders are filled with string.Replace
        /// rather than string.Format, so braces in the names cannot cause a format error, and a
        /// text without a placeholder is shown unchanged. Example: "Switch to {0}?" with
        /// NextNationName "Z" becomes "Switch to Z?".
        /// </summary>
        public override MessageBoxResult MessageBoxPopup(AStoreMessageBoxEx popupName,
            AStoreMessageBoxArgs args)
        {
            MessageBoxResult result = MessageBoxResult.None;

            string currentMsg = string.Empty;

            switch (popupName)
            {
                case AStoreMessageBoxEx.ConflictAcount:
                    AStoreCurrentAndNextNationArgs nationArgs = args as AStoreCurrentAndNextNationArgs;

                    if (nationArgs != null)
                    {
                        currentMsg = CommonResource.StringResource.CStoreInformationDescription;
                        // Both placeholders are replaced one after the other. A current nation
                        // name that itself contains "{1}" would also be replaced in the second
                        // step.
                        currentMsg = currentMsg.Replace("{0}", nationArgs.CurrentNationName);
                        currentMsg = currentMsg.Replace("{1}", nationArgs.NextNationName);

                        result = WidgetEventAgent.MessageBoxPopup(this.MainView, TypedMessagePanel.MessageType.Error, currentMsg,
                            CommonResource.StringResource.CStoreInfo);
                    }
                    break;

                case AStoreMessageBoxEx.ChangeStore:
                    AStoreNextNationArgs nextNationArgs = args as AStoreNextNationArgs;

                    if (nextNationArgs != null)
                    {                    
                        currentMsg = CommonResource.StringResource.CChangeCountryMsg;
                        // StoreInit uses this ChangeStore box, and only an OK from it lets the
                        // store switch continue.
                        currentMsg = currentMsg.Replace("{0}", nextNationArgs.NextNationName);

                        result = WidgetEventAgent.MessageBoxPopup(this.MainView, TypedMessagePanel.MessageType.Error, currentMsg,
                                                                    CommonResource.StringResource.CStoreInfo);
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Box for a caller-supplied message. Error_Network and Error_Msg show the text as a
        /// warning, with the network-error title or no title. Alert_AvailableDevice inserts the
        /// text into a resource template with String.Format and offers OK and Cancel. Other names
        /// return None.
        /// </summary>
        public MessageBoxResult MessageBoxPopup(MessageBoxPopupName popupName, FrameworkElement owner, string msg)
        {
            MessageBoxResult result = MessageBoxResult.None;
            switch (popupName)
            {
                case MessageBoxPopupName.Error_Network:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Warning, msg,
                                                              CommonResource.StringResource.CNetworkError);
                    break;

                case MessageBoxPopupName.Error_Msg:
                    result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Warning, msg,
                                                              string.Empty);
                    break;

                // String.Format puts msg in place of {0} in the template; AlertForPurchase passes
                // the device name or group ID here.
                case MessageBoxPopupName.Alert_AvailableDevice:
                    result = WidgetEventAgent.MessageBoxPopup(owner,
                                        String.Format(CommonResource.StringResource.AQuavilorApps013, msg), MessageBoxOption.OkCancel);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Connect-your-phone box with a checkbox. The host reports the checkbox through the out
        /// parameter.
        /// </summary>
        public MessageBoxResult MessageBoxPopup(MessageBoxPopupName popupName, FrameworkElement owner, out bool? refCheckBox)
        {
            MessageBoxResult result = MessageBoxResult.None;

            // The out value starts as false, so callers get a defined value even for names that
            // show nothing.
            refCheckBox = false;
            
            switch (popupName)
            {                
                case MessageBoxPopupName.Alert_ConnectYourPhone:
                     result = WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Info,
                        CommonResource.StringResource.AQuavilorApps130, CommonResource.StringResource.AQuavilorApps134, CommonResource.StringResource.AQuavilorApps026,
                        MessageBoxOption.CancelOkCancel, CommonResource.StringResource.OkStr,
                        out refCheckBox, false, CommonResource.StringResource.AQuavilorApps014);
                    break;
            }
            return result;
        }
        #endregion

        #region Widget Host에게 요청하는 메서드

        /// <summary>
        /// 다운로드 도중 사용자가 Kies종료 요청 시 처리.
        /// </summary>
        public void DoSideloadingCancel()
        {
            // Hands the cancellation to the device engine, which runs the side-loading work on the
            // phone.
            this._deviceEngine.SideloadingCancel();
        }

        /// <summary>
        /// 다운로드 취소 요청시 처리.
        /// </summary>
        public void DoDownloadCancel(string key)
        {
            // Cancels a single download by its status-item key through the side-loading engine.
            this._sideLoadingEngine.DownloadCancel(key);
        }

        /// <summary>
        /// These counts read the core's install and download lists directly, at the moment of the
        /// call.
        /// </summary>
        public int GetInstallListCount()
        {
            return this._installList.Count;
        }

        public int GetDownloadListCount()
        {
            return _downloadList.Count;
        }


        /// <summary>
        /// Removes the first install item whose key matches and leaves any later duplicates. An
        /// unknown key leaves the list unchanged.
        /// </summary>
        public void RemoveInstallItem(string key)
        {
            // The break right after Remove matters: continuing a foreach after changing the list
            // would throw InvalidOperationException on the next step.
            foreach (DownloadStatusItem item in this._installList)
            {
                if (item.Key.Equals(key))
                {
                    if (this._installList.Contains(item))
                    {
                        this._installList.Remove(item);
                    }
                    break;
                }
            }
        }

        #endregion

        #region Service

        #region Request Service

        /// <summary>
        /// Picks the service from the caller view model's type by checking an ordered chain of type
        /// tests, then sends it to the web server or, for My Downloads, to the local store.
        /// is-checks also match subclasses, so a derived view model takes the first branch that
        /// fits. Some callers also get a second request whose ID goes to SubRequestID. An unmatched
        /// caller sends nothing and still gets RequestOK.
        /// </summary>
        private AStoreJobResultArgs RequestModelService(ManagedViewModelBase callerVM, AStoreRequestArgs args)
        {
            AStoreJobResultArgs resultArgs = new AStoreJobResultArgs();

            // ERROR marks "no service chosen". The request is only sent when a branch has replaced
            // it.
            AStoreServiceRequest serviceType = AStoreServiceRequest.ERROR; // Initial state.
            AStoreDataRepository dataRepositoryType = AStoreDataRepository.WebServer; // Default Value.

            // Order matters in this chain. Moving a base type above its subclass would send the
            // subclass to the base type's service.
            if (callerVM is CategoryViewModel)
            {
                serviceType = AStoreServiceRequest.categoryList;
            }
            else if (callerVM is CoverFlowViewModel)
            {
                serviceType = AStoreServiceRequest.mainTopProduct;
            }
            else if (callerVM is MainViewBannerViewModel)
            {
                serviceType = AStoreServiceRequest.mainBanner;
            }
            else if (callerVM is MainViewNewProductListViewModel)
            {
                serviceType = AStoreServiceRequest.mainNewProduct;
            }
            else if (callerVM is MainViewFeaturedProductListViewModel)
            {
                serviceType = AStoreServiceRequest.mainFeatured;
            }
            else if (callerVM is ProductListViewModel)
            {
                serviceType = AStoreServiceRequest.categoryProductList;
            }
            else if (callerVM is SubProductListViewModel)
            {
                serviceType = AStoreServiceRequest.subCategoryProductList;
            }
            else if (callerVM is ProductListViewProductListViewModel)
            {
                serviceType = AStoreServiceRequest.categoryProductTop5List;
            }
            else if (callerVM is SubProductListViewProductListViewModel)
            {
                serviceType = AStoreServiceRequest.subCategoryProductTop5List;
            }
            else if (callerVM is DetailInfoFrameViewModel && args is AStoreProductDetailRequestArgs)
            {
                if (args is AStoreProductDetailRequestArgs)
                {
                    serviceType = AStoreServiceRequest.productDetail;
                    // A product-detail request also starts the also-bought request with the same
                    // arguments. Its ID goes in SubRequestID, and the main detail request's ID in
                    // RequestID below.
                    resultArgs.SubRequestID = this.RequestService(AStoreServiceRequest.alsoBoughtProduct, this.GetServiceCallBackFunction(AStoreServiceRequest.alsoBoughtProduct), args);
                }
            }
            else if (callerVM is NormalListViewModel)
            {
                // See-all lists choose their service by SeeAllType: "New" or "Hot". Arguments of
                // another type leave ERROR in place, so nothing is requested.
                AStoreSeeAllListRequestArgs seeAllArgs = args as AStoreSeeAllListRequestArgs;

                if (seeAllArgs != null)
                {
                    if (seeAllArgs.SeeAllType.Equals("New"))
                    {
                        serviceType = AStoreServiceRequest.mainNewProductSeeAll;
                    }
                    else if (seeAllArgs.SeeAllType.Equals("Hot"))
                    {
                        serviceType = AStoreServiceRequest.mainFeaturedSeeAll;
                    }
                    else
                    {
                        // An unknown SeeAllType returns the fresh result without requesting
                        // anything. The LoadModel job then still reports OK.
                        return resultArgs;
                    }
                }
            }
            else if (callerVM is PersonalProfileViewModel)
            {
                serviceType = AStoreServiceRequest.memberProfile;
            }
            else if (callerVM is MyDownloadsViewModel)
            {
                // My Downloads reads local data instead of calling the web server. The request
                // goes through the one-argument RequestService below, so no RequestID is recorded.
                serviceType = AStoreServiceRequest.localDonwloadData;
                dataRepositoryType = AStoreDataRepository.LocalDB;
            }
            else if (callerVM is WishListViewModel)
            {
                serviceType = AStoreServiceRequest.wishList;
            }
            else if (callerVM is SearchResultListViewModel || (callerVM is DetailInfoFrameViewModel && args is AStoreSearchResultListRequestArgs))
            {
                // A search started from the detail frame reaches here only when its arguments are
                // search arguments, because the product-detail test above comes first.
                serviceType = AStoreServiceRequest.searchResultIndexList;
                AStoreSearchResultListRequestArgs searchArgs = args as AStoreSearchResultListRequestArgs;

                if (searchArgs != null)
                {
                    SearchResultCategoryListRequestArgs searchCategoryArgs = new SearchResultCategoryListRequestArgs(searchArgs.SearchKeyword);

                    if (!searchArgs.IsReload)
                    {
                        // The category breakdown is requested only for a new search. A reload
                        // keeps the categories and refreshes just the result index.
                        resultArgs.SubRequestID = this.RequestService(AStoreServiceRequest.searchResultCategoryList, this.GetServiceCallBackFunction(AStoreServiceRequest.searchResultCategoryList), searchCategoryArgs);
                    }
                }
            }
            else if (callerVM is PurchaseHistoryListViewModel)
            {
                serviceType = AStoreServiceRequest.purchaseHistoryList;
            }
            else if (callerVM is PurchaseHistoryViewModel)
            {
                serviceType = AStoreServiceRequest.purchaseHistoryDetail;
            }
            else if (callerVM is QnaListViewModel)
            {
                serviceType = AStoreServiceRequest.myQnaList;
            }
            else if (callerVM is QnaDetailViewModel)
            {
                serviceType = AStoreServiceRequest.myQnaView;
            }
            else if (callerVM is MyCouponListViewModel)
            {
                serviceType = AStoreServiceRequest.myCouponList;
            }
            else if (callerVM is CurrentStoreViewModel)
            {
                serviceType = AStoreServiceRequest.footerNationality;
            }
            else if (callerVM is ViewEligibleItemsViewModel)
            {
                serviceType = AStoreServiceRequest.eligibleCouponList;
            }


            // A single send point for all mapped services keeps the request ID handling the same
            // across callers.
            if (serviceType != AStoreServiceRequest.ERROR)
            {
                switch (dataRepositoryType)
                {
                    case AStoreDataRepository.WebServer:
                        resultArgs.RequestID = this.RequestService(serviceType,
                                            this.GetServiceCallBackFunction(serviceType), args);
                        break;

                    case AStoreDataRepository.LocalDB:
                        // The local read returns no ID that is kept, so RequestID keeps its
                        // default value for this caller.
                        this.RequestService(serviceType);
                        break;

                    default:
                        break;
                }
            }

            // RequestOK is set even when no service matched, which is the same result a successful
            // request gives.
            resultArgs.JobResult = AStoreJobResult.RequestOK;
            return resultArgs;
        }
        #endregion

        #region callback method
        /// <summary>
        /// Supplies callbacks for service responses. Only logOut is mapped here, to CheckLogOut;
        /// every other service uses the core's callback.
        /// </summary>
        protected override Action<int, XDocument> GetServiceCallBackFunction(AStoreServiceRequest serviceType)
        {
            Action<int, XDocument> method = null;

            switch (serviceType)
            {
                case AStoreServiceRequest.logOut:
                    // The callback captures this manager, so a logout response reaches CheckLogOut
                    // on the same instance that sent the request.
                    method = (requestID, param) =>
                        {
                            if (this != null)
                            {
                                this.CheckLogOut(requestID, param);
                            }
                        };
                    break;

                default:
                    method = base.GetServiceCallBackFunction(serviceType);
                    break;
            }
            return method;
        }
        #endregion

        #region Service Callback
        

        /// <summary>
        /// Runs after the logout response and does not read its content. If the active page is one
        /// of nine member-only page types, it navigates home; any other page stays.
        /// </summary>
        private void CheckLogOut(int requestID, XDocument xDoc)
        {
            PageViewModelBase pageVM = this._navigationEngine.CurrentActivePageVM;

            if (pageVM != null)
            {
                var nowType = pageVM.GetType();
                // Type.Equals needs an exact match, so a subclass of one of these view models
                // stays on its page, unlike the is-checks in RequestModelService.
                if (nowType.Equals(typeof(PersonalProfileViewModel)) ||
                    nowType.Equals(typeof(ProfileModifyViewModel)) ||
                    nowType.Equals(typeof(PurchaseHistoryListViewModel)) ||
                    nowType.Equals(typeof(PurchaseHistoryViewModel)) ||
                    nowType.Equals(typeof(ReportAnIssueViewModel)) ||
                    nowType.Equals(typeof(WishListViewModel)) ||
                    nowType.Equals(typeof(QnaListViewModel)) ||
                    nowType.Equals(typeof(QnaDetailViewModel)) ||
                    nowType.Equals(typeof(MyCouponListViewModel)))
                {
                    this.NavigateHome();
                }
            }
        }
        #endregion

        #region Service와 무관한 사항들

        /// <summary>
        /// Creates new DownloadStatusItem by Product.
        /// Status is Ready.
        /// </summary>
        private DownloadStatusItem GetDownloadStatusItemFromProduct(Product product)
        {
            // Builds a new status row from a product. The small image falls back to the big one
            // when the small one is exactly empty. The size unit "MB" is removed. The download
            // time is stamped as yyyyMMddHHmmss local time. The content type code is mapped to an
            // application type. The key is set once every field is filled, and the status starts
            // as Ready.
            DownloadStatusItem newItem = new DownloadStatusItem();

            newItem.ProductId           = product.ProductID; 
            newItem.ProductName         = product.ProductName;
            newItem.CategoryName        = product.CategoryName;            
            // Only string.Empty triggers the fallback; a null small image is copied as is.
            newItem.ContentImgSmall     = (product.ContentImgSmall == string.Empty ? product.ContentImgBig : product.ContentImgSmall); 
            newItem.SellerName          = product.SellerName;
            newItem.Version             = product.ProductVersion;
            // A 14-digit local timestamp. DoReDownload may later replace it with the date of an
            // existing row.
            newItem.DownloadDate        = DateTime.Now.ToString("yyyyMMddHHmmss");            
            newItem.SellingPrice        = product.SellingPrice;
            newItem.FileSize            = product.FileSize;            

            // Everything from the first "MB" onwards is cut off, so "12.5MB" becomes "12.5" and
            // "12.5 MB" becomes "12.5 " with a trailing space. The match is case-sensitive, so
            // "12.5mb" is left unchanged.
            if (newItem.FileSize.Contains("MB"))
            {
                newItem.FileSize = newItem.FileSize.Remove(newItem.FileSize.IndexOf("MB"));
            }

            newItem.AvailableDevice     = product.AvailableDevice;

            // Content type codes "1" to "4" choose native app, native widget, Java app or agent
            // app; any other code is treated as a native app.
            switch (product.ContentType)
            {
                case "1": 
                    newItem.ApplType = AStoreApplType.Native_App;
                    break;

                case "2": 
                    newItem.ApplType = AStoreApplType.Native_Widget;
                    break;

                case "3": 
                    newItem.ApplType = AStoreApplType.Java_App;
                    break;

                case "4": 
                    newItem.ApplType = AStoreApplType.Agent_App;
                    break;

                default:
                    newItem.ApplType = AStoreApplType.Native_App;
                    break;
            }
            
            // The unique key is set only after every field above has been filled in.
            newItem.SetUniqueKey();
            newItem.Status = SideLoadingStatus.Ready;
            return newItem;
        }

        /// <summary>
        /// Group ID로 Available Device String에 채워줄 String을 찾아서 반환해 준다.
        /// </summary>
        internal string GetAvailableDeviceName(string groupId)
        {            
            // Finds display names for a device group in the supported-device XML. With no selected
            // device it joins the names of every device in the group with ", ". With a selected
            // device it returns only that device's name, if it belongs to the group. If nothing
            // matches, it returns the group ID itself. A parse error gives an empty string, and
            // AlertForPurchase then falls back to the group ID.
            string availableDeviceName = string.Empty;

            try
            {
                // Walks deviceList/device entries in document order. An entry missing
                // deviceGroupId, deviceName or deviceId throws NullReferenceException, which the
                // catch below turns into an empty result.
                foreach (XElement eachDevice in this._supportedDeviceListXML.Root.Element("deviceList").Elements("device"))
                {
                    if (eachDevice.Element("deviceGroupId").Value.Equals(groupId))
                    {
                        // Example with no selection: devices A and B in group g1 build "A, B, ",
                        // and the trailing separator is trimmed at the end to give "A, B".
                        if (string.IsNullOrEmpty(this.CurrentSelectedDeviceID))
                        {
                            // 기기 설정을 안할 경우, 앱이 지원하는 기종 그룹에 해당하는 모든 기기명을 출력한다.
                            availableDeviceName = availableDeviceName + eachDevice.Element("deviceName").Value + ", ";                            
                        }
                        else if (eachDevice.Element("deviceId").Value.Equals(CurrentSelectedDeviceID))
                        {
                            // 특정 기기 설정 후, 그 기기에 해당하는 기기명을 출력한다.
                            // 지원하는 기종 그룹은 선택한 기기의 그룹 그룹이고 세부 기종은 선택한 기종과 일치하므로
                            // 여러개의 기종 중에서 1개만 데이터를 뽑아 낸다.
                            availableDeviceName = eachDevice.Element("deviceName").Value;
                            break;
                        }
                    }
                }

                // When a device is selected but is not in this group, nothing has been collected,
                // so the server's group ID is shown instead.
                if (string.IsNullOrEmpty(availableDeviceName))
                {
                    // 위에서 찾지 못한다면, 서버에서 정한 기종명을 반환해 준다.
                    availableDeviceName = groupId;
                }
            }
            catch (Exception ex)
            // group id에 해당하는 device name이 XML에 없을 경우 발생함.
            {
                AStoreLogger.Error("[AStoreManager] " + "An exception is occured while find device Name from device list.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
                // After an error the result is empty. The caller decides what to show;
                // AlertForPurchase uses the raw group ID.
                availableDeviceName = string.Empty;
            }

            // Only the last ", " is removed, so the separators between names stay in place.
            if (availableDeviceName.EndsWith(", "))
            {
                availableDeviceName = availableDeviceName.Remove(availableDeviceName.LastIndexOf(", "), 2);
            }

            return availableDeviceName;
        }
        #endregion
        #endregion
        #endregion
    }
}
