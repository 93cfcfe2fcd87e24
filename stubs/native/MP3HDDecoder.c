/* Stand-in for the maker's MP3HDDecoder.dll, the MP3HD (lossless extension of MP3) decoder that
   068 and 106 BassManager and 106 BassLibrary.CheckMP3HDFormat probe before playing an MP3. There is
   no decoder here: no file opens as MP3HD (error code 1, an empty handle), so every MP3 is played
   as a plain one; a call on the empty handle reports nothing decoded. */
#include <stdint.h>
#include <stddef.h>
#include <string.h>

/* The handle as the callers lay it out (BassManager.MP3HD_Handle), passed by value. */
typedef struct {
    void *decoder;
    char *fileName;
    void *fileStream;
    uint8_t *in_buffer;
    uint32_t in_buffer_fill;
    int32_t *out_buffer;
    uint32_t out_buffer_fill;
} MP3HD_Handle;

#define NO_DECODER 1

uint32_t open_mp3HD(MP3HD_Handle *handle, const char *fileName)
{
    (void)fileName;
    if (handle)
        memset(handle, 0, sizeof *handle);
    return NO_DECODER;
}

uint32_t close_mp3HD(MP3HD_Handle handle) { (void)handle; return 0; }

uint32_t decode_mp3HD(int32_t *buffer, uint32_t size, uint32_t *delivered, MP3HD_Handle handle)
{
    (void)buffer; (void)size; (void)handle;
    if (delivered)
        *delivered = 0;
    return NO_DECODER;
}

uint32_t get_position_mp3HD(uint32_t *position, MP3HD_Handle handle)
{
    (void)handle;
    if (position)
        *position = 0;
    return NO_DECODER;
}

uint32_t seek_to_percent_mp3HD(uint32_t position, MP3HD_Handle handle) { (void)position; (void)handle; return NO_DECODER; }
uint32_t seek_to_sample_mp3HD(uint32_t position, MP3HD_Handle handle) { (void)position; (void)handle; return NO_DECODER; }

uint32_t getWavHeader(int32_t *buffer, uint32_t *size, MP3HD_Handle handle)
{
    (void)buffer; (void)handle;
    if (size)
        *size = 0;
    return NO_DECODER;
}

/* No stream: not MP3HD, no channels, rate, length, bitrate or depth. */
uint32_t getIsMP3HD(MP3HD_Handle handle) { (void)handle; return 0; }
uint32_t getNumChannels(MP3HD_Handle handle) { (void)handle; return 0; }
uint32_t getSampleRate(MP3HD_Handle handle) { (void)handle; return 0; }
uint32_t getFrameLength(MP3HD_Handle handle) { (void)handle; return 0; }
uint32_t getDecodeSamplesPerChannel(MP3HD_Handle handle) { (void)handle; return 0; }
uint32_t getTotalBitrate(MP3HD_Handle handle) { (void)handle; return 0; }
uint16_t getBitDepth(MP3HD_Handle handle) { (void)handle; return 0; }

/* No message text: a null string. */
uint16_t *error_message_mp3HD(uint32_t code) { (void)code; return NULL; }
