/*
 * Defines event argument types for the store controllers. AStoreSignInNextJobArgs records what
 * should run once sign-in ends: a job type plus at most one payload, chosen by the constructor
 * that was called. The other types carry a single value fixed when they are created: whether the
 * disclaimer was agreed to, or an Apps for me status. AStoreResultValueArgs carries no value.
 */
using System;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Views.Dialogs;

namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// Each constructor sets NextJobType and at most one payload, so every other payload property
    /// stays null. A reader must take the payload that belongs to the job type it handles.
    /// </summary>
    public sealed class AStoreSignInNextJobArgs : AStoreManagedArgs
    {
        private AStoreSignInNextJobType _nextJobType;
        public AStoreSignInNextJobType NextJobType
        {
            get { return _nextJobType; }
        }

        private AStorePurchaseArgs _purchaseArgs;
        public AStorePurchaseArgs PurchaseArgs
        {
            get { return _purchaseArgs; }
        }

        /// <summary>
        /// This field is set only by the constructor that takes
        /// AStorePurchaseHistoryListRequestArgs.
        /// </summary>
        private AStorePurchaseHistoryListRequestArgs _purchaseHistoryArgs;
        public AStorePurchaseHistoryListRequestArgs PurchaseHistoryArgs
        {
            get { return _purchaseHistoryArgs; }
        }

        /// <summary>
        /// PGUri is a plain string, set only by the constructor that takes a string as its second
        /// argument.
        /// </summary>
        private string _pgUri;
        public string PGUri
        {
            get { return _pgUri; }
        }

        private AStoreAddWishListRequestArgs _addWishListArgs;
        public AStoreAddWishListRequestArgs AddWishListArgs
        {
            get { return _addWishListArgs; }
        }

        public AStoreSignInNextJobArgs(AStoreSignInNextJobType nextJobType, AStorePurchaseArgs purchaseArgs)
        {
            _nextJobType = nextJobType;
            _purchaseArgs = purchaseArgs;
        }

        public AStoreSignInNextJobArgs(AStoreSignInNextJobType nextJobType, AStorePurchaseHistoryListRequestArgs purchaseHistoryArgs)
        {
            _nextJobType = nextJobType;
            _purchaseHistoryArgs = purchaseHistoryArgs;
        }

        public AStoreSignInNextJobArgs(AStoreSignInNextJobType nextJobType, string pgUri)
        {
            _nextJobType = nextJobType;
            _pgUri = pgUri;
        }

        public AStoreSignInNextJobArgs(AStoreSignInNextJobType nextJobType, AStoreAddWishListRequestArgs addWishListArgs)
        {
            _nextJobType = nextJobType;
            _addWishListArgs = addWishListArgs;
        }

        /// <summary>
        /// The product whose detail page opens after sign-in.
        /// </summary>
        public AStoreProductDetailRequestArgs GoDetailPageArgs { get; private set; }

        /// <summary>
        /// The product to recommend by e-mail after sign-in.
        /// </summary>
        public AStoreEmailRecommendArgs RecommendEmailArgs { get; private set; }

        /// <summary>
        /// GoDetailPageArgs has a private setter, and only this constructor assigns it.
        /// </summary>
        public AStoreSignInNextJobArgs(AStoreSignInNextJobType nextJobType, AStoreProductDetailRequestArgs goDetailPageArgs)
        {
            _nextJobType = nextJobType;
            GoDetailPageArgs = goDetailPageArgs;
        }

        /// <summary>
        /// RecommendEmailArgs has a private setter, and only this constructor assigns it.
        /// </summary>
        public AStoreSignInNextJobArgs(AStoreSignInNextJobType nextJobType, AStoreEmailRecommendArgs recommendEmailArgs)
        {
            _nextJobType = nextJobType;
            RecommendEmailArgs = recommendEmailArgs;
        }

        /// <summary>
        /// Only the job type is set here; every payload property stays null.
        /// </summary>
        public AStoreSignInNextJobArgs(AStoreSignInNextJobType nextJobType)
        {
            _nextJobType = nextJobType;
        }
    }

    /// <summary>
    /// Sent when the store's disclaimer step ends: whether the user agreed.
    /// </summary>
    public class DisclaimerAgree : EventArgs
    {
        /// <summary>
        /// IsAgree is readonly, so the answer cannot change after the args are created.
        /// </summary>
        public readonly bool IsAgree;

        public DisclaimerAgree(bool isAgree)
        {
            this.IsAgree = isAgree;
        }
    }

    /// <summary>
    /// Sent when the Apps for me agreement state is known.
    /// </summary>
    public class AppsForMeEventArgs : EventArgs
    {
        /// <summary>
        /// Status is readonly and is set once by the constructor.
        /// </summary>
        public readonly AStoreAppsForMeStatus Status;

        public AppsForMeEventArgs(AStoreAppsForMeStatus status)
        {
            this.Status = status;
        }
    }

    /// <summary>
    /// The result handed to a bulk download's completion. No caller reads a member of it yet.
    /// </summary>
    public class AStoreResultValueArgs : EventArgs
    {
    }
}
