/*
 * Holds plain data for backup and restore. ItemsInSBU is a set of per-category flags that Init
 * clears. RestoreItem pairs a local source file with a device target folder, its own file job and
 * a transfer status.
 */
using Microsoft.Win32;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Util;
using CalleVex.Services.FileServiceImpl;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;

namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public struct ItemsInSBU
    {
        public bool Phonebook;
        public bool Calendar;
        public bool Memo;
        public bool SMS;
        public bool MMS;
        public bool BookMark;
        public bool Configuration;
        public bool Music;
        public bool Photo;
        public bool Video;

        /// <summary>
        /// Sets every flag back to false so an existing instance can be reused with nothing
        /// selected.
        /// </summary>
        public void Init()
        {
            Phonebook = false;
            Calendar = false;
            Memo = false;
            SMS = false;
            MMS = false;
            BookMark = false;
            Configuration = false;
            Music = false;
            Photo = false;
            Video = false;
        }
    }

    public class RestoreItem
    {
        public LocalFile_ sourceFile;
        public DeviceFolder_ targetFolder;
        /// <summary>
        /// Each RestoreItem gets its own job object when it is constructed.
        /// </summary>
        public IFileJob_ fileJob = new FileJob_();
        public TRANSFERSTATUS _transferSate;
    }
}
