/* Stand-in for the maker's MyPhotoEncoder.dll, which encodes BMP frames into a device picture file
   (TCM; 091 PhotoSlide, declared in 071 DeviceHostVM too). It encodes nothing: no file is written
   and it answers 0. Strings are ANSI (UTF-8 under Mono). */
typedef struct
{
    int TCMVersion, num_of_frame, width, height, color, duration, LimitSize;
} TCMENCODEINFO;

int MyPhotoEncodeEX(TCMENCODEINFO encodeInfo, const char *bmpFileName, const char *tcmFileName)
{
    (void)encodeInfo; (void)bmpFileName; (void)tcmFileName;
    return 0;
}
