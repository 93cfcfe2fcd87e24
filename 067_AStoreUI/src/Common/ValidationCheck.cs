using System.Xml;

namespace AStoreUI.Common
{
    /// <summary>
    /// Holds the root of the store's string table, which the input checks take their messages
    /// from; StringResources hands it in each time the table loads.
    /// </summary>
    public static class ValidationCheck
    {
        public static XmlElement StringRoot { get; private set; }

        public static void SetValidation(XmlElement root)
        {
            StringRoot = root;
        }
    }
}
