using System.Collections.Generic;

using System.Collections;
using CalleVex.Common.Data;
using CalleVex.Media;

namespace CalleVex.Widget.ContentsManager
{
    public delegate void DelCompleteEventHandler(DeleteCompletedArg delResult);
    /// <summary>
    /// Returns whether the delete succeeded; isDeleteActually selects removing the file from disk
    /// rather than only from lists.
    /// </summary>
    public delegate bool DeleteMediaFile(string filePath, bool isDeleteAllPlaylist, bool isDeleteActually, PlayListProperty playListInfo);

    /// <summary>
    /// Unlike ProgressChangeEventHandler, this one also reports whether the work is an add or a
    /// delete.
    /// </summary>
    public delegate void ProgressUpdateEventHandler(int current, int total, string fileName, string msg, EMediaType mediaType, WorkType type);

    public delegate void LoadImageCompleteEventHandler(byte[] imgBuffer);

    /// <summary>
    /// 노래검색 결과 패킷을 처리할때 프로그레스바의 변화를 다룬다.
    /// </summary>
    /// <param name="current"> 검색 결과 순서 </param>
    /// <param name="total">전체 패킷의 수</param>
    /// <param name="fileName"> 검색 결과 파일 이름 </param>
    public delegate void ProgressChangeEventHandler(int current, int total, string fileName, string msg, EMediaType mediaType);

    public delegate void CloseEventHandler();
    /// <summary>
    /// Called once a scan finishes, with its results in ScanResult.
    /// </summary>
    public delegate void ScanCompleteEventHandler(ScanResult scanResult);
    public delegate void AlbumSelectChangeEventHandler(int selectIndex);
    public delegate void MusicUpdateCompleteEventHandler(IList<BackGroundParam> param);

    /// <summary>
    /// Returns true when the given name is already in use, so callers can avoid duplicate names.
    /// </summary>
    public delegate bool HasSameNameFunc(string nameToInspect);

    #region AMG아이템 관련 이벤트 핸들러

    /// <summary>
    /// AMG로딩이 완료되었을때 발생하는 이벤트
    /// </summary>
    /// <param name="param"></param>
    public delegate void LoadAMGCompleteEventHandler(BackGroundParam param);

    /// <summary>
    /// 로딩시간이 너무 늦어졌을 경우 사용자가 취소할 수 있는 팝업창을 보여준다.
    /// </summary>
    public delegate bool LoadAMGCancelBoxEventHandler();

    /// <summary>
    /// Same current/total/fileName/msg shape as ProgressChangeEventHandler, but without a media
    /// type.
    /// </summary>
    public delegate void LoadAMGProgressChangeEventHandler(int current, int total, string fileName, string msg);

    public delegate void LoadAMGDataFailEventHandler();

    public delegate void LoadAMGUpdatePlaylistEventHandler(MusicInfo info);

    public delegate void MusicInfoUpdateClickEventHandler();

    /// <summary>
    /// The lists are untyped ArrayLists, so their element types are not checked at compile time.
    /// </summary>
    public delegate void LoadAMGAlbumBaseCompleteEventHandler(ArrayList musicInfoList, ArrayList notFindList, ArrayList albumInfoList);

    public delegate void LoadAMGTrackBaseCompleteEventHandler(ArrayList musicInfoList);
    #endregion
}
