/*
 * Displays a single Mission by making it the control's DataContext, so the XAML bindings read the
 * mission's properties directly. Assigning Item again swaps the bound mission at any time.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Widget.MyDiary.ViewModel;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.MyDiary
{
    /// <summary>
    /// Mission View
    /// </summary>
    public partial class MissionView : UserControl
    {
        private CalleVex.Common.Data.Mission item;

        /// <summary>
        /// This constructor leaves DataContext unset, so bindings use the inherited context until
        /// Item is assigned.
        /// </summary>
        public MissionView()
        {
            InitializeComponent();
        }

        public MissionView(Mission item)
        {
            InitializeComponent();
            this.Item = item;
        }

        /// <summary>
        /// 미션
        /// </summary>
        public Mission Item
        {
            get 
            {
                return item;
            }
            set
            {
                item = value;
                // 데이터 바인딩
                this.DataContext = item;
            }
        }
    }
}
