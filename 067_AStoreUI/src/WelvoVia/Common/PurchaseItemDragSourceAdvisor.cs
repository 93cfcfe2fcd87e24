/*
 * Turns a dragged list row into drag data. When a ListViewItem or ListBoxItem is dragged, the
 * advisor finds the list that owns it and recovers the XmlElement bound to that row. It copies
 * that element's child values into a PurchaseDragDropItem and stores it on the DraggedData. The
 * DraggedData is then wrapped in a DataObject under the base class's SupportedFormat.
 * PurchaseDragDropItem only holds string properties, so every value, including prices and file
 * size, travels as text.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Xml;

using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.Common;



namespace WelvoVia.Common
{
    /// <summary>
    /// Carries one product's values across a drag. Every member is a string with no validation, and
    /// GetDataObject fills any missing XML child with an empty string rather than null.
    /// </summary>
    public class PurchaseDragDropItem
    {
        /// <summary>
        /// 다운로드받는걸 이동했는지 유무
        /// </summary>
        string downloadComplete;
        /// <summary>
        /// GetDataObject sets this to the text "false" when the item is built; because it is a
        /// string and not a bool, any check on it has to be a string comparison.
        /// </summary>
        public string DownloadComplete
        {
            get { return downloadComplete; }
            set { downloadComplete = value; }
        }

        /// <summary>
        /// 다운로드 링크
        /// </summary>
        string downloadLink;

        public string DownloadLink
        {
            get { return downloadLink; }
            set { downloadLink = value; }
        }

        /// <summary>
        /// 상품명
        /// </summary>
        string productName;

        public string ProductName
        {
            get { return productName; }
            set { productName = value; }
        }

        /// <summary>
        /// 카테고리
        /// </summary>
        string category;

        public string Category
        {
            get { return category; }
            set { category = value; }
        }

        /// <summary>
        /// 구매처?
        /// </summary>
        string sellerName;

        public string SellerName
        {
            get { return sellerName; }
            set { sellerName = value; }
        }

        /// <summary>
        /// 파일사이즈
        /// </summary>
        string fileSize;

        public string FileSize
        {
            get { return fileSize; }
            set { fileSize = value; }
        }

        /// <summary>
        /// 판매가
        /// </summary>
        string sellingPrice;

        public string SellingPrice
        {
            get { return sellingPrice; }
            set { sellingPrice = value; }
        }

        /// <summary>
        /// 원가
        /// </summary>
        string normalPrice;

        public string NormalPrice
        {
            get { return normalPrice; }
            set { normalPrice = value; }
        }

        string productId;

        public string ProductID
        {
            get { return productId; }
            set { productId = value; }
        }

        string imgUrl;

        public string ImgUrl
        {
            get { return imgUrl; }
            set { imgUrl = value; }
        }

        string installUrl;

        public string InstallUrl
        {
            get { return installUrl; }
            set { installUrl = value; }
        }




        
    }

    /// <summary>
    /// 드래그하는데 어떤 데이터를 넘길지.
    /// 목록을 드래그하면 상품 정보를 넘기도록 했음
    /// </summary>
    public class PurchaseItemDragSourceAdvisor : BrameZoItemDragSourceAdvisor
    {
        #region DragSourceAdvisor Members
        /// <summary>
        /// Left empty, so nothing happens on the drag source after a drop, whatever the final
        /// effect is.
        /// </summary>
        public override void FinishDrag(DraggedData draggedElt, DragDropEffects finalEffects)
        {
        }


        /// <summary>
        /// This override and IsDraggable below only call the base class, so the drag rules are
        /// exactly the inherited ones.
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
        /// Returns null for anything other than a ListViewItem or ListBoxItem. For a supported row
        /// it always returns a DataObject, even when no XmlElement is found; in that case
        /// draggedData.Data is left as it came in.
        /// </summary>
        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            XmlElement data = null;

            // ListViewItem is tested first because ListViewItem derives from ListBoxItem; with the
            // order swapped, list view rows would go down the ListBox branch.
            if (uiElement is ListViewItem)
            {
               ListView lsxtVw = VisualTreeSearch.FindByParentType(uiElement, typeof(ListView)) as ListView;
              if (lsxtVw != null)
                {
                   // ItemFromContainer maps the row container back to its data item. The as-cast
                   // gives null when the list is not bound to XML nodes, and that skips the copy
                   // below.
                   data = lsxtVw.ItemContainerGenerator.ItemFromContainer(uiElement) as XmlElement;
                }
            }
            else if (uiElement is ListBoxItem)
            {
                ListBox lsBox = VisualTreeSearch.FindByParentType(uiElement, typeof(ListBox)) as ListBox;
                if (lsBox != null)
                {
                    data = lsBox.ItemContainerGenerator.ItemFromContainer(uiElement) as XmlElement;
                }
            }
            else
            {
                // 위에 2개 형을 제외하고는 허용 안함
                return null;
            }


            if (data != null)
            {
                // Each value comes from SelectSingleNode with a bare name, so only a direct child
                // element with that exact, case-sensitive name is read. For example, a row without
                // a fileSize child gives FileSize "" instead of null, and the link is read only
                // from downLoadLink spelled with a capital L.
                draggedData.Data = new PurchaseDragDropItem()
                {
                    DownloadLink = data.SelectSingleNode("downLoadLink") == null ? "" : data.SelectSingleNode("downLoadLink").InnerText,
                    ProductName = data.SelectSingleNode("productName") == null ? "" : data.SelectSingleNode("productName").InnerText,
                    Category = data.SelectSingleNode("category") == null ? "" : data.SelectSingleNode("category").InnerText,
                    SellerName = data.SelectSingleNode("sellerName") == null ? "" : data.SelectSingleNode("sellerName").InnerText,
                    FileSize = data.SelectSingleNode("fileSize") == null ? "" : data.SelectSingleNode("fileSize").InnerText,
                    SellingPrice = data.SelectSingleNode("sellingPrice") == null ? "" : data.SelectSingleNode("sellingPrice").InnerText,
                    NormalPrice = data.SelectSingleNode("normalPrice") == null ? "" : data.SelectSingleNode("normalPrice").InnerText,
                    ProductID = data.SelectSingleNode("productId") == null ? "" : data.SelectSingleNode("productId").InnerText,
                    ImgUrl = data.SelectSingleNode("imgUrl") == null ? "" : data.SelectSingleNode("imgUrl").InnerText,
                    InstallUrl = data.SelectSingleNode("installUrl") == null ? "" : data.SelectSingleNode("installUrl").InnerText,

                    DownloadComplete = "false"
                };
            }

            // The whole DraggedData is stored under SupportedFormat, not the PurchaseDragDropItem
            // alone, so the item sits in the Data property of the stored object.
            DataObject retData = new DataObject();
            retData.SetData(BrameZoItemDragSourceAdvisor.SupportedFormat, draggedData);

            return retData;
        }


        #endregion
    }
}
