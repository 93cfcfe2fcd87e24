/*
 * Records video files in a contents table held by the MediaDBManager base. AddItem reads metadata
 * through MetadataManager and rejects files with no video codec. AddVideo inserts or updates a row
 * keyed by file path: it sets first-add fields once, refreshes the metadata fields on every call
 * and, for new rows, saves a JPEG thumbnail under the user's documents folder. The play-count,
 * last-played and play-state methods edit cached rows and save them through
 * HostDBManager.UpdateTable or the inherited UpdateTable.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Media.Imaging;
using System.Reflection;
using Kies.Interface;
using Kies.Interface.Util;
using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Imaging;
using Kies.Interface.Multimedia.Metadata;
using Kies.Common.Util;


namespace Kies.Common.MediaDB
{
    public class VideoDB : MediaDBManager, IVideoDB
    {
        /// <summary>
        /// Stores the image helper in the inherited ImageHelper property and sets the contents type
        /// to Video.
        /// </summary>
        public VideoDB(IDBManager dbManager, IImageHelper imagehelper) 
            : base(dbManager)
        {
            MyContentsType = EContentsType.Video;
            this.ImageHelper = imagehelper;
        }

        public override void LoadTableSchemaXML()
        {
            // Loads the schema from an embedded resource and names the table Video, which every
            // UpdateTable call below targets.
            SchemaXMLStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.MediaDB.XML.VideoTable.xml");
            ContentsTableName = "Video";
            
        }

        /// <summary>
        /// Rejects empty paths, failed metadata reads and metadata with no video codec. Otherwise
        /// it hands the metadata to AddVideo with IsManaged set to true.
        /// </summary>
        public override bool AddItem(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return false;

            VideoMetadata videoMetadata = null;
            bool ok = MetadataManager.GetVideoMetadata(filePath, out videoMetadata);

            if (videoMetadata == null
                || !ok
                || string.IsNullOrEmpty(videoMetadata.Codec))
            {
                return false;
            }
            return AddVideo(videoMetadata, true);
        }

        public override bool DeleteItem(string filePath)
        {
            return base.DeleteItem(filePath);
        }

        /// <summary>
        /// Inserts or updates a row keyed by file path. It returns true only when a new row is
        /// created; updates and rejected input both return false.
        /// </summary>
        public bool AddVideo(VideoMetadata videoMetadata, bool isManaged)
        {
            bool isNewInsert = true;
            DataRow row = null;

            if (string.IsNullOrEmpty(videoMetadata.FilePath) || ContentsDataTable == null || HostDBManager == null)
            {
                return false;
            }
            // Without a primary key Find would throw, so the lookup is skipped. Every call then
            // builds a new row and adds it.
            if (ContentsDataTable.PrimaryKey.Length > 0)
            {
                row = ContentsDataTable.Rows.Find(videoMetadata.FilePath);
                if (row != null)
                {
                    isNewInsert = false;
                }
            }
            else
            {
                OBRARENLogger.Log("[## DB ##] AddVideo : if (ContentsDataTable.PrimaryKey.Length <= 0)");
            }

            if (row == null)
            {
                row = ContentsDataTable.NewRow();
            }

            // These fields are set only on the first insert, so later scans of the same file keep
            // the stored added date, play state, check mark, rating and link flag.
            if (isNewInsert)
            {
                row["FilePath"] = videoMetadata.FilePath;
                row["DateAdded"] = DateTime.Now.Ticks;
                row["DateCreated"] = videoMetadata.DateCreated.Ticks;
                row["PlayState"] = PlayStates.Stop;
                row["IsChecked"] = false;
                row["Rating"] = videoMetadata.Rating;
                row["LinkError"] = false;
            }
            // The fields from here on are refreshed from the metadata on every call, for new and
            // existing rows alike.
            row["FileName"] = videoMetadata.FileName;
            row["FileSize"] = videoMetadata.FileSize;
            row["MediaType"] = videoMetadata.MediaType;
            row["FileTypeString"] = FileFormatManger.GetMediaTypeString(videoMetadata.MediaType);
            row["DRMProperty"] = videoMetadata.DRMProperty;
            row["Title"] = videoMetadata.Title;
            row["VCodec"] = videoMetadata.Codec;
            row["ACodec"] = videoMetadata.AudioCodec;
            row["Width"] = videoMetadata.Width;
            row["Height"] = videoMetadata.Height;
            row["Bitrate"] = videoMetadata.BitRate;
            row["PlayLength"] = videoMetadata.Duration;

            row["IsManaged"] = isManaged;

            // A thumbnail file is written only for new rows. An updated row keeps its earlier
            // ThumbnailPath or Image.
            if (isNewInsert && videoMetadata.Thumbnail != null)
            {
                // Personal resolves to the user's documents folder.
                string thumbnailfolder = String.Format("{0}\\Quavilor\\Kies\\thumbnail\\video", Environment.GetFolderPath(Environment.SpecialFolder.Personal));

                try
                {
                    if (!Directory.Exists(thumbnailfolder))
                    {
                        Directory.CreateDirectory(thumbnailfolder);
                    }

                    string thumbnailPath = thumbnailfolder + @"\" + Path.GetFileNameWithoutExtension(videoMetadata.FilePath) + ".jpg";

                    // Keeps an existing file from being overwritten by adding underscores before
                    // the extension: clip.jpg, then clip_.jpg, then clip__.jpg, until a free name
                    // is found.
                    while (File.Exists(thumbnailPath))
                    {
                        string etPath = Path.GetExtension(thumbnailPath);
                        thumbnailPath = thumbnailPath.Substring(0, thumbnailPath.Length - etPath.Length) + "_" + etPath;
                    }

                    BitmapImage bitmapImage = null;
                    MemoryStream mStream = new MemoryStream(videoMetadata.Thumbnail);

                    bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    // The thumbnail bytes are decoded through BitmapImage and re-encoded as JPEG
                    // at quality 100, so any format BitmapImage can read is stored as a .jpg file.
                    bitmapImage.CacheOption = BitmapCacheOption.Default;
                    bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    bitmapImage.StreamSource = mStream;
                    bitmapImage.EndInit();

                    FileStream fileStream = new FileStream(thumbnailPath, FileMode.Create);
                    JpegBitmapEncoder jpegBitmapEncoder = new JpegBitmapEncoder();
                    jpegBitmapEncoder.QualityLevel = 100;
                    jpegBitmapEncoder.Frames.Add(BitmapFrame.Create(bitmapImage));
                    jpegBitmapEncoder.Save(fileStream);
                    fileStream.Close();

                    mStream.Close();
                    mStream = null;

                    row["ThumbnailPath"] = thumbnailPath;
                }
                catch
                {
                    row["Image"] = videoMetadata.Thumbnail;
                }
            }
            row["Creator"] = videoMetadata.Creator;
            row["DateLastPlayed"] = videoMetadata.DateLastPlayed.Ticks;
            row["PlayCount"] = videoMetadata.PlayCount;
            row["Description"] = videoMetadata.Description;
            row["IsReadOnly"] = videoMetadata.IsReadOnly;
            row["IsLicenseExpired"] = videoMetadata.IsLicenseExpired;

            row["DateModified"] = videoMetadata.ModifyDate.Ticks;
            row["DateTaken"] = videoMetadata.DateTaken.Ticks;

            // for continues-play
            if (string.IsNullOrEmpty(row["IsLastPlayedContinue"].ToString()))
            {
                row["IsLastPlayedContinue"] = true;
                row["LastPlayedContinueTime"] = TimeSpan.Zero;
            }

            // A new row is added to the in-memory table and saved in the same step. An exception
            // from either is logged and not rethrown.
            if (isNewInsert)
            {
                try
                {
                    ContentsDataTable.Rows.Add(row);
                    HostDBManager.UpdateTable(ContentsTableName, row);
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] AddVideo[Rows.Add(row)] : " + ex.ToString());
                }
            }
            else
            {
                HostDBManager.UpdateTable(ContentsTableName, row);
            }

            return isNewInsert;
        }

        #region User Playlist Methods

        /// <summary>
        /// Reads PlayCount as text, parses it and stores it plus one (4 becomes 5), then saves only
        /// that row. Returns false when the path is not in the table, otherwise UpdateTable's
        /// result.
        /// </summary>
        public bool IncreasePlayCount(string filePath)
        {
            DataRow videoRow = ContentsDataTable.Rows.Find(filePath);
            if (videoRow == null)
                return false;
            int playCount = int.Parse(videoRow["PlayCount"].ToString());
            ++playCount;
            videoRow["PlayCount"] = playCount;

            return HostDBManager.UpdateTable(ContentsTableName, videoRow);
        }

        /// <summary>
        /// Stamps DateLastPlayed with the current local time in ticks, the same form AddVideo uses
        /// for its dates.
        /// </summary>
        public bool SetLastPlayedDateTime(string filePath)
        {
            DataRow videoRow = ContentsDataTable.Rows.Find(filePath);
            if (videoRow == null)
                return false;
            videoRow["DateLastPlayed"] = DateTime.Now.Ticks;

            return HostDBManager.UpdateTable(ContentsTableName, videoRow);
        }

        /// <summary>
        /// Selects every row whose PlayState differs from Stop with a filter string built from the
        /// integer value of PlayStates.Stop, sets each of them back to Stop and saves them through
        /// the inherited UpdateTable rather than one row at a time.
        /// </summary>
        public void ResetPlayState()
        {
            DataRow[] ResetedUserPlaylistItemRows = ContentsDataTable.Select("PlayState" + "<>" + (int)PlayStates.Stop);
            foreach (DataRow dr in ResetedUserPlaylistItemRows)
            {
                dr["PlayState"] = PlayStates.Stop;
            }
            UpdateTable();
        }
        
        #endregion

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
