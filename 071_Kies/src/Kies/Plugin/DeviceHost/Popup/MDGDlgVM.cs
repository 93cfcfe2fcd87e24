using Kies.MVVM;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// View model of the MDG dialog: it holds its view and, when the dialog is asked to close,
    /// closes it for good.
    /// </summary>
    public class MDGDlgVM : ViewModelBase
    {
        private MDGDlg _View;

        public MDGDlgVM(MDGDlg view)
        {
            _View = view;
        }

        public void VMClose()
        {
            if (_View != null)
                _View.Close(null);
        }
    }
}
