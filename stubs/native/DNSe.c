/* Stand-in for the maker's DNSe.dll, the sound effect chain (upscale, clarity, EQ, 3D, bass, reverb)
   of 068 and 106 DNSe30Effecter. There is no effect engine here: every setting is taken, no effect
   is applied, and the processing calls leave the sound as it is. */
#include <stdint.h>
#include <stddef.h>

void DNSe_AudioUpscale_Init(int samplingRate, int channels) { (void)samplingRate; (void)channels; }
int DNSe_AudioUpscale_SetMode(int level, int cutoff) { (void)level; (void)cutoff; return 0; }
void DNSe_AudioUpscale_Process(uint8_t *left, uint8_t *right, int size) { (void)left; (void)right; (void)size; }

void DNSe_3D_SetParam(int effect, int reverb, int hrdel) { (void)effect; (void)reverb; (void)hrdel; }
void DNSe_3D_SetFs(int fs) { (void)fs; }
void DNSe_3D_Process(uint8_t *left, uint8_t *right, int n) { (void)left; (void)right; (void)n; }

void DNSe_Bass_Init(void) { }
void DNSe_Bass_SetFs(int fs) { (void)fs; }
void DNSe_Bass_SetFc(int fc) { (void)fc; }
void DNSe_Bass_SetEffect(int effect) { (void)effect; }
void DNSe_Bass_Process(uint8_t *left, uint8_t *right, int n) { (void)left; (void)right; (void)n; }

void DNSe_Clarity_SetEffect(int level) { (void)level; }
void DNSe_Clarity_SetFs(int fs) { (void)fs; }
void DNSe_Clarity_Process(uint8_t *left, uint8_t *right, int blockLength) { (void)left; (void)right; (void)blockLength; }

void FastXdBReducer(uint8_t *inout, int db, int n) { (void)inout; (void)db; (void)n; }

void DNSe_EQ_ClearBuff(void) { }
void DNSe_EQ_GetCoeff(const int32_t *gain, int fs) { (void)gain; (void)fs; }
void DNSe_EQ_Process(uint8_t *x, uint8_t *y, int len) { (void)x; (void)y; (void)len; }

void DNSe_InitReverb(int fs) { (void)fs; }
void DNSe_DoReverb(uint8_t *x, uint8_t *y, int n) { (void)x; (void)y; (void)n; }
void DNSe_SetLevel(int level) { (void)level; }
void DNSe_SetRoomSize(int preset) { (void)preset; }

void DNSe_Spk3D_Init(void) { }
void DNSe_Spk3D_SetEffect(int index) { (void)index; }
void DNSe_Spk3D_Process(uint8_t *left, uint8_t *right, int n) { (void)left; (void)right; (void)n; }

void DNSe_Process_Interleaved(void *buffer, int db, int n) { (void)buffer; (void)db; (void)n; }
void DNSe_SetAlg(const int32_t *flags) { (void)flags; }
void DNSe_SetInputMode(int mode) { (void)mode; }

/* The seven stage flags (DNSe30Effecter's _alg): every stage off. */
void DNSe_GetAlg(int32_t *flags)
{
    if (flags)
        for (int i = 0; i < 7; i++)
            flags[i] = 0;
}
