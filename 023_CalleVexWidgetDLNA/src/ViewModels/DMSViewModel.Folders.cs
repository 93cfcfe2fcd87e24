/*
 * Holds the DMSViewModel's folder and renderer state: the directory list, a collection of Expander
 * controls for the server trees, default image, audio and video folders, and the renderer device.
 * Only the three default-folder setters raise OnPropertyChanged, each with its own property name.
 * For DirList, DMSTrees and MyRenderer, bound views see changes inside the existing objects, but
 * not the object being replaced.
 */
using CalleVex.Widget.DLNA.ViewModels;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CalleVex.Widget.DLNA.ViewModels
{
    public partial class DMSViewModel : ViewModelBase
    {
        private DirectoryList dirList = new DirectoryList();
        public DirectoryList DirList
        {
            get{ return dirList;}
            set{dirList = value;}
        }

        /// <summary>
        /// An ObservableCollection raises notifications when Expanders are added or removed, even
        /// though the property itself does not notify.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.Expander> dmsTrees = new System.Collections.ObjectModel.ObservableCollection<Expander>();
        public System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.Expander> DMSTrees
        {
            get { return dmsTrees; }
            set { dmsTrees = value; }
        }
    }

    partial class DMSViewModel
    {
        /// <summary>
        /// Each default folder starts as a DirectoryInformation built from "NONE", so it is never
        /// null before a setter runs.
        /// </summary>
        private DirectoryInformation defImageFolder = new DirectoryInformation("NONE");

        public DirectoryInformation DefImageFolder
        {
            get { return defImageFolder; }
            set { defImageFolder = value;
            OnPropertyChanged("DefImageFolder");
            }
        }

        private DirectoryInformation defAudioFolder = new DirectoryInformation("NONE");

        public DirectoryInformation DefAudioFolder
        {
            get { return defAudioFolder; }
            set { defAudioFolder = value;
            OnPropertyChanged("DefAudioFolder");
            }
        }

        private DirectoryInformation defVideoFolder = new DirectoryInformation("NONE");

        public DirectoryInformation DefVideoFolder
        {
            get { return defVideoFolder; }
            set { defVideoFolder = value;
            OnPropertyChanged("DefVideoFolder");
            }
        }

        /// <summary>
        /// The renderer starts as an empty DeviceInformation; replacing it raises no change
        /// notification.
        /// </summary>
        private DeviceInformation myRenderer = new DeviceInformation();

        public DeviceInformation MyRenderer
        {
            get { return myRenderer; }
            set { myRenderer = value; }
        }

    }

}
