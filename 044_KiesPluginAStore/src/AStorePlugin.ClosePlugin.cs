using Kies.Interface.Framework;
using Kies.Interface.StoreService;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Views;
using Kies.UI.Dialogs;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore
{
    /// <summary>
    /// AStorePlugin 클래스.
    ///
    /// Kies에서 A-Store 킷을 표시하는 Plugin Context를 실행/종료하는 동작을 구현한다.
    /// </summary>
    public partial class AStorePlugin
    {

#region Private Member Variables
#endregion
#region Constructors
#endregion
#region Public Override Methods

        #endregion

        #region Private Member Methods
        /// <summary>
        /// _astoreManager의 ClosePlugin Event Handler.
        /// </summary>
        /// <param name="sender">
        /// 이벤트 송신자.
        /// </param>
        /// <param name="e">
        /// 이벤트.
        /// </param>
        void _astoreManager_ClosePlugin(object sender, EventArgs e)
        {
            // If _prevPlugin is null, for example after UnloadPlugin, GotoPlugin receives null.
            base.PluginHost.PluginTree.GotoPlugin(_prevPlugin);
        }

#region Marketingweb
        #endregion

        #endregion
    }
}
