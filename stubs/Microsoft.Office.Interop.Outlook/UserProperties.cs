// Stand-in for Microsoft.Office.Interop.Outlook (Outlook's interop assembly): Outlook itself can't run here.
// The named user fields of an item (1-based, as in Outlook) and an item's attachments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// This stub defines only olText; Outlook's enumeration also has types such as olNumber and
    /// olDateTime.
    /// </summary>
    public enum OlUserPropertyType
    {
        olText = 1
    }

    public class UserProperty
    {
        private readonly UserProperties _owner;

        internal UserProperty(UserProperties owner, string name, OlUserPropertyType type)
        {
            _owner = owner;
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }
        public OlUserPropertyType Type { get; private set; }
        public object Value { get; set; }

        public void Delete()
        {
            _owner.Remove(this);
        }
    }

    public class UserProperties
    {
        private readonly List<UserProperty> _list = new List<UserProperty>();

        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>Index is 1-based.</summary>
        public UserProperty this[object Index]
        {
            get
            {
                if (Index is string)
                    return Find((string)Index, true);
                return _list[Convert.ToInt32(Index) - 1];
            }
        }

        /// <summary>
        /// AddToFolderFields and DisplayFormat are ignored here; in Outlook, true for
        /// AddToFolderFields also adds the field to the item's folder.
        /// </summary>
        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields, object DisplayFormat)
        {
            UserProperty property = Find(Name, true);
            if (property == null)
            {
                property = new UserProperty(this, Name, Type);
                _list.Add(property);
            }
            return property;
        }

        /// <summary>The property of that name, or null.</summary>
        public UserProperty Find(string Name, object Custom)
        {
            // Custom is ignored here; in Outlook, false lets Find look up built-in properties.
            return _list.Find(p => p.Name == Name);
        }

        internal void Remove(UserProperty property)
        {
            _list.Remove(property);
        }
    }

    public class Attachment
    {
        private readonly byte[] _data;

        internal Attachment(string fileName, byte[] data)
        {
            FileName = fileName;
            _data = data;
        }

        public string FileName { get; private set; }

        public void SaveAsFile(string Path)
        {
            File.WriteAllBytes(Path, _data);
        }
    }

    public class Attachments : IEnumerable
    {
        private readonly List<Attachment> _list = new List<Attachment>();

        public int Count
        {
            get { return _list.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _list.ToArray().GetEnumerator();
        }

        /// <summary>Adds the file, replacing one of the same name.</summary>
        internal void Set(string fileName, byte[] data)
        {
            _list.RemoveAll(a => a.FileName == fileName);
            _list.Add(new Attachment(fileName, data));
        }

        internal bool Contains(string fileName)
        {
            return _list.Exists(a => a.FileName == fileName);
        }

        internal void Remove(string fileName)
        {
            _list.RemoveAll(a => a.FileName == fileName);
        }
    }
}
