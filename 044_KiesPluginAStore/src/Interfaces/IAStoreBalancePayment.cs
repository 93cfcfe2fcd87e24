using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Interfaces
{
    /// <summary>
    /// A checkout paying with the Chinese store's cyber cash or prepaid cards (the checkout view
    /// model, and the older checkout dialog): the account and card dialogs it opens check and hand
    /// back the balances through it.
    /// </summary>
    public interface IAStoreBalancePayment
    {
        PrepaidInfo GetCurrentPrepaidInfo { get; }

        string GetSellingPrice { get; }

        string CheckNeededBalance(string balance);

        void UpdatePpcBalance();

        void InitCyberCashBalance();

        bool UpdateCyberCashBalance(string balance, string id, string pw, string paymentTypeId);
    }
}
