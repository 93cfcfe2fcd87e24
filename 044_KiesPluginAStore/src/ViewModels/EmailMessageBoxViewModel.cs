using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Xml.Linq;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Tells that the recommendation e-mail went to the address it was sent to.
    /// </summary>
    public class EmailMessageBoxViewModel : LayerPopupViewModelBase
    {
        public string EmailAddress { get; private set; }

        public EmailMessageBoxViewModel(AStoreManagedArgs args)
        {
            AStoreSimpleArgs simpleArgs = args as AStoreSimpleArgs;
            EmailAddress = simpleArgs != null ? simpleArgs.SimpleStringValue : string.Empty;
        }
    }
}
