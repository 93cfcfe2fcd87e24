/*
 * Holds one XmlDocument shared across the application behind a static property; the static
 * constructor creates it empty and the setter can replace it.
 */
using System.Xml;

namespace AStoreUI.Common
{
    /// <summary>
    /// 내 서비스 목록 컨트롤 Binding Class
    /// </summary>
    public static class MyAppList
    {
        private static XmlDocument myAppXmlDoc = null;
        public static XmlDocument MyAppXmlDoc
        {
            get { return myAppXmlDoc; }
            set { myAppXmlDoc = value; }
        }

        static MyAppList()
        {
            MyAppXmlDoc = new XmlDocument();
        }
    }
}
