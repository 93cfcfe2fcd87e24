/* Stand-in for the maker's StoreUI_ko_Http.dll, the Korean store pages' HTTP fetch (018 Utils.GetPage).
   There is no store server here: every page comes back empty (no body, a null pointer). */
#include <stddef.h>

void GetPage(const char *url, void **data)
{
    (void)url;
    if (data)
        *data = NULL;
}
