/*
 * Keeps e-book metadata in an in-memory table keyed by file path and builds grouped views of it by
 * title, author or category. AddItem reads metadata from a file and hands it to AddEBook, which
 * inserts or overwrites the row and pushes it to the host database. Grouping starts either at
 * GetEBookGroupTable for the whole EBook table or at the public GetlistEBookGroupTable, which
 * first builds a playlist-filtered query. Both end in the private GetlistEBookGroupTable, which
 * runs one grouping query and, for author and category groups, fills up to two extra cover images
 * per group from follow-up queries.
 */
using System;
using System.Data;
using System.Reflection;
using System.Collections;
using Kies.Common.Multimedia;
using Kies.Common.Util;
using Kies.Interface.Database;
using Kies.Interface;
using Kies.Interface.Util;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Metadata;

namespace Kies.Common.MediaDB
{
    public class EBookDB : MediaDBManager, IEBookDB, IMediaDB
    {
        #region Constants

        public const string EBOOK_TABLE_NAME = "EBook";
        public const string EBOOK_GROUPTABLE_NAME = "EBookGroupInfo";
        public const string EBOOK_MANIFEST_TABLE_NAME = "EBookManifest";

        private DataTable _eBookManifestTable;
        public DataTable EBookManifestTable
        {
            get { return _eBookManifestTable; }
        }

        #endregion

        #region Constructor

        public EBookDB(IDBManager dbManager)
            :base(dbManager)
        {
            // Tags this manager with the e-book content type.
            MyContentsType = EContentsType.Ebook;
        }

        #endregion

        #region Methods

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Points the base at the embedded e-book schema and names the contents table EBook, which
        /// is also the table name the grouping queries select from.
        /// </summary>
        public override void LoadTableSchemaXML()
        {
            SchemaXMLStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(@"Kies.Common.MediaDB.XML.EBookTable.xml");
            ContentsTableName = EBOOK_TABLE_NAME;
        }

        /// <summary>
        /// EBook을 추가한다.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public override bool AddItem(string filePath)
        {
            EBookMetadata eBookMetadata = null;

            // Both the flag and the out value are checked, so a success flag that comes with null
            // metadata still counts as a failure.
            bool isScuccuss = MetadataManager.GetEBookMetadata(filePath, out eBookMetadata);

            if (eBookMetadata == null || isScuccuss == false)
                return false;

            // AddEBook returns true only when it created a new row, so adding a path that is
            // already stored updates the row but makes AddItem return false.
            return AddEBook(eBookMetadata);
        }

        public override bool DeleteItem(string filePath)
        {
            // Checking for the row first makes an unknown path return false without calling the
            // base delete.
            DataRow eBookRow = ContentsDataTable.Rows.Find(filePath);

            if (eBookRow == null)
                return false;

            bool success = base.DeleteItem(filePath);

            return success;
        }

        public string GetEBookID(string path)
        {
            // Looks up by file path, the primary key, and returns the NID column, or null when the
            // path is unknown or NID holds DBNull.
            DataRow dr = ContentsDataTable.Rows.Find(path);
            if (dr == null)
                return null;
            return dr.Field<string>("NID");
        }

        public bool AddEBook(EBookMetadata eBookMetadata)
        {
            bool newAdd = true;
            DataRow row = null;

            // The file path is the row key, so metadata without a path cannot be stored.
            if (string.IsNullOrEmpty(eBookMetadata.FilePath))
            {
                return false;
            }

            // key가 없으면 error
            if (ContentsDataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] AddEBook :  if (musicTable.PrimaryKey.Length <= 0)");
                return false;
            }

            // Rows.Find throws when the table has no primary key, which is why the key check comes
            // first; a row found here means the path is being updated, not added.
            row = ContentsDataTable.Rows.Find(eBookMetadata.FilePath);

            if (row != null)
            {
                newAdd = false;
            }

            if (row == null)
            {
                row = ContentsDataTable.NewRow();
            }

