/*
 * Search bar that takes a keyword and a category from a combo box, then navigates to that
 * category's search page with the keyword as the query parameter. The chosen category index is
 * kept in a static field, so each newly loaded instance shows the category picked last in any
 * instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;
using StoreUI_ko_KR.Properties;

namespace StoreUI_ko_KR.Common
{
    public partial class TopSearchControl : UserControl
    {
        /// <summary>
        /// -1 means no category has been picked yet. The value is shared by all instances and lasts
        /// for the life of the process.
        /// </summary>
        static int nSelectedIndex = -1;

        public TopSearchControl()
        {
            InitializeComponent();
        }

        private void cmbSerachType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            nSelectedIndex = cmbSerachType.SelectedIndex;
        }

        void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            string href = Properties.Resources.PAGE_SEARCH_RESULT;
            string strSearchKeyword = txtSearchText.Text.Trim();
            // A keyword that is blank after trimming shows a warning, returns focus to the text
            // box and navigates nowhere.
            if ((strSearchKeyword == null) || (strSearchKeyword.Length == 0))
            {
                Utils.MessageBox(sender, "검색어를 입력해 주십시오.", Res.GARTENIX_MainTitle, TypedMessagePanel.MessageType.Warning, MessageBoxOption.OnlyOK);
                txtSearchText.Focus();
                return;
            }
            // A category value not listed below keeps the general search result page set above.
            switch (cmbSerachType.SelectedValue.ToString())
            {
                case "Artist":
                    href = Properties.Resources.PAGE_SEARCH_ARTISTS;
                    break;
                case "Song":
                    href = Properties.Resources.PAGE_SEARCH_SONG;
                    break;
                case "Album":
                    href = Properties.Resources.PAGE_SEARCH_ALBUM;
                    break;
                case "MusicVideo":
                    href = Properties.Resources.PAGE_SEARCH_MUSICVIDEO;
                    break;
                case "Movie":
                    href = Properties.Resources.PAGE_SEARCH_MOVIE;
                    break;
                case "LiveBell":
                    href = Properties.Resources.PAGE_SEARCH_LIVEBELL;
                    break;
                case "Ring":
                    href = Properties.Resources.PAGE_SEARCH_RING;
                    break;
                case "Bell":
                    href = Properties.Resources.PAGE_SEARCH_BELL;
                    break;
            }
            // Category and keyword are also stored in StoreUIVariable before navigating.
            StoreUIVariable.SearchCategory = cmbSerachType.SelectedValue;
            StoreUIVariable.SearchKeyword = strSearchKeyword;
            // The target is the domain, then the category page, then "?query=" followed by the
            // trimmed keyword.
            Utils.GoToPageItem(sender, string.Format("{0}{1}?query={2}", StoreUITemplate.XAML_DOMAIN, href, strSearchKeyword));
        }

        private void txtSearchText_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter runs the same search as the button, which does not read its event
                // arguments. Marking the key handled stops it from being processed further.
                btnSearch_Click(sender, null);
                e.Handled = true;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Restores the category chosen last in any instance.
            if (nSelectedIndex != -1)
                cmbSerachType.SelectedIndex = nSelectedIndex;
        }
    }
}
