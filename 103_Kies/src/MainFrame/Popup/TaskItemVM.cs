using Kies.MVVM;

namespace Kies.MainFrame.Popup
{
    /// <summary>
    /// A task in the all-task list popup (AllTaskListVM.TaskList).
    /// </summary>
    public class TaskItemVM : ViewModelBase
    {
    }
}
