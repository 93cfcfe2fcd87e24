/*
 * Drives a product detail panel whose tabs show a description, screenshots, a paged comment list
 * and an event page. Its Uri dependency properties point XmlDataProvider resources at new XML
 * sources as they change. The comment list is paged by a ListPaging control found inside
 * ui_grdPaging. After the template is applied, and whenever the comment data changes or the pager
 * first gets a size, PageButtonClick is attached to the pager's page-number and prev/next buttons,
 * so a click reloads the comment provider from that button's PageLink. Adding, editing, deleting
 * and rating comments go out through AStoreUI.GenerateEvent with an event name and string
 * parameters; a true Result is followed by a refresh of the comment provider. The panel slides
 * open and closed by animating its own top margin, and the Unloaded handler detaches the pager
 * handlers.
 */
namespace AStoreUI.Controls {
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    using System.Xml;
    using System.Net.Cache;

    using global::AStoreUI.Common;

    using CalleVex.UI;
    using CalleVex.UI.Common;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;

    using CalleVex.Common.Resources;

    using global::AStoreUI.Converters;
    using WelvoVia.Controls;
    using CalleVex.Common.Util;

    #endregion // Using Directives

    /// <summary>
    /// Detail Tab Control
    /// </summary>
    public partial class DetailTab {
        #region Properties

        #region EventYn

        /// <summary>
        /// Detail Tab Control Using YN DependencyProperty
        /// </summary>
        public static readonly DependencyProperty EventYnProperty = DependencyProperty.Register(
                "EventYn", typeof(bool), typeof(DetailTab), new PropertyMetadata(EventYnPropertyChanged)
        );

        /// <summary>
        /// Detail Tab Control Using YN property
        /// </summary>
        public bool EventYn {
            get {
                // Unboxes the stored value; when nothing has been set, the registered default for
                // bool is false.
                return ((bool)this.GetValue(EventYnProperty));
            }
            set {
                // Goes through the dependency property system, so a real change runs
                // EventYnPropertyChanged, which shows or collapses the event tab.
                this.SetValue(EventYnProperty, value);
            }
        }
        #endregion // EventYn

        #region DescriptionUri

        /// <summary>
        /// Detail Sheet DependencyProperty
        /// </summary>
        public static readonly DependencyProperty DescriptionUriProperty = DependencyProperty.Register(
                "DescriptionUri", typeof(Uri), typeof(DetailTab), new PropertyMetadata(DescriptionUriPropertyChanged)
        );

        /// <summary>
        /// Detail Sheet property
        /// </summary>
        public Uri DescriptionUri {
            get {
                return ((Uri)this.GetValue(DescriptionUriProperty));
            }
            set {
                // A changed value runs DescriptionUriPropertyChanged, which repoints the
                // ui_pvdDescription provider at the new address.
                this.SetValue(DescriptionUriProperty, value);
            }
        }
        #endregion // DescriptionUri

        #region ScreenShotUri

        /// <summary>
        /// ScreenShot DependencyProperty
        /// </summary>
        public static readonly DependencyProperty ScreenShotUriProperty = DependencyProperty.Register(
                "ScreenShotUri", typeof(Uri), typeof(DetailTab), new PropertyMetadata(ScreenShotUriPropertyChanged)
        );

        /// <summary>
        /// ScreenShot property
        /// </summary>
        public Uri ScreenShotUri {
            get {
                return ((Uri)this.GetValue(ScreenShotUriProperty));
            }
            set {
                // A changed value runs ScreenShotUriPropertyChanged, which repoints the
                // ui_pvdScreenShot provider that feeds the thumbnail list.
                this.SetValue(ScreenShotUriProperty, value);
            }
        }
        #endregion // ScreenShotUri

        #region CommentsUri

        /// <summary>
        /// Comments DependencyProperty
        /// </summary>
        public static readonly DependencyProperty CommentsUriProperty = DependencyProperty.Register(
                "CommentsUri", typeof(Uri), typeof(DetailTab), new PropertyMetadata(CommentsUriPropertyChanged)
        );

        /// <summary>
        /// Comments property
        /// </summary>
        public Uri CommentsUri {
            get {
                return ((Uri)this.GetValue(CommentsUriProperty));
            }
            set {
                // A changed value runs CommentsUriPropertyChanged, which both reloads
                // ui_pvdCommentList and rebinds the pager to it.
                this.SetValue(CommentsUriProperty, value);
            }
        }
        #endregion // CommentsUri

        #region EventUri

        /// <summary>
        /// Event DependencyProperty
        /// </summary>
        public static readonly DependencyProperty EventUriProperty = DependencyProperty.Register(
                "EventUri", typeof(Uri), typeof(DetailTab), new PropertyMetadata(EventUriPropertyChanged)
        );

        /// <summary>
        /// Event property
        /// </summary>
        public Uri EventUri {
            get {
                return ((Uri)this.GetValue(EventUriProperty));
            }
            set {
                // A changed value runs EventUriPropertyChanged, which repoints the ui_pvdEvent
                // provider.
                this.SetValue(EventUriProperty, value);
            }
        }
        #endregion // EventUri

