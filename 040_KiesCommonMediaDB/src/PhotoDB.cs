/*
 * Keeps the photo table of the media database in step with image files on disk. AddItem reads
 * metadata for a path, rejects small images during auto-scan, and hands the rest to AddPhoto.
 * AddPhoto inserts a row keyed by file path, or refreshes the row already held for that path, and
 * writes it through HostDBManager. For new rows that carry embedded image bytes, it also saves a
 * scaled JPEG thumbnail to disk. GetPCPhotoDBInfo looks rows up by the same key. Both AddPhoto and
 * GetPCPhotoDBInfo require ContentsDataTable to exist with a primary key; otherwise they log and
 * return false or null.
 */
using System;
using Kies.Interface.Database;
using System.Reflection;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Metadata;
using System.Data;
using Kies.Common.Util;
using Kies.Interface.Multimedia.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows;

namespace Kies.Common.MediaDB
{
    public class PhotoDB : MediaDBManager, IPhotoDB
    {
        /// <summary>
        /// Sets the contents type to Photo and keeps the image helper that AddPhoto uses to scale
        /// thumbnails.
        /// </summary>
        public PhotoDB(IDBManager dbManager, IImageHelper imageHelper)
            : base(dbManager)
        {
            MyContentsType = EContentsType.Photo;
            ImageHelper = imageHelper;
        }

        #region IContentsDB Members
        public override void LoadTableSchemaXML()
        {
            // The schema comes from a resource embedded in this assembly. ContentsTableName is the
            // name later passed to HostDBManager.UpdateTable.
            SchemaXMLStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.MediaDB.XML.PhotoTable.xml");
            ContentsTableName = "Photo";
        }

        /// <summary>
        /// Returns false for an empty path, a failed metadata read or a rejected small image;
        /// otherwise returns AddPhoto's result, which is true only when a new row was created.
        /// </summary>
        public override bool AddItem(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return false;

            ImageMetadata imageMetadata = null;
            bool ret = MetadataManager.GetImageMetadata(filePath, out imageMetadata);
            if (imageMetadata == null || !ret)
                return false;

            if (IsAutoScanMode)
            {
                // In auto-scan mode an image of 50 pixels or less on either side is skipped:
                // 640x50 is rejected and 51x51 is accepted. Manual adds keep images of any size.
                if ((imageMetadata.Height <= 50) || (imageMetadata.Width <= 50))
                    return false;
            }

            return AddPhoto(imageMetadata, true);
        }
        #endregion

        #region IPhotoDB Members
        /// <summary>
        /// Returns the same DataTable instance the class works on, so a caller's edits change this
        /// cached table.
        /// </summary>
        public DataTable GetPhotoTable()
        {
            return ContentsDataTable;
        }

