/*
 * Lazily created shared view model that holds the media server list, a chosen server and the drop
 * flag. Only AllowDropState raises a change notification. The directory view reads DMS_LIST to
 * turn a server UDN into its name.
 */
namespace CalleVex.Widget.DLNA.ViewModels
{
    using System.IO;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Windows;

    public class DMSListViewModel : ViewModelBase
    {
        #region Property

        public DMSElement MyDMS
        {
            get { return this.myDMS; }
            set { this.myDMS = value; }
        }

        public DMSList DMS_LIST
        {
            get { return this.dms_LIST; }
            set { this.dms_LIST = value; }
        }
        #endregion

        #region CCTOR + PTOR

        public static DMSListViewModel Instance
        {
            get
            {
                // Locking on the type makes concurrent first calls create a single instance.
                lock (typeof(DMSListViewModel))
                {
                    if (instance == null)
                    {
                        instance = new DMSListViewModel();
                    }

                    return instance;
                }
            }
        }

        public bool AllowDropState
        {
            get { return this.allowDropState; }
            set { this.allowDropState = value; OnPropertyChanged("AllowDropState"); }
        }

        #endregion

        #region CCTOR + PCTOR
        MainViewModel _mainVM = null;
        DMSElement myDMS = null;
        DMSList dms_LIST = new DMSList();
        bool allowDropState = false;
        static DMSListViewModel instance = null;
        private DMSListViewModel()
        {
            // Sample data is loaded from a file only inside the designer, so at runtime the list
            // starts empty.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                FileStream fs = File.OpenRead(@"c:\TempData\DMSListViewModel.xml");

                XmlSerializer serializer = new XmlSerializer(DMS_LIST.GetType());
                DMS_LIST = (DMSList)serializer.Deserialize(fs);

                fs.Close();
            }
        }

        /// <summary>
        /// Builds an instance separate from Instance, with its own empty list.
        /// </summary>
        public DMSListViewModel(MainViewModel mainVM)
        {
            this._mainVM = mainVM;
        }
        #endregion
    }
}
