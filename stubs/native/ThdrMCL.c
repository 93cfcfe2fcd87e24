/* Stand-in for the maker's ThdrMCL.dll, the video converter engine (076 and 106 VideoConverter: 083's
   converter widget, 068 VideoFileInfo, 075's transfers, 084's voice memos). It has no codec and reads
   or converts no file: no video information, no thumbnail, no conversion, no play length (each false
   or 0). Set-up, stop and settings calls succeed. Strings are UTF-16 (CharSet.Unicode); bool is a
   4-byte int; C# long is 64 bits. */
#include <stdint.h>

struct TagContentProperty;

/* 076's DevicePhysicalInfo (sequential, ANSI), passed by value to MCL_FileToSVI. */
typedef struct
{
    short uVID, uPID;
    char szSerial[128];
    int nLCDWidth, nLCDHeight, nFrames, nBitrate;
    uint32_t dwPlayTime;
    char szDateBegin[24], szDateEnd[24], szDateToday[24];
    const char *szLicensePath, *szEncFlag, *szModelCode;
    char szDrive;
} DevicePhysicalInfo;

/* 106's DevicePhysicalInfo (sequential, Pack 4, Auto: UTF-8 under Mono), passed by value to MCL_ConvertVideo. */
#pragma pack(push, 4)
typedef struct
{
    short uVID, uPID;
    char szSerial[128];
    int nDeviceType;
    uint32_t dwPlayTime;
    int nLCDWidth, nLCDHeight, nFrames, nVideoBitrate, nKeyInterval, nAudioSamplingRate, nAudioChannel, nAudioBitrates;
    int bUseCation, bRotate;
    const char *szMediaFormat, *szVideoCodec, *szAudioCodec;
    char szDateBegin[24], szDateEnd[24], szDateToday[24];
    char szDrive;
    const char *szLicensePath, *tszEncFlag, *tszModelCode;
    int bMDGMode;
} EncodingPhysicalInfo;
#pragma pack(pop)

int MCL_Init(void *mainPtr, const uint16_t *className, int nDeviceNum) { (void)mainPtr; (void)className; (void)nDeviceNum; return 1; }

int MCL_GetVideoFileInfo(const uint16_t *strPath, struct TagContentProperty *tagContent) { (void)strPath; (void)tagContent; return 0; }

int MCL_FileToSVI(const uint16_t *srcPath, const uint16_t *strDestPath, const uint16_t *strDevice, DevicePhysicalInfo devInfo,
                  int bUseSVIName, uint32_t dwPlayTime, int nDeviceNum)
{
    (void)srcPath; (void)strDestPath; (void)strDevice; (void)devInfo; (void)bUseSVIName; (void)dwPlayTime; (void)nDeviceNum;
    return 0;
}

int MCL_ConvertVideo(const uint16_t *srcPath, const uint16_t *strDestPath, const uint16_t *strDevice, uint32_t dwPlayTime,
                     int nDeviceNum, EncodingPhysicalInfo devInfo)
{
    (void)srcPath; (void)strDestPath; (void)strDevice; (void)dwPlayTime; (void)nDeviceNum; (void)devInfo;
    return 0;
}

int MCL_ExtractVideoThumbnail(const uint16_t *srcPath, const uint16_t *strDestPath, const uint16_t *strFileName, int dwWidth, int dwHeight, int dwCount)
{
    (void)srcPath; (void)strDestPath; (void)strFileName; (void)dwWidth; (void)dwHeight; (void)dwCount;
    return 0;
}

void MCL_Stop(int nDeviceNum, int bTerminate) { (void)nDeviceNum; (void)bTerminate; }

int MCL_HaveMyFreeCodec(void) { return 0; }
int MCL_IsMyfreeCodecLastVersion(double lastMainVersion, int lastVersionYear, int lastVersionDetail)
{ (void)lastMainVersion; (void)lastVersionYear; (void)lastVersionDetail; return 0; }
int MCL_InstallMyfreeCodec(int isWaitForInstall) { (void)isWaitForInstall; return 0; }
int MCL_ChangeCPU_Priority(int level, int deviceNum) { (void)level; (void)deviceNum; return 1; }
int MCL_GetEmptyNumber(void) { return 0; }
int64_t MCL_GetVoiceMemoPlayLength(const uint16_t *voiceMemoFilePath) { (void)voiceMemoFilePath; return 0; }
int64_t MCL_SetContentsBaseModel(int nDeviceNum, const uint16_t *contentsBaseModel) { (void)nDeviceNum; (void)contentsBaseModel; return 1; }
