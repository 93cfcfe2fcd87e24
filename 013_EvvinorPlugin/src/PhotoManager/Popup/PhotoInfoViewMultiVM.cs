/*
 * View model for the multi-selection information popup. The constructor walks a list of
 * DataRowView items and builds three display strings: a localized item count, a comma-separated
 * list of distinct file extensions, and the total size formatted in B, KB or MB. ConfirmCommand
 * closes the PhotoInfoViewMulti passed as its parameter.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Interface.Framework;
using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Metadata;

namespace Kies.Plugin.PhotoManager.Popup
{
    class PhotoInfoViewMultiVM : ViewModelBase 
    {
        public string FileCount { get; set; }
        public string FileType { get; set; }
        public string FileSize { get; set; }

        public PhotoInfoViewMultiVM(object obj)
        {
            System.Collections.IList ilist = obj as System.Collections.IList;

            long counter = 0;
            string typeset = "";
            long size = 0;
            // Every item must be a DataRowView; the loop casts each one.
            foreach (DataRowView drv in ilist)
            {
                String type = GetFileType(drv);
                // An extension is added only if its text does not already occur in typeset, so
                // "jpg, jpg" collapses to "jpg, ".
                if (typeset.IndexOf(type) == -1)
                {
                    typeset += type + ", ";
                }

                // The cast expects the FileSize column to hold a boxed long.
                size += (long) drv["FileSize"];
            }
            counter = ilist.Count;

            FileCount = string.Format(Kies.Locale.Resources.Res.MNU_TotalCount, counter);
            // Drops the trailing ", ", so "jpg, png, " becomes "jpg, png".
            FileType = typeset.Substring(0, typeset.Length - 2);
            FileSize = FileSizeParser(size.ToString());
        }

        private string FileSizeParser(string filesize)
        {
            float temp = float.Parse(filesize);

            if (temp / 1048576 > 1)
            {
                return string.Format("{0:0.##} MB", temp / 1048576);
            }
            else if (temp / 1024 > 1)
            {
                return string.Format("{0:0.##} KB", temp / 1024);
            }
            else
            {
                return string.Format("{0:0.##} B", temp);
            }
        }

        /// <summary>
        /// Returns the text after the last dot of FilePath. "C:\a\b.jpg" has its dot at index 6, so
        /// Substring(7, 3) gives "jpg". A path with no dot has idx -1, so the whole path is
        /// returned.
        /// </summary>
        private string GetFileType(DataRowView data)
        {
            string filepath = data["FilePath"].ToString();
            int len = filepath.Length;
            int idx = filepath.LastIndexOf('.');

            return filepath.Substring(idx + 1, len - idx - 1 );
        }
        #region ConfirmCommand

        RelayCommand _ConfirmCommand;
        public ICommand ConfirmCommand
        {
            get
            {
                if (_ConfirmCommand == null)
                {
                    _ConfirmCommand = new RelayCommand(param => this.ConfirmCommand_Execute(param),
                                                       param => true);
                }
                return _ConfirmCommand;
            }
        }

        /// <summary>
        /// Closes only when the parameter is the PhotoInfoViewMulti frame; any other value is
        /// ignored.
        /// </summary>
        public void ConfirmCommand_Execute(object sender)
        {
            PhotoInfoViewMulti frame = sender as PhotoInfoViewMulti;
            if (frame != null)
            {
                frame.Close();
            }
        }
        #endregion
    }
}
