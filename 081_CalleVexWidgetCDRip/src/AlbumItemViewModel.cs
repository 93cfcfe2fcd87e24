/*
 * Wraps a RippingAlbum for editing: each album property passes through to it, and each setter
 * raises this object's own change notice. The constructor builds a fixed genre list, and reading
 * Genre maps the album's stored genre onto the matching entry in that list. SaveAlbumInfo then
 * pushes the edited album values down to every track in the album's list, converting the text
 * fields into the number and date types the tracks hold.
 */
namespace CalleVex.Widget.CDRip
{
    using CalleVex.Common.Resources;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows.Controls;
    using System.Windows.Media;
    using AMG.Lasso;

    public class AlbumItemViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// save media item dispose information of this media
        /// </summary>
        public RippingAlbum AlbumInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only pass-through. RippingAlbum builds a fresh image on every read, and the change
        /// notice for it comes from the AlbumArtURI setter.
        /// </summary>
        public ImageSource AlbumArt
        {
            get
            {
                return AlbumInfo.AlbumArt;
            }        
        }

        public string AlbumArtURI
        {
            get
            {
                return AlbumInfo.AlbumArtURI;
            }
            set
            {
                AlbumInfo.AlbumArtURI = value;
                // Raises AlbumArt rather than AlbumArtURI, because the image shown is derived from
                // the URI and has to be re-read.
                OnPropertyChanged("AlbumArt");
            }
        }

        /// <summary>
        /// Filled once by InitGenreList. The Genre getter depends on entry 0 being the None entry.
        /// </summary>
        public List<Genre> GenreList{get;set;}
        public string Artist
        {
            get
            {
                return AlbumInfo.Artist;
            }
            set
            {
                AlbumInfo.Artist = value;
                OnPropertyChanged("Artist");
            }
        }

        public string AlbumTitle
        {
            get
            {
                return AlbumInfo.AlbumTitle;
            }
            set
            {
                AlbumInfo.AlbumTitle = value;
                OnPropertyChanged("AlbumTitle");
            }
        }

        public string CDNumber
        {
            get
            {
                return AlbumInfo.CDNumber;
            }
            set
            {
                AlbumInfo.CDNumber = value;
                OnPropertyChanged("CDNumber");
            }
        }

        public string TotalDiscNumber
        {
            get
            {
                return AlbumInfo.TotalDiscNumber;
            }
            set
            {
                AlbumInfo.TotalDiscNumber = value;
                OnPropertyChanged("TotalDiscNumber");
            }
        }

        public string IssueYear
        {
            get
            {
                return AlbumInfo.IssueYear;
            }
            set
            {
                AlbumInfo.IssueYear = value;
                OnPropertyChanged("IssueYear");
            }
        }

        public string IssueDate
        {
            get
            {
                return AlbumInfo.IssueDate;
            }
            set
            {
                AlbumInfo.IssueDate = value;
                OnPropertyChanged("IssueDate");
            }
        }

        /// <summary>
        /// Reading rewrites the album's stored genre to the GenreList entry with the same Code, so
        /// the value returned is the list's own instance. Each read also raises RippingAlbum's
        /// Genre notice through its setter. A null genre becomes GenreList[0], the None entry. An
        /// unmatched code stores and returns null, so the next read yields None.
        /// </summary>
        public AMG.Lasso.Genre Genre
        {
            get
            {
                if (null != AlbumInfo.Genre)
                {
                    AlbumInfo.Genre = GetGenre(AlbumInfo.Genre);
                }
                else
                {
                    AlbumInfo.Genre = GenreList[0];
                }
                return AlbumInfo.Genre;
            }
            set
            {
                AlbumInfo.Genre = value;
                OnPropertyChanged("Genre");
            }
        }

        public string Description
        {
            get
            {
                return AlbumInfo.Description;
            }
            set
            {
                // Unlike the other setters, this one raises no notice from the view model; only
                // RippingAlbum's own Description notice fires.
                AlbumInfo.Description = value;                
            }
        }

        public ObservableCollection<RippingItem> List
        {
            get
            {
                return AlbumInfo.List;
            }
            set
            {
                AlbumInfo.List = value;
                OnPropertyChanged("List");
            }
        }

        /// <summary>
        /// Plain auto-property, so changing it raises no notice.
        /// </summary>
        public bool ImportMusicInfoEnable{get;set;}

        /// <summary>
        /// GenreList must be created and filled here, before any binding reads Genre, because that
        /// getter indexes entry 0.
        /// </summary>
        public AlbumItemViewModel(RippingAlbum album)
        {
            AlbumInfo = album;
            GenreList = new List<Genre>();
            InitGenreList();
        }

        #region " Property Changed"
        
