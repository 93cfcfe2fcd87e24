/*
 * Lists a folder's children through a file job and, when the job ends, works on the owning
 * EasyStartWindow's dispatcher to mark the item complete, decrement the window's outstanding
 * folder count, search the listed children and re-check the search items. The callback reads
 * _currentfolder rather than the folder passed in, so callers must set it to that folder first.
 */
namespace CalleVex.UI.Controls.EasyStart
{
    public class SearchItem
    {
        public CalleVex.Common.Interfaces.FileService.IFolder_ _currentfolder;
        public bool _isComplete;
        private EasyStartWindow _parent;

        public SearchItem(object value)
        {
            this._parent = value as EasyStartWindow;
        }

        public void CallListing(CalleVex.Common.Interfaces.FileService.IFolder_ folder)
        {
            CalleVex.Common.Interfaces.FileService.IFileJob_ filejob = new CalleVex.Services.FileServiceImpl.FileJob_();
            folder.ListChild(ref filejob);
            // The handler is attached before Begin, so it is in place whenever the job ends.
            filejob.JobEnd += this.DriveListingfileJob_JobEnd;
            filejob.Begin();
        }

        private void DriveListingfileJob_JobEnd(object sender, CalleVex.Common.Interfaces.FileService.JobEndEventArgs e)
        {
            this._parent.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
            {
                this._isComplete = true;
                this._parent._FolderCount--;
                this._parent.SearchFile(this._currentfolder.ChildList);
                this._parent.CheckSearchItem();
            }));
        }
    }
    public class FileItem
    {
        public CalleVex.Common.Interfaces.FileService.IFileJob_ filejob;
        public CalleVex.Common.Interfaces.FileService.IFileSystemObject_ filesytem;
    }
}
