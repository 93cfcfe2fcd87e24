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
    /// The popup that tells what trial, rental and play (TnP) products are. Shown as a layer popup; closing it is all it does.
    /// </summary>
    public class AboutTnpViewModel : LayerPopupViewModelBase
    {
    }
}
