/*
 * Wraps one transfer target's DeviceItemMgr so that WPF bindings refresh when it is replaced:
 * setting DeviceInfo raises PropertyChanged with that property name.
 */
using System.Windows;


using System.ComponentModel;

using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.PodCast.Model
{
    /// <summary>
    /// 転送先アイテムクラス
    /// </summary>
    public class PodCastDeviceItem : INotifyPropertyChanged
    {
        /// <summary>
        /// 転送先情報取得使用
        /// </summary>
        private DeviceItemMgr _deviceInfo = null;

        #region 転送先情報取得使用

        /// <summary>
        /// 転送先情報取得使用
        /// </summary>
        public DeviceItemMgr DeviceInfo
        {
            get
            {
                return _deviceInfo;
            }
            set
            {
                // The event is raised even when the same instance is assigned again. Changes
                // inside the DeviceItemMgr itself raise nothing here.
                this._deviceInfo = value;
                this.NotifyPropertyChanged("DeviceInfo");
            }
        }

        #endregion

        #region INotifyPropertyChanged メンバ

        /// <summary>
        /// プロパティ変更通知イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ変更を通知する
        /// </summary>
        /// <param name="strProperty">プロパティ名</param>
        protected void NotifyPropertyChanged(string strProperty)
        {
            // With no handlers attached the event is null, so the notification is skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strProperty));
            }
        }

        #endregion

    }
}
