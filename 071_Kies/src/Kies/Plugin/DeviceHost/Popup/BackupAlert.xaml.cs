using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// The notice that some kinds cannot be backed up or restored (BackupAlertVM); it answers
    /// through DialogResult whether the run goes on without them.
    /// </summary>
    public partial class BackupAlert : UserControl, IPopupFrame
    {
        public BackupAlert()
        {
            InitializeComponent();
        }

        public event Close Closed;
        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        public event SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        public bool DialogResult { get; set; }
    }
}
