using System.Text.RegularExpressions;
using System.Xml;

namespace Kies.Plugin.SyncProviderLib.Yahoo.Xml
{
    /// <summary>
    /// An answer of the Yahoo contacts service: its root, its nodes by XPath (names without the
    /// service's namespace) and attribute values such as yahoo:uri and yahoo:rev.
    /// </summary>
    public class YahooXml
    {
        private readonly XmlDocument _document = new XmlDocument();

        public YahooXml(string xml)
        {
            // The default namespace is dropped so that plain XPath names find the elements.
            _document.LoadXml(Regex.Replace(xml, "\\sxmlns=\"[^\"]*\"", string.Empty));
        }

        public YahooXml(XmlDocument document)
            : this(document.OuterXml)
        {
        }

        public XmlElement RootElement
        {
            get { return _document.DocumentElement; }
        }

        public XmlNodeList RootChilds
        {
            get { return _document.DocumentElement.ChildNodes; }
        }

        public string OuterXml
        {
            get { return _document.OuterXml; }
        }

        public bool IsRootName(string name)
        {
            return _document.DocumentElement != null && _document.DocumentElement.Name == name;
        }

        public XmlNodeList GetSelectNodes(string xpath)
        {
            return _document.DocumentElement.SelectNodes(xpath);
        }

        public XmlNode GetSelectSingleNode(string xpath)
        {
            return _document.DocumentElement.SelectSingleNode(xpath);
        }

        /// <summary>The root's attribute, or null.</summary>
        public string GetAttributeValue(string name)
        {
            return GetAttributeValue(_document.DocumentElement, name);
        }

        /// <summary>The node's attribute by its qualified name ("yahoo:uri"), or null.</summary>
        public string GetAttributeValue(XmlNode node, string name)
        {
            if (node == null || node.Attributes == null)
            {
                return null;
            }
            XmlAttribute attribute = node.Attributes[name];
            return attribute == null ? null : attribute.Value;
        }
    }
}
