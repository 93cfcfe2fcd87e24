using System.Windows.Controls;

namespace DeviceHost.Views
{
    /// <summary>
    /// The device page's sync view, hosted in DeviceHostView's scroll viewer (its plainest form:
    /// the sync settings' own view is not part of the given files).
    /// </summary>
    public partial class DeviceSyncView : UserControl
    {
        public DeviceSyncView()
        {
            InitializeComponent();
        }

        /// <summary>Set by the hosting scroll viewer when the user scrolls this view.</summary>
        public bool IsScrolling { get; set; }
    }
}
