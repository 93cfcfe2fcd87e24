using Kies.Locale;
using Kies.MVVM.Common;
using Kies.UI.Dialogs;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    /// <summary>
    /// PrePaidCardSetting.xaml에 대한 상호 작용 논리
    /// Ppc 중국향 팝업용
    /// </summary>
    public partial class PrePaidCardSetting: System.Windows.Controls.UserControl, IPopupFrame, IPopupFrameClosing
    {
        public event Close Closed;
        private bool _canClose = false;
        public bool DialogResult { get; set; }
        public event SetTitle TitleChange;

        private string _checkedCardNum;
        private string _checkedPw;
        private string _checkUsePrice;

        private AStoreManager _manager;
        private AStoreObjectArgs _args;
        private AStorePpcPopupType _popupType;

        // referrence objects
        private PurchasePaymentCnViewModel _purchaseNPaymentRef;
        private PersonalProfileViewModel _personalProfileVMRef;

        private PurchaseMethodInfo _currentPurchaseMethodInfo;

        /// <summary>
        /// Vetoes closing while _canClose is false: from construction until Loaded finishes, and
        /// while a registerPPC request waits for its callback.
        /// </summary>
        public void Closing(out bool Cancel)
        {
            Cancel = false;

            if (!_canClose)
            {
                Cancel = true;
            }
        }

        /// <summary>
        /// Does nothing; this control ends itself by raising Closed from ClosePopup.
        /// </summary>
        public void Close()
        {

        }

        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        public PrePaidCardSetting(AStoreManager manager, AStoreManagedArgs args)
        {
            InitializeComponent();

            _manager = manager;
            _args = args as AStoreObjectArgs;

            Loaded += OnPrePaidCardSetting_Loaded;
            Unloaded += PrePaidCardSetting_Unloaded;
        }

        private void InitInputFields(bool isEnable)
        {
            ui_tbxCardNumber.IsEnabled = isEnable;
            ui_pwbPassword.IsEnabled = isEnable;
            ui_tbxUsePrice.IsEnabled = isEnable;
            ui_chbPayDeal.IsEnabled = isEnable;
            ui_btnPayDealLink.IsEnabled = isEnable;
        }

        private void InitBanderName(string name)
        {
            ui_tbkCheckingBanderName.Text = name;
            ui_tbkErrBanderName.Text = name;
        }

        /// <summary>
        /// GetCashBalance API의 TG
        /// </summary>
        private void CallbackCashBalance(int requestId, System.Xml.Linq.XDocument xDoc, object obj)
        {
            // Receives the registerPPC reply. When xDoc is null no panel is switched, and
            // execution only hides the spinner and re-allows closing.
            string result = "9999";

            if (xDoc != null)
            {
                result = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (result)
                {
                    case "0":
                        string balance = AStoreXmlUtil.GetElementValue(xDoc.Root, "balance");
                        ShowBalance(balance);
                        break;
                    // 해당 사업자가 지원되는 카드번호가 아닙니다.
                    case "5510":
                        // Every non-zero code clears the password so a retry needs it typed again,
                        // while the card number stays.
                        ui_pwbPassword.Password = string.Empty;
                        ShowError(StringResource.AQuavilorApps215);
                        break;
                    // 선불카드의 시리얼번호가 10을 초과하였습니다.
                    case "5511":
                        ui_pwbPassword.Password = string.Empty;
                        ShowError(StringResource.AQuavilorApps216);
                        break;
                    // 선불카드의 시리얼번호가 정확하지 않습니다.
                    case "5512":
                        ui_pwbPassword.Password = string.Empty;
                        ShowError(StringResource.AQuavilorApps217);
                        break;
                    // 시리얼번호가 일치하지 않거나 조회한도 5회를 초과하였습니다.
                    case "5513":
                        ui_pwbPassword.Password = string.Empty;
                        ShowError(StringResource.AQuavilorApps222);
                        break;
                    // 잔고조회에 실패하였습니다.
                    case "5514":
                        ui_pwbPassword.Password = string.Empty;
                        ShowError(StringResource.AQuavilorApps218);
                        break;
                    // 1회 구매한도초과 사용할 수 없습니다.
                    case "5515":
                        ui_pwbPassword.Password = string.Empty;
                        ShowError(StringResource.AQuavilorApps219);
                        break;
                    default:
                        ui_pwbPassword.Password = string.Empty;
                        // Codes not listed above are shown with the raw code inserted into the
                        // message.
                        ShowError(string.Format(StringResource.AQuavilorApps189, result));
                        break;
                }
            }


            // Runs for every outcome, so the popup can close again once any reply arrives.
            ui_LoadingAni.Visibility = Visibility.Hidden;
            _canClose = true;
        }

        private void OnCardNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            OnEnableRegister();
        }

        private void OnPassword_Changed(object sender, RoutedEventArgs e)
        {
            OnEnableRegister();
        }

        private void ui_tbxUsePrice_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Rejects the whole composition if any character is not a digit, so a partial string
            // is never inserted. Char.IsDigit also accepts non-ASCII decimal digits.
            string str = e.Text;

            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];

                if (Char.IsDigit(ch))
                    continue;

                e.Handled = true;
            }
        }

        private void OnPrice_TextChanged(object sender, RoutedEventArgs e)
        {
            // Order matters: CheckNeededPrice runs after OnEnableRegister, so its disabling of the
            // register button wins.
            OnEnableRegister();

            TextBox price = sender as TextBox;
            if (price != null)
            {
                string checkedPrice = price.Text.Trim();
                CheckNeededPrice(checkedPrice);
            }
        }

        private void CheckNeededPrice(string price)
        {
            // Only the purchase flow checks the amount against the price; other popup types accept
            // any digits.
            if (_popupType == AStorePpcPopupType.ByPurchaseNPayment)
            {
                // "0" means the amount is acceptable and "-1" closes the popup. Any other result
                // shows the message with CheckNeededBalance("0") and the currency, and disables
                // register.
                string chk = _purchaseNPaymentRef.CheckNeededBalance(price);
                if (chk.Equals("0"))
                {
                    ui_btnRegister.IsEnabled = true;
                    // Recomputes so that empty fields or an unchecked agreement still keep
                    // register disabled.
                    OnEnableRegister();
                }
                else if (chk.Equals("-1"))
                {
                    ClosePopup();
                }
                else
                {
                    string msg = String.Format(StringResource.AQuavilorApps214, _purchaseNPaymentRef.CheckNeededBalance("0"), StoreCommon.Currency);
                    ui_tbkErrorMessage.Text = msg;
                    ui_grdErrorArea.Visibility = Visibility.Visible;
                    ui_btnRegister.IsEnabled = false;
                }
            }
        }

        private void OnPayDeal_Checked(object sender, RoutedEventArgs e)
        {
            OnEnableRegister();
        }

        private void ui_chbPayDeal_Unchecked(object sender, RoutedEventArgs e)
        {
            OnEnableRegister();
        }

        private void ui_cnbCardBander_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                _currentPurchaseMethodInfo = e.AddedItems[0] as PurchaseMethodInfo;
                // An item that is not a PurchaseMethodInfo disables the inputs and clears the
                // issuer name.
                if (_currentPurchaseMethodInfo != null)
                {
                    InitInputFields(true);
                    InitBanderName(_currentPurchaseMethodInfo.PurchaseMethodName);
                    
                    // Pushes the chosen issuer back into the purchase view model when one was
                    // passed in.
                    if (_args != null && _args.TempRef != null)
                        _args.TempRef.SetPurchaseMethodInfoFromDialog(_currentPurchaseMethodInfo);
                }
                else
                {
                    InitInputFields(false);
                    InitBanderName(string.Empty);
                }
            }
            catch (Exception excep)
            {
                // Any exception here is logged and the popup closes.
                AStoreLogger.Error(string.Format("{0}\n{1}", excep.Message, excep.StackTrace));
                ClosePopup();               
            }
        }

        private void OnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Trimmed snapshot of the inputs; _checkedCardNum is what ShowBalance later displays.
            _checkedCardNum = ui_tbxCardNumber.Text.Trim();
            _checkedPw = ui_pwbPassword.Password.Trim();
            _checkUsePrice = ui_tbxUsePrice.Text.Trim();

            // The issuer is checked here because OnEnableRegister does not require one.
            if (string.IsNullOrEmpty(_checkedCardNum) || string.IsNullOrEmpty(_checkedPw) || string.IsNullOrEmpty(_checkUsePrice) || _currentPurchaseMethodInfo == null)
            {
                // On invalid input the issuer selection and password are cleared and the card
                // number and amount are put back. The chained assignment also clears
                // _checkedCardNum.
                ui_cnbCardBander.SelectedIndex = -1;
                ui_tbxCardNumber.Text = _checkedCardNum;
                ui_pwbPassword.Password = _checkedCardNum = _checkedPw = string.Empty;
                ui_tbxUsePrice.Text = _checkUsePrice;

                ui_btnRegister.IsEnabled = false;

                ShowError(StringResource.CAllFieldMullFill);
            }
            else
            {
                // Closing is vetoed until CallbackCashBalance re-allows it.
                ui_LoadingAni.Visibility = Visibility.Visible;
                _canClose = false;

                // Argument order: method id, card number, password, amount, issuer sequence.
                _manager.RequestJob(AStoreServiceRequest.registerPPC,
                    CallbackCashBalance, new AStoreRegisterPPCRequestArgs(
                        _currentPurchaseMethodInfo.PurchaseMethodId,
                        _checkedCardNum,
                        _checkedPw,
                        _checkUsePrice,
                        _currentPurchaseMethodInfo.CardCorpSeq));
            }
        }

        private void OnCancel_Click(object sender, RoutedEventArgs e)
        {
            ClosePopup();
        }

        private void CheckingAccountOk_Click(object sender, RoutedEventArgs e)
        {
            ClosePopup();
        }

        private void OnErrorBtn_Click(object sender, RoutedEventArgs e)
        {
            // Returns to the input panel; after a server error the password has already been
            // cleared.
            ui_grdErrorPrePaidCardSetting.Visibility = Visibility.Hidden;
            ui_grdConfirmPrePaidCardSetting.Visibility = Visibility.Hidden;
            ui_grdLoginPrePaidCardArea.Visibility = Visibility.Visible;
        }

        private void OnPayDealLink_Click(object sender, RoutedEventArgs e)
        {
            if (_currentPurchaseMethodInfo != null && !string.IsNullOrEmpty(_currentPurchaseMethodInfo.WebUri))
                AStoreUtil.LaunchWebUrl(_currentPurchaseMethodInfo.WebUri);
        }

        private void OnPrePaidCardSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // One-shot, so a later Loaded event does not repeat the setup.
            this.Loaded -= OnPrePaidCardSetting_Loaded;

            // Starts disabled; selecting an issuer in SetBanders enables the inputs through
            // SelectionChanged.
            ui_btnRegister.IsEnabled = false;
            InitInputFields(false);
            InitBanderName(string.Empty);

            // May raise Closed, but the setup below still runs.
            _popupType = CheckPopupType(_args);

            switch(_popupType)
            {
                case AStorePpcPopupType.Default:
                case AStorePpcPopupType.MyProfile:
                {
                    ui_cnbCardBander.Visibility = Visibility.Visible;
                    // _currentPurchaseMethodInfo is null on this path, so SetBanders selects the
                    // first issuer.
                    SetBanders(_currentPurchaseMethodInfo);
                    break;
                }
                case AStorePpcPopupType.ByPurchaseNPayment:
                {
                    ui_cnbCardBander.Visibility = Visibility.Visible;
                    SetBanders(_currentPurchaseMethodInfo);
                    InitInputFields(true);
                    // CheckPopupType returns this type only with a non-null issuer, so this
                    // dereference holds.
                    InitBanderName(_currentPurchaseMethodInfo.PurchaseMethodName);
                    // Validates whatever amount is already in the box immediately.
                    CheckNeededPrice(ui_tbxUsePrice.Text.Trim());
                    break;
                }
            }

            // From here on, closing is no longer vetoed.
            _canClose = true;
        }

        private void PrePaidCardSetting_Unloaded(object sender, RoutedEventArgs e)
        {
            // Drops references to the manager and view models so this control no longer keeps them
            // reachable.
            this.Unloaded -= PrePaidCardSetting_Unloaded;
            _manager = null;
            _purchaseNPaymentRef = null;
            _personalProfileVMRef = null;
            _currentPurchaseMethodInfo = null;
            _args = null;
        }

        /// <summary>
        /// 선불카드 팝업의 분기 기준을 체크합니다.
        /// 
        /// 1) Default : 그 외의 경우
        /// 2) MyProfile : 회원정보(PersonalProfile) 화면에서 팝업으로 오픈이 된 경우
        /// 3) ByPurchaseNPayment : 구매 방식 변경 > 선불카드 선택할 때 팝업으로 접근하는 경우
        /// </summary>
        private AStorePpcPopupType CheckPopupType(AStoreObjectArgs args)
        {
            // Also stores the reference that matches the type, and may raise Closed when the
            // required references are missing.
            AStorePpcPopupType result = AStorePpcPopupType.Default;

            if (args == null)
            {
                result = AStorePpcPopupType.Default;
            }
            else if (args.DeliveryObject == null)
            {
                // 설정 메뉴 -> profile.UserControl
                if (args.TempRefPersonalProfileVM != null)
                {
                    result = AStorePpcPopupType.MyProfile;
                    _personalProfileVMRef = args.TempRefPersonalProfileVM;
                }

                // With only a ProfileModifyVM present, the type stays Default and the popup does
                // not close.
                if (args.TempRefPersonalProfileVM == null && args.TempRefProfileModifyVM == null)
                {
                    ClosePopup();
                }
            }
            else
            {
                PurchaseMethodInfo info = args.DeliveryObject as PurchaseMethodInfo;
                _purchaseNPaymentRef = args.TempRef;

                // The purchase flow needs both the issuer and the purchase view model.
                if (info == null || _purchaseNPaymentRef == null)
                {
                    ClosePopup();
                }
                else
                {
                    result = AStorePpcPopupType.ByPurchaseNPayment;
                    _currentPurchaseMethodInfo = info;
                }
            }

            return result;
        }
        
        private void SetBanders(PurchaseMethodInfo selectedInfo)
        {
            // Only the method typed "05" feeds the list; if several match, the last one wins.
            foreach (PurchaseMethod method in StoreCommon.PurchaseMethods)
            {
                if (method.PurchaseMethodType.Equals("05"))
                {
                    ui_cnbCardBander.ItemsSource = method.PurchaseMethodInfos;
                }
            }

            // With no issuers to choose from, the popup closes.
            if (ui_cnbCardBander.Items.Count < 1)
            {
                ClosePopup();
            }
            else
            {
                if (_currentPurchaseMethodInfo != null)
                {
                    // Selects the entry with the same CardCorpSeq; the link is enabled only if
                    // that entry has a WebUri.
                    foreach (PurchaseMethodInfo info in ui_cnbCardBander.Items)
                    {
                        if (info.CardCorpSeq == _currentPurchaseMethodInfo.CardCorpSeq)
                        {
                            ui_cnbCardBander.SelectedIndex = ui_cnbCardBander.Items.IndexOf(info);

                            if (!string.IsNullOrEmpty(info.WebUri))
                                ui_btnPayDealLink.IsEnabled = true;
                        }
                    }
                }
                else // default.
                {
                    // Selecting index 0 fires SelectionChanged, which sets
                    // _currentPurchaseMethodInfo and enables the inputs.
                    ui_cnbCardBander.SelectedIndex = 0;
                    ui_btnPayDealLink.IsEnabled = true;
                }
            }
        }

        private string GetNeededPrice(string sellingPrice, string firstBalance)
        {
            // Returns sellingPrice minus firstBalance, e.g. "50" and "30" give "20", and a balance
            // above the price gives a negative value. Inputs parse with the invariant culture, but
            // the result is formatted with the current culture.
            double selling = 0.0;
            double first = 0.0;
            double result = 0.0;
            
            try
            {
                selling = double.Parse(sellingPrice.Trim(), System.Globalization.CultureInfo.InvariantCulture);
                first = double.Parse(firstBalance.Trim(), System.Globalization.CultureInfo.InvariantCulture);

                result = selling - first;
            }
            catch (Exception excep)
            {
                // On a parse failure the result stays 0 and "0" is returned.
                AStoreLogger.Error(string.Format("{0} : {1}", excep.Message, excep.StackTrace));
            }

            return result.ToString();
        }

        private void ShowBalance(string balance)
        {
            // An empty balance counts as a failure even when resultCode was "0".
            balance = balance.Trim();

            if (string.IsNullOrEmpty(balance))
            {
                ShowError(StringResource.AQuavilorApps189);
                return;
            }
            else
            {
                // Switches to the confirmation panel.
                ui_grdErrorPrePaidCardSetting.Visibility = Visibility.Hidden;
                ui_grdConfirmPrePaidCardSetting.Visibility = Visibility.Visible;
                ui_grdLoginPrePaidCardArea.Visibility = Visibility.Hidden;

                switch (_popupType)
                {
                    case AStorePpcPopupType.MyProfile:
                    {
                        if (_personalProfileVMRef != null)
                        {
                            ShowSingleCardResult(_checkedCardNum, balance);
                            // The flag is set only when the profile view model is present.
                            _personalProfileVMRef.IsEasyBuyPrePaidSetting = true;
                        }

                        break;
                    }
                    case AStorePpcPopupType.ByPurchaseNPayment:
                    {
                        if (_purchaseNPaymentRef != null)
                        {
                            if (_purchaseNPaymentRef.GetCurrentPrepaidInfo != null)
                            {
                                // With a card already registered the price is split: the first
                                // card covers its whole balance and the new card the rest. For
                                // example, with price 50 and first balance 30, the new card
                                // deducts 20.
                                PrepaidInfo firstCardInfo = _purchaseNPaymentRef.GetCurrentPrepaidInfo;

                                ShowDualCardResult(firstCardInfo.CardNumber,
                                    firstCardInfo.Balance,
                                    firstCardInfo.Balance, // neededPrice
                                    _checkedCardNum,
                                    balance,
                                    GetNeededPrice(_purchaseNPaymentRef.GetSellingPrice, firstCardInfo.Balance));
                            }
                            else
                            {
                                // With only one card, it is shown deducting the full selling
                                // price.
                                ShowSingleCardResult(_checkedCardNum, balance, _purchaseNPaymentRef.GetSellingPrice);
                            }

                            // Marks the purchase as PPC-registered and refreshes its balance after
                            // the display is set.
                            _purchaseNPaymentRef.PaymentCase = AStoreChinaSelectCase.PPC_REGISTERED;
                            _purchaseNPaymentRef.UpdatePpcBalance();
                        }

                        break;
                    }
                    default:
                        {
                            ShowSingleCardResult(_checkedCardNum, balance);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Shows the balance only; the deduct row is hidden.
        /// </summary>
        private void ShowSingleCardResult(string cardNum, string balance)
        {
            ui_grdSecondSettingBox.Visibility = Visibility.Hidden;
            ui_tbkFirstCardNumber.Text = cardNum;
            ui_tbkFirstPurchase.Text = string.Format("{0} {1}", balance, StoreCommon.Currency);
            ui_grdFirstDeduct.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Does not change ui_grdFirstDeduct visibility, so the deduct row shows only if nothing
        /// hid it earlier.
        /// </summary>
        private void ShowSingleCardResult(string cardNum, string balance, string deduct)
        {
            ui_grdSecondSettingBox.Visibility = Visibility.Hidden;
            ui_tbkFirstCardNumber.Text = cardNum;
            ui_tbkFirstPurchase.Text = string.Format("{0} {1}", balance, StoreCommon.Currency);
            ui_tbkFirstDeduct.Text = string.Format("{0} {1}", deduct, StoreCommon.Currency);
        }

        private void ShowDualCardResult(string cardNumFirst, string balanceFirst, string deductFirst, 
            string cardNumSecond, string balanceSecond, string deductSecond )
        {
            ui_grdSecondSettingBox.Visibility = Visibility.Visible;
            ui_tbkFirstCardNumber.Text = cardNumFirst;
            ui_tbkFirstPurchase.Text = string.Format("{0} {1}", balanceFirst, StoreCommon.Currency);
            ui_tbkFirstDeduct.Text = string.Format("{0} {1}", deductFirst, StoreCommon.Currency);
            ui_tbkSecondCardNumber.Text = cardNumSecond;
            ui_tbkSecondPurchase.Text = string.Format("{0} {1}", balanceSecond, StoreCommon.Currency);
            ui_tbkSecondDeduct.Text = string.Format("{0} {1}", deductSecond, StoreCommon.Currency);
        }

        private void ShowError(string Message)
        {
            // The error panel replaces both other panels; OnErrorBtn_Click returns to the input
            // panel.
            ui_grdErrorPrePaidCardSetting.Visibility = Visibility.Visible;
            ui_grdConfirmPrePaidCardSetting.Visibility = Visibility.Hidden;
            ui_grdLoginPrePaidCardArea.Visibility = Visibility.Hidden;
            ui_tbkPrePaidCardErrorMessage.Text = Message;
        }

        private void OnEnableRegister()
        {
            // Register needs card number, password and amount non-blank after trimming, plus the
            // agreement checked. The issuer selection is not checked here.
            string cardNum = ui_tbxCardNumber.Text.Trim();
            string pw = ui_pwbPassword.Password.Trim();
            string usePrice = ui_tbxUsePrice.Text.Trim();

            // IsChecked.Value assumes the checkbox is never indeterminate.
            if (string.IsNullOrEmpty(cardNum) || string.IsNullOrEmpty(pw) || string.IsNullOrEmpty(usePrice) || !(ui_chbPayDeal.IsChecked.Value))
            {
                ui_btnRegister.IsEnabled = false;
            }
            else
            {
                ui_btnRegister.IsEnabled = true;
            }
        }

        private void ClosePopup()
        {
            // No-op without a subscriber; callers keep running after it returns.
            if (Closed != null)
                Closed();
        }
    }
}
