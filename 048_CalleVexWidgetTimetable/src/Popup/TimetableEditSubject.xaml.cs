/*
 * Code-behind for the subject edit popup. On load it links itself to the
 * TimetableEditSubjectViewModel found in its DataContext. Colour button clicks write the clicked
 * button's background, as a string, into the view model's Color.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CalleVex.UI.Controls;
using CalleVex.Widget.Timetable.ViewModel;

namespace CalleVex.Widget.Timetable.Popup
{
    public partial class TimetableEditSubject : UserControl
    {
        private TimetableEditSubjectViewModel _vm;

        public TimetableEditSubject()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(TimetableEditSubject_Loaded);
            this.Unloaded += new RoutedEventHandler(TimetableEditSubject_Unloaded);
        }

        void TimetableEditSubject_Loaded(object sender, RoutedEventArgs e)
        {
            _vm = this.DataContext as TimetableEditSubjectViewModel;
            // Assumes the DataContext is already the edit view model; if it is not, this line
            // throws.
            _vm.View = this;
        }
        void TimetableEditSubject_Unloaded(object sender, RoutedEventArgs e)
        {
            // Both handlers are unhooked on the first unload, so a later reload will not run the
            // Loaded handler again.
            this.Loaded -= new RoutedEventHandler(TimetableEditSubject_Loaded);
            this.Unloaded -= new RoutedEventHandler(TimetableEditSubject_Unloaded);
            
        }
        private void color1_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ColorPickButton_Click(object sender, RoutedEventArgs e)
        {
            // Reads the DataContext again in case a click arrives before Loaded has run.
            if (_vm == null)
                _vm = this.DataContext as TimetableEditSubjectViewModel;
            ColorPickButton btn = sender as ColorPickButton;
            if (btn == null)
                return;
            // For a SolidColorBrush, ToString gives the colour as a hex string such as #FF3366CC.
            _vm.Color = btn.Background.ToString();
        }
    }
}
