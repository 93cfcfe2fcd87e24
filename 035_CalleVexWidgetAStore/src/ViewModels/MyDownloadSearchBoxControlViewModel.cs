/*
 * Turns a search submitted from the my-downloads search box into a manager job. The command passes
 * the entered text, which is trimmed and sent as a SearchMyDownApp job with the keyword wrapped in
 * AStoreObjectArgs.
 */
namespace CalleVex.Widget.AStore.ViewModels
{
    using System.Windows.Input;
    using CalleVex.UI.Common;
    using CalleVex.Widget.AStore.Controllers;
    using CalleVex.Widget.AStore.Models;

    /// <summary>
    /// MyDownloadSearchBoxControlViewModel
    /// </summary>
    public class MyDownloadSearchBoxControlViewModel : ManagedViewModelBase
    {
        /// <summary>
        /// searchBoxCommand
        /// </summary>
        private RelayCommand searchBoxCommand = null;
        
        /// <summary>
        /// SearchBoxCommand
        /// </summary>
        public ICommand SearchBoxCommand
        {
            get
            {
                // Built lazily once and then reused for every binding.
                if (this.searchBoxCommand == null)
                {
                    this.searchBoxCommand
                      = new RelayCommand((param) => this.OnSearchBoxSearched(param));
                }

                return this.searchBoxCommand;
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public MyDownloadSearchBoxControlViewModel()
        {
        }

        /// <summary>
        /// OnSearchBoxSearched
        /// </summary>
        private void OnSearchBoxSearched(object param)
        {
            string searchKeyword = param as string;

            // Leading and trailing spaces are removed, so "  chat " is searched as "chat". An
            // entry of only spaces becomes an empty keyword.
            searchKeyword = searchKeyword.Trim();

            DoJob(AStoreManagerJob.SearchMyDownApp, new AStoreObjectArgs(searchKeyword));
        }
    }
}
