/*
 * Represents one folder in a selectable, expandable tree. Each node keeps its path, name, depth
 * and parent link. It reports changes to its selection or expansion so a bound tree view can
 * follow them.
 */
using System.Collections.ObjectModel;

using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace DeviceHost.Popup
{
    public class DeviceFolder : ViewModelBase
    {

        /// <summary>
        /// The collection is created on first read of Children, so the getter never returns null.
        /// Assigning null only makes the next read create a new empty collection.
        /// </summary>
        private ObservableCollection<DeviceFolder> _Children;
        private bool _IsSelected;
        private bool _IsExpanded;

        /// <summary>
        /// FullPath, Parent, Name and Depth are plain values set by whoever builds the tree;
        /// nothing here keeps Depth or Parent consistent with the Children collections.
        /// </summary>
        public string FullPath { get; set; }
        public DeviceFolder Parent { get; set; }
        public string Name { get; set; }
        public int Depth { get; set; }
        
        public ObservableCollection<DeviceFolder> Children
        {
            get
            {
                if (_Children == null)
                {
                    _Children = new ObservableCollection<DeviceFolder>();
                }

                return _Children;
            }
            set
            {
                _Children = value;
            }
        }

        public bool IsSelected
        {
            get { return _IsSelected; }

            set
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public bool IsExpanded
        {
            get { return _IsExpanded; }

            set
            {
                _IsExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }
    }
}
