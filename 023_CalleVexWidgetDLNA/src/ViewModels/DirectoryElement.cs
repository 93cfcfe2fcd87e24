/*
 * Builds folder entries for a media browser, each holding the photo, music or video files found in
 * a folder and all its subfolders, with their total byte size. A DirectoryElement created from a
 * path and a DIRTYPE walks the folder tree once, passing each file through IsFileType and then
 * IsSupportedFormat, and appends those that pass both to its MediaList. ResetMediaList repeats
 * that walk after clearing the list and size. DirectoryElementList is a collection whose default
 * view groups its elements by DirType, in the order music, photos, videos. DirectoryType supplies
 * the shared category objects for that grouping.
 */
namespace CalleVex.Widget.DLNA.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Windows.Data;

    using CalleVex.Media;
    using CalleVex.Common.Resources;

    using MediaType = CalleVex.Media.EMediaType;

    /// <summary>
    /// Pairs a DIRTYPE with the display name shown for that category; ToString returns the name, so
    /// a bound view of the object shows the name.
    /// </summary>
    [Serializable]
    public class DirectoryType
    {
        private string name = null;
        /// <summary>
        /// 디렉토리명 지정.
        /// </summary>
        public string NAME
        {
            get { return this.name; }
            set { this.name = value; }
        }

        private DIRTYPE type;
        /// <summary>
        /// 디렉토리 유형 지정.
        /// </summary>
        public DIRTYPE TYPE
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// 디렉토리 그룹 타입 class 생성자.
        /// </summary>
        /// <param name="type">DirectoryType.DIRTYPE</param>
        /// <param name="name">디렉토리명</param>
        public DirectoryType(DIRTYPE type, string name)
        {
            this.TYPE = type;
            this.NAME = name;
        }

        /// <summary>
        /// Object class ToString 재정의
        /// </summary>
        /// <returns>디렉토리명</returns>
        public override string ToString()
        {
            return this.NAME;
        }

        /// <summary>
        /// 디렉토리 Object array
        /// </summary>
        public static DirectoryType[] DIR =
        {
            new DirectoryType(DIRTYPE.IMAGE, Res.CMN_Photos),
            new DirectoryType(DIRTYPE.SOUND, Res.CMN_Music),
            new DirectoryType(DIRTYPE.VIDEO, Res.CMN_Videos)
        };
    }

    [Serializable]
    public class DirectoryElement : INotifyPropertyChanged
    {
        #region .. PropertyChanged interface ..

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given property name when a handler is attached; the
        /// property setters in this class do not call it.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

        private string name = null;
        public string NAME
        {
            get { return this.name; }
            set { this.name = value; }
        }

        private string path = null;
        public string PATH
        {
            get { return this.path; }
            set { this.path = value; }
        }

        private DirectoryType dirType = null;
        public DirectoryType DirType
        {
            get { return this.dirType; }
            set { this.dirType = value; }
        }

        private string date = null;
        public string DATE
        {
            get { return this.date; }
            set { this.date = value; }
        }

        private string modifyDate = null;
        public string MODIFYDATE
        {
            get { return this.modifyDate; }
            set { this.modifyDate = value; }
        }

        private int size = 0;
        public int SIZE
        {
            get { return this.size; }
            set { this.size = value; }
        }

        /// <summary>
        /// Starts as an empty list so a DirectoryElement built without scanning still has a usable
        /// MEDIALIST.
        /// </summary>
        private MediaList mediaList = new MediaList();
        public MediaList MEDIALIST
        {
            get { return this.mediaList; }
            set { this.mediaList = value; }
        }

        #region .. Element Constructor ..

        /// <summary>
        /// DirectoryElement Default Constructor
        /// </summary>
        public DirectoryElement()
        {
        }

        /// <summary>
        /// DirectoryElement Custom Constructor #1
        /// </summary>
        /// <param name="path">path of directory</param>
        /// <param name="title">title of directory name</param>
        public DirectoryElement(string path, string title)
        {
            this.PATH = path;
            this.NAME = title;
        }

        /// <summary>
        /// DirectoryElement Custom Constructor #2
        /// </summary>
        /// <param name="path">경로 설정</param>
        /// <param name="dirtype">DIRTYPE</param>
        public DirectoryElement(string path, DIRTYPE dirtype)
        {
            // DirectoryInfo fills in the full path, folder name and dates below, and is then
            // passed to the recursive scan.
            DirectoryInfo dir = new DirectoryInfo(path);

            this.PATH = dir.FullName;
            this.NAME = dir.Name;
            // Indexes the shared DIR array with the enum value, so the array order must match the
            // numeric values of DIRTYPE. Holding the shared instance, rather than a new
            // DirectoryType, is also what lets DirectoryElementList put this element in the right
            // group.
            this.DirType = DirectoryType.DIR[(int)dirtype];
            // ToShortDateString formats with the current culture, so DATE and MODIFYDATE are
            // display strings, not sortable values.
            this.DATE = dir.CreationTime.ToShortDateString();
            this.MODIFYDATE = dir.LastAccessTime.ToShortDateString();

            // Scanning happens inside the constructor, so building an element for a large tree
            // blocks until every subfolder has been read.
            AddDirectoryFiles(dir, dirtype);
        }

        /// <summary>
        /// DirectoryElement Custom Constructor #3
        /// </summary>
        /// <param name="dirtype">DIRTYPE</param>
        public DirectoryElement(DIRTYPE dirtype)
        {
            this.PATH = string.Empty;
            this.NAME = string.Empty;
            this.DirType = DirectoryType.DIR[(int)dirtype];
        }
        #endregion

        /// <summary>
        /// Media List Reset.
        /// </summary>
        public void ResetMediaList()
        {
            // The list and the running size must both be cleared, because AddDirectoryFiles only
            // adds to them.
            mediaList.Clear();
            size = 0;

            // Needs a non-empty PATH and a DirType set by a constructor. The title-only and
            // DIRTYPE-only constructors leave one of these unusable for a rescan.
            DirectoryInfo dir = new DirectoryInfo(this.path);

            this.AddDirectoryFiles(dir, DirType.TYPE);
        }

        /// <summary>
        /// add Media list
        /// </summary>
        /// <param name="dir">directory instance</param>
        /// <param name="dirType">DIR File Type</param>
        private void AddDirectoryFiles(DirectoryInfo dir, DIRTYPE dirType)
        {
            // A folder marked System or Hidden is skipped along with everything beneath it, so
            // none of its files count toward SIZE.
            if (((dir.Attributes & FileAttributes.System) != 0) || ((dir.Attributes & FileAttributes.Hidden) != 0))
            {
                return;
            }

            FileInfo[] fileinfo;
            try
            {
                // A folder whose file list can't be read ends the scan for that branch only; the
                // caller's loop goes on with its siblings.
                fileinfo = dir.GetFiles();
            }
            catch (UnauthorizedAccessException)
            {
                return;
            }
            foreach (FileInfo file in fileinfo)
            {
                if (((file.Attributes & FileAttributes.System) != 0) || ((file.Attributes & FileAttributes.Hidden) != 0))
                {
                    continue;
                }

                // Both checks must pass. For example, a VIDEO scan finding "movie.MKV" requires
                // the type lookup to report video and ".mkv" to be on the supported list, while
                // "photo.gif" fails an IMAGE scan at the second check even if it is an image.
                if (IsFileType(file.FullName, dirType))
                {
                    if (IsSupportedFormat(file.FullName, dirType))
                    {
                        // Each MediaElement gets the name of the folder that directly contains the
                        // file, not the top folder of the scan.
                        MEDIALIST.Add(new MediaElement(file, dir.Name));
                        // SIZE is an int, so a total over int.MaxValue is held at int.MaxValue.
                        size = (int)Math.Min((long)int.MaxValue, (long)size + file.Length);
                    }
                }
            }

            // This recursion has no depth limit or cycle check. An unreadable folder is
            // skipped without aborting the rest of the scan.
            DirectoryInfo[] dirinfo;
            try
            {
                dirinfo = dir.GetDirectories();
            }
            catch (UnauthorizedAccessException)
            {
                return;
            }
            foreach (DirectoryInfo di in dirinfo)
            {
                AddDirectoryFiles(di, dirType);
            }
        }

        /// <summary>
        /// 해당 폴더 및 하위 폴더에 DIRTYPE에 해당하는 파일이 하나라도 존재하는지에 대한 여부
        /// </summary>
        /// <param name="dir">해당 폴더</param>
        /// <param name="dirType">파일유형</param>
        /// <returns>존재여부</returns>
        private bool ContainDirFileType(DirectoryInfo dir, DIRTYPE dirType)
        {
            bool result = false;

            // Unlike AddDirectoryFiles, this search checks no attributes and catches no exceptions
            // from GetFiles or GetDirectories.
            FileInfo[] fileinfo = dir.GetFiles();
            foreach (FileInfo finfo in fileinfo)
            {
                if (IsFileType(finfo.FullName, dirType))
                {
                    if (IsSupportedFormat(finfo.FullName, dirType))
                    {
                        result = true;
                        break;
                    }
                }
            }

            // 해당 폴더에서 파일을 찾지 못했으므로, 하위폴더 루프 처리
            if (result == false)
            {
                // Searches subfolders depth first and stops at the first one that holds a match.
                DirectoryInfo[] dirinfo = dir.GetDirectories();
                foreach (DirectoryInfo dinfo in dirinfo)
                {
                    if (ContainDirFileType(dinfo, dirType))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 미디어 타입 체크 - 현재윈도우 구조로는 상위클래스(FileFormat Class)에서 필드가 AVI에 대해 
        /// XVID/DIVX 공통포메팅으로 검사 하므로, 특정 파일유형을 선택하기 위해 하위클래스
        /// (DirectoryElement Class)에서 추가 필드매칭 구조로 재정의(DIRTYPE.VIDEO일 때만)
        /// </summary>
        /// <param name="path">파일 패스</param>
        /// <param name="dirType">DIRTYPE</param>
        /// <returns>결과</returns>
        private bool IsFileType(string path, DIRTYPE dirType)
        {
            bool result = false;

            //--------------
            //File Type Set
            //--------------
            MediaType fileType;    //Enum값을 네임스페이스까지 붙여서 사용해야 Implict 비교 시 Fit.
            // Maps the folder category to the matching media flag; any other DIRTYPE returns false
            // before the file is looked up.
            switch (dirType)
            {
                case DIRTYPE.IMAGE:
                    fileType = MediaType.IMAGE;
                    break;
                case DIRTYPE.SOUND:
                    fileType = MediaType.SOUND;
                    break;
                case DIRTYPE.VIDEO:
                    fileType = MediaType.VIDEO;
                    break;
                default:
                    return result;
            }

            int nTypeValue = (int)FileFormat.Instance.RetrieveFileMediaType(path);
            // Masks the file's flags with the wanted flag. The check passes only when every bit of
            // the wanted flag is present, so extra bits in the file's value do no harm.
            int nRemainder = nTypeValue & (int)fileType;
            if (nRemainder == (int)fileType)
            {
                result = true;
            }

            //비압축/압축비디오(XVID/DIVX) 검사 판단실패 시, 비압축 비디오포멧일 경우는 별도 항목으로 검사 후 매칭 판단
            if (fileType == MediaType.VIDEO && nRemainder == 0)
            {
                // This extension fallback runs only when the mask shares no bit with VIDEO at all.
                // A partial overlap neither passes the check above nor reaches this list.
                if (Path.GetExtension(path).ToLower().Equals(".3gpp")
                    || Path.GetExtension(path).ToLower().Equals(".vro")
                    || Path.GetExtension(path).ToLower().Equals(".vob")
                    || Path.GetExtension(path).ToLower().Equals(".ps")
                    || Path.GetExtension(path).ToLower().Equals(".ts"))
                {
                    fileType = MediaType.VIDEO;
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 미디어 폴더용 미디어 특정 포맷 판단 구현.
        /// </summary>
        /// <param name="path">파일 패스</param>
        /// <param name="dirType">DIRTYPE</param>
        /// <returns>결과</returns>
        private bool IsSupportedFormat(string path, DIRTYPE dirType)
        {
            // Matches only on the lower-cased file extension. For example, "Song.MP3" gives ".mp3"
            // and passes for SOUND, while a name without an extension gives an empty string and
            // fails every case.
            bool result = false;
            switch (dirType)
            {
                case DIRTYPE.IMAGE:
                    if (Path.GetExtension(path).ToLower().Equals(".jpg")
                        || Path.GetExtension(path).ToLower().Equals(".jpeg")
                        )
                    {
                        result = true;
                    }
                    break;
                case DIRTYPE.SOUND:
                    if (Path.GetExtension(path).ToLower().Equals(".mp3")
                        || Path.GetExtension(path).ToLower().Equals(".wma")
                        )
                    {
                        result = true;
                    }
                    break;
                case DIRTYPE.VIDEO:
                    // Every extension in the video fallback of IsFileType is also in this list, so
                    // files accepted by that fallback are also accepted here.
                    if (Path.GetExtension(path).ToLower().Equals(".avi")
                        || Path.GetExtension(path).ToLower().Equals(".asf")
                        || Path.GetExtension(path).ToLower().Equals(".mkv")
                        || Path.GetExtension(path).ToLower().Equals(".mp4")
                        || Path.GetExtension(path).ToLower().Equals(".skm")
                        || Path.GetExtension(path).ToLower().Equals(".k3g")
                        || Path.GetExtension(path).ToLower().Equals(".3gpp")
                        || Path.GetExtension(path).ToLower().Equals(".3gp")
                        || Path.GetExtension(path).ToLower().Equals(".vro")
                        || Path.GetExtension(path).ToLower().Equals(".vob")
                        || Path.GetExtension(path).ToLower().Equals(".ps")
                        || Path.GetExtension(path).ToLower().Equals(".ts")
                        || Path.GetExtension(path).ToLower().Equals(".wmv")
                        )
                    {
                        result = true;
                    }
                    break;
                default:
                    return result;
            }

            return result;
        }
        /// <summary>
        /// Object class ToString 재정의
        /// </summary>
        /// <returns>디렉토리명</returns>
        public override string ToString()
        {
            // Returns the folder name, which is what a bound list shows for this element.
            return this.NAME;
        }
    }

    [Serializable]
    public class DirectoryElementList : ObservableCollection<DirectoryElement>
    {
        public DirectoryElementList()
        {
            // Takes the default view of this same collection, so any control bound directly to the
            // list gets the grouping set up below.
            CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(this);

            if (view != null)
            {
                if (view.CanGroup == true)
                {
                    // Groups by the DirType property. Elements are matched to the groups named
                    // below by comparing their DirType with those shared DIR objects.
                    PropertyGroupDescription groupDescription = new PropertyGroupDescription("DirType");

                    // Adding the names explicitly fixes the group order: music (DIR[1]) first,
                    // then photos (DIR[0]), then videos (DIR[2]), no matter the order in which
                    // elements are added.
                    groupDescription.GroupNames.Add(DirectoryType.DIR[1]);
                    groupDescription.GroupNames.Add(DirectoryType.DIR[0]);
                    groupDescription.GroupNames.Add(DirectoryType.DIR[2]);

                    view.GroupDescriptions.Add(groupDescription);
                }
            }
        }
    }
}
