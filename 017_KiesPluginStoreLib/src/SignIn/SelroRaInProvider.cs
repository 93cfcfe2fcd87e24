/*
 * Logs users in and out, reports sign-in, auto sign-in, adult and streaming flags and user info,
 * updates billing and device data, and raises SignInStateChanged.
 */
using Kies.Plugin.StoreLib.Models;
using System;

namespace Kies.Plugin.StoreLib.SignIn
{
    public interface SelroRaInProvider
    {
        bool Login(string userID, string password);
        bool Logout(string userID);
        bool GetSignInState();
        User GetUserInfo();
        bool GetAutoSignInState();
        bool GetIsAdult();
        bool GetEnableUseStreaming();
        bool UpdateBillingInfo(IContentsStoreModel model);
        bool UpdateRegisteredDeviceList(IContentsStoreModel deviceList);
        bool UpdateDeviceInfoForKiesHost();

        event EventHandler<SignInStateChangedEventArgs> SignInStateChanged;
    }
}
