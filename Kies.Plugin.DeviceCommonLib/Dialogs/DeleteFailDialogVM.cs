using Kies.MVVM;

namespace Kies.Plugin.DeviceCommonLib
{
    /// <summary>
    /// The message of a DeleteFailDialog.
    /// </summary>
    public class DeleteFailDialogVM : ViewModelBase
    {
        public DeleteFailDialogVM(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
