/*
 * Hosts a layer popup. Whenever its DataContext changes, it builds a fresh view matching the type
 * of the new view model and shows that view with the view model as its DataContext. ShowView
 * performs the swap for both this control and FrameControl: it clears the outgoing view's
 * DataContext, gives the new view its view model and sets the new view as Content. A view model
 * whose type none of the checks match leaves the control empty.
 */
using System.Windows;
using System.Windows.Controls;

using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Views.Dialogs;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// Shows the layer popup whose view model is its DataContext.
    /// </summary>
    public class LayerControl : ContentControl
    {
        /// <summary>
        /// Each read builds a new view, so every popup gets a fresh instance.
        /// </summary>
        public MessageBoxLayerPopupView GetMessageBoxLayerPopupView
        {
            // Read once per matching DataContext change. Because the getter runs a constructor,
            // any other read builds an extra view that nothing shows.
            get { return new MessageBoxLayerPopupView(); }
        }

        public SourceCodeCopyView GetSourceCodeCopyView
        {
            get { return new SourceCodeCopyView(); }
        }

        public TermsNConditionsView GetTermsNConditionsView
        {
            get { return new TermsNConditionsView(); }
        }

        public ReceiptView GetReceiptView
        {
            get { return new ReceiptView(); }
        }

        public EmailRecommended GetEmailRecommended
        {
            get { return new EmailRecommended(); }
        }

        public EmailMessageBox GetEmailMessageBox
        {
            get { return new EmailMessageBox(); }
        }

        public ViewEligibleItemsView GetViewEligibleItemsView
        {
            get { return new ViewEligibleItemsView(); }
        }

        public SignInView GetSignInView
        {
            get { return new SignInView(); }
        }

        public CurrentStoreControlListView GetCurrentStoreControlListView
        {
            get { return new CurrentStoreControlListView(); }
        }

        public AuthenticationView GetAuthenticationView
        {
            get { return new AuthenticationView(); }
        }

        public NoticeView GetNoticeView
        {
            get { return new NoticeView(); }
        }

        public PromotionView GetPromotionView
        {
            get { return new PromotionView(); }
        }

        public AboutAppsForMeView GetAboutAppsForMeView
        {
            get { return new AboutAppsForMeView(); }
        }

        public AboutTryRentPlayView GetAboutTryRentPlayView
        {
            get { return new AboutTryRentPlayView(); }
        }

        public AppsForMeUseAgreeView GetAppsForMeUseAgreeView
        {
            get { return new AppsForMeUseAgreeView(); }
        }

        public PurchasePaymentKrView GetPurchasePaymentKrView
        {
            get { return new PurchasePaymentKrView(); }
        }

        public PurchasePaymentCnView GetPurchasePaymentCnView
        {
            get { return new PurchasePaymentCnView(); }
        }

        public PurchasePaymentView GetPurchasePaymentView
        {
            get { return new PurchasePaymentView(); }
        }

        public QrCodeGeneratorView GetQrCodeGeneratorView
        {
            get { return new QrCodeGeneratorView(); }
        }

        public AboutAndroidPhoneView GetAboutAndroidPhoneView
        {
            get { return new AboutAndroidPhoneView(); }
        }

        public AboutBulkDownloadView GetAboutBulkDownloadView
        {
            get { return new AboutBulkDownloadView(); }
        }

        public AndroidVersionInputView GetAndroidVersionInputView
        {
            get { return new AndroidVersionInputView(); }
        }

        public EmailReSendView GetEmailReSendView
        {
            get { return new EmailReSendView(); }
        }

        public SellerInformationView GetSellerInformationView
        {
            get { return new SellerInformationView(); }
        }

        public WelcomeView GetWelcomeView
        {
            get { return new WelcomeView(); }
        }

        public ReportAnIssueView GetReportAnIssueView
        {
            get { return new ReportAnIssueView(); }
        }

        /// <summary>
        /// Its default look (Themes/Generic.xaml) frames the view with the popup's title bar: the
        /// title and the close button, as the view model's PopupStyle asks.
        /// </summary>
        static LayerControl()
        {
            // Without this override WPF would look up the ContentControl style. The key makes it
            // look up the style keyed to LayerControl instead.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LayerControl), new FrameworkPropertyMetadata(typeof(LayerControl)));
        }

        public LayerControl()
        {
            // DataContextChanged also fires for a DataContext inherited from a parent, so setting
            // it on any ancestor swaps the popup as well.
            DataContextChanged += new DependencyPropertyChangedEventHandler(LayerControl_DataContextChanged);
        }

        /// <summary>
        /// A view model with no view here (PropertiesWindowViewModel, AvailablePlatformViewModel)
        /// or a cleared DataContext leaves the control empty.
        /// </summary>
        private void LayerControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // e.NewValue is null when the DataContext is cleared, and then no check matches.
            object viewModel = e.NewValue;
            FrameworkElement view = null;
            // The chain stops at its first match, so if a listed type derived from one checked
            // later, the earlier entry would take it. Some pairs do not share a name stem:
            // CurrentStoreViewModel shows CurrentStoreControlListView, AboutTnpViewModel shows
            // AboutTryRentPlayView, and the two Email view models show EmailRecommended and
            // EmailMessageBox.
            if (viewModel is MessageBoxLayerPopupViewModel)
                view = GetMessageBoxLayerPopupView;
            else if (viewModel is SourceCodeCopyViewModel)
                view = GetSourceCodeCopyView;
            else if (viewModel is TermsNConditionsViewModel)
                view = GetTermsNConditionsView;
            else if (viewModel is ReceiptViewModel)
                view = GetReceiptView;
            else if (viewModel is EmailRecommendedViewModel)
                view = GetEmailRecommended;
            else if (viewModel is EmailMessageBoxViewModel)
                view = GetEmailMessageBox;
            else if (viewModel is ViewEligibleItemsViewModel)
                view = GetViewEligibleItemsView;
            else if (viewModel is SignInViewModel)
                view = GetSignInView;
            else if (viewModel is CurrentStoreViewModel)
                view = GetCurrentStoreControlListView;
            else if (viewModel is AuthenticationViewModel)
                view = GetAuthenticationView;
            else if (viewModel is NoticeViewModel)
                view = GetNoticeView;
            else if (viewModel is PromotionViewModel)
                view = GetPromotionView;
            else if (viewModel is AboutAppsForMeViewModel)
                view = GetAboutAppsForMeView;
            else if (viewModel is AboutTnpViewModel)
                view = GetAboutTryRentPlayView;
            else if (viewModel is AppsForMeUseAgreeViewModel)
                view = GetAppsForMeUseAgreeView;
            else if (viewModel is PurchasePaymentKrViewModel)
                view = GetPurchasePaymentKrView;
            else if (viewModel is PurchasePaymentCnViewModel)
                view = GetPurchasePaymentCnView;
            else if (viewModel is PurchasePaymentViewModel)
                view = GetPurchasePaymentView;
            else if (viewModel is QrCodeGeneratorViewModel)
                view = GetQrCodeGeneratorView;
            else if (viewModel is AboutAndroidPhoneViewModel)
                view = GetAboutAndroidPhoneView;
            else if (viewModel is AboutBulkDownloadViewModel)
                view = GetAboutBulkDownloadView;
            else if (viewModel is AndroidVersionInputViewModel)
                view = GetAndroidVersionInputView;
            else if (viewModel is EmailReSendViewModel)
                view = GetEmailReSendView;
            else if (viewModel is SellerInformationViewModel)
                view = GetSellerInformationView;
            else if (viewModel is WelcomeViewModel)
                view = GetWelcomeView;
            else if (viewModel is ReportAnIssueViewModel)
                view = GetReportAnIssueView;

            // A null view from an unmatched type clears Content.
            ShowView(this, view, viewModel);
        }

        /// <summary>
        /// Puts the view, with the view model as its DataContext, in the host (the layer or frame
        /// control); the old view's DataContext is cleared so it stops reacting to its former view model.
        /// </summary>
        internal static void ShowView(ContentControl host, FrameworkElement view, object viewModel)
        {
            // Only FrameworkElement content has a DataContext to clear; any other content is
            // simply replaced.
            var oldView = host.Content as FrameworkElement;
            if (oldView != null)
            {
                oldView.DataContext = null;
            }
            if (view != null)
            {
                // Set before the view joins the host, so its bindings resolve against this view
                // model from the start.
                view.DataContext = viewModel;
            }
            // A null view leaves the host empty; the view model then remains only as the host's
            // own DataContext.
            host.Content = view;
        }
    }
}
