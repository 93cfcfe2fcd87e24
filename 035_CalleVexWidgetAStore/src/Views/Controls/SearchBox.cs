/*
 * Provides a WPF combo box for search with type-ahead suggestions and a preview pane for the
 * highlighted suggestion. Typing in the template's editable text box points an XmlDataProvider
 * resource at a completion query built from the text and CurrentDeviceId, then opens the popup.
 * Down arrow, selection, double-click and Return move between the text box, the suggestion list
 * and the search button's command. Separately, the control implements ICommandSource and follows
 * its Command's CanExecute to set IsEnabled. The handler for that is re-attached on each Loaded
 * and detached on each Unloaded.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Input;
using CalleVex.Widget.AStore.Controllers.Utils;
using System.Windows.Data;
using System.Xml;
using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.Controllers;
namespace CalleVex.Widget.AStore.Views.Controls
{
    /// <summary>
    /// AStore Search comboBox
    /// </summary>
    public class SearchBox : ComboBox, ICommandSource
    {
        /// <summary>
        /// Static, so one slot is shared by every SearchBox. AddCommand overwrites it and
        /// cs_Unloaded clears it.
        /// </summary>
        private static EventHandler canExecuteChangedHandler;

        /// <summary>
        /// Its change callback redirects the ui_pvdSearchList provider, so setting DataUri is what
        /// reloads the suggestion list.
        /// </summary>
        public static readonly DependencyProperty DataUriProperty =
            DependencyProperty.Register("DataUri", typeof(Uri), typeof(SearchBox),new PropertyMetadata(DataUriPropertyChanged));

        public static readonly DependencyProperty CurrentDeviceIdProperty =
            DependencyProperty.Register("CurrentDeviceId", typeof(string), typeof(SearchBox),
            new FrameworkPropertyMetadata((PropertyChangedCallback)(null)));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(SearchBox),
            new FrameworkPropertyMetadata((PropertyChangedCallback)(null)));

        /// <summary>
        /// Changing Command runs OnCommandChanged, which moves the CanExecuteChanged subscription
        /// to the new command.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(SearchBox),
            new FrameworkPropertyMetadata(null,
            new PropertyChangedCallback(OnCommandChanged)));

        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(SearchBox),
            new FrameworkPropertyMetadata((PropertyChangedCallback)(null)));

        [Category("Command Properties")]
        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                SetValue(CommandProperty, value);
            }
        }

        [Category("Command Properties")]
        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }
            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }

        [Category("Command Properties")]
        public IInputElement CommandTarget
        {
            get
            {
                return (IInputElement)GetValue(CommandTargetProperty);
            }
            set
            {
                SetValue(CommandTargetProperty, value);
            }
        }

        /// <summary>
        /// The lookup goes through FindResource, so it depends on the dictionary the instance
        /// constructor loads. FindResource throws if ui_pvdSearchList is absent.
        /// </summary>
        private static void DataUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Compares references only. Two distinct Uri objects with equal text still reach the
            // provider.
            if (e.OldValue == e.NewValue)
            {
                return;
            }
           
            XmlDataProvider pvd = (d as SearchBox).FindResource("ui_pvdSearchList") as XmlDataProvider;
            pvd.Source = e.NewValue as Uri;
        }

        public Uri DataUri
        {
            get { return (Uri)GetValue(DataUriProperty); }
            set { SetValue(DataUriProperty, value); }
        }

        public string CurrentDeviceId
        {
            get { return (string)this.GetValue(CurrentDeviceIdProperty); }
            set { SetValue(CurrentDeviceIdProperty, value); }
        }


        /// <summary>
        /// Loading the dictionary here, before any property callback runs, is what lets
        /// DataUriPropertyChanged find ui_pvdSearchList.
        /// </summary>
        public SearchBox() : base()
        {
            this.Resources = (ResourceDictionary)Application.LoadComponent(
                    new Uri("CalleVex.Widget.AStore;component/Themes/AStoreSearchBox.xaml", UriKind.Relative)
                    );
        }

        static SearchBox()
        {          
            // Without this override the control would keep the ComboBox default style and not pick
            // up a theme style keyed to SearchBox.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchBox), new FrameworkPropertyMetadata(typeof(SearchBox)));
        }

        /// <summary>
        /// Each named template part is looked up by name and wired only if present, so a template
        /// lacking a part just loses that behaviour.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            TextBox PART_EditableTextBox = this.Template.FindName("PART_EditableTextBox", this) as TextBox;

            if (PART_EditableTextBox != null)
            {
                (PART_EditableTextBox as TextBox).TextChanged += new TextChangedEventHandler(InputBoxTextChanged);
                (PART_EditableTextBox as TextBox).PreviewKeyDown += new KeyEventHandler(InputBoxKeyDown);
            }

            ListBox ui_lstSearchList = this.Template.FindName("ui_lstSearchList", this) as ListBox;

            if (ui_lstSearchList != null)
            {
                ui_lstSearchList.SelectionChanged += new SelectionChangedEventHandler(SearchListSelectionChanged);
                ui_lstSearchList.PreviewKeyDown += new KeyEventHandler(SearchListPreviewKeyDown);
                ui_lstSearchList.MouseDoubleClick += new MouseButtonEventHandler(SearchListMouseDoubleClick);
            }

            Button ui_btnSerch = this.Template.FindName("ui_btnSerch", this) as Button;

            if (ui_btnSerch != null)
            {
                ui_btnSerch.Click += new RoutedEventHandler(SearchButtonClick);
            }            
        }

        /// <summary>
        /// Moves CanExecuteChanged from the old command to the new one, and detaches it while the
        /// control is unloaded.
        /// </summary>
        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The handler is moved first, and then the control is signed up to detach it on
            // unload.
            SearchBox o = (SearchBox)d;

            o.HookUpCommand((ICommand)e.OldValue, (ICommand)e.NewValue);
            o.Unloaded += new RoutedEventHandler(cs_Unloaded);
        }

        /// <summary>
        /// Removes itself first so it runs once per unload, then arranges cs_Loaded so the
        /// subscription returns when the control is shown again.
        /// </summary>
        static void cs_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as FrameworkElement).Unloaded -= new RoutedEventHandler(cs_Unloaded);
            SearchBox o = sender as SearchBox;
            if (o != null)
            {
                // Detaches the handler from the command but keeps Command and its binding; it is
                // attached again when the control is loaded.
                o.HookUpCommand(o.Command, null);
                // Removing before adding keeps exactly one cs_Loaded subscription even if several
                // unloads happen in a row.
                o.Loaded -= new RoutedEventHandler(cs_Loaded);
                o.Loaded += new RoutedEventHandler(cs_Loaded);
            }
            canExecuteChangedHandler = null;
        }

        /// <summary>
        /// Re-subscribes the current Command and re-arms cs_Unloaded, so Loaded and Unloaded keep
        /// alternating the subscription.
        /// </summary>
        static void cs_Loaded(object sender, RoutedEventArgs e)
        {
            SearchBox o = (SearchBox)sender;
            o.Loaded -= new RoutedEventHandler(cs_Loaded);
            // Passing the same command as old and new first removes any existing subscription and
            // then adds one, so the handler is not doubled.
            o.HookUpCommand(o.Command, o.Command);
            o.Unloaded -= new RoutedEventHandler(cs_Unloaded);
            o.Unloaded += new RoutedEventHandler(cs_Unloaded);
        }

        private void HookUpCommand(ICommand oldCommand, ICommand newCommand)
        {
            if (oldCommand != null)
            {
                RemoveCommand(oldCommand, newCommand);
            }
            // Runs even when newCommand is null; AddCommand then only refreshes the static field.
            AddCommand(oldCommand, newCommand);
        }

        private void RemoveCommand(ICommand oldCommand, ICommand newCommand)
        {
            // A fresh delegate still removes the earlier one because delegates compare equal by
            // target and method.
            EventHandler handler = new EventHandler(CanExecuteChanged);
            oldCommand.CanExecuteChanged -= handler;
        }

        private void AddCommand(ICommand oldCommand, ICommand newCommand)
        {
            EventHandler handler = new EventHandler(CanExecuteChanged);
            canExecuteChangedHandler = handler;
            if (newCommand != null)
            {
                newCommand.CanExecuteChanged += canExecuteChangedHandler;
            }
        }

        /// <summary>
        /// Mirrors CanExecute into IsEnabled. A RoutedCommand is asked with CommandTarget as well,
        /// because routed commands resolve their handler from a target element. With no Command
        /// set, IsEnabled is left unchanged.
        /// </summary>
        private void CanExecuteChanged(object sender, EventArgs e)
        {
            if (this.Command != null)
            {
                RoutedCommand command = Command as RoutedCommand;
                if (command != null)
                {
                    if (command.CanExecute(CommandParameter, CommandTarget))
                    {
                        this.IsEnabled = true;
                    }
                    else
                    {
                        this.IsEnabled = false;
                    }
                }
                else
                {
                    if (this.Command.CanExecute(CommandParameter))
                    {
                        this.IsEnabled = true;
                    }
                    else
                    {
                        this.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Only closes the suggestion popup, and only when it is open.
        /// </summary>
        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {

            Popup PART_Popup = this.Template.FindName("PART_Popup", this) as Popup;
            if (PART_Popup != null && PART_Popup.IsOpen)
            {
                PART_Popup.IsOpen = false;    
            }
        }

        private void SearchListMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Reuses the selection handler; it reads only sender, so the null event args are not
            // touched.
            SearchListSelectionChanged(sender, null);
        }

        /// <summary>
        /// Return runs the search button's command with the current text box text only when the
        /// list has a selected item. Focus then goes back to the text box so typing can continue.
        /// </summary>
        private void SearchListPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && (sender as ListBox).SelectedIndex >= 0)
            {
                TextBox PART_EditableTextBox = this.Template.FindName("PART_EditableTextBox", this) as TextBox;
                Button ui_btnSerch = this.Template.FindName("ui_btnSerch", this) as Button;

                if (ui_btnSerch != null && PART_EditableTextBox != null)
                {
                    ui_btnSerch.Command.Execute(PART_EditableTextBox.Text);
                }

                if (PART_EditableTextBox != null)
                {
                    PART_EditableTextBox.Focus();
                }
            }
        }

        /// <summary>
        /// Down arrow moves focus into a non-empty suggestion list and selects its first entry.
        /// Selecting that entry runs SearchListSelectionChanged, which fills the text box and shows
        /// the preview.
        /// </summary>
        private void InputBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                ListBox ui_lstSearchList = this.Template.FindName("ui_lstSearchList", this) as ListBox;

                if (ui_lstSearchList != null && ui_lstSearchList.Items != null && ui_lstSearchList.Items.Count > 0)
                {
                    ui_lstSearchList.Focus();
                    ui_lstSearchList.SelectedIndex = 0;
                }
            }

            if (e.Key == Key.Return)
            {
                (sender as TextBox).Text = (sender as TextBox).Text.Trim();

                // Return first trims the box in place. If nothing is left, for example "   "
                // becoming "", no search is started.
                if ((sender as TextBox).Text.Equals(string.Empty))
                {
                    return;
                }

                Button ui_btnSerch = this.Template.FindName("ui_btnSerch", this) as Button;

                if (ui_btnSerch != null)
                {
                    // The text passed is the trimmed one, because the box was rewritten above.
                    ui_btnSerch.Command.Execute((sender as TextBox).Text);
                }
            }
        }

        /// <summary>
        /// Copies the chosen suggestion's text into the box and loads its preview. Writing the text
        /// raises InputBoxTextChanged, which hides the preview, so the preview is shown again at
        /// the end. That order is what keeps it visible.
        /// </summary>
        private void SearchListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            XmlElement node = (sender as ListBox).SelectedItem as XmlElement;

            // A cleared selection, or an item that is not an XmlElement, changes nothing.
            if (node == null)
            {
                return;
            }

            TextBox PART_EditableTextBox = this.Template.FindName("PART_EditableTextBox", this) as TextBox;

            // 입력 박스 세팅
            if (PART_EditableTextBox != null)
            {
                // InnerText joins the text of every child node, so this is the whole element's
                // text, not just one field.
                PART_EditableTextBox.Text = node.InnerText;
            }

            // The preview only reloads when the element has a productName child. Its uri attribute
            // must be an absolute address for the Uri constructor.
            XmlElement pdnameNode = node.SelectSingleNode("productName") as XmlElement;

            if (pdnameNode != null)
            {
                // productId Uri 형식에서 productName Uri 형식으로 변경
                String strUri = pdnameNode.Attributes.GetNamedItem("uri").InnerText;

                if (strUri == null)
                    return;

                SearchQueryView grdSampleInfo = this.Template.FindName("ui_grdSampleInfo", this) as SearchQueryView;
                grdSampleInfo.Datauri = new Uri(strUri, UriKind.Absolute);
            }

            // 미리보기 보여줌
            VisibleSearchQueryView();
        }

        /// <summary>
        /// Reacts to every text change. Any edit hides the preview until a suggestion is chosen
        /// again.
        /// </summary>
        private void InputBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            HiddenSearchQueryView();

            Popup PART_Popup = this.Template.FindName("PART_Popup", this) as Popup;

            // 타겟 리스트 리프레쉬
            if (0 < ((TextBox)sender).Text.Length)
            {
                // The focus check means only text the user types in the box issues a completion
                // query. Text written by SearchListSelectionChanged while the list holds focus, as
                // after the Down arrow, does not replace the list being browsed.
                if (((TextBox)sender).IsFocused == true)
                {
                    // Builds the query from the store address returned by AStoreManagerRef, the
                    // trimmed text escaped with Uri.EscapeDataString, and CurrentDeviceId.
                    // Assigning DataUri makes the provider load it.
                    this.DataUri = new Uri(@"http://" + AStoreStatic.AStoreManagerRef.GetCurrentStoreAddress
                                           + @"/product/searchQueryCompletion.as?keyword=" + Uri.EscapeDataString(((TextBox)sender).Text.Trim())
                                           + @"&deviceId=" + CurrentDeviceId);

                    if (PART_Popup != null && PART_Popup.IsOpen == false)
                    {
                        PART_Popup.IsOpen = true;
                    }
                }
            }
            else
            {
                // btn 꺼버리고 팝업안보이게
                CheckBox btnClose = this.Template.FindName("ui_btnClose", this) as CheckBox;

                // When the box is emptied, the close toggle is unchecked and the popup shut.
                if (btnClose != null)
                {
                    btnClose.IsChecked = false;
                }

                if (PART_Popup != null)
                {
                    PART_Popup.IsOpen = false;
                }

                // 샘플 정보도 숨김
                HiddenSearchQueryView();
            }
        }

        /// <summary>
        /// Shows the guidance text in place of the preview. Both named elements must exist in the
        /// template, since neither lookup is null-checked.
        /// </summary>
        private void HiddenSearchQueryView()
        {
            SearchQueryView grdSampleInfo = this.Template.FindName("ui_grdSampleInfo", this) as SearchQueryView;
            TextBlock ui_tbkGuidance = this.Template.FindName("ui_tbkGuidance", this) as TextBlock;

            grdSampleInfo.Visibility = Visibility.Collapsed;
            ui_tbkGuidance.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Reverses HiddenSearchQueryView, and has the same need for both template elements.
        /// </summary>
        private void VisibleSearchQueryView()
        {
            SearchQueryView grdSampleInfo = this.Template.FindName("ui_grdSampleInfo", this) as SearchQueryView;
            TextBlock ui_tbkGuidance = this.Template.FindName("ui_tbkGuidance", this) as TextBlock;

            grdSampleInfo.Visibility = Visibility.Visible;
            ui_tbkGuidance.Visibility = Visibility.Collapsed;
        }

        private void InputChanged(bool isTextChanged, bool isEnter, string inputText)
        {
            if (Command != null)
            {
                RoutedCommand command = Command as RoutedCommand;

                if (command != null)
                {
                    CommandParameter = new SearchBoxChangedTextInfo(isTextChanged, isEnter, inputText);
                    command.Execute(CommandParameter, CommandTarget);
                }
                else
                {
                    CommandParameter = new SearchBoxChangedTextInfo(isTextChanged, isEnter, inputText);
                    Command.Execute(CommandParameter);
                }
            }
        }
    }

    /// <summary>
    /// Holds a snapshot of an input event, built in InputChanged and passed as the command
    /// parameter.
    /// </summary>
    public class SearchBoxChangedTextInfo
    {
        public SearchBoxChangedTextInfo(bool isTextChanged, bool isEnter, string inputText)
        {
            this.IsTextChanged = isTextChanged;
            this.IsEnter = isEnter;
            this.InputText = inputText;
        }

        // 사용자에 의해 바뀜
        public bool IsTextChanged { get; set; }

        // 엔터로 호출
        public bool IsEnter { get; set; }

        /// <summary>
        /// The text as it was when the object was built.
        /// </summary>
        public string InputText { get; set; }
    }
}