        public bool AddPhoto(ImageMetadata imageMetadata, bool isManaged)
        {
            bool isNewRow = true;
            DataRow row = null;

            // Rows.Find only works on a table with a primary key, so the method stops here rather
            // than letting Find throw.
            if (ContentsDataTable == null || ContentsDataTable.PrimaryKey == null || ContentsDataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[## DB ##] AddPhoto : if (ContentsDataTable.PrimaryKey.Length <= 0)");
                return false;
            }

            // The key is the full file path, so each path maps to at most one row.
            row = ContentsDataTable.Rows.Find(imageMetadata.FilePath);
            if (row != null)
                isNewRow = false;

            if (row == null)
                row = ContentsDataTable.NewRow();

            // These columns are written only on insert. An update therefore keeps the original add
            // time and the user's check state and rating. The columns after this block are
            // refreshed on every call.
            if (isNewRow)
            {
                row["FilePath"] = imageMetadata.FilePath;
                row["DateAdded"] = DateTime.Now.Ticks;
                row["IsChecked"] = imageMetadata.IsChecked;
                row["Rating"] = imageMetadata.Rating;
                row["LinkError"] = false;
            }
            row["FileName"] = imageMetadata.FileName;
            row["FileSize"] = imageMetadata.FileSize;
            row["MediaType"] = (int)imageMetadata.MediaType;
            row["FileTypeString"] = FileFormatManger.GetMediaTypeString(imageMetadata.MediaType);
            row["Title"] = imageMetadata.Title;
            row["Width"] = imageMetadata.Width;
            row["Height"] = imageMetadata.Height;

            // Thumbnails are made only for new rows; an updated row keeps its existing thumbnail
            // or image.
            if (isNewRow && imageMetadata.Image != null)
            {
                string thumbnailFolder = string.Format("{0}\\Quavilor\\Kies\\thumbnail\\photo", Environment.GetFolderPath(Environment.SpecialFolder.Personal));

                try
                {
                    if (!Directory.Exists(thumbnailFolder))
                        Directory.CreateDirectory(thumbnailFolder);

                    // The name comes from the source file name with a .jpg extension. If that file
                    // exists, an underscore goes before the extension until the name is free:
                    // IMG_1.jpg becomes IMG_1_.jpg, then IMG_1__.jpg. Same-named photos from
                    // different folders therefore get separate thumbnails.
                    string thumbnailPath = thumbnailFolder + "\\" + Path.GetFileNameWithoutExtension(imageMetadata.FilePath) + ".jpg";
                    while (File.Exists(thumbnailPath))
                    {
                        string extension = Path.GetExtension(thumbnailPath);
                        thumbnailPath = thumbnailPath.Substring(0, thumbnailPath.Length - extension.Length) + "_" + extension;
                    }

                    var stream = new MemoryStream(imageMetadata.Image);
                    BitmapImage src = new BitmapImage();
                    src.BeginInit();
                    src.CacheOption = BitmapCacheOption.Default;
                    // Decoding ignores any embedded colour profile.
                    src.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    src.StreamSource = stream;
                    src.EndInit();

                    // Scales from the decoded pixel size down to the default thumbnail size.
                    var target = ImageHelper.LoadScaleDownImage(src, new Size(src.PixelWidth, src.PixelHeight), ImagingProperties.KiesDefaultThumbnailSize);
                    var file = new FileStream(thumbnailPath, FileMode.Create);
                    var encoder = new JpegBitmapEncoder();
                    encoder.QualityLevel = 100;
                    encoder.Frames.Add(BitmapFrame.Create(target));
                    encoder.Save(file);
                    file.Close();
                    stream.Close();
                    stream = null;
                    row["ThumbnailPath"] = thumbnailPath;
                }
                catch
                {
                    // Any failure while creating the folder, decoding, scaling or writing leaves
                    // ThumbnailPath unset. The raw image bytes are then stored in the Image column
                    // instead.
                    row["Image"] = imageMetadata.Image;
                }
            }

            FileInfo fileInfo = new FileInfo(imageMetadata.FilePath);

            DateTime time;
            bool ret;
            // DatePictured holds the ticks of the parsed metadata date. It falls back to the
            // file's modify date when that string is empty or will not parse.
            if (!string.IsNullOrEmpty(imageMetadata.DatePictured))
            {
                try
                {
                    ret = DateTime.TryParse(imageMetadata.DatePictured, out time);
                    if (ret)
                        row["DatePictured"] = time.Ticks;
                    else
                        row["DatePictured"] = imageMetadata.ModifyDate.Ticks;
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log("[DBManager] AddPhoto TryParse(imageMetadata.DatePictured, out time) : " + imageMetadata.DatePictured.ToString() + " " + e.ToString());

                    row["DatePictured"] = imageMetadata.ModifyDate.Ticks;
                }
            }
            else
                row["DatePictured"] = imageMetadata.ModifyDate.Ticks;

            row["DateCreated"] = imageMetadata.CreateDate.Ticks;
            row["DateModified"] = imageMetadata.ModifyDate.Ticks;

            // A DatePicturedFromExif value of 0 means no usable EXIF date. This covers a missing
            // Exif block, an empty DateTaken and an unparsable one.
            if (imageMetadata.Exif != null)
            {
                if (string.IsNullOrEmpty(imageMetadata.Exif.DateTaken))
                {
                    row["DatePicturedFromExif"] = 0;
                }

                else
                {
                    try
                    {
                        ret = DateTime.TryParse(imageMetadata.Exif.DateTaken, out time);
                        if (ret)
                        {
                            row["DatePicturedFromExif"] = time.Ticks;
                        }
                        else
                            row["DatePicturedFromExif"] = 0;
                    }
                    catch (Exception e)
                    {
                        OBRARENLogger.Log("[DBManager] AddPhoto TryParse(imageMetadata.Exif.DateTaken, out time) : " + imageMetadata.Exif.DateTaken.ToString() + " " + e.ToString());
                        row["DatePicturedFromExif"] = 0;
                    }
                }
            }
            else
            {
                row["DatePicturedFromExif"] = 0;
            }

            // IsManaged is overwritten on every call, so re-adding a path can change it.
            row["IsManaged"] = isManaged;

            row["CameraModel"] = imageMetadata.CameraModel;
            row["Creator"] = imageMetadata.Creator;
            row["Location"] = imageMetadata.Location;
            row["Description"] = imageMetadata.Description;
            row["CheckAudioJPEG"] = imageMetadata.IsCheckAudioJPEGFlag;

            // A new row joins the in-memory table before it is written to the host database. An
            // exception from either step is logged and not rethrown.
            if (isNewRow)
            {
                try
                {
                    ContentsDataTable.Rows.Add(row);
                    HostDBManager.UpdateTable(ContentsTableName, row);
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log("[DBManager] AddPhoto[Rows.Add(row)] : " + e.ToString());
                }
            }
            else
            {
                // An existing row already belongs to the table, so it only needs writing out.
                HostDBManager.UpdateTable(ContentsTableName, row);
            }

            return isNewRow;
        }

        /// <summary>
        /// Width and height stay 0 when the table has no key or the path has no row. Otherwise they
        /// are parsed from the string form of the stored values.
        /// </summary>
        public DataRow GetPCPhotoDBInfo(string filePath, out int width, out int height)
        {
            DataRow row = null;
            width = 0;
            height = 0;

            if (ContentsDataTable == null || ContentsDataTable.PrimaryKey == null || ContentsDataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[## DB ##] GetPCPhotoInfo : if (ContentsDataTable.PrimaryKey.Length <= 0)");
                return null;
            }

            row = ContentsDataTable.Rows.Find(filePath);

            if (row != null)
            {
                width = int.Parse(row["Width"].ToString());
                height = int.Parse(row["Height"].ToString());

                return row;
            }

            return null;
        }

        private DateTime ConvertStringToDateTime(DateTime dateTime)
        {
            if (string.IsNullOrEmpty(dateTime.ToString()))
            {
                return DateTime.Today;
            }

            string datstr = dateTime.ToString();

            int spaceIndex = datstr.IndexOf(' ');
            if (spaceIndex < 0) spaceIndex = datstr.Length;

            try
            {
                return DateTime.Parse(datstr.Substring(0, spaceIndex));
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[DBManager] ConvertStringToDateTime error" + e.ToString());
            }

            return DateTime.Today;
        }
        #endregion

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
