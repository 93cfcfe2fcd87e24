/*
 * Implements the sign-in provider that the store plugin passes into its ContentsProviderInfo.
 * Login reports success and Logout reports failure, and neither changes any state. Every other
 * query or update member throws NotImplementedException, so callers must not reach them.
 */
using System;
using Kies.Plugin.StoreLib.SignIn;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.SevenDigital.Core
{
    public class SevenDigitalSignInProvider : Kies.Plugin.MusicStore.Core.MusicStoreSignInBase
    {
        public override bool Login(string userID, string password)
        {
            // Neither userID nor password is examined, so any pair, null included, counts as a
            // successful login.
            return true;
        }

        public override bool Logout(string userID)
        {
            // Every logout reports failure.
            return false;
        }

        /// <summary>
        /// Nothing in this class raises this event, so subscribers are never notified of sign-in
        /// changes.
        /// </summary>
        public override event EventHandler<Kies.Plugin.StoreLib.SignIn.SignInStateChangedEventArgs> SignInStateChanged;

        public override Kies.Plugin.StoreLib.SignIn.User GetUserInfo()
        {
            throw new NotImplementedException();
        }

        public override bool GetSignInState()
        {
            throw new NotImplementedException();
        }

        public override bool GetAutoSignInState()
        {
            throw new NotImplementedException();
        }

        public override bool GetIsAdult()
        {
            throw new NotImplementedException();
        }

        public override bool GetEnableUseStreaming()
        {
            throw new NotImplementedException();
        }

        public override bool UpdateBillingInfo(IContentsStoreModel model)
        {
            throw new NotImplementedException();
        }

        public override bool UpdateRegisteredDeviceList(IContentsStoreModel deviceList)
        {
            throw new NotImplementedException();
        }

        public override bool UpdateDeviceInfoForKiesHost()
        {
            throw new NotImplementedException();
        }
    }
}
