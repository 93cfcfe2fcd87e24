/*
 * Routes each manager job to the store core's handlers by job type: plugin and store setup, nation
 * changes, sign-in and sign-out, phone selection, app install and delete, the My Downloads list
 * view, and the wish list, coupon and seller requests. Most cases cast the loose args to the type
 * they need, and when that cast gives null they break out to the common OK result. Several cases
 * show a confirmation popup and do their real work in its callback, so the returned result only
 * says the job was started. Shared fields such as _installList, _downloadList, _downWaitingList2
 * and _myDownArgs are changed here and then handed on to DoNextInstallJob, ShootWaitingItem and
 * RefreshMyDownloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Controllers
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public abstract partial class AStoreCore
    {
        /// <summary>
        /// Returns Canceled only when a store change targets the nation already in use. Returns
        /// Failed only from the install and delete cases. Every other case returns OK, including
        /// one that stops early because its args have the wrong type. RequestID is filled only by
        /// the coupon and seller list cases.
        /// </summary>
        public virtual AStoreJobResultArgs DoManagerJob(AStoreManagerJob jobType, ManagedViewModelBase callerVM, AStoreManagedArgs args)
        {
            // Created up front so the request-based cases can store their RequestID in it before
            // the shared OK at the end.
            AStoreJobResultArgs resultArgs = new AStoreJobResultArgs();
            switch (jobType)
            {
                case AStoreManagerJob.PluginInit:
                    {
                        InitializePlugin();
                        break;
                    }
                case AStoreManagerJob.StoreInit:
                    {
                        // Store init uses the same args type as a store change to carry the nation
                        // code. Any other args type makes this job do nothing, and it still
                        // reports OK.
                        var storeResetArgs = args as AStoreStoreNationInfoArgs;
                        if (storeResetArgs == null) break;
                        StoreInitProcess(storeResetArgs.StoreGALSAREN);
                        break;
                    }
                case AStoreManagerJob.StoreChange:
                    {
                        // [Checkpoint] : argument cast
                        var storeNationArg = args as AStoreStoreNationInfoArgs;
                        if (storeNationArg == null) break;
                        string nextNationGALSARENStr = storeNationArg.StoreGALSAREN;

                        // Choosing the current nation again returns Canceled at once, so no
                        // sign-out, list clearing or store change happens.
                        if (nextNationGALSARENStr == CurrentGALSAREN) { return new AStoreJobResultArgs(AStoreJobResult.Canceled); }

                        string currNationName = GalsarenConverter.GALSARENToCountryName(CurrentGALSAREN);
                        // Only the target country name is passed on below, and only into the
                        // sign-out confirmation popup shown to logged-in users.
                        string newNationName = GalsarenConverter.GALSARENToCountryName(nextNationGALSARENStr);

                        #region ChangeNationProcess

                        // For a logged-in user, sign-out, the clearing of both queues, the
                        // password and the phone selection all come before StoreChangeProcess.
                        // This way the new store starts without session data from the old one.
                        if (CurrentUserLoginState == AStoreUserLoginState.Login)
                        {
                            // With IsGlobalFree the switch happens at once without asking the
                            // user. Otherwise it waits for the user to confirm in a popup.
                            if (StoreCommon.IsGlobalFree)
                            {
                                // [BugFix] Sign out Silently 
                                DoManagerJob(AStoreManagerJob.SignOut, null, null);
                                // The recursive SignOut call above does not read its null args.
                                // After it runs, the install and download queues are emptied, so
                                // nothing queued under the old store stays in them.
                                _installList.Clear();
                                _downloadList.Clear();
                                UserPassword = string.Empty;
                                // Empty identifiers with the NoneOrAll status reset the
                                // selected-phone view model before the store changes.
                                UpdateSelectPhoneVM(new SelectedPhoneChangedArgs(string.Empty, string.Empty, string.Empty, string.Empty, SelectedPhoneStatus.NoneOrAll, false));

                                StoreChangeProcess(storeNationArg);
                            }
                            else
                            {
                                // The callback runs only after the user answers, so the OK below
                                // is returned before any sign-out or store change happens. Any
                                // answer other than OK leaves the user logged in on the current
                                // store.
                                AStoreNextNationArgs nextNationArgs = new AStoreNextNationArgs(newNationName);
                                OpenMessageLayerPopup(AStoreMessageBoxEx.ChangeStoreAskSignOut, nextNationArgs, result =>
                                {
                                    if (result == MessageBoxResult.OK)
                                    {
                                        // [BugFix] Sign out Silently 
                                        DoManagerJob(AStoreManagerJob.SignOut, null, null);
                                        _installList.Clear();
                                        _downloadList.Clear();
                                        UserPassword = string.Empty;
                                        UpdateSelectPhoneVM(new SelectedPhoneChangedArgs(string.Empty, string.Empty, string.Empty, string.Empty, SelectedPhoneStatus.NoneOrAll, false));

                                        StoreChangeProcess(storeNationArg);
                                    }
                                });
                            }

                            // Logged-in paths return here so the reset and store change for
                            // signed-out users below do not run a second time.
                            return new AStoreJobResultArgs(AStoreJobResult.OK);
                        }
                        // Without a login there is nothing to sign out, so only the queues, the
                        // password and the phone selection are reset before switching.
                        _installList.Clear();
                        _downloadList.Clear();
                        UserPassword = string.Empty;
                        UpdateSelectPhoneVM(new SelectedPhoneChangedArgs(string.Empty, string.Empty, string.Empty, string.Empty, SelectedPhoneStatus.NoneOrAll, false));
                        StoreChangeProcess(storeNationArg);

                        #endregion
                    }
                    // Falls through to the shared OK result after StoreChangeProcess.
                    break;
                case AStoreManagerJob.SignIn:
                    {
                        // [Checkpoint] : argument cast
                        var loginArg = args as UserLoginRequestArgs;
                        if (loginArg == null) break;

                        // Name checks apply only when the sign-in leads into a purchase that needs
                        // name verification. A plain sign-in has null NextJobArgs and logs in
                        // directly.
                        if (loginArg.NextJobArgs != null && loginArg.NextJobArgs.NextJobType == AStoreSignInNextJobType.PurchaseNameVerification)
                        {
                            // A user who has not passed name authentication gets the
                            // authentication popup, with LoginJob and the request handed to it
                            // instead of LoginJob being called here.
                            if (!loginArg.NameAuthYn)
                            {
                                // Name authentication Workflow
                                OpenLayerPopup(LayerPopupName.Authentication, new AStoreNameAuthArgs(LoginJob, loginArg));
                            }
                            else
                            {
                                LoginJob(loginArg);
                            }
                        }
                        else
                        {
                            LoginJob(loginArg);
                        }

                        break;
                    }
                case AStoreManagerJob.SignOut:
                    {
                        // The cached purchase history XML, the user's age and the name-auth flag
                        // are per-user data. They are cleared around the downloads refresh, before
                        // UserLogouted is told about the sign-out.
                        _updatedPurchaseHistoryListXML = null;

                        RefreshMyDownloads();

                        _userRealAge = 0;
                        _userNameAuthYn = false;

                        // Called last, after every per-user field handled here has been reset.
                        UserLogouted();

                        break;
                    }

                case AStoreManagerJob.PhoneSelected:
                    {
                        var argObj = args as AStoreObjectArgs;
                        if (argObj == null) break;

                        // DeliveryObject is expected to carry the new phone selection wrapped in
                        // object args.
                        var phoneSelectArgs = argObj.DeliveryObject as SelectedPhoneChangedArgs;
                        // Phone selection sends no request unless the user is logged in. The job
                        // still reports OK.
                        if (CurrentUserLoginState != AStoreUserLoginState.Login) break;

                        // Both branches request the same myPhoneList service and differ only in
                        // the callback. NoItems selects CallbackDeleteMyDeviceFromMyPhoneList, and
                        // any other status selects CallbackInsertMyDeviceToMyPhoneList.
                        if (phoneSelectArgs.SelectType == SelectedPhoneStatus.NoItems)
                        {
                            RequestService(AStoreServiceRequest.myPhoneList,
                            CallbackDeleteMyDeviceFromMyPhoneList, new AStoreRequestArgs());
                        }
                        else
                        {
                            RequestService(AStoreServiceRequest.myPhoneList,
                            CallbackInsertMyDeviceToMyPhoneList, new AStoreRequestArgs());
                        }
                        break;
                    }
                case AStoreManagerJob.InstallApp:
                    {
                        var argObj = args as AStoreObjectArgs;
                        var downItems = argObj.DeliveryObject as List<DownloadStatusItem>;

                        // If CheckPrevPurchaseActionWM returns false, the whole batch fails before
                        // any item is touched.
                        if (!CheckPrevPurchaseActionWM())
                        {
                            AStoreLogger.Error(string.Format("[AStoreCore] Failed to start install for Windows Mobile because other install job is already progress."));
                            return new AStoreJobResultArgs(AStoreJobResult.Failed);
                        }

                        // Items are handled in list order. The loop stops at the first item whose
                        // result is not OK, so later items are skipped and items already queued
                        // stay queued.
                        foreach (var i in downItems)
                        {
                            // Reset for each item and set inside the delegate. Invoke blocks until
                            // the delegate finishes, so the value is final when it is checked
                            // after the call.
                            AStoreJobResult jobResult = AStoreJobResult.OK;
                            // Dispatcher.CurrentDispatcher belongs to the calling thread, and
                            // Invoke runs the delegate at Background priority. A return inside the
                            // delegate ends only the delegate, not DoManagerJob.
                            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
                            {
                                // UpdateYn is saved here and put back after
                                // RefreshMyDownloadsItem, because the update branch below reads
                                // it.
                                bool backupedUodateDatus = i.UpdateYn;

                                // An item that fails CheckInstallPossibility ends the batch with
                                // Failed.
                                if (CheckInstallPossibility(i))
                                {
                                    // 1st. Check AppPath whether is existed or not.
                                    if (i.Status != SideLoadingStatus.Ready && !File.Exists(i.AppPath))
                                    {
                                        // Only items not in Ready status need their local file.
                                        // When that file is missing, the item is removed from
                                        // MyDownloads and the batch fails.
                                        AStoreLogger.Error(string.Format("[AStoreCore] Failed to install {0} because {1} does not exist in local DB.", i.ProductName, i.AppPath));
                                        DownloadManager.RemoveDownloadItemFromDeletePopup(i.Key, DownloadManagerType.MyDownloads);
                                        jobResult = AStoreJobResult.Failed;
                                        return;
                                    }
                                    RefreshMyDownloadsItem(i, true);

                                    i.UpdateYn = backupedUodateDatus; // [BugFix][N0691389] for not loaded specific height StatusTextBlock of our divece

                                    // 동일한 Key에 대하여 AppItem을 직접 설치하는 경우는 MyDownloads와 DownloadStatus에 동일하게 추가하여 관리 한다.
                                    i.IsFromMyDownloads = true;
                                    // If the key is already tracked in DownloadStatus, its old
                                    // entry is removed from both managers. One of the branches
                                    // below then adds it again, so each key appears only once.
                                    if (DownloadManager.GetItemFromKey(i.Key, DownloadManagerType.DownloadStatus) != null)
                                    {
                                        DownloadManager.RemoveDownloadItem(i.Key, DownloadManagerType.Both);
                                    }

                                    // A hacked item is reported in two places, its error message
                                    // in the download manager and an error popup, and the batch
                                    // ends with Failed.
                                    if (i.IsHacked)
                                    {
                                        AStoreLogger.Error(String.Format("[AStoreCore] Failed to install {0} because this app is hacked!.", i.ProductName));
                                        DownloadManager.UpdateErrorMessage(i.Key, String.Format(StringResource.AQuavilorApps135 + "[{0}]", "0xFFFF"));
                                        jobResult = AStoreJobResult.Failed;

                                        OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(String.Format(StringResource.AQuavilorApps135 + "[{0}]", "0xFFFF")), null);
                                        return;
                                    }

                                    string mncStr;
                                    string cscStr;
                                    // MNC and CSC are used only by the two redownload branches,
                                    // which copy them into the request args.
                                    GetMncCsc(out mncStr, out cscStr);

                                    // [Check] Local Binary Check. 
                                    // 이것은 MyPhone 에서 기존에 Local 에서 설치했던 App을 삭제하지 않고 MyPhone으로 접근할 경우에 해당한다.
                                    // 만약에 설치 App이 이미 Validate 하지 않은 경우에는 해시 확인과 동시에 Redownload를 시도한다.
                                    const int newestLocalDataVersion = 14;
                                    // Three conditions trigger a redownload instead of an install:
                                    // the item is not hashed, its LocalDataVer is below 14, or on
                                    // a Bada device a BadaOsp item has an empty AppId or the fixed
                                    // AppId compared here. For example, an item with IsHashed true
                                    // and LocalDataVer 12 takes this branch and leaves it with
                                    // LocalDataVer 14.
                                    if (!i.IsHashed || i.LocalDataVer < newestLocalDataVersion || (AStoreDeviceEngineUtil.IsBadaDevice() && i.ApplType == AStoreApplType.BadaOsp && (string.IsNullOrEmpty(i.AppId) || i.AppId == "xxxxxxxxxx")))
                                    {
                                        // 설치 App이 이미 Validate 하지 않은 경우에는 해시 확인과 동시에 Redownload를 시도한다.
                                        if (!i.IsHashed)
                                        {
                                            AStoreLogger.Information(String.Format("[AStoreCore] {0} is not hashed app! Now start redownload!", i.ProductName));
                                        }
                                        else if (i.LocalDataVer < newestLocalDataVersion)
                                        {
                                            AStoreLogger.Information(String.Format("[AStoreCore] {0}'s local data version {1} is lower than newest local data version {2}! Now start redownload", i.ProductName, i.LocalDataVer, newestLocalDataVersion));
                                        }
                                        else
                                        {
                                            AStoreLogger.Information(String.Format("[AStoreCore] {0} is invalid! Now start redownload!", i.ProductName));
                                        }

                                        i.Status = SideLoadingStatus.Ready; // [BugFix] Desire status to use Wait Item mode.
                                        i.DownloadValue = 0.0;              // reset download progress bar.

                                        i.IsFromMyDownloads = false;  //추가. Resume Download시에는 false 여야 한다.

                                        // The fixed EMailID replaces the item's own one before it
                                        // is copied into the request args built below.
                                        i.EMailID = "ospguestid";
                                        //[ETC] : if item is created from local folder that has not fisnished to up grade to hash edition app, it has EMailID as OspGuestID
                                        //[ETC] : the normal redownload screen cannot redownload in that case since it has EMailID information which is not guest ID.
                                        i.LocalDataVer = newestLocalDataVersion;

                                        _localDataEngine.DeleteAppFromLocalData(i); //Redownload시에 Update가 아니라 Download일 경우에는 Download중에 Local Data에 기존에 저장된 App을 삭제하도록 명시함

                                        // The item is taken out of MyDownloads and added back to
                                        // both managers with its reset status and progress.
                                        DownloadManager.RemoveDownloadItem(i.Key, DownloadManagerType.MyDownloads, true);
                                        DownloadManager.Add(i, DownloadManagerType.Both);

                                        // Now Re-Download process is must be started
                                        AStoreReDownloadCompleteRequestArgs reDownloadRequestArgs =
                                            new AStoreReDownloadCompleteRequestArgs(CurrentShopID, i.ProductId, CurrentSelectedDeviceID, i.OrderID, i.EMailID, i.Key, CurrentGALSAREN, mncStr, cscStr);
                                        AStoreWaitingItem item = new AStoreWaitingItem(reDownloadRequestArgs, WaitingItemMode.ReDownMode, i);
                                        // The redownload is queued as a ReDownMode waiting item
                                        // that wraps both the request args and the item.
                                        // ShootWaitingItem is called right after queuing, here and
                                        // in the update branch.
                                        _downWaitingList2.Add(item);

                                        ShootWaitingItem();
                                    }

                                    // 업데이트를 필요로 하는 경우에는 Validation 로직 검증을 안함.
                                    else if (i.UpdateYn)
                                    {
                                        // Unlike the branch above, an update keeps its EMailID,
                                        // LocalDataVer and local data, and is added only to
                                        // DownloadStatus.
                                        i.Status = SideLoadingStatus.Ready; // [BugFix] Desire status to use Wait Item mode.
                                        i.DownloadValue = 0.0;              // reset download progress bar.

                                        i.IsFromMyDownloads = false;  //추가. Resume Download시에는 false 여야 한다.

                                        DownloadManager.Add(i, DownloadManagerType.DownloadStatus);

                                        // Now Re-Download process is must be started
                                        AStoreReDownloadCompleteRequestArgs reDownloadRequestArgs =
                                            new AStoreReDownloadCompleteRequestArgs(CurrentShopID, i.ProductId, CurrentSelectedDeviceID, i.OrderID, i.EMailID, i.Key, CurrentGALSAREN, mncStr, cscStr);
                                        AStoreWaitingItem item = new AStoreWaitingItem(reDownloadRequestArgs, WaitingItemMode.ReDownMode, i);
                                        _downWaitingList2.Add(item);

                                        ShootWaitingItem();
                                    }
                                    else
                                    {
                                        // Items that are valid and up to date go straight to
                                        // install. They are marked ready, registered with
                                        // DownloadManager for install and appended to
                                        // _installList, and then DoNextInstallJob is called.
                                        i.IsReadyToInstall = true;

                                        DownloadManager.AddForInstall(i);
                                        _installList.Add(i);
                                        DoNextInstallJob();
                                    }
                                }
                                else
                                {
                                    jobResult = AStoreJobResult.Failed;
                                    return;
                                }
                            }));

                            // Any per-item failure stops the batch and is returned at once.
                            if (jobResult != AStoreJobResult.OK)
                            {
                                return new AStoreJobResultArgs(jobResult); ;
                            }
                        }

                        break;
                    }
                case AStoreManagerJob.DeleteApp:
                    {
                        var deleteArg = args as AStoreMyDownDeleteArgs;
                        // An empty list fails at once. A single item and several items differ only
                        // in the confirmation message shown, and the several-item message is given
                        // the count.
                        if (deleteArg.AppList.Count < 1)
                        {
                            return new AStoreJobResultArgs(AStoreJobResult.Failed);
                        }

                        if (deleteArg.AppList.Count == 1)
                        {
                            OpenMessageLayerPopup(AStoreMessageBoxNormal.StoreUmamDownloadDeleteMessagePopup, result =>
                                {
                                    if (result == MessageBoxResult.OK)
                                    {
                                        foreach (var selectAppItem in deleteArg.AppList)
                                        {
                                            // Local data is deleted only after the user presses
                                            // OK, while the OK result of this job is returned
                                            // without waiting for the answer.
                                            _localDataEngine.DeleteAppFromLocalData(selectAppItem);
                                        }

                                        // Exceptions from the MyDownDeleteApps popup are caught
                                        // and dropped, so RefreshMyDownloadsCount still runs after
                                        // the local data has been deleted.
                                        try
                                        {
                                            Popup(PopupName.MyDownDeleteApps, args);
                                        }
                                        catch
                                        {
                                        }

                                        DownloadManager.RefreshMyDownloadsCount();
                                    }
                                });
                        }
                        else
                        {
                            // Do Delete
                            var messageArgs = new AStoreSimpleArgs(deleteArg.AppList.Count.ToString());
                            OpenMessageLayerPopup(AStoreMessageBoxNormal.StoreUmamDownloadsDeleteMessagePopup, messageArgs, result =>
                                {
                                    if (result == MessageBoxResult.OK)
                                    {
                                        foreach (var selectAppItem in deleteArg.AppList)
                                        {
                                            _localDataEngine.DeleteAppFromLocalData(selectAppItem);
                                        }

                                        try
                                        {
                                            Popup(PopupName.MyDownDeleteApps, args);
                                        }
                                        catch
                                        {
                                        }

                                        DownloadManager.RefreshMyDownloadsCount();
                                    }
                                });
                        }

                        break;
                    }
                case AStoreManagerJob.SortMyDownApp:
                case AStoreManagerJob.FilterMyDownApp:
                case AStoreManagerJob.SearchMyDownApp:
                    {
                        var argsObj = args as AStoreObjectArgs;
                        // The three list jobs share one handler. Each sets one field of
                        // _myDownArgs from DeliveryObject and keeps the other two, then
                        // RefreshMyDownloads rebuilds the list from all three. For example, a
                        // search after a filter keeps the filter applied.
                        if (jobType == AStoreManagerJob.SortMyDownApp)
                        {
                            _myDownArgs.Sort = (AStoreMyDownSort)argsObj.DeliveryObject;
                        }
                        else if (jobType == AStoreManagerJob.FilterMyDownApp)
                        {
                            _myDownArgs.Filter = (AStoreMyDownFilter)argsObj.DeliveryObject;
                        }
                        else
                        {
                            _myDownArgs.SearchStr = (string)argsObj.DeliveryObject;
                        }
                        RefreshMyDownloads();
                        break;
                    }
                case AStoreManagerJob.PurchaseCancel:
                    {
                        var simpleArg = args as AStoreSimpleArgs;
                        // The cancelled item's key comes from the string value in the args and is
                        // removed from both managers on every device type.
                        DownloadManager.RemoveDownloadItem(simpleArg.SimpleStringValue, DownloadManagerType.Both);

                        // Only Windows Mobile devices also refresh My Downloads after a cancel.
                        if (AStoreDeviceEngineUtil.IsWindowsMobileDevice() == false) { break; }

                        // [CheckPoint] : WM 와 같은 경우에는 App 을 설치하고 목록에서만 사라지는 것이 아니라 설치 취소 시에도 목록에서 사라져야 하기 때문에.. 
                        // 해당하는 App 은 삭제해 주도록 한다.!!    
                        RefreshMyDownloads();

                        break;
                    }
                case AStoreManagerJob.LoadWishListPanel:
                    {
                        // Skipped for signed-out users. The wishList request is answered through
                        // the callback registered for wishListControl.
                        if (CurrentUserLoginState != AStoreUserLoginState.Login) { break; }

                        // [CheckPoint] : argument cast
                        var loadWishListArgs = args as AStoreWishListRequestArgs;
                        if (loadWishListArgs == null) break;

                        RequestService(AStoreServiceRequest.wishList, GetServiceCallBackFunction(AStoreServiceRequest.wishListControl), loadWishListArgs);

                        break;
                    }
                case AStoreManagerJob.EligibleCouponList:
                    {
                        // [CheckPoint] : argument cast
                        var loadwishListArgs = args as AStoreEligibleCouponListRequestArgs;
                        if (loadwishListArgs == null) break;

                        // The RequestID returned by RequestService is passed back to the caller in
                        // the result.
                        resultArgs.RequestID = RequestService(AStoreServiceRequest.eligibleCouponList, GetServiceCallBackFunction(AStoreServiceRequest.eligibleCouponList), loadwishListArgs);

                        break;
                    }
                case AStoreManagerJob.SellerProductList:
                    {
                        // [CheckPoint] : argument cast
                        var loadSellerArgs = args as AStoreProductListBySellerRequestArgs;
                        if (loadSellerArgs == null) break;

                        resultArgs.RequestID = RequestService(AStoreServiceRequest.productListBySeller, GetServiceCallBackFunction(AStoreServiceRequest.productListBySeller), loadSellerArgs);

                        break;
                    }

                case AStoreManagerJob.DeleteWishList:
                    {
                        var wishListArgs = args as AStoreDeleteWishListRequestArgs;
                        int cnt = 0;
                        // One deleteWishItem request is sent per ID, each with
                        // CallbackDeleteWishItem as its callback. None of them is waited on here.
                        foreach (var wishListId in wishListArgs.WishItemIdList)
                        {
                            var deleteWishItemArgs = new AStoreDeleteWishItemRequestArgs(wishListId);
                            RequestService(AStoreServiceRequest.deleteWishItem, new Action<int, System.Xml.Linq.XDocument, object>(CallbackDeleteWishItem), deleteWishItemArgs);
                            cnt++;
                        }

                        break;
                    }
                // Job types with no case of their own are accepted as OK without doing anything.
                default:
                    {
                        resultArgs.JobResult = AStoreJobResult.OK;
                        return resultArgs;
                    }
            }
            resultArgs.JobResult = AStoreJobResult.OK;
            return resultArgs;
        }
    }
}
