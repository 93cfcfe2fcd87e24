/*
 * Declares the tab kinds and the argument type raised when the selected phone changes.
 * AStoreMainViewModel casts TabTypes values to int and uses them as tab indexes, so
 * ApplicationStore must stay 0 and MyDownloads 1.
 */
using System;
using System.Threading;
using CalleVex.Common.Data;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Models;
using Timer = System.Threading.Timer;


namespace CalleVex.Widget.AStore.Controllers
{
    #region TABTYPE
    public enum TabTypes
    {
        ApplicationStore,
        MyDownloads        
    }
    #endregion

    #region SelectedPhone

    public class SelectedPhoneChangedArgs : EventArgs
    {
        public Phone Selected { get; set; }
        public AStoreServiceRequest ServiceType { get; set; }
        public bool IsResetDeviceGroup { get; set; }
        /// <summary>
        /// Public field that defaults to true; when it is false the main view model's phone handler
        /// flags My Downloads for reload and returns early.
        /// </summary>
        public bool _needReload = true;

        /// <summary>
        /// Returns a new instance with default property values and _needReload left at true.
        /// </summary>
        public static SelectedPhoneChangedArgs GetDefault()
        {
            return new SelectedPhoneChangedArgs();
        }
    }


    #endregion
}
