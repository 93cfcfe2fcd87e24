/*
 * Registers a prepaid card and shows its balance, inside a sub-frame that it closes itself on
 * failure. On load, CheckPopupType sorts the args into Default, MyProfile or ByPurchaseNPayment.
 * SetBanders then fills the card-company list from purchase method type "05", and each selection
 * change toggles the input fields. The register button depends on OnEnableRegister and, in payment
 * mode, on CheckNeededPrice as well. Confirm sends a registerPPC request through the manager.
 * CallbackCashBalance then switches between three mutually exclusive grids (input, confirm and
 * error), and payment mode also computes how a price splits across two cards.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Utils;
using System.Xml.Linq;
using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.ViewModels;
using static CalleVex.Widget.AStore.Models.CommonResource;
using System.Diagnostics;
using CalleVex.UI.Controls;
using System.Globalization;

namespace CalleVex.Widget.AStore.Views.Dialogs {
    public partial class PrePaidCardSetting : UserControl {
        #region Properties

        /// <summary>
        /// Must be set by the host before the control loads, because the Loaded path and many
        /// handlers end by calling Close on it.
        /// </summary>
        public SubFrame KiesSubFrame { get; set; }
        
        #endregion

        #region Private Fields

        /// <summary>
        /// Decides which view model is told about the result and whether the price check and
        /// two-card display are used.
        /// </summary>
        private enum PopupType { Default, MyProfile, ByPurchaseNPayment }
        private PopupType _popupType = PopupType.Default;

        private AStoreManager _manager;
        private AStoreObjectArgs _args;

        /// <summary>
        /// Set by CheckPopupType from the args, and cleared on unload.
        /// </summary>
        private PurchaseNPayment _purchaseNPaymentRef = null;
        private PersonalProfileViewModel _personalProfileVMRef = null;
        /// <summary>
        /// Starts as the method passed in payment mode, then becomes whichever card company is
        /// selected in the combo box.
        /// </summary>
        private PurchaseMethodInfo _currentPurchaseMethodInfo = null;

        /// <summary>
        /// Captured at confirm time so the service callback can show the card number that was
        /// actually sent.
        /// </summary>
        private string _checkedCardNum;
        private string _checkedPw;
        private string _checkUsePrice;
        #endregion

        #region constructor / destroyer

        /// <summary>
        /// The `as` cast leaves _args null for any other args type, and CheckPopupType then treats
        /// the popup as Default.
        /// </summary>
        public PrePaidCardSetting(AStoreManager manager, AStoreManagedArgs args) {
            InitializeComponent();

            _manager = manager;
            _args = args as AStoreObjectArgs;

            this.Loaded += OnPrePaidCardSetting_Loaded;
            this.Unloaded += PrePaidCardSetting_Unloaded;
        }

        #endregion

        #region UserControl Event Handler

        private void OnPrePaidCardSetting_Loaded(object sender, RoutedEventArgs e) {
            // Unsubscribes so this one-time setup does not run again if the control is loaded a
            // second time.
            this.Loaded -= OnPrePaidCardSetting_Loaded;

            this.ui_btnRegister.IsEnabled = false;

            // Inputs stay disabled until a card company is selected; SetBanders' selection raises
            // SelectionChanged, which re-enables them.
            InitInputFields(false);
            InitBanderName(string.Empty);

            // Check Popup Type
            _popupType = CheckPopupType(_args);

            switch (_popupType) {
                case PopupType.Default:
                case PopupType.MyProfile:
                    this.ui_cnbCardBander.Visibility = Visibility.Visible;
                    SetBanders(_currentPurchaseMethodInfo);
                    break;
                case PopupType.ByPurchaseNPayment:
                    this.ui_cnbCardBander.Visibility = Visibility.Visible;
                    SetBanders(_currentPurchaseMethodInfo);

                    // In payment mode the fields are enabled and the company name is shown
                    // directly, and then the prefilled price is checked against the amount still
                    // needed.
                    InitInputFields(true);
                    InitBanderName(_currentPurchaseMethodInfo.PurchaseMethodName);

                    CheckNeededPrice(this.ui_tbxUsePrice.Text.Trim());
                    break;
            }
        }

        /// <summary>
        /// Null args give Default. Args with no DeliveryObject give MyProfile if a profile view
        /// model is present, and otherwise close the frame. A DeliveryObject that is a
        /// PurchaseMethodInfo, together with a TempRef, gives ByPurchaseNPayment; any other
        /// combination closes the frame. When Close is called, Default is still returned.
        /// </summary>
        private PopupType CheckPopupType(AStoreObjectArgs args) {
            var currentPopupType = PopupType.Default;

            if (args == null) {
                currentPopupType = PopupType.Default;
            }
            else {
                if (args.DeliveryObject == null) {
                    if (args.TempRefPersonalProfileVM == null) {
                        KiesSubFrame.Close();
                    }
                    else {
                        currentPopupType = PopupType.MyProfile;
                        _personalProfileVMRef = args.TempRefPersonalProfileVM;
                    }
                }
                else {
                    PurchaseMethodInfo info = args.DeliveryObject as PurchaseMethodInfo;
                    // Stored before the null check, so it keeps the TempRef value even when the
                    // branch closes the frame.
                    _purchaseNPaymentRef = args.TempRef;

                    if (info == null || _purchaseNPaymentRef == null) {
                        KiesSubFrame.Close();
                    }
                    else {
                        currentPopupType = PopupType.ByPurchaseNPayment;
                        _currentPurchaseMethodInfo = info;
                    }
                }
            }

            return currentPopupType;
        }

        /// <summary>
        /// If several purchase methods have type "05", the last one's infos become the list.
        /// </summary>
        private void SetBanders(PurchaseMethodInfo selectedInfo) {
            // 카드 사 정보는 결제정보에 있는 결제수단 중 "05 : 선불카드"의 정보를 사용한다..
            foreach (var pMethod in CommonResource.StoreCommon.PurchaseMethods) {
                if (pMethod.PurchaseMethodType.Equals("05")) {
                    this.ui_cnbCardBander.ItemsSource = pMethod.PurchaseMethodInfos;
                }
            }

            // Without any prepaid card company there is nothing to register, so the dialog closes.
            if (this.ui_cnbCardBander.Items.Count < 1) {
                KiesSubFrame.Close();
                return;
            }

            if (_currentPurchaseMethodInfo != null) {
                foreach (PurchaseMethodInfo nMethodInfo in this.ui_cnbCardBander.Items) {
                    // Matching on CardCorpSeq finds the list entry even when the passed-in info is
                    // a different object with the same company.
                    if (nMethodInfo.CardCorpSeq == _currentPurchaseMethodInfo.CardCorpSeq) {
                        // Setting SelectedIndex raises SelectionChanged, which replaces
                        // _currentPurchaseMethodInfo with the list entry and enables the inputs.
                        this.ui_cnbCardBander.SelectedIndex = this.ui_cnbCardBander.Items.IndexOf(nMethodInfo);
                        
                        if(!string.IsNullOrEmpty(nMethodInfo.WebUri)){
                            this.ui_btnPayDealLink.IsEnabled = true;
                        }
                    }
                }
            }
            else {
                // With no preset method, the first company is selected, and the resulting
                // SelectionChanged makes it the current method.
                this.ui_cnbCardBander.SelectedIndex = 0;
                this.ui_btnPayDealLink.IsEnabled = true;
            }
        }

        /// <summary>
        /// Releases the manager, view model and args references; it runs once because the handler
        /// unsubscribes itself.
        /// </summary>
        private void PrePaidCardSetting_Unloaded(object sender, RoutedEventArgs e) {
            this.Unloaded -= PrePaidCardSetting_Unloaded;

            _manager = null;
            _purchaseNPaymentRef = null;
            _personalProfileVMRef = null;
            _currentPurchaseMethodInfo = null;
            _args = null;
        }

        private void OnCardNumber_TextChanged(object sender, TextChangedEventArgs e) {
            OnEnableRegister();
        }

        private void OnPassword_Changed(object sender, RoutedEventArgs e) {
            OnEnableRegister();
        }

        /// <summary>
        /// If any character in the typed composition is not a digit, the whole input is blocked.
        /// For example, "12a" is rejected as a unit.
        /// </summary>
        private void ui_tbxUsePrice_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            char[] temp = e.Text.ToArray();
            
            foreach (var digit in temp) {
                if (!Char.IsDigit(digit)) {
                    // 숫자가 아닐 경우 Event Handled
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// OnEnableRegister runs first, so in payment mode CheckNeededPrice can still override the
        /// button state that it set.
        /// </summary>
        private void OnPrice_TextChanged(object sender, RoutedEventArgs e) {
            OnEnableRegister();

            TextBox tb = sender as TextBox;
            string price = tb.Text.Trim();

            CheckNeededPrice(price);
        }

        /// <summary>
        /// Acts only in payment mode. A result of "0" means the price is acceptable, and the field
        /// check then decides the button. "-1" closes the dialog. Any other result shows the error
        /// area and disables registration.
        /// </summary>
        private void CheckNeededPrice(string price) {
            if (_popupType == PopupType.ByPurchaseNPayment) {
                string result = _purchaseNPaymentRef.CheckNeededBalance(price);

                if (result.Equals("0")) {
                    this.ui_btnRegister.IsEnabled = true;
                    OnEnableRegister();
                }
                else if (result.Equals("-1")) {
                    KiesSubFrame.Close();
                }
                else {
                    // The amount in the message comes from calling CheckNeededBalance with "0",
                    // not with the entered price.
                    string message = string.Format(CommonResource.StringResource.AQuavilorApps214
                                                  ,_purchaseNPaymentRef.CheckNeededBalance("0")
                                                  ,CommonResource.StoreCommon.Currency);

                    this.ui_tbkErrorMessage.Text = message;
                    this.ui_grdErrorArea.Visibility = Visibility.Visible;

                    this.ui_btnRegister.IsEnabled = false;
                }
            }
        }

        private void OnPayDeal_Checked(object sender, RoutedEventArgs e) {
            OnEnableRegister();
        }

        private void ui_chbPayDeal_Unchecked(object sender, RoutedEventArgs e) {
            OnEnableRegister();
        }

        private void ui_cnbCardBander_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                // Any exception here, including an empty AddedItems, is logged and closes the
                // dialog.
                _currentPurchaseMethodInfo = e.AddedItems[0] as PurchaseMethodInfo;

                if (_currentPurchaseMethodInfo != null) {
                    InitInputFields(true);
                    InitBanderName(_currentPurchaseMethodInfo.PurchaseMethodName);
                }
                else {
                    InitInputFields(false);
                    InitBanderName(string.Empty);
                }
            }
            catch (Exception ex) {
                AStoreLogger.Error(string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
                KiesSubFrame.Close();
            }
        }

        /// <summary>
        /// Values are trimmed and kept in fields, because the callback and the two-card display
        /// read them after the request returns.
        /// </summary>
        private void OnConfirm_Click(object sender, RoutedEventArgs e) {
            _checkedCardNum = this.ui_tbxCardNumber.Text.Trim();
            _checkedPw = this.ui_pwbPassword.Password.Trim();
            _checkUsePrice = this.ui_tbxUsePrice.Text.Trim();

            // This check repeats OnEnableRegister's field rules and also requires a selected
            // company. It does not look at the pay-deal checkbox.
            if (string.IsNullOrEmpty(_checkedCardNum)
               || string.IsNullOrEmpty(_checkedPw)
               || string.IsNullOrEmpty(_checkUsePrice)
               || _currentPurchaseMethodInfo == null) {

                this.ui_cnbCardBander.SelectedIndex = -1;

                this.ui_tbxCardNumber.Text = _checkedCardNum;
                // The card number text is restored before the chained assignment clears it. After
                // this line the password box and both captured fields are empty.
                this.ui_pwbPassword.Password = _checkedCardNum = _checkedPw = string.Empty;
                this.ui_tbxUsePrice.Text = _checkUsePrice;

                this.ui_btnRegister.IsEnabled = false;

                ShowError(CommonResource.StringResource.CAllFieldMullFill);                
                return;
            }

            // The loading animation stays visible until CallbackCashBalance hides it at the end of
            // every branch.
            this.ui_LoadingAni.Visibility = Visibility.Visible;
            // The request carries the method id, card number, password, amount and company
            // sequence, and its response is delivered to CallbackCashBalance.
            _manager.RequestJob(AStoreServiceRequest.registerPPC
                               , CallbackCashBalance
                               , new AStoreRegisterPPCRequestArgs(_currentPurchaseMethodInfo.PurchaseMethodId
                                                                 , _checkedCardNum
                                                                 , _checkedPw
                                                                 , _checkUsePrice
                                                                 , _currentPurchaseMethodInfo.CardCorpSeq));    
        }

        private void OnCancel_Click(object sender, RoutedEventArgs e) {
            KiesSubFrame.Close();
        }

        private void CheckingAccountOk_Click(object sender, RoutedEventArgs e) {
            KiesSubFrame.Close();
        }

        /// <summary>
        /// Returns from the error or confirm panel to the input panel, keeping the three grids
        /// mutually exclusive.
        /// </summary>
        private void OnErrorBtn_Click(object sender, RoutedEventArgs e) {
            this.ui_grdErrorPrePaidCardSetting.Visibility = Visibility.Collapsed;
            this.ui_grdConfirmPrePaidCardSetting.Visibility = Visibility.Collapsed;
            this.ui_grdLoginPrePaidCardArea.Visibility = Visibility.Visible;
        }

        #endregion

        #region Backend Service Callback

        /// <summary>
        /// 선불카드 번호/비밀번호와 비교하여 잔액 조회
        /// </summary>
        private void CallbackCashBalance(int requestId, XDocument xDoc) {
            // "9999" is used when there is no response document, so it falls into the default
            // branch and appears in the message. A missing resultCode element becomes an empty
            // string and also goes to the default branch.
            string strResult = "9999";

            if (xDoc != null)
                strResult = (string)xDoc.Root.Element("resultCode") ?? string.Empty;

            switch (strResult) {
                // "0" is the only code that leads to the balance display; every other branch
                // clears the password for the next attempt.
                case "0":
                    string srtBalance = (string)xDoc.Root.Element("balance") ?? string.Empty;

                    ShowBalance(srtBalance);
                    break;
                case "5510":    // 선불카드를 등록하였습니다.
                    this.ui_pwbPassword.Password = string.Empty;
                    ShowError(CommonResource.StringResource.AQuavilorApps215);
                    break;
                case "5511":    // 등록된 선불카드가 아닙니다. 카드 정보와 카드사명을 확인하신 후 다시 시도해주십시오
                    this.ui_pwbPassword.Password = string.Empty;
                    ShowError(CommonResource.StringResource.AQuavilorApps216);
                    break;
                case "5512":    // 잔액이 없어 구매할 수 없습니다.  다른 카드로 시도해주십시오.
                    this.ui_pwbPassword.Password = string.Empty;
                    ShowError(CommonResource.StringResource.AQuavilorApps217);
                    break;
                case "5513":    // 현재 사용할 수 있는 잔액은 %1$s입니다. 잔액을 확인하신 후 다시 시도해 주십시오. <기본문구 : %1$s >
                    this.ui_pwbPassword.Password = string.Empty;
                    ShowError(CommonResource.StringResource.AQuavilorApps222);
                    break;
                case "5514":    // 등록된 카드입니다.
                    this.ui_pwbPassword.Password = string.Empty;
                    ShowError(CommonResource.StringResource.AQuavilorApps218);
                    break;
                case "5515":    // 등록 가능한 카드 수를 초과했습니다.
                    this.ui_pwbPassword.Password = string.Empty;
                    ShowError(CommonResource.StringResource.AQuavilorApps219);
                    break;
                default:
                    this.ui_pwbPassword.Password = string.Empty;
                    // Unknown codes are put into the generic message so the raw code is visible to
                    // the user.
                    ShowError(string.Format(CommonResource.StringResource.AQuavilorApps189, strResult));
                    break;
            }

            this.ui_LoadingAni.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// An empty or whitespace balance is treated as no result. Otherwise the confirm panel is
        /// shown and the rows are filled according to the popup type.
        /// </summary>
        private void ShowBalance(string balance) {
            balance = balance.Trim();

            if (string.IsNullOrEmpty(balance)) {
                // result message: 결과가 없습니다.
                ShowError(CommonResource.StringResource.AQuavilorApps189);
                return;
            }

            this.ui_grdErrorPrePaidCardSetting.Visibility = Visibility.Collapsed;
            this.ui_grdConfirmPrePaidCardSetting.Visibility = Visibility.Visible;
            this.ui_grdLoginPrePaidCardArea.Visibility = Visibility.Collapsed;

            switch (_popupType) {
                case PopupType.MyProfile:
                    if (_personalProfileVMRef != null) { 
                        ShowSingleCardResult(_checkedCardNum, balance);
                        // The profile view model is flagged only after the single-card rows are
                        // filled, and only when the reference is still held.
                        _personalProfileVMRef.IsEasyBuyPrePaidSetting = true;
                    }
                    break;
                case PopupType.ByPurchaseNPayment:
                    if (_purchaseNPaymentRef != null) {
                        // When a prepaid card is already in use, the first card is charged its
                        // whole balance and the new card is charged the rest. For example, a price
                        // of 10000 with a first balance of 3000 shows 3000 and "7000".
                        if (_purchaseNPaymentRef.GetCurrentPrepaidInfo != null) {
                            var firstCardInfo = _purchaseNPaymentRef.GetCurrentPrepaidInfo;

                            ShowDualCardResult(firstCardInfo.CardNumber
                                              ,firstCardInfo.Balance
                                              ,firstCardInfo.Balance
                                              ,_checkedCardNum
                                              ,balance
                                              ,GetNeededPrice(_purchaseNPaymentRef.GetSellingPrice
                                                              ,firstCardInfo.Balance
                                                              )
                                              );
                        }
                        else {
                            // With no earlier card, the new card is shown as paying the whole
                            // selling price.
                            ShowSingleCardResult(_checkedCardNum
                                                 ,balance
                                                 ,_purchaseNPaymentRef.GetSellingPrice);
                        }

                        // Called after the rows are filled, in both the one-card and the two-card
                        // case.
                        _purchaseNPaymentRef.UpdatePpcBalance();
                    }
                    break;
                case PopupType.Default:
                default:
                    ShowSingleCardResult(_checkedCardNum, balance);
                    break;
            }
        }

        /// <summary>
        /// Both strings are parsed with the invariant culture, and the difference is computed only
        /// when both parses succeed. A failed parse logs the error and returns "0". A balance
        /// larger than the price gives a negative result; for example, 5000 and 8000 give "-3000".
        /// </summary>
        private string GetNeededPrice(string sellingPrice, string firstBalance) {
            double selling = 0;
            double firstCardBalance = 0;
            double neededPrice = 0;

            try {
                selling = double.Parse(sellingPrice.Trim(), CultureInfo.InvariantCulture);
                firstCardBalance = double.Parse(firstBalance.Trim(), CultureInfo.InvariantCulture);

                neededPrice = selling - firstCardBalance;
            } 
            catch (Exception ex) {
                AStoreLogger.Error(string.Format("{0} : {1}", ex.Message, ex.StackTrace));
            }

            return neededPrice.ToString();
        }

        /// <summary>
        /// The overload without a deduct amount hides the deduct row, because only the balance is
        /// relevant outside payment mode.
        /// </summary>
        private void ShowSingleCardResult(string cardNum, string balance) {
            this.ui_grdSecondSettingBox.Visibility = Visibility.Collapsed;

            this.ui_tbkFirstCardNumber.Text = cardNum;
            this.ui_tbkFirstPurchase.Text = string.Format("{0} {1}"
                                                         ,balance
                                                         ,CommonResource.StoreCommon.Currency);

            this.ui_grdFirstDeduct.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Sets the deduct text but does not change the deduct row's visibility.
        /// </summary>
        private void ShowSingleCardResult(string cardNum, string balance, string deduct) {
            this.ui_grdSecondSettingBox.Visibility = Visibility.Collapsed;

            this.ui_tbkFirstCardNumber.Text = cardNum;

            this.ui_tbkFirstPurchase.Text = string.Format("{0} {1}"
                                                         , balance
                                                         , CommonResource.StoreCommon.Currency);
            this.ui_tbkFirstDeduct.Text = string.Format("{0} {1}"
                                                         , deduct
                                                         , CommonResource.StoreCommon.Currency);
        }

        /// <summary>
        /// Shows the second-card box; each amount is shown with the store currency appended.
        /// </summary>
        private void ShowDualCardResult(string cardNumFirst, string balanceFirst, string deductFirst
                                      , string cardNumSecond, string balanceSecond, string deductSecond) {
            this.ui_grdSecondSettingBox.Visibility = Visibility.Visible;

            this.ui_tbkFirstCardNumber.Text = cardNumFirst;
            this.ui_tbkFirstPurchase.Text = string.Format("{0} {1}"
                                                         , balanceFirst
                                                         , CommonResource.StoreCommon.Currency);
            this.ui_tbkFirstDeduct.Text = string.Format("{0} {1}"
                                                         , deductFirst
                                                         , CommonResource.StoreCommon.Currency);

            
            this.ui_tbkSecondCardNumber.Text = cardNumSecond;
            this.ui_tbkSecondPurchase.Text = string.Format("{0} {1}"
                                                         , balanceSecond
                                                         , CommonResource.StoreCommon.Currency);
            this.ui_tbkSecondDeduct.Text = string.Format("{0} {1}"
                                                         , deductSecond
                                                         , CommonResource.StoreCommon.Currency);
        }

        /// <summary>
        /// Shows the error grid and collapses the other two, so exactly one of the three grids is
        /// visible.
        /// </summary>
        private void ShowError(string Message) {
            this.ui_grdErrorPrePaidCardSetting.Visibility = Visibility.Visible;
            this.ui_grdConfirmPrePaidCardSetting.Visibility = Visibility.Collapsed;
            this.ui_grdLoginPrePaidCardArea.Visibility = Visibility.Collapsed;

            this.ui_tbkPrePaidCardErrorMessage.Text = Message;            
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// The button is enabled only when card number, password and price are all non-blank after
        /// trimming and the pay-deal box is checked.
        /// </summary>
        private void OnEnableRegister() {
            string checkedCardNum = this.ui_tbxCardNumber.Text.Trim();
            string checkedPw = this.ui_pwbPassword.Password.Trim();
            string checkedPrice = this.ui_tbxUsePrice.Text.Trim();

            if (string.IsNullOrEmpty(checkedCardNum)
               || string.IsNullOrEmpty(checkedPw)
               || string.IsNullOrEmpty(checkedPrice)
               || !this.ui_chbPayDeal.IsChecked.Value) {

                this.ui_btnRegister.IsEnabled = false;
            }
            else {
                this.ui_btnRegister.IsEnabled = true;
            }
        }

        /// <summary>
        /// Opens the selected company's WebUri with the system's default handler; a failure to
        /// launch is logged and the dialog stays open.
        /// </summary>
        private void OnPayDealLink_Click(object sender, RoutedEventArgs e) {
            try {
                if (_currentPurchaseMethodInfo != null 
                   && !string.IsNullOrEmpty(_currentPurchaseMethodInfo.WebUri)){

                       Process.Start(_currentPurchaseMethodInfo.WebUri);
                }
            }
            catch (Exception ex) {
                AStoreLogger.Error(string.Format("{0} : {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// The card number, password, price, pay-deal checkbox and link button are switched
        /// together, so the input area is either fully usable or fully locked.
        /// </summary>
        private void InitInputFields(bool isEnable) {
            this.ui_tbxCardNumber.IsEnabled = isEnable;
            this.ui_pwbPassword.IsEnabled = isEnable;
            this.ui_tbxUsePrice.IsEnabled = isEnable;            
            this.ui_chbPayDeal.IsEnabled = isEnable;
            this.ui_btnPayDealLink.IsEnabled = isEnable;
        }

        /// <summary>
        /// Writes the same company name into the labels of both the confirm panel and the error
        /// panel.
        /// </summary>
        private void InitBanderName(string name) {
            this.ui_tbkCheckingBanderName.Text = name;
            this.ui_tbkErrBanderName.Text = name;
        }

        #endregion
    }
}
