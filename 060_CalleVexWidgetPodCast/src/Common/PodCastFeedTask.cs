/*
 * Holds the state of one feed update. The constructor fixes the channel info the update started
 * from. Callers then fill in Url, ChannelInfo, IsSuccess and CallbackArgs and call CallCompleted,
 * which raises Completed so that subscribers can compare OldChannelInfo with the result. Set those
 * properties before calling CallCompleted, because subscribers read them during the event.
 */
using CalleVex.Widget.PodCast.Commands;

namespace CalleVex.Widget.PodCast.Common
{
    /// <summary>
    /// Feed情報処理状態管理クラス。
    /// </summary>
    public class PodCastFeedTask
    {
        /// <summary>
        /// Feed情報処理完了ステータス
        /// </summary>
        public UpdateResult IsSuccess
        {
            get;
            set;
        }

        /// <summary>
        /// Feed情報(結果)
        /// </summary>
        public PodCastChannelInfo ChannelInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Feed情報(元の)
        /// </summary>
        private PodCastChannelInfo _oldChannelInfo;

        /// <summary>
        /// Feed情報(元の)
        /// </summary>
        public PodCastChannelInfo OldChannelInfo
        {
            get
            {
                return this._oldChannelInfo;
            }
        }

        /// <summary>
        /// FeedのURL
        /// </summary>
        public string Url
        {
            get;
            set;
        }

        /// <summary>
        /// Feed情報処理完了イベント
        /// </summary>
        public event FeedComplete Completed;

        /// <summary>
        /// コールバック情報。
        /// </summary>
        public PodCastCommandArgs CallbackArgs
        {
            get;
            set;
        }

        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        /// <param name="channelInfo">Feed情報</param>
        public PodCastFeedTask(PodCastChannelInfo channelInfo)
        {
            // The starting channel info is fixed here, and OldChannelInfo has no setter, so it
            // cannot be replaced later.
            this._oldChannelInfo = channelInfo;
        }

        /// <summary>
        /// 処理完了イベントを発行する
        /// </summary>
        public void CallCompleted()
        {
            // With no subscribers the event field is null, so the call is skipped instead of
            // throwing.
            if (Completed != null)
            {
                // The task passes itself as both sender and argument, so a handler can read the
                // full result from either parameter.
                Completed(this, this);
            }
        }
    }
}
