using System.Collections.ObjectModel;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Kies.MainFrame.Popup
{
    /// <summary>
    /// AllTaskList.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AllTaskList : UserControl, IPopupFrame
    {
        #region [ Event Handler ]

        private Close _Closed;

        /// <summary>
        /// Window 종료 요청시 호출.
        /// </summary>
        public event Close Closed
        {
            add { _Closed += value; }
            remove { _Closed -= value; }
        }

        /// <summary>
        /// Raises Closed only when a handler is attached, so calling Close() before the host
        /// subscribes does nothing.
        /// </summary>
        public void Close()
        {
            if(_Closed != null){
                _Closed();
            }            
        }

        public bool DialogResult { get; set; }

        private SetTitle _TitleChange;

        /// <summary>
        /// 부모 메세지 박스 Title Change Event.
        /// </summary>
        public event SetTitle TitleChange
        {
            add { _TitleChange += value; }
            remove { _TitleChange -= value; }
        }

        /// <summary>
        /// 부모 메세지 박스 Title Change Event 를 호출.
        /// </summary>
        /// <param name="title"></param>
        public void SetTitle(string title)
        {
            // Same guard as Close(): without a subscriber the title change is dropped.
            if (_TitleChange != null)
            {
                _TitleChange(title);
            }
        }
        #endregion
        public AllTaskList()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// View model for the task list popup.
    /// </summary>
    public class AllTaskListVM : Kies.MVVM.ViewModelBase
    {
        /// <summary>
        /// Stores the caller's collection instance, not a copy, so later adds and removes by the
        /// caller reach any binding on TaskList.
        /// </summary>
        public AllTaskListVM(ObservableCollection<TaskItemVM> taskList)
        {
            TaskList = taskList;
        }

        public ObservableCollection<TaskItemVM> TaskList { get; set; }
    }
}
