/*
 * Code-behind for the main calendar view. Its one working handler passes a left-button press on
 * the delete element to the workspace view model's DelteItems with false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Widget.Calendar.ViewModel;

namespace CalleVex.Widget.Calendar.View
{
    /// <summary>
    /// PCView クラス
    /// 2012/07/24 syncStart
    /// カレンダーのメインビュー
    /// </summary>
    public partial class PCView : UserControl
    {
        /// <summary>
        /// PCView コンストラクタ
        /// <param name="none">none</param>
        /// $return PCView
        /// </summary>
        public PCView()
        {
 
            InitializeComponent();
        }

        private void btnSAVE_Click(Object sender, RoutedEventArgs e)
        {
        }

        private void DELETEITEM_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The DataContext is expected to be a CalendarWorkSpaceViewModel. Because this is a
            // Preview handler, it runs during tunnelling, before child elements see the press.
            CalendarWorkSpaceViewModel workSpaceVM = DataContext as CalendarWorkSpaceViewModel;

            workSpaceVM.DelteItems(false);
        }
    }
}
