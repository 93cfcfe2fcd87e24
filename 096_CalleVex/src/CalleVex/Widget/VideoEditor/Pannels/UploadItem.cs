/*
 * Pairs a file path with a file job that is created new for each upload item when the item is
 * constructed.
 */
using CalleVex.Media;
using CalleVex.Common.Interfaces.FileService;

using CalleVex.Services.FileServiceImpl;




namespace CalleVex.Widget.VideoEditor.Pannels
{
    public  class UploadItem
    {
        public string FullPath
        {
            get;
            set;
        }
        public IFileJob_ FileJob;
        public UploadItem()
        {
            FileJob = new FileJob_();
        }
    }
    

}
