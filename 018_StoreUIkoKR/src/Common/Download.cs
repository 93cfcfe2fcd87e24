/*
 * A Button that accepts list items dragged onto it and starts a download for them, and that opens
 * MyPageUrl when clicked. On a drop, DrapComplete reads the "ListFormat" DraggedData as XmlNodes
 * and builds an underscore-joined id string, a song count, a DownloadType, a DownloadKind and the
 * last node. It queues these to DownloadDropCompleted on the dispatcher. That method picks the
 * purchase type from SnbID and the savebox type from a string DataContext, then calls the matching
 * Utils download method. IsDrag is true while a drag hovers over the button.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Xml;
using System.Windows.Threading;
using CalleVex.UI.Common;

namespace StoreUI_ko_KR.Common
{
	public class Download : Button
	{
		#region Constructor
		/// <summary>
		/// Reset at the start of each drop and set when any node has a recognised name; it decides
		/// whether anything is queued.
		/// </summary>
		private bool bValidData = false;
		public Download()
		{
			AttachHandlers();
			this.Loaded += new RoutedEventHandler(Download_Loaded);
		}


		/// <summary>
		/// Removing before adding keeps one subscription per event. The constructor has already
		/// attached the handlers, and removing a delegate that is not attached does nothing. It
		/// also restores the handlers, including the Unloaded handler itself, after
		/// Download_Unloaded has removed them.
		/// </summary>
		private void Download_Loaded(object sender, RoutedEventArgs e)
		{
			Download_Unloaded(sender, e);
			AttachHandlers();
		}

		private void AttachHandlers()
		{
			this.Drop += new DragEventHandler(DrapComplete);
			this.Click += new RoutedEventHandler(Download_Click);
			this.DragEnter += new DragEventHandler(Download_DragEnter);
			this.DragLeave += new DragEventHandler(Download_DragLeave);
			this.Unloaded += new RoutedEventHandler(Download_Unloaded);
		}


		/// <summary>
		/// 다운로더 UnLoaded시 Delegate를 모두 제거한다
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Download_Unloaded(object sender, RoutedEventArgs e)
		{
			// Handlers are removed on unload and attached again when the control is loaded.
			this.Drop -= new DragEventHandler(DrapComplete);
			this.Click -= new RoutedEventHandler(Download_Click);
			this.DragEnter -= new DragEventHandler(Download_DragEnter);
			this.DragLeave -= new DragEventHandler(Download_DragLeave);
			this.Unloaded -= new RoutedEventHandler(Download_Unloaded);
		}


		private void Download_DragLeave(object sender, DragEventArgs e)
		{
			this.IsDrag = false;
		}

		private void Download_DragEnter(object sender, DragEventArgs e)
		{
			this.IsDrag = true;
		}
		#endregion


		#region DependencyProperty
		/// <summary>
		/// Registered under the name "IsDrag", which the IsDrag wrapper reads and writes; it
		/// defaults to false.
		/// </summary>
		public static readonly DependencyProperty DragProperty = DependencyProperty.Register("IsDrag", typeof(bool), typeof(Download), new UIPropertyMetadata(false));
		public static readonly DependencyProperty MyPageProperty = DependencyProperty.Register("MyPageUrl", typeof(string), typeof(Download), new UIPropertyMetadata(""));
		public string MyPageUrl
		{
			get { return (string)GetValue(MyPageProperty); }
			set { SetValue(MyPageProperty, value); }
		}

		/// <summary>
		/// Registered without metadata, so it defaults to null; a null matches no id in
		/// DownloadDropCompleted, leaving the purchase type Normal.
		/// </summary>
		public static readonly DependencyProperty SnbIDProperty = DependencyProperty.Register("SnbID", typeof(string), typeof(Download));
		public string SnbID
		{
			get { return (string)GetValue(SnbIDProperty); }
			set { SetValue(SnbIDProperty, value); }
		}

		public bool IsDrag
		{
			get { return (bool)GetValue(DragProperty); }
			set { SetValue(DragProperty, value); }
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Its signature matches DownloadDropCompleted so that BeginInvoke can pass the drop
		/// results as arguments.
		/// </summary>
		private delegate void DownloadDropDelegate(object sender, string data, DownloadType dtype, DownloadKind kind, int count, XmlNode xn);

		/// <summary>
		/// The drop is ignored, with IsDrag cleared, when the data is not a DataObject or carries
		/// no "ListFormat" DraggedData.
		/// </summary>
		private void DrapComplete(object sender, DragEventArgs args)
		{
			int count = 0;
			DownloadType dType = DownloadType.Music;
			DownloadKind dKind = DownloadKind.Normal;
			bValidData = false;

			DataObject dataObject = args.Data as DataObject;
			if (dataObject == null)
			{
				this.IsDrag = false;
				return;
			}
			DraggedData data = dataObject.GetData("ListFormat") as DraggedData;
			if (data == null)
			{
				this.IsDrag = false;
				return;
			}
			string strData = string.Empty;
			XmlNode xn = null;

			ICollection ic = (ICollection)data.Data;
			if (ic != null)
			{
				// index counts every node, including unrecognised ones, and decides whether an
				// underscore is added. A Song first and an Album second give "S1_A1".
				int index = 0;
				foreach(XmlNode node in ic)
				{		
					// Ends as the last node in the collection, whatever its name;
					// DownloadDropCompleted reads savebox fields from it for bell redownloads.
					xn = node;
					switch (node.Name)
					{
						case "Song":
							if (index == 0)
								strData = node.SelectSingleNode("SongUid").InnerText;
							else
								strData = strData + "_" + node.SelectSingleNode("SongUid").InnerText;
							bValidData = true;
							count++;
							break;
						// Albums add their AlbumSongCount instead of 1. Two albums of 10 and 12
						// songs give a count of 22. Type and kind are overwritten by each case, so
						// a mixed drop keeps the values of the last matching node.
						case "Album":
							if (index == 0)
								strData = node.SelectSingleNode("AlbumUid").InnerText;
							else
								strData = strData + "_" + node.SelectSingleNode("AlbumUid").InnerText;

							dKind = DownloadKind.Album;
							bValidData = true;
							count = count + Convert.ToInt32(node.SelectSingleNode("AlbumSongCount").InnerText);
							break;
						case "RecommendAlbum":
							if (index == 0)
								strData = node.SelectSingleNode("AlbumUid").InnerText;
							else
								strData = strData + "_" + node.SelectSingleNode("AlbumUid").InnerText;

							dKind = DownloadKind.RecommendAlbum;
							bValidData = true;
							count = count + Convert.ToInt32(node.SelectSingleNode("AlbumSongCount").InnerText);
							break;
						case "Movie":
							if (index == 0)
								strData = node.SelectSingleNode("MovieUid").InnerText;
							else
								strData = strData + "_" + node.SelectSingleNode("MovieUid").InnerText;

							dType = DownloadType.Video;
							bValidData = true;
							count++;
							break;
						case "MusicVideo":
							if (index == 0)
								strData = node.SelectSingleNode("MusicVideoUid").InnerText;
							else
								strData = strData + "_" + node.SelectSingleNode("MusicVideoUid").InnerText;

							dType = DownloadType.MusicVideo;
							bValidData = true;
							count++;
							break;
						case "LiveBell":
							if (index == 0)
								strData = node.SelectSingleNode("SongUid").InnerText;
							else
								strData = strData + "_" + node.SelectSingleNode("SongUid").InnerText;

							dKind = DownloadKind.Bell;
							dType = DownloadType.LiveBell;
							bValidData = true;
							count++;
							break;
						case "Ring":
							if (index == 0)
								strData = node.SelectSingleNode("SongUid").InnerText;
							else
								strData = strData + "_" + node.SelectSingleNode("SongUid").InnerText;

							dKind = DownloadKind.Bell;
							dType = DownloadType.Ring;
							bValidData = true;
							count++;
							break;
						case "Bell":
							if (index == 0)
								strData = node.SelectSingleNode("SongUid").InnerText;
							else
								strData = strData + "_" + node.SelectSingleNode("SongUid").InnerText;

							dKind = DownloadKind.Bell;
							dType = DownloadType.Bell;
							bValidData = true;
							count++;
							break;
						default:
							break;
					}
					index++;
				}
			}

			// BeginInvoke queues the download, so it runs after this drop handler has returned.
			if (bValidData)
			{
				System.Windows.Application.Current.Dispatcher.BeginInvoke(
					DispatcherPriority.Normal,
					new DownloadDropDelegate(DownloadDropCompleted), sender, (object)strData, (object)dType, (object)dKind, (object)count, (object)xn);

			}
		}

		/// <summary>
		/// Opens MyPageUrl as a secure page with the flag "N".
		/// </summary>
		private void Download_Click(object sender, RoutedEventArgs e)
		{
			//-- My String 구매처리
			Utils.GoToPageItem(sender, this.MyPageUrl, GoPageType.SecurePage, "N");
		}

		/// <summary>
		/// pType is Savebox for the snb_down ids and CartDownload for the snb_cart ids. A
		/// DataContext of "U" then forces Normal, so "snb_down_music" with "U" gives Period with
		/// Normal.
		/// </summary>
		private void DownloadDropCompleted(object sender, string data, DownloadType dtype, DownloadKind kind, int count, XmlNode xn)
		{
			PurchaseType pType = PurchaseType.Normal;
			SaveboxType sType = SaveboxType.NonDrm;

			if (this.SnbID == "snb_down_video" || this.SnbID == "snb_down_music" || this.SnbID == "snb_down_musicvideo"
				|| this.SnbID == "snb_down_bell")
			{
				pType = PurchaseType.Savebox;
			}
			else if (this.SnbID == "snb_cart_music" || this.SnbID == "snb_cart_musicvideo")
			{
				pType = PurchaseType.CartDownload;
			}
			
			// The exact type check means only a plain string DataContext selects a savebox type;
			// anything else keeps NonDrm.
			if (this.DataContext != null && this.DataContext.GetType() == typeof(string))
			{
				switch (this.DataContext as string)
				{
					case "D" :
						sType = SaveboxType.DrmPermanent;
						break;
					case "N" :
						sType = SaveboxType.NonDrm;
						break;
					case "U" :
						sType = SaveboxType.Period;
						pType = PurchaseType.Normal;
						break;
					case "M" :
						sType = SaveboxType.MultiMedia;
						break;
					default :
						break;
				}	
			}

			// A bell from the savebox is downloaded again using MyBoxId, SPHONE and STELECOM taken
			// from the last dropped node. Other bells go through BellDownload, and all other kinds
			// go through DownloadItem.
			if (kind == DownloadKind.Bell) {
				if (pType == PurchaseType.Savebox) {
					string strMyBoxId = xn.SelectSingleNode("MyBoxId").InnerText;
					string strSPHone = xn.SelectSingleNode("SPHONE").InnerText;
					string sTelecom = xn.SelectSingleNode("STELECOM").InnerText;
					Utils.BellReDownload(sender, strMyBoxId, data, strSPHone, sTelecom);
				} else {
					Utils.BellDownload(sender, dtype, data);
				}
			}
			else 
				Utils.DownloadItem(sender, dtype, kind, pType, sType, data, count);

			// Clears the hover state once the download call has been made.
			this.IsDrag = false;
		}
		#endregion

	}
}
