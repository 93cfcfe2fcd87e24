/*
 * Shows reminders in a window and exposes its ReminderDisplayControl element as ReminderControl.
 */
using System.Windows;

namespace DevComponents.WpfSchedule
{
    public partial class ReminderWindow : Window
    {
        public ReminderWindow()
        {
            InitializeComponent();
        }

        public ReminderControl ReminderControl
        {
            get
            {
                return ReminderDisplayControl;
            }
        }
    }
}
