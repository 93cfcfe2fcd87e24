/*
 * Paged list view model: a string page number, plus a page-change command and handler.
 */
using System.Windows.Input;

namespace Kies.Plugin.StoreLib.ViewModels
{
    public interface IListPagingVM
    {
        string CurrentPageNumber { get; set;} 
        ICommand ListPagingChangedCommand { get; }
        void OnListPagingChanged(object param);
    }
}
