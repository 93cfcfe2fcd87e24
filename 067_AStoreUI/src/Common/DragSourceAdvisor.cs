/*
 * Supplies drag-source behaviour for store items shown in list views and list boxes, and builds
 * the payload a drop target receives. A drag starts only when the mouse press lands inside a
 * ListViewItem or ListBoxItem. GetDataObject then finds the owning list, maps the container back
 * to its XmlElement data item and copies chosen child-node texts into an item object. The store
 * advisor produces an AStoreDragDropItem with purchase links and flags, and the subclass for
 * downloaded apps produces a DownloadedDragDropItem with file and install details. Either item
 * goes into draggedData.Data and is wrapped in a DataObject under the base class's
 * SupportedFormat.
 */
using System.Xml;
using CalleVex.UI.Common;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using CalleVex.Common.Util;

namespace AStoreUI.Common
{
    /// <summary>
    /// 이미지 정보를 가지는 DraggedData 입니다.
    /// </summary>    
    public class DownloadedDragDropItem
    {
        /// <summary>
        /// Every field is a string, including sizes, prices and the completion and expiry flags,
        /// and each holds raw node text.
        /// </summary>
        private string _ImgUrl;
        private string _DownloadLink;
        private string _InstallLink;
        private string _ProductName;
        private string _Category;
        private string _SellerID;
        private string _FileSize;
        private string _SellingPrice;
        private string _NormalPrice;
        private string _ProductID;
        /// <summary>
        /// Holds the downloadComplete node text as it is, without parsing it to a bool.
        /// </summary>
        private string _DownloadComplete;
        /// <summary>
        /// Holds the expireYn node text.
        /// </summary>
        private string _Expired;

        public string ImgUrl
        {
            get { return _ImgUrl; }
            set { _ImgUrl = value; }
        }
        public string DownloadLink
        {
            get { return _DownloadLink; }
            set { _DownloadLink = value; }
        }
        public string InstallLink
        {
            get { return _InstallLink;}
            set { _InstallLink = value;}
        }
        public string ProductName
        {
            get { return _ProductName; }
            set { _ProductName = value; }
        }
        public string Category
        {
            get { return _Category;}
            set { _Category = value;}
        }
        public string SellerID
        {
            get { return _SellerID;}
            set { _SellerID = value;}
        }
        public string FileSize
        {
            get { return _FileSize; }
            set { _FileSize = value; }
        }
        public string SellingPrice
        {
            get { return _SellingPrice; }
            set { _SellingPrice = value; }
        }
        public string NormalPrice
        {
            get { return _NormalPrice;}
            set { _NormalPrice = value;}
        }
        public string ProductID
        {
            get { return _ProductID;}
            set { _ProductID = value;}
        }
        public string DownloadComplete
        {
            get { return _DownloadComplete;}
            set { _DownloadComplete = value;}
        }
        public string Expired
        {
            get { return _Expired;}
            set { _Expired = value;}
        }
    }

    /// <summary>
    /// Advisor for store listings; its payload has bool fields parsed from the item's XML.
    /// </summary>
    public class AStoreItemDragSourceAdvisor : DragSourceAdvisorBase
    {
        /// <summary>
        /// Does nothing after a drop, whatever effect the target reported.
        /// </summary>
        public override void FinishDrag(DraggedData draggedElt, DragDropEffects finalEffects)
        {
        }

        public override bool CanDraggable(MouseButtonEventArgs e)
        {
            
            // Searches upward from the element under the mouse. Both container types are checked
            // so the same advisor works for list views and list boxes.
            ListViewItem listViewItem = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(ListViewItem)) as ListViewItem;
            ListBoxItem listBoxItem = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(ListBoxItem)) as ListBoxItem;

