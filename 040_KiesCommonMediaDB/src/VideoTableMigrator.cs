/*
 * Migrates video rows. Most columns are copied, DateAdded and DateLastPlayed are turned from
 * strings into ticks, and MediaProperty is moved into DRMProperty. Timestamps, the type string and
 * the link-error flag are derived from the file on disk. Two further passes work on ItemsTable and
 * write every row back with DBManager.UpdateTable. LastPlayedContinueMigrate sets
 * IsLastPlayedContinue on all rows. VideoThumbnailMigrate moves stored Image bytes into JPEG files
 * and records their paths in ThumbnailPath.
 */
using System;
using System.Data;

using CalleVex.Common.Util;

using Kies.Common.Util;
using Kies.Interface.Multimedia;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Threading;

namespace Kies.Common.MediaDB
{
    
    sealed class VideoTableMigrator : DataTableMigrator
    {
        public VideoTableMigrator() : base(EContentsType.Video, "Video", "Kies.Common.MediaDB.XML.VideoTable.xml")
        {
        }

        protected override bool OnMigrateRow(DataRow newRow, DataRow oldRow  )
        {
            // 값 이관
            CopyField<string>(newRow, oldRow, "FilePath");
            CopyField<string>(newRow, oldRow, "FileName");
            CopyField<bool>(newRow, oldRow, "IsManaged");
            // The old row holds DateAdded as a string, and the new row holds it as ticks.
            CopyField<long, string>(newRow, oldRow, "DateAdded", p => StringTimeToTicks(p));
            CopyField<long>(newRow, oldRow, "FileSize");
            CopyField<long>(newRow, oldRow, "MediaType");
            // The old MediaProperty value lands in the new DRMProperty column.
            CopyField<long>(new ColumnInfo(newRow, "DRMProperty"), new ColumnInfo(oldRow, "MediaProperty"));
            CopyField<string>(newRow, oldRow, "Title");
            CopyField<string>(newRow, oldRow, "VCodec");
            CopyField<string>(newRow, oldRow, "ACodec");
            CopyField<byte[]>(newRow, oldRow, "Image");
            CopyField<long>(newRow, oldRow, "Width");
            CopyField<long>(newRow, oldRow, "Height");
            CopyField<long>(newRow, oldRow, "Bitrate");
            CopyField<string>(newRow, oldRow, "Creator");
            CopyField<string>(newRow, oldRow, "Description");
            CopyField<long>(newRow, oldRow, "PlayLength");
            CopyField<long, string>(newRow, oldRow, "DateLastPlayed", p => StringTimeToTicks(p));
            CopyField<long>(newRow, oldRow, "PlayCount");
            CopyField<long>(newRow, oldRow, "Rating");
            CopyField<bool>(newRow, oldRow, "IsReadOnly");
            CopyField<bool>(newRow, oldRow, "IsLicenseExpired");
            CopyField<bool>(newRow, oldRow, "IsChecked");
            // 값 생성
            string filePath = GetFilePath(oldRow);
            // The old DateModified value is ignored; the file's last write time is used instead.
            // For a missing file, File.GetLastWriteTime returns a fixed placeholder time instead
            // of throwing.
            CopyField<long, string>(newRow, oldRow, "DateModified", p => System.IO.File.GetLastWriteTime(filePath).Ticks);
            CopyField<string>(newRow, oldRow, "Tag");
            InitField<long>(newRow, "DateCreated", p => System.IO.File.GetCreationTime(filePath).Ticks);
            InitField<string>(newRow, "FileTypeString", p => FileFormatManager.GetMediaTypeString(filePath));
            InitField<long>(newRow, "PlayState", p => 0);
            InitField<string>(newRow, "Keyword", p => string.Empty);
            // LinkError is true when the video file is no longer found at its path.
            InitField<bool>(newRow, "LinkError", p => System.IO.File.Exists(GetFilePath(p)) == false);
            // Migrated rows start with IsLastPlayedContinue set to true, the same value
            // LastPlayedContinueMigrate later forces on every row.
            InitField<bool>(newRow, "IsLastPlayedContinue", p => true);
            InitField<string>(newRow, "LastPlayedContinueTime", p => string.Empty);

            return true;
        }

        public void LastPlayedContinueMigrate()
        {
            DataTable itemTableNew = ItemsTable;
            // Each row is written back on its own, so a table of n rows makes n UpdateTable calls.
            foreach(DataRow row in itemTableNew.Rows)
            {
                row["IsLastPlayedContinue"] = true;                
                DBManager.UpdateTable(ItemsTable.TableName, row);
            }                                   
        }

        public void VideoThumbnailMigrate()
        {
            /*
             1. 1개씩 가져오기
             2. 디비에 썸네일 있으면 파일에 저장하여 ThumbnailPath에 저장 , 디비의 Image 컬럼 null로 업데이트
             3. 디비에 상동하여 업데이트
             */
            foreach (DataRow row in ItemsTable.Rows)
            {
                // The as cast gives null for DBNull, so rows with no stored image skip straight to
                // the update.
                byte[] image = row[ "Image" ]		as byte[];
                if (image != null)
                {
                    // Decoding and path building happen outside the try, so a failure here leaves
                    // the method instead of being caught.
                    BitmapSource img = PluginHost.ImageHelper.LoadScaleDownBytesImage(image);                    
                    string thumbPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + 
                        @"\Quavilor\Kies\thumbnail\video";
                    try
					{
						if(!Directory.Exists(thumbPath))
						{							
							Directory.CreateDirectory(thumbPath);
						}						
						thumbPath = thumbPath + @"\" + Path.GetFileNameWithoutExtension(row["FilePath"] as string) + ".jpg";

						// Adds underscores before the extension until the name is free, for
						// example clip.jpg, then clip_.jpg, then clip__.jpg.
						while (File.Exists(thumbPath))
						{
							string szExtension = Path.GetExtension(thumbPath);
							thumbPath = thumbPath.Substring(0, thumbPath.Length - szExtension.Length) + @"_" + szExtension; 
						}
                        
                        // The write runs at once, so the thumbnail file exists before the path is
                        // saved below, and a failed write keeps the image.
                        {

                            try
                            {
                                using (FileStream file = new FileStream(thumbPath, FileMode.Create))
                                {
                                    JpegBitmapEncoder encoder = new JpegBitmapEncoder() 
                                    { 
                                        QualityLevel = 100, 
                                        Frames = { BitmapFrame.Create(img) } 
                                    };
                                    encoder.Save(file);
                                    file.Close();
                                }
                            }
                            catch
                            {
                                System.Diagnostics.Trace.WriteLine("[VideoThumbnailMigrate] : thumbnail file create fail - " + thumbPath);
                                // The rethrow reaches the outer catch, which ends the attempt
                                // quietly, so ThumbnailPath and Image are left unchanged for this
                                // row.
                                throw;
                            }

                        }
						
						// Reached only after the JPEG was saved, so ThumbnailPath always names a
						// written file before Image is cleared.
						row["ThumbnailPath"] = thumbPath;
						row["Image"]		 = null;
					}
                    catch
                    {
                        
                    }
                }               
                // Runs for every row, including rows with no image and rows whose thumbnail write
                // failed.
                DBManager.UpdateTable(ItemsTable.TableName, row);
            }          
        }
    }
}
