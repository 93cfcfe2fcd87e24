/*
 * SearchBackupItem lists the children of a file-service folder through an asynchronous file job,
 * then reports completion to its owning BackupDialog on that dialog's UI thread. Its State setter
 * turns a transfer status into localized status text and a colored brush for display. TransferItem
 * only groups a file job, a file object, an upload path and a type code.
 */
using System;
using System.Windows.Media;
using CalleVex.Common.Resources;

namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public class SearchBackupItem
    {
        public CalleVex.Common.Interfaces.FileService.IFolder_ _currentItem;
        public BackupDialog _Parent;
        /// <summary>
        /// Set to true only by the JobEnd handler, and this class never resets it.
        /// </summary>
        public bool _isListingComplete;
        private TRANSFERSTATUS state = TRANSFERSTATUS.Ready;
        public string folderName;
        public string _TextContent;
        public SolidColorBrush _TextforColor;
        
        public SearchBackupItem(object value)
        {
            // If value is not a BackupDialog, _Parent is null, and the completion handler would
            // then fail on _Parent.Dispatcher.
            _Parent = value as BackupDialog;
        }

        /// <summary>
        /// _currentItem must be assigned before this is called, because ListChild is called on it.
        /// </summary>
        public void CallListing()
        {
            CalleVex.Common.Interfaces.FileService.IFileJob_ fileJob = new CalleVex.Services.FileServiceImpl.FileJob_();
            _currentItem.ListChild(ref fileJob);
            // The handler is attached before Begin, so the end of a job that finishes quickly is
            // not missed.
            fileJob.JobEnd += new EventHandler<CalleVex.Common.Interfaces.FileService.JobEndEventArgs>(ListingfileJob_JobEnd);
            fileJob.Begin();
        }

        public void ListingfileJob_JobEnd(object sender, CalleVex.Common.Interfaces.FileService.JobEndEventArgs e)
        {
            // BeginInvoke queues the work on the dialog's dispatcher without waiting for it, so
            // the flag and CheckListing run on the UI thread, not the job's thread.
            _Parent.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
            {
                _isListingComplete = true;
                _Parent.CheckListing(this);
            }));
        }

        public string TextContent
        {
            get { return _TextContent; }
            set
            {
                _TextContent = value;
            }
        }

        public SolidColorBrush TextforColor
        {
            get { return _TextforColor; }
            set
            {
                _TextforColor = value;
            }
        }

        public TRANSFERSTATUS State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
                // Each set builds a new brush. Failed and ItemOverFlow share the red #e31018 but
                // use different text. Cancel changes only the text and keeps the previous brush.
                // Transfer and unlisted values change neither the text nor the brush.
                SolidColorBrush colorBrush = new SolidColorBrush();
                System.Windows.Media.Color color;
                switch (state)
                {
                    case TRANSFERSTATUS.Ready:
                        TextContent = Res.VCW_ConvertWaiting;
                        color = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#5d5d5d");
                        colorBrush.Color = color;
                        TextforColor = colorBrush;
                        break;
                    case TRANSFERSTATUS.Failed:
                        TextContent = Res.MDG_FAIL;
                        color = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#e31018");
                        colorBrush.Color = color;
                        TextforColor = colorBrush;
                        break;
                    case TRANSFERSTATUS.ItemOverFlow:
                        TextContent = Res.MDG_FAIL_ITEMNUM;
                        color = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#e31018");
                        colorBrush.Color = color;
                        TextforColor = colorBrush;
                        break;
                    case TRANSFERSTATUS.Success:
                        TextContent = Res.PCW_Success;
                        color = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#0000FF");
                        colorBrush.Color = color;
                        TextforColor = colorBrush;
                        break;
                    case TRANSFERSTATUS.Cancel:
                        TextContent = Res.CMN_Cancel;
                        break;
                    case TRANSFERSTATUS.Transfer:
                        break;
                    default:
                        break;
                }
            }
        }
    }

    public class TransferItem
    {
        public CalleVex.Common.Interfaces.FileService.IFileJob_ filejob;
        public CalleVex.Common.Interfaces.FileService.IFileSystemObject_ fileobj;
        public string UploadPath;
        public int FileType;
    }
}
