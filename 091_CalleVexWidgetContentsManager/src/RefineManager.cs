using System.Collections.Generic;
using System.Windows.Media.Imaging;
using CalleVex.Common.Data;
using CalleVex.Media;
using CalleVex.Common.Util;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// Tracks photos the user rotated or auto-corrected until Clear() writes them to the library.
    /// Two parallel lists are kept: _refineList and _refineListIndex must always hold the same file
    /// at the same position. Every add and remove below touches both lists together to keep that
    /// pairing.
    /// </summary>
    public class RefineFileManager
    {
        /// <summary>
        /// 리파인(회전, 자동보정) 라이브러리 저장을 위한 enum
        /// </summary>
        public enum SaveFlag
        {
            OverWriteOriginal,		//원본 파일 덮어쓰기
            AddCopyAndSave,        //회전 이미지는 복사하여 저장
            NotSave					//저장하지 않음
        }

        /// <summary>
        /// 리파인 정보 리스트
        /// </summary>
        private IList<RefineFile> _refineList = new List<RefineFile>();        //add list

        /// <summary>
        /// 인덱스 정보 리스트
        /// </summary>
        private IList<string> _refineListIndex = new List<string>();        // index list

        /// <summary>
        /// 리파인 정보 클리어.. 리파인된 이미지의 정보를 Library에 저장후 리파인 정보 클리어
        /// </summary>
        public void Clear()
        {
            // Every pending entry is written to the library before the lists are emptied. If
            // GetPhotoInfo or AddPhoto throws partway through, the lists are left as they were, so
            // a later Clear() saves the earlier entries again.
            MediaFileManager fileInfoManager = ContentsManagerData.FileInfoManager;
            foreach (RefineFile file in _refineList)
            {
                PhotoInfo info = new PhotoInfo(file.FilePath); 
                fileInfoManager.GetPhotoInfo(ref info);
                DBManager.Instance.AddPhoto(info, true);
            }

            // Both lists are cleared together so their positions stay paired.
            _refineList.Clear();
            _refineListIndex.Clear();
        }

        /// <summary>
        /// 리파인 리스트에 이미지 추가 (회전된 이미지)
        /// </summary>
        /// <param name="strFilePath">이미지 파일 경로</param>
        /// <param name="rotateImage">회전값</param>
        /// <param name="Thumb">회전되고 만들어진 이미지</param>
        public void AddImage(string strFilePath, Rotation rotateImage, byte[] Thumb)
        {
            // A path that is already listed has its rotation added on to the stored one rather
            // than replaced. A new path creates an entry, so each path appears at most once.
            RefineFile fileInfoRefine;
            if (_refineListIndex.Contains(strFilePath))
            {
                fileInfoRefine = _refineList[_refineListIndex.IndexOf(strFilePath)];
                // The CurrRotateImage setter adds the value to the current rotation modulo 4. For
                // example, a stored Rotate270 plus an incoming Rotate180 gives (3 + 2) % 4 = 1,
                // which is Rotate90.
                fileInfoRefine.CurrRotateImage = rotateImage;

                //누적 회전을 돌린 결과 회전이 없고 자동보정도 하지 않으면 리파인 리스트에서 삭제한다.
                if (fileInfoRefine.CurrRotateImage == Rotation.Rotate0 && fileInfoRefine.IsAutoLevel == false)
                {
                    RemoveImage(strFilePath);
                }
                else
                {
                    // The thumbnail passed in is not stored for an existing entry; only the
                    // rotation changes.
                    _refineList[_refineListIndex.IndexOf(strFilePath)] = fileInfoRefine;
                }
            }
            else
            {
                // A new entry takes rotateImage as given, because the constructor sets the field
                // directly instead of going through the accumulating setter. IsAutoLevel starts as
                // false.
                RefineFile fileInfo = new RefineFile(strFilePath, rotateImage, Thumb);
                _refineList.Add(fileInfo);
                _refineListIndex.Add(strFilePath);
            }
        }

        /// <summary>
        /// 리파인 리스트에 이미지 추가 (자동 보정 이미지)
        /// </summary>
        /// <param name="strFilePath">이미지 파일 경로</param>
        /// <param name="bAutoLevel">자동보정값</param>
        /// <param name="Thumb">자동보정되고 만들어진 이미지</param>
        public void AddImage(string strFilePath, bool bAutoLevel, byte[] Thumb)
        {
            // Same as the rotation overload, except that auto-level replaces the stored flag
            // instead of accumulating.
            RefineFile fileInfoRefine;
            if (_refineListIndex.Contains(strFilePath))
            {
                fileInfoRefine = _refineList[_refineListIndex.IndexOf(strFilePath)];
                fileInfoRefine.IsAutoLevel = bAutoLevel;

                //누적 회전을 돌린 결과 회전이 없고 자동보정도 하지 않으면 리파인 리스트에서 삭제한다.
                if (fileInfoRefine.CurrRotateImage == Rotation.Rotate0 && fileInfoRefine.IsAutoLevel == false)
                {
                    RemoveImage(strFilePath);
                }
                else
                {
                    _refineList[_refineListIndex.IndexOf(strFilePath)] = fileInfoRefine;
                }
            }
            else
            {
                // A new entry made here starts with the default rotation, Rotate0.
                RefineFile fileInfo = new RefineFile(strFilePath, bAutoLevel, Thumb);
                _refineList.Add(fileInfo);
                _refineListIndex.Add(strFilePath);
            }
        }

        /// <summary>
        /// 리파인 리스트에서 이미지 삭제 (인덱스로)
        /// </summary>
        /// <param name="nIndex">삭제할 파일 인덱스</param>
        public void RemoveImage(int nIndex)
        {
            // An index that is negative or past the end is ignored without throwing.
            if (nIndex >= 0 && _refineList.Count > nIndex)
            {
                _refineList.RemoveAt(nIndex);
                _refineListIndex.RemoveAt(nIndex);
                System.GC.Collect();
            }
        }

        /// <summary>
        /// 리파인 리스트에서 이미지 삭제 (파일명으로)
        /// </summary>
        /// <param name="strFilePath">삭제할 파일 경로</param>
        public void RemoveImage(string strFilePath)
        {
            if (_refineListIndex.Contains(strFilePath))
            {
                // The position must be looked up in _refineListIndex before that list is changed.
                // Removing the path first would make IndexOf return -1, and RemoveAt(-1) throws.
                _refineList.RemoveAt(_refineListIndex.IndexOf(strFilePath));
                _refineListIndex.Remove(strFilePath);
                System.GC.Collect();
            }
        }

        /// <summary>
        /// 리파인 리스트 카운트 리턴
        /// </summary>
        public int GetRefineImageCount()
        {
            return _refineList.Count;
        }

        /// <summary>
        /// RefineFile 형식에 해당하는 인덱스 리턴
        /// </summary>
        /// <param name="file">인덱스를 알고자 하는 RefineFile</param>
        public int GetIndex(RefineFile file)
        {
            // Matching uses RefineFile's equality. The class shown does not override it, so only
            // the same instance is found, not an equal path.
            if (_refineList.Contains(file))
            {
                return _refineList.IndexOf(file);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 파일 경로에 해당하는 인덱스 리턴
        /// </summary>
        public int GetIndex(string strPath)
        {
            if (_refineListIndex.Contains(strPath))
            {
                return _refineListIndex.IndexOf(strPath);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 인덱스에 해당하는 리파인 정보 리턴
        /// </summary>
        /// <param name="nIndex">참조할 인덱스</param>
        public RefineFile GetRefinedFile(int nIndex)
        {
            // Returns null rather than throwing when the index is out of range.
            if (nIndex < 0 || nIndex >= _refineList.Count)
            {
                return null;
            }
            else
            {
                return _refineList[nIndex];
            }
        }

        /// <summary>
        /// 파일 경로에 해당하는 리파인 정보 리턴
        /// </summary>
        /// <param name="strFileName">참조할 파일 경로</param>
        public RefineFile GetRefinedFile(string strFileName)
        {
            if (!_refineListIndex.Contains(strFileName))
            {
                return null;
            }
            else
            {
                // Returns the stored instance itself, so changes made by the caller change the
                // pending entry.
                return _refineList[_refineListIndex.IndexOf(strFileName)];
            }
        }
    }

    /// <summary>
    /// Simple class that is used to communicate between edit page and 
    /// thumb page
    /// </summary>    
    public class RefineFile
    {
        #region Private Members
        private byte[] _byteThumbnailImg;

        private string _strFilePath;

        private Rotation _currRotation;

        private bool _bIsAutoLevel;
        #endregion Private Members

        #region Public Properety
        ///<summary>
        /// 리파인을 적용한 후의 Thumbnail 이미지
        ///</summary>
        public byte[] ThumbnailImage
        {
            get { return _byteThumbnailImg; }
            set { _byteThumbnailImg = value; }
        }

        ///<summary>
        /// 이미지 파일경로
        ///</summary>
        public string FilePath
        {
            get { return _strFilePath; }
            set { _strFilePath = value; }
        }

        ///<summary>
        /// 리파인(회전) 정보
        ///</summary>
        public Rotation CurrRotateImage
        {
            get { return _currRotation; }
            // The setter accumulates instead of assigning. Setting Rotate90 twice gives Rotate180,
            // not Rotate90. This relies on Rotation's values 0 to 3, which stand for 0, 90, 180
            // and 270 degrees.
            set { _currRotation = (Rotation)((int)(_currRotation + (int)value) % 4); }
        }

        ///<summary>
        /// 리파인(자동 보정) 정보
        ///</summary>
        public bool IsAutoLevel
        {
            get { return _bIsAutoLevel; }
            set { _bIsAutoLevel = value; }
        }
        #endregion Public Properety

        #region RefineFile
        /// <summary>
        /// The rotation is stored as given here, not accumulated.
        /// </summary>
        public RefineFile(string filePath, Rotation fileRotate, byte[] Thumbnail)
        {
            _strFilePath = filePath;
            _currRotation = fileRotate;
            _byteThumbnailImg = Thumbnail;
        }

        public RefineFile(string filePath, bool autoLevel, byte[] Thumbnail)
        {
            _strFilePath = filePath;
            _bIsAutoLevel = autoLevel;
            _byteThumbnailImg = Thumbnail;
        }
        #endregion
    }
}
