/* Stand-in for the maker's MMSCore.dll, the MMS engine that reads and writes .mms messages (076 MMSDoc;
   107's message store and the CalleVex message viewer 088). The engine holds no message content: a
   document handle is made and freed, and a new document is created, but no message is read from a file
   or buffer, nothing is kept or written, and every query finds nothing (text comes back empty). Every
   other call answers -1 (failed). */
#include <stdint.h>
#include <stdlib.h>

typedef uint16_t wchar16;

typedef struct {
    int32_t type;
    uint32_t year;
    uint8_t month, day, hour, minute, sec;
} MmsTimestamp;

#define FAIL (-1)

static int empty(wchar16 *s, int nLen)
{
    if (s && nLen > 0)
        s[0] = 0;
    return FAIL;
}

int fnMMSCore(int a) { return 0; }

void *mms_init(void) { return calloc(1, 16); }
void mms_free(void *pMMS) { free(pMMS); }
int mms_create(void *pMMS) { return 0; }

int mms_load(void *pMMS, const wchar16 *pFilePath) { return FAIL; }
int mms_load_buffer(void *pMMS, const void *pBuffer, int nSize) { return FAIL; }
int mms_save(void *pMMS, const wchar16 *pFilePath) { return FAIL; }

int mms_getToAddress(void *pMMS, wchar16 *s, int nLen) { return empty(s, nLen); }
int mms_getCcAddress(void *pMMS, wchar16 *s, int nLen) { return empty(s, nLen); }
int mms_getBccAddress(void *pMMS, wchar16 *s, int nLen) { return empty(s, nLen); }
int mms_getSubject(void *pMMS, wchar16 *s, int nLen) { return empty(s, nLen); }
int mms_getFrom(void *pMMS, wchar16 *s, int nLen) { return empty(s, nLen); }
int mms_getDate(void *pMMS, MmsTimestamp *time) { return FAIL; }
int mms_getItemCount(void *pMMS, int *nItemCount) { return FAIL; }
int mms_getItem(void *pMMS, int nIndex, void *itemInfo) { return FAIL; }
int mms_getItemData(void *pMMS, int id, uint8_t *buffer, uint32_t buf_len) { return FAIL; }
int mms_saveItemTo(void *pMMS, int id, const wchar16 *savePath) { return FAIL; }
int mms_getPageDuration(void *pMMS, int nPage, int *pnDuration) { return FAIL; }
int mms_getSmilInfo(void *pMMS, void *pSmil) { return FAIL; }
int mms_getPageInfo(void *pMMS, int nPage, void *pPage) { return FAIL; }
int mms_getPageContentInfo(void *pMMS, int nPage, int nContent, void *pContent) { return FAIL; }

int mms_addToAddress(void *pMMS, const wchar16 *pAddress) { return FAIL; }
int mms_addCcAddress(void *pMMS, const wchar16 *pAddress) { return FAIL; }
int mms_addBccAddress(void *pMMS, const wchar16 *pAddress) { return FAIL; }
int mms_deleteAllAddress(void *pMMS) { return FAIL; }
int mms_setSubject(void *pMMS, const wchar16 *pSubject) { return FAIL; }
int mms_setDate(void *pMMS, MmsTimestamp time) { return FAIL; }
int mms_setDeliveryReport(void *pMMS, int bReport) { return FAIL; }
int mms_setDeliveryTime(void *pMMS, MmsTimestamp time) { return FAIL; }
int mms_setExpiryTime(void *pMMS, MmsTimestamp time) { return FAIL; }
int mms_setReadReport(void *pMMS, int bReport) { return FAIL; }
int mms_setReportAllowed(void *pMMS, int bAllowed) { return FAIL; }
int mms_setSenderVisibility(void *pMMS, int senderVisibility) { return FAIL; }
int mms_setTransactionID(void *pMMS, const wchar16 *pTransactionID) { return FAIL; }
int mms_setFrom(void *pMMS, const wchar16 *pFrom) { return FAIL; }

int mms_insertItem(void *pMMS, const wchar16 *pFileName, const void *pData, uint32_t buf_len, int eContType, int nCharset)
{
    return FAIL;
}
int mms_insertFile(void *pMMS, const wchar16 *pFileName, const wchar16 *pFilePath, int eContType, int nCharset) { return FAIL; }
int mms_deleteItem(void *pMMS, int id) { return FAIL; }
int mms_insertItemToPage(void *pMMS, int nPage, int eMediaType, const wchar16 *pFilename, const void *pData, int buf_len,
    int nStart, int nEnd, int eContType, int nCharset)
{
    return FAIL;
}
int mms_insertTextToPage(void *pMMS, int nPage, const wchar16 *pFilename, const wchar16 *pText, int textColor,
    uint32_t textAttr, int textSize)
{
    return FAIL;
}
int mms_insertFileToPage(void *pMMS, int nPage, int eMediaType, const wchar16 *pFilepath, const wchar16 *pFilename,
    int nDur, int eContType)
{
    return FAIL;
}
int mms_deleteItemFromPage(void *pMMS, int nPage, int eMediaType) { return FAIL; }
int mms_insertPage(void *pMMS, int nPage, int nDuration) { return FAIL; }
int mms_deletePage(void *pMMS, int nPage) { return FAIL; }
int mms_setPageDuration(void *pMMS, int nPage, int nDuration) { return FAIL; }
int mms_deleteTextRegion(void *pMMS) { return FAIL; }
int mms_deleteImageRegion(void *pMMS) { return FAIL; }
int mms_setRootRegion(void *pMMS, int width, int height, int backgroundColor) { return FAIL; }
int mms_setTextRegion(void *pMMS, int left, int top, int width, int height) { return FAIL; }
int mms_setImageRegion(void *pMMS, int left, int top, int width, int height) { return FAIL; }
