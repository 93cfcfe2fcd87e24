/*
 * Popup view model that holds a fixed code string; its command copies that string to the system
 * clipboard.
 */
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
    /// Shows a product's code (or address) for the user to copy.
    /// </summary>
    public class SourceCodeCopyViewModel : LayerPopupViewModelBase
    {
        private RelayCommand _copyCommand;

        public string SourceCode { get; private set; }

        public SourceCodeCopyViewModel(string sourceCode)
        {
            // Null becomes an empty string, so SourceCode is never null.
            SourceCode = sourceCode ?? string.Empty;
        }

        public ICommand CopyCommand
        {
            get { return _copyCommand ?? (_copyCommand = new RelayCommand(param => System.Windows.Clipboard.SetText(SourceCode))); }
        }
    }
}
