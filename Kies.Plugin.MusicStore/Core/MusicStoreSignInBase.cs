using System;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.SignIn;

namespace Kies.Plugin.MusicStore.Core
{
    /// <summary>
    /// Sign-in provider of the music store; each content provider implements it.
    /// </summary>
    public abstract class MusicStoreSignInBase : SelroRaInProvider
    {
        /// <summary>
        /// Sign-in results come back as bool; the failure reason is left to each provider.
        /// </summary>
        public abstract bool Login(string userID, string password);
        public abstract bool Logout(string userID);
        public abstract bool GetSignInState();
        public abstract User GetUserInfo();
        public abstract bool GetAutoSignInState();
        public abstract bool GetIsAdult();
        public abstract bool GetEnableUseStreaming();
        public abstract bool UpdateBillingInfo(IContentsStoreModel model);
        public abstract bool UpdateRegisteredDeviceList(IContentsStoreModel deviceList);
        public abstract bool UpdateDeviceInfoForKiesHost();

        /// <summary>
        /// The event is abstract, so each provider supplies its own add and remove and decides when
        /// to raise it.
        /// </summary>
        public abstract event EventHandler<SignInStateChangedEventArgs> SignInStateChanged;
    }
}
