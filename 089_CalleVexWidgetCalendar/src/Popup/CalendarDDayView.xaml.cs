/*
 * Edits a calendar event's detail text through the CalendarEventViewModel taken from DataContext.
 * On the first Loaded it registers itself as the model's View, fills the text box and subscribes
 * to text changes. OnSaveButtonClicked writes the text back, so it must run after Loaded has set
 * vm.
 */
using CalleVex.Widget.Calendar.ViewModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.Calendar.Popup 
{
    /// <summary>
    /// CalendarDDayView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CalendarDDayView : System.Windows.Controls.UserControl
    {
        private CalendarEventViewModel vm;
        public CalendarDDayView()
        {
            InitializeComponent();
            Loaded += CalendarDDayView_Loaded;
        }

        void CalendarDDayView_Loaded(object sender, RoutedEventArgs e)
        {
            vm = this.DataContext as CalendarEventViewModel;
            vm.View = this;
            ui_ddayContent.Text = vm.Detail;
            ui_ddayContent.TextChanged += DDay_TextChanged;
            // Detaching means a later reload keeps the edited text.
            Loaded -= CalendarDDayView_Loaded;
        }

        public void OnSaveButtonClicked()
        {
            vm.Detail = ui_ddayContent.Text;
            // IsNewItem ends true only when SubjectValue or DetailValue is true.
            vm.Item.IsNewItem = false;

            if (vm.SubjectValue || vm.DetailValue)
            {
                vm.Item.IsNewItem = true;
            }
        }

        ~CalendarDDayView()
        {
            ui_ddayContent.TextChanged -= DDay_TextChanged;
        }

        private void DDay_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
