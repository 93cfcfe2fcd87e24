using System.Data;
using System.Windows.Input;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.MVVM;
using Kies.Plugin.ContentsManagerLib;

namespace Kies.Plugin.PhotoManager
{
    /// <summary>
    /// The photo library screen: the photos of the library or of the open album, all of them or
    /// only the starred ones, or only the duplicates; the tag table for grouping by tag.
    /// </summary>
    public partial class PhotoManagerVM : ContentsManagerBaseVM
    {
        private bool _isStarMarkedView;
        private bool _showDuplicated;
        private RelayCommand _showDuplicatedItemsCommand;
        private RelayCommand _showAllItemsCommand;

        public PhotoManagerVM(IPlugin plugin)
            : base(plugin, EContentsType.Photo)
        {
            this.Type = ManagerType.Photo;
            IsRotateSuccess = true;
        }

        /// <summary>
        /// Only starred photos (IsChecked) are listed while this is set.
        /// </summary>
        public bool IsStarMarkedView
        {
            get { return _isStarMarkedView; }
            set
            {
                _isStarMarkedView = value;
                DefaultRowFilter = value ? "IsChecked = true" : string.Empty;
                OnPropertyChanged("IsStarMarkedView");
                if (ItemsTable != null)
                {
                    OnSearchTextChanged();
                }
            }
        }

        /// <summary>
        /// Lists the photos that the library holds more than once instead of the whole library.
        /// </summary>
        public bool ShowDuplicated
        {
            get { return _showDuplicated; }
            set
            {
                _showDuplicated = value;
                if (MyContentsDB != null)
                {
                    ItemsTable = value ? MyContentsDB.GetDuplicateItemsTable() : MyContentsDB.ContentsDataTable;
                    RefreshDefaultView();
                }
                OnPropertyChanged("ShowDuplicated");
            }
        }

        public bool IsRotateSuccess { get; set; }

        public DataTable TagGroupingTable { get; private set; }

        private PhotoEmptyViewVM _emptyViewVM;

        /// <summary>
        /// The texts and add commands of the view shown while the library has no photos.
        /// </summary>
        public PhotoEmptyViewVM EmptyViewVM
        {
            get { return _emptyViewVM ?? (_emptyViewVM = new PhotoEmptyViewVM(AddFilesCommand, AddFolderCommand)); }
        }

        public ICommand ShowDuplicateItemsCommand
        {
            get
            {
                return _showDuplicatedItemsCommand ??
                    (_showDuplicatedItemsCommand = new RelayCommand(p => ShowDuplicateItemsCommand_Execute(p), p => !ShowDuplicated && SelectedPlaylist == null));
            }
        }

        public ICommand ShowAllItemsCommand
        {
            get
            {
                return _showAllItemsCommand ??
                    (_showAllItemsCommand = new RelayCommand(p => ShowAllItemsCommand_Execute(p), p => ShowDuplicated));
            }
        }

        public void ShowDuplicateItemsCommand_Execute(object sender)
        {
            ShowDuplicated = true;
        }

        public void ShowAllItemsCommand_Execute(object sender)
        {
            ShowDuplicated = false;
        }

        /// <summary>
        /// Reads the photo/tag pairs again, for grouping the photos by tag.
        /// </summary>
        public void UpdateTagGroupingTable()
        {
            if (MyContentsDB != null)
            {
                TagGroupingTable = MyContentsDB.GetTagItemsTable();
                OnPropertyChanged("TagGroupingTable");
            }
        }
    }
}
