/*
 * Delegate signatures for the events of an update run: the connection check, the download start
 * with its total size, per-file check, download and extraction progress, install steps, and
 * completion. Callers pass file names, sizes as doubles, and version strings, with the result as a
 * raw UInt32.
 */
using System;

namespace CalleVex.Update.Util
{
    public delegate void InternetCheckEventHandler();
    public delegate void DownloadStartEventHandler(double downTotalSize,string version);
    public delegate void CompleteEventHandler(UInt32 endResult, string version, string verDiscription);

    public delegate void CheckFileEventHandler(string fileName);
    public delegate void InstallStartEventHandler(double installTotalCount);
    public delegate void InstallCopyEventHandler(string fileName);
    public delegate void InstallRunEventHandler(string fileName, bool isMarquee);

    //ファイルダウンロードイベント(容量表示はMByte単位)
    public delegate void FileSizeCheckEventHandler();
    public delegate void FileCheckStatusEventHandler(string fileName);
    public delegate void FileDownloadEventHandler(double downSize, string fileName);
    public delegate void FileDownloadStatusEventHandler(double downSize, string fileName);
    public delegate void CabinetNextExtractEventHandler(string fileName);

}
