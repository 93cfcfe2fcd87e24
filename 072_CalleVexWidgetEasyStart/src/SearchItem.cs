/*
 * Lists a folder's children through a file job and, when the job ends, moves to the
 * EasyStartWindow dispatcher to mark itself complete and pass the results on. The callback reads
 * _currentfolder, not the folder given to CallListing, so callers set it first.
 */
using System.Windows.Threading;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;

namespace CalleVex.Widget.EasyStart
{
    public class SearchItem
    {
        /// <summary>
        /// Must be assigned before the listing job ends, because the callback reads its ChildList.
        /// </summary>
        public IFolder_ _currentfolder;

        /// <summary>
        /// Set only on the dispatcher thread, once the listing finishes.
        /// </summary>
        public bool _isComplete = false;
        private EasyStartWindow _parent;

        public SearchItem(object value)
        {
            // Becomes null when the argument is not an EasyStartWindow.
            _parent = value as EasyStartWindow; 
        }

        public void CallListing(IFolder_ folder)
        {
            IFileJob_ fileJob = new FileJob_();
            folder.ListChild(ref fileJob);
            // JobEnd is attached before Begin, so an early finish still reaches the handler.
            fileJob.JobEnd += DriveListingfileJob_JobEnd;
            fileJob.Begin();
        }


        private void DriveListingfileJob_JobEnd(object sender, JobEndEventArgs e)
        {
            // The job may end on another thread, so the window's methods are called through its
            // dispatcher.
            _parent.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (System.Action)(() =>
            { 
                _isComplete = true;
                _parent.SearchFile(_currentfolder.ChildList);
                _parent.CheckSearchItem();
            }));
        }
    }
}
