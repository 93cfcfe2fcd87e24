/*
 * Moves music rows from an older table layout into the current one and turns embedded album art
 * into thumbnail files. OnMigrateRow copies each kept column, renames some, converts stored time
 * strings to ticks, and fills new columns from the file on disk. MusicAlbumArtMigrate then walks
 * the migrated items table, writes each row's art to a JPEG file, and saves each row back through
 * the database manager.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Media.Imaging;
using Kies.Common.Multimedia;
using Kies.Interface.Multimedia;
using Kies.Interface;
using System.Diagnostics.Contracts;

namespace Kies.Common.MediaDB
{
    /// <summary>
    /// Music DB table이 버젼업으로 바뀔 경우 사용되는 Migrator class
    /// </summary>
    sealed class MusicTableMigrator : DataTableMigrator
    {
        /// <summary>
        /// Passes the content type, the table name and the embedded schema resource of the new
        /// layout to the base migrator.
        /// </summary>
        public MusicTableMigrator()
            : base(EContentsType.Music, "Music", "Kies.Common.MediaDB.XML.MusicTable.xml")
        {
        }

        protected override bool OnMigrateRow(DataRow newRow, DataRow oldRow)
        {
            #region copy() 
            // File
            CopyField<string>(newRow, oldRow, "FilePath");
            // DateAdded is held as text in the old table, and the converter turns it into ticks
            // for the new long column.
            CopyField<long, string>(newRow, oldRow, "DateAdded", p => StringTimeToTicks(p));
            CopyField<long>(newRow, oldRow, "FileSize");
            CopyField<long>(newRow, oldRow, "MediaType");
            // Renamed columns: the old MediaProperty feeds DRMProperty, and below it SongID,
            // ArtistID and Date feed TrackID, PerformerID and DateReleased.
            CopyField<long>(new ColumnInfo(newRow, "DRMProperty"), new ColumnInfo(oldRow, "MediaProperty"));

            // Metadata
            CopyField<bool>(newRow, oldRow, "HasLyrics");
            CopyField<string>(newRow, oldRow, "Title");
            CopyField<string>(newRow, oldRow, "Album");
            CopyField<string>(newRow, oldRow, "Artist");
            CopyField<string>(newRow, oldRow, "AlbumArtist");
            CopyField<string>(newRow, oldRow, "Genre");
            CopyField<string>(newRow, oldRow, "Composer");
            CopyField<long>(newRow, oldRow, "TrackNo");
            CopyField<byte[]>(newRow, oldRow, "AlbumArt");
            CopyField<long>(newRow, oldRow, "DiscNo");
            CopyField<long>(newRow, oldRow, "AlbumRating");
            CopyField<long>(newRow, oldRow, "Bitrate");
            CopyField<long>(newRow, oldRow, "PlayLength");
            CopyField<long, string>(newRow, oldRow, "DateLastPlayed", p => StringTimeToTicks(p));
            CopyField<long>(newRow, oldRow, "PlayCount");
            CopyField<long>(newRow, oldRow, "Rating");
            CopyField<long>(newRow, oldRow, "Equalizer");
            CopyField<string>(new ColumnInfo(newRow, "TrackID"), new ColumnInfo(oldRow, "SongID"));
            CopyField<string>(newRow, oldRow, "AlbumID");
            CopyField<string>(new ColumnInfo(newRow, "PerformerID"), new ColumnInfo(oldRow, "ArtistID"));
            CopyField<bool>(newRow, oldRow, "IsLicenseExpired");
            CopyField<string>(new ColumnInfo(newRow, "DateReleased"), new ColumnInfo(oldRow, "Date"));
            CopyField<bool>(newRow, oldRow, "IsReadOnly");
            #endregion copy()

            #region init()
            // The new fields below are read from the file on disk, through the old row's path.
            string filePath = GetFilePath(oldRow);
            InitField<bool>(newRow, "IsManaged", p => { return true; });
            InitField<string>(newRow, "FileName", p => { return Path.GetFileName(filePath); });
            // The modification time and the type string come from the file itself, not from the
            // old row.
            InitField<long>(newRow, "DateModified", p => { return File.GetLastWriteTime(filePath).Ticks; });
            InitField<string>(newRow, "FileTypeString", p => { return FileFormatManager.GetMediaTypeString(filePath); });
            InitField<long>(newRow, "PlayState", p => { return 0; });
            // LinkError is true when no file exists at the stored path.
            InitField<bool>(newRow, "LinkError", p => { return (File.Exists(GetFilePath(p)) == false); });
            #endregion init()

            return true;
        }


        /// <summary>
        /// Album Art를 썸네일 파일 형태로 변경합니다.
        /// </summary>
        public void MusicAlbumArtMigrate()
        {
            foreach (DataRow row in ItemsTable.Rows)
            {
                // The as cast turns DBNull, or any value that is not a byte array, into null, so
                // rows without art skip the conversion.
                byte[] albumArt = row["AlbumArt"] as byte[];

                if (albumArt != null)
                {
                    // Decoding runs outside the try below, so an exception while loading the image
                    // leaves the whole method.
                    var bitmapSource = PluginHost.ImageHelper.LoadScaleDownBytesImage(albumArt);

                    // Thumbnails go under the user's Documents folder, for example
                    // Documents\Quavilor\Kies\thumbnail\music.
                    var thumbDirPath = string.Format(@"{0}\Quavilor\Kies\thumbnail\music", Environment.GetFolderPath(Environment.SpecialFolder.Personal));

                    try
                    {
                        if (!Directory.Exists(thumbDirPath))
                            Directory.CreateDirectory(thumbDirPath);

                        var thumbPath = thumbDirPath + @"\" + Path.GetFileNameWithoutExtension(row["FilePath"] as string) + ".jpg";

                        // Puts an underscore before the extension until the name is free, e.g.
                        // song.jpg, then song_.jpg, then song__.jpg, so tracks with the same file
                        // name in different folders get separate thumbnails.
                        while (File.Exists(thumbPath))
                        {
                            var ext = Path.GetExtension(thumbPath);
                            thumbPath = thumbPath.Substring(0, thumbPath.Length - ext.Length) + "_" + ext;
                        }

                        // The JPEG is written before the path is stored. If the write fails,
                        // the row keeps its embedded art.
                        {
                            try
                            {
                                var fs = new FileStream(thumbPath, FileMode.Create);
                                var pe = new JpegBitmapEncoder
                                {
                                    QualityLevel = 100,
                                    Frames = { BitmapFrame.Create(bitmapSource) }
                                };
                                pe.Save(fs);
                                fs.Close();
                            }
                            catch
                            {
                                Trace.WriteLine("[MusicAlbumArtMigrate] : thumbnail file create fail - " + thumbPath);
                                // Rethrowing hands the error, once logged, to the outer catch,
                                // which lets the loop go on with the next row.
                                throw;
                            }
                        }

                        row["AlbumArtLocalPath"] = thumbPath;
                        // The art bytes are cleared only after the thumbnail path has been stored.
                        row["AlbumArt"] = null;
                    }
                    catch { }
                }

                // Every row is written back, including rows that had no art and rows whose
                // conversion failed.
                DBManager.UpdateTable(ItemsTable.TableName, row);
            }
        }

    }
}
