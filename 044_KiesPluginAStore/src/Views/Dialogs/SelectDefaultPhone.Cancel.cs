/*
 * Closes the default-phone dialog through ClosePopup when Cancel is clicked, without saving any
 * selection in this code. The second partial declaration of the class adds no members.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Views.Controls;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.UI.Dialogs;
using System.Windows.Threading;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// SelectDefaultPhone.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SelectDefaultPhone
    {

#region Events

        private void OnCancel_Click(object sender, RoutedEventArgs e)
        {
            ClosePopup();
        }

#endregion
    }

    public partial class SelectDefaultPhone
    {
    }
}
