/*
 * Maps an integer event code from the native DLNA layer to a handler object whose Execute then
 * receives that event's native argument pointer. Create casts the code to dapi_event_t and builds
 * a new handler on every call for server, renderer, download and upload events. Network-card,
 * play-result and play-progress codes, and any code with no case, reach the final return and get a
 * DmcUnknownMsgExe, so Create never returns null. Callers are expected to call Create and then
 * Execute on the result with the pointer that came with the same event.
 */
using System;

using System.Security.Principal;

namespace CalleVex.Widget.DLNA.DMC
{
    /// <summary>
    /// DMC 訊息執行類別
    /// </summary>
    public abstract class IDmcMsgExe
    {
        /// <summary>
        /// 工廠方法工作生產類別物件實例
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static IDmcMsgExe Create(int message)
        {
            // The cast does not check the range, so an integer that matches no enum member simply
            // misses every case and ends at the unknown handler.
            switch ((dapi_event_t)message)
            {
                case dapi_event_t.DAPI_DMS_ADDED:               // DMS被發現
                    return new DmcDMSAddedMsgExe();
                case dapi_event_t.DAPI_DMS_UPDATED:             // DMS被更新
                   return new DmcDMSUpdatedMsgExe();
                case dapi_event_t.DAPI_DMS_REMOVED:             // DMS被移除
                    return new DmcDMSRemovedMsgExe();
                case dapi_event_t.DAPI_DMR_ADDED:               // DMR被發現
                    return new DmcDMRAddedMsgExe();
                case dapi_event_t.DAPI_DMR_UPDATED:             // DMR被更新
                    return new DmcDMRUpdatedMsgExe();
                case dapi_event_t.DAPI_DMR_REMOVED:             // DMR被移除
                    return new DmcDMRRemovedMsgExe();
                case dapi_event_t.DAPI_DMR_STOPPED:             // DMR的狀態是STOPPED
                    return new DmcDMRStoppedMsgExe();
                case dapi_event_t.DAPI_DMR_PLAYING:             // DMR的狀態是PLAYING
                    return new DmcDMRPlayingMsgExe();
                case dapi_event_t.DAPI_DMR_TRANSITIONING:       // DMR的狀態是TRANSITIONING
                    return new DmcDMRTransitioningMsgExe();
                case dapi_event_t.DAPI_DMR_PAUSED_PLAYBACK:     // DMR的狀態是PAUSED_PLAYBACK
                   return new DmcDMRPausedPlaybackMsgExe();
                case dapi_event_t.DAPI_DOWNLOAD_COMPLETED:      // 下載已完成
                    return new DmcDownloadCompletedMsgExe();
                case dapi_event_t.DAPI_DOWNLOAD_FAILED:         // 下載已失敗
                     return new DmcDownloadFailedMsgExe();
                case dapi_event_t.DAPI_UPLOAD_COMPLETED:        // 上傳已完成
                     return new DmcUploadCompletedMsgExe();
                case dapi_event_t.DAPI_UPLOAD_FAILED:           // 上傳已失敗
                     return new DmcUploadFailedMsgExe();
                // These breaks only leave the switch; execution continues to the unknown-handler
                // return below, so these events are not dropped but handled as unknown.
                case dapi_event_t.DAPI_NIC_NONE:                // 所有的網路介面卡都離線
                    break;
                case dapi_event_t.DAPI_NIC_CHANGED:             // 網路介面卡的狀態改變了
                    break;
                case dapi_event_t.DAPI_NIC_ERR:                 // 網路介面卡發生錯誤
                    break;
                case dapi_event_t.DAPI_PLAY_RESULT:             // DAPI_PlayMedia 的結果
                    break;
                case dapi_event_t.DAPI_PLAY_PROGRESS:           // DAPI_PlayMedia 的進度
                    break;
            }

            //  發生其它錯誤
            return new DmcUnknownMsgExe();
        }
        /// <summary>
        /// Each subclass reads arg in its own way; the pause handler, for example, marshals it into
        /// a DEVICE_ARG_T, so the pointer must match the layout that the event's handler expects.
        /// </summary>
        public abstract void Execute(IntPtr arg);

    }
}
