using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Linq;

namespace Kies.Plugin.ContentsManagerLib
{
    /// <summary>
    /// Thin wrapper over a media database; every call forwards to the database given at
    /// construction.
    /// </summary>
    public class TagManager<T> where T : IMediaDB
    {
        /// <summary>
        /// Stays default when the parameterless constructor is used, so every member except the
        /// item-level DeleteTag would then dereference a null database.
        /// </summary>
        private T _mediaDB = default(T);

        /// <summary>
        /// Contructor
        /// </summary>
        public TagManager()
        { }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="db">Database</param>
        public TagManager(T db)
        {
            this._mediaDB = db;
        }

        /// <summary>
        /// Adds a tag.
        /// </summary>
        /// <param name="tag">Tag</param>
        /// <returns>Whether the tag was added</returns>
        public bool AddTag(TagInfo tag)
        {
            return _mediaDB.AddTag(tag);
        }

        /// <summary>
        /// Deletes a tag.
        /// </summary>
        /// <param name="keyword">Tag keyword</param>
        /// <returns>Whether the tag was deleted</returns>
        public bool DeleteTag(string keyword)
        {
            return this._mediaDB.DeleteTag(keyword);
        }

        /// <summary>
        /// Deletes a tag from an item.
        /// </summary>
        /// <param name="data">Item</param>
        /// <param name="tag">Tag</param>
        /// <returns>Whether the tag was deleted</returns>
        public bool DeleteTag(DataRow data, TagInfo tag)
        {
            // Always reports success without touching the database or the row.
            return true;
        }

        /// <summary>
        /// Checks whether a tag exists.
        /// </summary>
        /// <param name="tag">Tag keyword</param>
        /// <returns>Whether the tag exists</returns>
        public bool IsExistTag(string tag)
        {
            return _mediaDB.IsExistTag(tag);
        }

        /// <summary>
        /// Gets the tags of a contents type that match a keyword.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TagInfo> GetTags(EContentsType contentsType, string keyword)
        {
            // Null keywords on either side count as empty, so a null search keyword matches every
            // tag of the contents type. The query is deferred, so the table is read when the
            // caller enumerates.
            var v = from t in this._mediaDB.TagInfoDataTable.AsEnumerable()
                    where t.Field<EContentsType>("ContentsType").Equals(contentsType) && (t.Field<string>("Keyword") ?? string.Empty).Contains(keyword ?? string.Empty)
                    select new TagInfo { Keyword = t.Field<string>("Keyword") };
            return v;
        }

        /// <summary>
        /// Gets all tags.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TagInfo> GetTags(string keyword)
        {
            // The query is deferred, so errors while reading rows surface during enumeration and
            // escape this catch; the keyword argument is not used as a filter.
            try
            {
                var v = from t in this._mediaDB.TagInfoDataTable.AsEnumerable()
                        select new TagInfo { Keyword = t.Field<string>("Keyword") };

                return v;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Gets the tags of the selected items with their counts.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TagData> GetTagDatasforSelectedItems(IEnumerable<DataRowView> items)
        {
            DataTable tagTable = this._mediaDB.GetTagItemsTableForSelectedItems(items);
            // TagCount must be stored as Int64 or Field throws a cast exception on enumeration.
            var v = from t in tagTable.AsEnumerable()
                    select new TagData { KeyWord = t.Field<string>("Keyword"), Count = t.Field<Int64>("TagCount").ToString() };

            return v;
        }
    }
}
