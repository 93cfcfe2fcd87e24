/*
 * Shows one diary entry: after the XAML loads, the given MyDiaryDiaryItemViewModel becomes the
 * DataContext, and it is cleared again when the control unloads.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.MyDiary.ViewModel;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.MyDiary
{
    public partial class DiaryView : UserControl
    {
        public DiaryView(MyDiaryDiaryItemViewModel vm)
        {
            InitializeComponent();

            // 데이터 바인딩

            this.DataContext = vm;
        }
   

         private void DiaryView_Unloaded(object sender, RoutedEventArgs e)
        {
            DataContext = null;
        }

    }
}
