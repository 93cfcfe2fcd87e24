/*
 * Shows a product category menu loaded from the XML at CateDataUri; the menu slides in and out by
 * animating its Margin. Hovering an entry can pop up a sub-category panel beside it, but only
 * after the open animation's completion sets _aniCompleted. At most one panel, tracked in
 * tmpSubCateControl, is kept in the parent Grid. It is removed on the next hover, on entering the
 * background borders, on mouse leave, or on close. Clicking an entry closes the menu and raises a
 * "GoToPage" event carrying the entry's link, either at once or after the close animation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using CalleVex.UI.Common;
using System.Xml;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using CalleVex.Common.Util;

namespace AStoreUI.Controls
{
    public partial class ProductCategoryListControl : UserControl
    {
        #region Dependency Properties
        public static void SetIsPopUpOpen(DependencyObject depObj, Boolean isSet)
        {
            depObj.SetValue(IsPopUpOpenProperty, isSet);
        }
        public static Boolean GetIsPopUpOpen(DependencyObject depObj)
        {
            return (Boolean)depObj.GetValue(IsPopUpOpenProperty);
        }

        /// <summary>
        /// True from ui_btnCateView_Checked until CloseCate or the Unchecked handler. While it is
        /// false, CloseCate returns early and SetSubCategory adds no panel.
        /// </summary>
        public Boolean IsOpen
        {
            get { return (Boolean)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }
        public Uri CateDataUri
        {
            get { return (Uri)GetValue(CateDataUriProperty); }
            set { SetValue(CateDataUriProperty, value); }
        }

        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(Boolean), typeof(ProductCategoryListControl), new PropertyMetadata());
        public static readonly DependencyProperty CateDataUriProperty =
            DependencyProperty.Register("CateDataUri", typeof(Uri), typeof(ProductCategoryListControl), new PropertyMetadata());
        /// <summary>
        /// Attached flag that marks the entry whose sub-category panel is open. SetSubCategory
        /// clears it on every container and then sets it on the hovered one.
        /// </summary>
        public static readonly DependencyProperty IsPopUpOpenProperty =
            DependencyProperty.RegisterAttached("IsPopUpOpen", typeof(Boolean), typeof(ProductCategoryListControl), new PropertyMetadata(false));
        #endregion

        /// <summary>
        /// The element whose click asked for the close, either a ListBoxItem or a
        /// ProductSubCategoryControl. The close animation's Completed handler reads it to pick the
        /// page link.
        /// </summary>
        private object eventSender;
        /// <summary>
        /// Set when the open animation completes and cleared by CloseCate; until then, hovering
        /// neither marks an entry nor shows a panel.
        /// </summary>
        private Boolean _aniCompleted = false;
        /// <summary>
        /// Closed and open margins: a left margin of -150 puts the menu 150 units left of its open
        /// place, and the slide between the two takes 500 ms.
        /// </summary>
        private readonly Thickness cateCloseThickness = new Thickness(-150, 0, 0, 0);
        private readonly Thickness cateOpenThickness = new Thickness(0, 0, 0, 0);
        private readonly TimeSpan cateAnimationTime = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// The panel built on the last hover, kept whether or not it was added to the grid. The
        /// next hover, or a mouse enter on the background, removes it if it is still a child of the
        /// parent Grid.
        /// </summary>
        private ProductSubCategoryControl tmpSubCateControl = null;
        /// <summary>
        /// Set together with eventSender before CloseCate, so the close animation's handler raises
        /// the page event once; that handler then clears it.
        /// </summary>
        public Boolean isButtonUp = false;

        public ProductCategoryListControl()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(ProductCategoryListControl_Loaded);
            Unloaded += new RoutedEventHandler(ProductCategoryListControl_Unloaded);
        }
        //Unload 사용시 이벤트들 해제
        private void ProductCategoryListControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removal needs an equal delegate, AniCompleted on this instance, which matches the
            // one added in ui_btnCateView_Checked.
            AnimationManager.GetCurrentStoryBoard().Completed -= new EventHandler(AniCompleted);
            ((XmlDataProvider)this.FindResource("ui_pvdCategoryMenu")).DataChanged -= new EventHandler(XmlDataProvider_DataChanged);
        }

        //Load시에 이벤트를 등록이건 머하건 하는 곳
        private void ProductCategoryListControl_Loaded(object sender, RoutedEventArgs e)
        {
            MouseMove += new MouseEventHandler(ProductCategoryListControl_MouseMove);
            ui_bdrCateBack.MouseEnter += new MouseEventHandler(OnCateBack_MouseEnter);
            ui_bdrCateInnerBack.MouseEnter+= new MouseEventHandler(OnCateBack_MouseEnter);
        }

        /// <summary>
        /// Each mouse move over a category entry builds a new panel and lets SetSubCategory swap it
        /// in for the previous one. The panel's left margin is the entry's X within this control
        /// plus 120, and its top margin is 7; an entry at X = 30 gives a left margin of 150.
        /// </summary>
        private void ProductCategoryListControl_MouseMove(object sender, MouseEventArgs e)
        {
            ListBoxItem hoveredItem = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(ListBoxItem)) as ListBoxItem;
            if (hoveredItem != null)
            {
                // Hover handling needs this control's parent to be a Grid, because SetSubCategory
                // adds and removes panels in its Children.
                Grid rootElement = this.Parent as Grid;
                Point itemPoint = hoveredItem.TranslatePoint(new Point(0, 0), sender as ProductCategoryListControl);
                
                ProductSubCategoryControl subCateControl = new ProductSubCategoryControl();
                subCateControl.VerticalAlignment = VerticalAlignment.Top;
                subCateControl.HorizontalAlignment = HorizontalAlignment.Left;
                subCateControl.Margin = new Thickness(itemPoint.X+120, 7, 0, 0);
                subCateControl.MouseLeave += new MouseEventHandler(subCateControl_MouseLeave);
                SetSubCategory(subCateControl, hoveredItem, rootElement);
            }
        }

        /// <summary>
        /// Removes the panel the mouse left from the parent Grid and detaches both handlers, so a
        /// later close event from that panel no longer reaches this control.
        /// </summary>
        private void subCateControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Grid parentGrid = this.Parent as Grid;
            ProductSubCategoryControl subCateControl = sender as ProductSubCategoryControl;
            subCateControl.CategoryClose -= new RoutedEventHandler(subcate_CategoryClose);
            if (parentGrid != null)
            {
                parentGrid.Children.Remove(subCateControl);
            }
            ((ProductSubCategoryControl)sender).MouseLeave -= new MouseEventHandler(subCateControl_MouseLeave);
        }
        

        /// <summary>
        /// Removes the previous panel, then scans the hovered entry's XML for a subCategoryList
        /// element. The new panel is shown only if that list holds an element with non-empty text,
        /// the open animation has finished, and the menu is open.
        /// </summary>
        private void SetSubCategory(ProductSubCategoryControl subcate, ListBoxItem item, Grid rootElement)
        {
            Boolean isExistSubData = false;
            XmlElement tempElement = item.Content as XmlElement;
            if (rootElement.Children.IndexOf(tmpSubCateControl) != -1)
            {
                tmpSubCateControl.CategoryClose -= new RoutedEventHandler(subcate_CategoryClose);
                rootElement.Children.Remove(tmpSubCateControl);
            }
           
            if (tempElement != null)
            {
                XmlNodeList childList = tempElement.ChildNodes;

                if (childList.Count > 0)
                {
                    foreach (XmlNode node in childList)
                    {
                        if (node.NodeType == XmlNodeType.Element && node.Name == "subCategoryList")
                        {
                            if (node.ChildNodes.Count > 0)
                            {
                                foreach (XmlNode subCategoryNode in node.ChildNodes)
                                {
                                    // One element with text is enough. For a list of one empty and
                                    // one filled element, the panel still gets the whole child
                                    // list, including the empty element.
                                    if (subCategoryNode.NodeType == XmlNodeType.Element && subCategoryNode.InnerText != "")
                                    {
                                        isExistSubData = true;
                                        subcate.XmlItemSource = node.ChildNodes;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (_aniCompleted)
            {
                // Clears the marker on every realized container; items with no generated container
                // give null and are skipped.
                foreach (object o in ui_lstCategoryMenu.Items)
                {
                    ListBoxItem tempItem = ui_lstCategoryMenu.ItemContainerGenerator.ContainerFromItem(o) as ListBoxItem;
                    if (tempItem != null)
                    {
                        tempItem.SetValue(ProductCategoryListControl.IsPopUpOpenProperty, false);
                    }
                }
                item.SetValue(ProductCategoryListControl.IsPopUpOpenProperty, true);
                if (isExistSubData)
                {
                    if (IsOpen) 
                    {
                        rootElement.Children.Add(subcate);
                        subcate.CategoryClose += new RoutedEventHandler(subcate_CategoryClose);
                    }
                }
            }
            // Kept even when the panel was not added, so the next IndexOf check returns -1 and
            // skips removal.
            tmpSubCateControl = subcate;
            
        }

        /// <summary>
        /// The panel's close event is handled like a click: the panel becomes eventSender, and its
        /// list's selected item supplies the link after the close animation.
        /// </summary>
        private void subcate_CategoryClose(object sender, RoutedEventArgs e)
        {
            eventSender = sender;
            isButtonUp = true;
            CloseCate();
        }

        private void OnCateBack_MouseEnter(object sender, MouseEventArgs e)
        { 
            Grid parentGrid = this.Parent as Grid;
            if (parentGrid != null)
            {
                if (parentGrid.Children.IndexOf(this.tmpSubCateControl) != -1)
                {
                    tmpSubCateControl.CategoryClose -= new RoutedEventHandler(subcate_CategoryClose);
                    parentGrid.Children.Remove(tmpSubCateControl);
                }
            }
        }
       

        /// <summary>
        /// Points the XmlDataProvider at CateDataUri once the template is applied; Refresh assigns
        /// the same value again.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ((XmlDataProvider)this.FindResource("ui_pvdCategoryMenu")).Source = CateDataUri;
        }

        private void AniCompleted(object sender, EventArgs e)
        {
            _aniCompleted = true;
        }

        /// <summary>
        /// Does nothing when the menu is already closed. Otherwise it clears _aniCompleted,
        /// unchecks the toggle, and removes a panel found in the parent Grid. It then starts the
        /// open-to-closed margin animation and, when that storyboard completes, raises GoToPage if
        /// a click set isButtonUp.
        /// </summary>
        public void CloseCate()
        {
            if (!IsOpen) return;

            _aniCompleted = false;
            IsOpen = false;
            ui_btnCateView.IsChecked = false;
            Grid parentGrid = this.Parent as Grid;
            if (parentGrid != null)
            {
                ProductSubCategoryControl subCateControl = VisualTreeSearch.GetDescendantByType(parentGrid, typeof(ProductSubCategoryControl)) as ProductSubCategoryControl;
                if (subCateControl != null)
                {
                    subCateControl.CategoryClose -= new RoutedEventHandler(subcate_CategoryClose);
                    parentGrid.Children.Remove(subCateControl);
                }
            }
            AnimationManager.SetThicknessAnimation(cateOpenThickness, cateCloseThickness, cateAnimationTime);
            // The link comes from the first child node of the chosen element. A ListBoxItem sender
            // gives its DataContext; any other FrameworkElement sender is treated as a
            // ProductSubCategoryControl and gives its list's SelectedItem. The event is raised
            // only when that first child has a link attribute, with Param2 empty and Param3 "N".
            AnimationManager.GetCurrentStoryBoard().Completed += new EventHandler((object s, EventArgs args) =>
                        {
                            if (eventSender != null)
                            {
                                if (isButtonUp)
                                {
                                    XmlElement element = null;
                                    if (eventSender is ListBoxItem)
                                    {
                                        ListBoxItem TempTargetItem = eventSender as ListBoxItem;
                                        element = (XmlElement)TempTargetItem.DataContext;
                                    }
                                    else if (eventSender is FrameworkElement)
                                    {
                                        ListBox _lstSubCategory = ((ProductSubCategoryControl)eventSender).ui_lstSubCategory;
                                        element = _lstSubCategory.SelectedItem as XmlElement;
                                    }

                                    isButtonUp = false;
                                    if (element != null)
                                    {
                                        XmlNode xnNode = element.FirstChild;
                                        XmlAttribute xaLink;

                                        AStoreEventArgs e4Send = new AStoreEventArgs();
                                        e4Send.EventName = "GoToPage";

                                        xaLink = xnNode.Attributes["link"];
                                        if (xaLink != null)
                                        {
                                            e4Send.Param1 = xaLink.Value;
                                            e4Send.Param2 = "";
                                            e4Send.Param3 = "N";

                                            AStoreUI.GenerateEvent(eventSender, e4Send);
                                        }
                                    }
                                }
                            }
                        });
            AnimationManager.DoAnimation(0, this, MarginProperty);
            AnimationManager.GetCurrentStoryBoard().Completed -= new EventHandler(AniCompleted);
        }

        /// <summary>
        /// A click on a top-level entry makes that entry eventSender, so the page event waits until
        /// the close animation completes.
        /// </summary>
        private void OnTopCateItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isButtonUp = true;
            eventSender = sender;
            CloseCate();
        }

        public void Refresh()
        {
            ((XmlDataProvider)this.FindResource("ui_pvdCategoryMenu")).Source = CateDataUri;
        }

        /// <summary>
        /// Unlike the click paths, a selection raises GoToPage right after CloseCate starts
        /// closing, with the ListBox as sender. The selected element is read before CloseCate runs,
        /// and a selection cleared to nothing raises no event.
        /// </summary>
        private void ui_lstCategoryMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = sender as ListBox;
            if (item != null)
            {
                XmlElement element = item.SelectedItem as XmlElement;

                XmlElement _eventSender = element;
                CloseCate();

                if (_eventSender != null)
                {
                    XmlNode xnNode = _eventSender.FirstChild;
                    XmlAttribute xaLink;

                    AStoreEventArgs e4Send = new AStoreEventArgs();
                    e4Send.EventName = "GoToPage";

                    xaLink = xnNode.Attributes["link"];
                    if (xaLink != null)
                    {
                        e4Send.Param1 = xaLink.Value;
                        e4Send.Param2 = "";
                        e4Send.Param3 = "N";

                        AStoreUI.GenerateEvent(sender, e4Send);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the menu whenever the provider reports new data, by checking the toggle button.
        /// </summary>
        private void XmlDataProvider_DataChanged(object sender, EventArgs e)
        {
            ui_btnCateView.IsChecked = true;
        }

        /// <summary>
        /// Animates from the closed margin to the open one and attaches AniCompleted, so hover
        /// panels are allowed once the slide ends.
        /// </summary>
        private void ui_btnCateView_Checked(object sender, RoutedEventArgs e)
        {
            IsOpen = true;
            AnimationManager.SetThicknessAnimation(cateCloseThickness, cateOpenThickness, cateAnimationTime);
            AnimationManager.GetCurrentStoryBoard().Completed += new EventHandler(AniCompleted);
            AnimationManager.DoAnimation(0, this, MarginProperty);
        }

        /// <summary>
        /// Reverses the slide and detaches AniCompleted but leaves _aniCompleted unchanged; only
        /// CloseCate clears it.
        /// </summary>
        private void ui_btnCateView_Unchecked(object sender, RoutedEventArgs e)
        {
            IsOpen = false;
            AnimationManager.SetThicknessAnimation(cateOpenThickness, cateCloseThickness, cateAnimationTime);
            AnimationManager.GetCurrentStoryBoard().Completed -= new EventHandler(AniCompleted);
            AnimationManager.DoAnimation(0, this, MarginProperty);
        }
    }

}
