/*
 * Stores XML text for disc albums under a TOC ID, in a table whose schema comes from an embedded
 * XML resource. AddDiscAlbumXMLInfo inserts or overwrites the XML for an ID in the in-memory
 * ContentsDataTable and then pushes that row to the host database. GetDiscAlbumXML reads the XML
 * back from the same in-memory table.
 */
using System;
using System.Reflection;
using System.Data.Common;
using System.Data;
using System.Xml.Serialization;

using Kies.Interface;
using Kies.Interface.Util;
using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using Kies.Common.Util;
using Kies.Common.Multimedia;

namespace Kies.Common.MediaDB
{
    #region DiscAlbumDB

    public class DiscAlbumDB : MediaDBManager, IDiscAlbumDB
    {
        public const string DISC_ALBUMTABLE_NAME = "DiscAlbumXML";

        public DiscAlbumDB()
        {
        }

        public DiscAlbumDB(IDBManager dbManager)
            : base(dbManager)
        { 
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Sets the table name and opens the embedded schema resource; GetManifestResourceStream
        /// returns null when no resource has exactly this name.
        /// </summary>
        public override void LoadTableSchemaXML()
        {
            ContentsTableName = DISC_ALBUMTABLE_NAME;
            SchemaXMLStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(@"Kies.Common.MediaDB.XML.DiscAlbumXmlTable.xml");
        }

        /// <summary>
        /// DISC_ALBUM에 TOC ID로 XML String을 추가하거나 갱신함
        /// </summary>
        /// <param name="tocID"> TOC ID </param>
        /// <param name="xmlString"> XML String </param>
        /// <returns></returns>
        public bool AddDiscAlbumXMLInfo(string tocID, string xmlString)
        {
            bool newAdd = true;
            // Rows.Find looks up by the table's primary key, so an ID that is already stored
            // reuses its row and the XML is overwritten rather than duplicated.
            DataRow row = ContentsDataTable.Rows.Find(tocID);

            if (row != null)
            {
                newAdd = false;
            }

            if (row == null)
            {
                row = ContentsDataTable.NewRow();
            }

            row["TOC_ID"] = tocID;
            row["XML_Info"] = xmlString;

            if (newAdd)
            {
                try
                {
                    ContentsDataTable.Rows.Add(row);
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log("[DBManager] XMLDiscAlbum[Rows.Add(row)] : " + e.ToString());
                    return false;
                }
            }

            // Runs for both new and existing rows and its result becomes the method's result; a
            // failed Rows.Add returns false before this point.
            return HostDBManager.UpdateTable(DISC_ALBUMTABLE_NAME, row);
        }

        public string GetDiscAlbumXML(string tocID)
        {
            DataRow row = ContentsDataTable.Rows.Find(tocID);

            if (row == null)
            {
                return null;
            }

            // Returns null when the ID is absent, and also when XML_Info holds DBNull, because
            // Field<string> maps DBNull to null.
            return row.Field<string>("XML_Info");
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
    #endregion DiscAlbumDB

}