        #region IsLimitedEvent
        /// <summary>
        /// LimitedEventType DependencyProperty
        /// </summary>
        public static readonly DependencyProperty IsLimitedEventProperty = DependencyProperty.Register(
                "IsLimitedEvent", typeof(bool), typeof(DetailTab), new PropertyMetadata()
        );

        /// <summary>
        /// 제한적자원여부(true=있음, false=없음)
        /// </summary>
        public bool IsLimitedEvent {
            get {
                // Registered with an empty PropertyMetadata, so no callback in this class runs
                // when the value changes, and the default stays false.
                return ((bool)this.GetValue(IsLimitedEventProperty));
            }
            set {
                this.SetValue(IsLimitedEventProperty, value);
            }
        }
        #endregion // IsLimitedEvent

        #endregion // Properties

        #region Event Callbacks

        /// <summary>
        /// Invoked when a EventYn DependencyProperty is changed
        /// </summary>
        /// <param name="d">Dependency Object</param>
        /// <param name="e">Property Changed event data</param>
        private static void EventYnPropertyChanged(
                DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Verify parameters
            if (e.OldValue == e.NewValue) return;

            ((DetailTab)d).ui_tpnEvent.Visibility = ((bool)e.NewValue) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Invoked when a DescriptionUri DependencyProperty is changed
        /// </summary>
        /// <param name="d">Dependency Object</param>
        /// <param name="e">Property Changed event data</param>
        private static void DescriptionUriPropertyChanged(
                DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Verify parameters
            if (e.OldValue == e.NewValue) return;

            ((XmlDataProvider)((DetailTab)d).FindResource("ui_pvdDescription")).Source
                = e.NewValue as Uri;
        }

        /// <summary>
        /// Invoked when a ScreenShotUri DependencyProperty is changed
        /// </summary>
        /// <param name="d">Dependency Object</param>
        /// <param name="e">Property Changed event data</param>
        private static void ScreenShotUriPropertyChanged(
                DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Verify parameters
            if (e.OldValue == e.NewValue) return;

            ((XmlDataProvider)((DetailTab)d).FindResource("ui_pvdScreenShot")).Source
                = e.NewValue as Uri;
        }

        /// <summary>
        /// Invoked when a CommentsUri DependencyProperty is changed
        /// </summary>
        /// <param name="d">Dependency Object</param>
        /// <param name="e">Property Changed event data</param>
        private static void CommentsUriPropertyChanged(
                DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Verify parameters
            if (e.OldValue == e.NewValue) return;

            ((XmlDataProvider)((DetailTab)d).FindResource("ui_pvdCommentList")).Source
                = e.NewValue as Uri;

            // After the comment provider gets its new source, the pager is searched for again
            // under ui_grdPaging rather than taken from the cached field, so this also works when
            // the template has not yet been applied; if no ListPaging is found, only the source
            // change takes effect.
            ListPaging paging
                = VisualTreeSearch.GetDescendantByType(((DetailTab)d).ui_grdPaging, typeof(ListPaging)) as ListPaging;
            if (paging != null) {
                XmlDataProvider commentList = ((DetailTab)d).FindResource("ui_pvdCommentList") as XmlDataProvider;
                // Binds the pager to the same provider instance, using "comments" as the data
                // path, so its page buttons follow the newly loaded list.
                paging.SetValue(ListPaging.PagingSourceProperty, commentList);
                paging.SetValue(ListPaging.DataXPathProperty, "comments");
                paging.Focus();
            }
        }

        /// <summary>
        /// Invoked when a EventUri DependencyProperty is changed
        /// </summary>
        /// <param name="d">Dependency Object</param>
        /// <param name="e">Property Changed event data</param>
        private static void EventUriPropertyChanged(
                DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Verify parameters
            if (e.OldValue == e.NewValue) return;

            ((XmlDataProvider)((DetailTab)d).FindResource("ui_pvdEvent")).Source
                = e.NewValue as Uri;
        }
        #endregion // Event Callbacks

        #region Member Variables

        /// <summary>
        /// Top margin of the panel when it is closed; the open offsets below are negative, so
        /// opening pulls the panel up by 150 units.
        /// </summary>
        double closeLength = 0;
        /// <summary>
        /// Open offset used for tabs other than the comments and event tabs;
        /// TabControl_SelectionChanged also uses it for indexes 0 and 1.
        /// </summary>
        double openLength = -150;
        /// <summary>
        /// Open offset for the comments and event tabs (indexes 2 and 3 in
        /// TabControl_SelectionChanged); it now equals openLength, so switching between these
        /// groups animates to the same margin.
        /// </summary>
        double commentsOpenLength = -150;
        /// <summary>
        /// Duration in milliseconds of every margin animation in this class.
        /// </summary>
        double timeLength = 400;
        /// <summary>
        /// Last handled tab index; it lets TabControl_SelectionChanged ignore a repeated index and
        /// notice when the user leaves tab 2 or 3.
        /// </summary>
        int prevSelectedTabIndex = 0;

        /// <summary>
        /// Becomes true once AddClickHandler has finished both button groups. From then on, each
        /// pass removes the handler before adding it, so a button that survives a data change keeps
        /// exactly one subscription, and PagingSizeChanged stops re-wiring.
        /// </summary>
        private bool isAddClickHandler =false;

        /// <summary>
        /// Cached in OnApplyTemplate; GetListPagingButton and GetLinkButton read its template
        /// through this field.
        /// </summary>
        ListPaging paging = null;

        /// <summary>
        /// Both lists are rebuilt from scratch by each call of their getter and returned to the
        /// caller.
        /// </summary>
        List<PagingButton> pagingButtons = null;
        List<PagingButton> linkButtons = null;
        #endregion // Member Variables



        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public DetailTab() {
            // Builds the XAML-declared tree, so the ui_ named elements and the resources used by
            // the callbacks exist from here on.
            this.InitializeComponent();
            // Lets the control release the pager and button handlers it attached when it leaves
            // the tree.
            this.Unloaded += new RoutedEventHandler(DetailTab_Unloaded);
        }
        #endregion

        #region Event Listener
        /// <summary>
        /// Attach event listener to Control Events
        /// </summary>
        private void DetailTab_Unloaded(object sender, RoutedEventArgs e) {
            // The pager is only set once OnApplyTemplate has found one, so the size handler is
            // removed only in that case.
            if (paging != null) {
                paging.SizeChanged -= new SizeChangedEventHandler(PagingSizeChanged);
            }
            // Detaches PageButtonClick from the page-number buttons and prev/next links that exist
            // at unload time.
            RemoveClickHandler();
        }
        #endregion

        #region Override Methods 

        /// <summary>
        /// Users can build or re mark the logical structure of the button is rewritten using
        /// when the button are logically structured to light up contrast OnTemplate
        /// </summary>
        public override void OnApplyTemplate() {
            // Must call one to enable the logic to be re-configured
            base.OnApplyTemplate();

            // When the screenshot tab gets focus, ScreenShot_GotFocus selects the first thumbnail.
            ui_tabScreenShot.GotFocus += new RoutedEventHandler(ScreenShot_GotFocus);
            // Needed because the change callback never fires for the default: if EventYn was never
            // set, it stays false with no callback, and this line collapses the event tab.
            ui_tpnEvent.Visibility = EventYn ? Visibility.Visible : Visibility.Collapsed;

            ((XmlDataProvider)this.FindResource("ui_pvdCommentList")).DataChanged += new EventHandler(DetailTab_DataChanged);

            //Paging size change
            paging = VisualTreeSearch.GetDescendantByType(ui_grdPaging, typeof(ListPaging)) as ListPaging;

            // The page buttons may not be realized when the template is applied, so wiring waits
            // for the pager's first size change, when its layout has run.
            if (paging != null) {
                paging.SizeChanged += new SizeChangedEventHandler(PagingSizeChanged);
            }
        }

        //Comment Data Control
        private void DetailTab_DataChanged(object sender, EventArgs e) {
            // New comment data can regenerate the page buttons, so the handlers are attached
            // again; after the first pass AddClickHandler removes each handler before adding it.
            AddClickHandler();
        }

        /// <summary>
        /// Size change event handler
        /// </summary>
        private void PagingSizeChanged(object sender, SizeChangedEventArgs e) {
            // Once the handlers are in place, only DataChanged re-wires them; later resizes do
            // nothing.
            if (isAddClickHandler) return;

            AddClickHandler();

        }

        /// <summary>
        /// Collects the page-number buttons first and then the four prev/next links, giving each
        /// one PageButtonClick. Removing a handler with a fresh delegate works because delegates
        /// compare by target and method.
        /// </summary>
        private void AddClickHandler() {
            IEnumerable<PagingButton> buttonList = GetListPagingButton();

            //Paging button
            if (buttonList == null) return;
            foreach (PagingButton button in buttonList) {
                if (isAddClickHandler) {
                    button.Click -= new RoutedEventHandler(PageButtonClick);
                }
                button.Click += new RoutedEventHandler(PageButtonClick);
            }

            // The links are handled only after the number buttons were found, using the same
            // detach-then-attach rule.
            IEnumerable<PagingButton> linkList = GetLinkButton();
            //Paging Link button
            if (linkList == null) return;
            foreach (PagingButton link in linkList) {
                if (isAddClickHandler) {
                    link.Click -= new RoutedEventHandler(PageButtonClick);
                }
                link.Click += new RoutedEventHandler(PageButtonClick);
            }

            // Set only after both groups were processed, so an early return above leaves the flag
            // false.
            isAddClickHandler = true;
        }

        /// <summary>
        /// Mirrors AddClickHandler without the flag check: it removes PageButtonClick from every
        /// button the two getters return. Removing a handler that was never added has no effect.
        /// </summary>
        private void RemoveClickHandler() {
            IEnumerable<PagingButton> buttonList = GetListPagingButton();

            //Paging button

            if (buttonList == null) return;

            foreach (PagingButton button in buttonList) {
                button.Click -= new RoutedEventHandler(PageButtonClick);
            }

            IEnumerable<PagingButton> linkList = GetLinkButton();
            //Paging Link button
            if (linkList == null) return;
            foreach (PagingButton link in linkList) {
                link.Click -= new RoutedEventHandler(PageButtonClick);
            }
        }

        //Paging button
        private IEnumerable<PagingButton> GetListPagingButton() {
            // Finds the ListBox named ui_lstPagingButtons in the pager's template, then, for each
            // item, takes its ListBoxItem container and the PagingButton inside it.
            pagingButtons = new List<PagingButton>();
            ListBox listbox = paging.Template.FindName("ui_lstPagingButtons", paging) as ListBox;

            // A missing list box is reported as null rather than an empty list, and both callers
            // stop on it.
            if (listbox == null) return null;
            foreach (object obj in listbox.Items) {
                //Bring all the values
                ListBoxItem item = listbox.ItemContainerGenerator.ContainerFromItem(obj) as ListBoxItem;
                // One entry is added per list item, in item order.
                PagingButton button = VisualTreeSearch.GetDescendantByType(item, typeof(PagingButton)) as PagingButton;
                pagingButtons.Add(button);
            }
            return pagingButtons;
        }

        //Paging Link button
        private IEnumerable<PagingButton> GetLinkButton() {
            // Looks up the four named link buttons (image and text variants of previous and next)
            // in the pager's template. The list always has four entries; any name missing from the
            // template adds a null.
            linkButtons = new List<PagingButton>();
            PagingButton prePageImageLinkButton = paging.Template.FindName("prePageImageLinkButton", paging) as PagingButton;
            linkButtons.Add(prePageImageLinkButton);
            //pre text btn
            PagingButton prePageTextLinkButton = paging.Template.FindName("prePageTextLinkButton", paging) as PagingButton;
            linkButtons.Add(prePageTextLinkButton);

            PagingButton nextPageTextLinkButton = paging.Template.FindName("nextPageTextLinkButton", paging) as PagingButton;
            linkButtons.Add(nextPageTextLinkButton);

            PagingButton nextPageImageLinkButton = paging.Template.FindName("nextPageImageLinkButton", paging) as PagingButton;
            linkButtons.Add(nextPageImageLinkButton);

            return linkButtons;
        }

        /// <summary>
        /// Paging  button click event
        /// </summary>
        private void PageButtonClick(object sender, RoutedEventArgs e) {
            //null or string.Emplty 
            if (String.IsNullOrEmpty(((PagingButton)sender).PageLink)) {
                //  do nothing
            }
            else {
                ((XmlDataProvider)this.FindResource("ui_pvdCommentList")).Source = new Uri(((PagingButton)sender).PageLink);
                ((XmlDataProvider)this.FindResource("ui_pvdCommentList")).Refresh();
            }
        }

        /// <summary>
        /// Detailpage change when you click thumbnail
        /// </summary>
        private void ScreenShot_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Turns the string stored in a thumbnail's Tag into an ImageSource for the large
            // screenshot.
            System.Windows.Media.ImageSourceConverter converter = new System.Windows.Media.ImageSourceConverter();

            //Bring up the clicked item from the list
            Image image = null;
            // The large image changes only when the sender is a ListBox whose selected item is an
            // Image with a string Tag; in every other case the current image stays.
            if ((sender as ListBox) != null) image = (sender as ListBox).SelectedItem as Image;
            if (image != null) {
                if (image.Tag is string) {
                    ui_imgDetailScreenShot.Source = (ImageSource)converter.ConvertFromString((string)image.Tag);
                }
            }
        }

