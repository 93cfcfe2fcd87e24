/*
 * Picks the shop's page addresses once, at construction, from RegistryManager.IsDevServer: 0
 * selects the production host and 1 the development host, and both sets use the same paths. Any
 * other value leaves every field null, so a caller would receive a null address. The values are
 * read from the registry flag only in this constructor, so a changed flag needs a new instance.
 */
using CalleVex.Common.Util;

namespace CalleVex.Widget.Onlineshop
{
    public class UrlManager
    {
        public string BUY_PACKAGE_URL;
        public string CHANGE_CASH_URL;
        public string HOME_URL;
        public string UPDATE_GUIDE_PAGE;
        public string SERVER_EXCEPTION_PAGE;
        public string SEARCH_PAGE_URL;
        public string DETAIL_ALBUM_PAGE_URL;

        public UrlManager()
        {           
            if(RegistryManager.IsDevServer == 0) // : Product Site
            {                
                BUY_PACKAGE_URL = "http://store.example/xaml/service/service.xaml";
                CHANGE_CASH_URL = "http://store.example/xaml/member/cashPoint.xaml";
                HOME_URL = "http://store.example/xaml/main/main.xaml";
                UPDATE_GUIDE_PAGE = "http://store.example/xaml/main/mainUpdate.xaml";
                SERVER_EXCEPTION_PAGE = "http://store.example/mainNotice.xaml";
                // SEARCH_PAGE_URL holds a {0} placeholder to be filled with string.Format, while
                // DETAIL_ALBUM_PAGE_URL ends at albumUid= so an id is appended by concatenation.
                SEARCH_PAGE_URL = "http://store.example/xaml/search/searchResultSong.xaml?query={0}";
                DETAIL_ALBUM_PAGE_URL = "http://store.example/xaml/album/albumDetailInfo.xaml?albumUid=";

            }
            else if (RegistryManager.IsDevServer == 1) // : Develop Site
            {                
                // Same paths as the production branch with only the host changed; the two lists
                // must stay in step when a page is added.
                BUY_PACKAGE_URL         = "http://dev-store.example/xaml/service/service.xaml";
                CHANGE_CASH_URL         = "http://dev-store.example/xaml/member/cashPoint.xaml";
                HOME_URL                = "http://dev-store.example/xaml/main/main.xaml";
                UPDATE_GUIDE_PAGE       = "http://dev-store.example/xaml/main/mainUpdate.xaml";
                SERVER_EXCEPTION_PAGE   = "http://dev-store.example/mainNotice.xaml";
                SEARCH_PAGE_URL         = "http://dev-store.example/xaml/search/searchResultSong.xaml?query={0}";
                DETAIL_ALBUM_PAGE_URL   = "http://dev-store.example/xaml/album/albumDetailInfo.xaml?albumUid=";
            }
        }
    }
}
