/*
 * Indexes story album archives (.ssf or .scc files) into a contents table held by the
 * MediaDBManager base. AddItem checks the file, builds a StoryAlbumMetadata and has GetFileInfo
 * unzip the archive into a temp subfolder and read episode1.xml through GetEpisodeInfoFromXml.
 * AddStoryAlbum then inserts or updates a row keyed by file path, attaches image data from the
 * cover picture and saves the row through HostDBManager.UpdateTable. Every lookup passes a file
 * path to ContentsDataTable.Rows.Find, so the table's primary key must be the FilePath column. The
 * table layout comes from an embedded XML schema resource.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Xml;
using Kies.Interface;
using Kies.Interface.Util;
using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Metadata;
using Kies.Common.Util;

namespace Kies.Common.MediaDB
{
    public class StoryAlbumDB : MediaDBManager, IStoryAlbumDB
    {
        /// <summary>
        /// STORYALBUM_TABLE_NAME becomes ContentsTableName in LoadTableSchemaXML, so it names the
        /// table that HostDBManager.UpdateTable writes to.
        /// </summary>
        public const string STORYALBUM_TABLE_NAME = "StoryAlbum";
        public const string STORYALBUM_GROUPTABLE_NAME = "StoryalbumGroupInfo";
        public const string STORYALBUM_MANIFEST_TABLE_NAME = "StoryAlbumManifest";
        private DataTable _StoryAlbumManifestTable;

        public DataTable StoryAlbumManifestTable
        {
            get { return _StoryAlbumManifestTable; }
        }

        public StoryAlbumDB(IDBManager dbManager)
            : base(dbManager)
        {
            // Sets the contents type inherited from MediaDBManager to StoryAlbum when the object
            // is built.
            this.MyContentsType = EContentsType.StoryAlbum;
        }
        
        public override void Init()
        {
            base.Init();
        }

        public override void LoadTableSchemaXML()
        {
            // The schema is an embedded resource. If the resource name does not match,
            // GetManifestResourceStream returns null and SchemaXMLStream is null.
            this.SchemaXMLStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.MediaDB.XML.StoryAlbumTable.xml");            
            this.ContentsTableName = STORYALBUM_TABLE_NAME;

        }

        /// <summary>
        /// Only existing files whose extension, lower-cased, is .ssf or .scc are added, and
        /// anything else returns false without touching the table. GetFileInfo only logs its
        /// failures, so an archive that cannot be read is still stored with whatever fields the
        /// StoryAlbumMetadata constructor set. The result is AddStoryAlbum's, which is true only
        /// for a new row.
        /// </summary>
        public override bool AddItem(string filePath)
        {
            
            if ((File.Exists(filePath)))
            {
                if ((Path.GetExtension(filePath).ToLower() == ".ssf") || (Path.GetExtension(filePath).ToLower() == ".scc"))
                {
                    StoryAlbumMetadata m_StoryAlbumMetadata = new StoryAlbumMetadata(filePath);
                   
                     GetFileInfo(m_StoryAlbumMetadata);
                    
                    return AddStoryAlbum(m_StoryAlbumMetadata);
                }
            }
            return false;


        }

        /// <summary>
        /// Returns false when no row has this path as its key, so base.DeleteItem runs only for
        /// paths already in the table.
        /// </summary>
        public override bool DeleteItem(string filePath)
        {

            DataRow drow = ContentsDataTable.Rows.Find(filePath);

            if (drow == null)
            {
                return false;
            }

            bool result = base.DeleteItem(filePath);

            return result;
        }

        /// <summary>
        /// Finds the row by file path and returns its ID column, or null when the path is not in
        /// the table.
        /// </summary>
        public string GetStoryAlbumID(string path)
        {
            DataRow drow = ContentsDataTable.Rows.Find(path);
            if (drow == null)
            {
                return null;
            }
            return drow.Field<string>("ID");
        }

        /// <summary>
        /// Each read rebuilds the path under the roaming application-data folder, creates the
        /// directory if it is missing and appends a backslash, so callers can add a name directly.
        /// If creating the directory fails, the error is only logged and the path is still
        /// returned.
        /// </summary>
        protected string TempFolderPath
        {
            get
            {
                String tempPath = String.Format("{0}\\Quavilor\\Kies\\TempFiles", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                try
                {
                    if (!Directory.Exists(tempPath))
                    {
                        Directory.CreateDirectory(tempPath);
                    }
                }
                catch (System.Exception e)
                {
                    KiesLogger.Log("<CommBaseVM> Cannot Create TempFolder : error ==> " + e.Message);

                }
                return tempPath += "\\";
            }
        }

        /// <summary>
        /// Extracts the archive's entries under unzipFolder and returns true. Any exception while
        /// opening, reading or extracting is logged and returns false. Entries skipped by the
        /// folder check do not make the result false.
        /// </summary>
        public bool UnzipStoryFile(string zipFilePath, string unzipFolder)
        {
            
            try
            {
                ZipStore.ZipStorer storage = ZipStore.ZipStorer.Open(zipFilePath, FileAccess.Read);
                storage.EncodeUTF8 = true;

                List<ZipStore.ZipStorer.ZipFileEntry> dir = storage.ReadCentralDir();

                // The full path with exactly one trailing separator makes the prefix test match
                // whole folder names. With a base of C:\t\trip\, the target C:\t\trip2\a.xml does
                // not start with it, and trip\..\x.xml resolves to C:\t\x.xml, which fails as
                // well.
                string baseFolder = Path.GetFullPath(unzipFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

                foreach (ZipStore.ZipStorer.ZipFileEntry entry in dir)
                {
                    // Each entry name is resolved to an absolute path. An entry that lands outside
                    // baseFolder, compared case-insensitively, is logged and not extracted.
                    string targetPath = Path.GetFullPath(unzipFolder + "\\" + entry.FilenameInZip);
                    if (!targetPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                    {
                        KiesLogger.Log("skipped zip entry outside output folder: " + entry.FilenameInZip);
                        continue;
                    }
                    storage.ExtractFile(entry, targetPath);
                }
               storage.Close();
            }
            catch (Exception ex)
            {
                KiesLogger.Log("error: " + ex.Message);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the episode XML at url into Metadata. It returns false if the images folder beside
        /// the XML is missing or if any parsing step throws. Metadata is assigned only after the
        /// whole document has been read, so on failure it keeps its earlier values.
        /// </summary>
        private bool GetEpisodeInfoFromXml(string url,StoryAlbumMetadata Metadata)
        {

            string id = string.Empty;
            string title = string.Empty;
            string time1 = string.Empty;
            string time2 = string.Empty;
            string time3 = string.Empty;
            string lastModifiedTime = string.Empty;
            string coverImagePath = string.Empty;


            // Cover images are expected in an images folder next to the XML. For example,
            // C:\t\trip\episode1.xml gives C:\t\trip\images\.
            string imageFolder = Path.GetDirectoryName(url) + "\\images\\";

            if (!Directory.Exists(imageFolder))
            {
                KiesLogger.Log("imageFolder not exist: " + imageFolder);
                return false;
            }

            try
            {
                XmlDocument _xmlDoc = new XmlDocument();
                // With no resolver, Load does not fetch external resources that the document
                // references.
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(url);
                // Selecting Episode from the document node matches only a root element with that
                // name. With any other root the list is empty, id stays empty, and Convert.ToInt64
                // below throws, which the catch turns into false.
                XmlNodeList list = _xmlDoc.SelectNodes(@"Episode");

                foreach (XmlNode node in list)
                {

                    // A missing id or lastModified attribute makes GetNamedItem return null, and
                    // reading Value then throws, so the method returns false.
                    id = (node.Attributes.GetNamedItem("id")).Value.ToString();
                    lastModifiedTime = (node.Attributes.GetNamedItem("lastModified")).Value.ToString(); 

                    foreach (XmlNode iterator in node.ChildNodes)
                    {
                        string childNodeName = iterator.Name.ToString();

                        if (childNodeName == "Configure")
                        {
                            title = iterator["Title"].InnerText;

                            // The start, end and created attributes of Period are kept as raw
                            // strings with no date parsing.
                            time1 = (iterator["Period"].Attributes.GetNamedItem("start")).Value.ToString();
                            time2 = (iterator["Period"].Attributes.GetNamedItem("end")).Value.ToString();
                            time3 = (iterator["Period"].Attributes.GetNamedItem("created")).Value.ToString();
                        }
                        else if (childNodeName == "Page")
                        {
                            string pageId = (iterator.Attributes.GetNamedItem("id")).Value.ToString();

                            // Page 0 holds the cover. Only the file name of its image is kept and
                            // joined to imageFolder, so a mediaPath of a/b/pic.jpg becomes
                            // ...\images\pic.jpg. The break stops the scan of this episode's
                            // children, so a Configure element placed after that page is not read.
                            if (pageId == "0")
                            {
                                string news = iterator["Content"]["Image"]["mediaPath"].InnerText;
                                coverImagePath = imageFolder + Path.GetFileName(news);
                                break;
                            }

                        }
                    }

                }

                // A non-numeric id also throws here and is reported as false.
                Metadata.ID=Convert.ToInt64(id);
                Metadata.Title = title;
                Metadata.CoverImagePath = coverImagePath;
                Metadata.StartTime = time1;
                Metadata.EndTime = time2;
                Metadata.CreateTime = time3;
                Metadata.LastModifiedTime = lastModifiedTime;
            }
            catch (Exception ex)
            {
                KiesLogger.Log("error: " + ex.Message);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Unpacks the archive into a temp subfolder named after the file, for example
        /// D:\x\trip.ssf into &lt;temp&gt;\trip, and then reads episode1.xml from the root of that
        /// folder. Each failure is only logged and leaves the metadata fields unchanged.
        /// </summary>
        private void GetFileInfo(StoryAlbumMetadata StoryAlbumMetadata)
        {
            string outputFolder = TempFolderPath + Path.GetFileNameWithoutExtension(StoryAlbumMetadata.FilePath);

            if (!UnzipStoryFile(StoryAlbumMetadata.FilePath,outputFolder))
            {
                KiesLogger.Log("UnzipsffFile return false");
                return;
            }

            string xmlFile = outputFolder + @"\episode1.xml";

            if (!File.Exists(xmlFile))
            {
                KiesLogger.Log("xmlfile not exists: " + xmlFile);
                return ;
            }


            if (!GetEpisodeInfoFromXml(xmlFile, StoryAlbumMetadata))
            {
                KiesLogger.Log("GetEpisodeInfoFromXml return false");
            }

            
        }

        /// <summary>
        /// Returns whatever out value GetImageMetadata leaves and ignores its bool result, so
        /// callers must test for null.
        /// </summary>
        public ImageMetadata GetPhotoMetadata(string strFilePath)
        {
            ImageMetadata photoMetadata = null;
            MetadataManager.GetImageMetadata(strFilePath, out photoMetadata);
            return photoMetadata;
        }

        /// <summary>
        /// Copies only the Image column from an ImageMetadata. Rows marked Deleted are skipped
        /// because writing to them throws, and other metadata types are only logged. Exceptions
        /// from the column write are logged and not rethrown.
        /// </summary>
        protected void SetMetaData(ref DataRow dataRow, MetadataBase metaData)
        {
            if (dataRow != null && metaData != null)
            {
                if (dataRow.RowState == System.Data.DataRowState.Deleted)
                {
                    return;
                }

                try
                {
                    if (metaData is ImageMetadata)
                    {
                        ImageMetadata MetadataItem = metaData as ImageMetadata;

                        dataRow["Image"] = MetadataItem.Image;
                    }
                    else
                    {
                        OBRARENLogger.Log(" Unknown meta info inserted(1)");
                    }
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log(" There is an error SetMetaData() -> {" + ex.Message.ToString() + "}");
                }
            }
        }


       
        /// <summary>
        /// Inserts or updates a row keyed by FilePath: a row found by Find is updated in place,
        /// otherwise a new row is created and added. The method returns true for a new row and
        /// false both for updates and for rejected input (an empty path or a missing primary key).
        /// </summary>
        public bool AddStoryAlbum(StoryAlbumMetadata StoryAlbumMetadata)
        {
            bool isNewInsert = true;
            DataRow row = null;

            if (string.IsNullOrEmpty(StoryAlbumMetadata.FilePath))
            {
                return false;
            }

            // Rows.Find needs a primary key, so a table without one is rejected here instead of
            // letting Find throw.
            if (ContentsDataTable.PrimaryKey.Length > 0)
            {
               
            }
            else
            {
                OBRARENLogger.Log("[DBManager] AddStoryAlbum :  if (StoryAlbumTable.PrimaryKey.Length <= 0)");

                return false;
            }

            row = ContentsDataTable.Rows.Find(StoryAlbumMetadata.FilePath);
            if (row != null)
            {
                isNewInsert = false;
            }

            if (row == null)
            {
                row = ContentsDataTable.NewRow();
            }


            row["FilePath"] = StoryAlbumMetadata.FilePath;
            row["Title"] = StoryAlbumMetadata.Title;
            // Image is cleared on every call and refilled below only from the cover picture's
            // metadata, so a missing or unreadable cover leaves it unset.
            row["Image"] = null;

            row["CoverImagePath"] = StoryAlbumMetadata.CoverImagePath;
            row["StartTime"] = StoryAlbumMetadata.StartTime;
            row["EndTime"] = StoryAlbumMetadata.EndTime;
            row["CreateTime"] = StoryAlbumMetadata.CreateTime;
            row["LastModifiedTime"] = StoryAlbumMetadata.LastModifiedTime;

            row["PCCoverImagePath"] = StoryAlbumMetadata.PCCoverImagePath;
            row["PCCoverImageSize"] = StoryAlbumMetadata.PCCoverImageSize;
            
            row["CoverImageSize"] = StoryAlbumMetadata.CoverImageSize;
            row["FileSize"] = StoryAlbumMetadata.FileSize;
            row["PCFilePath"] = StoryAlbumMetadata.PCFilePath;
            row["PCFileSize"] = StoryAlbumMetadata.PCFileSize;
            

            row["ID"] = StoryAlbumMetadata.ID;

            // Only new rows need adding, because a row returned by Find is already in the table. A
            // failed Add is logged, and the row is still passed to UpdateTable.
            if (isNewInsert)
            {
                try
                {
                    ContentsDataTable.Rows.Add(row);
                }
                catch (System.Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] AddMusic[Rows.Add(row)] : " + ex.ToString());
                }
            }

            ImageMetadata imageMetadata = GetPhotoMetadata(StoryAlbumMetadata.CoverImagePath);

            if (imageMetadata != null)
            {
                SetMetaData(ref row, imageMetadata);
            }

            // Saves the row to the host database whether it was inserted or updated.
            HostDBManager.UpdateTable(ContentsTableName, row);

            return isNewInsert;
        }

        /// <summary>
        /// Compares two arrays byte by byte. It returns false if either array is null (both null
        /// included) or if the lengths differ; for example, {1,2} against {1,3} gives false. The
        /// loop keeps running after a mismatch, but the result stays false.
        /// </summary>
        private bool IsEqualByte(byte[] b1, byte[] b2)
        {
            bool result = true;
            if (b1 == null || b2 == null)
            {
                return false;
            }

            if (b1.Length != b2.Length)
            {
                result = false;
            }
            else
            {
                for (int i = 0; i < b1.Length; ++i)
                {
                    if (b1[i] != b2[i])
                    {
                        result = false;
                    }
                }
            }
            return result;
        }
    }
}