            // Every metadata field is overwritten on both insert and update, so re-adding a path
            // replaces all of its stored metadata.
            row["FilePath"] = eBookMetadata.FilePath;
            row["MediaType"] = (int)eBookMetadata.MediaType;
            row["Category"] = eBookMetadata.Category;
            row["IdentifyID"] = eBookMetadata.IdentifyID;
            row["Language"] = eBookMetadata.Language;
            row["Author"] = eBookMetadata.Author;
            row["Title"] = eBookMetadata.Title;
            row["Contributor"] = eBookMetadata.Contributor;
            row["Publisher"] = eBookMetadata.Publisher;
            row["Subject"] = eBookMetadata.Subject;
            row["Description"] = eBookMetadata.Description;
            row["Format"] = eBookMetadata.Format;
            row["Source"] = eBookMetadata.Source;
            row["Relation"] = eBookMetadata.Relation;
            row["Coverage"] = eBookMetadata.Coverage;
            row["Copyright"] = eBookMetadata.Copyright;
            row["Version"] = eBookMetadata.Version;
            row["BookCover"] = eBookMetadata.BookCover;
            // Dates are stored as DateTime tick counts, in both PublishedDate and DateModified.
            row["PublishedDate"] = eBookMetadata.Date.Ticks;
            row["ISBN"] = eBookMetadata.ISBN;
            row["FileSize"] = eBookMetadata.FileSize;
            row["DateModified"] = eBookMetadata.ModifyDate.Ticks;
            row["IsLicenseExpired"] = eBookMetadata.IsLicenseExpired;
            row["DRMProperty"] = eBookMetadata.DRMProperty;

            if (newAdd)
            {
                try
                {
                    // DateAdded and LinkError are set only for new rows, so an update keeps the
                    // original add time and link state.
                    row["DateAdded"] = DateTime.Now.Ticks;
                    row["LinkError"] = false;
                    ContentsDataTable.Rows.Add(row);
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log("[DBManager] AddEBook[Rows.Add(row)] : " + e.ToString());
                }
            }

            // The row is pushed to the host database whether it was inserted or updated.
            HostDBManager.UpdateTable(ContentsTableName, row);

            // Reports whether a new row was created, not whether the save succeeded; an update
            // returns false.
            return newAdd;
        }

        #region [EBookGrpup DB]
        #region Main method
        /// <summary>
        /// Groups the whole library. The empty list name selects the shared EBookGroupInfo result
        /// table, and passing the EBook table name as listQuery makes every subquery read FROM
        /// (EBook).
        /// </summary>
        public DataTable GetEBookGroupTable(EBookGroupType eBookGroupType)
        {
            return GetlistEBookGroupTable("", EBookDB.EBOOK_TABLE_NAME, eBookGroupType);
        }

