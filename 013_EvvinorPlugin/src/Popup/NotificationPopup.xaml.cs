using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Evvinor.UI.Dialogs;

namespace Evvinor.Plugin.Popup
{
    public partial class NotificationPopup : UserControl
    {
        /// <summary>
        /// Empty placeholder control with no content or popup behavior.
        /// </summary>
        public NotificationPopup()
        {
            InitializeComponent();
        }
    }
}
