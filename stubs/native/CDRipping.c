/* Stand-in for the maker's CDRipping.dll, the audio CD ripper of 081 ProcessingRipping and
   CDRipMainWindowViewModel. There is no disc drive here: set-up and the target folder are taken,
   a ripping request finds no disc and rips nothing, and there is nothing to cancel. */
#include <stdint.h>

int CDRip_Init(void *mainWindow) { (void)mainWindow; return 1; }
void CDRip_SetTargetPath(const uint16_t *targetPath) { (void)targetPath; }

void CDRip_RippingData(int32_t cdIndex, const uint16_t *title, int32_t trackNo, int32_t totalTracks, int32_t bitrate, int32_t command)
{
    (void)cdIndex; (void)title; (void)trackNo; (void)totalTracks; (void)bitrate; (void)command;
}

void CDRip_CancelEncoding(void) { }
