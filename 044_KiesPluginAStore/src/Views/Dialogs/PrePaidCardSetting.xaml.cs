/*
 * Partial class for a dialog that blocks its own closing until a cash-balance lookup callback has
 * run. The callback reads the result code from the XML reply and either shows the balance or
 * clears the password box and shows a localized error for that code. The popup frame consults
 * Closing, which vetoes every close while _canClose is false.
 */
using Kies.Locale;
using Kies.UI.Dialogs;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// PrePaidCardSetting.xaml에 대한 상호 작용 논리
    /// Ppc 중국향 팝업용
    /// </summary>
    public partial class PrePaidCardSetting: IPopupFrameClosing
    {
        /// <summary>
        /// Starts false, and only CallbackCashBalance sets it to true, so the dialog cannot be
        /// closed before a reply has been handled.
        /// </summary>
        private bool _canClose = false;

        public void Closing(out bool Cancel)
        {
            // Cancel is an out parameter, so it must be assigned on every path; it defaults to
            // allowing the close.
            Cancel = false;

            if (!_canClose)
            {
                Cancel = true;
            }
        }

        /// <summary>
        /// GetCashBalance API의 TG
        /// </summary>
        private void CallbackCashBalance(int requestId, System.Xml.Linq.XDocument xDoc, object obj)
        {
            // When xDoc is null the switch is skipped, so no balance or error message appears.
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
                        // Each known error code clears the entered password before showing its own
                        // message.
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
                    // Unknown codes are placed into the generic message; for example, "5520" is
                    // shown through AQuavilorApps189 with that number inserted.
                    default:
                        ui_pwbPassword.Password = string.Empty;
                        ShowError(string.Format(StringResource.AQuavilorApps189, result));
                        break;
                }
            }


            // Runs on every path, including a null xDoc, so any reply lets the dialog close.
            ui_LoadingAni.Visibility = Visibility.Hidden;
            _canClose = true;
        }
    }
}
