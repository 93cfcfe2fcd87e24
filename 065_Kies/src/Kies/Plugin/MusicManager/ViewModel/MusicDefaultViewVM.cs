using System.Windows.Input;
using Kies.MVVM;

namespace Kies.Plugin.MusicManager.ViewModel
{
    /// <summary>
    /// The add commands of the view shown while the music library has no files.
    /// </summary>
    public class MusicDefaultViewVM : ViewModelBase
    {
        public MusicDefaultViewVM(ICommand addFilesCommand, ICommand addFolderCommand)
        {
            AddFilesCommand = addFilesCommand;
            AddFolderCommand = addFolderCommand;
        }

        public ICommand AddFilesCommand { get; set; }

        public ICommand AddFolderCommand { get; set; }

        /// <summary>
        /// Dropping the commands releases the view model that owns them.
        /// </summary>
        protected override void OnDispose()
        {
            AddFilesCommand = null;
            AddFolderCommand = null;
            base.OnDispose();
        }
    }
}
