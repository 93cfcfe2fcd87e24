/*
 * Fills a MusicInfo with AMG data in separate stages. The caller sets ThreadParam with a Step and
 * a MusicInfoBuffer, then calls LoadAMGDataThreadStart. That method dispatches on Step to one
 * loader, which fetches data through the AMGCommunicatorEx singleton. The outcome is written to
 * ErrorCode, and ThreadCompleteEvent is raised with the same BackGroundParam object, so handlers
 * read the filled buffer and the code from it. Album stages fan out to worker threads and wait for
 * all of them. Artist stages run one request after another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Collections;

using CalleVex.Common.Data;


namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// AMG 정보 생성 BackGroundParam
    /// </summary>
    public class BackGroundParam
    {
        /// <summary>
        /// AMG 로드 단계
        /// </summary>
        public AMGLoadStep Step
        {
            get;set;
        }
        /// <summary>
        /// 파일 경로
        /// </summary>
        public string FilePath
        {
            get;set;
        }
        /// <summary>
        /// 음악 정보
        /// </summary>
        public MusicInfo MusicInfoBuffer
        {
            get;set;
        }
        /// <summary>
        /// 오류 코드
        /// </summary>
        public AMGLoadError ErrorCode
        {
            get;set;
        }
    }

    /// <summary>
    /// AMG 정보 생성 스레드
    /// </summary>
    public class LoadAMGThread
    {
        /// <summary>
        /// ThreadCompleteEvent
        /// </summary>
        public event LoadAMGCompleteEventHandler ThreadCompleteEvent;
        /// <summary>
        /// Shared by reference between the caller and the loaders, and written back through ref.
        /// </summary>
        private BackGroundParam _threadParam;

        /// <summary>
        /// 스레드 파라미터 프로퍼티
        /// </summary>
        public BackGroundParam ThreadParam
        {
            get
            {
                return _threadParam;
            }
            set
            {
                _threadParam = value;
            }
        }

        /// <summary>
        /// AMGData를 만드는 스레드 시작
        /// </summary>
        public void LoadAMGDataThreadStart()
        {
            // Without a parameter the method returns early, and ThreadCompleteEvent is never
            // raised.
            if (ThreadParam == null)
            {
                return;
            }

            switch (ThreadParam.Step)
            {
                case AMGLoadStep.MusicBase:
                    // The field is passed by ref, so the helper reads the same object the caller
                    // set.
                    ThreadParam.ErrorCode = GetLoadAMGBasicData(ref _threadParam);
                    break;
                case AMGLoadStep.AlbumSimilar:
                    // A property cannot be passed by ref, so the list goes to a local, through the
                    // loader and then back into the property.
                    IList<AlbumInfo> similar = ThreadParam.MusicInfoBuffer.Albums[0].Similar;
                    ThreadParam.ErrorCode = GetLoadAlbumInfo(ref similar);
                    ThreadParam.MusicInfoBuffer.Albums[0].Similar = similar;
                    break;
                case AMGLoadStep.ArtistBase:
                    MusicInfo musicInfo1 = ThreadParam.MusicInfoBuffer;
                    // The MusicInfo overload of LoadArtist is chosen here, which resolves the
                    // artist ID if needed before requesting artist data.
                    ThreadParam.ErrorCode = LoadArtist(ref musicInfo1);
                    ThreadParam.MusicInfoBuffer = musicInfo1;
                    break;
                case AMGLoadStep.ArtistAlbum:
                    IList<AlbumInfo> sAlbums = ThreadParam.MusicInfoBuffer.ArtistSubInfo.Albums;
                    ThreadParam.ErrorCode = GetLoadAlbumInfo(ref sAlbums);
                    ThreadParam.MusicInfoBuffer.ArtistSubInfo.Albums = sAlbums;
                    break;
                case AMGLoadStep.ArtistInfluence:
                    IList<ArtistInfo> sInfluences = ThreadParam.MusicInfoBuffer.ArtistSubInfo.Influences;
                    // Influences are loaded in order, and loading stops at the first artist whose
                    // request fails.
                    ThreadParam.ErrorCode = GetLoadArtistInfo(ref sInfluences);
                    ThreadParam.MusicInfoBuffer.ArtistSubInfo.Influences = sInfluences;
                    break;
                case AMGLoadStep.ArtistFollower:
                    IList<ArtistInfo> sFollowers = ThreadParam.MusicInfoBuffer.ArtistSubInfo.Followers;
                    ThreadParam.ErrorCode = GetLoadArtistInfo(ref sFollowers);
                    ThreadParam.MusicInfoBuffer.ArtistSubInfo.Followers = sFollowers;
                    break;
                default:
                    break;
            }

            //완료 이벤트 발생.
            if (ThreadCompleteEvent != null)
            {
                // Raised on the thread that ran the stage, after ErrorCode is set, including when
                // a stage failed.
                ThreadCompleteEvent(ThreadParam);
            }
        }

        /// <summary>
        /// AMG 기본 데이터 정보를 로드하고 오류 코드를 생성
        /// </summary>
        private AMGLoadError GetLoadAMGBasicData(ref BackGroundParam param)
        {
            try
            {
                MusicInfo musicInfo = param.MusicInfoBuffer;

                //파일 존재 확인.
                if (System.IO.File.Exists(musicInfo.FilePath) == false)
                {
                    return AMGLoadError.NoExistFile;
                }

                AMGLoadError result = AMGCommunicatorEx.Instance.LoadMusicInfoAreaAlbumTab(ref musicInfo);
                if (result != AMGLoadError.Success)
                {
                    // Every non-success result from the communicator is reported as NonMusicInfo,
                    // and the specific code is dropped.
                    return AMGLoadError.NonMusicInfo;
                }

            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                // Exceptions are traced by message only and become Fail.
                return AMGLoadError.Fail;
            }

            return AMGLoadError.Success;
        }

        /// <summary>
        /// 앨범 정보를 로드하고 오류 코드를 생성
        /// </summary>
        private AMGLoadError GetLoadAlbumInfo(ref IList<AlbumInfo> albums)
        {
            // A null list is Fail. An empty list starts no threads and returns Success.
            if (albums == null)
            {
                return AMGLoadError.Fail;
            }

            ArrayList albumThreads = new ArrayList();
            for (int i = 0; i < albums.Count; i++)
            {
                // At most the first ten albums are requested. For example, with 14 albums, indexes
                // 0 to 9 get a thread and 10 to 13 are left as they were.
                if (i >= 10) break;

                Thread albumThread = new Thread(new ParameterizedThreadStart(RequestAlbumInfoThread));
                albumThreads.Add(albumThread);
                albumThread.Start(albums[i]);
            }

            // Every started thread is joined, so the caller sees the albums only after all
            // requests end.
            foreach (Thread albumThread in albumThreads)
            {
                albumThread.Join();
            }

            // Success is returned whenever the list is non-null. The results of individual album
            // requests are not collected.
            return AMGLoadError.Success;
        }

        // 앨범 정보 스레드
        private void RequestAlbumInfoThread(object album)
        {
            AlbumInfo albumInfo = (AlbumInfo)album;
            // The ref result lands in a local that is not stored back, so only changes made to the
            // passed object itself reach the list.
            AMGCommunicatorEx.Instance.RequestAlbumInfo(ref albumInfo);
        }

        #region Artist

        // Artist 정보를 로드하고오류 코드를 생성
        private AMGLoadError GetLoadArtistInfo(ref IList<ArtistInfo> artists)
        {
            if (artists == null)
            {
                return AMGLoadError.Fail;
            }

            // Each artist is replaced in the list by the reference returned through ref. If index
            // 2 fails, entries 0 and 1 are updated, and 2 onward are not written back.
            for (int i = 0; i < artists.Count; i++)
            {
                ArtistInfo artist = artists[i];
                AMGLoadError error = LoadArtist(ref artist);
                if (error != AMGLoadError.Success)
                {
                    return error;
                }
                artists[i] = artist;
            }

            return AMGLoadError.Success;
        }

        // Artist 로드
        private AMGLoadError LoadArtist(ref MusicInfo musicInfo)
        {
            AMGLoadError result = AMGLoadError.Fail;

            
            if (musicInfo == null)
            {
                return AMGLoadError.ParamError;
            }

            if (musicInfo.ArtistSubInfo == null)
            {
                // An empty ArtistInfo is created so that the ID and the request below have an
                // object to fill.
                musicInfo.ArtistSubInfo = new ArtistInfo();
            }

            // A known artist ID is copied straight in. Otherwise it is looked up through the
            // track. The request below runs in both cases, and its result is what gets returned.
            if (musicInfo.ArtistID != null && musicInfo.ArtistID != "")
            {
                musicInfo.ArtistSubInfo.Id = musicInfo.ArtistID;
            }
            else
            {
                result = GetArtistId(ref musicInfo);
            }

            ArtistInfo artistInfo = musicInfo.ArtistSubInfo;
            result = AMGCommunicatorEx.Instance.RequestArtistInfo(ref artistInfo, AMGCommunicatorEx.Instance.ArtistMaskAll, musicInfo.FilePath);
            // Artist fields are copied into RichInfoData only on success, and only when
            // RichInfoData exists.
            if (result == AMGLoadError.Success && musicInfo.RichInfoData != null)
            {
                musicInfo.RichInfoData.ArtistName = artistInfo.ArtistName;
                musicInfo.RichInfoData.ArtistMembers = artistInfo.GroupMembers;
                musicInfo.RichInfoData.ArtistActiveYear = artistInfo.ActiveYears;
                musicInfo.RichInfoData.ArtistBrith = artistInfo.Birth;
                musicInfo.RichInfoData.ArtistDeath = artistInfo.Death;
                musicInfo.RichInfoData.ArtistGenre = artistInfo.Genre;
                musicInfo.RichInfoData.ArtistStyles = artistInfo.Styles;

                if (!string.IsNullOrEmpty(artistInfo.ImageUrl))
                {
                    // The artwork URI is lowercased, and a null or empty URL is stored as "" so
                    // the field is never null.
                    musicInfo.RichInfoData.ArtistArtworkUri = artistInfo.ImageUrl.ToLower();
                }
                else
                {
                    musicInfo.RichInfoData.ArtistArtworkUri = "";
                }

                musicInfo.RichInfoData.ArtistAMGId = artistInfo.Id;
            }

            return result;
        }

        //Artist ID GET
        private AMGLoadError GetArtistId(ref MusicInfo musicInfo)
        {
            // Starts as Fail. When SongID is already set, no lookup runs, and this Fail is
            // returned at the next check.
            AMGLoadError result = AMGLoadError.Fail;

            if (musicInfo == null)
            {
                return AMGLoadError.ParamError;
            }

            if (musicInfo.ArtistSubInfo == null)
            {
                musicInfo.ArtistSubInfo = new ArtistInfo();
            }

            if (musicInfo.SongID == null || musicInfo.SongID == "")
            {
                result = GetTrackId(ref musicInfo);
            }

            if (result != AMGLoadError.Success) return result;

            // ArtistID is checked again after the track lookup. If it is still empty, the result
            // is Fail even though the lookup succeeded.
            if (musicInfo.ArtistID == null || musicInfo.ArtistID == "")
            {
                return AMGLoadError.Fail;
            }


            return result;
        }

        //Track ID GET
        private AMGLoadError GetTrackId(ref MusicInfo musicInfo)
        {
            AMG.Lasso.Fingerprint finger = null;
            // The fingerprint is built from the audio file. If building it fails,
            // MakeFingerprintError is returned without a track query.
            if (AMGCommunicatorEx.Instance.MakeFingerprint(musicInfo.FilePath, ref finger) == false)
            {
                return AMGLoadError.MakeFingerprintError;
            }

            AMGLoadError result = AMGCommunicatorEx.Instance.GetLoadTrackID(finger, ref musicInfo);
            return result;
        }

        //Artist Artist
        private AMGLoadError LoadArtist(ref ArtistInfo artist)
        {
            // Unlike the MusicInfo overload, this one passes no file path and needs the ID already
            // set on the artist.
            return AMGCommunicatorEx.Instance.RequestArtistInfo(ref artist, AMGCommunicatorEx.Instance.ArtistMaskAll);
        }
        #endregion
    }
}