        /// <summary>
        /// Runs one grouping query for the given type and returns its table, or null when the type
        /// matches none of the branches. listQuery is pasted into the SQL as a subquery, so it has
        /// to be either a table name or a complete SELECT.
        /// </summary>
        private DataTable GetlistEBookGroupTable(string listName, string listQuery, EBookGroupType eBookGroupType)
        {
            string query = "";
            DataTable list = null;
            DataTable hasBookCoverTable = null;

            if (eBookGroupType == EBookGroupType.Title)
            {
                // Grouping by both Title and FilePath gives one row per distinct title and path
                // pair, so books that share a title stay separate, and BookCount counts the rows
                // for each pair.
                query = "SELECT "
                       + (int)EBookGroupType.Title + " as GroupType, "
                       + "Title as GroupName, "
                       + "Author, "
                       + "Category, "
                       + "Count(FilePath) as BookCount, "
                       + "BookCover as DBBookCoverImage, "
                       + "FilePath"
                       + " FROM (" + listQuery + ") GROUP BY Title, FilePath";
                list = HostDBManager.GetQueryTable(query, GetEBookGroupTableName(listName, eBookGroupType));
            }
            else if (eBookGroupType == EBookGroupType.Author)
            {
                string baseTable = "TempTable";
                string coverTable = "TempCoverTable";

                // The inner select groups books by Author and takes as DBBookCoverImage the cover
                // of that author's book with the latest Date, with null authors matching each
                // other. The outer select regroups on GroupName2, which is null for authors that
                // trim to empty, so null, empty and blank authors merge into one group and their
                // counts are summed.
                query = "Select GroupType, GroupName, Sum(tempBookCount) as BookCount "
                      + ", Author"
                      + ", DBBookCoverImage"
                      + ", DBBookCoverImage2"
                      + ", DBBookCoverImage3"
                      + ",  case Trim(Author) when '' then null "
                      + "                        else Author "
                      + "                        end GroupName2 "
                      + "from("
                      + "SELECT "
                          + (int)EBookGroupType.Author + " as GroupType, "
                          + "Author as GroupName, "
                          + "Count(FilePath) as tempBookCount, "
                          + "Author ,"
                          + "(Select BookCover as DBBookCoverImage From ("
                          + listQuery
                          + ") Where Author=a.Author or (Author is null and a.Author is null) order by Date desc limit 1)as DBBookCoverImage, "
                          + "null as DBBookCoverImage2, "
                          + "null as DBBookCoverImage3 "
                       + "FROM (" + listQuery + ") a GROUP BY Author) a group by GroupName2";

                list = HostDBManager.GetQueryTable(query, GetEBookGroupTableName(listName, eBookGroupType));

                // Second pass: the number of books for each raw Author value decides how many
                // extra covers that author's group receives.
                query = "select count(*) as Count, author as Author from (" + listQuery + ") group by author";
                hasBookCoverTable = HostDBManager.GetQueryTable(query, baseTable);

                foreach (DataRow theRow in hasBookCoverTable.Rows)
                {
                    DataTable dt = null;
                    string hasCount = theRow.Field<object>("Count").ToString();
                    string Author = theRow.Field<string>("Author");

                    // A single book offers no other cover, so only DBBookCoverImage stays set.
                    if (hasCount.Equals("1"))
                    {
                        continue;//skip
                    }
                    else if (hasCount.Equals("2"))
                    {
                        // Null authors get no extra covers here, since the lookup below filters by
                        // author name.
                        if (Author != null)
                        {
                            query = "select BookCover as BCover from (" + listQuery + ") where Author='" + HostDBManager.MakeArgumentForEqualStatement(Author) + "'";
                            dt = HostDBManager.GetQueryTable(query, coverTable);

                            ArrayList bookCoverList = new ArrayList();
                            foreach (DataRow row in dt.Rows)
                            {
                                bookCoverList.Add(row.Field<object>("BCover"));
                            }
                            // The DataTable.Select filter escapes quotes by doubling them, e.g.
                            // O'Neil gives GroupName='O''Neil'.
                            string where = "GroupName='" + Author.Replace("'", "''") + "'";
                            DataRow[] drows = list.Select(where);

                            // origin is the latest-dated cover chosen by the grouping query, and
                            // each of the author's covers is compared with it to find a different
                            // one.
                            byte[] origin = (byte[])drows[0].Field<object>("DBBookCoverImage");

                            // Each cover that differs from origin is written to DBBookCoverImage2
                            // on every matching group row, so the last differing cover wins.
                            // Example: origin A with covers [A, B] leaves Image2 = B.
                            foreach (object obj in bookCoverList)
                            {
                                byte[] targetByte = (byte[])obj;
                                if (!IsEqualByte(origin, targetByte))
                                {
                                    foreach (DataRow row in drows)
                                    {
                                        row["DBBookCoverImage2"] = obj;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Three or more books: null or empty author names are skipped.
                        if (!string.IsNullOrEmpty(Author))
                        {
                            query = "select BookCover as BCover from (" + listQuery + ") where Author='" + HostDBManager.MakeArgumentForEqualStatement(Author) + "'";
                            dt = HostDBManager.GetQueryTable(query, coverTable);

                            ArrayList bookCoverList = new ArrayList();
                            int count = 0;
                            // At most three covers are kept, because count reaches 3 after the
                            // third one is added and the loop then breaks.
                            foreach (DataRow row in dt.Rows)
                            {
                                bookCoverList.Add(row.Field<object>("BCover"));
                                count++;
                                if (count > 2)
                                    break;
                            }
                            string where = "GroupName='" + Author.Replace("'", "''") + "'";
                            DataRow[] drows = list.Select(where);

                            byte[] origin = (byte[])drows[0].Field<object>("DBBookCoverImage");
                            bool _isSecondCover = false;
                            // The first cover that differs from origin fills DBBookCoverImage2,
                            // and each later differing cover overwrites DBBookCoverImage3.
                            // Example: origin A with covers [A, B, C] gives Image2 = B and Image3
                            // = C; covers [B, C, D] give Image2 = B and Image3 = D.
                            foreach (object obj in bookCoverList)
                            {
                                byte[] targetByte = (byte[])obj;
                                if (!IsEqualByte(origin, targetByte))
                                {
                                    if (!_isSecondCover)
                                    {
                                        foreach (DataRow row in drows)
                                        {
                                            row["DBBookCoverImage2"] = obj;
                                        }
                                        _isSecondCover = true;
                                    }
                                    else
                                    {
                                        foreach (DataRow row in drows)
                                        {
                                            row["DBBookCoverImage3"] = obj;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            else if (eBookGroupType == EBookGroupType.Category)
            {
                string baseTable = "TempTable";
                string coverTable = "TempCoverTable";

                // This query reads listQuery. Blank categories
                // group under null through Cate, and GroupName is the trimmed name.
                query = "SELECT "
                      + (int)EBookGroupType.Category + " as GroupType, "
                      + "Trim(Category) as GroupName, "
                      + "Count(FilePath) as BookCount "
                      + ",(Select BookCover as DBBookCoverImage From (" + listQuery + ") Where Category=a.Category or (Category is null and a.Category is null) order by Date desc limit 1)as DBBookCoverImage"
                      + ",null as DBBookCoverImage2, "
                      + "null as DBBookCoverImage3 "
                      + "FROM"
                      + "(select"
                      + " case Trim(Category) when '' then null"
                      + " else Trim(Category) end as Cate, *"
                      + " from (" + listQuery + "))A GROUP BY Cate ";
                list = HostDBManager.GetQueryTable(query, GetEBookGroupTableName(listName, eBookGroupType));

                // Counts books per raw Category value. Because the grouping query trims names, two
                // raw values that trim alike, such as "Novel" and "Novel ", are counted separately
                // here yet can write covers into the same group.
                query = "select count(*) as Count, Category as CATEGORY from (" + listQuery + ") group by Category";
                hasBookCoverTable = HostDBManager.GetQueryTable(query, baseTable);

                foreach (DataRow theRow in hasBookCoverTable.Rows)
                {
                    DataTable dt = null;
                    string hasCount = theRow.Field<object>("Count").ToString();
                    string CATEGORY = theRow.Field<string>("CATEGORY");

                    // Null or empty categories get no extra covers, and this check runs before the
                    // count checks.
                    if (string.IsNullOrEmpty(CATEGORY))
                    {
                        continue;//skip
                    }
                    else if (hasCount.Equals("1"))
                    {
                        continue;//skip
                    }
                    else if (hasCount.Equals("2"))
                    {
                        // Matching uses the untrimmed Category. The later group lookup trims it
                        // to match GroupName, which is trimmed.
                        query = "select BookCover as BCover from (" + listQuery + ") where CATEGORY='" + HostDBManager.MakeArgumentForEqualStatement(CATEGORY) + "'";
                        dt = HostDBManager.GetQueryTable(query, coverTable);
                        ArrayList bookCoverList = new ArrayList();
                        foreach (DataRow row in dt.Rows)
                        {
                            bookCoverList.Add(row.Field<object>("BCover"));
                        }
                        // CATEGORY is trimmed and its quotes doubled so that the filter matches
                        // the trimmed GroupName, e.g. " Sci'Fi " gives GroupName='Sci''Fi'.
                        string where = "GroupName='" + CATEGORY.Trim().Replace("'", "''") + "'";
                        DataRow[] drows = list.Select(where);

                        byte[] origin = (byte[])drows[0].Field<object>("DBBookCoverImage");

                        // Same rule as for authors: each cover unlike origin overwrites
                        // DBBookCoverImage2, so the last differing cover wins.
                        foreach (object obj in bookCoverList)
                        {
                            byte[] targetByte = (byte[])obj;
                            if (!IsEqualByte(origin, targetByte))
                            {
                                foreach (DataRow row in drows)
                                {
                                    row["DBBookCoverImage2"] = obj;
                                }
                            }
                        }
                    }
                    else
                    {
                        query = "select BookCover as BCover from (" + listQuery + ") where CATEGORY='" + HostDBManager.MakeArgumentForEqualStatement(CATEGORY) + "'";
                        dt = HostDBManager.GetQueryTable(query, coverTable);

                        ArrayList bookCoverList = new ArrayList();
                        int count = 0;
                        // At most three covers are collected before the comparison below.
                        foreach (DataRow row in dt.Rows)
                        {
                            bookCoverList.Add(row.Field<object>("BCover"));
                            count++;
                            if (count > 2)
                                break;
                        }
                        string where = "GroupName='" + CATEGORY.Trim().Replace("'", "''") + "'";
                        DataRow[] drows = list.Select(where);

                        byte[] origin = (byte[])drows[0].Field<object>("DBBookCoverImage");
                        bool _isSecondCover = false;
                        // The first differing cover fills DBBookCoverImage2, and later differing
                        // covers overwrite DBBookCoverImage3.
                        foreach (object obj in bookCoverList)
                        {
                            byte[] targetByte = (byte[])obj;
                            if (!IsEqualByte(origin, targetByte))
                            {
                                if (!_isSecondCover)
                                {
                                    foreach (DataRow row in drows)
                                    {
                                        row["DBBookCoverImage2"] = obj;
                                    }
                                    _isSecondCover = true;
                                }
                                else
                                {
                                    foreach (DataRow row in drows)
                                    {
                                        row["DBBookCoverImage3"] = obj;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (eBookGroupType == EBookGroupType.None)
            {
                // Ungrouped view: every EBook column plus GroupName, read straight from the EBook
                // table.
                query = "select *, GroupName from EBook";
                list = HostDBManager.GetQueryTable(query, GetEBookGroupTableName(listName, eBookGroupType));
            }

            return list;
        }

        /// <summary>
        /// Returns false when either array is null, even when both are, so a missing cover never
        /// counts as equal to origin. Otherwise the arrays are equal only when they have the same
        /// length and the same byte at every index, e.g. {1,2} against {1,3} gives false.
        /// </summary>
        private bool IsEqualByte(byte[] b1, byte[] b2)
        {
            bool isEqual = true;
            if (b1 == null || b2 == null)
            {
                return false;
            }

            if (b1.Length != b2.Length)
            {
                isEqual = false;
            }
            else
            {
                for (int i = 0; i < b1.Length; i++)
                {
                    if (b1[i] != b2[i])
                    {
                        isEqual = false;
                    }
                }
            }
            return isEqual;
        }

        /// <summary>
        /// Groups only the books in the named playlist. Any group type other than Title, Author or
        /// Category returns null.
        /// </summary>
        public DataTable GetlistEBookGroupTable(string listName, EBookGroupType eBookGroupType)
        {
            string query = "";
            DataTable listContents = HostDBManager.GetTable(GetEBookGroupTableName(listName, eBookGroupType));

            // Each case builds a query over the EBook and PlaylistItems tables filtered by
            // playlist name. The result then goes to the grouping method as listQuery.
            switch (eBookGroupType)
            {
                case EBookGroupType.Title:
                    query = "SELECT e.* FROM EBook e, PlaylistItems i WHERE i.FilePath = e.FilePath AND i.PlaylistName ='" + HostDBManager.MakeArgumentForEqualStatement(listName) + "'";
                    break;
                case EBookGroupType.Author:
                    query = "SELECT e.* FROM EBook e, PlaylistItems i WHERE i.FilePath = e.FilePath and i.PlaylistName ='" + HostDBManager.MakeArgumentForEqualStatement(listName) + "'";
                    break;
                case EBookGroupType.Category:
                    query = "SELECT e.* FROM EBook e, PlaylistItems i WHERE i.FilePath = e.FilePath and i.PlaylistName = '" + HostDBManager.MakeArgumentForEqualStatement(listName) + "'";
                    break;
                default:
                    return null;
            }

            // The three-argument call resolves to the private overload, which uses this query as
            // listQuery.
            return GetlistEBookGroupTable(listName, query, eBookGroupType);
        }

        /// <summary>
        /// A null or empty list name maps to the shared EBookGroupInfo name; otherwise the name
        /// joins the list name and the group type, e.g. list "Fav" with Author gives
        /// _EBOOKGROUPTABLE_Fav_Author.
        /// </summary>
        public string GetEBookGroupTableName(string listName, EBookGroupType eBookGroupType)
        {
            if (string.IsNullOrEmpty(listName))
                return EBOOK_GROUPTABLE_NAME;
            else
                return "_EBOOKGROUPTABLE_" + listName + "_" + eBookGroupType;
        }
        #endregion
        #endregion

        #endregion
    }
}
