/*
 * Holds one album genre as a code paired with a display description, and raises a change notice
 * whenever either value is set so that bound views refresh. Both values start as empty strings.
 * The two-argument constructor sets them through the setters rather than the fields.
 */
namespace CalleVex.Widget.CDRip
{
    using System.ComponentModel;


    public class AMGAlbumGenre : INotifyPropertyChanged
    {

        public AMGAlbumGenre() { } 

        public AMGAlbumGenre(string code, string desc)
        {
            Code = code;
            Description = desc;
        }

        /// <summary>
        /// Returns the description, so a list that shows this object without a display path shows
        /// the description, or an empty string when none was set.
        /// </summary>
        public override string ToString()
        {
            return _description;
        }

        #region Propertys

        private string _code = "";
        /// <summary>
        /// Identifies the album genre (RATB AlbumGenre Code)  
        /// </summary>
        public string Code
        {
            get { return _code; }
            set
            {
                _code = value;
                OnPropertyChanged("Code");
            }
        }



        private string _description = "";
        /// <summary>
        /// Full description of album genre. 
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }

        }

        #endregion 

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }

   
}
