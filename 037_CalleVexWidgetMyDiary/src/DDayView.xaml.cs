/*
 * Code-behind that binds a today item view model to this WPF control's XAML.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.MyDiary.ViewModel;
using CalleVex.Common.Data;

namespace CalleVex.Widget.MyDiary
{
    /// <summary>
    /// DDayView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DDayView : UserControl
    {
        /// <summary>
        /// A private parameterless constructor forces callers to supply a view model.
        /// </summary>
        private DDayView()
        {
        }

        public DDayView(MyDiaryTodayItemViewModel vm)
        {
            InitializeComponent();

            DataContext = vm;
        }
    }
}
