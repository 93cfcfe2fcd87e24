/*
 * Dispatches the plugin's manager jobs. One entry method switches on the job type and casts the
 * loosely typed argument to the type that job expects. When the cast fails, it skips the job's
 * work and still reports OK. The store-change, sign-in, sign-out, install and delete flows reset
 * or update shared fields (the install and download lists, the cached password, the purchase
 * history XML and the My Downloads sort and filter settings) and drive DownloadManager, the local
 * data engine and the waiting queue. Several branches finish their work later in popup callbacks,
 * so a returned OK means the job was started, not that it completed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Controllers
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// AStorePlugin의 핵심 클래스
    /// </summary>
    public abstract partial class AStoreCore
    {
        /// <summary>
        /// Runs one manager job. The result is OK on fall-through, even when args is null or of
        /// another type; only the early returns report Canceled or Failed. RequestID is filled only
        /// for the coupon-list and seller-detail jobs. Store change calls this method again with
        /// SignOut and null args, which works because that case never reads args.
        /// </summary>
        public virtual AStoreJobResultArgs DoManagerJob(AStoreManagerJob jobType, ManagedViewModelBase callerVM, AStoreManagedArgs args)
        {
            // The shared result object. The fall-through path at the end overwrites its JobResult
            // with OK, so the cases only add a RequestID to it.
            AStoreJobResultArgs result = new AStoreJobResultArgs();
            AStoreObjectArgs dataArg = null;
            List<DownloadStatusItem> downloadStatusItemArray = null;

            // A job type with no matching case does nothing and falls through to the OK result.
            switch (jobType)
            {
                case AStoreManagerJob.PluginInit:
                    InitializePlugin();
                    break;

                case AStoreManagerJob.StoreInit:
                    AStoreStoreNationInfoArgs nationInfoArg = args as AStoreStoreNationInfoArgs;
                    if (nationInfoArg != null)
                    {
                        // Only the GALSAREN value of the nation argument is passed to the init
                        // process.
                        StoreInitProcess(nationInfoArg.StoreGALSAREN);
                    }
                    break;

                case AStoreManagerJob.StoreChange:
                    AStoreStoreNationInfoArgs storeNationArg = args as AStoreStoreNationInfoArgs;
                    if (storeNationArg != null)
                    {
                        string changingGALSAREN = storeNationArg.StoreGALSAREN;
                        // Choosing the store already in use returns Canceled at once, before any
                        // sign-out, list reset or popup.
                        if (changingGALSAREN == CurrentGALSAREN)
                        {
                            return new AStoreJobResultArgs(AStoreJobResult.Canceled);
                        }

                        string fromCountry = GalsarenConverter.GALSARENToCountryName(CurrentGALSAREN);
                        // toCountry is the name shown in the confirmation popup below.
                        string toCountry = GalsarenConverter.GALSARENToCountryName(changingGALSAREN);
                        // In the ITAN state the user is signed out before the store changes. Any
                        // other state takes the else branch, which does the same reset without
                        // signing out.
                        if (CurrentUserLoginState == AStoreUserLoginState.ITAN)
                        {
                            #region Login State

                            // When IsGlobalFree is set or the current GALSAREN is "460" or "450",
                            // the change runs at once. Otherwise the user must confirm it in a
                            // popup first.
                            if (StoreCommon.IsGlobalFree || CurrentGALSAREN == "460" || CurrentGALSAREN == "450")
                            {
                                // The order matters: sign out, then empty the install and download
                                // lists and the cached password, then clear the selected phone,
                                // and only then run StoreChangeProcess. This way the new store
                                // starts with no queued work.
                                DoManagerJob(AStoreManagerJob.SignOut, null, null);
                                _installList.Clear();
                                _downloadList.Clear();
                                CachedUserPassword = string.Empty;
                                // Clears the selected phone with empty identifiers and the
                                // NoneOrAll status.
                                UpdateSelectPhoneVM(new SelectedPhoneChangedArgs(string.Empty, string.Empty, string.Empty, string.Empty, SelectedPhoneStatus.NoneOrAll, false));
                                StoreChangeProcess(storeNationArg);
                            }
                            else
                            {
                                AStoreNextNationArgs nextGALSAREN = new AStoreNextNationArgs(toCountry);
                                // The confirmation is asynchronous. The reset and store change run
                                // only in this callback on OK; any other answer leaves the store
                                // and session as they were.
                                this.OpenMessageLayerPopup(AStoreMessageBoxEx.MessageCountryChange, nextGALSAREN, (MessageBoxResult messageResult) =>
                                {
                                    if (messageResult == MessageBoxResult.OK)
                                    {
                                        DoManagerJob(AStoreManagerJob.SignOut, null, null);
                                        _installList.Clear();
                                        _downloadList.Clear();
                                        CachedUserPassword = string.Empty;
                                        UpdateSelectPhoneVM(new SelectedPhoneChangedArgs(string.Empty, string.Empty, string.Empty, string.Empty, SelectedPhoneStatus.NoneOrAll, false));
                                        StoreChangeProcess(storeNationArg);
                                    }

                                });
                            }

                            // Returns OK as soon as the popup is opened, before the user answers,
                            // so the caller cannot tell whether the store actually changed.
                            return new AStoreJobResultArgs(AStoreJobResult.OK);

                            #endregion
                        }
                        else
                        {
                            // The same reset as the signed-in path, without the sign-out.
                            _installList.Clear();
                            _downloadList.Clear();
                            CachedUserPassword = string.Empty;
                            UpdateSelectPhoneVM(new SelectedPhoneChangedArgs(string.Empty, string.Empty, string.Empty, string.Empty, SelectedPhoneStatus.NoneOrAll, false));
                            StoreChangeProcess(storeNationArg);
                        }
                    }
                    break;

                case AStoreManagerJob.SignIn:
                    UserLoginRequestArgs userLoginArg = args as UserLoginRequestArgs;
                    if (userLoginArg != null)
                    {
                        // Only three follow-up jobs (PurchaseNameVerification, AddWishList and
                        // ProductDetail) go through the name check. Every other sign-in, including
                        // one with no NextJobArgs, logs in directly.
                        if (userLoginArg.NextJobArgs != null
                            && (userLoginArg.NextJobArgs.NextJobType == AStoreSignInNextJobType.PurchaseNameVerification
                            || userLoginArg.NextJobArgs.NextJobType == AStoreSignInNextJobType.AddWishList
                            || userLoginArg.NextJobArgs.NextJobType == AStoreSignInNextJobType.ProductDetail))
                        {
                            // For GALSAREN "450" these follow-up jobs need name verification first.
                            // LoginJob is handed to the popup as its continuation, so sign-in only
                            // proceeds from there.
                            if (CurrentGALSAREN == "450" && !userLoginArg.NameAuthYn)
                            {
                                Popup(PopupName.NameCheck, new AStoreNameAuthArgs(LoginJob, userLoginArg));
                            }
                            else
                            {
                                // Reached when the store is not "450" or the request already
                                // carries NameAuthYn, so no name check is needed.
                                LoginJob(userLoginArg);
                            }
                        }
                        else
                        {
                            LoginJob(userLoginArg);
                        }
                    }

                    // Runs after every SignIn call, even when args is not a UserLoginRequestArgs
                    // and no login was attempted.
                    this.RefreshDownLoadStatusItems();
                    break;

                case AStoreManagerJob.SignOut:
                    // Drops both cached purchase history XML values so the next signed-in user
                    // does not reuse them.
                    _updatedPurchaseHistoryListXML = null;
                    _limitedPurchaseHistoryListXML = null;
                    RefreshMyDownloads();
                    // Resets the user-specific values: age, name verification flag and
                    // recommendation consent. It then refreshes the download status items and
                    // calls UserLogouted last.
                    _userRealAge = 0;
                    _userNameAuthYn = false;
                    StoreCommon.IsAgreeRecommend = false;
                    this.RefreshDownLoadStatusItems();
                    this.UserLogouted();
                    break;

                case AStoreManagerJob.PhoneSelected:
                    dataArg = args as AStoreObjectArgs;
                    if (dataArg != null)
                    {
                        object selectedPhone = dataArg.DeliveryObject;
                    }
                    break;

                case AStoreManagerJob.InstallApp:
                    dataArg = args as AStoreObjectArgs;
                    if (dataArg != null)
                    {
                        // The delivery object is expected to be a List<DownloadStatusItem>, with
                        // one entry per app chosen for install.
                        downloadStatusItemArray = dataArg.DeliveryObject as List<DownloadStatusItem>;

                        //Windows Mobile이면 앱을 여러개 설치할 수 없도록 조건을 체크
                        if (AStoreDeviceEngineUtil.IsWindowsMobileDevice() && downloadStatusItemArray.Count > 1)
                        {
                            AStoreLogger.Error("[MyDownloadsViewModel] Failed to install apps because Windows Mobile device cannot install multiple apps!");
                            this.OpenMessageLayerPopup(AStoreMessageBoxNormal.InfoMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps274), null);
                            // The whole batch is rejected with an info popup; no item in the list
                            // is processed.
                            return new AStoreJobResultArgs(AStoreJobResult.Failed);
                        }

                        //Windows Mobile인 경우 Install Now를 여러번 누를 수 없도록 체크
                        if (!this.CheckPrevPurchaseActionWM())
                        {
                            AStoreLogger.Error(string.Format("[AStoreCore] Failed to start install for Windows Mobile because other install job is already progress."));
                            // Fails before any item is touched, with no popup.
                            return new AStoreJobResultArgs(AStoreJobResult.Failed);
                        }

                        //Android이면 해당 하는 경우에 안내문을 보여줌
                        if (AStoreDeviceEngineUtil.IsAndroidDevice())
                        {
                            //Quavilor account login 팝업에서 보이는 안내문을 보이지 않도록 하는 설정파일변수가 False라면 팝업을 보여줌
                            if (!Kies.Plugin.AStore.Properties.Settings.Default.IsCheckedAndroidPopupInstall)
                            {
                                // The guide popup is informational. Installation continues without
                                // waiting for the user to close it.
                                this.OpenLayerPopup(LayerPopupName.AboutAndroidPhone, new AStoreObjectArgs(AndroidGuidPopupType.INSTALL_STARTED));
                            }
                        }

                        //여러개의 앱을 선택해서 설치할 수 있기 때문에 for문으로 처리
                        for (int index = 0; index < downloadStatusItemArray.Count; index++)
                        {
                            // Items are processed in list order. The first item that fails stops
                            // the loop and returns its failure. Items before it stay queued, and
                            // items after it are never looked at.
                            DownloadStatusItem installalbeAppItem = downloadStatusItemArray[index];
                            AStoreJobResult installStatus = AStoreJobResult.OK;

                            // Invoke blocks until the action finishes, so installStatus, written
                            // inside the action, is final when it is checked after the call.
                            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
                            {
                                //Phone upgrade에서 설치 시 서버와 로컬DB를 row로 비교해고 wifi일 경우 FC8을 이용해 업데이트 체크를 함
                                //이때 다운로드 항목에 UpdateYn이 false로 초기화되므로 true였을 때 false로 바뀌는 것을 방지하기 위해 기존의 값을 임시저장해 놓음.
                                bool updateState = installalbeAppItem.UpdateYn;

                                // An item that fails CheckInstallPossibility stops the whole batch
                                // with Failed, and nothing else is shown here.
                                if (!this.CheckInstallPossibility(installalbeAppItem))
                                {
                                    installStatus = AStoreJobResult.Failed;
                                    return;
                                }

                                // Items in Ready status skip the file check. For any other item
                                // whose AppPath file is missing, the entry is removed from My
                                // Downloads and the batch fails.
                                if (installalbeAppItem.Status != SideLoadingStatus.Ready && !File.Exists(installalbeAppItem.AppPath))
                                {
                                    AStoreLogger.Error(string.Format("[AStoreCore] Failed to install {0} because {1} does not exist in local DB.", installalbeAppItem.ProductName, installalbeAppItem.AppPath));
                                    DownloadManager.RemoveDownloadItemFromDeletePopup(installalbeAppItem.Key, DownloadManagerType.MyDownloads);
                                    installStatus = AStoreJobResult.Failed;
                                    return;
                                }

                                this.RefreshMyDownloadsItem(installalbeAppItem, true);
                                installalbeAppItem.UpdateYn = updateState;
                                // Marks the item as coming from My Downloads. The redownload and
                                // update paths below set this back to false.
                                installalbeAppItem.IsFromMyDownloads = true;

                                // If the same key is already in the download-status list, it is
                                // first removed from both lists. This keeps the item from being
                                // listed twice when it is re-added below.
                                if (DownloadManager.GetItemFromKey(installalbeAppItem.Key, DownloadManagerType.DownloadStatus) != null)
                                {
                                    DownloadManager.RemoveDownloadItem(installalbeAppItem.Key, DownloadManagerType.Both, false);
                                }

                                // A hacked item fails. The error text with the "0xFFFF" suffix is
                                // written both to its download entry and to an error popup.
                                if (installalbeAppItem.IsHacked)
                                {
                                    AStoreLogger.Error(string.Format("[AStoreCore] Failed to install {0} because this app is hacked!.", installalbeAppItem.ProductName));
                                    DownloadManager.UpdateErrorMessage(installalbeAppItem.Key, string.Format(StringResource.AQuavilorApps135 + "[{0}]", "0xFFFF"));
                                    installStatus = AStoreJobResult.Failed;
                                    this.OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(string.Format(StringResource.AQuavilorApps135 + "[{0}]", "0xFFFF")), null);
                                    return;
                                }

                                string mnc, csc;
                                // The mnc and csc values are used only by the redownload requests
                                // built below.
                                this.GetMncCsc(out mnc, out csc);

                                // Items whose LocalDataVer is below this value are downloaded
                                // again and then stamped with it. For example, an item at 13 meets
                                // 13 < 14, is queued for redownload and gets LocalDataVer 14.
                                int localDataVer = 14;
                                //로컬DB가 Hash를 지원하지 않거나 버전이 낮은 경우 다시 다운로드 함
                                //차단앱의 경우도 AppId가 없는 경우이므로 재설치대상에 포함
                                if (!installalbeAppItem.IsHashed || installalbeAppItem.LocalDataVer < localDataVer
                                    || (AStoreDeviceEngineUtil.IsBadaDevice()
                                        && installalbeAppItem.ApplType != AStoreApplType.Native_Widget
                                        && (string.IsNullOrEmpty(installalbeAppItem.AppId)
                                            || installalbeAppItem.AppId == "xxxxxxxxxx")))
                                {
                                    //해당 앱이 Hash를 지원하지 않거나, 로컬DB 버전이 낮거나
                                    if (!installalbeAppItem.IsHashed)
                                    {
                                        AStoreLogger.Information(string.Format("[AStoreCore] {0} is not hashed app! Now start redownload!", installalbeAppItem.ProductName));
                                    }
                                    else if (installalbeAppItem.LocalDataVer < localDataVer)
                                    {
                                        AStoreLogger.Information(string.Format("[AStoreCore] {0}'s local data version {1} is lower than newest local data version {2}! Now start redownload", installalbeAppItem.ProductName, installalbeAppItem.LocalDataVer, localDataVer));
                                    }
                                    else //차단앱
                                    {
                                        // This branch is reached only when the item is hashed and
                                        // its version is current, so the Bada AppId clause is the
                                        // one that matched.
                                        AStoreLogger.Information(string.Format("[AStoreCore] {0} is invalid! Now start redownload!", installalbeAppItem.ProductName));
                                    }

                                    // On the redownload path, the item is reset to Ready with zero
                                    // progress, its local record is deleted, and it is removed
                                    // from My Downloads. It is then added back to both lists, and
                                    // a ReDownMode waiting item is queued for ShootWaitingItem.
                                    installalbeAppItem.Status = SideLoadingStatus.Ready;
                                    installalbeAppItem.DownloadValue = 0;
                                    
                                    installalbeAppItem.IsFromMyDownloads = false;
                                    // EMailID is replaced with a fixed value before the request
                                    // args are built. The redownload request therefore carries
                                    // that value, not the item's earlier EMailID.
                                    installalbeAppItem.EMailID = "ospguestid";
                                    installalbeAppItem.LocalDataVer = localDataVer;

                                    // The local record is deleted before the list changes, so the
                                    // later refresh of My Downloads does not bring the entry back
                                    // from local data.
                                    _localDataEngine.DeleteAppFromLocalData(installalbeAppItem);

                                    DownloadManager.RemoveDownloadItem(installalbeAppItem.Key, DownloadManagerType.MyDownloads, true);

                                    DownloadManager.Add(installalbeAppItem, DownloadManagerType.Both);

                                    // The request captures the shop, product, device, order,
                                    // email, key, GALSAREN, mnc and csc as they are when the item
                                    // is queued.
                                    AStoreReDownloadCompleteRequestArgs reDownArg = new AStoreReDownloadCompleteRequestArgs(this.CurrentShopID, installalbeAppItem.ProductId, this.CurrentSelectedDeviceID, installalbeAppItem.OrderID, installalbeAppItem.EMailID, installalbeAppItem.Key, this.CurrentGALSAREN, mnc, csc);
                                    AStoreWaitingItem queueItem = new AStoreWaitingItem(reDownArg, WaitingItemMode.ReDownMode, installalbeAppItem);
                                    _downWaitingList2.Add(queueItem);

                                    ShootWaitingItem();
                                    // This return leaves only the dispatched action. installStatus
                                    // stays OK, so the loop goes on to the next item.
                                    return;
                                }

                                // The update path differs from the redownload path: the local
                                // record and EMailID are kept, and the item is added only to the
                                // DownloadStatus list.
                                if (installalbeAppItem.UpdateYn == true)
                                {
                                    //Update Waiting Work
                                    installalbeAppItem.Status = SideLoadingStatus.Ready;
                                    installalbeAppItem.DownloadValue = 0;

                                    installalbeAppItem.IsFromMyDownloads = false;

                                    DownloadManager.Add(installalbeAppItem, DownloadManagerType.DownloadStatus);

                                    AStoreReDownloadCompleteRequestArgs reDownArg = new AStoreReDownloadCompleteRequestArgs(this.CurrentShopID, installalbeAppItem.ProductId, this.CurrentSelectedDeviceID, installalbeAppItem.OrderID, installalbeAppItem.EMailID, installalbeAppItem.Key, this.CurrentGALSAREN, mnc, csc);
                                    AStoreWaitingItem queueItem = new AStoreWaitingItem(reDownArg, WaitingItemMode.ReDownMode, installalbeAppItem);
                                    _downWaitingList2.Add(queueItem);

                                    // My Downloads is refreshed before ShootWaitingItem starts the
                                    // queue.
                                    RefreshMyDownloads();
                                    ShootWaitingItem();
                                    return;
                                }
                                else
                                {
                                    // The plain install path, for a hashed, current item with no
                                    // pending update. The item is marked ready and handed to the
                                    // install queue.
                                    bool isRefresh = false;
                                    //로컬DB가 Hash를 지원하고, 버전이 순정버전 이상이면 정상
                                    //기기에 다른 버전의 앱이 설치되어 있으면 서버가 업데이트를 내려 줄 것이므로 해당 Download상태 아이템을 Ready로 변경하여 Install Queue에 등록
                                    if (installalbeAppItem.Status == SideLoadingStatus.NotInstalled)
                                    {
                                        // Only items that were NotInstalled cause a My Downloads
                                        // refresh after they are added for install.
                                        isRefresh = true;
                                    }
                                    installalbeAppItem.IsReadyToInstall = true;
                                    DownloadManager.AddForInstall(installalbeAppItem);

                                    if (isRefresh)
                                        RefreshMyDownloads();

                                    // _installList is the list that a store change empties.
                                    // DoNextInstallJob is called once for each item added here.
                                    _installList.Add(installalbeAppItem);

                                    DoNextInstallJob();
                                    return;
                                }
                            }));

                            // Any status other than OK ends the job at once with that status.
                            if (installStatus != AStoreJobResult.OK)
                            {
                                return new AStoreJobResultArgs(installStatus);
                            }
                        }
                    }
                    break;

                case AStoreManagerJob.DeleteApp:
                    AStoreMyDownDeleteArgs deleteArg = args as AStoreMyDownDeleteArgs;
                    if (deleteArg != null)
                    {
                        // An empty AppList fails at once, without a confirmation popup.
                        if (deleteArg.AppList.Count < 1)
                        {
                            return new AStoreJobResultArgs(AStoreJobResult.Failed);
                        }
                        else if (deleteArg.AppList.Count == 1)
                        {
                            // A single app gets the DeleteApp prompt. More than one app gets the
                            // DeleteApps prompt with the count as its text. Both callbacks do the
                            // same work on OK.
                            this.OpenMessageLayerPopup(AStoreMessageBoxNormal.DeleteApp,
                                (MessageBoxResult messageResult) =>
                                {
                                    if (MessageBoxResult.OK == messageResult)
                                    {
                                        // On OK the steps run in order: the local records are
                                        // deleted, the MyDownDeleteApps popup gets the original
                                        // args, and the update and inactive counts are recomputed
                                        // and passed to DownloadManager.
                                        foreach (DownloadStatusItem item in deleteArg.AppList)
                                        {
                                            this._localDataEngine.DeleteAppFromLocalData(item);
                                        }

                                        // Exceptions from the popup are swallowed, so the counts
                                        // below are still refreshed.
                                        try
                                        {
                                            this.Popup(PopupName.MyDownDeleteApps, args);
                                        }
                                        catch
                                        {
                                        }

                                        int updateCnt, inactiveCnt;
                                        this.RefreshUpdateNotInstalledCount(out updateCnt, out inactiveCnt);
                                        DownloadManager.SetMyDownloadsCount(updateCnt, inactiveCnt);
                                    }
                                });
                        }
                        else
                        {
                            // The count becomes the message text. For example, three selected apps
                            // pass "3".
                            AStoreSimpleArgs messageArgs = new AStoreSimpleArgs(deleteArg.AppList.Count.ToString());
                            this.OpenMessageLayerPopup(AStoreMessageBoxNormal.DeleteApps, messageArgs,
                                (MessageBoxResult messageResult) =>
                                {
                                    if (MessageBoxResult.OK == messageResult)
                                    {
                                        foreach (DownloadStatusItem item in deleteArg.AppList)
                                        {
                                            this._localDataEngine.DeleteAppFromLocalData(item);
                                        }

                                        try
                                        {
                                            // As in the single-app callback, a failing popup does
                                            // not stop the count refresh.
                                            this.Popup(PopupName.MyDownDeleteApps, args);
                                        }
                                        catch
                                        {
                                        }

                                        // The counts are recomputed after the deletions, so the
                                        // badges reflect the apps that were removed.
                                        int updateCnt, inactiveCnt;
                                        this.RefreshUpdateNotInstalledCount(out updateCnt, out inactiveCnt);
                                        DownloadManager.SetMyDownloadsCount(updateCnt, inactiveCnt);
                                    }
                                });
                        }
                    }
                    break;

                case AStoreManagerJob.SortMyDownApp:
                case AStoreManagerJob.FilterMyDownApp:
                case AStoreManagerJob.SearchMyDownApp:
                    dataArg = args as AStoreObjectArgs;
                    if (dataArg != null)
                    {
                        // Search shares this path but changes neither Sort nor Filter. It only
                        // reruns the refresh with the current _myDownArgs.
                        if (jobType == AStoreManagerJob.SortMyDownApp)
                        {
                            // The cast throws if DeliveryObject is not an AStoreMyDownSort; the
                            // same holds for the filter cast below.
                            _myDownArgs.Sort = (AStoreMyDownSort)dataArg.DeliveryObject;
                        }
                        else if (jobType == AStoreManagerJob.FilterMyDownApp)
                        {
                            _myDownArgs.Filter = (AStoreMyDownFilter)dataArg.DeliveryObject;
                        }

                        // The refresh applies whatever sort and filter _myDownArgs now holds.
                        RefreshMyDownloads();
                    }
                    break;

                case AStoreManagerJob.PurchaseCancel:

                    AStoreSimpleArgs purchaseCancelArgs = args as AStoreSimpleArgs;
                    if (purchaseCancelArgs != null)
                    {
                        // SimpleStringValue is used as the download key, and the item is removed
                        // from both lists.
                        DownloadManager.RemoveDownloadItem(purchaseCancelArgs.SimpleStringValue, DownloadManagerType.Both, false);
                    }
                    break;

                case AStoreManagerJob.EligibleCouponList:
                    AStoreEligibleCouponListRequestArgs requestArgs = args as AStoreEligibleCouponListRequestArgs;
                    if (requestArgs != null)
                    {
                        // The returned RequestID lets the caller match the asynchronous reply. The
                        // callback is looked up by request type.
                        result.RequestID = RequestService(AStoreServiceRequest.eligibleCouponList, 
                            this.GetServiceCallBackFunction(AStoreServiceRequest.eligibleCouponList),
                            requestArgs);
                    }
                    break;

                case AStoreManagerJob.DeleteWishList:
                    AStoreDeleteWishListRequestArgs wishListArgs = args as AStoreDeleteWishListRequestArgs;
                    if (wishListArgs != null)
                    {
                        int currentWishItemIndex = 0;
                        foreach (string wishItemId in wishListArgs.WishItemIdList)
                        {
                            AStoreDeleteWishItemRequestArgs wishItemArgs = 
                                new AStoreDeleteWishItemRequestArgs(wishItemId);

                            // One deleteWishItem request is sent per ID, all with the same
                            // callback. Their request IDs are not kept, so result.RequestID stays
                            // unset for this job.
                            RequestService(AStoreServiceRequest.deleteWishItem, 
                                this.CallbackDeleteWishItem, wishItemArgs);
                            currentWishItemIndex++;
                        }
                    }
                    break;

                case AStoreManagerJob.SellerMoreInformation:
                    AStoreSellerDetailRequestArgs requestSellerArgs = args as AStoreSellerDetailRequestArgs;
                    if (requestSellerArgs != null)
                    {
                        // Works like the coupon-list case: the request ID is kept, and the
                        // callback is looked up by request type.
                        result.RequestID = RequestService(AStoreServiceRequest.sellerInfoDetail,
                            this.GetServiceCallBackFunction(AStoreServiceRequest.sellerInfoDetail),
                            requestSellerArgs);
                    }
                    break;
            }

            // Every case that breaks reaches this line, including skipped casts and popups still
            // waiting for an answer. So OK means the job was dispatched, not that it finished.
            result.JobResult = AStoreJobResult.OK;
            return result;
        }
    }
}
