// Stand-in for Microsoft.Office.Interop.Outlook (Outlook's interop assembly): Outlook itself can't run here.
// The master category list of a MAPI namespace: categories by name or CategoryID, each with a colour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlCategoryColor
    {
        olCategoryColorNone = -1,
        olCategoryColorRed = 0,
        olCategoryColorOrange = 1,
        olCategoryColorPeach = 2,
        olCategoryColorYellow = 3,
        olCategoryColorGreen = 4,
        olCategoryColorTeal = 5,
        olCategoryColorOlive = 6,
        olCategoryColorBlue = 7,
        olCategoryColorPurple = 8,
        olCategoryColorMaroon = 9,
        olCategoryColorSteel = 10,
        olCategoryColorDarkSteel = 11,
        olCategoryColorGray = 12,
        olCategoryColorDarkGray = 13,
        olCategoryColorBlack = 14,
        olCategoryColorDarkRed = 15,
        olCategoryColorDarkOrange = 16,
        olCategoryColorDarkPeach = 17,
        olCategoryColorDarkYellow = 18,
        olCategoryColorDarkGreen = 19,
        olCategoryColorDarkTeal = 20,
        olCategoryColorDarkOlive = 21,
        olCategoryColorDarkBlue = 22,
        olCategoryColorDarkPurple = 23,
        olCategoryColorDarkMaroon = 24
    }

    /// <summary>
    /// Only olCategoryShortcutKeyNone is declared here. Outlook's enumeration also lists the
    /// Ctrl+F2 to Ctrl+F12 keys.
    /// </summary>
    public enum OlCategoryShortcutKey
    {
        olCategoryShortcutKeyNone = 0
    }

    public class Category
    {
        internal Category(string name, OlCategoryColor color)
        {
            Name = name;
            Color = color;
            CategoryID = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
        }

        public string Name { get; set; }
        public OlCategoryColor Color { get; set; }
        public string CategoryID { get; private set; }
    }

    public class Categories : IEnumerable
    {
        private readonly List<Category> _list = new List<Category>();

        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>By 1-based position, name or CategoryID; null when none matches.</summary>
        public Category this[object Index]
        {
            get
            {
                if (Index is int)
                    return _list[(int)Index - 1];
                string key = Convert.ToString(Index);
                return _list.Find(c => string.Equals(c.Name, key, StringComparison.OrdinalIgnoreCase) || c.CategoryID == key);
            }
        }

        /// <summary>A new category; Outlook refuses a name that is already listed.</summary>
        public Category Add(string Name, object Color, object ShortcutKey)
        {
            // Add ignores ShortcutKey here, and Category keeps no shortcut key. Outlook stores the
            // key on the category.
            if (this[Name] != null)
                throw new ArgumentException("The category already exists: " + Name);
            Category category = new Category(Name, Color is OlCategoryColor ? (OlCategoryColor)Color : OlCategoryColor.olCategoryColorNone);
            _list.Add(category);
            return category;
        }

        public void Remove(object Index)
        {
            Category category = this[Index];
            if (category != null)
                _list.Remove(category);
        }

        public IEnumerator GetEnumerator()
        {
            return _list.ToArray().GetEnumerator();
        }
    }
}
