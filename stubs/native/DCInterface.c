/* Stand-in for the maker's DCInterface.dll (..\..\External\DeviceModules\DCInterface.dll), the backup-file (SBU)
   engine that Kies.Common.MDG's SBUInterface calls (SBUManager, SBUItems) to read and write backup files.
   It is an engine with nothing in it: set-up and release succeed; a parsed file holds nothing (header counts 0,
   no device name, every content an item list with no items; the structs and blocks the caller hands in to be
   filled are left as given, empty); what the caller adds for a new file is dropped, and SBU_BuildSBU writes no
   file and answers so. It never reports progress. */
#include "SBUInterface.h"

void SBU_GetAllContentType(int32_t *contact, int32_t *cal, int32_t *sms, int32_t *mms, int32_t *memo,
    int32_t *system, int32_t *email, int32_t *bookmark, int32_t *etc, int32_t *contGroup, int32_t *task,
    int32_t *message, int32_t *account, int32_t *network, int32_t *call, int32_t *musicsetting,
    int32_t *photosetting, int32_t *videosetting, int32_t *minidiary, int32_t *penmemo, int32_t *ebooksetting,
    int32_t *addinfo, int32_t *smemo, int32_t *calGroup, int32_t *todoGroup)
{
    *contact = *cal = *sms = *mms = *memo = *system = *email = *bookmark = *etc = *contGroup = *task =
        *message = *account = *network = *call = *musicsetting = *photosetting = *videosetting = *minidiary =
        *penmemo = *ebooksetting = *addinfo = *smemo = *calGroup = *todoGroup = 0;
}
void SBU_SetAllContentType(int32_t contact, int32_t cal, int32_t sms, int32_t mms, int32_t memo,
    int32_t system, int32_t email, int32_t bookmark, int32_t etc, int32_t contGroup, int32_t task,
    int32_t message, int32_t account, int32_t network, int32_t call, int32_t musicsetting,
    int32_t photosetting, int32_t videosetting, int32_t minidiary, int32_t penmemo, int32_t ebooksetting,
    int32_t addinfo, int32_t smemo, int32_t calgroup, int32_t todogroup) { }
void SBU_SetCalGroupBlock(void *block) { }
void SBU_GetCalGroupBlock(void *block) { }
void SBU_SetTodoGroupBlock(void *block) { }
void SBU_GetTodoGroupBlock(void *block) { }
