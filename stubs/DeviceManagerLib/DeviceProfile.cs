// Stand-in for the device profile objects of DeviceManagerLib (the native device-manager COM
// server). A profile is an XML document; an item is addressed by the element names from the root
// down, "SDP/Device/QuickFixes/ModelDB". An item with child elements is also an enum item whose
// elements are those children (name: the Name attribute or the element name, value: the Value
// attribute or the text, type: the Type attribute).
using System;
using System.IO;
using System.Xml;

namespace DeviceManagerLib
{
    public interface IProfileItem
    {
        string Name { get; }
        void GetFirstChildItem(out IProfileItem child);
        void NextItem(out IProfileItem next);
        void GetAttribute(string name, out string value);
        string Value { get; }
        void GetText(out string text);
    }

    public interface IEnumItem : IProfileItem
    {
        int GetElementCount();
        string GetName();
        void GetElement(int index, out string name, out string value, out string type);
    }

    public interface IDeviceProfile
    {
        void GetDocumentInfo(out string version, out string category);
        void GetProfileItem(string path, out IProfileItem item);
        void GetPropertyValue(string path, out string value);
    }

    public interface DeviceProfile : IDeviceProfile
    {
    }

    public class DeviceProfileClass : DeviceProfile
    {
        private readonly XmlDocument document;

        public DeviceProfileClass(XmlDocument document)
        {
            this.document = document;
        }

        public static DeviceProfileClass Load(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            return new DeviceProfileClass(doc);
        }

        public void GetDocumentInfo(out string version, out string category)
        {
            XmlElement root = document.DocumentElement;
            version = root == null ? "" : root.GetAttribute("Version");
            category = root == null ? "" : root.GetAttribute("Category");
        }

        public void GetProfileItem(string path, out IProfileItem item)
        {
            XmlElement element = Find(path);
            item = element == null ? null : new ProfileItemClass(element);
        }

        public void GetPropertyValue(string path, out string value)
        {
            XmlElement element = Find(path);
            value = element == null ? null : element.InnerText;
        }

        private XmlElement Find(string path)
        {
            XmlElement current = document.DocumentElement;
            if (current == null || string.IsNullOrEmpty(path))
            {
                return null;
            }
            string[] names = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (names.Length == 0 || names[0] != current.Name)
            {
                return null;
            }
            for (int i = 1; i < names.Length && current != null; i++)
            {
                current = current[names[i]];
            }
            return current;
        }
    }

    internal class ProfileItemClass : IEnumItem
    {
        private readonly XmlElement element;

        public ProfileItemClass(XmlElement element)
        {
            this.element = element;
        }

        public string Name
        {
            get { return element.Name; }
        }

        public void GetFirstChildItem(out IProfileItem child)
        {
            child = Wrap(element.FirstChild);
        }

        public void NextItem(out IProfileItem next)
        {
            next = Wrap(element.NextSibling);
        }

        public void GetAttribute(string name, out string value)
        {
            XmlAttribute attribute = name == null ? null : element.Attributes[name];
            value = attribute == null ? null : attribute.Value;
        }

        public string Value
        {
            get { return element.HasAttribute("Value") ? element.GetAttribute("Value") : element.InnerText; }
        }

        public void GetText(out string text)
        {
            text = element.InnerText;
        }

        public int GetElementCount()
        {
            return element.SelectNodes("*").Count;
        }

        public string GetName()
        {
            return element.HasAttribute("Name") ? element.GetAttribute("Name") : element.Name;
        }

        public void GetElement(int index, out string name, out string value, out string type)
        {
            XmlElement child = (XmlElement)element.SelectNodes("*")[index];
            name = child.HasAttribute("Name") ? child.GetAttribute("Name") : child.Name;
            value = child.HasAttribute("Value") ? child.GetAttribute("Value") : child.InnerText;
            type = child.GetAttribute("Type");
        }

        private static IProfileItem Wrap(XmlNode node)
        {
            while (node != null && !(node is XmlElement))
            {
                node = node.NextSibling;
            }
            return node == null ? null : new ProfileItemClass((XmlElement)node);
        }
    }
}
