/*
 * Builds the drag payload for a purchased product shown from XML data.
 * PurchaseItemDragSourceAdvisor inherits its drag rules from ProductItemDragSourceAdvisor and
 * replaces only GetDataObject. That method finds the container's owning list and maps the
 * container back to its XmlElement. It then copies chosen child elements into a new
 * PurchaseDragDropItem on the shared DraggedData before wrapping it under SupportedFormat.
 * PurchaseDragDropItem holds every field as a string.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class PurchaseDragDropItem
    {
        public string DownloadLink { get; set; }
        public string ProductName { get; set; }
        public string Category { get; set; }
        public string SellerName { get; set; }
        public string FileSize { get; set; }
        public string SellingPrice { get; set; }
        public string NormalPrice { get; set; }
        public string ProductID { get; set; }
        public string ImgUrl { get; set; }
        public string InstallUrl { get; set; }
        public string DownloadComplete { get; set; }

        public PurchaseDragDropItem() {}
    }

    public class PurchaseItemDragSourceAdvisor : ProductItemDragSourceAdvisor
    {
        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            XmlElement _xmlElement = null;

            // ListViewItem is a ListBoxItem subtype, so it is tested first. Any other element type
            // yields no DataObject at all.
            if (uiElement is ListViewItem)
            {
                ListView p1 = VisualTreeSearch.FindByParentType(uiElement, typeof(ListView)) as ListView;
                if (p1 != null)
                    _xmlElement = p1.ItemContainerGenerator.ItemFromContainer(uiElement) as XmlElement;
            }
            else if (uiElement is ListBoxItem)
            {
                ListBox p2 = VisualTreeSearch.FindByParentType(uiElement, typeof(ListBox)) as ListBox;
                if (p2 != null)
                    _xmlElement = p2.ItemContainerGenerator.ItemFromContainer(uiElement) as XmlElement;
            }
            else return null;

            // When no XmlElement is found, draggedData.Data keeps whatever it already held and a
            // DataObject is still returned. Each field reads the InnerText of the like-named child
            // element, and a missing child becomes an empty string, so a product without an
            // installUrl element gets an InstallUrl of "". DownloadComplete always starts as
            // "false".
            if (_xmlElement != null)
                draggedData.Data = new PurchaseDragDropItem
                {
                    DownloadLink = _xmlElement.SelectSingleNode("downLoadLink") == null ? "" : _xmlElement.SelectSingleNode("downLoadLink").InnerText,
                    ProductName = _xmlElement.SelectSingleNode("productName") == null ? "" : _xmlElement.SelectSingleNode("productName").InnerText,
                    Category = _xmlElement.SelectSingleNode("category") == null ? "" : _xmlElement.SelectSingleNode("category").InnerText,
                    SellerName = _xmlElement.SelectSingleNode("sellerName") == null ? "" : _xmlElement.SelectSingleNode("sellerName").InnerText,
                    FileSize = _xmlElement.SelectSingleNode("fileSize") == null ? "" : _xmlElement.SelectSingleNode("fileSize").InnerText,
                    SellingPrice = _xmlElement.SelectSingleNode("sellingPrice") == null ? "" : _xmlElement.SelectSingleNode("sellingPrice").InnerText,
                    NormalPrice = _xmlElement.SelectSingleNode("normalPrice") == null ? "" : _xmlElement.SelectSingleNode("normalPrice").InnerText,
                    ProductID = _xmlElement.SelectSingleNode("productId") == null ? "" : _xmlElement.SelectSingleNode("productId").InnerText,
                    ImgUrl = _xmlElement.SelectSingleNode("imgUrl") == null ? "" : _xmlElement.SelectSingleNode("imgUrl").InnerText,
                    InstallUrl = _xmlElement.SelectSingleNode("installUrl") == null ? "" : _xmlElement.SelectSingleNode("installUrl").InnerText,
                    DownloadComplete = "false"
                };

            // The drop side receives the whole DraggedData under SupportedFormat, not just the
            // PurchaseDragDropItem.
            DataObject _dataObject = new DataObject();
            _dataObject.SetData(SupportedFormat, draggedData);
            return _dataObject;
        }
    }
}
