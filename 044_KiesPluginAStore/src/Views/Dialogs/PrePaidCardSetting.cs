/*
 * Runs a WPF popup that registers a prepaid card through AStoreManager and shows the balance that
 * comes back. On load it sorts its arguments into a PopupType and fills the brand combo box from
 * the shared purchase methods of type "05". Choosing a brand unlocks the card number, password,
 * amount and agreement inputs, and every input event recomputes whether the register button is
 * enabled. The confirm button sends a registerPPC request, and CallbackCashBalance reads the XML
 * reply. A success switches to the result panel, whose layout and view-model updates depend on the
 * PopupType; a failure switches to the error panel.
 */
using System;
using System.Linq;
using Kies.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Xml.Linq;
using Kies.UI.Controls;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using System.Windows.Input;
using Kies.Plugin.AStore.Views.Dialogs;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    public partial class PrePaidCardSetting : UserControl, IPopupFrame
    {
        /// <summary>
        /// Chosen once per load by CheckPopupType from what the arguments carry. CheckNeededPrice
        /// and ShowBalance branch on it.
        /// </summary>
        enum PopupType
        {
            Default, // 기본 내 계정, 간편 구매 등록, 간편 구매 결제 시
            MyProfile, // 결제 히스토리 선후불 공통 버튼 클릭 : 선불 설정을 하지 않았을때
            MyProfileEdit, // 결제 히스토리 선후불 공통 버튼 클릭 : 선불 설정을 했을때
            ByPurchaseNPayment, // 간편 구매 결제 버튼 클릭
        }

        /// <summary>
        /// Stays Default until the Loaded handler runs CheckPopupType.
        /// </summary>
        private PopupType _popupType;

        private AStoreManager _manager;

        private AStoreObjectArgs _args;
        private Kies.Plugin.AStore.Interfaces.IAStoreBalancePayment _purchaseNPaymentRef;
        private PersonalProfileViewModel _personalProfileVMRef;
        private ProfileModifyViewModel _profileModifyVMRef;

        /// <summary>
        /// The brand in use. CheckPopupType sets it for the purchase case, and the combo box
        /// SelectionChanged handler overwrites it on every selection change.
        /// </summary>
        private PurchaseMethodInfo _currentPurchaseMethodInfo;

        /// <summary>
        /// Captured when confirm is clicked, so that ShowBalance can later show the card number the
        /// request was sent with.
        /// </summary>
        private string _checkedCardNum;
        private string _checkedPw;
        private string _checkUsePrice;

        public PrePaidCardSetting(AStoreManager manager, AStoreManagedArgs args)
        {
            // Required to initialize variables
            InitializeComponent();

            _manager = manager;
            // The cast gives null when args is not an AStoreObjectArgs, and CheckPopupType then
            // treats the popup as Default.
            _args = args as AStoreObjectArgs;

            // Setup waits for Loaded so that the XAML controls are in the tree before they are
            // disabled, filled and selected.
            Loaded += OnPrePaidCardSetting_Loaded;
            Unloaded += PrePaidCardSetting_Unloaded;
        }

        private void OnPrePaidCardSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself, so loading the control into the tree again does not
            // rebuild the brand list or reset the inputs.
            Loaded -= OnPrePaidCardSetting_Loaded;

            ui_btnRegister.IsEnabled = false;

            // The inputs start disabled. In the first three popup types, SetBanders selects index
            // 0, and that raises SelectionChanged, which enables them again.
            InitInputFields(false);
            InitBanderName(string.Empty);

            _popupType = CheckPopupType(_args);

            switch (_popupType)
            {
                case PopupType.Default:
                case PopupType.MyProfile:
                case PopupType.MyProfileEdit:
                    ui_cnbCardBander.Visibility = System.Windows.Visibility.Visible;
                    // In these cases _currentPurchaseMethodInfo is still null, so SetBanders
                    // selects the first brand instead of matching one.
                    SetBanders(_currentPurchaseMethodInfo);
                    break;
                case PopupType.ByPurchaseNPayment:
                    ui_cnbCardBander.Visibility = System.Windows.Visibility.Visible;
                    SetBanders(_currentPurchaseMethodInfo);
                    // The purchase case enables the fields and shows the brand name directly. It
                    // then checks the amount already in the box, so the register button reflects
                    // the needed balance from the start.
                    InitInputFields(true);
                    InitBanderName(_currentPurchaseMethodInfo.PurchaseMethodName);

                    CheckNeededPrice(ui_tbxUsePrice.Text.Trim());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 매개변수를 확인하여 자신의 종류를 반환한다.
        /// 이후 종류에 따라 다르게 동작한다.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private PopupType CheckPopupType(AStoreObjectArgs args)
        {
            // The cases are checked in order. When both view models are present, MyProfileEdit
            // wins because its check runs second.
            PopupType type = PopupType.Default;

            if (args == null)
            {
                type = PopupType.Default;
            }
            else
            {
                if (args.DeliveryObject == null)
                {
                    if (args.TempRefPersonalProfileVM != null)
                    {
                        type = PopupType.MyProfile;
                        _personalProfileVMRef = args.TempRefPersonalProfileVM;
                    }

                    if (args.TempRefProfileModifyVM != null)
                    {
                        type = PopupType.MyProfileEdit;
                        _profileModifyVMRef = args.TempRefProfileModifyVM;
                    }

                    if (args.TempRefPersonalProfileVM == null && args.TempRefProfileModifyVM == null)
                    {
                        // ClosePopup only raises Closed, so execution continues and the method
                        // still returns Default.
                        ClosePopup();
                    }
                }
                else
                {
                    PurchaseMethodInfo info = args.DeliveryObject as PurchaseMethodInfo;
                    // The purchase case needs both a PurchaseMethodInfo and a non-null TempRef. If
                    // either is missing, the popup is closed and Default is returned.
                    _purchaseNPaymentRef = args.TempRef;

                    if (info != null && _purchaseNPaymentRef != null)
                    {
                        type = PopupType.ByPurchaseNPayment;
                        _currentPurchaseMethodInfo = info;
                    }
                    else
                    {
                        ClosePopup();
                    }
                }
            }

            return type;
        }

        /// <summary>
        /// 카드 브랜드를 보여줄 뷰에 데이터를 셋팅해준다.
        /// </summary>
        /// <param name="selectedInfo"></param>
        private void SetBanders(PurchaseMethodInfo selectedInfo)
        {
            foreach (PurchaseMethod method in CommonResource.StoreCommon.PurchaseMethods)
            {
                // The loop does not stop at a match, so if several methods have type "05", the
                // last one supplies the items.
                if (method.PurchaseMethodType.Equals("05")) ui_cnbCardBander.ItemsSource = method.PurchaseMethodInfos;
            }

            // No "05" method, or one with no infos, leaves the combo box empty. The popup closes
            // because there is nothing to select.
            if (ui_cnbCardBander.Items.Count < 1)
            {
                ClosePopup();
                return;
            }

            if (_currentPurchaseMethodInfo != null)
            {
                // Matching is by CardCorpSeq. The loop keeps going after a hit, so the last
                // matching item ends up selected. The payment-date link is enabled only when that
                // item has a WebUri.
                foreach (PurchaseMethodInfo info in ui_cnbCardBander.Items)
                {
                    if (info.CardCorpSeq == _currentPurchaseMethodInfo.CardCorpSeq)
                    {
                        ui_cnbCardBander.SelectedIndex = ui_cnbCardBander.Items.IndexOf(info);

                        if (!string.IsNullOrEmpty(info.WebUri))
                        {
                            ui_btnPayDealLink.IsEnabled = true;
                        }
                    }
                }
            }
            else
            {
                // Changing the selection to index 0 raises SelectionChanged, which sets
                // _currentPurchaseMethodInfo and enables the input fields.
                ui_cnbCardBander.SelectedIndex = 0;
                ui_btnPayDealLink.IsEnabled = true;
            }
        }

        private void PrePaidCardSetting_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler and dropping every reference lets the manager, the view models
            // and the args be released once the popup leaves the tree.
            Unloaded -= PrePaidCardSetting_Unloaded;
            _manager = null;

            _purchaseNPaymentRef = null;
            _personalProfileVMRef = null;
            _profileModifyVMRef = null;

            _currentPurchaseMethodInfo = null;

            _args = null;
        }

        #region FormValidation
        /// <summary>
        /// 카드 번호 바뀔 시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCardNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            OnEnableRegister();
        }

        /// <summary>
        /// 비밀번호 바뀔 시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPassword_Changed(object sender, RoutedEventArgs e)
        {
            OnEnableRegister();
        }

        #region NumberValidation
        private void ui_tbxUsePrice_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // The whole composition is rejected if any character is not a digit. For example,
            // "12a" inserts nothing, not "12".
            char[] strTexts = e.Text.ToCharArray();

            for (int i = 0; i < strTexts.Length; ++i)
            {
                char inputChar = strTexts[i];

                if (!char.IsDigit(inputChar))
                {
                    e.Handled = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// 사용 금액 바뀔 시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPrice_TextChanged(object sender, RoutedEventArgs e)
        {
            // The button state is computed from the fields first. For the purchase case,
            // CheckNeededPrice may then override it from the balance check.
            OnEnableRegister();

            TextBox textbox = sender as TextBox;

            if (textbox != null)
            {
                string price = textbox.Text.Trim();

                CheckNeededPrice(price);
            }
        }

        private void CheckNeededPrice(string price)
        {
            if (_popupType == PopupType.ByPurchaseNPayment)
            {
                // CheckNeededBalance answers "0" when the amount is enough, "-1" to close the
                // popup, and anything else as a shortfall.
                string result = _purchaseNPaymentRef.CheckNeededBalance(price);

                if (result.Equals("0"))
                {
                    // 가장 먼저 버튼에 대한 enable/disable 값을 적용한 후,
                    // 각 값들에 따라 버튼의 상태가 변경되므로, 아래 method를 먼저 실행한다.
                    ui_btnRegister.IsEnabled = true;
                    OnEnableRegister();
                }
                else if (result.Equals("-1"))
                {
                    ClosePopup();
                }
                else
                {
                    // The message takes the value CheckNeededBalance returns for an amount of "0",
                    // plus the store currency, formatted into AQuavilorApps214.
                    string errStr = string.Format(CommonResource.StringResource.AQuavilorApps214, _purchaseNPaymentRef.CheckNeededBalance("0"), CommonResource.StoreCommon.Currency);

                    ui_tbkErrorMessage.Text = errStr;
                    ui_grdErrorArea.Visibility = System.Windows.Visibility.Visible;

                    // The register button stays disabled until a later amount change returns "0".
                    ui_btnRegister.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// 카드 결제일 동의 여부 체크 시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPayDeal_Checked(object sender, RoutedEventArgs e)
        {
            OnEnableRegister();
        }

        private void ui_chbPayDeal_Unchecked(object sender, RoutedEventArgs e)
        {
            OnEnableRegister();
        }
        #endregion        

        private void ui_cnbCardBander_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Any exception in this block, including indexing AddedItems, is logged, and the
                // popup is closed.
                _currentPurchaseMethodInfo = e.AddedItems[0] as PurchaseMethodInfo;

                if (_currentPurchaseMethodInfo != null)
                {
                    // A valid brand unlocks the inputs and shows its name in both the checking
                    // panel and the error panel.
                    InitInputFields(true);
                    InitBanderName(_currentPurchaseMethodInfo.PurchaseMethodName);
                }
                else
                {
                    InitInputFields(false);
                    InitBanderName(string.Empty);
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
                ClosePopup();
            }
        }

        #region 버튼 이벤트
        /// <summary>
        /// 확인 버튼
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void OnConfirm_Click(object sender, RoutedEventArgs e)
		{
            // Values are trimmed and kept in fields. ShowBalance later reads _checkedCardNum to
            // label the result.
            _checkedCardNum = ui_tbxCardNumber.Text.Trim();
            _checkedPw = ui_pwbPassword.Password.Trim();
            _checkUsePrice = ui_tbxUsePrice.Text.Trim();

            if (string.IsNullOrEmpty(_checkedCardNum) ||
                string.IsNullOrEmpty(_checkedPw) || 
                string.IsNullOrEmpty(_checkUsePrice) ||
                _currentPurchaseMethodInfo == null)
            {
                // On incomplete input, the brand selection and the password are cleared, the card
                // number and amount are kept, and the error panel is shown.
                ui_cnbCardBander.SelectedIndex = -1;
                ui_tbxCardNumber.Text = _checkedCardNum;
                ui_pwbPassword.Password = _checkedCardNum = _checkedPw = string.Empty;
                ui_tbxUsePrice.Text = _checkUsePrice;
                ui_btnRegister.IsEnabled = false;

                ShowError(CommonResource.StringResource.CAllFieldMullFill);
            }
            else
            {
                // The loading animation stays visible until CallbackCashBalance hides it.
                ui_LoadingAni.Visibility = System.Windows.Visibility.Visible;
                // The request carries the brand's PurchaseMethodId and CardCorpSeq along with the
                // entered card number, password and amount, and the reply is sent to
                // CallbackCashBalance.
                _manager.RequestJob(AStoreServiceRequest.registerPPC, new Action<int, XDocument, object>(CallbackCashBalance), new AStoreRegisterPPCRequestArgs(_currentPurchaseMethodInfo.PurchaseMethodId, _checkedCardNum, _checkedPw, _checkUsePrice, _currentPurchaseMethodInfo.CardCorpSeq));
            }
		}        

        /// <summary>
        /// 취소 버튼
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCancel_Click(object sender, RoutedEventArgs e)
        {
            ClosePopup();
        }

        /// <summary>
        /// 잔액 확인 확인 버튼
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckingAccountOk_Click(object sender, RoutedEventArgs e)
        {
            ClosePopup();
        }

        /// <summary>
        /// 에러 메시지 Ok 버튼
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnErrorBtn_Click(object sender, RoutedEventArgs e)
        {
            // Returns from the error or result panel to the input panel. The values already
            // entered are kept, except the password, which the failure paths clear.
            ui_grdErrorPrePaidCardSetting.Visibility = System.Windows.Visibility.Hidden;
            ui_grdConfirmPrePaidCardSetting.Visibility = System.Windows.Visibility.Hidden;
            ui_grdLoginPrePaidCardArea.Visibility = System.Windows.Visibility.Visible;
        }
        #endregion      

        /// <summary>
        /// 잔액 요청에 대한 콜백
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="xDoc"></param>
        private void CallbackCashBalance(int requestId, XDocument xDoc)
        {
            //2. resultCode = 0일 경우, 성공    
            string resultCode = "9999";

            // A null reply skips all parsing, so no panel changes. Only the loading animation is
            // hidden.
            if (xDoc != null)
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0": // Success  
                        string balance = AStoreXmlUtil.GetElementValue(xDoc.Root, "balance");                    
                        ShowBalance(balance);
                        break;
                    case "5510": // 고객의 비밀번호가 일치하지 않습니다.
                        // Every failure code clears the password, so a retry needs it entered
                        // again.
                        ui_pwbPassword.Password = string.Empty;
                        ShowError(CommonResource.StringResource.AQuavilorApps215);
                        break;
                    case "5511": // 거래가 가능한 고객의 카드가 아닙니다.
                        ui_pwbPassword.Password = string.Empty;
                        ShowError(CommonResource.StringResource.AQuavilorApps216);
                        break;
                    case "5512": // 카드정보가 일치하지 않습니다.
                        ui_pwbPassword.Password = string.Empty;
                        ShowError(CommonResource.StringResource.AQuavilorApps217);
                        break;
                    case "5513": // 카드 사용내역이 없습니다.
                        ui_pwbPassword.Password = string.Empty;
                        ShowError(CommonResource.StringResource.AQuavilorApps222);
                        break;
                    case "5514": // 고객께서 사용하시는 카드사는 공시제외 카드로 결제가능여부 조회가 제한됩니다..
                        ui_pwbPassword.Password = string.Empty;
                        ShowError(CommonResource.StringResource.AQuavilorApps218);
                        break;
                    case "5515": // 고객께서 사용하시는 카드사는 공시제외 카드로 정상적인 등록이 제한되며,사용하시는 고객님의 문의가 제한됩니다.
                        ui_pwbPassword.Password = string.Empty;
                        ShowError(CommonResource.StringResource.AQuavilorApps219);
                        break;
                    // Codes not listed here are shown with the raw resultCode formatted into
                    // AQuavilorApps189.
                    default: // [XXX] An error occurred. Try again.
                        ui_pwbPassword.Password = string.Empty;
                        ShowError(string.Format(CommonResource.StringResource.AQuavilorApps189, resultCode));
                        break;
                }
            }

            // Runs on every path, so the animation never stays visible after a reply.
            ui_LoadingAni.Visibility = System.Windows.Visibility.Hidden;
        }

        private void ShowBalance(string balance)
        {
            //카드 잔액을 보고나서 조회하는 목적에 따라 보여줌.       
            balance = balance.Trim();

            // A balance that is blank or only whitespace counts as a failure. AQuavilorApps189 is
            // then shown without formatting.
            if (string.IsNullOrEmpty(balance))
            {
                ShowError(CommonResource.StringResource.AQuavilorApps189);
            }
            else
            {
                // Switches from the input panel to the result panel before the result text is
                // filled in.
                ui_grdErrorPrePaidCardSetting.Visibility = System.Windows.Visibility.Hidden;
                ui_grdConfirmPrePaidCardSetting.Visibility = System.Windows.Visibility.Visible;
                ui_grdLoginPrePaidCardArea.Visibility = System.Windows.Visibility.Hidden;

                switch (_popupType)
                {
                    case PopupType.MyProfile:
                        if (_personalProfileVMRef != null)
                        {
                            ShowSingleCardResult(_checkedCardNum, balance);
                            // Marks prepaid as set on the profile view model. If the reference is
                            // null, the result panel stays visible without card text.
                            _personalProfileVMRef.IsEasyBuyPrePaidSetting = true;
                        }
                        break;

                    case PopupType.MyProfileEdit:
                        if (_profileModifyVMRef != null)
                        {
                            ShowSingleCardResult(_checkedCardNum, balance);
                            _profileModifyVMRef.IsEasyBuyPrePaidSetting = true;
                        }
                        break;

                    case PopupType.ByPurchaseNPayment:
                        if (_purchaseNPaymentRef != null)
                        {
                            // When a prepaid card is already in use, both cards are shown. The
                            // first card's full balance is used as its deduction, and the new card
                            // covers what remains of the selling price.
                            if (_purchaseNPaymentRef.GetCurrentPrepaidInfo != null)
                            {
                                PrepaidInfo onCardInfo = _purchaseNPaymentRef.GetCurrentPrepaidInfo;

                                string neededBalance = GetNeededPrice(_purchaseNPaymentRef.GetSellingPrice, onCardInfo.Balance);

                                ShowDualCardResult(onCardInfo.CardNumber, onCardInfo.Balance, onCardInfo.Balance, _checkedCardNum, balance, neededBalance);
                            }
                            else
                            {
                                // With no earlier prepaid card, the new card alone is shown, with
                                // the full selling price as its deduction.
                                ShowSingleCardResult(_checkedCardNum, balance, _purchaseNPaymentRef.GetSellingPrice);
                            }

                            // Asks the purchase view to refresh its prepaid balance after the
                            // result is shown.
                            _purchaseNPaymentRef.UpdatePpcBalance();
                        }
                        break;

                    case PopupType.Default:
                    default:
                        ShowSingleCardResult(_checkedCardNum, balance);
                        break;
                }
            }
        }

        private string GetNeededPrice(string sellingPrice, string firstBalance)
        {
            // Both values are parsed with the invariant culture. If either parse fails, the
            // exception is logged and the result stays 0, so "0" is returned.
            double selPrice = 0, firBal = 0, neededPrice = 0;

            try
            {
                selPrice = Double.Parse(sellingPrice.Trim(), System.Globalization.CultureInfo.InvariantCulture);
                firBal = Double.Parse(firstBalance.Trim(), System.Globalization.CultureInfo.InvariantCulture);

                // Example: selling price "1000" and first balance "300" give 700, returned as
                // "700". A balance above the price gives a negative number.
                neededPrice = selPrice - firBal;
            }
            catch (Exception e)
            {
                AStoreLogger.Error(string.Format("{0} : {1}", e.Message, e.StackTrace));
            }

            // The parameterless ToString formats with the current culture.
            return neededPrice.ToString();
        }

        private void ShowSingleCardResult(string cardNum, string balance)
        {
            // The single-card layout hides the second card box and the deduction line, so only the
            // number and the balance remain.
            ui_grdSecondSettingBox.Visibility = System.Windows.Visibility.Hidden;

            ui_tbkFirstCardNumber.Text = cardNum;
            // [XXX] 카드 잔액
            ui_tbkFirstPurchase.Text = string.Format("{0} {1}", balance, CommonResource.StoreCommon.Currency);
            // [XXX] 결제
            ui_grdFirstDeduct.Visibility = System.Windows.Visibility.Hidden;
        }
        
        /// <summary>
        /// Fills the deduction text for the purchase case. The visibility of ui_grdFirstDeduct is
        /// left as it is.
        /// </summary>
        private void ShowSingleCardResult(string cardNum, string balance, string deduct)
        {
            ui_grdSecondSettingBox.Visibility = System.Windows.Visibility.Hidden;

            ui_tbkFirstCardNumber.Text = cardNum;
            // [XXX] 카드 잔액
            ui_tbkFirstPurchase.Text = string.Format("{0} {1}", balance, CommonResource.StoreCommon.Currency);
            // [XXX] 결제
            ui_tbkFirstDeduct.Text = string.Format("{0} {1}", deduct, CommonResource.StoreCommon.Currency);
        }

        private void ShowDualCardResult(string cardNumFirst, string balanceFirst, string deductFirst, string cardNumSecond, string balanceSecond, string deductSecond)
        {
            // Shows the second card box. The first row holds the card already in use, and the
            // second holds the newly entered card.
            ui_grdSecondSettingBox.Visibility = System.Windows.Visibility.Visible;

            ui_tbkFirstCardNumber.Text = cardNumFirst;
            // [XXX] 카드 잔액
            ui_tbkFirstPurchase.Text = string.Format("{0} {1}", balanceFirst, CommonResource.StoreCommon.Currency);
            // [XXX] 결제
            ui_tbkFirstDeduct.Text = string.Format("{0} {1}", deductFirst, CommonResource.StoreCommon.Currency);

            ui_tbkSecondCardNumber.Text = cardNumSecond;
            // [XXX] 카드 잔액
            ui_tbkSecondPurchase.Text = string.Format("{0} {1}", balanceSecond, CommonResource.StoreCommon.Currency);
            // [XXX] 결제
            ui_tbkSecondDeduct.Text = string.Format("{0} {1}", deductSecond, CommonResource.StoreCommon.Currency);
        }

        /// <summary>
        /// Shows only the error panel. The input and result panels are hidden until
        /// OnErrorBtn_Click switches back.
        /// </summary>
        private void ShowError(string Message)
        {
            ui_grdErrorPrePaidCardSetting.Visibility = System.Windows.Visibility.Visible;
            ui_grdConfirmPrePaidCardSetting.Visibility = System.Windows.Visibility.Hidden;
            ui_grdLoginPrePaidCardArea.Visibility = System.Windows.Visibility.Hidden;

            ui_tbkPrePaidCardErrorMessage.Text = Message;
        }

        #region  ControlSetting
        /// <summary>
        /// 등록 버튼의 상태를 정의하는 메소드, 입력 값들에 따른 버튼 상태 변경
        /// </summary>
        private void OnEnableRegister()
        {
            // The button is enabled only when the card number, password and amount are non-empty
            // after trimming and the agreement box is checked.
            string cardNum = ui_tbxCardNumber.Text.Trim();
            string pw = ui_pwbPassword.Password.Trim();
            string price = ui_tbxUsePrice.Text.Trim();

            if (string.IsNullOrEmpty(cardNum) ||
                string.IsNullOrEmpty(pw) ||
                string.IsNullOrEmpty(price) ||
                !ui_chbPayDeal.IsChecked.Value)
            {
                ui_btnRegister.IsEnabled = false;
            }
            else
            {
                ui_btnRegister.IsEnabled = true;
            }
        }

        // "카드 결제일 이동"을 클릭하였을 때
        private void OnPayDealLink_Click(object sender, RoutedEventArgs e)
        {
            // A URL is opened with the default shell handler only when the current brand has a
            // WebUri that AStoreUtil.IsValidUrl accepts. Failures are logged, not shown.
            if (_currentPurchaseMethodInfo != null && !string.IsNullOrEmpty(_currentPurchaseMethodInfo.WebUri))
            {
                if (AStoreUtil.IsValidUrl(_currentPurchaseMethodInfo.WebUri))
                {
                    try
                    {
                        System.Diagnostics.Process.Start(_currentPurchaseMethodInfo.WebUri);
                    }
                    catch (Exception ex)
                    {
                        AStoreLogger.Error("[PrePaidCardSetting] An exception has occurred while start process!", ex);
                    }
                }
                else
                {
                    AStoreLogger.Error(string.Format("[PrePaidCardSetting] Invalid URL : {0}", _currentPurchaseMethodInfo.WebUri));
                }
            }
        }

        /// <summary>
        /// 팝업 창을 닫는 메소드
        /// </summary>
        private void ClosePopup()
        {
            // Closed is raised only when someone has subscribed. Otherwise closing does nothing.
            if (Closed != null)
            {
                Closed();
            }
        }
        #endregion

        /// <summary>
        /// [CardBander] 초기값
        /// </summary>
        /// <param name="isEnable"></param>
        private void InitInputFields(bool isEnable)
        {
            // The payment-date link button is toggled together with the inputs. SetBanders may
            // enable it separately.
            ui_tbxCardNumber.IsEnabled = isEnable;
            ui_pwbPassword.IsEnabled = isEnable;
            ui_tbxUsePrice.IsEnabled = isEnable;
            ui_chbPayDeal.IsEnabled = isEnable;
            ui_btnPayDealLink.IsEnabled = isEnable;
        }

        private void InitBanderName(string name)
        {
            // The same name goes to the checking panel and the error panel so that both show the
            // current brand.
            ui_tbkCheckingBanderName.Text = name;
            ui_tbkErrBanderName.Text = name;
        }

        public event Close Closed;

        #region IPopupFrame 멤버 (Not used)

        /// <summary>
        /// Does nothing. The popup closes only through the Closed event raised by ClosePopup.
        /// </summary>
        public void Close()
        {
        }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            // Forwards the title to a subscriber of TitleChange, if there is one.
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        public bool DialogResult
        {
            get;
            set;
        }
        #endregion      
    }
}
