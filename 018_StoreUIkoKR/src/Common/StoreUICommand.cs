/*
 * Declares the shared RoutedCommand instances that store UI elements raise and that handlers
 * elsewhere bind to. Each command gets a name and an owner type (Button, ListControl, RadioButton,
 * MenuItem, Label or FrameworkElement) matching the kind of element that raises it. Every command
 * is a static field, so code refers to them through the class and no instance is needed.
 */
using System.Windows;
using System.Windows.Input;

using System.Windows.Controls;

using StoreUI_ko_KR.ListViewControl;

namespace StoreUI_ko_KR.Common
{
	public class StoreUICommand
	{
		/// <summary>
		/// Has no work to do; the static fields are set by their initializers when the type is
		/// first used.
		/// </summary>
		public StoreUICommand()
		{
		}

		#region RoutedCommand
		//////////////// StoreUI Routed Command ///////////////////
		//---- Button Event Routed Command
		public static RoutedCommand CommonButton_Click = new RoutedCommand("CommonButton_Click", typeof(Button));
		public static RoutedCommand CloseButton_Click = new RoutedCommand("CloseButton_Click", typeof(Button));
		public static RoutedCommand ConfirmButton_Click = new RoutedCommand("ConfirmButton_Click", typeof(Button));
		public static RoutedCommand CancelButton_Click = new RoutedCommand("CancelButton_Click", typeof(Button));
		public static RoutedCommand LinkPageButton_Click = new RoutedCommand("LinkPageButton_Click", typeof(Button));
		public static RoutedCommand JoinButton_Click = new RoutedCommand("JoinButton_Click", typeof(Button));
		public static RoutedCommand PaymentButton_Click = new RoutedCommand("PaymentButton_Click", typeof(Button));
		public static RoutedCommand ChargeButton_Click = new RoutedCommand("ChargeButton_Click", typeof(Button));
		/// <summary>
		/// The owner type only records which class the command belongs to; any element with a
		/// Command property can still raise it.
		/// </summary>
		public static RoutedCommand BackClickButton_Click = new RoutedCommand("BackClickButton_Click", typeof(Button));

		//---- ListControl Event Routed Command
		public static RoutedCommand ListItemTextBlock_DoubleClick = new RoutedCommand("ListItemTextBlock_DoubleClick", typeof(ListControl));
		/// <summary>
		/// Owned by ListControl from the ListViewControl namespace and meant for clicks on list
		/// rows.
		/// </summary>
		public static RoutedCommand ListItem_Click = new RoutedCommand("ListItem_Click", typeof(ListControl));

		//---- RadioButton Routed Command
		public static RoutedCommand BuyTicketsRadioButton_Click = new RoutedCommand("BuyTicketsRadioButton_Click", typeof(RadioButton));

		//---- ContextMenu Command
		public static RoutedCommand ListContextMenu_Click = new RoutedCommand("ListContextMenu_Click", typeof(MenuItem));

		//---- Buy Album
		public static RoutedCommand BuyAlbumButton_Click = new RoutedCommand("RoutedCommandBuyAlbumButton_Click", typeof(Button));
		public static RoutedCommand DownloadMusicVideoButton_Click = new RoutedCommand("DownloadMusicVideoButton_Click", typeof(Button));
		public static RoutedCommand PopularSongDownloadButton_Click = new RoutedCommand("PopularSongDownloadButton_Click", typeof(Button));
		public static RoutedCommand AlbumDetailTitleButton_Click = new RoutedCommand("AlbumDetailTitleButton_Click", typeof(Button));
		public static RoutedCommand BuyingTicketButton_Click = new RoutedCommand("BuyingTicketButton_Click", typeof(Button));

		/// <summary>
		/// The field name and the command Name differ; anything matching the command by Name must
		/// use "OnlineShopMenuLabel_Click".
		/// </summary>
		public static RoutedCommand OnlineShopMenuButton_Click = new RoutedCommand("OnlineShopMenuLabel_Click", typeof(Label));

		public static RoutedCommand OnImageClickButton_Click = new RoutedCommand("OnImageClickButton_Click", typeof(Button));

		/// <summary>
		/// These per-item commands are owned by FrameworkElement, so they are not tied to buttons.
		/// </summary>
		public static RoutedCommand OnMusicVideoControl_Click = new RoutedCommand("OnMusicVideoControl_Click", typeof(FrameworkElement));
		public static RoutedCommand OnOpenLyricsControl_Click = new RoutedCommand("OnOpenLyricsControl_Click", typeof(FrameworkElement));
		public static RoutedCommand OnAdultContentControl_Click = new RoutedCommand("OnAdultContentControl_Click", typeof(FrameworkElement));
		public static RoutedCommand OnDeleteItemControl_Click = new RoutedCommand("OnDeleteItemControl_Click", typeof(FrameworkElement));
		public static RoutedCommand OnDeleteSongPriceControl_Click = new RoutedCommand("OnDeleteSongPriceControl_Click", typeof(FrameworkElement));

		/// <summary>
		/// The bell commands cover playing, downloading and presenting a bell item.
		/// </summary>
		public static RoutedCommand OnBellPlayControl_Click = new RoutedCommand("OnBellPlayControl_Click", typeof(FrameworkElement));
		public static RoutedCommand OnBellDownControl_Click = new RoutedCommand("OnBellDownControl_Click", typeof(FrameworkElement));
		public static RoutedCommand OnBellPresentControl_Click = new RoutedCommand("OnBellPresentControl_Click", typeof(FrameworkElement));
		#endregion
	}
}
