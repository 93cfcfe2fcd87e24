/*
 * A ComboBox used as a search box with live suggestions. Typing into the template's editable text
 * box builds a query-completion URI from the current server address, the escaped keyword and the
 * default phone ID. Setting DataUri points the "ui_pvdSearchList" XmlDataProvider at that URI, and
 * the popup opens. Picking a suggestion copies its text into the box and, when the suggestion
 * carries a product uri attribute, shows a preview view. Return or a double-click passes the text
 * to the search button's Command. Template parts are looked up by name on every call, so the
 * handlers depend on OnApplyTemplate having run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using AStoreUI.Common;
using System.Xml;

namespace AStoreUI.Controls
{
    public class SearchBox : ComboBox
    {

        #region Properties

        /// <summary>
        /// ServerAddress : 접속할 서버의 url 
        /// </summary>
        public static readonly DependencyProperty DataUriProperty = DependencyProperty.Register("DataUri", typeof(Uri), typeof(SearchBox), new PropertyMetadata(DataUriPropertyChanged));

        private static void DataUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Assigning the provider's Source makes it fetch the suggestion XML from the new URI.
            if (e.OldValue == e.NewValue)
                return;

            // The provider comes from the Resources dictionary loaded in the constructor.
            XmlDataProvider xdp = (XmlDataProvider)(d as SearchBox).FindResource("ui_pvdSearchList");
            xdp.Source = e.NewValue as Uri;
        }


        public Uri DataUri
        {
            get
            {
                return (Uri)GetValue(DataUriProperty);
            }
            set
            {
                SetValue(DataUriProperty, value);
            }
        }
        #endregion

        public SearchBox()
        {
            // Resources are replaced as a whole here, so the provider resource exists before
            // DataUri can first be set.
            this.Resources = (ResourceDictionary)Application.LoadComponent(new Uri("AStoreUI;component/Themes/AStoreSearchBox.xaml", UriKind.Relative));
        }

        static SearchBox()
        {
            // With this key, the theme style for SearchBox is applied instead of the ComboBox one,
            // which is what supplies the named parts used below.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchBox), new FrameworkPropertyMetadata(typeof(SearchBox)));  //생성자에서 선언해줘야 되는듯
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Each part is optional; a part missing from the template leaves its handlers
            // unattached.
            TextBox inputBox = Template.FindName("PART_EditableTextBox", this) as TextBox;
            if (inputBox != null)
            {
                inputBox.TextChanged += new TextChangedEventHandler(InputBoxTextChanged);
                inputBox.PreviewKeyDown += new KeyEventHandler(InputBoxKeyDown);
            }

            ListBox SearchResultListBox = Template.FindName("ui_lstSearchList", this) as ListBox;
            if (SearchResultListBox != null)
            {
                SearchResultListBox.SelectionChanged += new SelectionChangedEventHandler(SearchListSelectionChanged);
                SearchResultListBox.PreviewKeyDown += new KeyEventHandler(SearchListPreviewKeyDown);
                SearchResultListBox.MouseDoubleClick += new MouseButtonEventHandler(SearchListMouseDoubleClick);
            }

            Popup SearchPopup = Template.FindName("PART_Popup", this) as Popup;
            if (SearchPopup != null)
            {
                SearchPopup.Closed += new EventHandler(PopupClosed);
            }

            Button buttonSearch = Template.FindName("ui_btnSerch", this) as Button;
            if (buttonSearch != null)
            {
                buttonSearch.Click += new RoutedEventHandler(SearchButtonClick);
            }
        }

        private void PopupClosed(object sender, EventArgs e)
        {
            TextBox inputBox = Template.FindName("PART_EditableTextBox", this) as TextBox;
            if (inputBox != null)
            {
                // Clearing the text raises InputBoxTextChanged with empty text, which hides the
                // preview and unchecks the close box.
                inputBox.Text = string.Empty;
            }
        }

        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            Popup SearchPopup = Template.FindName("PART_Popup", this) as Popup;

            if (SearchPopup != null)
            {
                // The click only closes the popup. Any Command bound to the button runs through
                // WPF's own click handling.
                if (SearchPopup.IsOpen == true)
                {
                    SearchPopup.IsOpen = false;
                }
            }
        }

        private void SearchListMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListBox listbox = (ListBox)sender;

            // SelectedIndex is -1 when nothing is selected.
            if (0 > listbox.SelectedIndex)
            {
                return;
            }
            
            TextBox inputBox = Template.FindName("PART_EditableTextBox", this) as TextBox;
            Button buttonSearch = Template.FindName("ui_btnSerch", this) as Button;

            if (buttonSearch != null)
            {
                if (inputBox != null)
                {
                    // InnerText joins the text of all descendants of the selected element, and the
                    // cast throws if the item is not an XmlElement.
                    inputBox.Text = ((XmlElement)(sender as ListBox).SelectedItem).InnerText;                       
                    buttonSearch.Command.Execute(inputBox.Text);//MainMenu ViewModel에서 Handling

                }
            }
        }

        private void SearchListPreviewKeyDown(object sender, KeyEventArgs e)
        {
            ListBox listbox = null;
            TextBox inputBox = null;

            // SearchListSelectionChanged has already copied the selected item's text into the box,
            // so that text is what gets searched.
            if (e.Key == Key.Return)
            {
                listbox = (ListBox)sender;

                if (0 > listbox.SelectedIndex)
                {
                    return;
                }

                inputBox = Template.FindName("PART_EditableTextBox", this) as TextBox;
                Button buttonSearch = Template.FindName("ui_btnSerch", this) as Button;

                if (buttonSearch != null)
                {
                    if (inputBox != null)
                    {
                        buttonSearch.Command.Execute(inputBox.Text); //MainMenu ViewModel에서 Handling
                    }
                }

                if (inputBox != null)
                {
                    // The box is cleared and focus goes back to it for the next query.
                    inputBox.Text = "";
                    inputBox.Focus();
                }
            }
        }
        
        private void InputBoxKeyDown(object sender, KeyEventArgs e)
        {
            ListBox listbox = null;

            // Down moves focus into the suggestion list and selects the first entry, which raises
            // SearchListSelectionChanged and fills the box.
            if (e.Key == Key.Down)
            {
                 listbox = Template.FindName("ui_lstSearchList", this) as ListBox;

                if (listbox != null)
                {
                    if (listbox.Items != null)
                    {
                        if (0 < listbox.Items.Count)
                        {
                            listbox.Focus();
                            listbox.SelectedIndex = 0;
                        }
                    }
                }
            }

            // Return searches with the typed text, then clears it; that change closes the popup
            // through InputBoxTextChanged.
            if (e.Key == Key.Return)
            {
                Button buttonSearch = Template.FindName("ui_btnSerch", this) as Button;

                if (buttonSearch != null)
                {
                    buttonSearch.Command.Execute((sender as TextBox).Text);     //MainMenu ViewModel에서 Handling
                }

                (sender as TextBox).Text = ""; //Handling 되었으니 검색텍스트는 클리어 시켜준다. ViewModel에서 프로퍼티로 받아서 넣어줌(자식창 갔다와도 검색 수행)
            } 
        }

        private void SearchListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null when the list is cleared, and nothing changes in that case.
            if (!(((ListBox)sender).SelectedItem is XmlElement itemElm))
                return;

            TextBox inputBox = Template.FindName("PART_EditableTextBox", this) as TextBox;
            // Writing the text raises InputBoxTextChanged, which hides the preview. That is why
            // VisibleSearchQueryView must be called after this step.
            if (inputBox != null)
            {
                // SelectText from Xml of SelectItem
                inputBox.Text = itemElm.InnerText;
            }

            // Set DataUri for View about Selected Item
            if (itemElm.SelectSingleNode("productName") is XmlElement productElm)
            {
                // A missing uri attribute returns before VisibleSearchQueryView, so the preview
                // stays hidden. A relative string makes the Absolute Uri constructor throw
                // UriFormatException.
                string productUri = productElm.Attributes.GetNamedItem("uri")?.InnerText;
                if (productUri == null)
                    return;
                (Template.FindName("ui_grdSampleInfo", this) as SearchQueryView).Datauri = new Uri(productUri, UriKind.Absolute);
            }

            VisibleSearchQueryView();
        }

        private void InputBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Every text change hides the preview first; only a selection shows it again.
            HiddenSearchQueryView();

            Popup SearchPopup = Template.FindName("PART_Popup", this) as Popup;
            if (0 < ((TextBox)sender).Text.Length)
            {
                // Suggestions are fetched only while the box has focus. Text written while the
                // list holds focus, as SearchListSelectionChanged does, does not start a new
                // query.
                if (((TextBox)sender).IsFocused)
                {
                    // For example, the keyword "a b" is sent as "a%20b"; the device ID is appended
                    // without escaping.
                    DataUri = new Uri("http://" + ServerAddressManager.GetCurrentServerAddr() + "/product/searchQueryCompletion.as?keyword=" + Uri.EscapeDataString(((TextBox)sender).Text) + "&deviceID=" + AStoreDevice.GetDefaultPhone());

                    if (SearchPopup != null)
                    {
                        if (SearchPopup.IsOpen == false)
                        {
                            SearchPopup.IsOpen = true;
                        }
                    }
                }
            }
            else
            {
                // Empty text unchecks the close box and closes the popup.
                CheckBox btnClose = Template.FindName("ui_btnClose", this) as CheckBox;
                if (btnClose != null)
                {
                    btnClose.IsChecked = false;
                }

                if (SearchPopup != null)
                {
                    SearchPopup.IsOpen = false;
                }
                HiddenSearchQueryView();
            }
        }

        /// <summary>
        /// Hidden rather than Collapsed keeps the layout space, so the preview and the guidance
        /// text swap in place.
        /// </summary>
        private void HiddenSearchQueryView()
        {
            (Template.FindName("ui_grdSampleInfo", this) as SearchQueryView).Visibility = Visibility.Hidden;
            (Template.FindName("ui_tbkGuidance", this) as TextBlock).Visibility = Visibility.Visible;
        }

        private void VisibleSearchQueryView()
        {
            (Template.FindName("ui_grdSampleInfo", this) as SearchQueryView).Visibility = Visibility.Visible;
            (Template.FindName("ui_tbkGuidance", this) as TextBlock).Visibility = Visibility.Hidden;
        }

    }

}