            // A press outside any item, such as on empty space in the list, starts no drag.
            if (listBoxItem == null && listViewItem == null)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Places no further limit on what may be dragged.
        /// </summary>
        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            return true;
        }

        /// <summary>
        /// Returns null when the element is neither item type. Otherwise it returns a DataObject
        /// even when no XML item was found, and in that case draggedData keeps whatever Data it
        /// already had.
        /// </summary>
        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            XmlElement selectedItem = null;
            if (uiElement is ListViewItem)
            {
                // ItemContainerGenerator maps the container back to its bound data item; the cast
                // yields an XmlElement only when the list is bound to XML.
                ListView listView = VisualTreeSearch.FindByParentType(uiElement, typeof(ListView)) as ListView;
                if (listView != null)
                    selectedItem = listView.ItemContainerGenerator.ItemFromContainer(uiElement) as XmlElement;
            }
            else if (uiElement is ListBoxItem)
            {
                ListBox listBox = VisualTreeSearch.FindByParentType(uiElement, typeof(ListBox)) as ListBox;
                if (listBox != null)
                    selectedItem = listBox.ItemContainerGenerator.ItemFromContainer(uiElement) as XmlElement;

            }
            else
            {
                return null;
            }

            // The child names must match exactly, because XPath lookup is case-sensitive: buyUri,
            // getUri, freeYN, buyYn, wishListuri and availableDevice. bool.Parse accepts only
            // "true" or "false", in any letter case and with surrounding whitespace, and throws a
            // FormatException on other text. Only wishListuri may be absent, which gives an empty
            // string.
            if (selectedItem != null)
                draggedData.Data = new AStoreDragDropItem()
                {
                    BuyUri = selectedItem.SelectSingleNode("buyUri").InnerText,
                    GetUri = selectedItem.SelectSingleNode("getUri").InnerText,
                    IsFree = bool.Parse(selectedItem.SelectSingleNode("freeYN").InnerText),
                    IsBuy = bool.Parse(selectedItem.SelectSingleNode("buyYn").InnerText),
                    WishListUri = (selectedItem.SelectSingleNode("wishListuri") == null) ? "" : selectedItem.SelectSingleNode("wishListuri").InnerText,
                    AvailableDevice = bool.Parse(selectedItem.SelectSingleNode("availableDevice").InnerText)                    
                };

            // SupportedFormat comes from the base class and is the key under which the drop side
            // reads the DraggedData.
            DataObject dataObj = new DataObject();
            dataObj.SetData(SupportedFormat, draggedData);
            return dataObj;
        }
    }


    /// <summary>
    /// Downloaded AppPage의 Drag에 사용될 Class
    /// </summary>
    public class DownloadedItemDragSourceAdvisor : AStoreItemDragSourceAdvisor
    {
        /// <summary>
        /// The body is empty, so no work follows a drop of a downloaded item.
        /// </summary>
        public override void FinishDrag(DraggedData draggedElt, DragDropEffects finalEffects)
        {
            
        }

        /// <summary>
        /// Defers to the store advisor's check for an enclosing list item.
        /// </summary>
        public override bool CanDraggable(MouseButtonEventArgs e)
        {
            return base.CanDraggable(e);
        }
        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            return base.IsDraggable(source, dragElt);
        }

        /// <summary>
        /// Repeats the base method's container lookup, so only the payload type differs.
        /// </summary>
        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            XmlElement selectedItem = null;
            if (uiElement is ListViewItem)
            {
                ListView listView = VisualTreeSearch.FindByParentType(uiElement, typeof(ListView)) as ListView;
                if (listView != null)
                    selectedItem = listView.ItemContainerGenerator.ItemFromContainer(uiElement) as XmlElement;
            }
            else if (uiElement is ListBoxItem)
            {
                ListBox listBox = VisualTreeSearch.FindByParentType(uiElement, typeof(ListBox)) as ListBox;
                if (listBox != null)
                    selectedItem = listBox.ItemContainerGenerator.ItemFromContainer(uiElement) as XmlElement;

            }
            else
            {
                return null;
            }

            // Category and both prices are set to empty strings and are not read from XML. The
            // nodes read are imgUri, downLoadUri, installUri, title, userId, size, productId,
            // downloadComplete and expireYn, and each text is copied unchanged.
            if (selectedItem != null)
                draggedData.Data = new DownloadedDragDropItem()
                {
                    ImgUrl = (selectedItem.SelectSingleNode("imgUri").InnerText == null) ? "" : selectedItem.SelectSingleNode("imgUri").InnerText,
                    DownloadLink = (selectedItem.SelectSingleNode("downLoadUri").InnerText == null) ? "" : selectedItem.SelectSingleNode("downLoadUri").InnerText,
                    InstallLink = (selectedItem.SelectSingleNode("installUri").InnerText == null) ? "" : selectedItem.SelectSingleNode("installUri").InnerText,
                    ProductName = (selectedItem.SelectSingleNode("title").InnerText == null) ? "" : selectedItem.SelectSingleNode("title").InnerText,
                    Category = "",
                    SellerID = (selectedItem.SelectSingleNode("userId").InnerText == null) ? "" : selectedItem.SelectSingleNode("userId").InnerText,
                    FileSize = (selectedItem.SelectSingleNode("size").InnerText == null) ? "" : selectedItem.SelectSingleNode("size").InnerText,
                    SellingPrice = "",
                    NormalPrice = "",
                    ProductID = (selectedItem.SelectSingleNode("productId").InnerText == null) ? "" : selectedItem.SelectSingleNode("productId").InnerText,
                    DownloadComplete = (selectedItem.SelectSingleNode("downloadComplete").InnerText== null) ? "" : (selectedItem.SelectSingleNode("downloadComplete").InnerText),
                    Expired = (selectedItem.SelectSingleNode("expireYn").InnerText== null) ? "" : (selectedItem.SelectSingleNode("expireYn").InnerText)
                };

            DataObject dataObj = new DataObject();
            dataObj.SetData(SupportedFormat, draggedData);
            return dataObj;
        }
    }

    /// <summary>
    /// Drag된 DragDropItem입니다.
    /// </summary>
    public class AStoreDragDropItem
    {
        /// <summary>
        /// Purchase link for the dragged listing, taken from the buyUri node.
        /// </summary>
        private string _BuyUri;
        public string BuyUri
        {
            get { return _BuyUri; }
            set { _BuyUri = value; }
        }

        /// <summary>
        /// Taken from the getUri node.
        /// </summary>
        private string _GetUri;
        public string GetUri
        {
            get { return _GetUri; }
            set { _GetUri = value; }
        }

        /// <summary>
        /// Parsed from the freeYN node.
        /// </summary>
        private bool _IsFree;
        public bool IsFree
        {
            get { return _IsFree; }
            set { _IsFree = value; }
        }

        /// <summary>
        /// Parsed from the buyYn node.
        /// </summary>
        private bool _IsBuy;
        public bool IsBuy
        {
            get { return _IsBuy; }
            set { _IsBuy = value; }
        }

        /// <summary>
        /// An empty string when the listing has no wishListuri node.
        /// </summary>
        private string _WishListUri;
        public string WishListUri
        {
            get { return _WishListUri; }
            set { _WishListUri = value; }
        }

        /// <summary>
        /// Parsed from the availableDevice node.
        /// </summary>
        private bool _AvailableDevice;
        public bool AvailableDevice
        {
            get { return _AvailableDevice; }
            set { _AvailableDevice = value; }
        }
    }

}
