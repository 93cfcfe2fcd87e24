/*
 * Moves photo rows from an older table layout into the current one and offers two follow-up passes
 * over the migrated items table. OnMigrateRow copies the kept columns, converts stored time
 * strings to ticks and fills new columns from the file on disk. PhotoDatePicturedMigrate copies
 * DatePictured into DatePicturedFromExif for every row. PhotoThumbnailMigrate replaces embedded
 * image bytes with a JPEG thumbnail file whose path is stored on the row, and both passes save
 * every row back through the database manager.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using Ionic.Zlib;
using Kies.Common.Multimedia;
using Kies.Interface.Multimedia;
using System.Windows.Media.Imaging;

namespace Kies.Common.MediaDB
{
    /// <summary>
    /// Photo DB table이 버젼업으로 바뀔 경우 사용되는 Migrator class
    /// </summary>
    sealed class PhotoTableMigrator : DataTableMigrator
    {
        public PhotoTableMigrator()
            : base(EContentsType.Photo, "Photo", "Kies.Common.MediaDB.XML.PhotoTable.xml")
        {
        }

        protected override bool OnMigrateRow(DataRow newRow, DataRow oldRow)
        {
            #region copy
            // File
            CopyField<string>(newRow, oldRow, "FilePath");
            CopyField<string>(newRow, oldRow, "FileName");
            CopyField<bool>(newRow, oldRow, "IsManaged");
            // DateAdded and DatePictured are held as text in the old table and are converted to
            // ticks.
            CopyField<long, string>(newRow, oldRow, "DateAdded", p => StringTimeToTicks(p));
            CopyField<long>(newRow, oldRow, "FileSize");
            CopyField<long>(newRow, oldRow, "MediaType");

            // Metadata
            CopyField<string>(newRow, oldRow, "Title");
            CopyField<long, string>(newRow, oldRow, "DatePictured", p => StringTimeToTicks(p));
            // This copy must come after the DatePictured conversion, because it reads the
            // converted tick value from newRow.
            newRow["DatePicturedFromExif"] = newRow["DatePictured"];            // 버젼업 되기 전엔 EXIFDateTime이 DatePictured 값이 되었음.
            CopyField<byte[]>(newRow, oldRow, "Image");
            CopyField<string>(newRow, oldRow, "CameraModel");
            CopyField<string>(newRow, oldRow, "Creator");
            CopyField<string>(newRow, oldRow, "Location");
            CopyField<string>(newRow, oldRow, "Description");
            CopyField<long>(newRow, oldRow, "Width");
            CopyField<long>(newRow, oldRow, "Height");
            CopyField<long>(newRow, oldRow, "Rating");
            CopyField<bool>(newRow, oldRow, "IsChecked");
            CopyField<string>(newRow, oldRow, "Tag");
            #endregion copy

            #region init
            // New fields read the file on disk through the old row's path: DateCreated uses the
            // file's creation time, and Keyword starts empty.
            string filePath = GetFilePath(oldRow);
            InitField<long>(newRow, "DateModified", p => { return File.GetLastWriteTime(filePath).Ticks; });
            InitField<string>(newRow, "FileTypeString", p => { return FileFormatManager.GetMediaTypeString(filePath); });
            InitField<long>(newRow, "DateCreated", p => { return File.GetCreationTime(filePath).Ticks; });
            InitField<string>(newRow, "Keyword", p => { return string.Empty; });
            // LinkError marks rows whose file is missing.
            InitField<bool>(newRow, "LinkError", p => { return (File.Exists(GetFilePath(p)) == false); });
            #endregion init

            return true;
        }

        /// <summary>
        /// 데이터 유실을 막기 위해서 기존의 DatePictured 값을 
        /// DatePicturedFromExif 컬럼에 설정해주는 migration 코드입니다.
        /// </summary>
        public void PhotoDatePicturedMigrate()
        {
            foreach (DataRow row in ItemsTable.Rows)
            {
                // Overwrites any value already in DatePicturedFromExif, so on a row edited after
                // migration it replaces the stored EXIF date.
                row["DatePicturedFromExif"] = row["DatePictured"];
                DBManager.UpdateTable(ItemsTable.TableName, row);
            }
        }

        /// <summary>
        ///  Image data를 thumbnail파일 형태로 변경
        /// </summary>
        public void PhotoThumbnailMigrate()
        {
            foreach (DataRow row in ItemsTable.Rows)
            {
                // The as cast turns DBNull, or any value that is not a byte array, into null, so
                // such rows get no thumbnail and are only saved back.
                byte[] image = row["Image"] as byte[];
                
                if (image != null)
                {
                    var bitmapSource = PluginHost.ImageHelper.LoadScaleDownBytesImage(image);

                    // Photo thumbnails follow the music layout under
                    // Documents\Quavilor\Kies\thumbnail\photo.
                    var thumbDirPath = string.Format(@"{0}\Quavilor\Kies\thumbnail\photo", Environment.GetFolderPath(Environment.SpecialFolder.Personal));

                    try
                    {
                        if (!Directory.Exists(thumbDirPath))
                            Directory.CreateDirectory(thumbDirPath);

                        var thumbPath = thumbDirPath + @"\" + Path.GetFileNameWithoutExtension(row["FilePath"] as string) + ".jpg";

                        // Same collision rule as the music pass: an underscore goes before .jpg
                        // until the name is free, e.g. img.jpg becomes img_.jpg.
                        while (File.Exists(thumbPath))
                        {
                            var ext = Path.GetExtension(thumbPath);
                            thumbPath = thumbPath.Substring(0, thumbPath.Length - ext.Length) + "_" + ext;
                        }

                        // The write runs at once, so the thumbnail file exists before the path is
                        // saved below.
                        {
                            try
                            {
                                var fs = new FileStream(thumbPath, FileMode.Create);
                                var pe = new JpegBitmapEncoder 
                                { 
                                    QualityLevel = 100, 
                                    Frames = {BitmapFrame.Create(bitmapSource)}
                                };
                                pe.Save(fs);
                                fs.Close();
                            }
                            catch
                            {
                                Trace.WriteLine("[PhotoThumbnailMigrate] : thumbnail file create fail - " + thumbPath);
                                // The outer empty catch absorbs the rethrow, so a failed write
                                // skips the assignments below for this row only.
                                throw;
                            }
                        }

                        row["ThumbnailPath"] = thumbPath;
                        // Image is cleared only after ThumbnailPath holds the new file's path.
                        row["Image"] = null;
                    }
                    catch { }
                }

                // Runs for every row, whether or not a thumbnail was made.
                DBManager.UpdateTable(ItemsTable.TableName, row);
            }
        }
    }
}
