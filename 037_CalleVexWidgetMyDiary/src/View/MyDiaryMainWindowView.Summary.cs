using System.Windows;
using System.Windows.Controls;

using CalleVex.Widget.MyDiary;
using CalleVex.Common;
using CalleVex.Common.Data;

namespace CalleVex.Widget.MyDiary.View
{
    /// <summary>
    /// MyDiaryMainWindowView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MyDiaryMainWindowView : UserControl
    {
    }	
}
