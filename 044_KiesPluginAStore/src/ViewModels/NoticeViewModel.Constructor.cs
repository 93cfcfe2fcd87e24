/*
 * Gives each NoticeViewModel a fresh NoticeRequestArgs at construction. The constructor and the
 * finalizer themselves do nothing.
 */
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class NoticeViewModel
    {
        private NoticeRequestArgs noticeRequestArgs = new NoticeRequestArgs();


        #region Constructor, Destructor
        public NoticeViewModel()
        {
        }

        ~NoticeViewModel()
        {
        }

#endregion
#region Event Handler
#endregion
    }
}
