/*
 * Runs an editable combo box as a type-ahead product search. Each edit in the template's text box
 * restarts a 300 ms timer. When the timer fires with non-blank text in a focused box, it builds a
 * completion URL from the current store address, the trimmed text and CurrentDeviceId, assigns it
 * to DataUri, and opens the popup. Setting DataUri reloads the XmlDataProvider that feeds the
 * suggestion list. Picking a suggestion copies its text into the box and points the embedded
 * SearchQueryView at the product's uri attribute. Enter runs the search button's Command. The
 * Command property drives IsEnabled through CanExecuteChanged, unhooked on Unloaded and rehooked
 * on Loaded.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Views.Controls
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// Search Box interaction logic
    /// </summary>
    public class SearchBox : ComboBox, ICommandSource
    {
        /// <summary>
        /// Delay interval between request
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer();

        /// <summary>
        /// SearchBox constructor for add resource style xaml
        /// </summary>
        public SearchBox()
        {
            // Replaces Resources with the plugin's search-box dictionary. DataUriPropertyChanged
            // later looks up "ui_pvdSearchList" through FindResource, so that dictionary (or an
            // ancestor's resources) must define the provider.
            Resources = (ResourceDictionary) Application.LoadComponent(new Uri("AStorePlugin;component/Themes/AStoreSearchBox.xaml", UriKind.Relative));
            InitTimer();
        }

        /// <summary>
        /// Static constructor for the default style key
        /// </summary>
        static SearchBox()
        {
            // Makes the default style lookup key on SearchBox instead of ComboBox. The template
            // that supplies PART_EditableTextBox, ui_lstSearchList, ui_btnSerch and the other
            // named parts therefore comes from a SearchBox style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof (SearchBox), new FrameworkPropertyMetadata(typeof (SearchBox)));
        }

        /// <summary>
        /// Deconstructor
        /// </summary>
        ~SearchBox()
        {
            DeinitTimer();
        }

        /// <summary>
        /// Each change runs DataUriPropertyChanged, which repoints the suggestion list's provider.
        /// The timer tick is the writer shown here.
        /// </summary>
        public static readonly DependencyProperty DataUriProperty =
            DependencyProperty.Register("DataUri", typeof (Uri), typeof (SearchBox),
                                        new PropertyMetadata(new PropertyChangedCallback(DataUriPropertyChanged)));

        /// <summary>
        /// Appended as the deviceId query value of the completion request. While it is null,
        /// string.Format writes nothing after "&amp;deviceId=".
        /// </summary>
        public static readonly DependencyProperty CurrentDeviceIdProperty =
            DependencyProperty.Register("CurrentDeviceId", typeof (string), typeof (SearchBox),
                                        new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof (object), typeof (SearchBox),
                                        new FrameworkPropertyMetadata(null));

        /// <summary>
        /// OnCommandChanged moves the CanExecuteChanged subscription from the old command to the
        /// new one and registers the Unloaded cleanup.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof (ICommand), typeof (SearchBox),
                                        new FrameworkPropertyMetadata((ICommand) null,
                                                                      new PropertyChangedCallback(OnCommandChanged)));

        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.Register("CommandTarget", typeof (IInputElement), typeof (SearchBox),
                                        new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Shared by every SearchBox instance. AddCommand overwrites it with its own handler on
        /// each call, and cs_Unloaded sets it to null.
        /// </summary>
        private static EventHandler canExecuteChangedHandler;

        /// <summary>
        /// Command
        /// </summary>
        [Category("Command Properties")]
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// CommandParameter
        /// </summary>
        [Category("Command Properties")]
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// CommandTarget
        /// </summary>
        [Category("Command Properties")]
        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Uri to be passed to the XmlDataProvider.
        /// </summary>
        public Uri DataUri
        {
            get { return (Uri) GetValue(DataUriProperty); }
            set { SetValue(DataUriProperty, value); }
        }

        /// <summary>
        /// CurrentDeviceId
        /// </summary>
        public string CurrentDeviceId
        {
            get { return (string) GetValue(CurrentDeviceIdProperty); }
            set { SetValue(CurrentDeviceIdProperty, value); }
        }

        /// <summary>
        /// Called when [apply template].
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Handlers are attached only to template parts that exist. A template without one of
            // these names leaves that interaction inactive instead of throwing.
            var tb = Template.FindName("PART_EditableTextBox", this) as TextBox;
            if (tb != null)
            {
                tb.TextChanged += InputBoxTextChanged;
                tb.PreviewKeyDown += InputBoxKeyDown;
            }

            // The suggestion list supports selection, Enter and double-click, and each of these
            // fills the text box from the chosen XML item.
            var lb = Template.FindName("ui_lstSearchList", this) as ListBox;
            if (lb != null)
            {
                lb.SelectionChanged += SearchListSelectionChanged;
                lb.PreviewKeyDown += SearchListPreviewKeyDown;
                lb.MouseDoubleClick += SearchListMouseDoubleClick;
            }

            var btnSerch = Template.FindName("ui_btnSerch", this) as Button;
            if (btnSerch != null)
            {
                btnSerch.Click += SearchButtonClick;
            }
        }

        #region Search timer for application performance

        /// <summary>
        /// Initialize Timer
        /// </summary>
        private void InitTimer()
        {
            // The 300 ms delay debounces typing. InputBoxTextChanged stops and restarts the timer,
            // so a tick comes only after 300 ms without an edit. For example, three keys 100 ms
            // apart give one request, 300 ms after the last key.
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            _timer.Tick += _timer_Tick;
            // Starting and then stopping at once leaves the timer idle with its interval and
            // handler set. Nothing ticks until the first text change starts it.
            _timer.IsEnabled = true;
            _timer.Start();
            _timer.Stop();
        }

        /// <summary>
        /// Deinitialize Timer
        /// </summary>
        private void DeinitTimer()
        {
            // Detaching Tick as well as stopping the timer drops the timer's reference back to
            // this control's handler.
            _timer.Tick -= _timer_Tick;
            _timer.Stop();
            _timer.IsEnabled = false;
        }

        /// <summary>
        /// Tick for timer
        /// </summary>
        /// <param name="sender">The Dispatcher Timer dispatcher</param>
        /// <param name="e">The Event Arguments</param>
        private void _timer_Tick(object sender, EventArgs e)
        {
            // Each tick stops the timer first, so one pause in typing produces at most one
            // request.
            var timer = sender as DispatcherTimer;

            if (timer != null)
            {
                timer.Stop();

                // Tag holds the text box that InputBoxTextChanged stored. Before any text change
                // it is null, and the tick goes to the else branch.
                var tb = timer.Tag as TextBox;

                //Popup for xml request
                var popup = Template.FindName("PART_Popup", this) as System.Windows.Controls.Primitives.Popup;

                // A request is made only for text that is non-blank after trimming. Blank text
                // goes to the else branch, which unchecks ui_btnClose, closes the popup and hides
                // the product preview. Non-blank text in a box that has lost focus does nothing.
                if (popup != null && tb != null && tb.Text.Trim().Length > 0)
                {
                    if (tb.IsFocused)
                    {
                        try
                        {
                            DataUri =
                                new Uri(string.Format("{0}{1}{2}{3}{4}{5}", "http://",
                                                      AStoreStatic.AStoreManagerRef.GetCurrentStoreAddress,
                                                      "/product/searchQueryCompletion.as?keyword=", tb.Text.Trim(),
                                                      "&deviceId=", CurrentDeviceId));
                        }
                        catch (Exception ex)
                        {
                            // Any exception while building the URI, including from the
                            // store-address lookup, is logged. The tick then ends with DataUri and
                            // the popup left as they were.
                            AStoreLogger.Error("[SearchBox] An exception has occurred while create URL for instant search request!", ex);
                            return;
                        }

                        // The popup opens only after DataUri is assigned, so it shows the list
                        // bound to the new request.
                        if (!popup.IsOpen)
                            popup.IsOpen = true;
                    }
                }
                else
                {
                    var btnClose = Template.FindName("ui_btnClose", this) as CheckBox;

                    if (btnClose != null)
                    {
                        btnClose.IsChecked = false;
                    }

                    popup.IsOpen = false;

                    HiddenSearchQueryView();
                }
            }
        }

        #endregion

        #region DependencyProperty and delegates

        /// <summary>
        /// Changes the XmlDataProvider's Source.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The eventargs</param>
        private static void DataUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Skips the reload when the same Uri object is assigned again.
            if (e.OldValue == e.NewValue)
            {
                return;
            }

            var tb = d as SearchBox;

            if (tb != null)
            {
                // The provider is found from this control's resources, loaded in the constructor,
                // or from an ancestor's.
                var provider = tb.FindResource("ui_pvdSearchList") as XmlDataProvider;

                if (provider != null)
                {
                    // Source is cleared and then set to the new URI, so the list drops the old
                    // source before loading the new address. A null new value leaves the provider
                    // without a source.
                    provider.Source = null;
                    provider.Source = e.NewValue as Uri;
                }
            }
        }

        /// <summary>
        /// Observes the Command and tracks its value.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The eventargs</param>
        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as SearchBox;
            if (control != null)
            {
                // Moves the handler off the previous command, if there was one, and onto the new
                // command, if it is not null.
                control.HookUpCommand((ICommand)e.OldValue, (ICommand)e.NewValue);
                // The Unloaded subscription lets the command's hold on this control's handler be
                // released when the control leaves the visual tree.
                control.Unloaded += cs_Unloaded;
            }
        }
        
        /// <summary>
        /// Called when [control unloaded].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private static void cs_Unloaded(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element != null)
            {
                // The handler detaches itself, and cs_Loaded attaches it again on the next load.
                element.Unloaded -= cs_Unloaded;

                // The handler is detached but Command and its binding stay; it is attached
                // again when the control is loaded.
                var control = sender as SearchBox;
                if (control != null)
                {
                    // Passing null as the new command only removes this control's handler from the
                    // current Command.
                    control.HookUpCommand(control.Command, null);
                    // Removing before adding keeps a single Loaded subscription however many times
                    // the control is unloaded.
                    control.Loaded -= cs_Loaded;
                    control.Loaded += cs_Loaded;
                }
            }

            // Cleared for all instances, since the field is static.
            canExecuteChangedHandler = null;
        }

        private static void cs_Loaded(object sender, RoutedEventArgs e)
        {
            var control = (SearchBox)sender;
            control.Loaded -= cs_Loaded;
            // Passing the same command as old and new removes the handler and then adds it. After
            // a reload the command holds this control's handler once, and a command changed while
            // unloaded still gets hooked.
            control.HookUpCommand(control.Command, control.Command);
            control.Unloaded -= cs_Unloaded;
            control.Unloaded += cs_Unloaded;
        }

        /// <summary>
        /// Hooks the up command.
        /// </summary>
        /// <param name="oldCommand">The old command.</param>
        /// <param name="newCommand">The new command.</param>
        private void HookUpCommand(ICommand oldCommand, ICommand newCommand)
        {
            // On the first assignment oldCommand is null, so only AddCommand runs.
            if (oldCommand != null)
            {
                RemoveCommand(oldCommand, newCommand);
            }

            AddCommand(oldCommand, newCommand);
        }

        /// <summary>
        /// Removes the command.
        /// </summary>
        /// <param name="oldCommand">The old command.</param>
        /// <param name="newCommand">The new command.</param>
        private void RemoveCommand(ICommand oldCommand, ICommand newCommand)
        {
            // A new delegate over the same instance method compares equal to the one added
            // earlier, so -= removes that earlier subscription.
            EventHandler handler = CanExecuteChanged;
            oldCommand.CanExecuteChanged -= handler;
        }

        /// <summary>
        /// Adds the command.
        /// </summary>
        /// <param name="oldCommand">The old command.</param>
        /// <param name="newCommand">The new command.</param>
        private void AddCommand(ICommand oldCommand, ICommand newCommand)
        {
            // Records the handler in the shared static field and attaches it to the new command.
            // Passing null attaches nothing.
            EventHandler handler = CanExecuteChanged;
            canExecuteChangedHandler = handler;
            if (newCommand != null)
                newCommand.CanExecuteChanged += canExecuteChangedHandler;
        }

        /// <summary>
        /// Updates the enabled state when the command's CanExecute changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void CanExecuteChanged(object sender, EventArgs e)
        {
            // The whole control, text box included, follows CanExecute. While Command is null,
            // IsEnabled is left unchanged. A RoutedCommand is queried with CommandTarget, so its
            // routing starts at that element instead of keyboard focus.
            if (Command != null)
            {
                var command = Command as RoutedCommand;
                if (command != null)
                {
                    if (command.CanExecute(CommandParameter, CommandTarget))
                    {
                        IsEnabled = true;
                    }
                    else
                    {
                        IsEnabled = false;
                    }
                }
                else
                {
                    if (Command.CanExecute(CommandParameter))
                    {
                        IsEnabled = true;
                    }
                    else
                    {
                        IsEnabled = false;
                    }
                }
            }
        }

        #endregion

        #region SeachBox control event

        /// <summary>
        /// Closes the search popup when the search button is clicked
        /// </summary>
        /// <param name="sender">The source object to handler</param>
        /// <param name="e">The event arguments</param>
        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            // Only closes the suggestion popup. The search itself is handled by whatever the
            // button's own Command or bindings do.
            var popup = Template.FindName("PART_Popup", this) as System.Windows.Controls.Primitives.Popup;

            if (popup != null && popup.IsOpen)
            {
                popup.IsOpen = false;
            }
        }

        /// <summary>
        /// Double Click for Selection changed
        /// </summary>
        /// <param name="sender">The source object to handler</param>
        /// <param name="e">The event arguments</param>
        private void SearchListMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Reuses the selection handler with null arguments, which it never reads.
            // Double-clicking the item that is already selected, which raises no SelectionChanged,
            // therefore copies it to the text box and shows the preview again.
            SearchListSelectionChanged(sender, null);
        }

        /// <summary>
        /// Enter key down for Sercah ListBox
        /// </summary>
        /// <param name="sender">The source object to handler</param>
        /// <param name="e">The event arguments</param>
        private void SearchListPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the list searches only when an item is selected. By then
            // SearchListSelectionChanged has put that item's text into the text box, so the
            // button's command receives the suggestion text. Focus then returns to the text box.
            if (e.Key == Key.Return)
            {
                var listBox = sender as ListBox;

                if (listBox != null)
                {
                    if (listBox.SelectedIndex >= 0)
                    {
                        var textBox = Template.FindName("PART_EditableTextBox", this) as TextBox;
                        var btnSearch = Template.FindName("ui_btnSerch", this) as Button;

                        if (btnSearch != null && textBox != null)
                        {
                            btnSearch.Command.Execute(textBox.Text);							
                        }

                        if (textBox != null)
                        {
                            textBox.Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Key down event for the search input box
        /// </summary>
        /// <param name="sender">The source object to handler</param>
        /// <param name="e">The event arguments</param>
        private void InputBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Down moves focus into the list and selects the first suggestion, but only when the
            // list has items. Selecting it runs SearchListSelectionChanged, which fills the text
            // box and shows the preview.
            if (e.Key == Key.Down)
            {
                var ui_lstSearchList = Template.FindName("ui_lstSearchList", this) as ListBox;

                if (ui_lstSearchList != null && ui_lstSearchList.Items != null && ui_lstSearchList.Items.Count > 0)
                {
                    ui_lstSearchList.Focus();
                    ui_lstSearchList.SelectedIndex = 0;
                }
            }

            if (e.Key == Key.Return)
            {
                // Stopping the timer drops any pending completion request for the text being
                // submitted.
                _timer.Stop();

                var popup = Template.FindName("PART_Popup", this) as System.Windows.Controls.Primitives.Popup;

                if (popup != null)
                {
                    popup.IsOpen = false;
                }

                var textBox = sender as TextBox;

                if (textBox != null)
                {
                    // The trimmed text is the value checked below and passed to the search
                    // command. Text that is empty after trimming ends the handler with the popup
                    // already closed.
                    textBox.Text = textBox.Text.Trim();

                    if (textBox.Text.Equals(String.Empty))
                    {
                        return;
                    }

                    // Text that contains a prohibited string shows an error message layer, and no
                    // search runs.
                    if (AStoreFieldValidUtil.IsContainProhibitString(textBox.Text))
                    {
                        AStoreStatic.AStoreManagerRef.OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.CSpecialCharError), null);
                        return;
                    }

                    var ui_btnSearch = Template.FindName("ui_btnSerch", this) as Button;

                    if (ui_btnSearch != null)
                    {
                        ui_btnSearch.Command.Execute(textBox.Text);
                    }
                }

            }
        }

        /// <summary>
        /// Selection Changed event for SearchList
        /// </summary>
        /// <param name="sender">The source object to handler</param>
        /// <param name="e">The event arguments</param>
        private void SearchListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var lb = sender as ListBox;

            if (lb != null)
            {
                // Suggestion items are XmlElement nodes from the provider. Any other selected
                // item, or a cleared selection, changes nothing.
                var xmlElement = lb.SelectedItem as System.Xml.XmlElement;

                if (xmlElement != null)
                {
                    var textBox = Template.FindName("PART_EditableTextBox", this) as TextBox;

                    if (textBox != null)
                    {
                        //Set the Search-textbox value to selection value for Editable View
                        textBox.Text = xmlElement.InnerText;
                    }

                    // When the item has a productName child with a uri attribute, the preview's
                    // Datauri is set to that URI as an absolute address. The preview is shown even
                    // when that child or attribute is missing.
                    var productName = xmlElement.SelectSingleNode("productName") as System.Xml.XmlElement;

                    if (productName != null)
                    {
                        var attributeValue = productName.Attributes.GetNamedItem("uri");

                        if (attributeValue != null)
                        {
                            string uri = attributeValue.InnerText;

                            var searchProduct = Template.FindName("ui_grdSampleInfo", this) as SearchQueryView;

                            if (searchProduct != null)
                                searchProduct.Datauri = new Uri(uri, UriKind.Absolute);
                        }
                    }

                    //Show SearchQueryView
                    VisibleSearchQueryView();
                }
            }
        }

        /// <summary>
        /// TextChanged event for Editable DropdownList
        /// </summary>
        /// <param name="sender">The source object to handler</param>
        /// <param name="e">The event arguments</param>
        private void InputBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit hides the product preview and shows the guidance text until a suggestion is
            // picked again.
            HiddenSearchQueryView();

            var textBox = sender as TextBox;

            if (textBox != null)
            {
                // Stop, then Start, restarts the full 300 ms countdown. Tag hands the edited text
                // box to the tick handler.
                _timer.Stop();
                _timer.Tag = textBox;
                _timer.Start();
            }
        }

        /// <summary>
        /// Hide Query view which is for instant search
        /// </summary>
        private void HiddenSearchQueryView()
        {
            // Template is null until one is applied. The check lets the text-change and tick paths
            // call this before the template exists.
            if (Template != null)
            {
                var sampleInfo = Template.FindName("ui_grdSampleInfo", this) as SearchQueryView;

                if (sampleInfo != null)
                    sampleInfo.Visibility = Visibility.Collapsed;

                var ui_tbkGuidance = Template.FindName("ui_tbkGuidance", this) as TextBlock;

                if (ui_tbkGuidance != null)
                    ui_tbkGuidance.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Show Query view which is for instant search
        /// </summary>
        private void VisibleSearchQueryView()
        {
            // This is the reverse of HiddenSearchQueryView: it shows the preview grid and
            // collapses the guidance text, and it also needs an applied template.
            if (Template != null)
            {
                var sampleInfo = Template.FindName("ui_grdSampleInfo", this) as SearchQueryView;

                if (sampleInfo != null)
                    sampleInfo.Visibility = Visibility.Visible;

                var ui_tbkGuidance = Template.FindName("ui_tbkGuidance", this) as TextBlock;

                if (ui_tbkGuidance != null)
                    ui_tbkGuidance.Visibility = Visibility.Collapsed;
            }
        }
        #endregion
    }
}
