/*
 * Holds one widget's display and install state for a settings view. Name, namespace, icon URI and
 * description are fixed at construction, while the install and download flags can change
 * afterward. SetInstall and IsDownloadAvailable raise change notifications through
 * OnPropertyChanged so bound controls update. IsAreadyInstalled and WidgetInfo are plain fields,
 * and bound views are not told when they change.
 */
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using System.Windows;
using System.Windows.Forms;

namespace CalleVex.MainStage.Setting
{
    /// <summary>
    /// widget's icon and and name
    /// </summary>
    public class WidgetSettingIconVM : ViewModelBase
    {
        private readonly string _widgetIconUri;
        private readonly string _widgetName;
        private readonly string _widgetNamespace;
        private readonly string _widgetDescription;
        /// <summary>
        /// Install state as given at construction; assigning it later raises no change
        /// notification, unlike SetInstall.
        /// </summary>
        private bool _isAreadyInstalled;
        /// <summary>
        /// Starts true, so downloading counts as available until something sets it false.
        /// </summary>
        private bool _isDownloadAvailable = true;
        /// <summary>
        /// Bindable install flag, initialised from the installed state. After that the two flags
        /// can diverge, since neither setter updates the other.
        /// </summary>
        private bool _setInstall;
        private AddableWidgetInfo _widgetInfo;

        /// <summary>
        /// check already installed
        /// </summary>
        public bool IsAreadyInstalled
        {
            get { return _isAreadyInstalled; }
            set { _isAreadyInstalled = value; }
        }
        /// <summary>
        /// check installed
        /// </summary>
        public bool SetInstall
        {
            get { return _setInstall; }
            set
            {
                _setInstall = value;
                OnPropertyChanged("SetInstall");
            }
        }
        /// <summary>
        /// download button
        /// </summary>
        public bool IsDownloadAvailable
        {
            get { return _isDownloadAvailable; }
            set
            {
                _isDownloadAvailable = value;
                OnPropertyChanged("IsDownloadAvailable");
            }
        }

        /// <summary>
        /// Widget Namespace
        /// </summary>
        public string WidgetNamespace
        {
            get { return _widgetNamespace; }
        }

        /// <summary>
        /// icon's path
        /// </summary>
        public string WidgetIconUri
        {
            get { return _widgetIconUri; }
        }
        /// <summary>
        /// Description
        /// </summary>
        public string WidgetDescription
        {
            get { return _widgetDescription; }
        }

        /// <summary>
        /// icon's name
        /// </summary>
        public string WidgetName
        {
            get { return _widgetName; }
        }

        /// <summary>
        /// widget Infomation
        /// </summary>
        public AddableWidgetInfo WidgetInfo
        {
            get { return _widgetInfo; }
            set { _widgetInfo = value; }
        }

        public IWidgetManager WidgetManager { get; set; }



        public WidgetSettingIconVM(string widgetNamespace, string widgetName, string widgetIconUri, bool isAreadyInstalled, string widgetDescription, AddableWidgetInfo widgetInfo, IWidgetManager widgetManager)
        {
            _widgetNamespace = widgetNamespace;
            _widgetName = widgetName;
            _widgetIconUri = widgetIconUri;
            _isAreadyInstalled = isAreadyInstalled;
            // Set through the property rather than the field, so a SetInstall change notification
            // is raised during construction.
            SetInstall = isAreadyInstalled;
            _widgetDescription = widgetDescription;
            WidgetInfo = widgetInfo;
            WidgetManager = widgetManager;
        }
    }
}