        protected void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }



        public event PropertyChangedEventHandler PropertyChanged;

        #endregion 

        /// <summary>
        /// Order matters only for the first entry: None, with a localized description, is the
        /// default the Genre getter picks for a null genre. The remaining entries are code and
        /// English description pairs, matched by Code in GetGenre.
        /// </summary>
        private void InitGenreList()
        {

            GenreList.Add(new Genre("None", Res.SCH_DetailWnd_None));// 无
            GenreList.Add(new Genre("AVNTG", "Avant Garde"));
            GenreList.Add(new Genre("BALLE", "Ballet"));
            GenreList.Add(new Genre("BAND", "Band Music"));
            GenreList.Add(new Genre("BLGR", "Bluegrass"));
            GenreList.Add(new Genre("BLUES", "Blues"));
            GenreList.Add(new Genre("CAJUN", "Cajun"));
            GenreList.Add(new Genre("CELT", "Celtic"));
            GenreList.Add(new Genre("CHAMB", "Chamber Music"));
            GenreList.Add(new Genre("CHILD", "Children"));
            GenreList.Add(new Genre("CHORL", "Choral"));
            GenreList.Add(new Genre("CLASS", "Classical"));
            GenreList.Add(new Genre("COMDY", "Comedy"));
            GenreList.Add(new Genre("CONC", "Concerto"));
            GenreList.Add(new Genre("CTRY", "Country"));  // 乡村
            GenreList.Add(new Genre("EASY", "Easy Listening"));
            GenreList.Add(new Genre("ELEC", "Electronica"));
            GenreList.Add(new Genre("ENVIR", "Environmental"));
            GenreList.Add(new Genre("EXRCS", "Exercise"));
            GenreList.Add(new Genre("FILM", "Film Music"));
            GenreList.Add(new Genre("FOLK", "Folk")); // 民歌
            GenreList.Add(new Genre("GAY", "Gay")); // 同性
            GenreList.Add(new Genre("GSPL", "Gospel"));
            GenreList.Add(new Genre("HOLID", "Holiday"));
            GenreList.Add(new Genre("JAZZ", "Jazz"));
            GenreList.Add(new Genre("KEYB", "Keyboard"));
            GenreList.Add(new Genre("LATIN", "Latin")); // 拉丁
            GenreList.Add(new Genre("MARCH", "Marches"));
            GenreList.Add(new Genre("MISC", "Miscellaneous"));  // 各种 
            GenreList.Add(new Genre("MST", "Soundtrack"));
            GenreList.Add(new Genre("NUAGE", "New Age")); // 新纪元
            GenreList.Add(new Genre("OPERA", "Opera")); // 歌剧
            GenreList.Add(new Genre("ORCH", "Orchestral"));
            GenreList.Add(new Genre("R&B", "Rhythm & Blues")); // 节奏蓝调
            GenreList.Add(new Genre("RAP", "Rap")); // 说唱
            GenreList.Add(new Genre("REGG", "Reggae")); // 雷鬼
            GenreList.Add(new Genre("ROCK", "Rock"));
            GenreList.Add(new Genre("SFX", "Sound Effects"));
            GenreList.Add(new Genre("SPOKN", "Spoken Word"));
            GenreList.Add(new Genre("SYMP", "Symphonic"));
            GenreList.Add(new Genre("THEAT", "Musical Theater"));
            GenreList.Add(new Genre("VOCAL", "Vocal Music"));
            GenreList.Add(new Genre("WOMEN", "Women's")); // 女性
            GenreList.Add(new Genre("WORLD", "World")); // 世界音乐

        }

        /// <summary>
        /// Searches the list in order by Code and returns the first match, or null when no entry
        /// has that code. The caller only passes a non-null genre.
        /// </summary>
        private Genre GetGenre(Genre gen)
        {
            Genre ret = null;
            foreach (Genre g in GenreList)
            {
                if (g.Code == gen.Code)
                {
                    ret = g;
                    break;
                }
            }
            return ret;
        }        
        
        /// <summary>
        /// Builds text such as "2001-05-03 0:0" from the date plus the hour and minute, then parses
        /// it with the current culture. When parsing fails, ret is reset to the default DateTime,
        /// 0001-01-01 00:00, and the caller gets that.
        /// </summary>
        private DateTime ReturnDateTime(string date,int hour,int minute)
        {
    	    DateTime ret = new DateTime();
            string datetime = date + " "+ hour+ ":"+ minute;
    	    DateTime.TryParse(datetime, out ret);
    	    return ret;
        }

        /// <summary>
        /// Copies the album fields onto every track. An empty or non-numeric CDNumber gives 0, and
        /// an unmatched genre makes Genre.Description throw.
        /// </summary>
        public void SaveAlbumInfo()
        {
            foreach (var item in List)
            {
                item.Artist = Artist;
                item.AlbumTitle = AlbumTitle;
                int cdNumber;
                // Parsed once per track: "2" gives 2, while "1/2" fails and leaves 0.
                int.TryParse(CDNumber, out cdNumber);
                item.CDNumber = cdNumber;
                // Hour and minute are both 0, so a parsed date lands at midnight.
                item.IssueDate = ReturnDateTime(IssueDate, 0, 0);
                // The Genre getter runs once per track and re-matches the album's genre each time.
                item.Genre = Genre.Description;
                item.Description = Description;
            }
        }
    }
}
