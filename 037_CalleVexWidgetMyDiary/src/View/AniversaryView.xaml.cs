/*
 * Shows one Today entry by making the given MyDiaryTodayItemViewModel the DataContext once the
 * XAML has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.MyDiary.ViewModel;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.MyDiary.View
{
    public partial class AniversaryView : UserControl
    {
        public AniversaryView(MyDiaryTodayItemViewModel vm)
        {
            InitializeComponent();

            this.DataContext = vm;
        }
    }
}