        #endregion

        #region UI Event Handler
        /// <summary>
        /// Open NClose event handler
        /// </summary>
        private void OpenNClose_Checked(object sender, RoutedEventArgs e) {

            //Comment tab selected a backward adjust
            if (ui_tpnComments.IsSelected || ui_tpnEvent.IsSelected) {
                // The comments and event tabs use commentsOpenLength, and every other tab uses
                // openLength.
                AnimationManager.SetThicknessAnimation(new Thickness(0, commentsOpenLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
            }
            else {
                AnimationManager.SetThicknessAnimation(new Thickness(0, openLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
            }
            // Runs the thickness animation set just above on this control's own Margin, for
            // timeLength milliseconds.
            AnimationManager.DoAnimation(0, this, FrameworkElement.MarginProperty);

            //Click close_when detail page makes a button does not appear when disable you click
            Button btnDisable = ((Grid)(this.Parent)).FindName("ui_btnDisable") as Button;
            // The parent must be a Grid, or the cast above throws; if that Grid has no
            // ui_btnDisable, the slide still runs and the method stops here.
            if (btnDisable == null) return;
            // ui_btnDisable is shown while the panel is open and collapsed again in
            // OpenNClose_UnChecked.
            btnDisable.Visibility = Visibility.Visible;

        }
        /// <summary>
        /// Open NClose event handler
        /// </summary>
        private void OpenNClose_UnChecked(object sender, RoutedEventArgs e) {
            // Closing always returns to closeLength, whichever tab is selected.
            AnimationManager.SetThicknessAnimation(new Thickness(0, closeLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
            AnimationManager.DoAnimation(0, this, FrameworkElement.MarginProperty);
            Button btnDisable = ((Grid)(this.Parent)).FindName("ui_btnDisable") as Button;
            if (btnDisable == null) return;
            btnDisable.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Reply Addition Button Click Event Handler
        /// </summary>
        private void AddComment_Click(object sender, RoutedEventArgs e) {
            // Read before the LoginCheck event is raised, so the code below can tell whether the
            // user was already signed in before the check.
            bool IsCustomer = FrameManager.IsSignedIn;

            AStoreEventArgs args = new AStoreEventArgs();
            args.EventName = "LoginCheck";
            // Passed as-is to the LoginCheck handler; MyRate_Click raises the same event without
            // it.
            args.Param1 = "NoRefresh";
            AStoreUI.GenerateEvent(sender, args);
            // A false Result leaves the comment area unchanged. If the user was not signed in
            // before the check, the comment list is refreshed before the write box opens.
            if (args.Result) {
                if (!IsCustomer) {
                    XmlDataProvider commentList = ((XmlDataProvider)this.FindResource("ui_pvdCommentList"));

                    commentList.Refresh();
                }
                // Only one editor is open at a time: any comment in edit mode is closed, and the
                // write box starts empty.
                CloseModifyArea();
                ui_tbxWriteComment.Text = string.Empty;
                ui_bdrAddComment.Visibility = Visibility.Visible;
                ui_btnAddComment.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Event handler for  "Cancel" button click 
        /// hid the comment view area.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e) {
            // Hides the write box and the length error together; the typed text stays in the box,
            // and AddComment_Click clears it the next time the box opens.
            ui_bdrAddComment.Visibility = Visibility.Collapsed;
            ui_tbkCommentError.Visibility = Visibility.Collapsed;
            ui_btnAddComment.Visibility = Visibility.Visible;
        }

        private void Submit_Click(object sender, RoutedEventArgs e) {
            // Nothing happens unless the user confirms with OK.
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Question, Res.ASW_InsertComment, Res.ASW_Confirm, MessageBoxOption.OKCancel);
            if (result == MessageBoxResult.OK) {
                Button btnSubmit = sender as Button;
                AStoreEventArgs args = new AStoreEventArgs();
                args.EventName = "SetComment";
                // The button's Tag supplies Param1 for SetComment; a missing or non-string Tag
                // ends the method before any event is raised.
                if (String.IsNullOrEmpty(btnSubmit.Tag as string)) {
                    return;
                }
                args.Param1 = btnSubmit.Tag.ToString();
                args.Param2 = this.ui_tbxWriteComment.Text;
                // Empty text also ends the method without raising SetComment; the write box stays
                // open.
                if (string.IsNullOrEmpty(this.ui_tbxWriteComment.Text)) {
                    return;
                }

                AStoreUI.GenerateEvent(sender, args);
                // On success the box closes, the list reloads so the new comment appears, and the
                // add button returns. On failure the box stays open with its text.
                if (args.Result) {
                    ui_bdrAddComment.Visibility = Visibility.Collapsed;
                    ui_tbkCommentError.Visibility = Visibility.Collapsed;

                    XmlDataProvider commentList = ((XmlDataProvider)this.FindResource("ui_pvdCommentList"));

                    commentList.Refresh();
                    ui_btnAddComment.Visibility = Visibility.Visible;
                }
            }
        }

        private void ModifyCancel_Click(object sender, RoutedEventArgs e) {
            // Climbs from the clicked button to its CommentItem and restores that item's read-only
            // view. Each template part it cannot find is skipped.
            CommentItem comment = VisualTreeSearch.FindByParentType(sender as Button, typeof(CommentItem)) as CommentItem;
            if (comment != null) {
                FrameworkElement showComment = comment.Template.FindName("ui_spnComment", comment) as FrameworkElement;
                Grid modifyComment = comment.Template.FindName("ui_grdModifyComment", comment) as Grid;
                Button modifyButton = comment.Template.FindName("ui_btnModify", comment) as Button;
                if (showComment != null) {
                    showComment.Visibility = Visibility.Visible;
                }
                if (modifyComment != null) {
                    modifyComment.Visibility = Visibility.Collapsed;
                }
                if (modifyButton != null) {
                    modifyButton.IsEnabled = true;
                }
            }
            // The single error text block is shared by the write box and every comment editor, so
            // it is hidden in all cases.
            ui_tbkCommentError.Visibility = Visibility.Collapsed;
        }

        private void ModifySubmit_Click(object sender, RoutedEventArgs e) {
            // Runs only after the user confirms with OK.
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Question, Res.ASW_ModifyComment, Res.ASW_Confirm, MessageBoxOption.OKCancel);
            if (result == MessageBoxResult.OK) {
                string strCommentKey = string.Empty;
                string strCommentId = string.Empty;
                string strModityText = string.Empty;
                Button btnModifySubmit = sender as Button;
                CommentItem comment = VisualTreeSearch.FindByParentType(sender as Button, typeof(CommentItem)) as CommentItem;
                // Back in display mode before the event is raised, so the editor is closed whether
                // or not ModifyComment succeeds.
                if (comment != null) {
                    FrameworkElement showComment = comment.Template.FindName("ui_spnComment", comment) as FrameworkElement;
                    FrameworkElement modifyComment = comment.Template.FindName("ui_grdModifyComment", comment) as FrameworkElement;
                    TextBox tbxModifyText = comment.Template.FindName("ui_tbxModifyComment", comment) as TextBox;
                    TextBlock tbkCommentId = comment.Template.FindName("ui_tbkHiddenComentId", comment) as TextBlock;
                    if (showComment != null) {
                        showComment.Visibility = Visibility.Visible;
                    }
                    if (modifyComment != null) {
                        modifyComment.Visibility = Visibility.Collapsed;
                    }
                    if (btnModifySubmit != null) {
                        btnModifySubmit.IsEnabled = true;
                    }
                    ui_tbkCommentError.Visibility = Visibility.Collapsed;

                    if (btnModifySubmit != null) {
                        // The submit button's Tag is the comment key; the hidden
                        // ui_tbkHiddenComentId text and the edited text become Param2 and Param3.
                        strCommentKey = btnModifySubmit.Tag.ToString();
                    }
                    if (tbkCommentId != null) {
                        strCommentId = tbkCommentId.Text;
                    }
                    if (tbxModifyText != null) {
                        strModityText = tbxModifyText.Text;
                    }
                }
                // Without a key, no ModifyComment event is raised; the editor has already been
                // closed above.
                if (string.IsNullOrEmpty(strCommentKey)) {
                    return;
                }

                AStoreEventArgs args = new AStoreEventArgs();
                args.EventName = "ModifyComment";
                args.Param1 = strCommentKey;
                args.Param2 = strCommentId;
                args.Param3 = strModityText;
                AStoreUI.GenerateEvent(sender, args);
                // A true Result reloads the comment list so the edited text shows; the write box
                // is collapsed as well.
                if (args.Result) {
                    ui_bdrAddComment.Visibility = Visibility.Collapsed;
                    ui_tbkCommentError.Visibility = Visibility.Collapsed;

                    XmlDataProvider commentList = ((XmlDataProvider)this.FindResource("ui_pvdCommentList"));

                    commentList.Refresh();
                }
            }
        }

        /// <summary>
        /// Text change event handler for the View area
        /// </summary>
        private void WriteComment_TextChanged(object sender, TextChangedEventArgs e) {
            // Shows the live character count. The error appears at 300 characters or more: 299
            // hides it and 300 shows it.
            this.ui_tbkLength.Text = ((TextBox)sender).Text.Length.ToString();
            if (((TextBox)sender).Text.Length < 300) {
                this.ui_tbkCommentError.Visibility = Visibility.Collapsed;
            }
            else {
                this.ui_tbkCommentError.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Text change event handler for the View area
        /// </summary>
        private void ModifyComment_TextChanged(object sender, TextChangedEventArgs e) {
            // Finds the CommentItem that owns the edited text box and updates the counter inside
            // that item's template.
            CommentItem comment = VisualTreeSearch.FindByParentType(sender as TextBox, typeof(CommentItem)) as CommentItem;
            if (comment != null) {
                TextBlock length = comment.Template.FindName("ui_tbkModifyLength", comment) as TextBlock;
                if (length != null) {
                    length.Text = ((TextBox)sender).Text.Length.ToString();
                }
            }
            // Uses the same 300-character rule as WriteComment_TextChanged and the same shared
            // error text block.
            if (((TextBox)sender).Text.Length < 300) {
                this.ui_tbkCommentError.Visibility = Visibility.Collapsed;
            }
            else {
                this.ui_tbkCommentError.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// When you click the tab  Scroll bar standby route adjust
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // A repeated index, such as the initial 0, changes nothing and does not update
            // prevSelectedTabIndex.
            if (prevSelectedTabIndex == ((TabControl)sender).SelectedIndex) return;

            // Moving to index 2 or 3 slides the panel to commentsOpenLength and marks it open.
            // Example: going from 0 to 2 takes this branch.
            if (((TabControl)sender).SelectedIndex == 2 || ((TabControl)sender).SelectedIndex == 3) {
                AnimationManager.SetThicknessAnimation(new Thickness(0, commentsOpenLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
                AnimationManager.DoAnimation(0, this, FrameworkElement.MarginProperty);
                ui_btnOpenNClose.IsChecked = true;
            }
            else if (prevSelectedTabIndex == 2 || prevSelectedTabIndex == 3) {
                if (((TabControl)sender).SelectedIndex != 2 || ((TabControl)sender).SelectedIndex != 3) {
                    // Reached when leaving index 2 or 3 for another tab; the panel goes to
                    // openLength and stays open. Example: going from 3 to 0.
                    AnimationManager.SetThicknessAnimation(new Thickness(0, openLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
                    AnimationManager.DoAnimation(0, this, FrameworkElement.MarginProperty);
                    ui_btnOpenNClose.IsChecked = true;
                }
            }

            // Moving to index 1 while the panel is closed opens it. Example: the panel is closed
            // on tab 0 and the user picks tab 1; the first two branches do not apply, and this one
            // does.
            if (((TabControl)sender).SelectedIndex == 1
                && ui_btnOpenNClose.IsChecked == false) {
                AnimationManager.SetThicknessAnimation(new Thickness(0, openLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
                AnimationManager.DoAnimation(0, this, FrameworkElement.MarginProperty);
                ui_btnOpenNClose.IsChecked = true;
            }

            // Stored after all the branches, so the next call compares against the tab that is now
            // shown.
            prevSelectedTabIndex = ((TabControl)sender).SelectedIndex;

        }

        /// <summary>
        /// Rate button event handler
        /// </summary>
        private void MyRate_Click(object sender, RoutedEventArgs e) {
            // Clears any earlier message, then raises LoginCheck with no parameters; nothing more
            // happens unless Result is true.
            ui_tbkErrorMessage.Visibility = Visibility.Collapsed;

            AStoreEventArgs args = new AStoreEventArgs();
            args.EventName = "LoginCheck";
            AStoreUI.GenerateEvent(sender, args);
            if (args.Result) {
                XmlDocument doc = ((XmlDataProvider)this.FindResource("ui_pvdCommentList")).Document;
                // Rating state comes from the comment list's XML, so the method stops quietly
                // until that document has loaded.
                if (doc == null) return;
                XmlNode root = doc.DocumentElement;
                if (root == null) return;

                // Message text comes from StringResources.StringDataProvider through an XPath
                // binding; Text is cleared before SetBinding replaces it.
                Binding binding = new Binding();
                binding.Mode = BindingMode.Default;
                binding.Source = StringResources.StringDataProvider;

                // The rateFlag element under the document root holds the string "false" when the
                // user may still rate; any other text is treated as already rated.
                string rateFlag = root.SelectSingleNode("rateFlag").InnerText;
                // The string "true" in ui_btnMyRate.Uid lets the user rate. Then a rateFlag of
                // "false" opens the rating panel and hides the clicked button; otherwise the
                // already-rated message is shown.
                if (ui_btnMyRate.Uid == "true") {
                    if (rateFlag == "false") {
                        this.ui_spnYourRating.Visibility = Visibility.Visible;
                        ((Button)sender).Visibility = Visibility.Collapsed;
                    }
                    else {
                        //Already rated: show the error message
                        binding.XPath = "stringRes/ratingalreadyRateErrMessageStr";
                        binding.Converter = new XmlElementConverter();
                        this.ui_tbkErrorMessageContent.Text = "";
                        ui_tbkErrorMessageContent.SetBinding(TextBlock.TextProperty, binding);

                        ui_tbkErrorMessage.Visibility = Visibility.Visible;
                    }
                }
                else {
                    //Only buyers can rate
                    binding.XPath = "stringRes/ratingRatedByTheBuyerErrMessageStr";
                    // Any Uid other than "true" shows the message that only buyers can rate.
                    binding.Converter = new XmlElementConverter();
                    this.ui_tbkErrorMessageContent.Text = "";
                    ui_tbkErrorMessageContent.SetBinding(TextBlock.TextProperty, binding);

                    ui_tbkErrorMessage.Visibility = Visibility.Visible;

                }
            }
        }

        /// <summary>
        /// Rate Button Click Event Handler
        /// </summary>
        private void Rate_Click(object sender, RoutedEventArgs e) {
            // Reads rateFlag again at submit time. While it is "false", the score is taken from
            // the RatingControl and sent as SetMyRate, with ui_btnRate.Uid as Param1.
            XmlDocument doc = ((XmlDataProvider)this.FindResource("ui_pvdCommentList")).Document;
            XmlNode root = doc.DocumentElement;
            if (root != null) {
                string rateFlag = root.SelectSingleNode("rateFlag").InnerText;

                ui_tbkErrorMessage.Visibility = Visibility.Collapsed;

                Binding binding = new Binding();
                binding.Mode = BindingMode.Default;
                binding.Source = StringResources.StringDataProvider;

                if (rateFlag == "false") {
                    RatingControl ctrlRating = VisualTreeSearch.GetDescendantByType(this.ui_spnYourRating, typeof(RatingControl)) as RatingControl;
                    // The score is sent as its decimal string, so a rating of 4 becomes Param2
                    // "4".
                    int scoreRating = ctrlRating.Rating;
                    
                    AStoreEventArgs args = new AStoreEventArgs();
                    args.EventName = "SetMyRate";
                    args.Param1 = ui_btnRate.Uid;
                    args.Param2 = scoreRating.ToString();
                    AStoreUI.GenerateEvent(sender, args);
                    // On success the comment list is refreshed, and the detail info provider is
                    // pointed at the address held by the detailInfo UriProvider resource. Either
                    // way a recorded or error message is bound for display.
                    if (args.Result) {
                        ((XmlDataProvider)FindResource("ui_pvdCommentList")).Refresh();
                        ((XmlDataProvider)FindResource("ui_pvdDetailInfo")).Source = ((UriProvider)FindResource("detailInfo")).Uri;
                        binding.XPath = "stringRes/ratingRecordedStr";
                        binding.Converter = new XmlElementConverter();
                    }
                    else {
                        binding.XPath = "stringRes/ratingErrorStr";
                        binding.Converter = new XmlElementConverter();
                    }

                    this.ui_tbkErrorMessageContent.Text = "";
                    ui_tbkErrorMessageContent.SetBinding(TextBlock.TextProperty, binding);

                    // Whatever the result, this ends with the message visible, the rating panel
                    // collapsed and ui_btnMyRate visible.
                    ui_tbkErrorMessage.Visibility = Visibility.Visible;
                    ui_btnMyRate.Visibility = Visibility.Hidden;
                    this.ui_spnYourRating.Visibility = Visibility.Collapsed;
                    ui_btnMyRate.Visibility = Visibility.Visible;
                }
                else {
                    // If rateFlag is no longer "false", no event is raised and the already-rated
                    // message is shown.
                    binding.XPath = "stringRes/ratingalreadyRateErrMessageStr";
                    binding.Converter = new XmlElementConverter();
                    this.ui_tbkErrorMessageContent.Text = "";
                    ui_tbkErrorMessageContent.SetBinding(TextBlock.TextProperty, binding);

                    ui_tbkErrorMessage.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// RateCancel Button Click Event Handler
        /// </summary>
        private void RateCancel_Click(object sender, RoutedEventArgs e) {
            RatingControl ctrlRating = VisualTreeSearch.GetDescendantByType(this.ui_spnYourRating, typeof(RatingControl)) as RatingControl;
            // Resets the score to 0, so the next opening of the rating panel starts empty.
            ctrlRating.Rating = 0;
            this.ui_spnYourRating.Visibility = Visibility.Collapsed;
            ui_btnMyRate.Visibility = Visibility.Visible;
        }



        private void ScreenShot_GotFocus(object sender, RoutedEventArgs e) {
            // Selects the first thumbnail each time the tab gets focus; if index 0 is already
            // selected, no selection change occurs.
            ui_lstScreenShot.SelectedIndex = 0;
        }








        /// <summary>
        /// Comment delete handler
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e) {
            //Delete Confirm 
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning,Res.ASW_DeleteCommentConfirm, Res.ASW_Confirm, MessageBoxOption.OKCancel);
            // Runs only after the user confirms; the button's Tag is turned to a string and sent
            // as Param1 of DeleteComment.
            if (result == MessageBoxResult.OK) {
                try {
                    //OSI Serial Key
                    object id = ((Button)sender).Tag;
                    //Delete Event Name : Deletecomment
                    AStoreEventArgs args = new AStoreEventArgs();
                    args.EventName = "DeleteComment";
                    //Parameter OSI
                    args.Param1 = id.ToString();
                    AStoreUI.GenerateEvent(sender, args);
                    // On success the write box is closed and the list reloads without the deleted
                    // comment.
                    if (args.Result) {
                        //reply  When you delete your game Reload the
                        ui_bdrAddComment.Visibility = Visibility.Collapsed;
                        ui_tbkCommentError.Visibility = Visibility.Collapsed;

                        XmlDataProvider commentList = ((XmlDataProvider)this.FindResource("ui_pvdCommentList"));
                        commentList.Refresh();
                    }
                }
                catch (Exception) {
                }
            }
        }

        /// <summary>
        /// Modify History Close Event  
        /// </summary>
        private void Modify_Click(object sender, RoutedEventArgs e) {
            // Clears and closes the write box, and closes every other comment editor, so only the
            // clicked comment ends up in edit mode.
            ui_tbxWriteComment.Text = string.Empty;
            this.ui_bdrAddComment.Visibility = Visibility.Collapsed;
            ui_btnAddComment.Visibility = Visibility.Visible;
            CloseModifyArea();

            CommentItem comment = VisualTreeSearch.FindByParentType(sender as Button, typeof(CommentItem)) as CommentItem;
            // Inside the clicked comment, hides the display part, shows the editor and disables
            // its own modify button until ModifyCancel_Click or CloseModifyArea enables it again.
            if (comment != null) {
                Grid showComment = comment.Template.FindName("ui_spnComment", comment) as Grid;
                Grid modifyComment = comment.Template.FindName("ui_grdModifyComment", comment) as Grid;
                TextBox modifyText = comment.Template.FindName("ui_tbxModifyComment", comment) as TextBox;
                TextBlock textComment = comment.Template.FindName("ui_tbkComment", comment) as TextBlock;
                Button modifyButton = comment.Template.FindName("ui_btnModify", comment) as Button;
                if (showComment != null) {
                    showComment.Visibility = Visibility.Collapsed;
                }
                if (modifyComment != null) {
                    modifyComment.Visibility = Visibility.Visible;
                }
                if (modifyButton != null) {
                    modifyButton.IsEnabled = false;
                }
                // The editor is prefilled with the comment's current text only when both the
                // editor box and the display text are found.
                if (modifyText != null) {
                    if (textComment != null) {
                        modifyText.Text = textComment.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Comment not in a modified circumstances
        /// This method is closed to modify
        /// </summary>
        private void CloseModifyArea() {
            // An empty list is skipped. Otherwise every item in ItemsSource must be an XmlElement,
            // and each item's generated container is searched by name for the editor parts.
            if (this.ui_lstComments.Items.Count != 0) {
                foreach (XmlElement element in this.ui_lstComments.ItemsSource) {
                    ListBoxItem item = this.ui_lstComments.ItemContainerGenerator.ContainerFromItem(element) as ListBoxItem;
                    Grid modifyComment = VisualTreeSearch.GetDescendantByName(item, "ui_grdModifyComment") as Grid;
                    Grid showComment = VisualTreeSearch.GetDescendantByName(item, "ui_spnComment") as Grid;
                    Button modifyButton = VisualTreeSearch.GetDescendantByName(item, "ui_btnModify") as Button;
                    // Every part found is reset to display mode, with the modify button enabled;
                    // missing parts are skipped.
                    if (modifyComment != null) {
                        modifyComment.Visibility = Visibility.Collapsed;
                    }
                    if (showComment != null) {
                        showComment.Visibility = Visibility.Visible;
                    }
                    if (modifyButton != null) {
                        modifyButton.IsEnabled = true;
                    }
                }
            }
        }

        #endregion // UI Event Handler
        
       


    }
}
