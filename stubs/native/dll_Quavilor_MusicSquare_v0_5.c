/* Stand-in for the maker's dll_Quavilor_MusicSquare_v0_5.dll, the music mood analysis behind 106
   MoodManager. Set-up succeeds (0) and the version is 0; it analyses nothing, so the resampled
   buffer and the mood scores come back as null pointers (no mood). */
#include <stddef.h>

int MusicSquareInit(void) { return 0; }
int MusicSquareConfigHeader(int bps, int nch, int nsam, int samrate) { (void)bps; (void)nch; (void)nsam; (void)samrate; return 0; }
short MusicSquareVersion(void) { return 0; }
void *MusicSquareResampler(void *pbuf, int nsam) { (void)pbuf; (void)nsam; return NULL; }
void *MusicSquareEXE(void *pcmdata) { (void)pcmdata; return NULL; }
