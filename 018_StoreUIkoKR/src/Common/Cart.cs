/*
 * Shopping-cart button that accepts drag-and-drop of list items and opens the cart page when
 * clicked. DropComplete turns the dropped XML nodes into an underscore-joined list of ids and
 * records an item type in the item_type field. CartInsert then reads that field to pick a
 * page-type code and endpoint, sends the request through Utils.GetPage, shows the server's message
 * and can navigate to the cart. Event handlers are attached in the constructor, detached on
 * Unloaded and reattached on the next Loaded, so they are not doubled when the control returns to
 * the tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;

using CalleVex.Common;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;

using StoreUI_ko_KR.ListViewControl;

using System.Runtime.InteropServices;

namespace StoreUI_ko_KR.Common
{
    /// <summary>
    /// 장바구니 컨트롤
    /// </summary>
    public class Cart : Button
    {
        #region Dependency Property
        /// <summary>
        /// Backs IsDrag, which is true from DragEnter until DragLeave and is reset to false at each
        /// return in DropComplete.
        /// </summary>
        public static readonly DependencyProperty DragProperty =
            DependencyProperty.Register(
            "IsDrag",
            typeof(bool),
            typeof(Cart),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Backs IsLogin, which is refreshed from Utils.LoginCheck at the start of each CartInsert
        /// call.
        /// </summary>
        public static readonly DependencyProperty LoginProperty =
            DependencyProperty.Register(
            "IsLogin",
            typeof(bool),
            typeof(Cart),
            new UIPropertyMetadata(false));

        public static readonly DependencyProperty MyPageProperty =
        DependencyProperty.Register(
            "MyPageUrl",
            typeof(string),
            typeof(Cart),
            new UIPropertyMetadata(""));

        public static readonly DependencyProperty CartPageProperty =
        DependencyProperty.Register(
            "CartPageUrl",
            typeof(string),
            typeof(Cart),
            new UIPropertyMetadata(""));
        #endregion
        #region fields
        /// <summary>
        /// Set in DropComplete when at least one dropped node had a recognized name; only then is
        /// CartInsert called.
        /// </summary>
        private bool bValidData = false;
        /// <summary>
        /// Shared between DropComplete and CartInsert. The drop loop overwrites it for each
        /// recognized node, so with mixed types the last recognized node decides the page type for
        /// the whole id list.
        /// </summary>
        private ITEM_TYPE item_type = ITEM_TYPE.SONG;
        #endregion
        #region property
        public string MyPageUrl
        {
            get { return (string)GetValue(MyPageProperty); }
            set { SetValue(MyPageProperty, value); }
        }

        public string CartPageUrl
        {
            get { return (string)GetValue(CartPageProperty); }
            set { SetValue(CartPageProperty, value); }
        }

        #endregion

        public Cart()
        {
            AttachHandlers();
        }

        /// <summary>
        /// Detaches every handler and subscribes to Loaded, so AttachHandlers runs again if the
        /// control is loaded later. The removals work because delegates over the same method and
        /// target compare equal.
        /// </summary>
        void Cart_Unloaded(object sender, RoutedEventArgs e)
        {
            Drop -= new DragEventHandler(DropComplete);
            Click -= new RoutedEventHandler(Cart_Click);
            DragEnter -= new DragEventHandler(Cart_DragEnter);
            DragLeave -= new DragEventHandler(Cart_DragLeave);
            this.Unloaded -= new RoutedEventHandler(Cart_Unloaded);
            this.Loaded += new RoutedEventHandler(Cart_Loaded);
        }

        private void Cart_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first keeps later Loaded events from attaching a second set of
            // handlers.
            this.Loaded -= new RoutedEventHandler(Cart_Loaded);
            AttachHandlers();
        }

        private void AttachHandlers()
        {
            Drop += new DragEventHandler(DropComplete);
            Click += new RoutedEventHandler(Cart_Click);
            DragEnter += new DragEventHandler(Cart_DragEnter);
            DragLeave += new DragEventHandler(Cart_DragLeave);
            this.Unloaded += new RoutedEventHandler(Cart_Unloaded);
        }

        void Cart_DragLeave(object sender, DragEventArgs e)
        {
            IsDrag = false;
        }

        void Cart_DragEnter(object sender, DragEventArgs e)
        {
            IsDrag = true;
        }

        #region property
        public bool IsLogin
        {
            get { return (bool)GetValue(LoginProperty); }
            set { SetValue(LoginProperty, value); }
        }

        public bool IsDrag
        {
            get { return (bool)GetValue(DragProperty); }
            set { SetValue(DragProperty, value); }
        }
        #endregion

        /// <summary>
        /// Drag & Drop 이벤트 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void DropComplete(object sender, DragEventArgs args)
        {
            // A drop that does not carry a DataObject holding a DraggedData under the ListFormat
            // key is ignored.
            DataObject o = args.Data as DataObject;

            if (o == null)
            {
                IsDrag = false;
                return;
            }

            DraggedData draggeddata = o.GetData("ListFormat") as DraggedData;

            if (draggeddata == null)
            {
                IsDrag = false;
                return;
            }

            // get senderelement
            if (draggeddata.SenderElement is ListViewItem)
            {
                // Walks up the visual tree from the dragged ListViewItem to the nearest
                // ListControl. If none is found, parent ends as null and the source-list check is
                // skipped.
                DependencyObject parent = VisualTreeHelper.GetParent(draggeddata.SenderElement);
                for (; parent != null; parent = VisualTreeHelper.GetParent(parent))
                {
                    if (parent is ListViewControl.ListControl)
                    {
                        break;
                    }
                }
                if (parent != null)
                {
                    var kktype = (parent as ListViewControl.ListControl).PRIVINIXSaveboxType;
                    // Drags from a list whose PRIVINIXSaveboxType is "D", "U" or "N" are refused and
                    // nothing is added.
                    if (kktype == "D" || kktype == "U" || kktype == "N")
                    {
                        IsDrag = false;
                        return;
                    }
                }
            }            

            string unusedFlagStr = string.Empty;

            // The foreach below casts each element to XmlNode, so every element of Data must be an
            // XmlNode; a null Data skips the loop.
            ICollection datas = (ICollection)draggeddata.Data;

            // Reset on each drop so that an earlier drop's result is not reused.
            bValidData = false;

            // data - ICollection로 전달받은 데이터가 null 이 아니라면
            if (datas != null)
            {
                int iIndex = 0;
                // Each recognized node appends its id, the first one without a separator; for
                // example, two Song nodes with SongUid 11 and 12 give 11_12. Song, LiveBell, Ring
                // and Bell read SongUid, Album and RecommendAlbum read AlbumUid, and unrecognized
                // names add nothing.
                foreach (XmlNode node in datas)
                {
                    switch (node.Name)
                    {
                        case "Song":
                            {
                                if (iIndex == 0)
                                {
                                    unusedFlagStr = (node as XmlNode).SelectSingleNode("SongUid").InnerText;
                                }
                                else
                                {
                                    unusedFlagStr += "_" + (node as XmlNode).SelectSingleNode("SongUid").InnerText;
                                }
                                item_type = ITEM_TYPE.SONG;
                                bValidData = true;
                            }
                            break;
                        case "Album":
                            {
                                if (iIndex == 0)
                                {
                                    unusedFlagStr = (node as XmlNode).SelectSingleNode("AlbumUid").InnerText;
                                }
                                else
                                {
                                    unusedFlagStr += "_" + (node as XmlNode).SelectSingleNode("AlbumUid").InnerText;
                                }
                                item_type = ITEM_TYPE.ALBUM;
                                bValidData = true;
                            }
                            break;
                        case "RecommendAlbum":
                            {
                                if (iIndex == 0)
                                {
                                    unusedFlagStr = (node as XmlNode).SelectSingleNode("AlbumUid").InnerText;
                                }
                                else
                                {
                                    unusedFlagStr += "_" + (node as XmlNode).SelectSingleNode("AlbumUid").InnerText;
                                }
                                item_type = ITEM_TYPE.RECOMMENDALBUM;
                                bValidData = true;
                            }
                            break;
                        case "MusicVideo":
                            {
                                if (iIndex == 0)
                                {
                                    unusedFlagStr = (node as XmlNode).SelectSingleNode("MusicVideoUid").InnerText;
                                }
                                else
                                {
                                    unusedFlagStr += "_" + (node as XmlNode).SelectSingleNode("MusicVideoUid").InnerText;
                                }
                                item_type = ITEM_TYPE.MUSICVIDEO;
                                bValidData = true;
                            }
                            break;
                        case "Movie":
                            {
                                if (iIndex == 0)
                                {
                                    unusedFlagStr = (node as XmlNode).SelectSingleNode("MovieUid").InnerText;
                                }
                                else
                                {
                                    unusedFlagStr += "_" + (node as XmlNode).SelectSingleNode("MovieUid").InnerText;
                                }
                                item_type = ITEM_TYPE.VIDEO;
                                bValidData = true;
                            }
                            break;
                        case "LiveBell":
                            {
                                if (iIndex == 0)
                                {
                                    unusedFlagStr = (node as XmlNode).SelectSingleNode("SongUid").InnerText;
                                }
                                else
                                {
                                    unusedFlagStr += "_" + (node as XmlNode).SelectSingleNode("SongUid").InnerText;
                                }
                                item_type = ITEM_TYPE.LIVEBELL;
                                bValidData = true;
                            }
                            break;
                        case "Ring":
                            {
                                if (iIndex == 0)
                                {
                                    unusedFlagStr = (node as XmlNode).SelectSingleNode("SongUid").InnerText;                                    
                                }
                                else
                                {
                                    unusedFlagStr += "_" + (node as XmlNode).SelectSingleNode("SongUid").InnerText;
                                }
                                item_type = ITEM_TYPE.RING;
                                bValidData = true;
                            }
                            break;
                        case "Bell":
                            {
                                if (iIndex == 0)
                                {
                                    unusedFlagStr = (node as XmlNode).SelectSingleNode("SongUid").InnerText;                                    
                                }
                                else
                                {
                                    unusedFlagStr += "_" + (node as XmlNode).SelectSingleNode("SongUid").InnerText;
                                }
                                item_type = ITEM_TYPE.BELL;
                                bValidData = true;
                            }
                            break;
                        default:
                            break;
                    }
                    // iIndex counts every node, recognized or not, and decides only whether an
                    // underscore precedes the next id.
                    iIndex++;
                }
            }
            
            if (bValidData == true)
            {
                CartInsert(unusedFlagStr);
            }
            
            IsDrag = false;
        }

        /// <summary>
        /// Sends the id list to the cart service for the current item_type, and does nothing when
        /// the login check fails.
        /// </summary>
        private void CartInsert(string data)
        {
            IsLogin = Utils.LoginCheck(this);

            if (IsLogin == false)
                return;

			string strBasketUrl = string.Empty;
			string strPageType = "S";	// 장바구니 PageType[ S = 곡(Song), A = 앨범(Album), R = 추천 앨범(RecommendAlbum), M = 음악비디오(MusicVideo), V= 영상(MOVIE)]" ,6 = 라이브벨, 7 = 컬러링, 8 =  벨소리
            string strRet = string.Empty;
            IntPtr result = IntPtr.Zero;

			// Non-bell types are mapped here. Bell types fall through with the initial S, which
			// the next block overwrites.
			if( item_type == ITEM_TYPE.SONG )
			{
				strPageType = "S";
			}
			else if (item_type == ITEM_TYPE.ALBUM)
			{
				strPageType = "A";
			}
            else if (item_type == ITEM_TYPE.RECOMMENDALBUM)
			{
				strPageType = "R";
			}
			else if( item_type == ITEM_TYPE.MUSICVIDEO )
			{
				strPageType = "M";
			}
			else if (item_type == ITEM_TYPE.VIDEO)
			{
				strPageType = "V";
            }

            if (item_type == ITEM_TYPE.LIVEBELL || item_type == ITEM_TYPE.RING || item_type == ITEM_TYPE.BELL)
            {
                if (item_type == ITEM_TYPE.LIVEBELL)
                {
                    strPageType = "6";
                }
                else if (item_type == ITEM_TYPE.RING)
                {
                    strPageType = "7";
                }
                else
                {
                    strPageType = "8";
                }
                string strUserNo = Utils.GetUserNo(this);
                // The placeholders are used out of order: {3} (the id list) follows idx= and {2}
                // (the user number) goes to useridx. For example, ids 11_12, user 7 and a Ring
                // give .../xml/basket.asp?idx=11_12&useridx=7&stype=7&umode=A.
                strBasketUrl = string.Format("{0}{1}{3}&useridx={2}&stype={4}&umode={5}",
                   StoreUITemplate.DANAL_DAMAIN, "/xml/basket.asp?idx=",
                   strUserNo, data, strPageType, "A");
            }
            else
            {
                // Other types go to cart.xml with cartAction=I; for example, albums 5 and 9 give
                // ...contentType=A&contentList=5_9.
                strBasketUrl = string.Format("{0}{1}{2}&contentList={3}",
                   StoreUITemplate.XAML_DOMAIN, "/xml/member/cart.xml?cartAction=I&contentType=",
                   strPageType, data);
            }


            // The reply arrives as a native pointer and is converted to a string with
            // PtrToStringAuto.
            Utils.GetPage(strBasketUrl, out result);          

            strRet = Marshal.PtrToStringAuto(result);

            string message = string.Empty;
            XmlDocument xmldoc = null;

            try
            {
                xmldoc = new XmlDocument();
                xmldoc.LoadXml(strRet);

                // The last AddCart element's Message is shown; if there is none, the Yes/No box
                // shows an empty message.
                XmlNodeList addNodes = xmldoc.GetElementsByTagName("AddCart");

                foreach (XmlNode node in addNodes)
                {
                    message = node.SelectSingleNode("Message").InnerText;
                }

                string strSkip;
                // A Yes answer opens the cart page. Music video and the three bell types add a
                // contentType filter, and the other types open the unfiltered cart page.
                if (Utils.MessageBox(this, message, "장바구니", MessageBoxOption.YesNo) == MessageBoxResult.Yes)
                {
					if( this.item_type == ITEM_TYPE.MUSICVIDEO )
						strSkip = string.Format("{0}?contentType=M", Properties.Resources.PAGE_MEMBER_CART);
                    else if (this.item_type == ITEM_TYPE.LIVEBELL)
                        strSkip = string.Format("{0}?contentType=6", Properties.Resources.PAGE_MEMBER_CART);
                    else if (this.item_type == ITEM_TYPE.RING)
                        strSkip = string.Format("{0}?contentType=7", Properties.Resources.PAGE_MEMBER_CART);
                    else if (this.item_type == ITEM_TYPE.BELL)
                        strSkip = string.Format("{0}?contentType=8", Properties.Resources.PAGE_MEMBER_CART);
                    else
						strSkip = Properties.Resources.PAGE_MEMBER_CART;
					Utils.GoToPageItem(this, StoreUITemplate.XAML_DOMAIN + strSkip, GoPageType.SecurePage, "N");
                }
            }
            catch (Exception)
            {
                // Any exception from parsing, a missing Message element or the navigation lands
                // here.
                Utils.MessageBox(this, "인터넷 연결을 확인해 주십시오.", "장바구니", TypedMessagePanel.MessageType.Warning);
            }
            finally
            {
                if (xmldoc != null)
                    xmldoc = null;
            }
		}

		#region EventHandler
		/// <summary>
		/// A plain click opens the cart page with no content filter.
		/// </summary>
		void Cart_Click(object sender, RoutedEventArgs e)
		{
			Utils.GoToPageItem(sender, StoreUITemplate.XAML_DOMAIN + Properties.Resources.PAGE_MEMBER_CART, GoPageType.SecurePage, "N");
		}
		#endregion
	}
}
