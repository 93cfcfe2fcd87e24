/* Stand-in for the maker's MP3HDEncoder.dll, the MP3HD encoder that the disc ripping (047
   StarburnRipper, 081 ProcessingRipping) runs on a ripped WAV file. There is no encoder here: every
   encoding fails (-1) and writes no file. */

int encode_mp3HD(const char *source, const char *destination, int bitrate)
{
    (void)source;
    (void)destination;
    (void)bitrate;
    return -1;
}
