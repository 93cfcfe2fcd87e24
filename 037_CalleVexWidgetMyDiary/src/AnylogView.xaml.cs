/*
 * Hosts a diary item view model as the data context of a user control, set once in the constructor
 * and cleared again when the control unloads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using CalleVex.Common.Data;
using CalleVex.UI.Common;
using CalleVex.Widget.MyDiary.ViewModel;

namespace CalleVex.Widget.MyDiary
{
    /// <summary>
    /// AnylogView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AnylogView : System.Windows.Controls.UserControl
    {
        public AnylogView(MyDiaryAnylogItemViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }

        private void AnylogView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing the data context detaches every binding in this view from the view model
            // once the control is unloaded.
            DataContext = null;
        }
    }
}
