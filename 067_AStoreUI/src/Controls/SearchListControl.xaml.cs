/*
 * Drives a search-result list that opens a side quick view for the selected product and manages
 * that view's screenshots, ratings and comments. Selecting a row builds five request URIs from the
 * row's productId and the default device. Each URI property's change callback points a matching
 * XmlDataProvider resource at its URI, so detail, description, screenshot, comment and event data
 * load through those providers. The same selection animates the grid columns into a narrow list
 * plus quick-view layout, and the close button animates back, restoring the table or thumbnail
 * panel recorded at opening. Rating and comment actions raise named AStoreEventArgs through
 * AStoreUI.GenerateEvent, read Result right after, and refresh the comment-list provider on
 * success.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Data;
using System.Xml;
using AStoreUI.Common;
using AStoreUI.Converters;
using WelvoVia.Controls;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.Common.Util;

namespace AStoreUI.Controls
{
	public partial class SearchListControl
	{
		/// <summary>
		/// Its change callback loads nothing, so setting this property does not point any data
		/// provider at the URI.
		/// </summary>
		public static readonly DependencyProperty SearchingDataUriProperty =
			DependencyProperty.Register("SearchingDataUri", typeof(Uri), typeof(SearchListControl), new PropertyMetadata(SearchingDataUriPropertyChanged));

		/// <summary>
		/// Setting this property reloads the detail data: the change callback assigns the new URI
		/// to the Source of the ui_pvdDetailInfo resource.
		/// </summary>
		public static readonly DependencyProperty DetailDataUriProperty =
			DependencyProperty.Register("DetailDataUri", typeof (Uri), typeof (SearchListControl), new PropertyMetadata(DetailDataUriPropertyChanged));

		/// <summary>
		/// Like DetailDataUri, this and the next three URI properties each feed one XmlDataProvider
		/// resource through their change callback: description, screenshot, comment list and event.
		/// </summary>
		public static readonly DependencyProperty DescriptionUriProperty =
			DependencyProperty.Register("DescriptionUri", typeof (Uri), typeof (SearchListControl), new PropertyMetadata(DescriptionUriPropertyChanged));

		public static readonly DependencyProperty ScreenShotUriProperty =
			DependencyProperty.Register("ScreenShotUri", typeof (Uri), typeof (SearchListControl), new PropertyMetadata(ScreenShotUriPropertyChanged));

		public static readonly DependencyProperty CommentsUriProperty =
			DependencyProperty.Register("CommentsUri", typeof (Uri), typeof (SearchListControl), new PropertyMetadata(CommentsUriPropertyChanged));

		public static readonly DependencyProperty EventUriProperty =
			DependencyProperty.Register("EventUri", typeof (Uri), typeof (SearchListControl), new PropertyMetadata(EventUriPropertyChanged));

		/// <summary>
		/// No default value and no callback are given, so it starts as false and changing it
		/// triggers nothing within this class.
		/// </summary>
		public static readonly DependencyProperty IsLimitedEventProperty =
			DependencyProperty.Register("IsLimitedEvent", typeof (bool), typeof (SearchListControl), new PropertyMetadata());

		/// <summary>
		/// Defaults to true; opening the quick view sets it to false and the close button sets it
		/// back to true.
		/// </summary>
		public static readonly DependencyProperty IsDetailViewProperty =
			DependencyProperty.Register("IsDetailView", typeof(bool), typeof(SearchListControl), new PropertyMetadata(true));

		public Uri DescriptionUri
		{
			get
			{
				return (Uri)GetValue(DescriptionUriProperty);
			}
			set
			{
				SetValue(DescriptionUriProperty, value);
			}
		}

		public Uri ScreenShotUri
		{
			get
			{
				return (Uri)GetValue(ScreenShotUriProperty);
			}
			set
			{
				SetValue(ScreenShotUriProperty, value);
			}
		}

		public Uri CommentsUri
		{
			get
			{
				return (Uri)GetValue(CommentsUriProperty);
			}
			set
			{
				SetValue(CommentsUriProperty, value);
			}
		}

		public Uri EventUri
		{
			get
			{
				return (Uri)GetValue(EventUriProperty);
			}
			set
			{
				SetValue(EventUriProperty, value);
			}
		}

		public bool IsLimitedEvent
		{
			get
			{
				return (bool)GetValue(IsLimitedEventProperty);
			}
			set
			{
				SetValue(IsLimitedEventProperty, value);
			}
		}

		public Uri SearchingDataUri
		{
			get
			{
				return (Uri)GetValue(SearchingDataUriProperty);
			}
			set
			{
				SetValue(SearchingDataUriProperty, value);
			}
		}

		public Uri DetailDataUri
		{
			get
			{
				return (Uri)GetValue(DetailDataUriProperty);
			}
			set
			{
				SetValue(DetailDataUriProperty, value);
			}
		}

		public bool IsDetailView
		{
			get
			{
				return (bool)GetValue(IsDetailViewProperty);
			}
			set
			{
				SetValue(IsDetailViewProperty, value);
			}
		}
		
		private static void SearchingDataUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(e.OldValue == e.NewValue)
			{
				return;
			}
		}

		private static void DetailDataUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue == e.NewValue)return;
			// FindResource throws when the key is missing, and the cast requires the XAML to
			// declare ui_pvdDetailInfo as an XmlDataProvider.
			var dataResource = (XmlDataProvider)(((SearchListControl)d).FindResource("ui_pvdDetailInfo"));
			// A null or non-Uri new value leaves the provider with a null Source.
			dataResource.Source = e.NewValue as Uri;
		}

		private static void DescriptionUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue == e.NewValue)return;
			var dataResource = (XmlDataProvider)(((SearchListControl)d).FindResource("ui_pvdDescription"));
			dataResource.Source = e.NewValue as Uri;
		}

		private static void ScreenShotUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue == e.NewValue)return;
			var dataResource = (XmlDataProvider)(((SearchListControl)d).FindResource("ui_pvdScreenShot"));
			dataResource.Source = e.NewValue as Uri;
		}

		private static void CommentsUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue == e.NewValue)return;
			var dataResource = (XmlDataProvider)(((SearchListControl)d).FindResource("ui_pvdCommentList"));
			dataResource.Source = e.NewValue as Uri;
		}

		private static void EventUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue == e.NewValue)return;
			var dataResource = (XmlDataProvider)(((SearchListControl)d).FindResource("ui_pvdEvent"));
			dataResource.Source = e.NewValue as Uri;
		}
		
		/// <summary>
		/// Set in GlaCompleted when the list-view radio button was checked as the quick view
		/// opened; the close handler reads it to choose the table or thumbnail panel and then
		/// clears it.
		/// </summary>
		private bool openFlag = false;
		
		/// <summary>
		/// True once AddClickHandler has run to its end; PagingSizeChanged uses it to wire the
		/// paging buttons only once, and RemoveClickHandler leaves it unchanged.
		/// </summary>
		private bool isAddClickHandler = false;

		/// <summary>
		/// ListPaging found inside ui_grdPaging by OnApplyTemplate; GetListPagingButton and
		/// GetLinkButton read its template, so they need it set before they run.
		/// </summary>
		private ListPaging paging;

		/// <summary>
		/// Rebuilt on each GetListPagingButton call, holding the current page-number buttons in
		/// item order.
		/// </summary>
		private List<PagingButton> pagingButtons;

		private List<PagingButton> linkButtons;
		
		/// <summary>
		/// Each endpoint is built once per instance from the server address current at
		/// construction; OnTableView_SelectionChanged appends the productId and DeviceID query to
		/// it.
		/// </summary>
		private readonly string detailDataUri = "http://" + ServerAddressManager.GetCurrentServerAddr() + "/product/productDetail.as";

		private readonly string descriptionUri = "http://" + ServerAddressManager.GetCurrentServerAddr() + "/product/description.as";

		private readonly string screenShotUri = "http://" + ServerAddressManager.GetCurrentServerAddr() + "/product/screenShot.as";

		private readonly string commentsUri = "http://" + ServerAddressManager.GetCurrentServerAddr() + "/product/productCommentList.as";

		private readonly string eventUri = "http://" + ServerAddressManager.GetCurrentServerAddr() + "/product/productEvent.as";

		public SearchListControl()
		{
			// InitializeComponent has to run first because AddEventHandler subscribes to
			// ui_lsvTableView, which it creates.
			InitializeComponent();
			AddEventHandler();
			// Unloading detaches the page-button click handlers that AddClickHandler attached.
			Unloaded += SearchListControl_Unloaded;
		}
		
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			ui_tabScreenShot.GotFocus += ScreenShot_GotFocus;
			var dataResourceScreenShot = (XmlDataProvider)(FindResource("ui_pvdScreenShot"));
			// Screenshot and comment data arrive through their providers, so their DataChanged
			// events push loaded data into the images and re-wire the paging buttons.
			dataResourceScreenShot.DataChanged += PvdScreenShotDataChanged;

			var dataResource = (XmlDataProvider)(FindResource("ui_pvdCommentList"));
			dataResource.DataChanged += PvdCommentListDataChanged;

			// The paging buttons come from the ListPaging template, so its first SizeChanged is
			// used as the point to attach click handlers; that event is only subscribed when a
			// ListPaging is found.
			paging = VisualTreeSearch.GetDescendantByType(ui_grdPaging, typeof(ListPaging)) as ListPaging;
			if (paging != null)
			{
			    paging.SizeChanged += PagingSizeChanged;
			}
		}

		private void PagingSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Only the first size change wires handlers, so later resizes do not add duplicate
			// subscriptions.
			if (isAddClickHandler)
			{
				return;
			}
			AddClickHandler();
		}

		void SearchListControl_Unloaded(object sender, RoutedEventArgs e)
		{
			RemoveClickHandler();
		}
		
		private void PvdCommentListDataChanged(object sender, EventArgs e)
		{
			// A reloaded comment list regenerates the page buttons, so handlers are removed from
			// the buttons present now and then added again; removing a handler that was never
			// attached does nothing, so a button kept across the reload ends with one
			// subscription.
			if (isAddClickHandler)
				RemoveClickHandler();
			AddClickHandler();
		}

		private void AddClickHandler()
		{
			// When the template has no ui_lstPagingButtons this returns null, and then neither the
			// page-number nor the previous/next buttons are wired and the flag stays false.
			var buttons = GetListPagingButton();
			if (buttons == null)
			{
				return;
			}
			foreach (var button in buttons)
			{
				// Entries can be null because ContainerFromItem returns null for items whose
				// container has not been generated.
				if (button != null) button.Click += PageButtonClick;
			}

			var links = GetLinkButton();
			if (links == null)
			{
				return;
			}
			foreach (var button in links)
			{
				button.Click += PageButtonClick;
			}

			// Reached only when both button sets were found.
			isAddClickHandler = true;
		}

		private void RemoveClickHandler()
		{
			// Buttons are queried again rather than taken from the stored lists, so this detaches
			// from whichever buttons the paging template holds at call time.
			var buttons = GetListPagingButton();
			if (buttons == null)
			{
				return;
			}
			foreach (var button in buttons)
			{
				if (button != null) button.Click -= PageButtonClick;
			}

			var links = GetLinkButton();
			if (links == null)
			{
				return;
			}
			foreach (var button in links)
			{
				button.Click -= PageButtonClick;
			}
		}

		private void PageButtonClick(object sender, RoutedEventArgs e)
		{
			// A button without a PageLink has nowhere to navigate, so its click is ignored.
			if (string.IsNullOrEmpty(((PagingButton)sender).PageLink))
			{
				return;
			}
			// Every page button drives the comment-list provider: the new Source plus Refresh
			// loads that page, and the resulting DataChanged re-wires the regenerated buttons
			// through PvdCommentListDataChanged.
			var dataResource = (XmlDataProvider)(FindResource("ui_pvdCommentList"));
			dataResource.Source = new Uri(((PagingButton)sender).PageLink);
			dataResource.Refresh();
		}

		private IEnumerable<PagingButton> GetListPagingButton()
		{
			pagingButtons = new List<PagingButton>();
			// FindName on the paging template needs paging to be set, so this relies on
			// OnApplyTemplate having found the ListPaging.
			var buttonListBox = paging.Template.FindName("ui_lstPagingButtons", paging) as ListBox;
			if (buttonListBox == null)
			{
				return null;
			}
			foreach (var item in buttonListBox.Items)
			{
				// An item without a generated container, or without a PagingButton inside it, adds
				// a null entry, which keeps the list aligned with the items.
				var lItem = buttonListBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
				var button = VisualTreeSearch.GetDescendantByType(lItem, typeof(PagingButton)) as PagingButton;
				pagingButtons.Add(button);
			}
			return pagingButtons;
		}

		private IEnumerable<PagingButton> GetLinkButton()
		{
			linkButtons = new List<PagingButton>();
			// The four named previous/next buttons are added in a fixed order; a name missing from
			// the template adds null rather than being skipped.
			var preImageButton = paging.Template.FindName("prePageImageLinkButton", paging) as PagingButton;

			linkButtons.Add(preImageButton);
			var preButton = paging.Template.FindName("prePageTextLinkButton", paging) as PagingButton;
			linkButtons.Add(preButton);
			var nextButton = paging.Template.FindName("nextPageTextLinkButton", paging) as PagingButton;
			linkButtons.Add(nextButton);
			var nextImageButton = paging.Template.FindName("nextPageImageLinkButton", paging) as PagingButton;
			linkButtons.Add(nextImageButton);
			return linkButtons;
		}

		private void PvdScreenShotDataChanged(object sender, EventArgs e)
		{
			// The converter turns each non-empty path string into an ImageSource for one of four
			// fixed thumbnail images.
			var iSC = new System.Windows.Media.ImageSourceConverter();
			var doc = ((XmlDataProvider)sender).Document;
            // With no document loaded yet, the thumbnails are skipped but the detail image below
            // is still updated.
            var statusNode = doc != null ? doc.DocumentElement : null;
			if (statusNode != null)
			{
				// Each of img1b to img4b is read without a presence check, so the root must
				// contain all four; an empty one leaves that image's previous source in place.
				if (!string.IsNullOrEmpty(statusNode.SelectSingleNode("img1b").InnerText))
				{
					ui_imgScreenShot1.Source = (ImageSource)iSC.ConvertFromString((string)statusNode.SelectSingleNode("img1b").InnerText);
				}
				if (!string.IsNullOrEmpty(statusNode.SelectSingleNode("img2b").InnerText))
				{
					ui_imgScreenShot2.Source = (ImageSource)iSC.ConvertFromString((string)statusNode.SelectSingleNode("img2b").InnerText);
				}
				if (!string.IsNullOrEmpty(statusNode.SelectSingleNode("img3b").InnerText))
				{
					ui_imgScreenShot3.Source = (ImageSource)iSC.ConvertFromString((string)statusNode.SelectSingleNode("img3b").InnerText);
				}
				if (!string.IsNullOrEmpty(statusNode.SelectSingleNode("img4b").InnerText))
				{
					ui_imgScreenShot4.Source = (ImageSource)iSC.ConvertFromString((string)statusNode.SelectSingleNode("img4b").InnerText);
				}				
			}
			// The thumbnail list holds Image items, so the detail image copies the selected one's
			// current source, which may have just been updated above.
			if (ui_lstScreenShot.SelectedItem != null)
			{
				ui_imgDetailScreenShot.Source = ((Image)ui_lstScreenShot.SelectedItem).Source;
			}
		}

		private void ScreenShot_GotFocus(object sender, RoutedEventArgs e)
		{
			// Makes the first thumbnail the current selection whenever the tab gets focus.
			ui_lstScreenShot.SelectedIndex = 0;
		}

		private void AddEventHandler()
		{
			ui_lsvTableView.SelectionChanged += OnTableView_SelectionChanged;
		}

		private void OnTableView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Only a ListView whose selected item is an XmlElement opens the quick view; a cleared
			// selection returns without changing the layout.
			var listView = sender as ListView;
			if(null != listView)
			{
				var item = listView.SelectedItem as XmlElement;
				if(null != item)
				{
					// Each assignment fires that property's change callback, which points its
					// provider at the URI. For a productId of 123 the detail URI is the endpoint
					// followed by ?productId=123&DeviceID= and the default phone value. The
					// productId child must exist.
					DetailDataUri = new Uri(detailDataUri +
					            			"?productId=" + item.SelectSingleNode("productId").InnerText +
											"&DeviceID=" + AStoreDevice.GetDefaultPhone());

					DescriptionUri = new Uri(descriptionUri +
					            			"?productId=" + item.SelectSingleNode("productId").InnerText +
											"&DeviceID=" + AStoreDevice.GetDefaultPhone());

					ScreenShotUri = new Uri(screenShotUri +
					            			"?productId=" + item.SelectSingleNode("productId").InnerText +
											"&DeviceID=" + AStoreDevice.GetDefaultPhone());

					CommentsUri = new Uri(commentsUri +
					            			"?productId=" + item.SelectSingleNode("productId").InnerText +
											"&DeviceID=" + AStoreDevice.GetDefaultPhone());

					EventUri = new Uri(eventUri +
					            			"?productId=" + item.SelectSingleNode("productId").InnerText +
											"&DeviceID=" + AStoreDevice.GetDefaultPhone());
											
					var nodeList = item.ChildNodes;
					
					// Switches the search paging to its compact mode while the quick view is open;
					// the close handler sets IsSimplePage back to false.
					var grid = VisualTreeSearch.GetDescendantByName(this, "ui_lstSearchPaging") as Grid;
					var paging = VisualTreeSearch.GetDescendantByType(grid, typeof (ListPaging)) as ListPaging;
					if (null != paging)
					{
						paging.IsSimplePage = true;
					}
					itemRegistered.Visibility = Visibility.Hidden;
					// The quick-view root starts transparent and fades in through opacityAni1
					// below.
					ui_grdQuickViewRoot.Opacity = 0.0;
					// A 45-pixel column opens in the page navigation grid; closing sets it back to
					// zero.
					ui_grdPageNavigation.ColumnDefinitions[1].Width = new GridLength(45, GridUnitType.Pixel);
					ui_lstSearchPaging.HorizontalAlignment = HorizontalAlignment.Right;
					ui_lstSearchPaging.Margin = new Thickness(0, 0, 5, 0);
					IsDetailView = false;

					SetSmallThumbNailView();

				    // The comment paging control is pointed at the comment-list provider and its
				    // comments element, so its page buttons follow the comment data.
				    var paging1 = VisualTreeSearch.GetDescendantByType(ui_grdPaging, typeof(ListPaging)) as ListPaging;
					if (null != paging1)
					{
						var dataSource = (FindResource("ui_pvdCommentList") as XmlDataProvider);
						paging1.SetValue(ListPaging.PagingSourceProperty, dataSource);
						paging1.SetValue(ListPaging.DataXPathProperty, "comments");
						paging1.Focus();
					}

					var width = Grid.GetColumn(ui_grdQuickViewRoot);
					// rowHeightWeight is 218 over the grid's current width, and the second column
					// gets the remainder. With an ActualWidth of 1090 this gives 0.2 and 0.8, so
					// the first column shrinks from 0.6 to 0.2 of the star space while the second
					// grows from 0.4 to 0.8.
					const double rowHeight = 218;
					var rowHeightWeight = rowHeight / ui_grdSearchListView.ActualWidth;
					var rowHeightWeight1 = 1 - rowHeightWeight;

					// These base values are what the columns return to when the Stop-fill
					// animations end, until GlaCompleted replaces both widths.
					ui_grdSearchListView.ColumnDefinitions[0].Width = new GridLength(0.6, GridUnitType.Star);
					ui_grdSearchListView.ColumnDefinitions[1].Width = new GridLength(0.4, GridUnitType.Star);

					// FillBehavior.Stop drops the animated value when the 500 ms run ends, so
					// GlaCompleted sets the final widths of both columns; gla1 has no Completed
					// handler of its own.
					var gla = new GridLengthAnimation
							{
								From = new GridLength(0.6, GridUnitType.Star),
								To = new GridLength(rowHeightWeight, GridUnitType.Star),
								Duration = new TimeSpan(0, 0, 0, 0, 500),
								FillBehavior = FillBehavior.Stop,
							};
					gla.Completed += GlaCompleted;

					var gla1 = new GridLengthAnimation
					{
						From = new GridLength(0.4, GridUnitType.Star),
						To = new GridLength(rowHeightWeight1, GridUnitType.Star),
						Duration = new TimeSpan(0, 0, 0, 0, 500),
						FillBehavior = FillBehavior.Stop,
					};

					// ui_grdQuickView fades in over 800 ms, and ui_grdQuickViewRoot over 600 ms
					// after a 218 ms delay; both stop rather than hold, so OpacityAni1Completed
					// sets the root's opacity to 1 instead of letting it fall back to the 0 set
					// above.
					var opacityAni = new DoubleAnimation
							{
								From = 0.0,
								To = 1.0,
								Duration = new TimeSpan(0, 0, 0, 0, 800),
								FillBehavior = FillBehavior.Stop
							};

					var opacityAni1 = new DoubleAnimation
					{
						From = 0.0,
						To = 1.0,
						Duration = new TimeSpan(0, 0, 0, 0, 600),
						BeginTime = new TimeSpan(0, 0 ,0 ,0, 218),
						FillBehavior = FillBehavior.Stop
					};
					opacityAni1.Completed += OpacityAni1Completed;
					
					
					ui_grdSearchListView.ColumnDefinitions[0].BeginAnimation(ColumnDefinition.WidthProperty, gla);
					
					ui_grdSearchListView.ColumnDefinitions[1].BeginAnimation(ColumnDefinition.WidthProperty, gla1);

					ui_grdQuickView.BeginAnimation(OpacityProperty, opacityAni);

					ui_grdQuickViewRoot.BeginAnimation(OpacityProperty, opacityAni1);

					// Copies the purchase, free-trial and wish-list URIs from the row into hidden
					// labels by exact, case-sensitive element name; other children are ignored and
					// a missing one leaves that label unchanged.
					foreach(XmlNode node in nodeList)
					{
						switch(node.LocalName)
						{
							case "buyUri":
								ui_lblHiddenBuyButtonUri.Content = node.InnerText;
								break;
							case "freeTrialUri":
								ui_lblHiddenFreeTrialUri.Content = node.InnerText;
								break;
							case "wishListuri":
								ui_lblHiddenCartUri.Content = node.InnerText;
								break;
						}
					}
				}
			}
		}

		private void OpacityAni1Completed(object sender, EventArgs e)
		{
			// Needed because the fade-in uses FillBehavior.Stop and the base opacity was set to 0
			// before it started.
			ui_grdQuickViewRoot.Opacity = 1.0;
		}

		private void GlaCompleted(object sender, EventArgs e)
		{
			// The search header is looked up among the descendants of the parent Grid, so this
			// control must sit in a Grid alongside it; if none is found only the column widths are
			// set.
			var generalSearchControl = VisualTreeSearch.GetDescendantByType(Parent as Grid, typeof(GeneralSearchControl)) as GeneralSearchControl;
			if (generalSearchControl != null)
			{
				// Both view radio buttons stay disabled while the quick view is open; the close
				// handler enables them again.
				generalSearchControl.ui_rdbListView.IsEnabled = false;
				generalSearchControl.ui_rdbThumbNailView.IsEnabled = false;
				// openFlag is recorded only while still false, so once true it stays true until
				// the close handler clears it. It holds whether the list view was checked when the
				// quick view opened.
				if (!openFlag)
				{
					var isListChecked = generalSearchControl.ui_rdbListView.IsChecked;
					if (isListChecked != null && (bool)isListChecked)
						openFlag = true;
					else
						openFlag = false;
				}
			}
			// Final layout: a fixed 225-pixel first column with the rest going to the second
			// column.
			ui_grdSearchListView.ColumnDefinitions[0].Width = new GridLength(225, GridUnitType.Pixel);
			ui_grdSearchListView.ColumnDefinitions[1].Width = new GridLength(1.0, GridUnitType.Star);
		}

		private void GlaCompleted1(object sender, EventArgs e)
		{
			// After the closing animation the first column takes all the space and the second
			// collapses to zero width.
			ui_grdSearchListView.ColumnDefinitions[0].Width = new GridLength(1.0, GridUnitType.Star);
			ui_grdSearchListView.ColumnDefinitions[1].Width = new GridLength(0.0, GridUnitType.Pixel);
		}

		private void SetSmallThumbNailView()
		{
			// The list view is searched from the parent Grid, not from this control; when it is
			// not found nothing changes.
			var lstView = VisualTreeSearch.GetDescendantByName(Parent as Grid, "ui_lsvTableView") as ListView;
			if (lstView != null)
			{
				var horizonScrollViewer = lstView.Template.FindName("ListViewHorizonScrollViewer", lstView) as ScrollViewer;
				var grdThumbNailBG = lstView.Template.FindName("ui_grdListViewBG", lstView) as Grid;
				if (grdThumbNailBG != null) grdThumbNailBG.Background = FindResource("AstoreAlternatingSmallRowBackground") as Brush;
				
				// Swaps in the small-thumbnail wrap panel, container style and background, then
				// hides the column header and disables horizontal scrolling so items wrap within
				// the narrow column.
				lstView.ItemsPanel = FindResource("tplsallWrapPanel") as ItemsPanelTemplate;
				lstView.ItemContainerStyle = FindResource("ui_stlSmallThumbViewContainer") as Style;
				
				if (horizonScrollViewer != null)
				{
					var grdThumbNailHeader = horizonScrollViewer.Template.FindName("ui_grdGridViewHeader", horizonScrollViewer) as ScrollViewer;
					if (grdThumbNailHeader != null)
					{
						grdThumbNailHeader.Visibility = Visibility.Collapsed;
					}
					horizonScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
				}
			}
		}
		
		private void BtnSearchQuickviewClose_Click(object sender, RoutedEventArgs e)
		{
			// Reverses OnTableView_SelectionChanged: the navigation column closes, compact paging
			// is turned off, the registered marker shows and IsDetailView goes back to true.
			ui_grdQuickViewRoot.Opacity = 0.0;
			ui_grdPageNavigation.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Pixel);
			ui_lstSearchPaging.HorizontalAlignment = HorizontalAlignment.Stretch;
			var grid = VisualTreeSearch.GetDescendantByName(this, "ui_lstSearchPaging") as Grid;
			var paging = VisualTreeSearch.GetDescendantByType(grid, typeof (ListPaging)) as ListPaging;
			if (null != paging)
			{
				paging.IsSimplePage = false;
			}
			itemRegistered.Visibility = Visibility.Visible;
			IsDetailView = true;
			
			var toPanel = string.Empty; 
			
			var generalSearchControl = VisualTreeSearch.GetDescendantByType(Parent as Grid, typeof(GeneralSearchControl)) as GeneralSearchControl;
			
			if (generalSearchControl != null)
			{
				generalSearchControl.ui_rdbListView.IsEnabled = true;
				generalSearchControl.ui_rdbThumbNailView.IsEnabled = true;
			}
			// A true openFlag, meaning the list view was checked at opening, restores the table
			// panel; otherwise the thumbnail panel comes back.
			toPanel = openFlag ? "table" : "thumb";
			
			ChangeItemsPanel(toPanel);
					
			// Start weights are the two elements' current widths as fractions of the grid width,
			// so the star layout matches the screen before animating. With widths of 225 and 865
			// in a 1090-wide grid they are about 0.206 and 0.794, animating to 0.7 and 0.3.
			var rowHeightWeight = ui_grdQuickViewRoot.ActualWidth / ui_grdSearchListView.ActualWidth;
			var rowHeightWeight1 = ui_grdQuickView.ActualWidth / ui_grdSearchListView.ActualWidth;
			ui_grdSearchListView.ColumnDefinitions[0].Width = new GridLength(rowHeightWeight, GridUnitType.Star);
			ui_grdSearchListView.ColumnDefinitions[1].Width = new GridLength(rowHeightWeight1, GridUnitType.Star);
			
			
			var gla = new GridLengthAnimation
					{
						From = new GridLength(rowHeightWeight, GridUnitType.Star),
			            To = new GridLength(0.7, GridUnitType.Star),
						Duration = new TimeSpan(0, 0, 0, 0, 500),
						FillBehavior = FillBehavior.Stop
					};

			// GlaCompleted1 replaces the widths that the Stop-fill animations revert to with the
			// final full/zero split.
			gla.Completed += GlaCompleted1;

			var gla1 = new GridLengthAnimation
							{
								From = new GridLength(rowHeightWeight1, GridUnitType.Star),
								To = new GridLength(0.3, GridUnitType.Star),
								Duration = new TimeSpan(0, 0, 0, 0, 500),
								FillBehavior = FillBehavior.Stop
							};

			// This fade-out holds its end value, so ui_grdQuickView stays at opacity 0 with no
			// completion handler.
			var opacityAni = new DoubleAnimation
					{
						From = 1.0,
						To = 0.0,
						Duration = new TimeSpan(0, 0, 0, 0, 500),
						FillBehavior = FillBehavior.HoldEnd
					};

			// The root fades back in from 0 after 218 ms, and OpacityAni1Completed fixes it at 1.
			var opacityAni1 = new DoubleAnimation
					{
						From = 0.0,
						To = 1.0,
						Duration = new TimeSpan(0, 0, 0, 0, 600),
						BeginTime = new TimeSpan(0, 0, 0, 0, 218),
						FillBehavior = FillBehavior.Stop
					};
			opacityAni1.Completed += OpacityAni1Completed;

			ui_grdSearchListView.ColumnDefinitions[0].BeginAnimation(ColumnDefinition.WidthProperty, gla);
			ui_grdSearchListView.ColumnDefinitions[1].BeginAnimation(ColumnDefinition.WidthProperty, gla1);

			ui_grdQuickViewRoot.BeginAnimation(OpacityProperty, opacityAni1);
			ui_grdQuickView.BeginAnimation(OpacityProperty, opacityAni);

			// Cleared after use so that GlaCompleted records the view state afresh on the next
			// opening.
			openFlag = false;
		}

		private void ChangeItemsPanel(string viewFlag)
		{
			var lstView = VisualTreeSearch.GetDescendantByName(Parent as Grid, "ui_lsvTableView") as ListView;
			if (lstView != null)
			{
				var horizonScrollViewer = lstView.Template.FindName("ListViewHorizonScrollViewer", lstView) as ScrollViewer;
				// Only thumb and table are handled; any other flag leaves the list view unchanged.
				if (viewFlag.Equals("thumb"))
				{
					var grdThumbNailBG = lstView.Template.FindName("ui_grdListViewBG", lstView) as Grid;
					if (grdThumbNailBG != null) grdThumbNailBG.Background = FindResource("thumbNailAlternatingRowBackground") as Brush;
					lstView.ItemsPanel = FindResource("tplWrapPanel") as ItemsPanelTemplate;
					lstView.ItemContainerStyle = FindResource("ui_stlThumbnailViewContainer") as Style;
					if (horizonScrollViewer != null)
					{
						var grdThumbNailHeader = horizonScrollViewer.Template.FindName("ui_grdGridViewHeader", horizonScrollViewer) as ScrollViewer;
						if (grdThumbNailHeader != null)
						{
							grdThumbNailHeader.Visibility = Visibility.Collapsed;
						}
						horizonScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
					}
				}
				else if (viewFlag.Equals("table"))
				{
					var grdThumbNailBG = lstView.Template.FindName("ui_grdListViewBG", lstView) as Grid;
					if (grdThumbNailBG != null) grdThumbNailBG.Background = FindResource("AstoreAlternatingRowBackground") as Brush;
					// Table layout: stacked rows, table container style, a visible column header
					// and automatic horizontal scrolling.
					lstView.ItemsPanel = FindResource("tplStackPanel") as ItemsPanelTemplate;
					lstView.ItemContainerStyle = FindResource("ui_stlTableViewContainer") as Style;

					if (horizonScrollViewer != null)
					{
						var grdThumbNailHeader = horizonScrollViewer.Template.FindName("ui_grdGridViewHeader", horizonScrollViewer) as ScrollViewer;
						if (grdThumbNailHeader != null)
						{
							grdThumbNailHeader.Visibility = Visibility.Visible;
						}
						horizonScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
					}
				}
			}
		}
		
		private void MyRate_Click(object sender, RoutedEventArgs e)
		{
			ui_tbkErrorMessage.Visibility = Visibility.Hidden;
			AStoreEventArgs ase1 = new AStoreEventArgs();
			ase1.EventName = "LoginCheck";

			// Result is read immediately after this call, so the login check must set it before
			// GenerateEvent returns.
			AStoreUI.GenerateEvent(sender, ase1);
			if (ase1.Result)
			{
				var dataResource = (XmlDataProvider)(FindResource("ui_pvdCommentList"));
				var doc = dataResource.Document;
				var statusNode = doc != null ? doc.DocumentElement : null;

                if (null == statusNode)
                    return;

				// One binding serves both error branches: its source is the string resource
				// provider, and only the XPath picks the message.
				var binding = new Binding();
				binding.Mode = BindingMode.Default;
				binding.Source = StringResources.StringDataProvider;

				// The rating panel opens only when ui_btnMyRate's Uid is the text true and
				// rateFlag is the text false; any other rateFlag shows the message under
				// ratingalreadyRateErrMessageStr, and any other Uid shows the one under
				// ratingRatedByTheBuyerErrMessageStr.
				var rateFlag = statusNode.SelectSingleNode("rateFlag").InnerText;
				if (ui_btnMyRate.Uid == "true")
				{
					if (rateFlag == "false")
					{
						ui_spnYourRating.Visibility = Visibility.Visible;
						((Button)sender).Visibility = Visibility.Hidden;
					}
					else
					{
						binding.XPath = "stringRes/ratingalreadyRateErrMessageStr";
						binding.Converter = new XmlElementConverter();
						ui_tbkErrorMessageContent.Text = "";
						ui_tbkErrorMessageContent.SetBinding(TextBlock.TextProperty, binding);
						ui_tbkErrorMessage.Visibility = Visibility.Visible;
					}
				}
				else
				{
					binding.XPath = "stringRes/ratingRatedByTheBuyerErrMessageStr";
					binding.Converter = new XmlElementConverter();
					ui_tbkErrorMessageContent.Text = "";
					ui_tbkErrorMessageContent.SetBinding(TextBlock.TextProperty, binding);
					ui_tbkErrorMessage.Visibility = Visibility.Visible;
				}
			}
		}
		
		private void Rate_Click(object sender, RoutedEventArgs e)
		{
			var dataResource = (XmlDataProvider) (FindResource("ui_pvdCommentList"));
			var doc = dataResource.Document;
			var statusNode = doc != null ? doc.DocumentElement : null;
			if (statusNode != null)
			{
				var rateFlag = statusNode.SelectSingleNode("rateFlag").InnerText;
				ui_tbkErrorMessage.Visibility = Visibility.Hidden;

				var binding = new Binding();
				binding.Mode = BindingMode.Default;
				binding.Source = StringResources.StringDataProvider;
				
				if (rateFlag == "false")
				{
					// The rating comes from the RatingControl nested in ui_spnYourRating.
					var rateValue = ((RatingControl)VisualTreeSearch.GetDescendantByType(ui_spnYourRating, typeof(RatingControl))).Rating;

					AStoreEventArgs ase1 = new AStoreEventArgs();
					ase1.EventName = "SetMyRate";
					// SetMyRate receives ui_btnRate's Uid as its first parameter and the rating,
					// as text, as its second.
					ase1.Param1 = ui_btnRate.Uid;
					ase1.Param2 = rateValue.ToString();
					AStoreUI.GenerateEvent(sender, ase1);

					if (ase1.Result)
					{
						// On success the comment data is reloaded, which also updates rateFlag for
						// later clicks.
						dataResource.Refresh();
						binding.XPath = "stringRes/ratingRecordedStr";
						binding.Converter = new XmlElementConverter();
					}
					else
					{
						binding.XPath = "stringRes/ratingalreadyRateErrMessageStr";
						binding.Converter = new XmlElementConverter();
					}
					ui_tbkErrorMessageContent.Text = "";
					ui_tbkErrorMessageContent.SetBinding(TextBlock.TextProperty, binding);
					ui_tbkErrorMessage.Visibility = Visibility.Visible;
					// Whether or not the rating was stored, the rating panel closes and the My
					// Rate button comes back.
					ui_spnYourRating.Visibility = Visibility.Hidden;
					ui_btnMyRate.Visibility = Visibility.Visible;
				}
				else
				{
					binding.XPath = "stringRes/ratingalreadyRateErrMessageStr";
					binding.Converter = new XmlElementConverter();
					ui_tbkErrorMessageContent.Text = "";
					ui_tbkErrorMessageContent.SetBinding(TextBlock.TextProperty, binding);
					ui_tbkErrorMessage.Visibility = Visibility.Visible;
				}
			}
		}

		private void RateCancel_Click(object sender, RoutedEventArgs e)
		{
			((RatingControl)VisualTreeSearch.GetDescendantByType(ui_spnYourRating, typeof(RatingControl))).Rating = 0;
			// The picked rating is reset to 0 just before this, so the panel starts empty the next
			// time it opens.
			ui_spnYourRating.Visibility = Visibility.Hidden;
			ui_btnMyRate.Visibility = Visibility.Visible;
		}
		
		private void AddComment_Click(object sender, RoutedEventArgs e)
		{
			// The sign-in state is captured before the check so that a user who signs in during it
			// can be detected.
			var old = FrameManager.IsSignedIn;
			AStoreEventArgs ase1 = new AStoreEventArgs();
			ase1.EventName = "LoginCheck";
			// NoRefresh goes with the login check; the comment list is refreshed here instead, and
			// only when the user was not signed in before the check.
			ase1.Param1 = "NoRefresh";

			AStoreUI.GenerateEvent(sender, ase1);
			if (ase1.Result)
			{
				if (!old)
				{
					((XmlDataProvider)(FindResource("ui_pvdCommentList"))).Refresh();
				}
				// Any comment open for editing is closed, so only the new-comment area is in edit
				// mode.
				CloseModifyArea();
				ui_tbxWriteComment.Text = string.Empty;
				ui_bdrAddComment.Visibility = Visibility.Visible;
				ui_btnAddComment.Visibility = Visibility.Hidden;	
			}
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			ui_bdrAddComment.Visibility = Visibility.Hidden;
			ui_tbkCommentError.Visibility = Visibility.Hidden;
			ui_btnAddComment.Visibility = Visibility.Visible;
		}

		private void Submit_Click(object sender, RoutedEventArgs e)
		{
			var dialogResult = WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning, 
				Res.ASW_InsertComment, Res.ASW_Confirm, CalleVex.UI.Dialogs.MessageBoxOption.OKCancel);
			if (dialogResult == MessageBoxResult.OK)
			{
				var btn = sender as Button;
				AStoreEventArgs ase1 = new AStoreEventArgs();
				ase1.EventName = "SetComment";
				
				if (btn != null)
				{
					// The button's Tag must carry a non-empty string; otherwise no comment is
					// sent.
					if (string.IsNullOrEmpty(btn.Tag as string))
					{
						return;
					}
					ase1.Param1 = btn.Tag.ToString();	
				}
				
				ase1.Param2 = ui_tbxWriteComment.Text;
				// An empty comment is not sent: Param2 is already set, but the event is never
				// raised.
				if (string.IsNullOrEmpty(ui_tbxWriteComment.Text))
				{
					return;
				}
				
				AStoreUI.GenerateEvent(sender, ase1);
				if (ase1.Result)
				{
					// On success the input area closes and the comment list reloads to show the
					// new comment.
					ui_bdrAddComment.Visibility = Visibility.Hidden;
					ui_tbkCommentError.Visibility = Visibility.Hidden;
					((XmlDataProvider)(FindResource("ui_pvdCommentList"))).Refresh();
					ui_btnAddComment.Visibility = Visibility.Visible;
				}
			}
		}

		private void ModifyCancel_Click(object sender, RoutedEventArgs e)
		{
			// The CommentItem owning the clicked button is found by walking up the visual tree,
			// and its template parts are put back into read-only display.
			var commentItem = VisualTreeSearch.
				FindByParentType(sender as Button, typeof(CommentItem)) as CommentItem;
			if (commentItem != null)
			{
				var spnComment = commentItem.Template.FindName("ui_spnComment", commentItem) as FrameworkElement;
				var modifyComment = commentItem.Template.FindName("ui_grdModifyComment", commentItem) as Grid;
				var btnModify = commentItem.Template.FindName("ui_btnModify", commentItem) as Button;
				if (spnComment != null)
				{
					spnComment.Visibility = Visibility.Visible;
				}
				if (modifyComment != null)
				{
					modifyComment.Visibility = Visibility.Hidden;
				}
				if (btnModify != null)
				{
					btnModify.IsEnabled = true;
				}
			}
			ui_tbkCommentError.Visibility = Visibility.Hidden;
		}
		
		private void ModifySubmit_Click(object sender, RoutedEventArgs e)
		{
			var dialogResult = WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning, 
				Res.ASW_ModifyComment, Res.ASW_Confirm, CalleVex.UI.Dialogs.MessageBoxOption.OKCancel);
			if (dialogResult == MessageBoxResult.OK)
			{
				string commentId = string.Empty;
				string commentDate = string.Empty;
				string comment = string.Empty;
				
				var btn = sender as Button;
				var commentItem = VisualTreeSearch.
					FindByParentType(sender as Button, typeof(CommentItem)) as CommentItem;
				if (commentItem != null)
				{
					var spnComment = commentItem.Template.FindName("ui_spnComment", commentItem) as FrameworkElement;
					var modifyComment = commentItem.Template.FindName("ui_grdModifyComment", commentItem) as Grid;
					var tbxConnent = commentItem.Template.FindName("ui_tbxModifyComment", commentItem) as TextBox;
					var hidden = commentItem.Template.FindName("ui_tbkHiddenComentId", commentItem) as TextBlock;
					var btnModify = commentItem.Template.FindName("ui_btnModify", commentItem) as Button;
					// The item returns to display mode before the server call, whatever its
					// result.
					if (spnComment != null)
					{
						spnComment.Visibility = Visibility.Visible;
					}
					if (modifyComment != null)
					{
						modifyComment.Visibility = Visibility.Hidden;
					}
					if (btnModify != null)
					{
						btnModify.IsEnabled = true;
					}
					ui_tbkCommentError.Visibility = Visibility.Hidden;
					if (btn != null)
					{
						// The comment id comes from the button's Tag, the date text from the
						// hidden text block and the edited text from the item's text box; without
						// a CommentItem the id stays empty and nothing is sent.
						commentId = btn.Tag.ToString();
					}
					
					if (hidden != null)
					{
						commentDate = hidden.Text;
					}
					
					if (tbxConnent != null)
					{
						comment = tbxConnent.Text;
					}
				}

				if (string.IsNullOrEmpty(commentId))
				{
					return;
				}

				AStoreEventArgs ase1 = new AStoreEventArgs();
				ase1.EventName = "ModifyComment";
				ase1.Param1 = commentId;
				ase1.Param2 = commentDate;
				ase1.Param3 = comment;
				AStoreUI.GenerateEvent(sender, ase1);
				if (ase1.Result)
				{
					ui_bdrAddComment.Visibility = Visibility.Hidden;
					ui_tbkCommentError.Visibility = Visibility.Hidden;
					((XmlDataProvider)(FindResource("ui_pvdCommentList"))).Refresh();
				}
			}
		}

		private void WriteComment_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Shows the live character count; the error appears at 300 characters or more, so 299
			// hides it and 300 shows it.
			ui_tbkLength.Text = ((TextBox)sender).Text.Length.ToString();
			ui_tbkCommentError.Visibility = (((TextBox)sender).Text.Length < 300) ? 
				Visibility.Hidden : Visibility.Visible;
		}

		private void ModifyComment_TextChanged(object sender, TextChangedEventArgs e)
		{
			var commentItem =
				VisualTreeSearch.FindByParentType((TextBox)sender, typeof(CommentItem)) as CommentItem;
			if (commentItem != null)
			{
				var modifyLength = commentItem.Template.FindName("ui_tbkModifyLength", commentItem) as TextBlock;
				if (modifyLength != null)
				{
					modifyLength.Text = ((TextBox)sender).Text.Length.ToString();
				}
			}
			// The shared error text block serves both new and modified comments with the same
			// 300-character limit.
			ui_tbkCommentError.Visibility = (((TextBox)sender).Text.Length < 300) ? 
				Visibility.Hidden : Visibility.Visible;
		}

		private void ScreenShot_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var iSC = new System.Windows.Media.ImageSourceConverter();
			Image item = null;
			// Each thumbnail Image carries an image path string in its Tag; an empty Tag leaves
			// the detail image unchanged.
			if (sender as ListBox != null) item = (sender as ListBox).SelectedItem as Image;
			if (item != null)
			{
				if (!string.IsNullOrEmpty((string)item.Tag))
				{
					ui_imgDetailScreenShot.Source = (ImageSource)iSC.ConvertFromString((string)item.Tag);
				}
			}
		}

		private void Delete_Click(object sender, RoutedEventArgs e)
		{
			var dialogResult = WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Info, 
				Res.ASW_DeleteCommentConfirm, Res.ASW_Confirm, CalleVex.UI.Dialogs.MessageBoxOption.OKCancel);
			if (dialogResult == MessageBoxResult.OK)
			{
				try
				{
					// The button's Tag is the comment id sent as Param1; any exception inside this
					// block, including one from a missing Tag, ends the delete silently.
					var tagStr = ((Button)sender).Tag;

					AStoreEventArgs ase1 = new AStoreEventArgs();
					ase1.EventName = "DeleteComment";
					ase1.Param1 = tagStr.ToString();
					AStoreUI.GenerateEvent(sender, ase1);
					if (ase1.Result)
					{
						ui_bdrAddComment.Visibility = Visibility.Hidden;
						ui_tbkCommentError.Visibility = Visibility.Hidden;
						((XmlDataProvider)(FindResource("ui_pvdCommentList"))).Refresh();
					}
				}
				catch (Exception)
				{
				}	
			}
		}
		
		private void Modify_Click(object sender, RoutedEventArgs e)
		{
			// Clears and closes the new-comment area and every other open editor first, so only
			// one comment is edited at a time.
			ui_tbxWriteComment.Text = string.Empty;
			ui_bdrAddComment.Visibility = Visibility.Hidden;
			ui_btnAddComment.Visibility = Visibility.Visible;
				
			CloseModifyArea();

			var commentItem = VisualTreeSearch.
								FindByParentType(sender as Button, typeof(CommentItem)) as CommentItem;
			if (commentItem != null)
			{
				var spnComment = commentItem.Template.FindName("ui_spnComment", commentItem) as Grid;
				var modifyComment = commentItem.Template.FindName("ui_grdModifyComment", commentItem) as Grid;
				var tbxConnent = commentItem.Template.FindName("ui_tbxModifyComment", commentItem) as TextBox;
				var tbkConnent = commentItem.Template.FindName("ui_tbkComment", commentItem) as TextBlock;
				var btnModify = commentItem.Template.FindName("ui_btnModify", commentItem) as Button;
				if (spnComment != null)
				{
					spnComment.Visibility = Visibility.Hidden;
				}
				if (modifyComment != null)
				{
					modifyComment.Visibility = Visibility.Visible;
				}
				if (btnModify != null)
				{
					btnModify.IsEnabled = false;
				}
				if (tbxConnent != null)
				{
					// The edit box is prefilled with the comment's current text only when both
					// template parts exist.
					if (tbkConnent != null)
					{
						tbxConnent.Text = tbkConnent.Text;
					}
				}
			}
		}

		private void CloseModifyArea()
		{
			// Visits the generated container of each bound XmlElement; items are taken from
			// ItemsSource, so the list must be bound through it.
			if (ui_lstComments.Items.Count != 0)
			{
				foreach (XmlElement node in ui_lstComments.ItemsSource)
				{
					var lItem = ui_lstComments.ItemContainerGenerator.ContainerFromItem(node) as ListBoxItem;

				    var grdModify = VisualTreeSearch.GetDescendantByName(lItem, "ui_grdModifyComment") as Grid;
				    var spnComment = VisualTreeSearch.GetDescendantByName(lItem, "ui_spnComment") as Grid;
				    var btnModify = VisualTreeSearch.GetDescendantByName(lItem, "ui_btnModify") as Button;
					if (grdModify != null)
					{
						grdModify.Visibility = Visibility.Hidden;
					}
					if (spnComment != null)
					{
						spnComment.Visibility = Visibility.Visible;
					}
					if (btnModify != null)
					{
						btnModify.IsEnabled = true;
					}
				}
			}
		}
	}
}
