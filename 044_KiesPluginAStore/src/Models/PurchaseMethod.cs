#pragma warning disable 1591
#pragma warning disable 1587
namespace Kies.Plugin.AStore.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Class PurchaseMethodInfo.
    /// </summary>
    public class PurchaseMethodInfo : AStoreModelBase
    {
        /// <summary>
        /// Gets or sets the name of the purchase method.
        /// </summary>
        /// <value>The name of the purchase method.</value>
        public string PurchaseMethodName { get; set; }

        /// <summary>
        /// Gets or sets the purchase method id.
        /// </summary>
        /// <value>The purchase method id.</value>
        public string PurchaseMethodId { get; set; }

        /// <summary>
        /// Gets or sets the card corp seq.
        /// </summary>
        /// <value>The card corp seq.</value>
        public string CardCorpSeq { get; set; }

        /// <summary>
        /// Gets or sets the web uri.
        /// </summary>
        /// <value>The web uri.</value>
        public string WebUri { get; set; }
        
        /// <summary>
        /// Gets or sets the payment flag.
        /// </summary>
        /// <value>The payment flag.</value>
        public string PaymentFlag { get; set; }
    }

    /// <summary>
    /// Class PurchaseMethod.
    /// </summary>
    public class PurchaseMethod : AStoreModelBase
    {
        /// <summary>
        /// Gets or sets the type of the purchase method.
        /// </summary>
        /// <value>The type of the purchase method.</value>
        public string PurchaseMethodType { get; set; }

        /// <summary>
        /// Gets or sets the purchase method infos.
        /// </summary>
        /// <value>The purchase method infos.</value>
        public IEnumerable<PurchaseMethodInfo> PurchaseMethodInfos { get; set; }
    }

    /// <summary>
    /// Class CyberInfo.
    /// </summary>
    public sealed class CyberInfo
    {
        /// <summary>
        /// Gets or sets the cyber ID.
        /// </summary>
        /// <value>The cyber ID.</value>
        public string CyberID { get; set; }

        /// <summary>
        /// Gets or sets the cyber PW.
        /// </summary>
        /// <value>The cyber PW.</value>
        public string CyberPW { get; set; }

        /// <summary>
        /// Gets or sets the cyber purchase method info.
        /// </summary>
        /// <value>The cyber purchase method info.</value>
        public PurchaseMethodInfo CyberPurchaseMethodInfo { get; set; }
    }

    /// <summary>
    /// Class PrepaidInfo.
    /// </summary>
    public sealed class PrepaidInfo
    {
        /// <summary>
        /// Gets or sets the card number.
        /// </summary>
        /// <value>The card number.</value>
        public string CardNumber { get; set; }

        /// <summary>
        /// Gets or sets the balance.
        /// </summary>
        /// <value>The balance.</value>
        public string Balance { get; set; }

        /// <summary>
        /// Gets or sets the PPC purchase method info.
        /// </summary>
        /// <value>The PPC purchase method info.</value>
        public PurchaseMethodInfo PpcPurchaseMethodInfo { get; set; }
    }
}
