using System.Windows.Controls;
using CalleVex.Widget.MyDiary.ViewModel;

namespace CalleVex.Widget.MyDiary.View
{
    /// <summary>
    /// Interaction logic for ScheduleView.xaml
    /// </summary>
    public partial class ScheduleView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ScheduleView class.
        /// </summary>
        /// <param name="vm">MyDiaryTodayItemViewModel instance</param>
        public ScheduleView(MyDiaryTodayItemViewModel vm)
        {
            InitializeComponent();
            // The today item is the binding source for the schedule fields.
            this.DataContext = vm;
        }
    }
}
