/*
 * Supplies a music playlist of DataRowView rows that hold a file path and optional album art. The
 * constructors fill the inherited Source from a DataView, from a copy of a DataView, or from a
 * snapshot array taken from a list. Current and Image look up the row at the inherited
 * CurrentIndex through GetDataView(int), then return that row's path or its decoded album art.
 */
using System.Windows.Media.Imaging;
using System;
using System.Collections.Generic;
using System.Linq;
using Kies.Interface.Multimedia.MediaPlay;
using System.Collections;
using System.IO;
using System.Data;
using System.Windows;
using Kies.Interface.Util;

namespace Kies.Plugin.MusicManager
{
    public class MusicPlaylistProvider : PlaylistProviderBase
    {
        /// <summary>
        /// Column names read from each row.
        /// </summary>
        readonly string FilePathColumn = "FilePath";
        readonly string imageColumn = "AlbumArt";
        readonly string albumartPath = "AlbumArtLocalPath";
        public MusicPlaylistProvider(DataView dataView)
        {
            Source = dataView;
        }

        /// <summary>
        /// When isCopy is true, the view's visible rows are copied into a new table, so later
        /// changes to the original do not reach this playlist.
        /// </summary>
        public MusicPlaylistProvider(DataView dataView, bool isCopy)
        {
            if (isCopy)
            {
                DataTable table = dataView.ToTable();
                Source = table.DefaultView;
            }
            else
            {
                Source = dataView;
            }
        }

        /// <summary>
        /// Every element must be a DataRowView or CopyTo throws, and later changes to the list are
        /// not seen.
        /// </summary>
        public MusicPlaylistProvider(IList list)
        {
            DataRowView[] indexarray = new DataRowView[list.Count];
            list.CopyTo(indexarray, 0);
            Source = indexarray;
        }

        /// <summary>
        /// Returns the first row whose FilePath text equals path by case-sensitive ordinal
        /// comparison, or null if none does.
        /// </summary>
        public DataRowView GetDataView(string path)
        {
            return Source.Cast<DataRowView>().FirstOrDefault(p => (p[FilePathColumn]).ToString().Equals(path));
        }

        /// <summary>
        /// An out-of-range index, such as -1, gives null; any other exception is logged and also
        /// gives null.
        /// </summary>
        public DataRowView GetDataView(int index)
        {
            try
            {
                return Source.Cast<DataRowView>().ElementAtOrDefault(index);
            }
            catch (Exception ex)
            {
                KiesLogger.Log(ex.ToString());
                return null;

            }
        }

        /// <summary>
        /// Gives the zero-based position of the first row with the same FilePath text as item, for
        /// example 2 for the third row, and -1 when item or Source is null or nothing matches.
        /// </summary>
        public int GetIndexOf(DataRowView item)
        {
            if (item == null || Source == null)
            {
                return -1;
            }
            int i = 0;
            foreach (DataRowView row in Source.Cast<DataRowView>())
            {
                if (row["FilePath"].ToString() == item["FilePath"].ToString())
                    return i;

                i++;
            }

            return -1;
        }

        /// <summary>
        /// Null when there is no row at CurrentIndex, when the row is deleted or detached, or when
        /// FilePath is not a string.
        /// </summary>
        public override string Current
        {
            get
            {
                string filepath = null;
                DataRowView dataView = this.GetDataView(this.CurrentIndex);
                if (dataView != null && dataView.Row.RowState != DataRowState.Deleted
                    && dataView.Row.RowState != DataRowState.Detached)
                {
                    filepath = dataView[FilePathColumn] as string;
                }
                return filepath;
            }
        }
        /// <summary>
        /// Embedded bytes take precedence; the local file is read only when AlbumArt holds no byte
        /// array, and errors from the file are swallowed.
        /// </summary>
        public override BitmapImage Image
        {
            get
            {
                BitmapImage image = null;
                DataRowView dataView = GetDataView(this.CurrentIndex);
                if (dataView != null)
                {
                    byte[] bytes = dataView[imageColumn] as byte[];
                    string filePath = dataView[albumartPath] as string;

                    if (bytes != null)
                    {
                        image = ByteToBitmapImage(bytes);
                    }
                    else if (!String.IsNullOrEmpty(filePath))
                    {
                        try
                        {
                            Stream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                            image = new BitmapImage();
                            image.BeginInit();
                            image.StreamSource = fileStream;
                            image.EndInit();
                        }
                        catch { }
                    }
                }
                return image;
            }
        }

        private BitmapImage ByteToBitmapImage(byte[] bytes)
        {
            BitmapImage image = null;
            try
            {
                // An empty array or a decoding failure gives null.
                if (bytes.Length > 0)
                {
                    image = new BitmapImage();
                    MemoryStream stream = new MemoryStream(bytes);
                    stream.Write(bytes, 0, bytes.Length);
                    // The write leaves the position at the end, so the stream is rewound before
                    // decoding.
                    stream.Position = 0;
                    image.BeginInit();
                    image.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    image.StreamSource = stream;
                    image.EndInit();
                }
            }
            catch
            {
                return null;
            }
            return image;
        }

    }
}
